/*
 * A Unity UI Text that adapts its content to the chosen language. Set stores the string, wraps and
 * reshapes it for Arabic, sets outline and shadow offsets for that language, then swaps between
 * the normal and Thai font sets. OnEnable looks up the Outline before the separate Shadow and
 * replays any text queued through TextOnEnable.
 */
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;

public class TextExtender : Text
{
	private Outline outline;
	private Shadow shadow;

	/// <summary>
	/// The language the current font set was last matched to. Only Thai or English is ever stored,
	/// so fonts swap only on a change into or out of Thai.
	/// </summary>
	private string previousLanguage = LanguageManager.EnglishString;
	private string textOnEnable = string.Empty;

	public string TextOnEnable
	{
		set
		{
			textOnEnable = value;
		}
	}

	protected override void OnEnable()
	{
		outline = GetComponent<Outline>();
		// This must come after the outline lookup, because the shadow search skips the component
		// that is the outline.
		shadow = GetShadowComponent(this);

		if(!string.IsNullOrEmpty(textOnEnable))
		{
			Set(textOnEnable);
		}

		base.OnEnable();
	}

	public void Set(string text)
	{
		this.text = text;

		if(LanguageManager.choosenLanguage == LanguageManager.ArabicString)
		{
			// Wrapping runs on the raw text against this rect's size, and only its result is
			// passed to ArabicFixer.
			this.text = LanguageManager.SplitRowsManuely(this.text, GetComponent<RectTransform>().rect.size, GetComponent<TextExtender>());
			this.text = ArabicFixer.Fix(this.text, false, false);
		}

		// The offsets change only when both effects exist; if either is missing, both are left as
		// they are.
		if(outline != null && shadow != null)
		{
			AdjustOutlineAndShadow();
		}

		ChangeFont();
	}

	private Shadow GetShadowComponent(Text text)
	{
		// Outline derives from Shadow, so this array includes the outline too. The first other
		// entry is returned, and null when no outline is cached.
		var shadows = text.GetComponents<Shadow>();
		for(int i = 0; i < shadows.Length; i++)
		{
			if(outline != null && shadows[i].GetInstanceID() != outline.GetInstanceID())
			{
				return shadows[i];
			}
		}

		return null;
	}

	private void AdjustOutlineAndShadow()
	{
		if(LanguageManager.choosenLanguage == LanguageManager.ArabicString)
		{
			outline.effectDistance = new Vector2(2.0f, 2.0f);
			shadow.effectDistance = new Vector2(0.0f, -4.0f);
		}
		else if(LanguageManager.choosenLanguage == LanguageManager.HindiString)
		{
			outline.effectDistance = new Vector2(2.0f, 0.0f);
			shadow.effectDistance = new Vector2(0.0f, -4.0f);
		}
		else if(LanguageManager.choosenLanguage == LanguageManager.ThaiString)
		{
			outline.effectDistance = new Vector2(2.0f, 1.0f);
			shadow.effectDistance = new Vector2(2.0f, -6.0f);
		}
		else
		{
			outline.effectDistance = new Vector2(3.0f, 3.0f);
			shadow.effectDistance = new Vector2(1.0f, -6.0f);
		}
	}

	public void ChangeFont()
	{
		if(LanguageManager.choosenLanguage != previousLanguage)
		{
			if(LanguageManager.choosenLanguage == LanguageManager.ThaiString || previousLanguage == LanguageManager.ThaiString)
			{
				if(LanguageManager.choosenLanguage == LanguageManager.ThaiString)
				{
					previousLanguage = LanguageManager.ThaiString;

					// NormalFonts and ThaiFonts are paired by index, so each needs six entries.
					// For example, NormalFonts[2] becomes ThaiFonts[2], and an unlisted font falls
					// back to ThaiFonts[4].
					if(font == FontManager.NormalFonts[0])
					{
						font = FontManager.ThaiFonts[0];
					}
					else if(font == FontManager.NormalFonts[1])
					{
						font = FontManager.ThaiFonts[1];
					}
					else if(font == FontManager.NormalFonts[2])
					{
						font = FontManager.ThaiFonts[2];
					}
					else if(font == FontManager.NormalFonts[3])
					{
						font = FontManager.ThaiFonts[3];
					}
					else if(font == FontManager.NormalFonts[4])
					{
						font = FontManager.ThaiFonts[4];
					}
					else if(font == FontManager.NormalFonts[5])
					{
						font = FontManager.ThaiFonts[5];
					}
					else
					{
						font = FontManager.ThaiFonts[4];
					}
				}
				else
				{
					// Leaving Thai records English whatever the new language is, since only the
					// Thai comparison matters on later calls.
					previousLanguage = LanguageManager.EnglishString;

					if(font == FontManager.ThaiFonts[0])
					{
						font = FontManager.NormalFonts[0];
					}
					else if(font == FontManager.ThaiFonts[1])
					{
						font = FontManager.NormalFonts[1];
					}
					else if(font == FontManager.ThaiFonts[2])
					{
						font = FontManager.NormalFonts[2];
					}
					else if(font == FontManager.ThaiFonts[3])
					{
						font = FontManager.NormalFonts[3];
					}
					else if(font == FontManager.ThaiFonts[4])
					{
						font = FontManager.NormalFonts[4];
					}
					else if(font == FontManager.ThaiFonts[5])
					{
						font = FontManager.NormalFonts[5];
					}
					else
					{
						font = FontManager.NormalFonts[4];
					}
				}
			}
		}
	}
}
