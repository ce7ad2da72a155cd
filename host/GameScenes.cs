// The host example: the Tutorial and Level scenes and the menus they share.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// ---- 3: Tutorial ----

	static void BuildTutorial()
	{
		Camera camera = MainCamera();
		// Both zoom behaviours live on the camera and start disabled here, whereas BuildLevel
		// leaves its CameraZoom enabled; the tutorial menu and controller receive references to
		// them below.
		CameraZoom zoom = camera.gameObject.AddComponent<CameraZoom>();
		zoom.enabled = false;
		CameraZoomTutorial zoomTutorial = camera.gameObject.AddComponent<CameraZoomTutorial>();
		zoomTutorial.enabled = false;
		LevelsMenuTexts texts = Go("LevelsMenuTexts").AddComponent<LevelsMenuTexts>();

		GameObject game = Go("Game");
		// The chained assignment gives both zoom behaviours the same Background object, and the
		// collider is added to that shared object.
		zoom.background = zoomTutorial.background = Go("Background", game);
		zoom.background.AddComponent<BoxCollider2D>();
		GameObject tutorialGame = Go("TutorialGame", Go("Level", game));
		TutorialGame player = tutorialGame.AddComponent<TutorialGame>();
		GameObject holder = Go("HiddenObjects", tutorialGame);
		holder.tag = "HiddenObjects";
		// The array length drives the loop, so each added position adds one more hidden object;
		// for example, i = 0 yields "Object_1" at (-5, 2) and i = 5 yields "Object_6" at (-7, -1).
		Vector2[] places = { new Vector2(-5, 2), new Vector2(4, -2.5f), new Vector2(-2, -3), new Vector2(6, 3), new Vector2(1, 1), new Vector2(-7, -1) };
		GameObject[] hiddenObjects = new GameObject[places.Length];
		for (int i = 0; i < places.Length; i++) hiddenObjects[i] = HiddenObject("Object_" + (i + 1), holder, places[i].x, places[i].y);

		GameObject canvas = Canvas(true);
		// The background handed back through the out parameter is listed in disabledObjects at the
		// end of this method.
		MenuManager manager = Manager(canvas, out GameObject background);
		// Gameplay writes slots[0..2], so the array needs at least three entries; the controller's
		// item holders and objectWordToFocus read them afterwards.
		GameObject[] slots = new GameObject[3];
		// Passes true where BuildLevel passes false for the active argument that Gameplay hands on
		// to MenuGo.
		GameObject gameplay = Gameplay(canvas, true, slots, texts);
		HighScoreMenu highScore = HighScore(canvas, manager, texts);
		PauseMenu pause = Pause(canvas, manager, gameplay, texts);
		GameObject black = Go("BlackBackground", canvas, false);
		black.AddComponent<Image>();
		// The CanvasGroup goes to the focus script, while the black object itself goes to the
		// controller, the tutorial menu and disabledObjects.
		CanvasGroup blackGroup = black.AddComponent<CanvasGroup>();

		GameObject tutorialMenuGo = MenuGo("TutorialMenu", canvas);
		TutorialMenu tutorialMenu = tutorialMenuGo.AddComponent<TutorialMenu>();
		tutorialMenu.skipText = Go("Skip", tutorialMenuGo);
		Put(texts, tutorialMenu.skipText, "skipText");
		Put(texts, tutorialMenuGo, "tapToContinueText");
		// This reads texts.tapToContinueText, so it has to stay after the Put call that names
		// tapToContinueText.
		tutorialMenu.TapToContinueText = texts.tapToContinueText.gameObject;
		tutorialMenu.nextStepInTutorialButton = Button("NextStep", tutorialMenuGo).GetComponent<Button>();
		tutorialMenu.particleInSceneHolder = new[] { Go("Particles1", game, false), Go("Particles2", game, false) };
		Put(tutorialMenu, canvas, "centerTransform positionForTapHand positionForPanHand zoomHandAnimator tapHandAnimator");
		tutorialMenu.zoomHandAnimator.gameObject.SetActive(false);
		tutorialMenu.tapHandAnimator.gameObject.SetActive(false);

		// The cutout circle moves from the centre of the view to the object to find.
		GameObject cutout = Go("CutoutCircle", canvas);
		cutout.AddComponent<CircleCollider2D>();
		TutorialFocusScript focus = cutout.AddComponent<TutorialFocusScript>();
		focus.blackBackgroundCanvasGroup = blackGroup;
		focus.positionForTapHand = tutorialMenu.positionForTapHand;
		focus.tapHandAnimator = tutorialMenu.tapHandAnimator;
		GameObject hint = Hint(canvas);
		GameObject bingo = Bingo(canvas);

		GameObject controllerGo = Go("GameController");
		GameControllerTutorial controller = controllerGo.AddComponent<GameControllerTutorial>();
		controller.bingos = new BingoTutorial { bingo = bingo };
		controller.cameraZoomScript = zoom;
		// Child 3 of the gameplay menu is Combo, and its child 1 is ComboFull, following the order
		// in which Gameplay creates them.
		controller.combos = new CombosTutorial { comboFull = gameplay.transform.GetChild(3).GetChild(1).GetComponent<Image>() };
		controller.firstOtherRunElements = new FirstOtherRunElements { tutorialMenu = tutorialMenuGo, blackBackground = black };
		controller.game = game;
		controller.hiddenObjectsInThisGame = hiddenObjects;
		// Child 2 is ButtonHint, and child 4 is BuyCoins, whose child 0 is the LostCoins animator.
		controller.hints = new HintTutorial { btnHint = gameplay.transform.GetChild(2).GetComponent<Button>(), hint = hint, lostCoinsAnimator = gameplay.transform.GetChild(4).GetChild(0).GetComponent<Animator>() };
		controller.items = new ItemsTutorial { item1AnimHolder = slots[0], item2AnimHolder = slots[1], item3AnimHolder = slots[2] };
		controller.menuManager = manager;
		controller.menus = new MenusTutorial { gamePlayMenu = gameplay, highScoreMenu = highScore.gameObject, pauseMenu = pause.gameObject };
		// Child 1 is PauseButton; moving a creation call in Gameplay would shift these indices.
		controller.pauseButton = gameplay.transform.GetChild(1).GetComponent<Button>();
		// A single controller instance is shared by the player, the tutorial zoom, the focus
		// script and the tutorial menu.
		player.gameController = zoomTutorial.gameController = focus.gameController = tutorialMenu.gameController = controller;
		player.highScoreScript = highScore;

		tutorialMenu.blackBackground = black;
		tutorialMenu.cameraZoomScript = zoom;
		tutorialMenu.cameraZoomTutorialScript = zoomTutorial;
		tutorialMenu.cutoutCircleAnimator = Clip(cutout);
		tutorialMenu.focusedHint = controller.hints.btnHint.transform;
		// The path runs slots[0] (AnimHolder), then child 0 (Card), then child 0 (the Text made
		// with a TextExtender): the first slot's card text.
		tutorialMenu.objectWordToFocus = slots[0].transform.GetChild(0).GetChild(0);
		// Fill runs only after every field above is assigned.
		Fill(tutorialMenu, tutorialMenuGo);

		manager.disabledObjects = new[] { background, highScore.gameObject, pause.gameObject, black, hint };
		// The tutorial menu becomes current; it is left out of disabledObjects, whereas the
		// high-score and pause menus are listed there.
		manager.CurrentMenu = tutorialMenuGo.GetComponent<Menu>();
	}

	// ---- 4: Level ----

	static void BuildLevel()
	{
		Camera camera = MainCamera();
		// Unlike in the tutorial, this CameraZoom is left enabled.
		CameraZoom zoom = camera.gameObject.AddComponent<CameraZoom>();
		LevelsMenuTexts texts = Go("LevelsMenuTexts").AddComponent<LevelsMenuTexts>();

		// The canvas's children in the order that GameControllerBaseClass.Reset and LevelCharacterController.Reset read.
		GameObject canvas = Canvas(true);
		MenuManager manager = Manager(canvas, out GameObject background);
		// Frame sits between the manager's children and the gameplay menu, so removing it would
		// shift every later canvas child that Reset reads.
		Go("Frame", canvas);
		GameObject[] slots = new GameObject[3];
		GameObject gameplay = Gameplay(canvas, false, slots, texts);
		HighScoreMenu highScore = HighScore(canvas, manager, texts);
		PauseMenu pause = Pause(canvas, manager, gameplay, texts);

		GameObject penaltyGo = MenuGo("PenaltyPauseMenu", canvas);
		PenaltyPauseMenu penalty = penaltyGo.AddComponent<PenaltyPauseMenu>();
		Put(texts, penaltyGo, "penaltyPauseTitle");
		penalty.penaltyContinueButton = Button("ContinueButton", penaltyGo, false);
		Put(texts, penalty.penaltyContinueButton, "penaltyContinue");
		penalty.numbers = Go("Numbers", penaltyGo);
		// The time text lives under Numbers rather than directly under the penalty menu.
		penalty.timeForPenaltyText = Make<Text>("Time", penalty.numbers);

		// Open until the ready-go clip hides it.
		GameObject holdReady = MenuGo("HolderReady", canvas);
		holdReady.GetComponent<Animator>().SetBool("IsOpen", true);
		Animator readyGo = Make<Animator>("ReadyGo", holdReady);
		readyGo.gameObject.AddComponent<StartMenuAnimEvent>();
		// Two events on the ReadyGo clip: a sound at 0.2 s and Hide at 2 s.
		On(readyGo, "", 0.2f, "StartAnimationSound");
		On(readyGo, "", 2f, "Hide");
		Put(texts, readyGo.gameObject, "ready go");

		GameObject inApp = MenuGo("InAppMenu", canvas);
		// Each behaviour is added before Fill runs on it, since Fill receives the component
		// instance.
		Fill(inApp.AddComponent<SetInAppPricesToButtons>(), inApp);
		Fill(inApp.AddComponent<Lanredor.General.InAppObjectsScaler>(), inApp);
		GameObject video = MenuGo("VideoForCoinsMenu", canvas);
		Put(texts, video, "videoTitle videoYes videoNo");
		// This black background has only an Image, with no CanvasGroup, and no field keeps it.
		Go("BlackBackground", canvas, false).AddComponent<Image>();
		GameObject bingo = Bingo(canvas);
		GameObject hint = Hint(canvas);

		GameObject characterGo = MenuGo("CharacterMenu", canvas, true);
		LevelCharacterController character = characterGo.AddComponent<LevelCharacterController>();
		Go("Character", characterGo);
		character.magicParticle = Make<ParticleSystem>("MagicParticle", characterGo);
		GameObject panel = Go("Panel", characterGo);
		character.frameText = Make<TextExtender>("FrameText", panel);
		Put(texts, panel, "tapToContinueText");
		character.TapToContinueText = texts.tapToContinueText.gameObject;
		// The text is read from texts right after the Put call that names tapToContinueText and is
		// then switched off.
		character.TapToContinueText.SetActive(false);
		character.skipText = Go("Skip", panel);
		Put(texts, character.skipText, "skipText");
		character.menuManager = manager;
		character.holdReady = holdReady;
		// Gameplay and the character menu are left out of this list.
		manager.disabledObjects = new[] { background, highScore.gameObject, pause.gameObject, penaltyGo, holdReady, inApp, video, hint };
		manager.CurrentMenu = characterGo.GetComponent<Menu>();

		GameControllerBaseClass controller = Go("GameController").AddComponent<GameControllerBaseClass>();
		controller.menuManager = manager;
		// Child 5 of the gameplay menu is the Time TextExtender that Gameplay creates last among
		// its numbered children.
		controller.timeText = gameplay.transform.GetChild(5).GetComponent<TextExtender>();
		controller.scripts = new GameControllerBaseClass.Scripts { highScoreScript = highScore, penaltyPauseMenuScript = penalty, cameraZoomScript = zoom };
		controller.items = new Items { item1AnimHolder = slots[0], item2AnimHolder = slots[1], item3AnimHolder = slots[2] };
		controller.combos = new Combos { comboFull = gameplay.transform.GetChild(3).GetChild(1).GetComponent<Image>() };
		controller.menus = new Menus { gamePlay = gameplay, highScore = highScore.gameObject, pause = pause.gameObject, penaltyPause = penaltyGo, holdReady = holdReady, videoForCoins = video, inApp = inApp, character = characterGo };
		controller.hints = new Hint { btnHint = gameplay.transform.GetChild(2).GetComponent<Button>(), hint = hint, lostCoinsAnimator = gameplay.transform.GetChild(4).GetChild(0).GetComponent<Animator>() };
		controller.bingos = new Bingo { bingo = bingo };

		// The wrong-answer canvas is a separate root object, outside the main canvas.
		GameObject markers = Go("WrongAnswerCanvas");
		WrongAnswerObjectPooler pooler = Go("WrongAnswerObjectPooler").AddComponent<WrongAnswerObjectPooler>();
		pooler.canvas = markers.AddComponent<Canvas>();
		pooler.pooledObject = EngineHost.GetAsset("WrongAnswer");
		// The pooler receives the WrongAnswer asset and a pooledAmount of 5.
		pooler.pooledAmount = 5;
		Go("LeavesParticles").AddComponent<ParticleSystem>().gameObject.AddComponent<LeavesParticlesController>();
	}

	// ---- menus of both ----

	// 0 the three item slots, 1 pause, 2 hint (its pulse in child 0), 3 combo (its fill in child 1), 4 coins (the
	// lost-coins animator in child 0, with its text), 5 the play time; then the top and bottom bars' colliders,
	// named Buttons, so that a tap on a bar is no wrong answer.
	static GameObject Gameplay(GameObject canvas, bool active, GameObject[] slots, LevelsMenuTexts texts)
	{
		GameObject menu = MenuGo("GameplayMenu", canvas, active);
		// top and bottom are symmetric about zero; for a view 10 high, top = 4.5 and bottom =
		// -4.5.
		float top = view.y / 2 - 0.5f, bottom = -top;
		GameObject items = At(Go("Items", menu), -3, bottom);
		for (int i = 0; i < 3; i++)
		{
			// Slot positions within Items are 3 * i - 3, giving -3, 0 and 3 for i = 0, 1 and 2.
			slots[i] = Go("AnimHolder", At(Go("Item" + (i + 1), items), 3 * i - 3, 0));
			slots[i].AddComponent<Animation>();
			// The Card and its Text hold the child path (0, 0) that BuildTutorial reads for
			// objectWordToFocus.
			Make<TextExtender>("Text", Go("Card", slots[i]));
		}
		Put(texts, At(Button("PauseButton", menu), -8, top), "pauseBtn");
		GameObject hint = At(Button("ButtonHint", menu), 8, bottom);
		Make<Animation>("Pulse", hint);
		Put(texts, hint, "hintBtn");
		GameObject combo = At(Go("Combo", menu), 5, top);
		Go("ComboFrame", combo);
		Make<Image>("ComboFull", combo);
		GameObject coins = At(Go("BuyCoins", menu), 8, top);
		Make<Text>("Amount", Make<Animator>("LostCoins", coins).gameObject);
		At(Make<TextExtender>("Time", menu).gameObject, 0, top);
		// Two bars are made, one at top and one at bottom, each with a collider view.x wide and 1
		// high; -2 goes as At's third argument.
		foreach (float y in new[] { top, bottom }) At(Go("Buttons", menu), 0, y, -2).AddComponent<BoxCollider2D>().size = new Vector2(view.x, 1);
		return menu;
	}

	static HighScoreMenu HighScore(GameObject canvas, MenuManager manager, LevelsMenuTexts texts)
	{
		GameObject menu = MenuGo("HighScoreMenu", canvas);
		HighScoreMenu highScore = menu.AddComponent<HighScoreMenu>();
		highScore.menuManagerScript = manager;
		// Each card's clip calls up the next card; the stars card's fill schedules the next-star card.
		highScore.highScoreAnimHolder = Card<ShowPointsWonCardAnimEvent>(menu, "HighScoreCard", highScore, 1.5f, "PlayPointsWon");
		Put(texts, highScore.highScoreAnimHolder, "highScore");
		highScore.pointsWonAnimHolder = Card<ShowCoinsRewardAnimEvent>(menu, "PointsWonCard", highScore, 0.2f, "ShowFinishMenuCardSound", 1.2f, "PlayCoinsReward");
		Put(texts, highScore.pointsWonAnimHolder, "pointsWon");
		Put(texts, highScore.pointsWonAnimHolder, "pts");
		Put(highScore, highScore.pointsWonAnimHolder, "pointsWonText pointsToNextStarFinish");
		highScore.coinsRewardAnimHolder = Card<ShowStarsInfoAnimEvent>(menu, "CoinsRewardCard", highScore, 0.2f, "ShowFinishMenuCardSound", 1.2f, "PlayStarsInfo");
		Put(texts, highScore.coinsRewardAnimHolder, "coinsReward");
		highScore.starsInfoAnimHolder = Card<FillingTheStarsAnimEvent>(menu, "StarsInfoCard", highScore, 0.2f, "ShowFinishMenuCardSound", 0.8f, "FillTheStars");
		Put(highScore, highScore.starsInfoAnimHolder, "finishStars");
		highScore.bigStars = new BigStars();
		highScore.bigStarsAnims = new BigStarsAnimations();
		// The field names are built from s, so s = 3 sets finishBigStar3 and
		// bigStar3AnimationHolder; if a field is renamed, GetField returns null and SetValue
		// throws.
		for (int s = 1; s <= 5; s++)
		{
			Animation star = Make<Animation>("BigStar" + s, highScore.starsInfoAnimHolder, false);
			typeof(BigStars).GetField("finishBigStar" + s).SetValue(highScore.bigStars, star.gameObject);
			typeof(BigStarsAnimations).GetField("bigStar" + s + "AnimationHolder").SetValue(highScore.bigStarsAnims, star);
		}
		highScore.nextStarsAnimHolder = Card<ShowNextStarInfoAnimEvent>(menu, "NextStarCard", highScore, 0.3f, "PlayStarParticles", 0.3f, "WinStarSound");
		Fill(highScore.nextStarsAnimHolder.GetComponent<ShowNextStarInfoAnimEvent>(), highScore.nextStarsAnimHolder);
		// This component gets highScoreScript assigned directly, because Card only sets it on T.
		highScore.nextStarsAnimHolder.AddComponent<ShowContinueButtonAnimEvent>().highScoreScript = highScore;
		On(Clip(highScore.nextStarsAnimHolder), "", 1f, "ShowFinishMenuCardSound");
		On(Clip(highScore.nextStarsAnimHolder), "", 1.5f, "ShowContinueButton");
		Put(texts, highScore.nextStarsAnimHolder, "pointsToNextStar");
		highScore.btnContinue = Button("ContinueButton", menu, false);
		Put(texts, highScore.btnContinue, "continueBtn");
		return highScore;
	}

	static GameObject Card<T>(GameObject menu, string name, HighScoreMenu highScore, params object[] events) where T : MonoBehaviour
	{
		GameObject card = Go(name, menu, false);
		// Through reflection, T must declare a public field named highScoreScript; otherwise
		// GetField returns null and the call throws.
		typeof(T).GetField("highScoreScript").SetValue(card.AddComponent<T>(), highScore);
		// events must alternate a boxed float and a string. An odd count makes events[i + 1] go
		// out of range, and a double such as 1.5 in place of 1.5f fails the (float) unboxing.
		for (int i = 0; i < events.Length; i += 2) On(Clip(card), "", (float)events[i], (string)events[i + 1]);
		return card;
	}

	static PauseMenu Pause(GameObject canvas, MenuManager manager, GameObject gameplay, LevelsMenuTexts texts)
	{
		GameObject menu = MenuGo("PauseMenu", canvas);
		PauseMenu pause = menu.AddComponent<PauseMenu>();
		pause.gamePlayMenu = gameplay;
		pause.menuManagerScript = manager;
		Put(texts, menu, "pauseMenuTitle");
		Put(texts, Button("ResumeButton", menu), "resumeBtn");
		Put(texts, Button("QuitButton", menu), "quitBtn");
		// Fill runs after the Put calls and field assignments above.
		Fill(pause, menu);
		return pause;
	}

	static GameObject Hint(GameObject canvas)
	{
		GameObject hint = Go("Hint", canvas, false);
		// The Hint object is tagged, starts with MenuGo-free creation passing false, and plays
		// HintSound at 0.1 s.
		hint.tag = "Hint";
		hint.AddComponent<HintAnimEvent>();
		hint.AddComponent<DestroyHint>();
		On(Clip(hint), "", 0.1f, "HintSound");
		return hint;
	}

	// Child 0 the bingo's animator, whose child 6 shows the multiplier.
	static GameObject Bingo(GameObject canvas)
	{
		GameObject bingo = Go("Bingo", canvas);
		GameObject animation = Go("BingoAnimation", bingo);
		animation.AddComponent<Animator>();
		// Part1 to Part6 take children 0 to 5, so the Multiplier made next becomes child 6, as the
		// comment above says.
		for (int i = 0; i < 6; i++) Go("Part" + (i + 1), animation);
		Make<Text>("Multiplier", animation);
		return bingo;
	}
}
