// Stand-in for the ArabicSupport plug-in: prepares Arabic text for a renderer that neither joins
// letters nor lays lines out right to left. Written from Unicode's joining types (ArabicShaping.txt),
// the Arabic Presentation Forms-B block and the bidirectional algorithm's reordering of a line.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ArabicSupport
{
	public static class ArabicFixer
	{
		/// <summary>
		/// Joining type of U+0621..U+064A: U joins nothing, R joins the letter before it only, D both
		/// sides; C joins both sides but has no presentation forms (U+063B..U+063F and the tatweel).
		/// </summary>
		const string JoiningTypes = "URRRRDRDRDDDDDRRRRDDDDDDDDCCCCCCDDDDDDDRRD";

		/// <summary>The first presentation form of each letter: Forms-B lists isolated, final, initial, medial in letter order.</summary>
		static readonly char[] FirstForm = new char[JoiningTypes.Length];

		/// <summary>Alef with madda, hamza above, hamza below and the plain alef: lam before one of them makes the ligatures U+FEF5..U+FEFC in this order.</summary>
		const string LamAlefs = "\u0622\u0623\u0625\u0627";

		const string Mirrored = "()[]{}<>\u00AB\u00BB";

		static ArabicFixer()
		{
			int form = 0xFE80;
			for (int i = 0; i < JoiningTypes.Length; i++)
			{
				FirstForm[i] = (char)form;
				form += "URDC".IndexOf(JoiningTypes[i]) switch { 0 => 1, 1 => 2, 2 => 4, _ => 0 };
			}
		}

		public static string Fix(string text)
		{
			return Fix(text, false, false);
		}

		/// <summary>Shapes and reorders each line on its own; lines keep their order.</summary>
		public static string Fix(string text, bool showTashkeel, bool useHinduNumbers)
		{
			if (string.IsNullOrEmpty(text)) return text;
			string[] lines = text.Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i];
				bool carriageReturn = line.EndsWith("\r");
				StringBuilder kept = new StringBuilder(line.Length);
				foreach (char c in carriageReturn ? line.Substring(0, line.Length - 1) : line)
				{
					if (!showTashkeel && c >= '\u0610' && c <= '\u06FF' && IsMark(c)) continue;
					kept.Append(useHinduNumbers && c >= '0' && c <= '9' ? (char)(c - '0' + 0x0660) : c);
				}
				lines[i] = Reorder(Shape(kept.ToString().ToCharArray())) + (carriageReturn ? "\r" : "");
			}
			return string.Join("\n", lines);
		}

		static bool IsMark(char c)
		{
			return CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark;
		}

		/// <summary>Letters to their presentation forms, in logical order. T marks a transparent mark, X an alef taken into a lam-alef, L that ligature (it joins only the letter before it).</summary>
		static string Shape(char[] s)
		{
			char[] type = new char[s.Length];
			for (int i = 0; i < s.Length; i++)
			{
				type[i] = s[i] >= '\u0621' && s[i] <= '\u064A' ? JoiningTypes[s[i] - 0x0621] : IsMark(s[i]) ? 'T' : 'U';
				int alef = i > 0 && s[i - 1] == '\u0644' ? LamAlefs.IndexOf(s[i]) : -1;
				if (alef >= 0)
				{
					type[i - 1] = 'L';
					s[i - 1] = (char)(0xFEF5 + 2 * alef);
					type[i] = 'X';
				}
			}
			StringBuilder shaped = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char t = type[i];
				if (t == 'X') continue;
				if (t == 'U' || t == 'T' || t == 'C')
				{
					shaped.Append(s[i]);
					continue;
				}
				int before = Joins(type, i, -1, "DC") ? 1 : 0;
				int after = t == 'D' && Joins(type, i, 1, "RDCL") ? 1 : 0;
				char first = t == 'L' ? s[i] : FirstForm[s[i] - 0x0621];
				shaped.Append((char)(first + (t == 'D' ? (after == 1 ? 2 + before : before) : before)));
			}
			return shaped.ToString();
		}

		/// <summary>Whether the nearest letter in the direction step (marks and taken alefs skipped) has one of the joining types given.</summary>
		static bool Joins(char[] type, int i, int step, string joiningTypes)
		{
			for (i += step; i >= 0 && i < type.Length; i += step)
			{
				if (type[i] != 'T' && type[i] != 'X') return joiningTypes.IndexOf(type[i]) >= 0;
			}
			return false;
		}

		/// <summary>
		/// Lays a right-to-left line out left to right: the line is reversed, but runs of left-to-right
		/// script and numbers (with the spaces and punctuation between them) keep their order. A letter
		/// keeps its marks after it; brackets in the reversed part are mirrored.
		/// </summary>
		static string Reorder(string line)
		{
			List<string> clusters = new List<string>();
			List<int> direction = new List<int>(); // 1 left to right, 0 right to left, -1 neutral
			for (int i = 0; i < line.Length;)
			{
				int end = i + 1;
				while (end < line.Length && (IsMark(line[end]) || char.IsLowSurrogate(line[end]))) end++;
				clusters.Add(line.Substring(i, end - i));
				direction.Add(Direction(line[i]));
				i = end;
			}
			for (int i = 0; i < direction.Count; i++)
			{
				if (direction[i] != -1) continue;
				int end = i;
				while (end < direction.Count && direction[end] == -1) end++;
				int resolved = i > 0 && direction[i - 1] == 1 && end < direction.Count && direction[end] == 1 ? 1 : 0;
				for (; i < end; i++) direction[i] = resolved;
			}
			StringBuilder visual = new StringBuilder(line.Length);
			for (int i = clusters.Count - 1; i >= 0; i--)
			{
				if (direction[i] == 1)
				{
					int start = i;
					while (start > 0 && direction[start - 1] == 1) start--;
					for (int j = start; j <= i; j++) visual.Append(clusters[j]);
					i = start;
				}
				else
				{
					int mirror = clusters[i].Length == 1 ? Mirrored.IndexOf(clusters[i][0]) : -1;
					visual.Append(mirror >= 0 ? Mirrored[mirror ^ 1].ToString() : clusters[i]);
				}
			}
			return visual.ToString();
		}

		static int Direction(char c)
		{
			if ((c >= '\u0660' && c <= '\u0669') || (c >= '\u06F0' && c <= '\u06F9')) return 1;
			if ((c >= '\u0590' && c <= '\u08FF') || (c >= '\uFB1D' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFE')) return 0;
			return char.IsLetterOrDigit(c) ? 1 : -1;
		}
	}
}
