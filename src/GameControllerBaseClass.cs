/*
 * Runs one hidden-object round in a Unity scene: Awake loads the level's scene holder from an
 * asset bundle and wires it to this controller, then a coroutine waits for the intro menus to
 * close before starting a count-up timer on even levels or a countdown on odd ones. Update drives
 * per-frame state: it counts down the visible hint and the wrong-answer window, nudges the hint
 * button on level 0, and pauses with a penalty after five quick misses. Pause, resume, coin
 * purchase and rewarded video all switch menus through MenuManager and toggle the shared
 * Variables.startGame and Variables.pauseOn flags, which the timer loops also read. Found objects
 * refill three list slots from hiddenObjectsDictionary and enable the next object's collider,
 * while combo flags set by FillCombo multiply points in AddScore.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameControllerBaseClass : MonoBehaviour
{
    /// <summary>
    /// Found by tag in Awake and used only to request the next scene download; it stays null if no
    /// object carries the "AssetsController" tag, and StartDownloadingNextLevel then skips the
    /// request.
    /// </summary>
    private GameObject assetController;

    public MenuManager menuManager;
    public Text timeText;

    //GAOs
    public GameObject game;
    /// <summary>
    /// Seconds elapsed on count-up levels; Playtimer derives the displayed minutes and seconds from
    /// it.
    /// </summary>
    protected int playTime;
    /// <summary>
    /// Last values written to timeText by either timer; when the countdown reaches zero it keeps
    /// reusing minutes.
    /// </summary>
    protected int minutes = 0,
        seconds = 0;

    public Scripts scripts;

    //other
    public Items items;
    public Combos combos;
    /// <summary>
    /// Serializable so the three script references show up as one group in the inspector.
    /// </summary>
    [System.Serializable]
    public class Scripts
    {
        public HighScoreMenu highScoreScript;
        public PenaltyPauseMenu penaltyPauseMenuScript;
        public CameraZoom cameraZoomScript;
    }

    public Menus menus;
    public Hint hints;
    public Bingo bingos;
    [HideInInspector]
    public Text bingoMultiplierText;
    [HideInInspector]
    public Animator bingoAnimator;

    [HideInInspector]
    public TextExtender item1text;
    [HideInInspector]
    public TextExtender item2text;
    [HideInInspector]
    public TextExtender item3text;

    [HideInInspector]
    public int pointsSum;
    [HideInInspector]
    public int numberOfHiddenObjects;
    [HideInInspector]
    public Dictionary<string, string> hiddenObjectsDictionary;
    [HideInInspector]
    public float timerForWrongAnswers;
    protected bool isWrongAnswer;
    [HideInInspector]
    public int numberOfWrongAnswers;
    /// <summary>
    /// Remaining seconds on countdown levels: 30 normally, 3000 in test-languages mode, set in
    /// Awake.
    /// </summary>
    protected int timeInt;
    public GameObject[] hiddenObjectsInThisGame;

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, so this fills the
    /// inspector references by walking fixed child indices under the "Canvas"-tagged object;
    /// changing the order of the canvas children breaks these lookups. At runtime Awake replaces
    /// game and hiddenObjectsInThisGame with the objects from the loaded scene holder.
    /// </summary>
    private void Reset()
    {
        GameObject menuManager = GameObject.FindGameObjectWithTag("Canvas");
        this.menuManager = menuManager.GetComponent<MenuManager>();
        timeText = menuManager.transform.GetChild(2).GetChild(5).GetComponent<TextExtender>();
        game = GameObject.FindGameObjectWithTag("HiddenObjects").transform.parent.parent.parent.gameObject;
        //scripts
        scripts.highScoreScript = menuManager.transform.GetChild(3).GetComponent<HighScoreMenu>();
        scripts.penaltyPauseMenuScript = menuManager.transform.GetChild(5).GetComponent<PenaltyPauseMenu>();
        scripts.cameraZoomScript = Camera.main.GetComponent<CameraZoom>();
        //items
        items.item1AnimHolder = menuManager.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0).gameObject;
        items.item2AnimHolder = menuManager.transform.GetChild(2).GetChild(0).GetChild(1).GetChild(0).gameObject;
        items.item3AnimHolder = menuManager.transform.GetChild(2).GetChild(0).GetChild(2).GetChild(0).gameObject;
        combos.comboFull = menuManager.transform.GetChild(2).transform.GetChild(3).GetChild(1).GetComponent<Image>();
        //menues
        menus.gamePlay = menuManager.transform.GetChild(2).gameObject;
        menus.highScore = menuManager.transform.GetChild(3).gameObject;
        menus.pause = menuManager.transform.GetChild(4).gameObject;
        menus.penaltyPause = menuManager.transform.GetChild(5).gameObject;
        menus.holdReady = menuManager.transform.GetChild(6).gameObject;
        menus.videoForCoins = menuManager.transform.GetChild(8).gameObject;
        menus.inApp = menuManager.transform.GetChild(7).gameObject;
        menus.character = menuManager.transform.GetChild(12).gameObject;

        //hint
        hints.hint = menuManager.transform.GetChild(11).gameObject;
        hints.btnHint = menuManager.transform.GetChild(2).transform.GetChild(2).GetComponent<Button>();
        hints.lostCoinsAnimator = menuManager.transform.GetChild(2).transform.GetChild(4).GetChild(0).GetComponent<Animator>();

        //bingo
        bingos.bingo = menuManager.transform.GetChild(10).gameObject;

        //hidden objects
        GameObject hiddenObjectsHolder = GameObject.FindGameObjectWithTag("HiddenObjects");
        // Copies every direct child of the "HiddenObjects" holder in child order.
        hiddenObjectsInThisGame = new GameObject[hiddenObjectsHolder.transform.childCount];
        for (int i = 0; i < hiddenObjectsHolder.transform.childCount; i++)
        {
            hiddenObjectsInThisGame[i] = hiddenObjectsHolder.transform.GetChild(i).gameObject;
        }
    }

    public int TimeInt
    {
        get { return timeInt; }
        set { timeInt = value; }
    }

    /// <summary>
    /// SceneHolderSetUp has to run first because it assigns game and hiddenObjectsInThisGame, which
    /// later steps here and the rest of the round rely on.
    /// </summary>
    protected virtual void Awake()
    {
        SceneHolderSetUp();

        assetController = GameObject.FindGameObjectWithTag("AssetsController");

        // Stores the level being played so it can be read back from PlayerPrefs.
        PlayerPrefs.SetInt(GeneralSettings.levelString, GeneralSettings.currentLevel);

        GeneralSettings.pointsSum = pointsSum = numberOfHiddenObjects = 0;
        // The slot texts sit at a fixed child path inside each item animation holder.
        item1text = items.item1AnimHolder.transform.GetChild(0).GetChild(0).GetComponent<TextExtender>();
        item2text = items.item2AnimHolder.transform.GetChild(0).GetChild(0).GetComponent<TextExtender>();
        item3text = items.item3AnimHolder.transform.GetChild(0).GetChild(0).GetComponent<TextExtender>();

        bingoMultiplierText = bingos.bingo.transform.GetChild(0).GetChild(6).GetComponent<Text>();
        bingoAnimator = bingos.bingo.transform.GetChild(0).GetComponent<Animator>();

        numberOfWrongAnswers = 0;

        // Hashes the full "Layer.State" path so the Bingo animator state can be compared without
        // string lookups.
        bingos.bingoStateHash = Animator.StringToHash("Base Layer.Bingo2Animation");

        // Test-languages mode gives a 3000-second countdown so long sessions do not time out.
        if (!Variables.testLanguagesStatic)
            timeInt = 30;
        else
            timeInt = 3000;

        // 1.5 seconds is how long a hint stays visible; 10 seconds is how long level 0 waits
        // before nudging the hint button; DisableHint restores both values.
        hints.hintDisableTime = 1.5f;
        hints.hintInactivityTime = 10f;

        hints.lostCoinsState = Animator.StringToHash("Base Layer.LoseCoins");
        hints.buyCoinsState = Animator.StringToHash("Base Layer.BuyHints");

        if (!game.activeSelf)
            game.SetActive(true);

        SoundManager.Instance.BackgroundMenuMusicStop();
        SoundManager.Instance.BackgroundMusicPlay();
        if (SoundManager.Instance.musicOnOff == 1 && GetComponent<AudioSource>() != null)
            GetComponent<AudioSource>().Play();

        // Starts the prefetch before the gameplay coroutine so the download can run while the
        // player waits in the intro menus.
        StartDownloadingNextLevel();
        StartCoroutine(StartGameWrapper());
    }

    /// <summary>
    /// Each scene holder bundle covers two levels: the index is currentLevel / 2 + 1, so levels 0
    /// and 1 load SceneHolder1 and level 5 loads SceneHolder3. The bundle path points inside the
    /// Android APK's assets folder. The previous bundle is unloaded with true, which also destroys
    /// objects loaded from it, before the new one is loaded into the same AssetsController slot.
    /// </summary>
    public void SceneHolderSetUp()
    {
        if (AssetsController.Instance.bundleForSceneHolders != null)
            AssetsController.Instance.bundleForSceneHolders.Unload(true);
        AssetsController.Instance.bundleForSceneHolders = AssetBundle.LoadFromFile("jar:file://" + Application.dataPath + "!/assets/" +
            "SceneHolder" + (GeneralSettings.currentLevel / 2 + 1) + ".unity3d");

        // The prefab inside the bundle has the same name as the bundle without the extension.
        GameObject sceneHolder = AssetsController.Instance.bundleForSceneHolders.LoadAsset("SceneHolder" + (GeneralSettings.currentLevel / 2 + 1)) as GameObject;
        GameObject sceneHolderObject = Instantiate(sceneHolder, HelperClass.vec3_zero, Quaternion.identity);

        // The instantiated holder's BundleImporter lists its hidden objects; they are copied into
        // this controller's own array, which CheckForActiveHO, HintTheObject and EnableCollider
        // iterate.
        var hiddenObjectsHolder = sceneHolderObject.GetComponent<BundleImporter>().hiddenObjectsInThisGame;

        hiddenObjectsInThisGame = new GameObject[hiddenObjectsHolder.Length];
        for (int i = 0; i < hiddenObjectsHolder.Length; i++)
        {
            hiddenObjectsInThisGame[i] = hiddenObjectsHolder[i];
        }

        game = sceneHolderObject.gameObject;

        // The level script sits at a fixed child path, and it receives this controller plus the
        // high score menu found by name under the canvas.
        var levelXGameX = sceneHolderObject.transform.GetChild(1).GetChild(0).GetComponent<LevelXGameXBaseClass>();
        levelXGameX.gameController = this;
        levelXGameX.highScoreScript = GameObject.FindGameObjectWithTag("Canvas").transform.Find("HighScoreMenu").GetComponent<HighScoreMenu>();

        // Child 0 of the holder is handed to the camera as its background before the zoom is
        // recomputed.
        Camera.main.GetComponent<CameraZoom>().background = sceneHolderObject.transform.GetChild(0).gameObject;
        Camera.main.GetComponent<CameraZoom>().SetCameraZoom();


    }

    /// <summary>
    /// Uses the same two-levels-per-scene numbering as SceneHolderSetUp. For example, level 8 gives
    /// scene 5, so scene 6 is requested; levels 0 to 7 map to scenes 1 to 4 and request nothing.
    /// </summary>
    private void StartDownloadingNextLevel()
    {
        int currentSceneId = (GeneralSettings.currentLevel / 2 + 1);

        if (currentSceneId >= 5 && Variables.isInternetOn)
            if (assetController != null)
                StartCoroutine(assetController.GetComponent<AssetsController>().CheckAsset(false,
                    Enums.TypeOfFilesForDownload.SCENE, currentSceneId + 1));
    }

    /// <summary>
    /// Polls once per frame until the character menu is hidden and the hold-ready menu is no longer
    /// open, then resets the combo and clock state before any timer starts.
    /// </summary>
    protected IEnumerator StartGameWrapper()
    {
        while (menus.character.activeSelf || menus.holdReady.GetComponent<Menu>().IsOpen)
            yield return null;

        menuManager.ShowMenu(menus.gamePlay);
        Variables.startGame = true;
        combos.comboFull.fillAmount = 0f;
        combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
        playTime = 0;
        seconds = 0;
        minutes = 0;

        StartGame();
    }

    /// <summary>
    /// Even levels count up and odd levels count down, except in test-languages mode, where every
    /// level counts down. The countdown label is primed with the minutes value and a literal 30
    /// before the first tick.
    /// </summary>
    protected void StartGame()
    {
        if (GeneralSettings.currentLevel % 2 == 0 && !Variables.testLanguagesStatic)
        {
            StartCoroutine(Playtimer());
        }
        else
        {
            timeText.text = string.Format("{0:00}:{1:00}", minutes, 30);
            StartCoroutine(CountdownTimer());
        }
        System.GC.Collect();
    }

    /// <summary>
    /// Timed state advances only while Variables.startGame is set, so pausing freezes the hint, the
    /// wrong-answer window and the level-0 nudge. The Escape check runs even while paused so the
    /// same key can resume.
    /// </summary>
    private void Update()
    {
        if (Variables.startGame)
        {
            if (GeneralSettings.currentLevel == 0)
                HintBtnInactivity();

            if (hints.hintOn)
            {
                hints.hintDisableTime -= Time.deltaTime;
                if (hints.hintDisableTime <= 0)
                    DisableHint();
            }
            if (isWrongAnswer)
            {
                timerForWrongAnswers -= Time.deltaTime;
            }
            // This runs every frame, not only after a miss, so the miss count stays at zero unless
            // WrongAnswer has just opened a window.
            if (timerForWrongAnswers <= 0)
            {
                timerForWrongAnswers = 0;
                numberOfWrongAnswers = 0;
                isWrongAnswer = false;
            }
            PauseGameOnFiveWrongAnswers();
        }

        if (Input.GetKeyUp(KeyCode.Escape) && !menus.character.activeInHierarchy)
            PauseGameOnBackspace();
    }

    /// <summary>
    /// On Android the back button arrives as KeyCode.Escape. Outside the in-app menu it toggles
    /// between pause and resume; inside it, the video-for-coins menu is shown through the
    /// MenuManager on that menu's parent canvas.
    /// </summary>
    private void PauseGameOnBackspace()
    {
        if (menuManager.CurrentMenu.name != "InAppMenu")
        {
            if (Variables.startGame == true)
                PauseGame();
            else if (Variables.pauseOn == true)
                ResumeGame();
        }
        else
        {
            var currCanvas = menus.videoForCoins.transform.parent.GetComponent<Canvas>();
            currCanvas.GetComponent<MenuManager>().ShowMenu(menus.videoForCoins);
        }
    }

    /// <summary>
    /// Ticks once per second while the game runs. For example, playTime 125 gives seconds 5 and
    /// minutes 2, shown as "02:05"; minutes wrap back to 0 after an hour. The loop ends after the
    /// next tick once startGame is cleared.
    /// </summary>
    protected IEnumerator Playtimer()
    {
        while (Variables.startGame)
        {
            yield return new WaitForSeconds(1f);
            playTime++;
            seconds = playTime % 60;
            minutes = (playTime / 60) % 60;
            timeText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        }
    }

    /// <summary>
    /// The clock sound plays on the ticks that take TimeInt from 5 down to 1 and from 1 to 0. After
    /// that, each further second while startGame stays set rewrites the label with the seconds part
    /// showing 00 and plays the clock-stop and clock-end sounds.
    /// </summary>
    protected IEnumerator CountdownTimer()
    {
        while (Variables.startGame)
        {
            yield return new WaitForSeconds(1f);

            if (TimeInt > 0)
            {
                if (TimeInt <= 5 && TimeInt > 0)
                    SoundManager.Instance.ClockPlay();
                TimeInt--;
                seconds = TimeInt % 60;
                minutes = (TimeInt / 60) % 60;
                timeText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
            }
            else
            {
                timeText.text = string.Format("{0:00}:{1:00}", minutes, TimeInt);
                SoundManager.Instance.ClockPlayStop();
                SoundManager.Instance.ClockEndPlay();
            }
        }
    }

    /// <summary>
    /// Only called on level 0. While no hint is showing and the player can afford one, the
    /// 10-second counter runs down; once it drops below zero, the hint button's first child
    /// animation and a sound play and the counter restarts. If a hint is showing or coins are
    /// short, the counter is held at 10.
    /// </summary>
    private void HintBtnInactivity()
    {
        if (hints.hintInactivityTime >= 0 && (!hints.hintOn && GeneralSettings.coins >= GeneralSettings.coinsForHint))
            hints.hintInactivityTime -= Time.deltaTime;
        else if ((!hints.hintOn && GeneralSettings.coins >= GeneralSettings.coinsForHint))
        {
            hints.btnHint.transform.GetChild(0).GetComponent<Animation>().Play();
            SoundManager.Instance.SoundHintInactivity();
            hints.hintInactivityTime = 10f;
        }
        else if (hints.hintOn || GeneralSettings.coins < GeneralSettings.coinsForHint)
        {
            hints.hintInactivityTime = 10f;
        }
    }

    /// <summary>
    /// Waits until layer 0 of the given animator has played through once (normalizedTime reaches
    /// 1), then hides the game. StopAllCoroutines ends every coroutine on this component, including
    /// the running timer, so resuming has to start a new one.
    /// </summary>
    public IEnumerator WaitForAnimation(Animator animator)
    {
        DisableHint();
        AnimatorStateInfo animatorStateInfo;
        do
        {
            yield return null;
            animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
        } while (animatorStateInfo.normalizedTime < 1f);
        game.SetActive(false);
        StopAllCoroutines();
        ResetCombo();
    }

    public void PauseGame()
    {
        // Pause is refused when every hidden object's collider is disabled.
        if (CheckForActiveHO()) //ako nema vise aktivnih objekata ne dozvoli pauzu
        {
            SoundManager.Instance.BackgroundMusicStop();
            SoundManager.Instance.BackgroundMenuMusicPlay();
            SoundManager.Instance.SoundClickPlay();
            if (SoundManager.Instance.musicOnOff == 1 && GetComponent<AudioSource>() != null)
                GetComponent<AudioSource>().Stop();
            menuManager.ShowMenu(menus.pause);
            menus.gamePlay.SetActive(false);
            Variables.startGame = false;
            Variables.pauseOn = true;
            // The game object is hidden only after the pause menu's animation finishes, so it
            // stays visible behind the menu while the menu animates in.
            StartCoroutine(WaitForAnimation(menus.pause.GetComponent<Animator>()));
        }
    }

    /// <summary>
    /// Returns true if at least one hidden object still has its Collider2D enabled, meaning
    /// something is still findable; an empty array returns false.
    /// </summary>
    private bool CheckForActiveHO()
    {
        bool matched = false;
        for (int i = 0; i < hiddenObjectsInThisGame.Length; i++)
        {
            if (hiddenObjectsInThisGame[i].GetComponent<Collider2D>().enabled)
            {
                matched = true;
            }
        }
        return matched;
    }

    /// <summary>
    /// Sound and menu switch immediately, but startGame and the timer wait for
    /// WaitForPauseMenuToClose.
    /// </summary>
    public void ResumeGame()
    {
        SoundManager.Instance.BackgroundMenuMusicStop();
        SoundManager.Instance.BackgroundMusicPlay();
        SoundManager.Instance.SoundClickPlay();
        if (SoundManager.Instance.musicOnOff == 1 && GetComponent<AudioSource>() != null)
            GetComponent<AudioSource>().Play();
        menuManager.ShowMenu(menus.gamePlay);

        StartCoroutine(WaitForPauseMenuToClose());

        if (!game.activeSelf)
            game.SetActive(true);
    }

    /// <summary>
    /// Polls each frame until both the pause and the penalty pause menus are inactive, then
    /// restarts the same kind of timer StartGame chose.
    /// </summary>
    protected IEnumerator WaitForPauseMenuToClose()
    {
        do
        {
            yield return null;
        } while (menus.pause.activeSelf || menus.penaltyPause.activeSelf);

        Variables.startGame = true;
        Variables.pauseOn = false;
        if (GeneralSettings.currentLevel % 2 == 0 && !Variables.testLanguagesStatic)
            StartCoroutine(Playtimer());
        else
            StartCoroutine(CountdownTimer());
    }

    /// <summary>
    /// Compares value with the three slot texts in order and refills only the first slot that
    /// matches; if none matches, nothing changes.
    /// </summary>
    public void ChangeObjectInList(string key, string value)
    {
        if (item1text.text.Equals(value))
        {
            SetAndRemoveText(item1text, items.item1AnimHolder);
        }
        else if (item2text.text.Equals(value))
        {
            SetAndRemoveText(item2text, items.item2AnimHolder);
        }
        else if (item3text.text.Equals(value))
        {
            SetAndRemoveText(item3text, items.item3AnimHolder);
        }
    }

    /// <summary>
    /// Reads the first dictionary entry's value for the slot before EnableCollider removes that
    /// entry, so the text shown and the collider enabled belong to the same object. With the
    /// dictionary empty, the slot is blanked and plays its disappear animation instead.
    /// </summary>
    private void SetAndRemoveText(TextExtender itemText, GameObject itemAnimationHolder)
    {
        if (hiddenObjectsDictionary.Count > 0)
        {
            itemText.text = hiddenObjectsDictionary.First().Value;
            itemAnimationHolder.GetComponent<Animation>().Play("ItemsAnimation");
        }
        else
        {
            itemText.text = string.Empty;
            itemAnimationHolder.GetComponent<Animation>().Play("ItemsDisapearAnimation");
        }
        EnableCollider();
    }

    /// <summary>
    /// Enables the collider of the first hidden object whose hiddenObjectName equals the first
    /// entry's key, then removes that entry. The entry is removed even if no object matches; an
    /// empty dictionary leaves everything unchanged.
    /// </summary>
    public virtual void EnableCollider()
    {
        if (hiddenObjectsDictionary.Count > 0)
        {
            for (int i = 0; i < hiddenObjectsInThisGame.Length; i++)
            {
                if (hiddenObjectsDictionary.First().Key.Equals(hiddenObjectsInThisGame[i].GetComponent<HiddenObject>().hiddenObjectName))
                {
                    hiddenObjectsInThisGame[i].GetComponent<Collider2D>().enabled = true;
                    break;
                }
            }

            hiddenObjectsDictionary.Remove(hiddenObjectsDictionary.First().Key);
        }
    }

    /// <summary>
    /// Exactly one multiplier flag is expected; the first set flag in order from 2x to 6x decides
    /// the factor. For example, with combo3x set, 10 points adds 30.
    /// </summary>
    public void AddScore(int pointsPerObject)
    {
        if (combos.combo2x)
            pointsSum += 2 * pointsPerObject;
        else if (combos.combo3x)
            pointsSum += 3 * pointsPerObject;
        else if (combos.combo4x)
            pointsSum += 4 * pointsPerObject;
        else if (combos.combo5x)
            pointsSum += 5 * pointsPerObject;
        else if (combos.combo6x)
            pointsSum += 6 * pointsPerObject;
        else
            pointsSum += pointsPerObject;

        GeneralSettings.pointsSum = pointsSum;
    }

    /// <summary>
    /// Each find while the bar is partly drained raises the multiplier one step and refills the
    /// bar. From empty (fill 0) the bar fills and 2x starts; at fill 0.4 with 2x it refills and
    /// moves to 3x; at 6x it only refills. A find while the bar is still exactly full matches no
    /// branch and changes nothing.
    /// </summary>
    public void FillCombo()
    {
        combos.isCombo = true;
        if (numberOfHiddenObjects > 0)
        {
            if (combos.comboFull.fillAmount == 0f)
            {
                combos.comboFull.fillAmount = 1f;
                combos.combo2x = true;
            }
            else if (combos.comboFull.fillAmount < 1f && combos.combo2x)
            {
                combos.comboFull.fillAmount = 1f;
                combos.combo2x = false;
                combos.combo3x = true;
            }
            else if (combos.comboFull.fillAmount < 1f && combos.combo3x)
            {
                combos.comboFull.fillAmount = 1f;
                combos.combo2x = combos.combo3x = false;
                combos.combo4x = true;
            }
            else if (combos.comboFull.fillAmount < 1f && combos.combo4x)
            {
                combos.comboFull.fillAmount = 1f;
                combos.combo2x = combos.combo3x = combos.combo4x = false;
                combos.combo5x = true;
            }
            else if (combos.comboFull.fillAmount < 1f && combos.combo5x)
            {
                combos.comboFull.fillAmount = 1f;
                combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = false;
                combos.combo6x = true;
            }
            else if (combos.comboFull.fillAmount < 1f && combos.combo6x)
            {
                combos.comboFull.fillAmount = 1f;
                combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = false;
                combos.combo6x = true;
            }
        }
    }

    /// <summary>
    /// Drains the bar by one third of its length per second of frame time, so a full bar empties in
    /// 3 seconds if this is called every frame; at empty all multiplier flags clear. With no
    /// multiplier active, isCombo is cleared as well.
    /// </summary>
    public void ComboByTime()
    {
        if (combos.combo2x)
        {
            combos.comboFull.fillAmount -= 1f / 3f * Time.deltaTime;

            if (combos.comboFull.fillAmount <= 0)
                combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
        }
        else if (combos.combo3x)
        {
            combos.combo2x = false;
            combos.comboFull.fillAmount -= 1f / 3f * Time.deltaTime;

            if (combos.comboFull.fillAmount <= 0)
                combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
        }
        else if (combos.combo4x)
        {
            combos.combo2x = combos.combo3x = false;
            combos.comboFull.fillAmount -= 1f / 3f * Time.deltaTime;
            if (combos.comboFull.fillAmount <= 0)
                combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
        }
        else if (combos.combo5x)
        {
            combos.combo2x = combos.combo3x = combos.combo4x = false;
            combos.comboFull.fillAmount -= 1f / 3f * Time.deltaTime;
            if (combos.comboFull.fillAmount <= 0)
                combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
        }
        else if (combos.combo6x)
        {
            combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = false;
            combos.comboFull.fillAmount -= 1f / 3f * Time.deltaTime;
            if (combos.comboFull.fillAmount <= 0)
                combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
        }
        else
            combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.isCombo = false;
    }

    /// <summary>
    /// The miss is counted before the pool is asked for a marker; if the pool returns null, the
    /// method exits without the sound, the combo reset or the hint reset.
    /// </summary>
    public void WrongAnswer()
    {
        //... reinitialize the wrong answer stuff
        isWrongAnswer = true;
        timerForWrongAnswers = 2f;
        if (timerForWrongAnswers >= 0)
            numberOfWrongAnswers++;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        Vector3 rayOrigin = ray.origin;

        GameObject obj = WrongAnswerObjectPooler.instance.GetPooledObject();
        if (obj == null) return;

        // The marker takes the click's x and y from the camera ray origin but keeps its own z so
        // its draw depth is unchanged.
        obj.transform.position = new Vector3(rayOrigin.x, rayOrigin.y, obj.transform.position.z);
        obj.transform.rotation = this.transform.rotation;
        obj.SetActive(true);

        SoundManager.Instance.SoundWrongPlay();
        ResetCombo();
        DisableHint();
    }

    /// <summary>
    /// Acts only when there are counted misses; it clears the window and hides every active object
    /// tagged "WrongAnswer".
    /// </summary>
    public void ResetWrongAnswers()
    {
        if (numberOfWrongAnswers > 0)
        {
            numberOfWrongAnswers = 0;
            timerForWrongAnswers = 0f;
            isWrongAnswer = false;
            GameObject[] wrongAnswers = GameObject.FindGameObjectsWithTag("WrongAnswer");
            if (wrongAnswers != null)
            {
                for (int i = 0; i < wrongAnswers.Length; i++)
                {
                    wrongAnswers[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Clears the miss state before pausing so the check does not fire again on the next frame. The
    /// regular pause menu opened by PauseGame is swapped for the penalty pause menu, and the
    /// penalty script's Start is invoked again through SendMessage.
    /// </summary>
    public void PauseGameOnFiveWrongAnswers()
    {
        if (numberOfWrongAnswers >= 5)
        {
            numberOfWrongAnswers = 0;
            timerForWrongAnswers = 0f;
            isWrongAnswer = false;
            PauseGame();
            if (menus.pause.activeSelf)
                menus.pause.SetActive(false);

            menuManager.ShowMenu(menus.penaltyPause);
            //upali skriptu za penaltyPause menu
            scripts.penaltyPauseMenuScript.SendMessage("Start");
        }
    }

    public void ResetCombo()
    {
        combos.combo2x = combos.combo3x = combos.combo4x = combos.combo5x = combos.combo6x = false;
        combos.comboFull.fillAmount = 0f;
    }

    /// <summary>
    /// Does nothing except reset the combo and play a click while a hint is already showing. With
    /// enough coins, the camera zooms out first if zoomed in and the object is hinted from the zoom
    /// callback; without enough coins, the buy-coins flow opens.
    /// </summary>
    public void Hint()
    {
        GeneralSettings.isInAppBought = false;
        if (!hints.hintOn)
        {
            if (GeneralSettings.coins >= GeneralSettings.coinsForHint)
            {
                if (Variables.isZoomedIn)
                {
                    scripts.cameraZoomScript.StartZoomingOut(() =>
                    {
                        this.HintTheObject();
                    });
                }
                else
                {
                    this.HintTheObject();
                }
                hints.lostCoinsAnimator.Play(hints.lostCoinsState, -1, 0f);

                // Keeps a per-day hint counter in PlayerPrefs keyed by day of the month: the first
                // hint on a new day stores the day and sets the count to 1, and later hints that
                // day go through SendHintEvent.
                int hintCount;
                int dayInMonth = PlayerPrefs.GetInt("dayInMonth", 0);
                if (dayInMonth != System.DateTime.Now.Day)
                {
                    PlayerPrefs.SetInt("dayInMonth", System.DateTime.Now.Day);
                    PlayerPrefs.SetInt("hints", 1);
                }
                else
                {
                    hintCount = SendHintEvent(PlayerPrefs.GetInt("hints", 1));
                    PlayerPrefs.SetInt("hints", hintCount);
                }
                PlayerPrefs.Save();
            }
            else
                BuyCoins();
        }
        ResetCombo();
        SoundManager.Instance.SoundClickPlay();
    }

    /// <summary>
    /// Returns the count plus one and notifies the Android activity when the new count is 10, 20,
    /// 30 or 50; for example, a stored 9 becomes 10 and sends the event. Any exception from the
    /// native call is logged and swallowed.
    /// </summary>
    public int SendHintEvent(int hints)
    {
        hints++;
        if (hints == 10 || hints == 20 || hints == 30 || hints == 50)
        {
            try
            {
                AndroidNativeFunctions.currentActivity.Call("SendHintEvent", hints);
            }
            catch (System.Exception e)
            {
                Debug.Log("Error Contacting Android for Hint Event!, e.Message: " + e.Message);
            }
        }

        return hints;
    }

    /// <summary>
    /// Hints the first hidden object, in array order, whose collider is still enabled. The marker
    /// goes to that object's "AnimationHolder/Pivot" child if one exists and to the object itself
    /// otherwise. Coins are deducted here, except in test-languages mode, and the hint button stays
    /// disabled while the marker is visible.
    /// </summary>
    private void HintTheObject()
    {
        int children = hiddenObjectsInThisGame.Length;
        if (children != 0)
        {
            for (int i = 0; i < children; i++)
            {
                if (hiddenObjectsInThisGame[i].GetComponent<Collider2D>().enabled)
                {
                    hints.hintOn = true;
                    Transform pivot = hiddenObjectsInThisGame[i].transform.Find("AnimationHolder/Pivot");

                    hints.hint.transform.position = pivot != null ? pivot.position : hiddenObjectsInThisGame[i].transform.position;
                    hints.hint.transform.rotation = hiddenObjectsInThisGame[i].transform.rotation;

                    hints.hint.SetActive(true);
                    if (!Variables.testLanguagesStatic)
                        GeneralSettings.coins -= GeneralSettings.coinsForHint;
                    PlayerPrefs.SetInt("coins", GeneralSettings.coins);

                    if (hints.hint.activeInHierarchy)
                        DisableBtnHint();

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Restores the 1.5-second display time and the 10-second inactivity time, hides every active
    /// object tagged "Hint" and makes the hint button clickable again.
    /// </summary>
    public void DisableHint()
    {
        hints.hintOn = false;
        hints.hintDisableTime = 1.5f;
        hints.hintInactivityTime = 10f;
        GameObject[] hintObjects = GameObject.FindGameObjectsWithTag("Hint");
        if (hintObjects != null)
        {
            for (int i = 0; i < hintObjects.Length; i++)
                hintObjects[i].SetActive(false);
            EnableBtnHint();
        }
    }

    private void EnableBtnHint()
    {
        hints.btnHint.interactable = true;
    }

    private void DisableBtnHint()
    {
        hints.btnHint.interactable = false;
    }

    /// <summary>
    /// Pauses the game the same way PauseGame does, but opens the in-app menu and does not check
    /// for active hidden objects. The coroutine is started by name.
    /// </summary>
    private void BuyCoins()
    {
        menuManager.ShowMenu(menus.inApp);
        Variables.startGame = false;
        Variables.pauseOn = true;
        StartCoroutine("DisableGameXObject");
        ResetCombo();
        DisableHint();
        SoundManager.Instance.BackgroundMusicStop();
        SoundManager.Instance.BackgroundMenuMusicPlay();
        SoundManager.Instance.SoundClickPlay();
        if (SoundManager.Instance.musicOnOff == 1 && GetComponent<AudioSource>() != null)
            GetComponent<AudioSource>().Stop();
    }

    /// <summary>
    /// Waits for layer 0 of the video-for-coins menu's animator to play through once before hiding
    /// the game.
    /// </summary>
    private IEnumerator DisableGameXObject()
    {
        AnimatorStateInfo animatorStateInfo;
        do
        {
            yield return null;
            animatorStateInfo = menus.videoForCoins.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        } while (animatorStateInfo.normalizedTime < 1f);
        game.SetActive(false);
    }

    /// <summary>
    /// A zero-direction 2D raycast acts as a point test at the world position under the screen
    /// point; returns the hit collider's transform, or null when nothing is there.
    /// </summary>
    public Transform RaycastFunct2D(Vector3 screenPosition)
    {
        Vector2 worldPoint = Camera.main.ScreenToWorldPoint(screenPosition);
        RaycastHit2D hit = Physics2D.Raycast(worldPoint, Vector2.zero);
        if (hit.collider != null)
        {
            return hit.transform;
        }
        return null;
    }

    /// <summary>
    /// Shows a video ad only when show is true, but resumes play either way: it restores the game
    /// music, sets the run flags, reactivates the game, starts the level's timer and shows the
    /// gameplay menu. The native event reports which choice was made.
    /// </summary>
    public void ShowVideo(bool show)
    {
        if (show)
        {
            BannerAndInterstital.Instance.ShowVideo();
        }

        SoundManager.Instance.BackgroundMenuMusicStop();
        SoundManager.Instance.BackgroundMusicPlay();
        if (SoundManager.Instance.musicOnOff == 1 && GetComponent<AudioSource>() != null)
            GetComponent<AudioSource>().Play();
        SoundManager.Instance.SoundClickPlay();
        Variables.startGame = true;
        Variables.pauseOn = false;
        if (!game.activeSelf)
            game.SetActive(true);
        if (GeneralSettings.currentLevel % 2 == 0 && !Variables.testLanguagesStatic)
            StartCoroutine(Playtimer());
        else
            StartCoroutine(CountdownTimer());
        menuManager.ShowMenu(menus.gamePlay);
        SendVideoEvent(show);
    }

    /// <summary>
    /// Any exception from the native call is logged and swallowed so the resume in ShowVideo still
    /// completes.
    /// </summary>
    private void SendVideoEvent(bool ifYes)
    {
        try
        {
            AndroidNativeFunctions.currentActivity.Call("SendVideoEvent", ifYes);
        }
        catch (System.Exception e)
        {
            Debug.Log("Error Contacting Android for Video Event!, e.Message: " + e.Message);
        }
    }
}
