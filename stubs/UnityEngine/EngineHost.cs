// Stand-in for the Unity engine: the host-facing side (scenes, assets, frame loop, input, settings).
// Nothing in the game calls it; the host and the tests do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static string PrefsFile = Environment.GetEnvironmentVariable("UNITY_PREFS_FILE") ?? Path.Combine(Path.GetTempPath(), "Program", "PlayerPrefs.txt");
		public static string CachePath = Environment.GetEnvironmentVariable("UNITY_CACHE_PATH") ?? Path.Combine(Path.GetTempPath(), "Program", "Cache");
		public static string DataPath = Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? AppContext.BaseDirectory;
		public static string WebRoot = Environment.GetEnvironmentVariable("UNITY_WEB_ROOT");
		// The device's installed apps: UNITY_INSTALLED_PACKAGES, package names separated by commas.
		public static List<string> InstalledPackages = new List<string>((Environment.GetEnvironmentVariable("UNITY_INSTALLED_PACKAGES") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
		public static Action<string> Log = Console.WriteLine;
		public static bool QuitRequested;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> pendingWake = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<(Object target, float time)> destroyQueue = new List<(Object, float)>();
		internal static readonly List<(Animator animator, string method, object arg, float time)> animationEvents = new List<(Animator, string, object, float)>();
		internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly Dictionary<string, Func<GameObject>> assetBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		internal static int buildDepth, assetDepth;
		internal static (int index, AsyncOperation operation)? pendingLoad;
		static bool quitHandled;

		public static void RegisterScene(string name, Action build) => scenes.Add((name, build));
		public static void RegisterAsset(string name, Func<GameObject> build) => assetBuilders[name] = build;

		public static GameObject GetAsset(string name)
		{
			if (assets.TryGetValue(name, out GameObject built) && built) return built;
			if (!assetBuilders.TryGetValue(name, out Func<GameObject> build)) return null;
			assetDepth++;
			buildDepth++;
			try { built = build(); }
			finally { assetDepth--; buildDepth--; }
			pendingWake.RemoveAll(g => g.isAsset);
			assets[name] = built;
			return built;
		}

		public static void Boot()
		{
			pendingLoad = (0, new AsyncOperation());
			LoadPendingScene();
		}

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }

		public static void RunSeconds(float seconds)
		{
			float end = Time.time + seconds - 1e-4f;
			while (Time.time < end) Frame();
		}

		/// <summary>
		/// A frame here never sends FixedUpdate or steps physics, unlike Unity.
		/// </summary>
		public static void Frame()
		{
			Input.Latch();
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (!mb.started && mb.live)
				{
					mb.started = true;
					Message(mb, "Start");
				}
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb.started && mb.live) Message(mb, "Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (c.Ready(false) && c.owner) c.Step();
			foreach (var i in invokes.ToArray())
				if (i.time <= Time.time + 1e-4f && invokes.Remove(i) && i.owner)
				{
					MethodInfo m = FindMethod(i.owner.GetType(), i.method, null);
					if (m != null) Call(i.owner, m, null);
				}
			foreach (var e in animationEvents.ToArray())
				if (e.time <= Time.time + 1e-4f && animationEvents.Remove(e) && e.animator && e.animator.gameObject.activeInHierarchy)
				{
					if (e.method == null) ((GameObject)e.arg).SetActive(true);
					else e.animator.gameObject.SendMessage(e.method, e.arg, SendMessageOptions.DontRequireReceiver);
				}
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb.started && mb.live) Message(mb, "LateUpdate");
			// OnGUI is sent once per frame with no GUI event, whereas Unity calls it once for each
			// GUI event, several times a frame.
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb.started && mb.live) Message(mb, "OnGUI");
			foreach (Coroutine c in coroutines.ToArray())
				if (c.Ready(true) && c.owner) c.Step();
			foreach (var d in destroyQueue.ToArray())
				if (d.time <= Time.time + 1e-4f && destroyQueue.Remove(d)) DestroyNow(d.target);
			if (pendingLoad != null && pendingLoad.Value.operation.allowSceneActivation) LoadPendingScene();
			// Frames keep running after OnApplicationQuit and the prefs save, whereas Unity's
			// player would close.
			if (QuitRequested && !quitHandled)
			{
				quitHandled = true;
				foreach (MonoBehaviour mb in LiveBehaviours()) Message(mb, "OnApplicationQuit");
				PlayerPrefs.Save();
			}
			Time.Advance();
		}

		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in LiveBehaviours()) Message(mb, "OnApplicationPause", paused);
		}

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) MarkDestroyed(g);
			objects.Clear(); pendingWake.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); animationEvents.Clear();
			scenes.Clear(); assetBuilders.Clear(); assets.Clear(); AssetBundle.loaded.Clear();
			buildDepth = assetDepth = 0;
			pendingLoad = null;
			QuitRequested = quitHandled = false;
			SceneManager.active = default;
			Input.Reset();
			Time.Reset();
			PlayerPrefs.Forget();
		}

		public static void SetTouch(int fingerId, Vector2 screenPosition) => Input.SetTouch(fingerId, screenPosition);
		public static void EndTouch(int fingerId) => Input.EndTouch(fingerId);
		public static void PressKey(KeyCode key) => Input.PressKey(key);

		// An event of the clip that the animator plays for key; with no method, the clip shows the GameObject arg (its
		// IsActive curve).
		public static void AddAnimationEvent(Animator animator, string key, float time, string method, object arg = null)
			=> animator.clipEvents.Add((key, time, method, arg));

		// ---- engine internals ----

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				if (g.InScene && g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is MonoBehaviour mb && mb.live) list.Add(mb);
			return list;
		}

		internal static void LoadPendingScene()
		{
			var (index, operation) = pendingLoad.Value;
			pendingLoad = null;
			foreach (GameObject g in objects.ToArray())
				if (g.InScene && g.transform.parentTransform == null && !g.keep) DestroyNow(g);
			SceneManager.active = new Scene(scenes[index].name);
			buildDepth++;
			try { scenes[index].build(); }
			finally { buildDepth--; }
			operation.done = true;
			Log("Scene loaded: " + scenes[index].name);
			WakePending();
		}

		internal static void WakePending()
		{
			if (buildDepth > 0) return;
			GameObject[] woken = pendingWake.ToArray();
			pendingWake.Clear();
			WakeAll(woken);
		}

		// The engine's own components come alive first, then the scripts get Awake and OnEnable.
		static void WakeAll(IEnumerable<GameObject> woken)
		{
			foreach (bool scripts in new[] { false, true })
				foreach (GameObject g in woken)
					if (g.InScene && g.activeInHierarchy)
						foreach (Component c in g.components.ToArray())
							if (c is MonoBehaviour == scripts) Wake(c);
		}

		internal static void Wake(Component c)
		{
			GameObject g = c.gameObject;
			if (c.destroyed || g == null || !g.InScene || !g.activeInHierarchy || buildDepth > 0) return;
			if (!(c is Behaviour b)) { c.EngineEnable(); return; }
			if (!b.awoken)
			{
				b.awoken = true;
				b.EngineAwake();
			}
			if (b.enabled && !b.live && !b.destroyed && g.activeInHierarchy) Enable(b);
		}

		internal static void Enable(Behaviour b)
		{
			b.live = true;
			b.EngineEnable();
		}

		internal static void Disable(Behaviour b)
		{
			b.live = false;
			b.EngineDisable();
		}

		internal static void ActivationChanged(GameObject g, bool nowActive)
		{
			if (!g.InScene) return;
			List<GameObject> tree = new List<GameObject>();
			Collect(g, tree);
			if (nowActive)
			{
				if (buildDepth > 0) { foreach (GameObject t in tree) if (!pendingWake.Contains(t)) pendingWake.Add(t); }
				else WakeAll(tree);
				return;
			}
			foreach (GameObject t in tree)
				foreach (Component c in t.components.ToArray())
				{
					if (!(c is Behaviour)) c.EngineDisable();
					else if (c is Behaviour b && b.live) Disable(b);
					if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
				}
		}

		static void Collect(GameObject g, List<GameObject> tree)
		{
			tree.Add(g);
			foreach (Transform child in g.transform.children)
				if (child.gameObject.active) Collect(child.gameObject, tree);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == (object)owner && match(c)) c.Stop();
		}

		internal static void DestroyNow(Object target)
		{
			if (!target) return;
			if (target is GameObject g)
			{
				if (g.InScene && g.activeInHierarchy) ActivationChanged(g, false);
				DestroyTree(g);
				if (g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
			}
			else if (target is Component c)
			{
				if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
				if (c is Behaviour b && b.live) Disable(b);
				if (c is Behaviour bb && bb.awoken) bb.EngineDestroy();
				if (c is MonoBehaviour mb) Forget(mb);
				c.owner.components.Remove(c);
				c.destroyed = true;
			}
			else target.destroyed = true;
		}

		static void DestroyTree(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
				if (c is Behaviour b && b.awoken && !b.destroyed) b.EngineDestroy();
			foreach (Transform child in g.transform.children.ToArray()) DestroyTree(child.gameObject);
			MarkDestroyed(g);
		}

		static void MarkDestroyed(GameObject g)
		{
			foreach (Component c in g.components)
			{
				if (c is MonoBehaviour mb) Forget(mb);
				if (c is Behaviour b) b.live = false;
				c.destroyed = true;
			}
			g.destroyed = true;
			objects.Remove(g);
		}

		static void Forget(MonoBehaviour mb)
		{
			StopCoroutines(mb, x => true);
			invokes.RemoveAll(i => i.owner == (object)mb);
		}

		internal static void Message(MonoBehaviour target, string name, object arg = null)
		{
			foreach (MethodInfo m in Methods(target.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == (arg == null ? 0 : 1))
				{
					Call(target, m, arg == null ? null : new[] { arg });
					return;
				}
			}
		}

		internal static void Call(MonoBehaviour target, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator routine && target && target.gameObject.activeInHierarchy) target.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
		}

		internal static void LogException(Exception e) => Debug.Write((e.GetType().Name + ": " + e.Message + " " + e.StackTrace).Replace(Environment.NewLine, " "), LogType.Exception);

		// A method of that name on the type or its bases, of any visibility, taking nothing or the given value.
		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			MethodInfo none = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
				if (ps.Length == 0 && none == null) none = m;
			}
			return none;
		}

		static MethodInfo[] Methods(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
			return methodCache[(type, name)] = list.ToArray();
		}
	}
}
