// Stand-in for the Unity engine: Time (fixed game-time step per frame), Debug (to the host's log) and GUI (no renderer).
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew(), frameClock = Stopwatch.StartNew();
		static float now;
		static int frames;

		public static float deltaTime => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
		public static float time => now;
		public static int frameCount => frames;
		public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;

		// While a web request is in flight, a frame lasts its step in real time too, so game time does not run ahead
		// of the answer.
		internal static void Advance()
		{
			double rest = deltaTime - frameClock.Elapsed.TotalSeconds;
			if (WebTransfer.inFlight > 0 && rest > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(rest));
			frameClock.Restart();
			now += deltaTime;
			frames++;
		}

		internal static void Reset()
		{
			now = 0;
			frames = 0;
		}
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log(object message) => Write(message?.ToString() ?? "Null", LogType.Log);
		public static void LogError(object message) => Write("Error: " + message, LogType.Error);
		public static void LogError(object message, Object context) => LogError(message);

		internal static void Write(string line, LogType type)
		{
			EngineHost.Log(line);
			Application.CallLogCallback(line, type);
		}
	}

	// Immediate-mode GUI: there is no renderer, so nothing is drawn.
	public static class GUI
	{
		public static void Label(Rect position, string text) { }
	}
}
