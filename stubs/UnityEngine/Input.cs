// Stand-in for the Unity engine: Input (touches, mouse, keys set by the host for the next frame) and Screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Tab = 9, Escape = 27, RightShift = 303, LeftShift = 304 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly Dictionary<int, Vector2> held = new Dictionary<int, Vector2>();
		static readonly Dictionary<int, Vector2> next = new Dictionary<int, Vector2>();
		static readonly HashSet<int> ending = new HashSet<int>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static Touch[] touches = new Touch[0];
		static Vector3 mouse;
		static bool mouseDown, mouseUp;

		public static bool multiTouchEnabled { get; set; } = true;
		public static int touchCount => multiTouchEnabled ? touches.Length : System.Math.Min(1, touches.Length);
		public static Touch GetTouch(int index) => touches[index];
		public static Vector3 mousePosition => mouse;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
		/// <summary>
		/// Unlike Unity, where GetKey stays true every frame the key is held, here it is true only
		/// in the one frame after PressKey, the same as GetKeyDown.
		/// </summary>
		public static bool GetKey(KeyCode key) => down.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		/// <summary>
		/// A key that is down in one frame reads as up in the next, without any release from the
		/// host.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);

		internal static void SetTouch(int fingerId, Vector2 position) { next[fingerId] = position; ending.Remove(fingerId); }
		internal static void EndTouch(int fingerId) => ending.Add(fingerId);
		internal static void PressKey(KeyCode key) => pressed.Add(key);

		internal static void Latch()
		{
			List<Touch> list = new List<Touch>();
			List<int> ids = new List<int>(held.Keys);
			foreach (int id in next.Keys) if (!ids.Contains(id)) ids.Add(id);
			foreach (int id in ids)
			{
				bool known = held.TryGetValue(id, out Vector2 old);
				Vector2 position = next.TryGetValue(id, out Vector2 p) ? p : old;
				TouchPhase phase = ending.Contains(id) ? TouchPhase.Ended : !known ? TouchPhase.Began : position != old ? TouchPhase.Moved : TouchPhase.Stationary;
				list.Add(new Touch { position = position, phase = phase });
				if (phase == TouchPhase.Ended) held.Remove(id); else held[id] = position;
			}
			next.Clear();
			ending.Clear();
			touches = list.ToArray();
			// Mouse position and button 0 follow the first touch alone. Buttons other than 0
			// always read false, where Unity reports buttons 1 and 2 as well.
			mouseDown = touches.Length > 0 && touches[0].phase == TouchPhase.Began;
			mouseUp = touches.Length > 0 && touches[0].phase == TouchPhase.Ended;
			if (touches.Length > 0) mouse = touches[0].position;
			up.Clear();
			up.UnionWith(down);
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
		}

		internal static void Reset()
		{
			held.Clear(); next.Clear(); ending.Clear(); pressed.Clear(); down.Clear(); up.Clear();
			touches = new Touch[0];
			mouse = Vector3.zero;
			mouseDown = mouseUp = false;
			multiTouchEnabled = true;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1280 by 720, where Unity gives the real window size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool fullScreen { get; set; } = true;
	}
}
