// Stand-in for the Unity engine: the UI graphics (Graphic, Text with its TextGenerator, Image, RawImage). Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : MonoBehaviour
	{
		[field: SerializeField] public bool raycastTarget { get; set; } = true;
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";

		public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
		[field: SerializeField] public Font font { get; set; }
		[field: SerializeField] public int fontSize { get; set; } = 14;
		[field: SerializeField] public TextAnchor alignment { get; set; }

		protected virtual void OnEnable() { }

		public TextGenerationSettings GetGenerationSettings(Vector2 extents) =>
			new TextGenerationSettings { font = font, fontSize = fontSize, textAnchor = alignment, generationExtents = extents };
	}

	public struct TextGenerationSettings
	{
		public Font font;
		public int fontSize;
		public TextAnchor textAnchor;
		public Vector2 generationExtents;
	}

	public struct UILineInfo
	{
		public int startCharIdx;
	}

	// Lays text out in lines with a fixed glyph width (half the font size), wrapping at spaces, or inside a word longer than a line.
	public sealed class TextGenerator
	{
		const float GlyphWidthPerFontSize = 0.5f;
		readonly List<UILineInfo> m_Lines = new List<UILineInfo>();

		public TextGenerator() { }
		public TextGenerator(int initialCapacity) { }

		public IList<UILineInfo> lines => m_Lines;
		public int lineCount => m_Lines.Count;

		public bool Populate(string str, TextGenerationSettings settings)
		{
			float glyph = settings.fontSize * GlyphWidthPerFontSize, maxWidth = settings.generationExtents.x;
			m_Lines.Clear();
			m_Lines.Add(new UILineInfo());
			int lineStart = 0, wordStart = 0;
			for (int i = 0; i < str.Length; i++)
			{
				if (str[i] == '\n')
				{
					lineStart = wordStart = i + 1;
					m_Lines.Add(new UILineInfo { startCharIdx = lineStart });
				}
				else if (str[i] == ' ')
					wordStart = i + 1;
				else if ((i + 1 - lineStart) * glyph > maxWidth && i > lineStart)
				{
					// With font size 20 (glyph width 10) and width 50, "hello world" breaks before
					// index 6, starting line two at "world". A word with no earlier space on its
					// line is cut at the glyph that overflows. Unity measures real glyphs from the
					// font instead.
					lineStart = wordStart > lineStart ? wordStart : i;
					wordStart = lineStart;
					m_Lines.Add(new UILineInfo { startCharIdx = lineStart });
				}
			}
			return true;
		}
	}

	public class Image : MaskableGraphic
	{
		[SerializeField] float m_FillAmount = 1f;

		[field: SerializeField] public Sprite sprite { get; set; }
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
	}

	public class RawImage : MaskableGraphic
	{
		[field: SerializeField] public Texture texture { get; set; }
	}
}
