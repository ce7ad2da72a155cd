// Stand-in for the Unity engine: Application (paths, language, frame rate, log messages, URLs, quitting) and SystemLanguage.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		internal static void CallLogCallback(string condition, LogType type) => logMessageReceived?.Invoke(condition, "", type);

		public static int targetFrameRate { get; set; } = -1;

		public static string temporaryCachePath => Directory.CreateDirectory(EngineHost.CachePath).FullName;

		public static string dataPath => EngineHost.DataPath;

		// The machine's UI language, named as Unity names it; Unknown when it has none of Unity's names.
		public static SystemLanguage systemLanguage
		{
			get
			{
				string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				if (code == "sr" || code == "hr" || code == "bs") return SystemLanguage.SerboCroatian;
				if (code == "nb" || code == "nn" || code == "no") return SystemLanguage.Norwegian;
				SystemLanguage language;
				try
				{
					if (Enum.TryParse(CultureInfo.GetCultureInfo(code).EnglishName, out language)) return language;
				}
				catch (CultureNotFoundException) { }
				return SystemLanguage.Unknown;
			}
		}

		/// <summary>
		/// The URL only goes to the host log; Unity would open it.
		/// </summary>
		public static void OpenURL(string url) => EngineHost.Log("OpenURL: " + url);

		/// <summary>
		/// Only sets a flag: the end of the current or next Frame sends OnApplicationQuit once and
		/// saves prefs; nothing closes.
		/// </summary>
		public static void Quit() => EngineHost.QuitRequested = true;
	}
}
