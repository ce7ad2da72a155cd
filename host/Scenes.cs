// The host example's part of Unity: the game's five scenes built in code, in build order, the app package's
// assets (the levels' scene holders, the wrong-answer marker) and the events that the scenes' animation clips
// would call. Art is blank; objects get the names, tags and children that the scripts look for.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The canvases of Tutorial and Level show the camera's full view (size 5.1) in world units.
	static readonly Vector2 view = new Vector2(10.2f * Screen.width / Screen.height, 10.2f);
	// The texts written in the scenes: LanguageManager's English strings, as it holds them before any language file is read.
	static readonly Dictionary<string, string> written = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

	public static void Register()
	{
		written.Clear();
		foreach (FieldInfo f in typeof(LanguageManager).GetFields(BindingFlags.Static | BindingFlags.Public))
			if (f.FieldType == typeof(string)) written[f.Name] = (string)f.GetValue(null);
		EngineHost.RegisterScene("Start", BuildStart);
		EngineHost.RegisterScene("Menu", BuildMenu);
		EngineHost.RegisterScene("Loading", BuildLoading);
		EngineHost.RegisterScene("Tutorial", BuildTutorial);
		EngineHost.RegisterScene("Level", BuildLevel);
		for (int n = 1; n <= 10; n++)
		{
			int scene = n;
			EngineHost.RegisterAsset("SceneHolder" + scene, () => BuildSceneHolder(scene));
		}
		EngineHost.RegisterAsset("WrongAnswer", BuildWrongAnswer);
	}

	// ---- helpers ----

	static GameObject Go(string name, GameObject parent = null, bool active = true)
	{
		GameObject g = new GameObject(name, typeof(RectTransform));
		if (parent != null) g.transform.SetParent(parent.transform, false);
		if (!active) g.SetActive(false);
		return g;
	}

	static T Make<T>(string name, GameObject parent, bool active = true) where T : Component => Go(name, parent, active).AddComponent<T>();

	static GameObject At(GameObject g, float x, float y, float z = 0)
	{
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static GameObject Sized(GameObject g, float width, float height)
	{
		((RectTransform)g.transform).sizeDelta = new Vector2(width, height);
		return g;
	}

	// A menu that MenuManager opens and closes through its animator's IsOpen.
	static GameObject MenuGo(string name, GameObject parent, bool active = false)
	{
		GameObject g = Go(name, parent, active);
		g.AddComponent<Animator>();
		g.AddComponent<Menu>();
		return g;
	}

	static object New(Type type, string name, GameObject parent)
	{
		GameObject g = Go(name, parent);
		if (type == typeof(GameObject)) return g;
		if (typeof(Transform).IsAssignableFrom(type)) return g.transform;
		Component c = g.AddComponent(type);
		if (c is SpriteRenderer renderer) renderer.sprite = new Sprite { name = name };
		// A label starts with the text written in the scene under its name.
		if (c is Text text && written.TryGetValue(name, out string s)) text.text = s;
		return c;
	}

	static bool Serialized(FieldInfo f) => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(HideInInspector)) && !f.IsDefined(typeof(NonSerializedAttribute));

	static bool Fillable(Type t) => t == typeof(TextExtender) || t.Assembly == typeof(GameObject).Assembly && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t));

	// Sets each of the named inspector fields of target to a new child of parent named after the field.
	static void Put(object target, GameObject parent, string fields)
	{
		foreach (string name in fields.Split(' '))
		{
			FieldInfo f = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			f.SetValue(target, New(f.FieldType, name, parent));
		}
	}

	// Sets every inspector field of target still empty that holds an engine object (or a TextExtender) to a new
	// child of parent named after the field.
	static void Fill(object target, GameObject parent)
	{
		foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			if (Serialized(f) && Fillable(f.FieldType) && !(f.GetValue(target) is UnityEngine.Object o && o))
				f.SetValue(target, New(f.FieldType, f.Name, parent));
	}

	// Gives every list field of target a new empty list.
	static void Lists(object target)
	{
		foreach (FieldInfo f in target.GetType().GetFields())
			if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
				f.SetValue(target, Activator.CreateInstance(f.FieldType));
	}

	// An event of the clip that the animator plays for key (see EngineHost.AddAnimationEvent).
	static void On(Animator animator, string key, float time, string method) => EngineHost.AddAnimationEvent(animator, key, time, method);

	// The clip that the animator plays for key shows g, hidden until then.
	static void Shows(Animator animator, string key, float time, GameObject g)
	{
		g.SetActive(false);
		EngineHost.AddAnimationEvent(animator, key, time, null, g);
	}

	static Animator Clip(GameObject g) => g.GetComponent<Animator>() ?? g.AddComponent<Animator>();

	static GameObject Canvas(bool worldUnits)
	{
		GameObject canvas = Go("Canvas");
		canvas.tag = "Canvas";
		canvas.AddComponent<Canvas>();
		// Without a camera the canvas covers the screen in pixels; with one it covers the camera's view.
		if (worldUnits) Sized(canvas, view.x, view.y);
		else At(Sized(canvas, Screen.width, Screen.height), Screen.width / 2f, Screen.height / 2f);
		return canvas;
	}

	// The canvas's MenuManager, with the shared background as the first child of its holder (child 0 of the canvas).
	static MenuManager Manager(GameObject canvas, out GameObject background)
	{
		MenuManager manager = canvas.AddComponent<MenuManager>();
		manager.menuAnimator = canvas.AddComponent<Animator>();
		manager.backgroundHolder = Go("BackgroundHolder", canvas);
		background = MenuGo("Background", manager.backgroundHolder);
		return manager;
	}

	static Camera MainCamera()
	{
		GameObject g = At(Go("Main Camera"), 0, 0, -10);
		g.tag = "MainCamera";
		Camera camera = g.AddComponent<Camera>();
		camera.orthographicSize = 5.1f;
		return camera;
	}

	static GameObject Button(string name, GameObject parent, bool active = true)
	{
		GameObject g = Go(name, parent, active);
		g.AddComponent<Image>();
		g.AddComponent<Button>();
		return g;
	}

	// ---- 0: the first scene ----

	static void BuildStart()
	{
		// GeneralSettings first: Variables' debug branch reads its arrays.
		Go("GeneralSettings").AddComponent<GeneralSettings>();
		// The inspector's debug-mode tick is the setting GAME_DEBUG_MODE=1.
		Go("Variables").AddComponent<Variables>().isDebugMode = Environment.GetEnvironmentVariable("GAME_DEBUG_MODE") == "1";
		Go("LanguageManager").AddComponent<LanguageManager>();
		GameObject sound = Go("SoundManager");
		Fill(sound.AddComponent<SoundManager>(), sound);
		FontManager fonts = Go("FontManager").AddComponent<FontManager>();
		for (int i = 0; i < 6; i++)
		{
			fonts.normalFonts[i] = new Font("Font" + i);
			fonts.thaiFonts[i] = new Font("ThaiFont" + i);
		}
		GameObject assets = Go("AssetsController");
		assets.tag = "AssetsController";
		assets.AddComponent<AssetsController>();
		Go("InAppManager").AddComponent<InAppManager>();
		Go("BannerAndInterstital").AddComponent<BannerAndInterstital>();
	}

	// ---- 2: Loading ----

	static void BuildLoading()
	{
		GameObject canvas = Canvas(false);
		// The fade wakes before the controller, whose Awake sets the fade-in trigger.
		GameObject fadeHolder = Go("FadeHolder", canvas);
		Animator fade = Make<Animator>("Fade", fadeHolder);
		fade.gameObject.AddComponent<FadeAnimEvent>();
		On(fade, "FadeIn", 0.5f, "DisableFadeTransitionHolder");
		GameObject g = Go("LoadingController", canvas);
		g.tag = "LoadingController";
		LoadingController loading = g.AddComponent<LoadingController>();
		loading.fadeAnim = fade;
		loading.regularObjects = Go("RegularObjects", g, false);
		Put(loading, loading.regularObjects, "regularText1 regularText2");
		loading.timeAttackObjects = Go("TimeAttackObjects", g, false);
		Put(loading, loading.timeAttackObjects, "timeAttackText1 timeAttackText2");
		loading.turnOnNetTextObjects = Go("TurnOnNetTextObjects", g, false);
		Put(loading, loading.turnOnNetTextObjects, "turnOnNetText1 turnOnNetText2");
		loading.errorWhileDownloadingTextObjects = Go("ErrorWhileDownloadingTextObjects", g, false);
		Put(loading, loading.errorWhileDownloadingTextObjects, "errorText1 errorText2");
		loading.fillArea = Go("FillArea", g);
		Put(loading, loading.fillArea, "loadingFill");
		loading.loadingFill.fillAmount = 0;
		Fill(loading, g);
	}

	// ---- assets ----

	// A level's picture: child 0 the Background, child 1 holding the level's game, whose hidden objects (one
	// per word of the scene, named by its English word) lie apart from each other inside the picture.
	static GameObject BuildSceneHolder(int scene)
	{
		GameObject root = Go("SceneHolder" + scene);
		BundleImporter importer = root.AddComponent<BundleImporter>();
		Go("Background", root).AddComponent<BoxCollider2D>().size = view;
		GameObject game = Go("Level" + scene + "Game", Go("Level" + scene, root));
		game.AddComponent<LevelXGameXBaseClass>();
		GameObject holder = Go("HiddenObjects", game);
		holder.tag = "HiddenObjects";
		List<string> words = EnglishWords();
		importer.hiddenObjectsInThisGame = new GameObject[32];
		for (int i = 0; i < 32; i++)
		{
			string name = words != null ? words[156 + 32 * (scene - 1) - i] : "Object_" + (i + 1);
			importer.hiddenObjectsInThisGame[i] = HiddenObject(name, holder, -7.35f + 2.1f * (i % 8), 3.6f - 2.4f * (i / 8));
		}
		return root;
	}

	static List<string> EnglishWords()
	{
		TextAsset file = Resources.Load<TextAsset>("JSON/Languages/Language" + LanguageManager.EnglishString);
		return file == null ? null : JsonUtility.FromJson<Words>(file.text).xml;
	}

	static GameObject HiddenObject(string name, GameObject parent, float x, float y)
	{
		GameObject g = At(Go(name, parent), x, y, -1);
		g.AddComponent<HiddenObject>().hiddenObjectName = name;
		g.AddComponent<BoxCollider2D>().enabled = false;
		g.AddComponent<Animation>();
		Go("Pivot", Go("AnimationHolder", g));
		return g;
	}

	static GameObject BuildWrongAnswer()
	{
		GameObject g = Go("WrongAnswer");
		g.tag = "WrongAnswer";
		g.AddComponent<Image>();
		g.AddComponent<DestroyWrongAnswer>();
		return g;
	}
}
