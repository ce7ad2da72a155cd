/*
 * Picks a random index with probability proportional to the constructor's weights, using Walker's
 * alias method. The constructor spends linear time splitting each bin into a share it keeps and an
 * alias. Next then needs one random number and one comparison per draw.
 */
using UnityEngine;

public class FastSample {

    /*This algorithm is called Walker sampling and it has time complexity o(1) */
    /*1) Pseudorandom sequence generation and Walker sampling*/
    
    private readonly int[] aliases;
    private readonly float[] distro;
    private readonly float mean;

    public FastSample(params float[] initDistro)
    {
            distro = new float[initDistro.Length];
            float sum = 0;
            for (int i = 0; i < distro.Length; i++)
            {
                distro[i] = initDistro[i];
                sum += distro[i];
            }
            mean = sum / distro.Length;
            // One array holds both groups: bins below the mean fill it from the front and the
            // others from the back, and aboveIndex ends on the first of the others.
            int[] bellow = new int[distro.Length];
            int numBellow = 0;
            int aboveIndex = bellow.Length - 1;
            for (int k = 0; k < distro.Length; k++)
            {
                if (distro[k] < mean)
                {
                    bellow[numBellow++] = k;
                }
                else
                {
                    bellow[aboveIndex--] = k;
                }
            }
            aboveIndex++;
            aliases = new int[distro.Length];

            // Each deficient bin borrows its shortfall from the current donor, and a donor that
            // falls below the mean is later handled as a deficient bin itself. With weights {1,3}
            // the mean is 2, so bin 0 borrows 1, distro becomes {1,2} and aliases[0] is 1.
            for (int bellowIndex = 0; bellowIndex < bellow.Length - 1; bellowIndex++)
            {
                int bellowBin = bellow[bellowIndex];
                float excessFill = mean - distro[bellowBin];
                int aboveBin = bellow[aboveIndex];
                distro[aboveBin] -= excessFill;
                aliases[bellowBin] = aboveBin;
                if (distro[aboveBin] < mean)
                {
                    aboveIndex++;
                }
            }
            // An empty weight list makes this index -1, which throws.
            aliases[bellow[bellow.Length - 1]] = bellow[bellow.Length - 1];
        
    }

    /*2) Deterministic polling for the output of the multinomial random variable*/
    public int Next()
    {
        float r = Randomness.Rnd() * distro.Length;
        int bin = Mathf.Min(Mathf.FloorToInt(r),distro.Length - 1);
        // With {1,3}, bin 0 keeps the draw when its fraction times 2 is below 1, which happens
        // half the time, so index 0 comes out 25% of the time.
        float compare = (r - bin) * mean;
        if (compare < distro[bin])
        {
            return bin;
        }
        return aliases[bin];
    }
}
