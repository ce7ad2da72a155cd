// Stand-in for the Unity engine: PlayerPrefs (a file), Resources (text assets beside the program), JsonUtility,
// and the plain asset types (TextAsset, Sprite, SpriteRenderer, Texture, Texture2D, Font).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class TextAsset : Object
	{
		readonly byte[] data;
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text => Encoding.UTF8.GetString(data);
		public override string ToString() => text;
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		/// <summary>
		/// Width and height are ignored in this stub; Unity's constructor allocates a texture of
		/// that size.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class Sprite : Object { }

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public sealed class SpriteRenderer : Component
	{
		[SerializeField] Sprite m_Sprite;
		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
	}

	public static class Resources
	{
		public static Object Load(string path) => Load(path, typeof(TextAsset));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		public static Object Load(string path, Type systemTypeInstance)
		{
			// Only TextAsset loads in this stub, from a .json, .txt or .bytes file; Unity loads
			// any asset type.
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
			string root = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			foreach (string extension in new[] { ".json", ".txt", ".bytes" })
				if (File.Exists(root + extension))
					return new TextAsset(File.ReadAllBytes(root + extension)) { name = Path.GetFileName(path) };
			return null;
		}

		/// <summary>
		/// Nothing is unloaded in this stub; the operation comes back already done.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { done = true };
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(EngineHost.PrefsFile))
						values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(EngineHost.PrefsFile));
				}
				return values;
			}
		}

		internal static void Forget() => values = null;

		static string Get(string key, char type) => Values.TryGetValue(key, out string v) && v.Length > 0 && v[0] == type ? v.Substring(2) : null;

		public static void SetInt(string key, int value) => Values[key] = "i:" + value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		public static void SetFloat(string key, float value) => Values[key] = "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
		public static void SetString(string key, string value) => Values[key] = "s:" + value;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Get(key, 'f') is string v ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteAll() => Values.Clear();

		/// <summary>
		/// In this stub, values reach the file only through Save; Unity also writes them when the
		/// application quits.
		/// </summary>
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(EngineHost.PrefsFile)));
			File.WriteAllText(EngineHost.PrefsFile, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
