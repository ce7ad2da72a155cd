/*
 * Holds the game's six fonts and their Thai counterparts, paired by index, for TextExtender. A
 * component of the first scene sets both lists from the inspector when it wakes.
 */
using UnityEngine;

public class FontManager : MonoBehaviour
{
	public static Font[] NormalFonts;
	public static Font[] ThaiFonts;

	public Font[] normalFonts = new Font[6];
	public Font[] thaiFonts = new Font[6];

	void Awake()
	{
		NormalFonts = normalFonts;
		ThaiFonts = thaiFonts;
	}
}
