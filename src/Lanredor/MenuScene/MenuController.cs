/*
 * Drives the main menu scene of a level-based game. It waits for the consent form to close, then
 * opens on the logo, the world picker or the current world's level list. It unlocks worlds and
 * levels from stored star counts, plays their animations and saves the results to PlayerPrefs.
 * Progress lives in the static GeneralSettings and Variables arrays, where a level's index is
 * world * 10 + slot, so world 2 slot 3 is index 23. Back presses enter through Update into
 * QuitGame, which reads the settingsWorlds/settingsLevels flags recorded by the menu openers. A
 * separate coroutine checks the network, loads a cross-promotion bundle and JSON list through
 * AssetsController, and fills the start and exit promotion panels from them.
 */
#pragma warning disable 0219

#pragma warning disable 0618
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Lanredor.Network;
using Enums;
using SimpleJSON;
using System.IO;

namespace Lanredor.MenuScene
{
/// <summary>
/// Unity calls Awake, Start and Update. The rest of the flow runs in coroutines started from
/// SetAwake, Start and LoadWorld, and through the public methods.
/// </summary>
public class MenuController : MonoBehaviour
{
    /// <summary>
    /// State hashes are computed once, so each Animator.Play call below passes an int instead of
    /// hashing the name again. The strings must match state paths in the animator controllers.
    /// </summary>
    private static readonly int unlockLevelsStateHash = Animator.StringToHash("Base Layer.UnlockLevels");
    private static readonly int unlockedLevelStateHash = Animator.StringToHash("Base Layer.UnlockedLevelAnimation");
    private static readonly int crossPromoStateHash = Animator.StringToHash("Base Layer.CrosPromotion");

    [Header("General")]
    public MenuManager menuManagerScript;
    /// <summary>
    /// Content that slides horizontally between world cards; its x position moves by whole
    /// multiples of distanceBetweenElements.
    /// </summary>
    public RectTransform scrollTransformWorlds;
    public LogoAnimationAnimEvent logoEvent;
    public CrossPromotionAnimEvent crossEvent;
    public SettingsCoinsSubMenu settingsCoinsScript;
    public Text coins;
    public GameObject wifiIcon;
    public GameObject crossPromoBackButton;
    public Menus menus;

    [Header("Translate")]
    public TextsToTranslate textsToTranslate;

    [Header("Cross Promo")]
	public StartCrossPromo startCrossPromo;
    public ExitCrossPromo exitCrossPromo;
	public ConsentPolicyForm consentPolicy;


    /// <summary>
    /// One entry per world, indexed by world number. For slot i, the per-level lists locks,
    /// unlockNextLevel and levelsAnimationHolders are read at i - 1, while starsInfoCards,
    /// nextStarInfoCards and playButtonsLevel are read at i.
    /// </summary>
    public World[] worlds;

   public List<GameObject> nativeElemets = new List<GameObject>();

    /// <summary>
    /// Slot the level scroll snaps to at the end of UnlockNextLevel; it is reset to 0 at the start
    /// of every pass.
    /// </summary>
    private int currentUnlockedLevel;
    /// <summary>
    /// Horizontal spacing of the world cards, measured in SetAwake from the first two cards.
    /// Scrolling to world i moves the content left by i times this value.
    /// </summary>
    private int distanceBetweenElements;
    /// <summary>
    /// Content x captured once the world menu is active; every scroll target is an offset from this
    /// starting x.
    /// </summary>
    private float scrollTransformAnchoredPositionX;
    /// <summary>
    /// Coin count last written to the label. Update rewrites the label only when
    /// GeneralSettings.coins differs from it.
    /// </summary>
    private int previousCoins;
    private bool facebookNativeFirstLoad = true;
    /// <summary>
    /// Package name of the game shown in the start promotion, read by StartCrossPromoOpenLink.
    /// </summary>
    private string startCrossPromoChosenGame;
    /// <summary>
    /// Index lists into the parsed games array, filled by SetUpCrossPromotion: popular entries,
    /// other entries, their merged order and the picks not installed on the device.
    /// </summary>
    private readonly List<int> popularGames = new List<int>();
    private readonly List<int> sortedGames = new List<int>();
    private readonly List<int> otherGames = new List<int>();
    private readonly List<int> chosenGames = new List<int>();
    /// <summary>
    /// Package names in the same order as the exit promotion slots, so OpenLink(i) opens the game
    /// shown in slot i.
    /// </summary>
    private readonly List<string> chosenGamesLinkString = new List<string>();
    /// <summary>
    /// Countdown in seconds, set to 2 in Start, during which Update leaves the start promotion
    /// loading indicator alone.
    /// </summary>
    private float secondsToParse;
    /// <summary>
    /// Set once a start promotion has played; it stops Update's countdown and its loading shutdown.
    /// </summary>
    private bool isCrossShown;

    /// <summary>
    /// Cross-promotion asset bundle taken from AssetsController; icon textures are loaded from it
    /// by file name.
    /// </summary>
    private AssetBundle bundle;
    /// <summary>
    /// Parsed cross-promotion JSON. Its "game" array holds an id, a packageName, a gameIconLink and
    /// a gameTitle object keyed by language code.
    /// </summary>
    private JSONNode games;
    private static readonly string gameString = "game";
    private static readonly string idString = "id";
    private static readonly string packageNameString = "packageName";
    /// <summary>
    /// Set by CrossPromoMenuBackButton. After that, a back press on the worlds or promotion menu
    /// goes to the quit prompt.
    /// </summary>
    private bool endGameSuggestGamesShowed = false;
    /// <summary>
    /// PlayerPrefs key that marks the one-time notification setup done in Start.
    /// </summary>
    private static readonly string notificationsInitiatedString = "NotificationsInitiated";
    private static readonly string gameIconLinkString = "gameIconLink";
    private static readonly string gameTitleString = "gameTitle";
    /// <summary>
    /// Latest reachability result from NetworkChecked; CheckInternetConnection waits on it.
    /// </summary>
    private bool pingDone = false;
    /// <summary>
    /// The consent location check runs on every load, while StartAwake runs from here only when
    /// firstRun is already false.
    /// </summary>
    private void Awake()
    {

		consentPolicy.EeaLocation();
		Debug.Log ("MenuController");

		// Var - true on first run 
        if (Variables.firstRun == false)
        {
            StartAwake();
        }
    }

    /// <summary>
    /// Applies the stored language and opens the consent form when both the consent status and the
    /// EEA flag are 0. It then hands off to SetAwake, which waits for the form to close.
    /// </summary>
    public void StartAwake()
    {
        SetLanguageInMenu(LanguageManager.choosenLanguage);

        if (GeneralSettings.consentStatus == 0 && GeneralSettings.europeanEconomicArea == 0)
        {
            consentPolicy.OpenConsentPolicyForm();
        }
        StartCoroutine(SetAwake());
    }

    /// <summary>
    /// Everything after this loop waits until the consent holder is inactive, so the menu is not
    /// built behind the open form. The check runs once per frame.
    /// </summary>
    private IEnumerator SetAwake()
    {
        while (consentPolicy.policyHolder.activeSelf)
        {
            yield return null;
        }

        // Registering first means the reachability checks started next report back through
        // NetworkChecked.
        NetworkInformations.Instance.SetObserver(this);
        NetworkInformations.Instance.StartCheckInternetReachabilityCoroutine(2f);

        // Only single touches are handled in the menus.
        Input.multiTouchEnabled = false;
        // Example: card 0 at x = 0 and card 1 at x = 800 give a spacing of 800, so world 2 sits
        // 1600 to the left. At least two worlds must exist for this line.
        distanceBetweenElements = (int)Mathf.Abs(worlds[1].worldCard.GetComponent<RectTransform>().anchoredPosition.x - worlds[0].worldCard.GetComponent<RectTransform>().anchoredPosition.x);

        // On first run the logo opens; otherwise the menu opens directly on the current world's
        // level list.
        if (Variables.firstRun)
        {
            Variables.firstRun = false;
            if (menus.logo.activeInHierarchy == false) menus.logo.SetActive(true);
            menuManagerScript.CurrentMenu = menus.logo.GetComponent<Menu>();
        }
        else
        {
            if (menus.logo.activeInHierarchy) menus.logo.SetActive(false);
            if (worlds[GeneralSettings.currentWorld].levelMenu.activeInHierarchy == false)
            {
                worlds[GeneralSettings.currentWorld].levelMenu.SetActive(true);
            }
            // The level menu is made current before CoroutineStart runs, because that coroutine
            // waits for the menu to be active in the hierarchy.
            menuManagerScript.CurrentMenu = worlds[GeneralSettings.currentWorld].levelMenu.GetComponent<Menu>();
            menuManagerScript.EnableObject(menus.settingsSub);
            StartCoroutine(CoroutineStart(worlds[GeneralSettings.currentWorld].levelMenu));
            
            // The rate prompt is offered only while isGameRated is 1. It opens on the first game
            // of the session during app starts 2 to 3, or when the player is on the first level of
            // an unlocked world that already has 3 or more stars.
            if (GeneralSettings.isGameRated == 1)
            {
                if (GeneralSettings.gamesInSession == 1 && GeneralSettings.numberOfAppStarts > 1 && GeneralSettings.numberOfAppStarts <= 3)
                {
                    ShowRateUsMenu();
                }
                else if (Variables.isWorldUnlocked[GeneralSettings.currentWorld] == 1)
                {
                    // currentWorld * 10 is the first level of the current world; for world 2 that
                    // is index 20.
                    if (GeneralSettings.starsWonInLevel[GeneralSettings.currentWorld * 10] >= 3 && GeneralSettings.currentLevel == GeneralSettings.currentWorld * 10)
                    {
                        ShowRateUsMenu();
                    }
                }
            }
            // Once the last world is unlocked, the last level has 3 or more stars and the
            // promotion bundle exists, the promotion list and character phase 5 are shown.
            // sugestOtherGames keeps this from repeating.
            if (Variables.isWorldUnlocked[GeneralSettings.numberOfWorlds - 1] == 1 && GeneralSettings.starsWonInLevel[GeneralSettings.numberOfLevels - 1] >= 3 && (AssetsController.Instance.getAssetBundle() != null) && Variables.sugestOtherGames == false)
            {
                    Variables.sugestOtherGames = true;
                    menuManagerScript.ShowMenu(menus.crosPromo);
                    menus.character.GetComponent<CharacterMenu>().CharacterMenuPhases = CharacterMenuPhases.SHOW_5;
                    menuManagerScript.ShowMenuWithoutClosePreviousMenu(menus.character);
                    menuManagerScript.DisableObject(menus.settingsSub);
                }
            }

        // The coin label is set once here; Update keeps it in step afterwards.
        coins.text = GeneralSettings.coins.ToString();

        // The network check and promotion download start only from the second app start.
        if (GeneralSettings.numberOfAppStarts > 1)
        {
            StartCoroutine(CheckInternetConnection());
        }


    }

    private void OnEnable()
    {
        if (GeneralSettings.numberOfAppStarts > 1 && !GeneralSettings.isAdsRemoved)
        {

        }
    }

    /// <summary>
    /// Sends the notification setup once per install and marks it in PlayerPrefs. Then starts the
    /// menu music, waits for the world menu in StartGameControllerWorlds, and recounts the stars
    /// per world.
    /// </summary>
    private void Start()
    {
        if (!PlayerPrefs.HasKey(notificationsInitiatedString))
        {
            BannerAndInterstital.Instance.SendFirebaseNotifications(true);
            PlayerPrefs.SetInt(notificationsInitiatedString, 1);
        }
        // Gives the start promotion two seconds before Update turns off its loading indicator.
        secondsToParse = 2;
        SoundManager.Instance.BackgroundMenuMusicPlay();
        SoundManager.Instance.BackgroundMusicStop();
        StartCoroutine(StartGameControllerWorlds(menus.world));
        // Recomputes starsInWorld from the per-level stars and saves the totals.
        SumStarsInWorlds();
        System.GC.Collect();
    }

    /// <summary>
    /// Waits each frame until the world menu is active. Then it flags the worlds as shown, writes
    /// each world's star total out of 50 and records the content x before UnlockNextWorld offsets
    /// it.
    /// </summary>
    private IEnumerator StartGameControllerWorlds(GameObject worldMenu)
    {
        while (worldMenu.activeSelf == false)
        {
            yield return null;
        }

        Variables.worldsOn = true;

        for (int i = 0; i < GeneralSettings.numberOfWorlds; i++)
        {
            worlds[i].stars.text = GeneralSettings.starsInWorld[i] + "/50";
        }

        // Captured before any scroll change, so every target below is computed from the same
        // origin.
        scrollTransformAnchoredPositionX = scrollTransformWorlds.anchoredPosition.x;
        UnlockNextWorld();

    }

    /// <summary>
    /// Walks worlds 1 onward, judging each by its predecessor: world i unlocks once world i - 1 has
    /// 40 or more stars. Branches are tested in order, so a world that unlocks in this pass only
    /// gets the delayed animation, which later reveals its cards. Example: world 1 locked and world
    /// 0 at 42 stars saves world2Unlocked = 1, scrolls to world 1 and animates after 1 s.
    /// </summary>
    private void UnlockNextWorld()
    {
        for (int i = 1; i < GeneralSettings.numberOfWorlds; i++)
        {
            if (Variables.isWorldUnlocked[i - 1] == 1 && Variables.isWorldUnlocked[i] == 0)
            {
                // Lock texts are indexed i - 1 for world i. Any "35" in the localized text is
                // replaced with "40", the threshold tested below.
                textsToTranslate.lockTextsWorld[i - 1].Set(LanguageManager.unlockNextWorld.Replace("35", "40"));
            }
            else if (Variables.isWorldUnlocked[i - 1] == 0) textsToTranslate.lockTextsWorld[i - 1].Set(LanguageManager.locked);

            // Below 40 stars on the predecessor, a still-locked world keeps its lock panel and
            // hides its stars and play buttons.
            if (GeneralSettings.starsInWorld[i - 1] < 40 && Variables.isWorldUnlocked[i] == 0)
            {
                worlds[i].lockInfo.SetActive(true);
                worlds[i].starsCard.SetActive(false);
                worlds[i].playButtonsWorld.SetActive(false);
            }
            else if (GeneralSettings.starsInWorld[i - 1] >= 40 && Variables.isWorldUnlocked[i] == 0)
            {
                Variables.isWorldUnlocked[i] = 1;
                SetPlayerPrefsWorld(i);
                scrollTransformWorlds.anchoredPosition = new Vector2(scrollTransformAnchoredPositionX - (i * distanceBetweenElements), scrollTransformWorlds.anchoredPosition.y);
                StartCoroutine(UnlockAnimWorld(i, 1f));
            }
            else if (Variables.isWorldUnlocked[i] == 1 && GeneralSettings.currentWorld == i)
            {
                worlds[i].lockInfo.SetActive(false);
                worlds[i].starsCard.SetActive(true);
                worlds[i].playButtonsWorld.SetActive(true);
                scrollTransformWorlds.anchoredPosition = new Vector2(scrollTransformAnchoredPositionX - (i * distanceBetweenElements), scrollTransformWorlds.anchoredPosition.y);
                worlds[i].imageAnimator.Play(unlockedLevelStateHash, -1, 0);
            }
            else if (Variables.isWorldUnlocked[i] == 1)
            {
                worlds[i].starsCard.SetActive(true);
                worlds[i].playButtonsWorld.SetActive(true);
                worlds[i].lockInfo.SetActive(false);
                // An unlocked world other than the current one moves the scroll to the current
                // world. Because the loop runs in order, the last world handled decides where the
                // view ends.
                scrollTransformWorlds.anchoredPosition = new Vector2(scrollTransformAnchoredPositionX - (GeneralSettings.currentWorld * distanceBetweenElements), scrollTransformWorlds.anchoredPosition.y);
                worlds[i].imageAnimator.Play(unlockedLevelStateHash, -1, 0);
            }
        }
    }

    /// <summary>
    /// PlayerPrefs keys are 1-based: world index 2 is stored as world3Unlocked.
    /// </summary>
    private void SetPlayerPrefsWorld(int world)
    {
        PlayerPrefs.SetInt("world" + (world + 1) + "Unlocked", Variables.isWorldUnlocked[world]);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// After the delay, plays the unlock sound and both animations. After 1.3 s more, it swaps the
    /// lock panel for the star card and the play buttons.
    /// </summary>
    private IEnumerator UnlockAnimWorld(int world, float delay)
    {
        yield return new WaitForSeconds(delay);
        SoundManager.Instance.SoundLevelUnlock();
        worlds[world].lockAnimation.Play();
        worlds[world].imageAnimator.Play(unlockLevelsStateHash, -1, 0);
        yield return new WaitForSeconds(1.3f);
        worlds[world].lockInfo.SetActive(false);
        worlds[world].starsCard.SetActive(true);
        worlds[world].playButtonsWorld.SetActive(true);
    }

    /// <summary>
    /// Fills the points-to-next-star texts at once, then waits until the level menu is active in
    /// the hierarchy. After that it unlocks levels, fills the stars and writes each level's star
    /// count out of 5.
    /// </summary>
    private IEnumerator CoroutineStart(GameObject levelMenu)
    {
        SetPointsToNextStars();
        while (levelMenu.activeInHierarchy == false)
        {
            yield return null;
        }

        Variables.mainMenuOn = true;
        Variables.settingsOn = false;
        UnlockNextLevel();
        FillStarsInMainMenu();

        for (int i = 0; i < worlds[GeneralSettings.currentWorld].levels.Count; i++)
        {
            // The star text for slot i reads global index world * 10 + i; for example, world 1
            // slot 4 reads index 14.
            worlds[GeneralSettings.currentWorld].numberOfStars[i].text = GeneralSettings.starsWonInLevel[GeneralSettings.currentWorld * 10 + i] + "/5";
        }
    }

    /// <summary>
    /// Walks slots 1 onward in the current world and decides each slot from the stars of the slot
    /// before it. 0, 1 or 2 stars leave it locked with a hint text, 3 or more unlock it, and slots
    /// already unlocked get their cards and play buttons shown. currentUnlockedLevel ends as the
    /// last value any branch wrote, and the scroll snaps there.
    /// </summary>
    private void UnlockNextLevel()
    {
        currentUnlockedLevel = 0;
        // Held false for this pass; StartDisablingLevels sets it back 0.1 s after GoToScreen has
        // run.
        Variables.startHorizontalScroll = false;
        for (int i = 1; i < worlds[GeneralSettings.currentWorld].levels.Count; i++)
        {
            if (GeneralSettings.starsWonInLevel[GeneralSettings.currentWorld * 10 + (i - 1)] == 0 && Variables.isLevelUnlocked[GeneralSettings.currentWorld * 10 + i] == 0)
            {
                // No stars on the previous level: the standard unlock hint.
                worlds[GeneralSettings.currentWorld].unlockNextLevel[i - 1].TextOnEnable = LanguageManager.unlockNextLevel;
            }
            else if (GeneralSettings.starsWonInLevel[GeneralSettings.currentWorld * 10 + (i - 1)] == 1 && Variables.isLevelUnlocked[GeneralSettings.currentWorld * 10 + i] == 0)
            {
                // One star: every '3' character in the hint becomes '2'.
                worlds[GeneralSettings.currentWorld].unlockNextLevel[i - 1].TextOnEnable = LanguageManager.unlockNextLevel.Replace('3', '2');
            }
            else if (GeneralSettings.starsWonInLevel[GeneralSettings.currentWorld * 10 + (i - 1)] == 2 && Variables.isLevelUnlocked[GeneralSettings.currentWorld * 10 + i] == 0)
            {
                // Two stars: the singular form of the hint.
                worlds[GeneralSettings.currentWorld].unlockNextLevel[i - 1].TextOnEnable = LanguageManager.unlockNextLevelSingular;
            }
            else if (GeneralSettings.starsWonInLevel[GeneralSettings.currentWorld * 10 + (i - 1)] >= 3 && Variables.isLevelUnlocked[GeneralSettings.currentWorld * 10 + i] == 0)
            {
                // A newly unlocked slot changes both the flag and the per-world count, in memory
                // and in PlayerPrefs. Its unlock animation starts after 0.55 s.
                Variables.isLevelUnlocked[GeneralSettings.currentWorld * 10 + i] = 1;
                GeneralSettings.numberOfUnlockedLevelsInWorld[GeneralSettings.currentWorld] += 1;
                SetPlayerPrefsLevel(i);
                worlds[GeneralSettings.currentWorld].unlockNextLevel[i - 1].TextOnEnable = LanguageManager.unlockNextLevel;
                currentUnlockedLevel = i;
                StartCoroutine(UnlockAnim(i, 0.55f));

                

                // An analytics event named after the slot number is sent when the slot is 1, 3, 5
                // or 10, or equals numberOfLevels.
                if (i == 1 || i == 3 || i == 5 || i == 10 || i == GeneralSettings.numberOfLevels)
                {
                        BannerAndInterstital.Instance.SendFirebaseEvent(i.ToString());   
                }

            }
            else if (Variables.isLevelUnlocked[GeneralSettings.currentWorld * 10 + i] == 1 && GeneralSettings.currentLevel - GeneralSettings.currentWorld * 10 == i)
            {
                // Already unlocked, and the player's current level is this slot: the slot is shown
                // as open and becomes the snap target.
                worlds[GeneralSettings.currentWorld].starsInfoCards[i].SetActive(true);
                worlds[GeneralSettings.currentWorld].nextStarInfoCards[i].SetActive(true);
                worlds[GeneralSettings.currentWorld].playButtonsLevel[i].SetActive(true);
                worlds[GeneralSettings.currentWorld].locks[i - 1].SetActive(false);
                worlds[GeneralSettings.currentWorld].levelsAnimationHolders[i - 1].Play(unlockedLevelStateHash, -1, 0);
                currentUnlockedLevel = i;
                Variables.isLevelImageLoaded = true;
                // Each unlocked slot starts its own ShowCharacterMenu. The first one to fire sets
                // the shown flags, so the others find them set and show nothing.
                StartCoroutine(ShowCharacterMenu(1f));
            }
            else if (Variables.isLevelUnlocked[GeneralSettings.currentWorld * 10 + i] == 1 && GeneralSettings.currentLevel - GeneralSettings.currentWorld * 10 != i)
            {
                // Already unlocked but not the current level: the slot is shown as open, and the
                // snap target is taken from currentLevel.
                worlds[GeneralSettings.currentWorld].starsInfoCards[i].SetActive(true);
                worlds[GeneralSettings.currentWorld].nextStarInfoCards[i].SetActive(true);
                worlds[GeneralSettings.currentWorld].playButtonsLevel[i].SetActive(true);
                worlds[GeneralSettings.currentWorld].locks[i - 1].SetActive(false);
                worlds[GeneralSettings.currentWorld].levelsAnimationHolders[i - 1].Play(unlockedLevelStateHash, -1, 0);
                // If currentLevel lies past this world, the snap goes to slot 9; if it lies
                // inside, to its own slot; if it lies before, to this slot. Example for world 1:
                // currentLevel 25 gives 9, 13 gives 3, and 5 gives -5, so i is used.
                if ((GeneralSettings.currentWorld + 1) * 10 < GeneralSettings.currentLevel)
                {
                    currentUnlockedLevel = 9;
                }
                else
                {
                    if (GeneralSettings.currentLevel - GeneralSettings.currentWorld * 10 >= 0)
                    {
                        currentUnlockedLevel = GeneralSettings.currentLevel - GeneralSettings.currentWorld * 10;
                    }
                    else
                    {
                        currentUnlockedLevel = i;
                    }
                }
                Variables.isLevelImageLoaded = true;
                StartCoroutine(ShowCharacterMenu(1f));
            }
        }
        // Enabled before GoToScreen so the snap can move to currentUnlockedLevel.
        worlds[GeneralSettings.currentWorld]._horizontalScrollSnap.enabled = true;
        worlds[GeneralSettings.currentWorld]._horizontalScrollSnap.GoToScreen(currentUnlockedLevel);
        StartCoroutine(StartDisablingLevels());

        // Overwrites the hint texts on slots past the unlocked count with the locked text.
        // Example: 10 slots with 4 unlocked sets unlockNextLevel[8] down to unlockNextLevel[4].
        for (int j = worlds[GeneralSettings.currentWorld].levels.Count - 1; j > GeneralSettings.numberOfUnlockedLevelsInWorld[GeneralSettings.currentWorld]; j--)
        {
            worlds[GeneralSettings.currentWorld].unlockNextLevel[j - 1].TextOnEnable = LanguageManager.locked;
        }
    }

    /// <summary>
    /// The 0.1 s wait lets the scroll jump happen while startHorizontalScroll is still false.
    /// </summary>
    private IEnumerator StartDisablingLevels()
    {
        yield return new WaitForSeconds(0.1f);
        Variables.startHorizontalScroll = true;
    }

    /// <summary>
    /// Both keys are 1-based. Slot 2 of world 1 is stored under unlockedLevelString + 13 with the
    /// value of isLevelUnlocked[12], and the count is stored under world number 2. PlayerPrefs.Save
    /// is not called here, so the values are written by a later Save or when the application quits.
    /// </summary>
    private void SetPlayerPrefsLevel(int level)
    {
        PlayerPrefs.SetInt(GeneralSettings.unlockedLevelString + (GeneralSettings.currentWorld * 10 + (level + 1)), Variables.isLevelUnlocked[GeneralSettings.currentWorld * 10 + level]);
        PlayerPrefs.SetInt(GeneralSettings.numberOfUnlockedLevelInWorldString + (GeneralSettings.currentWorld + 1), GeneralSettings.numberOfUnlockedLevelsInWorld[GeneralSettings.currentWorld]);
    }

    /// <summary>
    /// After the delay, plays the unlock sound, the lock animation and the level's unlock
    /// animation, and reveals the slot after 1.3 s. After 0.2 s more it may open one character
    /// phase; the else-if allows only one per call.
    /// </summary>
    private IEnumerator UnlockAnim(int level, float delay)
    {
        yield return new WaitForSeconds(delay);
        SoundManager.Instance.SoundLevelUnlock();
        worlds[GeneralSettings.currentWorld].locks[level - 1].GetComponentInChildren<Animation>().Play();
        worlds[GeneralSettings.currentWorld].levels[level].transform.GetChild(0).GetComponentInChildren<Animator>().Play(unlockLevelsStateHash, -1, 0);
        yield return new WaitForSeconds(1.3f);
        worlds[GeneralSettings.currentWorld].starsInfoCards[level].SetActive(true);
        worlds[GeneralSettings.currentWorld].nextStarInfoCards[level].SetActive(true);
        worlds[GeneralSettings.currentWorld].playButtonsLevel[level].SetActive(true);
        worlds[GeneralSettings.currentWorld].locks[level - 1].SetActive(false);
        yield return new WaitForSeconds(0.2f);
        // (currentWorld + 1) * 10 - 2 is slot 8 of the current world and - 1 is slot 9; for world
        // 0 these are indexes 8 and 9. Reaching slot 8 opens phase 1 and slot 9 opens phase 2,
        // once each per world, and never in the last world.
        if (GeneralSettings.currentWorld < GeneralSettings.numberOfWorlds - 1 && Variables.isLevelUnlocked[(GeneralSettings.currentWorld + 1) * 10 - 2] == 1 && Variables.isCharacterMenuShown1x[GeneralSettings.currentWorld] == 0)
        {
            Variables.isCharacterMenuShown1x[GeneralSettings.currentWorld] = 1;
            // The shown flag is saved under a 1-based world key so it survives restarts.
            PlayerPrefs.SetInt(GeneralSettings.isCharacterMenuShown1xString + (GeneralSettings.currentWorld + 1), Variables.isCharacterMenuShown1x[GeneralSettings.currentWorld]);
            PlayerPrefs.Save();
            menus.character.GetComponent<CharacterMenu>().CharacterMenuPhases = CharacterMenuPhases.SHOW_1;
            menuManagerScript.DisableObject(menus.settingsSub);
            menuManagerScript.ShowMenuWithoutClosePreviousMenu(menus.character);
        }
        else if (GeneralSettings.currentWorld < GeneralSettings.numberOfWorlds - 1 && Variables.isLevelUnlocked[(GeneralSettings.currentWorld + 1) * 10 - 1] == 1 && Variables.isCharacterMenuShown2x[GeneralSettings.currentWorld] == 0)
        {
            Variables.isCharacterMenuShown2x[GeneralSettings.currentWorld] = 1;
            PlayerPrefs.SetInt(GeneralSettings.isCharacterMenuShown2xString + (GeneralSettings.currentWorld + 1), Variables.isCharacterMenuShown2x[GeneralSettings.currentWorld]);
            PlayerPrefs.Save();
            menus.character.GetComponent<CharacterMenu>().CharacterMenuPhases = CharacterMenuPhases.SHOW_2;
            menuManagerScript.DisableObject(menus.settingsSub);
            menuManagerScript.ShowMenuWithoutClosePreviousMenu(menus.character);
        }
    }

    /// <summary>
    /// Once a world other than the last holds 40 or more stars, all three character phases are
    /// marked shown for it and phase 3 opens. Phases 1 and 2 then cannot appear later for that
    /// world.
    /// </summary>
    private IEnumerator ShowCharacterMenu(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (GeneralSettings.starsInWorld[GeneralSettings.currentWorld] >= 40 && Variables.isCharacterMenuShown3x[GeneralSettings.currentWorld] == 0 && GeneralSettings.currentWorld < GeneralSettings.numberOfWorlds - 1)
        {
            Variables.isCharacterMenuShown1x[GeneralSettings.currentWorld] = 1;
            PlayerPrefs.SetInt(GeneralSettings.isCharacterMenuShown1xString + (GeneralSettings.currentWorld + 1), Variables.isCharacterMenuShown1x[GeneralSettings.currentWorld]);
            Variables.isCharacterMenuShown2x[GeneralSettings.currentWorld] = 1;
            PlayerPrefs.SetInt(GeneralSettings.isCharacterMenuShown2xString + (GeneralSettings.currentWorld + 1), Variables.isCharacterMenuShown2x[GeneralSettings.currentWorld]);
            Variables.isCharacterMenuShown3x[GeneralSettings.currentWorld] = 1;
            PlayerPrefs.SetInt(GeneralSettings.isCharacterMenuShown3xString + (GeneralSettings.currentWorld + 1), Variables.isCharacterMenuShown3x[GeneralSettings.currentWorld]);
            PlayerPrefs.Save();
            menus.character.GetComponent<CharacterMenu>().CharacterMenuPhases = CharacterMenuPhases.SHOW_3;
            menuManagerScript.DisableObject(menus.settingsSub);
            menuManagerScript.ShowMenuWithoutClosePreviousMenu(menus.character);
        }
    }

    /// <summary>
    /// For each unlocked slot, sets the star fill and turns on one big-star child per star won,
    /// children 0 to n - 1. A star count outside 1 to 5 turns none on, and children are only ever
    /// switched on here.
    /// </summary>
    private void FillStarsInMainMenu()
    {
        for (int i = 0; i < GeneralSettings.numberOfUnlockedLevelsInWorld[GeneralSettings.currentWorld]; i++)
        {
            worlds[GeneralSettings.currentWorld].mainMenuStarsInLevel[i].fillAmount = GeneralSettings.fillAmountForStarsByLevel[GeneralSettings.currentWorld * 10 + i];

            switch (GeneralSettings.starsWonInLevel[GeneralSettings.currentWorld * 10 + i])
            {
                case 1:
                    worlds[GeneralSettings.currentWorld].mainMenuLevelBigStars[i].transform.GetChild(0).gameObject.SetActive(true);
                    break;
                case 2:
                    worlds[GeneralSettings.currentWorld].mainMenuLevelBigStars[i].transform.GetChild(0).gameObject.SetActive(true);
                    worlds[GeneralSettings.currentWorld].mainMenuLevelBigStars[i].transform.GetChild(1).gameObject.SetActive(true);
                    break;
                case 3:
                    worlds[GeneralSettings.currentWorld].mainMenuLevelBigStars[i].transform.GetChild(0).gameObject.SetActive(true);
                    worlds[GeneralSettings.currentWorld].mainMenuLevelBigStars[i].transform.GetChild(1).gameObject.SetActive(true);
                    worlds[GeneralSettings.currentWorld].mainMenuLevelBigStars[i].transform.GetChild(2).gameObject.SetActive(true);
                    break;
                case 4:
                    worlds[GeneralSettings.currentWorld].mainMenuLevelBigStars[i].transform.GetChild(0).gameObject.SetActive(true);
                    worlds[GeneralSettings.currentWorld].mainMenuLevelBigStars[i].transform.GetChild(1).gameObject.SetActive(true);
                    worlds[GeneralSettings.currentWorld].mainMenuLevelBigStars[i].transform.GetChild(2).gameObject.SetActive(true);
                    worlds[GeneralSettings.currentWorld].mainMenuLevelBigStars[i].transform.GetChild(3).gameObject.SetActive(true);
                    break;
                case 5:
                    worlds[GeneralSettings.currentWorld].mainMenuLevelBigStars[i].transform.GetChild(0).gameObject.SetActive(true);
                    worlds[GeneralSettings.currentWorld].mainMenuLevelBigStars[i].transform.GetChild(1).gameObject.SetActive(true);
                    worlds[GeneralSettings.currentWorld].mainMenuLevelBigStars[i].transform.GetChild(2).gameObject.SetActive(true);
                    worlds[GeneralSettings.currentWorld].mainMenuLevelBigStars[i].transform.GetChild(3).gameObject.SetActive(true);
                    worlds[GeneralSettings.currentWorld].mainMenuLevelBigStars[i].transform.GetChild(4).gameObject.SetActive(true);
                    break;
            }
        }
    }

    /// <summary>
    /// Rebuilds each world's star total from the per-level stars. It uses the current world's level
    /// count as the slot count for every world and stops at numberOfLevels. Example: with 45
    /// levels, world 4 adds indexes 40 to 44 and then breaks. The totals are saved under 1-based
    /// keys.
    /// </summary>
    private void SumStarsInWorlds()
    {
        for (int i = 0; i < GeneralSettings.numberOfWorlds; i++)
        {
            GeneralSettings.starsInWorld[i] = 0;
            for (int j = 0; j < worlds[GeneralSettings.currentWorld].levels.Count; j++)
            {
                if (i * 10 + j < GeneralSettings.numberOfLevels)
                {
                    GeneralSettings.starsInWorld[i] += GeneralSettings.starsWonInLevel[i * 10 + j];
                }
                else break;
            }
        }
        for (int i = 0; i < GeneralSettings.numberOfWorlds; i++)
        {
            PlayerPrefs.SetInt(GeneralSettings.starsInWorldString + (i + 1), GeneralSettings.starsInWorld[i]);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Records whether the worlds or the level list was open, so ShowVideo, CloseWiFiMenu and
    /// QuitGame on settings know where to return. If neither menu is active, the flags keep their
    /// previous values.
    /// </summary>
    public void ShowRateUsMenu()
    {
        if (menus.world.activeInHierarchy)
        {
            Variables.settingsWorlds = true;
            Variables.settingsLevels = false;
        }
        else if (worlds[GeneralSettings.currentWorld].levelMenu.activeInHierarchy)
        {
            Variables.settingsWorlds = false;
            Variables.settingsLevels = true;
        }

        menuManagerScript.ShowMenu(menus.rateUs);
        menuManagerScript.DisableObject(menus.settingsSub);
    }

    /// <summary>
    /// Observer callback registered through SetObserver. It stores the result for
    /// CheckInternetConnection and shows the offline icon only when the network is unreachable.
    /// </summary>
    public void NetworkChecked(bool reachable)
    {
        pingDone = reachable;
        if (reachable)
        {
            wifiIcon.SetActive(false);
        }
        else
        {
            wifiIcon.SetActive(true);
        }
    }

    /// <summary>
    /// Replaying the same level keeps keysToRepeat, while switching to another level clears it. The
    /// level loads through the loading scene.
    /// </summary>
    public void LoadLevel(int currentLevel)
    {
        if (GeneralSettings.currentLevel != currentLevel)
        {
            GeneralSettings.keysToRepeat.Clear();
        }
        GeneralSettings.currentLevel = currentLevel;
        SoundManager.Instance.SoundClickPlay();
        SceneManager.LoadScene(Variables.loadingSceneString);
    }

    /// <summary>
    /// Stores and saves the language, reloads the language data, then assigns every menu text.
    /// TextOnEnable values take effect when a text object is enabled. While the language menu is
    /// open, its entries and the world lock texts are also set so they change while visible.
    /// </summary>
    public void SetLanguageInMenu(string choosenLanguage)
    {
        LanguageManager.choosenLanguage = choosenLanguage;
        PlayerPrefs.SetString(LanguageManager.ChoosenLanguageString, LanguageManager.choosenLanguage);
        PlayerPrefs.Save();

        // Must come before the reads below, which all take strings in the newly chosen language.
        LanguageManager.RefreshJSON();

        textsToTranslate.hiddenObject.TextOnEnable = LanguageManager.hiddenObject;
        textsToTranslate.gameName.TextOnEnable = LanguageManager.GameName;
        textsToTranslate.startButton.TextOnEnable = LanguageManager.startButton;
        textsToTranslate.freeSimilarGames.TextOnEnable = LanguageManager.freeSimilarGames;
        for (int i = 0; i < textsToTranslate.playButtonsWorld.Count; i++)
        {
            textsToTranslate.playButtonsWorld[i].TextOnEnable = LanguageManager.playBtn;
        }
        for (int i = 0; i < textsToTranslate.worldLabelTexts.Count; i++)
        {
            textsToTranslate.worldLabelTexts[i].TextOnEnable = LanguageManager.worldLabel + " " + (i + 1);
        }
        for (int i = 0; i < textsToTranslate.lockTextsLevel.Count; i++)
        {
            textsToTranslate.lockTextsLevel[i].TextOnEnable = LanguageManager.unlockNextLevel;
        }
        for (int i = 0; i < textsToTranslate.levelLabelTexts.Count; i++)
        {
            // Numbers pair up within each ten labels: i = 0 and 1 give 1, 2 and 3 give 2, up to 8
            // and 9 giving 5, and i = 10 starts again at 1.
            textsToTranslate.levelLabelTexts[i].TextOnEnable = LanguageManager.levelLabel + " " + (i % 10 + 2) / 2;
        }
        for (int i = 0; i < textsToTranslate.pointsToNextStars.Count; i++)
        {
            textsToTranslate.pointsToNextStars[i].TextOnEnable = LanguageManager.pointsToNextStar;
        }
        for (int i = 0; i < textsToTranslate.playButtonsLevel.Count; i++)
        {
            textsToTranslate.playButtonsLevel[i].TextOnEnable = LanguageManager.playBtn;
        }

        textsToTranslate.privacyHeader.TextOnEnable = LanguageManager.privacyHeaderText;
        textsToTranslate.privacyDescription1.TextOnEnable = LanguageManager.privacyDescription1Text;
        textsToTranslate.privacyDescription2.TextOnEnable = LanguageManager.privacyDescription2Text;
        textsToTranslate.privacyYes.TextOnEnable = LanguageManager.privacyYesText;
        textsToTranslate.privacyNo.TextOnEnable = LanguageManager.privacyNoText;

        textsToTranslate.US.TextOnEnable = LanguageManager.lngEnglishUS;
        textsToTranslate.French.TextOnEnable = LanguageManager.lngFrench;
        textsToTranslate.German.TextOnEnable = LanguageManager.lngGerman;
        textsToTranslate.Russian.TextOnEnable = LanguageManager.lngRussian;
        textsToTranslate.Italian.TextOnEnable = LanguageManager.lngItalian;
        textsToTranslate.Spanish.TextOnEnable = LanguageManager.lngSpanish;
        textsToTranslate.Portuguese.TextOnEnable = LanguageManager.lngPortuguese;
        textsToTranslate.Turkish.TextOnEnable = LanguageManager.lngTurkish;
        textsToTranslate.Polish.TextOnEnable = LanguageManager.lngPolish;
        textsToTranslate.Serbian.TextOnEnable = LanguageManager.lngSerbian;
        textsToTranslate.Danish.TextOnEnable = LanguageManager.lngDanish;
        textsToTranslate.Greek.TextOnEnable = LanguageManager.lngGreek;
        textsToTranslate.Indonesian.TextOnEnable = LanguageManager.lngIndonesian;
        textsToTranslate.Japanese.TextOnEnable = LanguageManager.lngJapanese;
        textsToTranslate.Korean.TextOnEnable = LanguageManager.lngKorean;
        textsToTranslate.Malay.TextOnEnable = LanguageManager.lngMalay;
        textsToTranslate.Dutch.TextOnEnable = LanguageManager.lngDutch;
        textsToTranslate.Norwegian.TextOnEnable = LanguageManager.lngNorwegian;
        textsToTranslate.Thai.TextOnEnable = LanguageManager.lngThai;
        textsToTranslate.Vietnamese.TextOnEnable = LanguageManager.lngVietnamese;
        textsToTranslate.Chinese.TextOnEnable = LanguageManager.lngChinese;
        textsToTranslate.Finnish.TextOnEnable = LanguageManager.lngFinnish;
        textsToTranslate.Swedish.TextOnEnable = LanguageManager.lngSwedish;
        textsToTranslate.Arabic.TextOnEnable = LanguageManager.lngArabic;
        textsToTranslate.Hindi.TextOnEnable = LanguageManager.lngHindi;
        textsToTranslate.Slovak.TextOnEnable = LanguageManager.lngSlovak;
        textsToTranslate.selectYourLanguage.TextOnEnable = LanguageManager.selectYourLanguage;

        if (menus.language.activeInHierarchy)
        {
            textsToTranslate.US.Set(LanguageManager.lngEnglishUS);
            textsToTranslate.French.Set(LanguageManager.lngFrench);
            textsToTranslate.German.Set(LanguageManager.lngGerman);
            textsToTranslate.Russian.Set(LanguageManager.lngRussian);
            textsToTranslate.Italian.Set(LanguageManager.lngItalian);
            textsToTranslate.Spanish.Set(LanguageManager.lngSpanish);
            textsToTranslate.Portuguese.Set(LanguageManager.lngPortuguese);
            textsToTranslate.Turkish.Set(LanguageManager.lngTurkish);
            textsToTranslate.Polish.Set(LanguageManager.lngPolish);
            textsToTranslate.Serbian.Set(LanguageManager.lngSerbian);
            textsToTranslate.Danish.Set(LanguageManager.lngDanish);
            textsToTranslate.Greek.Set(LanguageManager.lngGreek);
            textsToTranslate.Indonesian.Set(LanguageManager.lngIndonesian);
            textsToTranslate.Japanese.Set(LanguageManager.lngJapanese);
            textsToTranslate.Korean.Set(LanguageManager.lngKorean);
            textsToTranslate.Malay.Set(LanguageManager.lngMalay);
            textsToTranslate.Dutch.Set(LanguageManager.lngDutch);
            textsToTranslate.Norwegian.Set(LanguageManager.lngNorwegian);
            textsToTranslate.Thai.Set(LanguageManager.lngThai);
            textsToTranslate.Vietnamese.Set(LanguageManager.lngVietnamese);
            textsToTranslate.Chinese.Set(LanguageManager.lngChinese);
            textsToTranslate.Finnish.Set(LanguageManager.lngFinnish);
            textsToTranslate.Swedish.Set(LanguageManager.lngSwedish);
            textsToTranslate.Arabic.Set(LanguageManager.lngArabic);
            textsToTranslate.Hindi.Set(LanguageManager.lngHindi);
            textsToTranslate.Slovak.Set(LanguageManager.lngSlovak);
            textsToTranslate.selectYourLanguage.Set(LanguageManager.selectYourLanguage);

            // Same lock-text rules as UnlockNextWorld, assigned through TextOnEnable.
            for (int i = 1; i < GeneralSettings.numberOfWorlds; i++)
            {
                if (Variables.isWorldUnlocked[i - 1] == 1 && Variables.isWorldUnlocked[i] == 0)
                {
                    textsToTranslate.lockTextsWorld[i - 1].TextOnEnable = LanguageManager.unlockNextWorld.Replace("35", "40");
                }
                else if (Variables.isWorldUnlocked[i - 1] == 0) textsToTranslate.lockTextsWorld[i - 1].TextOnEnable = LanguageManager.locked;
            }
        }


        textsToTranslate.rateBtn.TextOnEnable = LanguageManager.rateBtn;
        textsToTranslate.rateThisApp.TextOnEnable = LanguageManager.rateThisApp;
        textsToTranslate.thanksForRating.TextOnEnable = LanguageManager.thanksForRating;
        textsToTranslate.remindLater.TextOnEnable = LanguageManager.remindLater;
        textsToTranslate.wiFiNetworkCard.TextOnEnable = LanguageManager.wiFiNetworkText;
        textsToTranslate.wifiNetworkButton.TextOnEnable = LanguageManager.wifiNetworkBtn;
        textsToTranslate.facebookLike.TextOnEnable = LanguageManager.like;
        textsToTranslate.moreSimilarGames.TextOnEnable = LanguageManager.MORESIMILARGAMES;
        textsToTranslate.settings.TextOnEnable = LanguageManager.settings;
        textsToTranslate.languageBtn.TextOnEnable = LanguageManager.languageBtn;
        // The notifications button text follows the current showNotifications setting.
        textsToTranslate.notificationsButton.TextOnEnable = GeneralSettings.showNotifications ? LanguageManager.notificationsONBtn : LanguageManager.notificationsOFFBtn;
        textsToTranslate.supportButton.TextOnEnable = LanguageManager.supportText;
        textsToTranslate.supportMenuTitle.TextOnEnable = LanguageManager.supportText;
        textsToTranslate.subject.TextOnEnable = LanguageManager.subjectText;
        textsToTranslate.privacyPolicy.TextOnEnable = LanguageManager.privacyPolicyText;
        textsToTranslate.privacyPolicyDescription.TextOnEnable = LanguageManager.privacyPolicyDescriptionText;
        textsToTranslate.email.TextOnEnable = LanguageManager.emailDescription;
        textsToTranslate.details.TextOnEnable = LanguageManager.describeText;
        textsToTranslate.submite.TextOnEnable = LanguageManager.submitText;
        textsToTranslate.cancel.TextOnEnable = LanguageManager.cancelText;
        textsToTranslate.quitYes.TextOnEnable = LanguageManager.quitYes;
        textsToTranslate.quitNo.TextOnEnable = LanguageManager.quitNo;
        textsToTranslate.videoTitle.TextOnEnable = LanguageManager.videoTitle;
        textsToTranslate.videoYes.TextOnEnable = LanguageManager.quitYes;
        textsToTranslate.videoNo.TextOnEnable = LanguageManager.quitNo;

        // Exit promotion names are reapplied from the names SetUpCrossPromotion stored, only when
        // the bundle exists. chosenGamesNames needs at least as many entries as there are exit
        // images.
        if (AssetsController.Instance.getAssetBundle() != null)
        {
            for (int i = 0, j = exitCrossPromo.crossPromoGameImages.Length; i < j; i++)
            {
                exitCrossPromo.crossPromoGameNames[i].TextOnEnable = LanguageManager.Instance.chosenGamesNames[i];
            }
        }

        // The point and unlock hints are rebuilt so their prefixes use the new language.
        SetPointsToNextStars();
        SetUnlockNextLevelText();
    }

    /// <summary>
    /// For each slot of the current world, finds the first star threshold not yet reached and shows
    /// how many points are missing. When all five are reached, it shows the all-stars text and sets
    /// the level's stars to 5. Example: 7000 points with thresholds 5000 and 10000 takes the second
    /// branch and shows 3000 with a group separator, such as 3,000 in an English culture.
    /// </summary>
    public void SetPointsToNextStars()
    {
        for (int i = 0; i < worlds[GeneralSettings.currentWorld].levels.Count; i++)
        {
            if (GeneralSettings.points[GeneralSettings.currentWorld * 10 + i] < GeneralSettings.pointsForFirstStarInLevel[GeneralSettings.currentWorld * 10 + i])
            {
                worlds[GeneralSettings.currentWorld].pointsToNextStar[i].TextOnEnable = LanguageManager.pointsToNextStar + (GeneralSettings.pointsForFirstStarInLevel[GeneralSettings.currentWorld * 10 + i] - GeneralSettings.points[GeneralSettings.currentWorld * 10 + i]).ToString("##,#");
            }
            else if (GeneralSettings.points[GeneralSettings.currentWorld * 10 + i] < GeneralSettings.pointsForSecondStarInLevel[GeneralSettings.currentWorld * 10 + i])
            {
                worlds[GeneralSettings.currentWorld].pointsToNextStar[i].TextOnEnable = LanguageManager.pointsToNextStar + (GeneralSettings.pointsForSecondStarInLevel[GeneralSettings.currentWorld * 10 + i] - GeneralSettings.points[GeneralSettings.currentWorld * 10 + i]).ToString("##,#");
            }
            else if (GeneralSettings.points[GeneralSettings.currentWorld * 10 + i] < GeneralSettings.pointsForThirdStarInLevel[GeneralSettings.currentWorld * 10 + i])
            {
                worlds[GeneralSettings.currentWorld].pointsToNextStar[i].TextOnEnable = LanguageManager.pointsToNextStar + (GeneralSettings.pointsForThirdStarInLevel[GeneralSettings.currentWorld * 10 + i] - GeneralSettings.points[GeneralSettings.currentWorld * 10 + i]).ToString("##,#");
            }
            else if (GeneralSettings.points[GeneralSettings.currentWorld * 10 + i] < GeneralSettings.pointsForFourthStarInLevel[GeneralSettings.currentWorld * 10 + i])
            {
                worlds[GeneralSettings.currentWorld].pointsToNextStar[i].TextOnEnable = LanguageManager.pointsToNextStar + (GeneralSettings.pointsForFourthStarInLevel[GeneralSettings.currentWorld * 10 + i] - GeneralSettings.points[GeneralSettings.currentWorld * 10 + i]).ToString("##,#");
            }
            else if (GeneralSettings.points[GeneralSettings.currentWorld * 10 + i] < GeneralSettings.pointsForFifthStarInLevel[GeneralSettings.currentWorld * 10 + i])
            {
                worlds[GeneralSettings.currentWorld].pointsToNextStar[i].TextOnEnable = LanguageManager.pointsToNextStar + (GeneralSettings.pointsForFifthStarInLevel[GeneralSettings.currentWorld * 10 + i] - GeneralSettings.points[GeneralSettings.currentWorld * 10 + i]).ToString("##,#");
            }
            else
            {
                worlds[GeneralSettings.currentWorld].pointsToNextStar[i].TextOnEnable = LanguageManager.youWonAllStars;
                GeneralSettings.starsWonInLevel[GeneralSettings.currentWorld * 10 + i] = 5;
            }
        }
    }

    /// <summary>
    /// Repeats UnlockNextLevel's hint rules for slots still locked, without unlocking anything, so
    /// a language change can redo the texts. A locked slot whose predecessor has 3 or more stars
    /// shows the plain hint.
    /// </summary>
    public void SetUnlockNextLevelText()
    {
        for (int i = 1; i < worlds[GeneralSettings.currentWorld].levels.Count; i++)
        {
            if (GeneralSettings.starsWonInLevel[GeneralSettings.currentWorld * 10 + (i - 1)] == 0 && Variables.isLevelUnlocked[GeneralSettings.currentWorld * 10 + i] == 0)
            {
                worlds[GeneralSettings.currentWorld].unlockNextLevel[i - 1].TextOnEnable = LanguageManager.unlockNextLevel;
            }
            else if (GeneralSettings.starsWonInLevel[GeneralSettings.currentWorld * 10 + (i - 1)] == 1 && Variables.isLevelUnlocked[GeneralSettings.currentWorld * 10 + i] == 0)
            {
                worlds[GeneralSettings.currentWorld].unlockNextLevel[i - 1].TextOnEnable = LanguageManager.unlockNextLevel.Replace('3', '2');
            }
            else if (GeneralSettings.starsWonInLevel[GeneralSettings.currentWorld * 10 + (i - 1)] == 2 && Variables.isLevelUnlocked[GeneralSettings.currentWorld * 10 + i] == 0)
            {
                worlds[GeneralSettings.currentWorld].unlockNextLevel[i - 1].TextOnEnable = LanguageManager.unlockNextLevelSingular;
            }
            else if (GeneralSettings.starsWonInLevel[GeneralSettings.currentWorld * 10 + (i - 1)] >= 3 && Variables.isLevelUnlocked[GeneralSettings.currentWorld * 10 + i] == 0)
            {
                worlds[GeneralSettings.currentWorld].unlockNextLevel[i - 1].TextOnEnable = LanguageManager.unlockNextLevel;
            }
        }
        for (int i = worlds[GeneralSettings.currentWorld].levels.Count - 1; i > GeneralSettings.numberOfUnlockedLevelsInWorld[GeneralSettings.currentWorld]; i--)
        {
            worlds[GeneralSettings.currentWorld].unlockNextLevel[i - 1].TextOnEnable = LanguageManager.locked;
        }
    }

    public void ShowCharboost()
    {
        BannerAndInterstital.Instance.ShowInterstitial();
    }

    /// <summary>
    /// While the logo is visible and no start promotion is shown, counts secondsToParse down. Once
    /// the countdown is used up, DisableLoading is called on every such frame until the promotion
    /// shows or the logo closes.
    /// </summary>
    void Update()
    {
		if (secondsToParse > 0 && isCrossShown == false && menus.logo.activeInHierarchy == true)
        {
            secondsToParse -= Time.deltaTime;
        }
		else if (secondsToParse <= 0 && isCrossShown == false && menus.logo.activeInHierarchy == true)
        {
			startCrossPromo.crossPromoAnimator.GetComponent<CrossPromotionAnimEvent>().DisableLoading();
        }

        if (previousCoins != GeneralSettings.coins)
        {
            coins.text = GeneralSettings.coins.ToString();
            previousCoins = GeneralSettings.coins;
        }

        // On Android the back button arrives as KeyCode.Escape, so this line is the back handler.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            QuitGame();
        }

    }

    /// <summary>
    /// Back navigation is ignored while the character menu is open. Otherwise it steps back by one
    /// menu, depending on which menu is active, tested in this order. On the worlds or promotion
    /// menu it opens quit character phase 4, unless the end-game suggestions are still up, in which
    /// case it closes them first.
    /// </summary>
    private void QuitGame()
    {
        if (menus.character.activeInHierarchy) return;

        if (menus.world.activeInHierarchy || menus.crosPromo.activeInHierarchy)
        {
            // sugestOtherGames true with endGameSuggestGamesShowed false means the end-game list
            // is up, so back closes it through CrossPromoMenuBackButton.
            if (Variables.sugestOtherGames == false || endGameSuggestGamesShowed)
            {
                // The promotion list is shown behind the quit character only when the bundle
                // exists and crossPromoQuitMenuActive is false.
                if (AssetsController.Instance.getAssetBundle() != null && GeneralSettings.crossPromoQuitMenuActive == false)
                {
                    menuManagerScript.ShowMenu(menus.crosPromo);
                }
                menus.character.GetComponent<CharacterMenu>().CharacterMenuPhases = CharacterMenuPhases.SHOW_4;
                menuManagerScript.ShowMenuWithoutClosePreviousMenu(menus.character);
                menuManagerScript.DisableObject(menus.settingsSub);
            }
            else CrossPromoMenuBackButton();
        }
        else if (worlds[GeneralSettings.currentWorld].levelMenu.activeInHierarchy && !menus.rateUs.activeInHierarchy)
        {
            // When the rate prompt is open, the rate-us branch below handles back instead and
            // returns to the level list.
            menuManagerScript.ShowMenu(menus.world);
            settingsCoinsScript.RemoveBackButton(false);
        }
        else if (menus.rateUs.activeInHierarchy)
        {
            menuManagerScript.ShowMenu(worlds[GeneralSettings.currentWorld].levelMenu);
            menuManagerScript.EnableObject(menus.settingsSub);
        }
        else if (menus.language.activeInHierarchy)
        {
            menuManagerScript.ShowMenu(menus.settings);
        }
        else if (menus.settings.activeInHierarchy)
        {
            // Settings returns to wherever SettingsFromWorldsOrLevels recorded.
            if (Variables.settingsWorlds)
            {
                menuManagerScript.ShowMenu(menus.world);
                menuManagerScript.EnableObject(menus.settingsSub);
                settingsCoinsScript.RemoveBackButton(false);
            }
            else if (Variables.settingsLevels)
            {
                ShowMainMenu();
                settingsCoinsScript.AddBackButton();
            }
        }
        else if (menus.videoForCoins.activeInHierarchy)
        {
            // Back on the video offer counts as declining: no video plays, the menu returns, and a
            // negative event is sent.
            ShowVideo(false);
        }
        else if (menus.inApp.activeInHierarchy)
        {
            menus.inApp.GetComponent<SetInAppPricesToButtons>().InAppBackButtonAction();
        }
        else if (menus.feedback.activeInHierarchy)
        {
            menuManagerScript.ShowMenu(menus.settings);
        }
    }

    /// <summary>
    /// 0 quits the application; any other value only plays the click sound.
    /// </summary>
    public void QuitGameButton(int yesNo)
    {
        if (yesNo == 0) Application.Quit();
        SoundManager.Instance.SoundClickPlay();
    }

    /// <summary>
    /// From the second app start, an interstitial shows on start. With isTutorial 0 the Loading
    /// scene loads. Otherwise the worlds menu opens, the logo and promotion close animations start,
    /// and the logo object is disabled 0.45 s later.
    /// </summary>
    public void LogoHolderStartBtn()
    {
		if (GeneralSettings.numberOfAppStarts >= 2)
        {
			BannerAndInterstital.Instance.ShowAdMobStartInterstitial();
        }

        if (GeneralSettings.isTutorial == 0)
        {
            SceneManager.LoadScene("Loading");
        }
        else
        {
            menuManagerScript.ShowMenu(menus.world);
            menuManagerScript.EnableObject(menus.settingsSub);
            logoEvent.CloseLogoMenu();
			crossEvent.CloseCrossMenu ();
            StartCoroutine(DisableLogoHolder(menus.logo, 0.45f));
        }

        SoundManager.Instance.SoundClickPlay();
    }

    private IEnumerator DisableLogoHolder(GameObject logo, float delay)
    {
        yield return new WaitForSeconds(delay);
        menuManagerScript.DisableObject(logo);
    }

    /// <summary>
    /// Activates only the current world's level menu, disables every other world's level menu, then
    /// shows the settings bar.
    /// </summary>
    public void ShowMainMenu()
    {
        for (int i = 0; i < GeneralSettings.numberOfWorlds; i++)
        {
            if (i == GeneralSettings.currentWorld)
            {
                menuManagerScript.ShowMenu(worlds[GeneralSettings.currentWorld].levelMenu);
            }
            else
            {
                menuManagerScript.DisableObject(worlds[i].levelMenu);
            }
        }
        menuManagerScript.EnableObject(menus.settingsSub);
    }

    /// <summary>
    /// Records where settings was opened from, so QuitGame can return there.
    /// </summary>
    public void SettingsFromWorldsOrLevels()
    {
        if (menus.world.activeInHierarchy)
        {
            Variables.settingsWorlds = true;
            Variables.settingsLevels = false;
        }
        else if (worlds[GeneralSettings.currentWorld].levelMenu.activeInHierarchy)
        {
            Variables.settingsWorlds = false;
            Variables.settingsLevels = true;
        }

        menuManagerScript.ShowMenu(menus.settings);
        menuManagerScript.DisableObject(menus.settingsSub);
        SoundManager.Instance.SoundClickPlay();
    }

    /// <summary>
    /// Saves the chosen world, starts CoroutineStart and then shows the level menu. The coroutine's
    /// first step runs during StartCoroutine and finds the menu still inactive. The unlock work
    /// therefore continues on a later frame, once ShowMainMenu has activated the menu.
    /// </summary>
    public void LoadWorld(int currentWorld)
    {
        SoundManager.Instance.SoundClickPlay();
        menus.settingsSub.GetComponent<SettingsCoinsSubMenu>().AddBackButton();
        GeneralSettings.currentWorld = currentWorld;
        PlayerPrefs.SetInt("world", GeneralSettings.currentWorld);
        PlayerPrefs.Save();
        StartCoroutine(CoroutineStart(worlds[GeneralSettings.currentWorld].levelMenu));
        ShowMainMenu();
    }

    /// <summary>
    /// Records the origin like the other menu openers, but checks every world's level menu through
    /// CheckActiveLevelMenues. It then opens the in-app store and clears isInAppBought.
    /// </summary>
    public void VideoForCoinsBtn()
    {
        if (menus.world.activeInHierarchy)
        {
            Variables.settingsWorlds = true;
            Variables.settingsLevels = false;
        }
        else if (CheckActiveLevelMenues())
        {
            Variables.settingsWorlds = false;
            Variables.settingsLevels = true;
        }

        menuManagerScript.ShowMenu(menus.inApp);
        GeneralSettings.isInAppBought = false;
        SoundManager.Instance.SoundClickPlay();
    }

    /// <summary>
    /// True when any world's level menu is active in the hierarchy.
    /// </summary>
    private bool CheckActiveLevelMenues()
    {
        bool withinLevelMenu = false;

        for (int i = 0; i < GeneralSettings.numberOfWorlds; i++)
        {
            if (worlds[i].levelMenu.activeInHierarchy)
            {
                withinLevelMenu = true;
            }
        }
        return withinLevelMenu;
    }

    /// <summary>
    /// Plays a video ad only when show is true, then returns to the recorded origin and reports the
    /// answer to the Android activity. If neither flag is set, only the sound and the event happen.
    /// </summary>
    public void ShowVideo(bool show)
    {
        if (show) BannerAndInterstital.Instance.ShowVideo();
        if (Variables.settingsWorlds)
        {
            menuManagerScript.ShowMenu(menus.world);
            menuManagerScript.EnableObject(menus.settingsSub);
            settingsCoinsScript.RemoveBackButton(false);
        }
        else if (Variables.settingsLevels)
        {
            ShowMainMenu();
            settingsCoinsScript.AddBackButton();
        }
        SoundManager.Instance.SoundClickPlay();
        SendVideoEvent(show);
    }

    /// <summary>
    /// Any exception from the native call is caught and logged, so the menu flow continues.
    /// </summary>
    public void SendVideoEvent(bool ifYes)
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

    /// <summary>
    /// Stops a clock sound that is already playing before starting it again, so each click restarts
    /// it.
    /// </summary>
    public void ClickOnClockInMenuSound()
    {
        if (SoundManager.Instance.soundClickOnClockInMenu.isPlaying)
        {
            SoundManager.Instance.soundClickOnClockInMenu.Stop();            
            SoundManager.Instance.SoundClickOnClockInMenu();
        }
        else
        {
            SoundManager.Instance.SoundClickOnClockInMenu();
        }
    }

    /// <summary>
    /// Records the origin, then opens the Wi-Fi prompt and hides the settings bar.
    /// </summary>
    public void ClickOnTurnWiFiOnIcon()
    {
        if (menus.world.activeInHierarchy)
        {
            Variables.settingsWorlds = true;
            Variables.settingsLevels = false;
        }
        else if (worlds[GeneralSettings.currentWorld].levelMenu.activeInHierarchy)
        {
            Variables.settingsWorlds = false;
            Variables.settingsLevels = true;
        }

        menuManagerScript.ShowMenu(menus.turnWiFiOn);
        menuManagerScript.DisableObject(menus.settingsSub);
        SoundManager.Instance.SoundClickPlay();
    }

    /// <summary>
    /// Returns to the recorded origin; from the level list, ShowMainMenu also re-enables the
    /// settings bar.
    /// </summary>
    public void CloseWiFiMenu()
    {
        SoundManager.Instance.SoundClickPlay();
        if (Variables.settingsWorlds)
        {
            menuManagerScript.ShowMenu(menus.world);
            menuManagerScript.EnableObject(menus.settingsSub);
        }
        else if (Variables.settingsLevels)
        {
            ShowMainMenu();
        }

    }

    /// <summary>
    /// Closes the prompt first, so the menu returns even when the native call fails; exceptions
    /// from that call are ignored.
    /// </summary>
    public void TurnWiFiOnMenuButton()
    {
        CloseWiFiMenu();
        try
        {
            AndroidNativeFunctions.currentActivity.Call("TurnOnWiFi");
        }
        catch { };
    }

    /// <summary>
    /// Waits up to 4 s for both the versions file and a successful ping, then loads the promotion
    /// bundle and JSON. When reachable it requests both from AssetsController. Otherwise it uses
    /// the cached copies when CheckIfCrosspromoCashed reports them, and with neither it turns off
    /// the loading indicator and marks the internet off. Every AssetsController request is followed
    /// by waiting until GetCheckingDone is true.
    /// </summary>
    private IEnumerator CheckInternetConnection()
    {
        NetworkInformations.Instance.SetObserver(this);

        string asset = string.Empty;

        // Example: at 60 frames a second, the loop gives up after about 240 frames if the file or
        // the ping is still missing. pingDone then decides the branch either way.
        float secondsToWait = 4f;
        while (GeneralSettings.versionsFileDownloaded == false || pingDone == false)
        {
            if (secondsToWait > 0)
            {
                secondsToWait -= Time.deltaTime;
                yield return null;
            }
            else
            if (secondsToWait <= 0) break;
        }
        
		if (pingDone)
        {
			// Waits for any check already running before starting a new one, since all the checks
			// share GetCheckingDone.
			while (AssetsController.Instance.GetComponent<AssetsController>().GetCheckingDone() == false)
            {
                yield return null;
            }
			// true requests the asset bundle, which is read only after the check reports done.
			StartCoroutine(AssetsController.Instance.GetComponent<AssetsController>().CheckAsset(true, TypeOfFilesForDownload.CROSSPROMO_AB, 0));
			while (AssetsController.Instance.GetComponent<AssetsController>().GetCheckingDone() == false)
            {
                yield return null;
            }
			bundle = AssetsController.Instance.GetComponent<AssetsController>().getAssetBundle();
			StartCoroutine(AssetsController.Instance.GetComponent<AssetsController>().CheckAsset(false, TypeOfFilesForDownload.CROSS_PROMO_FILE, 0));

			while (AssetsController.Instance.GetComponent<AssetsController>().GetCheckingDone() == false)
            {
                yield return null;
            }
			asset = AssetsController.Instance.GetComponent<AssetsController>().GetJSONFileAsString(TypeOfFilesForDownload.CROSS_PROMO_FILE);
            // A result of "false" resets the stored version to "0" and requests the file once
            // more. If the result is still "false", the promotion is not set up.
            if (asset == "false")
            {
                PlayerPrefs.SetString("CurrentCrossPromoJSONVersion", "0");
                PlayerPrefs.Save();
                StartCoroutine(AssetsController.Instance.GetComponent<AssetsController>().CheckAsset(false, TypeOfFilesForDownload.CROSS_PROMO_FILE, 0));

                while (AssetsController.Instance.GetComponent<AssetsController>().GetCheckingDone() == false)
                {
                    yield return null;
                }
				asset = AssetsController.Instance.GetComponent<AssetsController>().GetJSONFileAsString(TypeOfFilesForDownload.CROSS_PROMO_FILE);
            }
            if (asset != "false")
            {
                SetUpCrossPromotion(asset);
            }
			// isInternetOn is set true in this branch even when the promotion setup was skipped.
			Variables.isInternetOn = true;
        }
		else if (AssetsController.Instance.GetComponent<AssetsController>().CheckIfCrosspromoCashed())
        {
            while (AssetsController.Instance.GetComponent<AssetsController>().GetCheckingDone() == false)
            {
                yield return null;
            }

			// Cached path: reuses the bundle and reads the JSON without requesting it first. It
			// falls back to one request when that read returns "false".
			StartCoroutine(AssetsController.Instance.GetComponent<AssetsController>().CheckAsset(true, TypeOfFilesForDownload.CROSSPROMO_AB, 0));
			while (AssetsController.Instance.GetComponent<AssetsController>().GetCheckingDone() == false)
            {
                yield return null;
            }
			bundle = AssetsController.Instance.GetComponent<AssetsController>().getAssetBundle();

			asset = AssetsController.Instance.GetComponent<AssetsController>().GetJSONFileAsString(TypeOfFilesForDownload.CROSS_PROMO_FILE);

            if (asset == "false")
            {
                PlayerPrefs.SetString("CurrentCrossPromoJSONVersion", "0");
                PlayerPrefs.Save();
                StartCoroutine(AssetsController.Instance.GetComponent<AssetsController>().CheckAsset(false, TypeOfFilesForDownload.CROSS_PROMO_FILE, 0));

                while (AssetsController.Instance.GetComponent<AssetsController>().GetCheckingDone() == false)
                {
                    yield return null;
                }
				asset = AssetsController.Instance.GetComponent<AssetsController>().GetJSONFileAsString(TypeOfFilesForDownload.CROSS_PROMO_FILE);
            }
            if (asset != "false")
            {
                SetUpCrossPromotion(asset);
            }
        }
        else
        {
			// Neither network nor cache: the loading indicator is turned off at once instead of
			// waiting for Update's countdown.
			startCrossPromo.crossPromoAnimator.GetComponent<CrossPromotionAnimEvent>().DisableLoading();
			Variables.isInternetOn = false;
        }
    }

    /// <summary>
    /// Splits the games into popular and other, and shows one game in the start promotion. It
    /// orders popular games first and shuffled others after, then picks up to 11 not installed on
    /// the device. Picks are reused through GeneralSettings.chosenCrossPromoGames, and the exit
    /// slots are filled from them. Without a bundle, the start promotion objects are hidden but its
    /// animation still plays.
    /// </summary>
    private void SetUpCrossPromotion(string asset)
    {
        games = JSON.Parse(asset);

        int chosen = 0;
        for (int i = 0, j = games[gameString].Count; i < j; i++)
        {
            // Entries whose id HelperClass.ContainsExtension matches against "1" count as popular;
            // all others go to otherGames.
            if (HelperClass.ContainsExtension(games[gameString][i][idString].ToString(), "1"))
            {
                popularGames.Add(i);
            }
            else
            {
                otherGames.Add(i);
            }
        }

        if (bundle && !string.IsNullOrEmpty(asset))
        {
            string gameIconLink = string.Empty;
            string gameIcon = string.Empty;
            // The start promotion shows entry 1 unless entry 1 is this app's own package, in which
            // case it shows entry 0. At least two entries are needed.
            if (AndroidNativeFunctions.GetAppInfo().packageName.Equals((string)games[gameString][1][packageNameString]))
            {
                chosen = 0;
            }
            else
            {
                chosen = 1;
            }
            startCrossPromoChosenGame = (string)games[gameString][chosen][packageNameString];
            // Titles are looked up by the language code with underscores removed.
            startCrossPromo.crossPromoGameName.Set((string)games[gameString][chosen][gameTitleString][LanguageManager.choosenLanguage.Replace("_", string.Empty)]);
            gameIconLink = (string)games[gameString][chosen][gameIconLinkString];
            // The texture name is the icon link's file name without .png; for example,
            // icons/abc.png gives abc.
            gameIcon = Path.GetFileName(gameIconLink).Replace(".png", string.Empty);
            startCrossPromo.crossPromoGameImage.texture = bundle.LoadAsset(gameIcon, typeof(Texture2D)) as Texture2D;

            startCrossPromo.crossPromoAnimator.Play(crossPromoStateHash, -1, 0);
            // isCrossShown stops Update's countdown, and the shared Variables flag is set at the
            // same time.
            isCrossShown = Variables.isCrossPromoVisible = true;
        }

        // Example: 5 games with popular [0, 3] give sortedGames [0, 3] followed by 1, 2 and 4 in
        // shuffled order. Popular plus other equals the game count, so each entry is added once,
        // and the two inner branches add the same element.
        Randomness.ShuffleListOfInts(otherGames);
        int numberOfPopularGames = popularGames.Count;
        int numberOfOtherGames = otherGames.Count;

        for (int i = 0, j = games[gameString].Count; i < j; i++)
        {
            if (i < numberOfPopularGames)
            {
                sortedGames.Add(popularGames[i]);
            }
            else
            {
                if (i <= (numberOfPopularGames + numberOfOtherGames) - 1)
                {
                    if (numberOfPopularGames != 0)
                    {
                        sortedGames.Add(otherGames[i - numberOfPopularGames]);
                    }

                    else
                    {
                        sortedGames.Add(otherGames[i]);
                    }
                }
            }
        }

        for (int i = 0, j = sortedGames.Count; i < j; i++)
        {
            // Installed apps are skipped. An entry is added while chosenGames holds 10 or fewer
            // items, so up to 11 are picked.
            if (AndroidNativeFunctions.isInstalledApp((string)games[gameString][sortedGames[i]][packageNameString]) == false && chosenGames.Count <= 10)
            {
                chosenGames.Add(sortedGames[i]);
            }
        }

        // When earlier picks exist, they overwrite the new ones slot by slot up to the shorter
        // length, and new picks beyond that length stay. Otherwise the new picks are stored.
        if (GeneralSettings.chosenCrossPromoGames != null)
        {
            for (int i = 0, j = Mathf.Min(chosenGames.Count, GeneralSettings.chosenCrossPromoGames.Length); i < j; i++)
            {
                chosenGames[i] = GeneralSettings.chosenCrossPromoGames[i];
            }
        }
        else
        {
            GeneralSettings.chosenCrossPromoGames = new int[chosenGames.Count];
            for (int i = 0, j = GeneralSettings.chosenCrossPromoGames.Length; i < j; i++)
            {
                GeneralSettings.chosenCrossPromoGames[i] = chosenGames[i];
            }
        }

        if (bundle && !string.IsNullOrEmpty(asset))
        {
            // Fills as many exit slots as there are both images and picks. chosenGamesLinkString
            // is built in the same order, so slot i and OpenLink(i) refer to the same game.
            for (int i = 0, j = Mathf.Min(exitCrossPromo.crossPromoGameImages.Length, chosenGames.Count); i < j; i++)
            {
                string newGameIconLink = (string)games[gameString][chosenGames[i]][gameIconLinkString];
                string newGameIcon = Path.GetFileName(newGameIconLink).Replace(".png", string.Empty);
                exitCrossPromo.crossPromoGameImages[i].texture = bundle.LoadAsset(newGameIcon, typeof(Texture2D)) as Texture2D;
                exitCrossPromo.crossPromoGameNames[i].Set((string)games[gameString][chosenGames[i]][gameTitleString][LanguageManager.choosenLanguage.Replace("_", string.Empty)]);
                // The name is also kept in LanguageManager, so SetLanguageInMenu can reapply it.
                LanguageManager.Instance.chosenGamesNames[i] = (string)games[gameString][chosenGames[i]][gameTitleString][LanguageManager.choosenLanguage.Replace("_", string.Empty)];
                chosenGamesLinkString.Add((string)games[gameString][chosenGames[i]][packageNameString]);
            }
        }
        else
        {
			// Without the bundle or the JSON, the start promotion objects are hidden. The animator
			// still plays and isCrossShown is set, so Update stops its countdown.
			for (int i = 0; i < startCrossPromo.crossPromoObjects.Length; i++)
            {
				if (startCrossPromo.crossPromoObjects[i].activeSelf) {
					startCrossPromo.crossPromoObjects[i].SetActive(false);
				}
				
            }

			startCrossPromo.crossPromoAnimator.Play(crossPromoStateHash, -1, 0);
            isCrossShown = true;
        }
    }

    /// <summary>
    /// Opens the store page for the package in exit slot i, with a referrer naming this game and
    /// the exit campaign, after clearing showSplash. i must be below the number of filled slots.
    /// </summary>
    public void OpenLink(int i)
    {
        GeneralSettings.showSplash = false;
        Application.OpenURL("market://details?id=" + chosenGamesLinkString[i] + "&referrer=utm_source%3D" + GeneralSettings.GameName + "%26utm_campaign%3DExitCP");
    }

    /// <summary>
    /// Same as OpenLink, but for the start promotion's game and campaign.
    /// </summary>
    public void StartCrossPromoOpenLink()
    {
        GeneralSettings.showSplash = false;
        Application.OpenURL("market://details?id=" + startCrossPromoChosenGame + "&referrer=utm_source%3D" + GeneralSettings.GameName + "%26utm_campaign%3DStartCP");
    }

    /// <summary>
    /// Opens the external ad choices page after clearing showSplash.
    /// </summary>
    public void FacebookAdChoucesButton()
    {
        GeneralSettings.showSplash = false;
        Application.OpenURL("https://m.facebook.com/ads/ad_choices");
    }

    /// <summary>
    /// Closing the end-game list sets endGameSuggestGamesShowed, so later back presses on the
    /// worlds menu go to the quit prompt. It also returns to the level list.
    /// </summary>
    public void CrossPromoMenuBackButton()
    {
        SoundManager.Instance.SoundClickPlay();
        crossPromoBackButton.SetActive(false);
        endGameSuggestGamesShowed = true;
        menuManagerScript.ShowMenu(worlds[GeneralSettings.currentWorld].levelMenu);
        menuManagerScript.DisableObject(menus.crosPromo);
        menuManagerScript.EnableObject(menus.settingsSub);
    }
}
}
