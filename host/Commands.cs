// The host example's frame loop on typed commands, one a line, from standard input or from the file named on the
// command line. The log (Debug.Log, sounds, opened URLs, loaded scenes, ads and store calls) goes to standard output.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		EngineHost.Boot();
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		for (string line; (line = input.ReadLine()) != null;)
		{
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			EngineHost.Log("> " + line.Trim());
			if (!Run(line)) break;
		}
	}

	static Vector2 Center => new Vector2(Screen.width / 2f, Screen.height / 2f);

	// Runs one command; false once the game quits.
	public static bool Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
		try
		{
			switch (words[0])
			{
				case "wait": EngineHost.RunSeconds(Number(words[1])); break;
				case "frames": EngineHost.RunFrames(int.Parse(words[1])); break;
				case "tap":
					if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)) Tap(new Vector2(x, Number(words[2])));
					else if (GameObject.Find(rest) is GameObject target) Tap(ScreenPoint(target));
					else EngineHost.Log("No active object " + rest);
					break;
				case "drag": Drag(new Vector2(Number(words[1]), Number(words[2]))); break;
				case "pinch": Pinch(words[1] == "in"); break;
				case "key":
					for (int i = 1; i < words.Length; i++) EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[i], true));
					EngineHost.RunFrames(2);
					break;
				case "click": Click(words[1], words[2], words.Length > 3 ? string.Join(" ", words, 3, words.Length - 3) : null); break;
				case "pause": EngineHost.ApplicationPause(true); break;
				case "resume": EngineHost.ApplicationPause(false); break;
				case "quit": EngineHost.QuitRequested = true; break;
				case "show": Show(); break;
				default: EngineHost.Log("Unknown command: " + line); break;
			}
		}
		catch (Exception e)
		{
			EngineHost.Log("Bad command: " + line + " (" + e.Message + ")");
		}
		if (!EngineHost.QuitRequested) return true;
		EngineHost.Frame();
		return false;
	}

	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	// Where the camera shows the object; a UI object without a camera at its position.
	static Vector2 ScreenPoint(GameObject g)
	{
		Camera camera = Camera.main;
		Vector3 p = g.transform.position;
		return camera != null ? (Vector2)camera.WorldToScreenPoint(p) : new Vector2(p.x, p.y);
	}

	static void Tap(Vector2 point)
	{
		EngineHost.SetTouch(0, point);
		EngineHost.Frame();
		EngineHost.EndTouch(0);
		EngineHost.Frame();
	}

	// One finger from the centre of the screen, in ten moves; the UI under it gets the drag events.
	static void Drag(Vector2 delta)
	{
		PointerEventData data = new PointerEventData(null) { position = Center };
		MonoBehaviour[] handlers = DragHandlers(Center);
		EngineHost.SetTouch(0, Center);
		EngineHost.Frame();
		for (int i = 1; i <= 10; i++)
		{
			Vector2 point = Center + delta * (i / 10f);
			data.position = point;
			foreach (MonoBehaviour h in handlers)
			{
				if (i == 1 && h is IBeginDragHandler begin) begin.OnBeginDrag(data);
				if (h is IDragHandler drag) drag.OnDrag(data);
			}
			EngineHost.SetTouch(0, point);
			EngineHost.Frame();
		}
		foreach (MonoBehaviour h in handlers)
			if (h is IEndDragHandler end) end.OnEndDrag(data);
		EngineHost.EndTouch(0);
		EngineHost.Frame();
	}

	// The drag handlers of the deepest active UI object holding the point (UI without a camera).
	static MonoBehaviour[] DragHandlers(Vector2 point)
	{
		MonoBehaviour[] found = new MonoBehaviour[0];
		if (Camera.main != null) return found;
		foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
			foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>())
				if (mb is IDragHandler && mb.transform is RectTransform rt && Contains(rt, point))
					found = mb.GetComponents<MonoBehaviour>();
		return found;
	}

	static bool Contains(RectTransform rt, Vector2 point)
	{
		Rect r = rt.rect;
		Vector3 p = rt.position;
		return point.x >= p.x + r.x && point.x <= p.x + r.x + r.width && point.y >= p.y + r.y && point.y <= p.y + r.y + r.height;
	}

	// Two fingers about the centre that move apart (in) or together (out) in ten steps.
	static void Pinch(bool zoomIn)
	{
		for (int i = 0; i <= 10; i++)
		{
			float half = zoomIn ? 50 + 20 * i : 250 - 20 * i;
			EngineHost.SetTouch(0, Center - new Vector2(half, 0));
			EngineHost.SetTouch(1, Center + new Vector2(half, 0));
			EngineHost.Frame();
		}
		EngineHost.EndTouch(0);
		EngineHost.EndTouch(1);
		EngineHost.Frame();
	}

	// Calls a method of a behaviour on the active object as the scene's button (or a clip's event) would.
	static void Click(string name, string method, string argument)
	{
		GameObject target = GameObject.Find(name);
		if (target == null)
		{
			EngineHost.Log("No active object " + name);
			return;
		}
		foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
			for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name != method || ps.Length != (argument == null ? 0 : 1)) continue;
					object[] args = argument == null ? null : new[] { Argument(argument, ps[0].ParameterType) };
					try
					{
						if (m.Invoke(mb, args) is IEnumerator routine) mb.StartCoroutine(routine);
					}
					catch (TargetInvocationException e)
					{
						EngineHost.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
					}
					return;
				}
		EngineHost.Log("No method " + method + " on " + name);
	}

	// An object argument names an object of the loaded scene, active or not.
	static object Argument(string text, Type type)
	{
		if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
		{
			foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
				foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
					if (t.name == text) return type == typeof(GameObject) ? t.gameObject : t.GetComponent(type) ?? throw new ArgumentException(text + " has no " + type.Name);
			throw new ArgumentException("No object " + text);
		}
		if (type == typeof(string)) return text;
		if (type == typeof(bool)) return bool.Parse(text);
		if (type.IsEnum) return Enum.Parse(type, text);
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	// The loaded scene's active objects as a tree, with texts, fills, buttons, the focused field and the camera.
	static void Show()
	{
		Scene scene = SceneManager.GetActiveScene();
		StringBuilder tree = new StringBuilder("Scene " + scene.name);
		foreach (GameObject root in scene.GetRootGameObjects())
			if (root.activeSelf) Show(root.transform, 1, tree);
		EngineHost.Log(tree.ToString());
	}

	static void Show(Transform t, int depth, StringBuilder tree)
	{
		tree.Append('\n').Append(' ', 2 * depth).Append(t.name);
		if (t.GetComponent<Text>() is Text text) tree.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
		if (t.GetComponent<Image>() is Image image) tree.Append(" fill=").Append(image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
		if (t.GetComponent<Button>() is Button button) tree.Append(button.interactable ? " [button]" : " [button off]");
		if (t.GetComponent<InputField>() is InputField field && field.isFocused) tree.Append(" [focused]");
		if (t.GetComponent<HiddenObject>() is HiddenObject hidden && !string.IsNullOrEmpty(hidden.translatedWord))
			tree.Append(" word=\"").Append(hidden.translatedWord).Append('"');
		if (t.GetComponent<Camera>() is Camera camera)
			tree.Append(string.Format(CultureInfo.InvariantCulture, " camera size={0:0.##} at ({1:0.##}, {2:0.##})", camera.orthographicSize, t.position.x, t.position.y));
		foreach (Transform child in t)
			if (child.gameObject.activeSelf) Show(child, depth + 1, tree);
	}
}
