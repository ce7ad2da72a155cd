/*
 * Keeps the game's shared state in static fields. At startup it loads that state from PlayerPrefs
 * and writes a default back for any per-level key that is missing. Awake keeps only the first
 * instance across scene loads; that instance runs InitializeVariables, which also starts
 * DownloadVersionsFile to fetch the remote version characters. Every instance then loads the Menu
 * scene. Other code reads the static arrays and flags directly and can poll versionsFileDownloaded
 * to learn when the remote versions are settled. Pausing the app returns to scene 0 after a short
 * delay unless showSplash was cleared, and the debug helpers overwrite progress, coins or every
 * saved key.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class GeneralSettings : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; any later copy finds it non-null and destroys itself.
	/// </summary>
	public static GeneralSettings Instance;
	/// <summary>
	/// Base PlayerPrefs key names. InitializeVariables appends a 1-based number to the per-level
	/// and per-world keys, so array index 0 of starsWonInLevel is read from starsWonLevel1 and
	/// index 19 from starsWonLevel20.
	/// </summary>
	public static readonly string remindMeLaterString= "remindMeLater";
	public static readonly string rateUsOneShownString = "rateUsOneShown";
	public static readonly string rateUsTwoShownString = "rateUsTwoShown";
	public static readonly string rateUsThreeShownString= "rateUsThreeShown";
	public static readonly string levelString = "level";
	public static readonly string worldString = "world";
	public static readonly string numberOfUnlockedLevelInWorldString = "numberOfUnlockedLevelInWorld";
	public static readonly string isAdsRemovedString = "isAdsRemovedInt";
	public static readonly string coinsString = "coins";
	public static readonly string numberOfAppStartsString = "numberOfAppStarts";
	public static readonly string gameNumberString = "gameNumberInLevel";
	public static readonly string starsWonInLevelString = "starsWonLevel";
	public static readonly string pointsInLevelString = "pointsInLevel";
	public static readonly string highScoreInLevelString = "highScoreInLevel";
	public static readonly string fillAmountForStarsInLevelString = "fillAmountForStarsInLevel";
	public static readonly string starsInWorldString = "starsInWorld";
	public static readonly string isCharacterMenuShown1xString= "isCharacterMenuShown1x";
	public static readonly string isCharacterMenuShown2xString = "isCharacterMenuShown2x";
	public static readonly string isCharacterMenuShown3xString= "isCharacterMenuShown3x";
	public static readonly string isTutorialString= "isTutorial";
	public static readonly string currentScenesVersionString= "CurrentScenesVersion";
	public static readonly string currentJsonVersionString= "CurrentJsonVersion";
	public static readonly string currentCrossPromoVersionString= "CurrentCrossPromoVersion";
	public static readonly string currentCrossPromoJSONVersionString= "CurrentCrossPromoJSONVersion";
	public static readonly string showNotificationsString = "showNotificationsInt";

	public static readonly string unlockedLevelString = "unlockedLevel";
	public static readonly string consentStatusString = "consentStatus";
	public static readonly string europeanEconomicAreaString = "europeanEconomicArea";
	
	
	
	public static readonly string enPrivacyPolicy = "http://lanredor.example/en/privacy-policy/";
	public static readonly string dePrivacyPolicy = "http://lanredor.example/de/datenschutzerklarung/";
	public static readonly string esPrivacyPolicy = "http://lanredor.example/es/politica-de-privacidad/";
	public static readonly string ptPrivacyPolicy = "http://lanredor.example/pt/politica-de-privacidade/";
	public static readonly string ruPrivacyPolicy = "http://lanredor.example/ru/%D0%BF%D0%BE%D0%BB%D0%B8%D1%82%D0%B8%D0%BA%D0%B0-%D0%BA%D0%BE%D0%BD%D1%84%D0%B8%D0%B4%D0%B5%D0%BD%D1%86%D0%B8%D0%B0%D0%BB%D1%8C%D0%BD%D0%BE%D1%81%D1%82%D0%B8/";
	public static readonly string frPrivacyPolicy = "http://lanredor.example/fr/politique-de-confidentialite/";
	public static readonly string srPrivacyPolicy = "http://lanredor.example/rs/pravila-o-privatnosti/";
	public static string choosenLanguage;
	/// <summary>
	/// Lengths of the per-level and per-world arrays built in InitializeVariables. Changing them
	/// after that call leaves the existing arrays at their old size.
	/// </summary>
	public static int numberOfLevels=20;
	public static int numberOfWorlds=2;
	public static int currentWorld;
	public static int currentLevel;
	public static int pointsSum;
	public static int[] numberOfUnlockedLevelsInWorld;
	public static int[] gameNumberInLevel;
	public static int[] starsWonInLevel;
	public static int[] starsInWorld;
	public static int[] points;
	public static int[] highScoreInLevel;
	public static float[] fillAmountForStarsByLevel;
	public static int coins;
	public static int coinsForHint=50;
	public static int coinsAddedOnEndOfLevel=20;
	public static int[] pointsForFirstStarInLevel;
	public static int[] pointsForSecondStarInLevel;
	public static int[] pointsForThirdStarInLevel;
	public static int[] pointsForFourthStarInLevel;
	public static int[] pointsForFifthStarInLevel;
	public static List<string> keysToRepeat=new List<string>();
	public static List<string> keysToNotRepeat= new List<string>();
	public static int gamesInSession;
	public static int numberOfAppStarts;
	public static int isGameRated;
	public static int isTutorial;
	public static bool isTimeAttack=false;
	public static int consentStatus;
	public static int europeanEconomicArea;

	/// <summary>
	/// A value of '*' means the remote version is unknown, either because the download has not
	/// finished or because it failed.
	/// </summary>
	public static char crossPromoVersionFromNet='*';
	public static char crossPromoJSONVersionFromNet = '*';
	public static char jsonVersionFromNet = '*';
	public static char scenesVersionFromNet='*';
	/// <summary>
	/// Locally saved versions, each the first character of its PlayerPrefs string, with '0' when
	/// nothing is saved.
	/// </summary>
	public static char currentCrossPromoVersion;
	public static char currentCrossPromoJSONVersion;
	public static char currentjsonVersion;
	public static char currentscenesVersion;
	/// <summary>
	/// Becomes true once both version requests have finished, whether they succeeded or not.
	/// </summary>
	public static bool versionsFileDownloaded=false;
	public static bool privacy=true;
	/// <summary>
	/// Static initializers run in textual order, so Platform and CP must stay above the URLs built
	/// from them. Moved below, they would still be null during concatenation, and the paths would
	/// silently lose those segments.
	/// </summary>
	private  static readonly string Platform = "Android";
	private  static readonly string CP = "cp.unity3d";
	public static readonly string versionsDownloadLinkCrossPromo = "http://cdn.lanredor.example/Unity5_6/versionsCP";
	public static readonly string assetBundleCrossPromo = "http://cdn.lanredor.example/Unity5_6/"+CP;
	public static readonly string crossPromoJsonURL = "http://cdn.lanredor.example/cross_promotion_hidden_objects.json";	
	public static readonly string GameName = "MessyKitchen2"; 
	public static readonly string version="2.1.0";
	public static readonly string testURL="https://www.google.com/";
	/// <summary>
	/// Remote paths are built from GameName, Platform and version, so changing version alone points
	/// every download at a different folder.
	/// </summary>
	public static readonly string linkAndAdsOrderJsonURL="http://cdn.lanredor.example/Unity5_6/" + GameName + "/" + Platform + "/" + version + "/link_and_ads_order2.json";
	public static readonly string versionsDownloadLink = "http://cdn.lanredor.example/Unity5_6/" + GameName + "/" + Platform + "/" + version + "/versions";
	public static readonly string levelDownloadURL = "http://cdn.lanredor.example/Unity5_6/" + GameName + "/" + Platform + "/" + version + "/Level%20";

	public static string smallCoinsPackPrice;
	public static string mediumCoinsPackPrice;
	public static string largeCoinsPackPrice;
	public static bool isAdsRemoved;
	public static bool isInAppBought;
	public static int isAdsRemovedInt;
	public static int showNotificationsInt;
	public static bool showNotifications;
	public static int[] chosenCrossPromoGames;

	public static readonly string nativeAdPlacementID = "YOUR_FACEBOOK_NATIVE_AD_PLACEMENT_ID";
	public static readonly string gameOneNativeInfo = "com.lanredor.HiddenObjectEnchantedCastle";
	public static readonly string gameTwoNativeInfo ="com.lanredor.FindTheDifferenceRooms";
	public static readonly string gameThreeNativeInfo ="com.lanredor.HiddenObjectHouseCleaning";
	public static readonly string gameFourNativeInfo= "com.lanredor.HiddenObjectMessyKitchen";
	
	
	/// <summary>
	/// Every pause reads this flag and then sets it back to true, so setting it to false skips only
	/// the next return to scene 0.
	/// </summary>
	public static bool showSplash=true;
	public static bool crossPromoQuitMenuActive = false;

	/// <summary>
	/// Both the surviving instance and a destroyed duplicate still save PlayerPrefs and load the
	/// Menu scene.
	/// </summary>
	void Awake()
	{
		if(nativeAdPlacementID=="YOUR_FACEBOOK_NATIVE_AD_PLACEMENT_ID")
		{
			Debug.LogError("Nezaboravi da setujes id za Facebook Native AD",this.gameObject);
		}
		if (Instance)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			Instance =this;

			System.GC.Collect();
			Application.targetFrameRate = 45;


			// Keeps the screen from dimming while the game runs, for the whole session.
			Screen.sleepTimeout=SleepTimeout.NeverSleep;

			Screen.fullScreen=false;
			// DontDestroyOnLoad has already run at this point, so the version download started
			// inside InitializeVariables keeps running after Menu loads.
			InitializeVariables();
		}
		PlayerPrefs.Save();
		SceneManager.LoadScene("Menu");
	}

	/// <summary>
	/// Requests the game's versions file and then the cross-promotion one, in sequence, and keeps
	/// the first two characters of each reply. For example, a reply of "35" sets the scenes version
	/// to '3' and the JSON version to '5'. If a request errors, both characters for that file
	/// become '*'.
	/// </summary>
	IEnumerator DownloadVersionsFile()
	{
		WWW www = new WWW(versionsDownloadLink);
		// Yields one frame at a time until the request completes.
		while (!www.isDone){
			yield return null;
		}
		yield return www;
		if (www.error == null) {
			char[] versionsFromNet;

			versionsFromNet = www.text.ToCharArray();	
			scenesVersionFromNet= versionsFromNet[0];
			jsonVersionFromNet=versionsFromNet[1];
		}
		else
		{
			scenesVersionFromNet= '*';
			jsonVersionFromNet='*';
		}
		www.Dispose();
		www = new WWW(versionsDownloadLinkCrossPromo);	
		while (!www.isDone){
			yield return null;
		}

		yield return www;

		if (www.error == null) {
			char[] versionsFromNet;
			versionsFromNet = www.text.ToCharArray();
			crossPromoVersionFromNet= versionsFromNet[0];
			crossPromoJSONVersionFromNet=versionsFromNet[1];
		}
		else
		{
			crossPromoVersionFromNet='*';
			crossPromoJSONVersionFromNet = '*';
		}
		// Set only after the cross-promotion request, so a reader that sees true can rely on all
		// four characters being settled.
		versionsFileDownloaded = true;
		www.Dispose();
		www = null;
	}



	/// <summary>
	/// Writes the notification setting before the final Save, so a change made during the session
	/// is stored even if nothing else saved it.
	/// </summary>
	void OnApplicationQuit()
	{
		PlayerPrefs.SetInt("showNotificationsInt",showNotificationsInt);
		if(showNotifications)
		{
			BannerAndInterstital.Instance.SendNotificationToUser();
		}
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Runs only after the first run and only when the app is going to the background. A pending
	/// coroutine loads scene 0 shortly afterwards, unless something cleared showSplash just before
	/// the pause.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (!Variables.firstRun)
		{
			if(pauseStatus)
			{
				if(showSplash)
				{
					StartCoroutine(WaitForSplash(0.6f));
				}
				showSplash=true;
			}
		}
	}

	IEnumerator WaitForSplash(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		SceneManager.LoadScene(0);
	}

	/// <summary>
	/// Reads every saved value into the static fields. For each per-level key that is missing, it
	/// writes the default back, so after the first launch all of those keys exist. numberOfLevels
	/// and numberOfWorlds must already hold their final values.
	/// </summary>
	public void InitializeVariables()
	{
		
		numberOfAppStarts = PlayerPrefs.GetInt (numberOfAppStartsString, 0);
		isGameRated = PlayerPrefs.GetInt(remindMeLaterString,1);

		currentWorld = PlayerPrefs.GetInt (worldString, 0);
		currentLevel = PlayerPrefs.GetInt (levelString, 0);
		showNotificationsInt = PlayerPrefs.GetInt (showNotificationsString, 1);
		if(showNotificationsInt==1)
			showNotifications=true;
		else
			showNotifications=false;
		isAdsRemovedInt= PlayerPrefs.GetInt(isAdsRemovedString,0);
		if(isAdsRemovedInt==0)
			isAdsRemoved=false;
		else
			isAdsRemoved=true;
		// Only the first character of each saved string is kept, matching the single characters
		// taken from the downloaded files.
		currentscenesVersion = PlayerPrefs.GetString(currentScenesVersionString,"0")[0];
		currentjsonVersion = PlayerPrefs.GetString(currentJsonVersionString,"0")[0];
		currentCrossPromoVersion = PlayerPrefs.GetString(currentCrossPromoVersionString,"0")[0];
		currentCrossPromoJSONVersion = PlayerPrefs.GetString(currentCrossPromoJSONVersionString,"0")[0];
		// A player with no saved coins starts with 250.
		coins = PlayerPrefs.GetInt (coinsString,250);
		
		consentStatus = PlayerPrefs.GetInt(consentStatusString, 0);
		europeanEconomicArea = PlayerPrefs.GetInt(europeanEconomicAreaString, 0);
		StartCoroutine(DownloadVersionsFile());


		// The tutorial key decides whether this is the first launch. Without it, the start count
		// restarts at 1 and isTutorial is 0; with it, the count goes up by one and is saved at
		// once.
		if (!PlayerPrefs.HasKey (isTutorialString)) {
			numberOfAppStarts = 1;
			PlayerPrefs.SetInt (numberOfAppStartsString, numberOfAppStarts);
			isTutorial = 0;
		} 
		else
		{
			numberOfAppStarts++;
			PlayerPrefs.SetInt (numberOfAppStartsString, numberOfAppStarts);
			isTutorial = PlayerPrefs.GetInt(isTutorialString);
		}




		// Each world starts with one unlocked level when nothing is saved.
		numberOfUnlockedLevelsInWorld = new int[numberOfWorlds];
		for(int i=0;i<numberOfWorlds;i++){
			numberOfUnlockedLevelsInWorld[i]=PlayerPrefs.GetInt(numberOfUnlockedLevelInWorldString + (i+1),1);
		}

		gameNumberInLevel = new int[numberOfLevels];
		for(int i=0;i<numberOfLevels;i++){
			if(PlayerPrefs.HasKey(gameNumberString + (i+1)))
			{
				gameNumberInLevel[i]=PlayerPrefs.GetInt(gameNumberString + (i+1));
			}
			else
			{
				gameNumberInLevel[i]=1;	
				PlayerPrefs.SetInt(gameNumberString + (i+1),gameNumberInLevel[i]);
			}
		}
		
		starsWonInLevel = new int[numberOfLevels];
		for(int i=0;i<numberOfLevels;i++){
			if(PlayerPrefs.HasKey(starsWonInLevelString + (i+1)))
			{
				starsWonInLevel[i]=PlayerPrefs.GetInt(starsWonInLevelString + (i+1));
			}
			else
			{
				starsWonInLevel[i]=0;	
				PlayerPrefs.SetInt(starsWonInLevelString + (i+1),starsWonInLevel[i]);
			}
		}
		
		points = new int[numberOfLevels];
		for(int i=0;i<numberOfLevels;i++){
			if(PlayerPrefs.HasKey(pointsInLevelString + (i+1)))
			{
				points[i]=PlayerPrefs.GetInt(pointsInLevelString + (i+1));
			}
			else
			{
				points[i]=0;	
				PlayerPrefs.SetInt(pointsInLevelString + (i+1),points[i]);
			}
		}
		
		highScoreInLevel = new int[numberOfLevels];
		for(int i=0;i<numberOfLevels;i++){
			if(PlayerPrefs.HasKey(highScoreInLevelString + (i+1)))
			{
				highScoreInLevel[i]=PlayerPrefs.GetInt(highScoreInLevelString + (i+1));
			}
			else
			{
				highScoreInLevel[i]=0;	
				PlayerPrefs.SetInt(highScoreInLevelString + (i+1),highScoreInLevel[i]);
			}
		}
		
		fillAmountForStarsByLevel = new float[numberOfLevels];
		for(int i=0;i<numberOfLevels;i++){
			if(PlayerPrefs.HasKey(fillAmountForStarsInLevelString + (i+1)))
			{
				fillAmountForStarsByLevel[i]=PlayerPrefs.GetFloat(fillAmountForStarsInLevelString + (i+1));
			}
			else
			{
				fillAmountForStarsByLevel[i]=0;	
				PlayerPrefs.SetFloat(fillAmountForStarsInLevelString + (i+1),fillAmountForStarsByLevel[i]);
			}
		}
		
		starsInWorld = new int[numberOfWorlds];
		for(int i=0;i<numberOfWorlds;i++){
			starsInWorld[i]=PlayerPrefs.GetInt(starsInWorldString + (i+1), 0);
		}
		
		pointsForFirstStarInLevel= new int[numberOfLevels];
		pointsForSecondStarInLevel= new int[numberOfLevels];
		pointsForThirdStarInLevel= new int[numberOfLevels];
		pointsForFourthStarInLevel= new int[numberOfLevels];
		pointsForFifthStarInLevel= new int[numberOfLevels];
		
		// Star thresholds depend only on the index's position within each group of ten. For
		// example, index 12 has remainder 2 and gets 80000, 350000, 760000, 1310000 and 2000000
		// points.
		for(int i=0;i<numberOfLevels;i++){
			if(i%10==0){
				pointsForFirstStarInLevel[i]=40000;
				pointsForSecondStarInLevel[i]=200000;
				pointsForThirdStarInLevel[i]=450000;
				pointsForFourthStarInLevel[i]=800000;
				pointsForFifthStarInLevel[i]=1300000;
			}
			if(i%10==2){
				pointsForFirstStarInLevel[i]=80000;
				pointsForSecondStarInLevel[i]=350000;
				pointsForThirdStarInLevel[i]=760000;
				pointsForFourthStarInLevel[i]=1310000;
				pointsForFifthStarInLevel[i]=2000000;
			}
			if(i%10==4){
				pointsForFirstStarInLevel[i]=120000;
				pointsForSecondStarInLevel[i]=525000;
				pointsForThirdStarInLevel[i]=1140000;
				pointsForFourthStarInLevel[i]=1965000;
				pointsForFifthStarInLevel[i]=3000000;
			}
			if(i%10==6){
				pointsForFirstStarInLevel[i]=160000;
				pointsForSecondStarInLevel[i]=700000;
				pointsForThirdStarInLevel[i]=1520000;
				pointsForFourthStarInLevel[i]=2620000;
				pointsForFifthStarInLevel[i]=4000000;
			}
			if(i%10==8){
				pointsForFirstStarInLevel[i]=200000;
				pointsForSecondStarInLevel[i]=875000;
				pointsForThirdStarInLevel[i]=1900000;
				pointsForFourthStarInLevel[i]=3275000;
				pointsForFifthStarInLevel[i]=5000000;
			}
			// Runs after the even cases, so every odd index, such as 7, gets the fixed steps
			// 500000 to 2500000. Every index is therefore covered by exactly one branch.
			if(i%2!=0)
			{
				pointsForFirstStarInLevel[i]=500000;
				pointsForSecondStarInLevel[i]=1000000;
				pointsForThirdStarInLevel[i]=1500000;
				pointsForFourthStarInLevel[i]=2000000;
				pointsForFifthStarInLevel[i]=2500000;
			}
		}

	}
	/// <summary>
	/// Debug helper for every level index from 0 through level. In memory, each index gets five
	/// stars, full star fill, fixed points and high score, and its level and world unlock flags in
	/// Variables. It also sets isGameRated to 0 and the tutorial key to 1, then saves and reloads
	/// Menu. level must be below numberOfLevels and within the Variables unlock arrays.
	/// </summary>
	public void UnlockLevel(int level)
	{
		isGameRated=0;
		PlayerPrefs.SetInt("isTutorial",1);
		for (int i=0; i<=level; i++) {
			gameNumberInLevel [i] = 1;
			starsWonInLevel [i] = 5;
			points [i] = 5000000;
			highScoreInLevel [i] = 210000;
			fillAmountForStarsByLevel [i] = 1;

			numberOfUnlockedLevelsInWorld [i / 10] = i % 10 + 1;
			Variables.isWorldUnlocked [i / 10] = 1;
			Variables.isLevelUnlocked [i] = 1;


			PlayerPrefs.SetInt (gameNumberString + (i + 1), 1);
			PlayerPrefs.SetInt (starsWonInLevelString + (i + 1), 5);
			PlayerPrefs.SetInt (pointsInLevelString + (i + 1), 5000000);
			PlayerPrefs.SetInt (highScoreInLevelString + (i + 1), 210000);
			PlayerPrefs.SetFloat (fillAmountForStarsInLevelString + (i + 1), 1);
			PlayerPrefs.SetInt (numberOfUnlockedLevelInWorldString + (i / 10 + 1), numberOfUnlockedLevelsInWorld [i / 10]);
			PlayerPrefs.SetInt (unlockedLevelString + (i + 1),1);

		}
		PlayerPrefs.Save ();
		SceneManager.LoadScene("Menu");
	}
	public void UnlockAll()
	{
		// With the default 20 levels this passes 19, so indices 0 to 19 are all covered.
		UnlockLevel(numberOfLevels-1);
	}
	/// <summary>
	/// Replaces the coin count in storage and in memory and saves immediately, so the value
	/// survives a crash.
	/// </summary>
	public void SetCoins(int coins)
	{
		PlayerPrefs.SetInt(coinsString,coins);
		GeneralSettings.coins = coins;
		PlayerPrefs.Save ();
	}
	/// <summary>
	/// Deletes every saved key, including consent and ad-removal state, then loads scene index 1.
	/// The static fields keep their in-memory values until InitializeVariables runs again.
	/// </summary>
	public void ResetPlayerPrefs()
	{
		PlayerPrefs.DeleteAll ();
		SceneManager.LoadScene (1);
	}
}
