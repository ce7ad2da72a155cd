/*
 * Random numbers for the game: a float in [0, 1), the pairs of a dictionary in a random order and
 * a list of ints shuffled in place.
 */
using System;
using System.Collections.Generic;

public static class Randomness
{
	private static readonly Random random = new Random();

	// Multiples of 1/2^24 are exact floats, so the largest value stays below 1.
	public static float Rnd()
	{
		return random.Next(16777216) / 16777216f;
	}

	// Returns a new dictionary with the same pairs, added in a random order, which is the order it
	// enumerates them in.
	public static Dictionary<string, string> ShuffleStringsDictionary(Dictionary<string, string> dictionary)
	{
		List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>(dictionary);
		Dictionary<string, string> shuffled = new Dictionary<string, string>(pairs.Count);
		while (pairs.Count > 0)
		{
			int i = random.Next(pairs.Count);
			shuffled.Add(pairs[i].Key, pairs[i].Value);
			pairs.RemoveAt(i);
		}
		return shuffled;
	}

	// Fisher-Yates shuffle.
	public static void ShuffleListOfInts(List<int> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = random.Next(i + 1);
			int value = list[i];
			list[i] = list[j];
			list[j] = value;
		}
	}
}
