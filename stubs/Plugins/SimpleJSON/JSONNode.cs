// Stand-in for the SimpleJSON library's parser and nodes (the node kinds are in src/SimpleJSON):
// JSON text parsed by recursive descent into nodes read by key or by position.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		internal JSONNodeType Tag;
		internal string value;
		internal readonly List<string> keys = new List<string>();
		internal readonly List<JSONNode> items = new List<JSONNode>();

		/// <summary>An object's member by name; null when there is none.</summary>
		public JSONNode this[string key]
		{
			// A missing key gives null in this stub, and with a repeated key the last one wins
			// while Count still counts each; the library's object keeps one entry per key and
			// answers a missing key with a placeholder node that compares equal to null.
			get { int index = keys.LastIndexOf(key); return index < 0 ? null : items[index]; }
		}

		/// <summary>An array's element, or an object's member, by position; null when out of range.</summary>
		public JSONNode this[int index]
		{
			// An index out of range gives plain null here, where the library's array gives a
			// placeholder node.
			get { return index >= 0 && index < items.Count ? items[index] : null; }
		}

		public int Count { get { return items.Count; } }

		/// <summary>A string's text, or a number's or boolean's literal; null for null, arrays and objects.</summary>
		public static implicit operator string(JSONNode node)
		{
			return node == null ? null : node.value;
		}

		/// <summary>The node as compact JSON text.</summary>
		public override string ToString()
		{
			StringBuilder text = new StringBuilder();
			Write(text);
			return text.ToString();
		}

		void Write(StringBuilder text)
		{
			switch (Tag)
			{
				case JSONNodeType.Array:
				case JSONNodeType.Object:
					text.Append(Tag == JSONNodeType.Array ? '[' : '{');
					for (int i = 0; i < items.Count; i++)
					{
						if (i > 0) text.Append(',');
						if (Tag == JSONNodeType.Object)
						{
							WriteString(text, keys[i]);
							text.Append(':');
						}
						items[i].Write(text);
					}
					text.Append(Tag == JSONNodeType.Array ? ']' : '}');
					break;
				case JSONNodeType.String:
					WriteString(text, value);
					break;
				default:
					text.Append(value ?? "null");
					break;
			}
		}

		static void WriteString(StringBuilder text, string s)
		{
			text.Append('"');
			foreach (char c in s)
			{
				int escape = "\"\\\b\f\n\r\t".IndexOf(c);
				if (escape >= 0) text.Append('\\').Append("\"\\bfnrt"[escape]);
				else if (c < ' ') text.Append("\\u").Append(((int)c).ToString("x4"));
				else text.Append(c);
			}
			text.Append('"');
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			int position = 0;
			JSONNode node = ParseValue(text, ref position);
			SkipSpace(text, ref position);
			// In this stub, any text after the value or any malformed token throws
			// FormatException; the library's parser is more lenient.
			if (position < text.Length) throw Error(text, position);
			return node;
		}

		static JSONNode ParseValue(string s, ref int p)
		{
			SkipSpace(s, ref p);
			if (p >= s.Length) throw Error(s, p);
			JSONNode node = new JSONNode();
			char c = s[p];
			if (c == '{' || c == '[')
			{
				bool isObject = c == '{';
				char close = isObject ? '}' : ']';
				node.Tag = isObject ? JSONNodeType.Object : JSONNodeType.Array;
				p++;
				SkipSpace(s, ref p);
				if (p < s.Length && s[p] == close)
				{
					p++;
					return node;
				}
				while (true)
				{
					if (isObject)
					{
						SkipSpace(s, ref p);
						if (p >= s.Length || s[p] != '"') throw Error(s, p);
						node.keys.Add(ParseString(s, ref p));
						SkipSpace(s, ref p);
						Expect(s, ref p, ':');
					}
					node.items.Add(ParseValue(s, ref p));
					SkipSpace(s, ref p);
					if (p < s.Length && s[p] == ',')
					{
						p++;
						continue;
					}
					Expect(s, ref p, close);
					return node;
				}
			}
			if (c == '"')
			{
				node.Tag = JSONNodeType.String;
				node.value = ParseString(s, ref p);
				return node;
			}
			foreach (string literal in new[] { "true", "false", "null" })
			{
				if (string.CompareOrdinal(s, p, literal, 0, literal.Length) == 0)
				{
					p += literal.Length;
					node.Tag = literal == "null" ? JSONNodeType.NullValue : JSONNodeType.Boolean;
					node.value = literal == "null" ? null : literal;
					return node;
				}
			}
			int start = p;
			while (p < s.Length && "+-.0123456789eE".IndexOf(s[p]) >= 0) p++;
			double number;
			if (p == start || !double.TryParse(s.Substring(start, p - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number)) throw Error(s, start);
			node.Tag = JSONNodeType.Number;
			node.value = s.Substring(start, p - start);
			return node;
		}

		static string ParseString(string s, ref int p)
		{
			StringBuilder text = new StringBuilder();
			for (p++; p < s.Length; p++)
			{
				char c = s[p];
				if (c == '"')
				{
					p++;
					return text.ToString();
				}
				if (c == '\\' && ++p < s.Length)
				{
					c = s[p];
					int escape = "bfnrt".IndexOf(c);
					if (escape >= 0) c = "\b\f\n\r\t"[escape];
					else if (c == 'u' && p + 4 < s.Length)
					{
						c = (char)int.Parse(s.Substring(p + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
						p += 4;
					}
				}
				text.Append(c);
			}
			throw Error(s, p);
		}

		static void SkipSpace(string s, ref int p)
		{
			while (p < s.Length && char.IsWhiteSpace(s[p])) p++;
		}

		static void Expect(string s, ref int p, char c)
		{
			if (p >= s.Length || s[p] != c) throw Error(s, p);
			p++;
		}

		static Exception Error(string s, int p)
		{
			return new FormatException("JSON Parse: unexpected " + (p < s.Length ? "'" + s[p] + "'" : "end") + " at " + p);
		}
	}
}
