// Stand-in for the Thai font adjuster plug-in: moves Thai vowel and tone marks to the glyph variants
// that Thai fonts without mark positioning keep in the Private Use Area (U+F700..U+F71A): tone marks
// lowered where no upper vowel takes their place, marks shifted left over the tall consonants, lower
// vowels lowered under consonants with a descender, and yo ying and tho than without their tails.
using System.Text;

public static class ThaiFontAdjuster
{
	/// <summary>Sara i, ii, ue, uee (U+0E34..U+0E37) move left to U+F701..U+F704; mai han akat, nikhahit and mai taikhu to these.</summary>
	const string UpperVowels = "\u0E31\u0E34\u0E35\u0E36\u0E37\u0E47\u0E4D";
	const string UpperVowelsLeft = "\uF710\uF701\uF702\uF703\uF704\uF712\uF711";

	/// <summary>Po pla, fo fa, fo fan and lo chula reach above the line.</summary>
	const string TallConsonants = "\u0E1B\u0E1D\u0E1F\u0E2C";

	public static string Adjust(string text)
	{
		StringBuilder adjusted = new StringBuilder(text.Length);
		int consonant = -1;
		bool upperVowel = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			bool tall = consonant >= 0 && TallConsonants.IndexOf(adjusted[consonant]) >= 0;
			int upper = UpperVowels.IndexOf(c);
			if (c >= '\u0E01' && c <= '\u0E2E')
			{
				consonant = adjusted.Length;
				upperVowel = false;
			}
			else if (consonant >= 0 && upper >= 0)
			{
				upperVowel = true;
				if (tall) c = UpperVowelsLeft[upper];
			}
			else if (consonant >= 0 && c >= '\u0E48' && c <= '\u0E4C')
			{
				// Over an upper vowel, or before sara am's nikhahit, the tone mark stays high.
				if (upperVowel || (i + 1 < text.Length && text[i + 1] == '\u0E33'))
				{
					if (tall) c = (char)(0xF713 + c - 0x0E48);
				}
				else
				{
					c = (char)((tall ? 0xF705 : 0xF70A) + c - 0x0E48);
				}
			}
			else if (consonant >= 0 && c >= '\u0E38' && c <= '\u0E3A')
			{
				if (adjusted[consonant] == '\u0E0D') adjusted[consonant] = '\uF70F';
				else if (adjusted[consonant] == '\u0E10') adjusted[consonant] = '\uF700';
				else if (adjusted[consonant] == '\u0E0E' || adjusted[consonant] == '\u0E0F') c = (char)(0xF718 + c - 0x0E38);
			}
			else
			{
				consonant = -1;
			}
			adjusted.Append(c);
		}
		return adjusted.ToString();
	}
}
