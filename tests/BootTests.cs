using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class BootTests
{
	// A later start (the tutorial done) with the web root given, from the title screen to the world map.
	internal static void WorldMap(string webRoot = Play.Offline, Action beforeBoot = null)
	{
		Play.Start(beforeBoot: () =>
		{
			EngineHost.WebRoot = webRoot;
			Later();
			beforeBoot?.Invoke();
		});
		Assert.True(Play.Until(() => GeneralSettings.versionsFileDownloaded));
		Play.Do("wait 3", "click MenuController LogoHolderStartBtn", "wait 1");
	}

	// Saved data of a player who has started the game before and finished the tutorial.
	internal static void Later()
	{
		PlayerPrefs.SetInt("isTutorial", 1);
		PlayerPrefs.SetInt("numberOfAppStarts", 1);
	}

	[Fact]
	public void J1_BootLoadsProgressVersionsLanguageAndUnlocksThenMenu()
	{
		Play.Start(online: true, beforeBoot: () =>
		{
			PlayerPrefs.SetInt("isTutorial", 1);
			PlayerPrefs.SetInt("numberOfAppStarts", 4);
			PlayerPrefs.SetInt("coins", 777);
			PlayerPrefs.SetInt("unlockedLevel2", 1);
			PlayerPrefs.SetString("choosenLanguage", "_fr");
		});
		Assert.True(Play.Until(() => GeneralSettings.versionsFileDownloaded && Play.Active("startButton")));
		Assert.Equal("Menu", Play.Scene);
		Assert.Equal("COMMENCER", Play.TextOf("startButton"));
		Assert.Equal((5, 777), (GeneralSettings.numberOfAppStarts, GeneralSettings.coins));
		Assert.Equal("1111", new string(new[] { GeneralSettings.scenesVersionFromNet, GeneralSettings.jsonVersionFromNet, GeneralSettings.crossPromoVersionFromNet, GeneralSettings.crossPromoJSONVersionFromNet }));
		Assert.Equal(new[] { 1, 1, 0, 1 }, new[] { Variables.isLevelUnlocked[0], Variables.isLevelUnlocked[1], Variables.isLevelUnlocked[2], Variables.isLevelUnlocked[10] });
		Assert.Equal(0, PlayerPrefs.GetInt("unlockedLevel3", -1));
	}

	// The first run goes through Loading to the Tutorial; later runs open the world map after the start interstitial.
	[Theory]
	[InlineData(false, "Tutorial")]
	[InlineData(true, "Menu")]
	public void J2_StartLeadsFirstRunToTutorialAndLaterRunsToWorldMap(bool laterRun, string scene)
	{
		Play.Start(beforeBoot: () => { if (laterRun) Later(); });
		Play.Do("wait 3");
		Assert.Equal("Menu", Play.Scene);
		Assert.Equal("START", Play.TextOf("startButton"));
		Play.Do("click MenuController LogoHolderStartBtn", "wait 8");
		Assert.Equal(scene, Play.Scene);
		Assert.Equal(laterRun, Play.Active("WorldMenu"));
		Assert.Equal(!laterRun, Play.Log.ToString().Contains("Scene loaded: Loading"));
		Assert.Equal(laterRun, Play.Log.ToString().Contains("Ads: ShowAdMobStartInterstitial"));
	}

	// The consent form opens for a player in the EEA who has not answered; the answer is saved and the menu goes on.
	[Theory]
	[InlineData("de-DE", 0, "ConsentYes", 1)]
	[InlineData("fr-FR", 0, "ConsentNo", 2)]
	[InlineData("en-US", 0, null, 0)]
	[InlineData("de-DE", 2, null, 2)]
	public void J3_ConsentFormForEeaPlayersSavesTheAnswer(string culture, int answered, string button, int saved)
	{
		CultureInfo before = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo(culture);
		CultureInfo.CurrentCulture.ClearCachedData();
		try
		{
			Play.Start(beforeBoot: () => PlayerPrefs.SetInt("consentStatus", answered));
			Play.Do("wait 3");
			Assert.Equal(button != null, Play.Active("PolicyHolder"));
			Assert.Equal(button != null, Variables.firstRun);
			if (button != null) Play.Do("click ConsentPolicyForm " + button, "wait 1");
			Assert.False(Play.Active("PolicyHolder"));
			Assert.False(Variables.firstRun);
			Assert.Equal(saved, PlayerPrefs.GetInt("consentStatus"));
			Assert.Equal(culture == "en-US" ? 1 : 0, PlayerPrefs.GetInt("europeanEconomicArea"));
		}
		finally
		{
			CultureInfo.CurrentCulture = before;
			CultureInfo.CurrentCulture.ClearCachedData();
		}
	}

	// Pausing the app returns to the first scene and the title, unless an outside page was just opened.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void J26_PauseReturnsToTheFirstSceneUnlessAPageWasOpened(bool pageOpened)
	{
		WorldMap();
		if (pageOpened) Play.Do("click MenuController FacebookAdChoucesButton");
		Play.Log.Clear();
		Play.Do("pause", "wait 1", "resume", "wait 1");
		Assert.Equal(!pageOpened, Play.Log.ToString().Contains("Scene loaded: Start"));
		Assert.Equal("Menu", Play.Scene);
		Assert.Equal(!pageOpened, Play.Active("LogoHolder"));
		Assert.Equal(pageOpened, Play.Active("WorldMenu"));
		Assert.True(GeneralSettings.showSplash);
	}

	// Quitting saves the notifications setting and, while it is on, sends the notification.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void J26_QuitSavesNotificationsSettingAndSendsTheNotification(bool turnedOff)
	{
		WorldMap();
		if (turnedOff) Play.Do("click MenuController SettingsFromWorldsOrLevels", "wait 1", "click SettingsMenu NotificationsOnOff");
		Assert.False(PlayerPrefs.HasKey("showNotificationsInt"));
		Play.Do("quit");
		Assert.Equal(turnedOff ? 0 : 1, PlayerPrefs.GetInt("showNotificationsInt"));
		Assert.Equal(!turnedOff, Play.Log.ToString().Contains("Notifications: SendNotificationToUser"));
	}

	// Debug mode (the inspector's isDebugMode on the first scene's Variables) unlocks everything.
	[Fact]
	public void J27_DebugModeUnlocksEverythingWithFpsAndOnScreenLog()
	{
		Environment.SetEnvironmentVariable("GAME_DEBUG_MODE", "1");
		try { Play.Start(); }
		finally { Environment.SetEnvironmentVariable("GAME_DEBUG_MODE", null); }
		Assert.NotNull(Play.Get<HUDFPS>("Variables"));
		Assert.NotNull(Play.Get<MyLog>("Variables"));
		Assert.Equal(10000, PlayerPrefs.GetInt("coins"));
		Play.Do("wait 3", "click MenuController LoadWorld 1", "wait 2");
		Assert.All(Variables.isLevelUnlocked, u => Assert.Equal(1, u));
		Assert.All(Variables.isWorldUnlocked, u => Assert.Equal(1, u));
		Assert.Equal(5, GeneralSettings.starsWonInLevel[19]);
		Assert.True(Play.Active("Canvas/LevelMenu2/ScrollView/Content/Level20/PlayButton"));
	}

	// The debug helpers: unlock up to a level, unlock all, set the coins, delete all saved data.
	[Theory]
	[InlineData("UnlockLevel 12", "unlockedLevel13", 1)]
	[InlineData("UnlockAll", "unlockedLevel20", 1)]
	[InlineData("SetCoins 1234", "coins", 1234)]
	[InlineData("ResetPlayerPrefs", "unlockedLevel1", -1)]
	public void J27_DebugHelpersChangeTheSavedProgress(string helper, string key, int saved)
	{
		WorldMap();
		Play.Do("click GeneralSettings " + helper, "wait 3");
		Assert.Equal(saved, PlayerPrefs.GetInt(key, -1));
		Assert.Equal("Menu", Play.Scene);
		if (helper.StartsWith("Unlock")) Assert.Equal(5, PlayerPrefs.GetInt("starsWonLevel" + key.Substring(13)));
	}
}
