/*
 * Holds the game's shared static state and fills it in Awake, either from saved PlayerPrefs
 * progress or, when isDebugMode is ticked, with everything unlocked. Other scripts read and write
 * these statics across scenes, and the unlock arrays stay null until this Awake has run. In the
 * build branch, any missing level key is created and saved so later launches find it. The debug
 * branch writes only the coin count to PlayerPrefs and sets everything else in memory. Both
 * branches end by resetting the same menu, pause and zoom flags.
 */
using UnityEngine;

public class Variables : MonoBehaviour {

	public static readonly string tutorialSceneString = "Tutotial";
	public static readonly string menuSceneString = "Menu";
	public static readonly string loadingSceneString = "Loading";

	public static bool testLocalLevelsStatic;
	public static bool testLanguagesStatic;
	/// <summary>
	/// Per-level unlock flags indexed from 0, holding 1 for unlocked and 0 for locked; the matching
	/// PlayerPrefs keys use the 1-based level number.
	/// </summary>
	public static int[] isLevelUnlocked;
	/// <summary>
	/// Per-world unlock flags indexed from 0, holding 1 for unlocked and 0 for locked.
	/// </summary>
	public static int[] isWorldUnlocked;
	public static bool worldsOn;
	public static bool mainMenuOn;
	public static bool settingsOn;
	public static bool startGame;
	public static bool starsInfoInHighScoreOn;
	public static bool pauseOn;
	public static bool penaltyPauseOn;


	public static bool settingsWorlds;
	public static bool settingsLevels;
	public static bool successLogInMenuFromSettings;
	public static bool firstRun;
	public static bool isLevelImageLoaded;
	public static bool isZooming;
	public static bool isMovingZoomedImage;
	public static bool isZoomedIn;
	public static bool isLoadingFromGame;
	public static bool isTablet;
	public static bool isInternetOn;


	public static bool isCrossPromoVisible;
	/// <summary>
	/// One entry per world, filled in Awake from PlayerPrefs keys numbered from 1, with 0 when no
	/// key is saved.
	/// </summary>
	public static int[] isCharacterMenuShown1x;
	public static int[] isCharacterMenuShown2x;
	public static int[] isCharacterMenuShown3x;

	public static bool startHorizontalScroll;

	public static bool sugestOtherGames;

	/// <summary>
	/// Loaded from PlayerPrefs in Awake, with 0 when no key has been saved yet.
	/// </summary>
	public static int isFBShare;
	public static int isFBPageLiked;
	public static int isTwitterPageLiked;
	public static int isInstagramPageLiked;

	/// <summary>
	/// Inspector switch that picks which branch Awake takes.
	/// </summary>
	public bool isDebugMode;
	public bool testLanguages;

	[Header("Dodati Level u Build Settings Pre Cekiranja")]
	public bool testLocalLevels;


	void Awake(){

		//SOCIALNE MREZE LAJKOVANJE
		isFBShare = PlayerPrefs.GetInt ("isFBShare", 0);
		isFBPageLiked = PlayerPrefs.GetInt("isFBPageLiked", 0);
		isTwitterPageLiked = PlayerPrefs.GetInt ("isTwitterPageLiked", 0);
		isInstagramPageLiked = PlayerPrefs.GetInt ("isInstagramPageLiked", 0);
		//SAMO ZA DEBUGING

		//LEVELS
		testLocalLevelsStatic = testLocalLevels;
		//STRINGS
		testLanguagesStatic = testLanguages;

		if(!isDebugMode){ //BUILD
			isLoadingFromGame = false;
			isLevelUnlocked = new int[GeneralSettings.numberOfLevels]; 
			for(int i = 0; i < GeneralSettings.numberOfLevels; i++){
				// A saved value always wins; only a level without a key gets the default below.
				if(PlayerPrefs.HasKey(GeneralSettings.unlockedLevelString + (i + 1))){
					isLevelUnlocked[i] = PlayerPrefs.GetInt(GeneralSettings.unlockedLevelString + (i + 1));
				}else{
					// The first level of every block of ten starts unlocked. For example, i = 0 is
					// level 1 and i = 10 is level 11, so both get 1, while i = 5 (level 6) gets 0.
					if((i) % 10 == 0){
						isLevelUnlocked[i] = 1;
					}else{
						isLevelUnlocked[i] = 0;
					}
					// Writing the default back means the next launch takes the HasKey branch for
					// this level.
					PlayerPrefs.SetInt(GeneralSettings.unlockedLevelString + (i + 1), isLevelUnlocked[i]);
				}
			}
			
			
			isWorldUnlocked = new int[GeneralSettings.numberOfWorlds];
			for(int i = 0; i < GeneralSettings.numberOfWorlds; i++){
				// World 1 defaults to unlocked and the others to locked. Unlike levels, no default
				// is written back, so GetInt supplies it again on every launch until something
				// saves the key.
				if(i == 0){
					isWorldUnlocked[i] = PlayerPrefs.GetInt("world" + (i+1) + "Unlocked", 1);
				}else{
					isWorldUnlocked[i] = PlayerPrefs.GetInt("world" + (i+1) + "Unlocked", 0);
				}
			}


			isCharacterMenuShown1x = new int[GeneralSettings.numberOfWorlds];
			for(int i = 0; i < GeneralSettings.numberOfWorlds-1; i++){
				isCharacterMenuShown1x[i] = PlayerPrefs.GetInt(GeneralSettings.isCharacterMenuShown1xString + (i+1), 0);
			}
			isCharacterMenuShown2x = new int[GeneralSettings.numberOfWorlds];
			for(int i = 0; i < GeneralSettings.numberOfWorlds - 1; i++){
				isCharacterMenuShown2x[i] = PlayerPrefs.GetInt(GeneralSettings.isCharacterMenuShown2xString + (i+1), 0);
			}
			isCharacterMenuShown3x = new int[GeneralSettings.numberOfWorlds];
			for(int i = 0; i < GeneralSettings.numberOfWorlds - 1; i++){
				isCharacterMenuShown3x[i] = PlayerPrefs.GetInt(GeneralSettings.isCharacterMenuShown3xString + (i+1), 0);
			}

			// Persists all the level defaults created above in one call.
			PlayerPrefs.Save();

			// The chained assignment sets all seven flags to false.
			pauseOn = starsInfoInHighScoreOn = startGame = settingsOn = mainMenuOn = worldsOn = penaltyPauseOn = false;

			isCrossPromoVisible = false;
			isInternetOn = false;
			isZoomedIn = false;
			isMovingZoomedImage = false;
			isZooming = false;
			isLevelImageLoaded = false;
			settingsLevels = false;
			settingsWorlds = false;
			// Set to true on every Awake, in both branches.
			firstRun = true;
			isTablet = false;

		}else{//DEBUG

			// The debug aids are added as components on this same GameObject.
			gameObject.AddComponent<HUDFPS>(); //HUD za fps prikaz
			gameObject.AddComponent<MyLog>(); //Prikaz konzole na telefonu

			isLevelUnlocked = new int[GeneralSettings.numberOfLevels];
			for(int i = 0; i < GeneralSettings.numberOfLevels; i++){
				isLevelUnlocked[i] = 1;
			}
			
			isWorldUnlocked = new int[GeneralSettings.numberOfWorlds];
			for(int i = 0; i < GeneralSettings.numberOfWorlds; i++){
				isWorldUnlocked[i] = 1;
			}
			

			isCharacterMenuShown1x = new int[GeneralSettings.numberOfWorlds];
			for(int i = 0; i < GeneralSettings.numberOfWorlds-1; i++){
				isCharacterMenuShown1x[i] = 1;
			}
			isCharacterMenuShown2x = new int[GeneralSettings.numberOfWorlds];
			for(int i = 0; i < GeneralSettings.numberOfWorlds - 1; i++){
				isCharacterMenuShown2x[i] = 1;
			}
			isCharacterMenuShown3x = new int[GeneralSettings.numberOfWorlds];
			for(int i = 0; i < GeneralSettings.numberOfWorlds - 1; i++){
				isCharacterMenuShown3x[i] = 1;
			}
			
			// Overwrites the saved coin balance with 10000 on every debug launch, replacing
			// whatever was stored under that key.
			PlayerPrefs.SetInt(GeneralSettings.coinsString, 10000);
			PlayerPrefs.Save();

			// Marks every level as fully scored: points equal the fifth-star threshold, five stars
			// are won and the star fill is full.
			for(int i = 0; i < GeneralSettings.numberOfLevels; i++){
				GeneralSettings.points[i] = GeneralSettings.pointsForFifthStarInLevel[i];
				GeneralSettings.starsWonInLevel[i] = 5;
				GeneralSettings.fillAmountForStarsByLevel[i] = 1.0f;
			}
			

			
			// Gives every world but the last an unlocked-level count of 10; the last gets the
			// remainder of the level count, or 10 when there is none.
			for(int i = 0; i < GeneralSettings.numberOfWorlds; i++){
				
				if(i < GeneralSettings.numberOfWorlds - 1){
					GeneralSettings.numberOfUnlockedLevelsInWorld[i] = 10;
				}else{
					if(GeneralSettings.numberOfLevels % 10 != 0){
						GeneralSettings.numberOfUnlockedLevelsInWorld[i] = GeneralSettings.numberOfLevels % 10;
					}else{
						GeneralSettings.numberOfUnlockedLevelsInWorld[i] = 10;
					}
				}
			}
			
			pauseOn = starsInfoInHighScoreOn = startGame = settingsOn = mainMenuOn = worldsOn = penaltyPauseOn = false;
			isCrossPromoVisible = false;
			isInternetOn = false;
			isZoomedIn = false;
			isMovingZoomedImage = false;
			isZooming = false;
			isLevelImageLoaded = false;
			settingsLevels = false;
			settingsWorlds = false;
			firstRun = true;
			isTablet = false;
			
		}
	}
}
