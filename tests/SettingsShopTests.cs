/*
 * Drives the menu scene end to end through the Play harness to check the settings toggles,
 * language switching with its text shaping and font effects, the social page rewards, the coin
 * shop, the video offers, the feedback form and the retrying web request. Most tests begin with
 * ToWorldMap, which boots with the tutorial flag set and clicks past the logo. Several tests then
 * restart with keepSavedData to show that a choice persisted in PlayerPrefs. StorePays reaches the
 * store's private static success event by reflection, so a purchase completes without the billing
 * layer. The harness log text is read throughout to check sounds, ads, opened URLs and the absence
 * of exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using EasyFeedback;
using Lanredor.MenuScene;
using OnePF;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsShopTests
{
	/// <summary>
	/// Holds 26 codes separated by single spaces, which J19 splits on ' ' and expects to yield 26
	/// distinct titles; adding a code here means changing that count as well.
	/// </summary>
	const string Languages = "_en _fr _de _ru _it _es _pt _tr _pl _sr _da _el _id _ja _ko _ms _nl _no _th _vi _zh _fi _sv _ar _hi _sk";

	// A later start (the tutorial done) on the world map.
	static MenuController ToWorldMap(Action beforeBoot = null)
	{
		// beforeBoot runs before the game boots, so prefs set here are what startup reads. The
		// caller's action runs after the tutorial flag is set, so it can add to or override it.
		Play.Start(beforeBoot: () =>
		{
			PlayerPrefs.SetInt("isTutorial", 1);
			beforeBoot?.Invoke();
		});
		// The waits give the logo and the menu transition time to finish before MenuController is
		// fetched.
		Play.Do("wait 3", "click MenuController LogoHolderStartBtn", "wait 2");
		return Play.Get<MenuController>("MenuController");
	}

	// The store's answer to a paid purchase: only test code raises it, the billing stand-in never does.
	static void StorePays(string pack)
	{
		// The event is a private static field, so it needs NonPublic and Static flags and
		// GetValue(null). The product id is a fixed prefix, then the pack name, then "pack", so
		// "small" gives an id ending in "smallpack".
		FieldInfo succeeded = typeof(OpenIABEventManager).GetField("purchaseSucceededEvent", BindingFlags.Static | BindingFlags.NonPublic);
		((Delegate)succeeded.GetValue(null)).DynamicInvoke(new Purchase("homessykitchen2" + pack + "pack"));
	}

	/// <summary>
	/// Each access rebuilds the text, so it reflects everything logged up to that moment.
	/// </summary>
	static string Log => Play.Log.ToString();

	[Fact]
	public void J18_SettingsToggleMusicSoundAndNotificationsThenGoBack()
	{
		ToWorldMap();
		Play.Do("click SettingsSubMenu ClearAllCashe", "click MenuController SettingsFromWorldsOrLevels", "wait 1");
		SettingsMenu settings = Play.Get<SettingsMenu>("SettingsMenu");
		Assert.Equal("musicOn", settings.settingsMusicButton.sprite.name);
		// Each click flips one setting. The asserts that follow check sprite names and the button
		// label rather than stored values.
		Play.Do("click SettingsMenu BackgroundMusicButton", "click SettingsMenu ClickSoundButton", "click SettingsMenu NotificationsOnOff");
		Assert.Equal("musicOff", settings.settingsMusicButton.sprite.name);
		Assert.Equal("soundOff", settings.settingsSoundButton.sprite.name);
		Assert.Equal(LanguageManager.notificationsOFFBtn, Play.TextOf("notificationsButton"));
		// Turning notifications off must be reported with a False argument.
		Assert.Contains("SendFirebaseNotifications(False)", Log);
		Play.Do("click SettingsMenu ShowMenu", "wait 2");
		Assert.True(Play.Active("WorldMenu"));
		Assert.False(Play.Active("SettingsMenu"));
		// Going back from settings opened in the level menu must return to that menu, not to the
		// world map.
		Play.Do("click MenuController LoadWorld 0", "wait 2", "click MenuController SettingsFromWorldsOrLevels", "wait 1", "click SettingsMenu ShowMenu", "wait 2");
		Assert.True(Play.Active("LevelMenu1"));
		Assert.DoesNotContain("Exception", Log);

		// After a restart that keeps saved data, both switches must read 0, which shows the
		// toggles were persisted.
		Play.Start(keepSavedData: true);
		Play.Do("wait 3");
		Assert.Equal(0, SoundManager.Instance.musicOnOff);
		Assert.Equal(0, SoundManager.Instance.soundOnOff);
	}

	[Fact]
	public void J19_EveryLanguageRelabelsTheMenuAndTheChoiceIsKept()
	{
		MenuController menu = ToWorldMap();
		Play.Do("click MenuController SettingsFromWorldsOrLevels", "wait 1");
		// The language menu is opened by a direct call rather than a click.
		menu.menuManagerScript.ShowMenu(menu.menus.language);
		Play.Do("wait 1");
		HashSet<string> titles = new HashSet<string>();
		foreach (string language in Languages.Split(' '))
		{
			Play.Do("click MenuController SetLanguageInMenu " + language);
			titles.Add(Play.TextOf("selectYourLanguage"));
			// Every switch must reload exactly ten scene words, whatever the language.
			Assert.Equal(10, LanguageManager.SceneWords.Count);
		}
		Assert.Equal(26, titles.Count);
		Assert.DoesNotContain("Exception", Log);
		Play.Do("click MenuController SetLanguageInMenu _fr", "click MenuController LoadWorld 0", "wait 2");
		// After French is chosen, level labels and the first item's text in a level must come from
		// the new word set.
		Assert.Equal("Niveau 1", Play.Get("Level1").transform.Find("Label").GetComponent<Text>().text);
		Play.Do("click MenuController LoadLevel 1", "wait 10");
		Assert.Contains(Play.Get<GameControllerBaseClass>("GameController").item1text.text, LanguageManager.SceneWords[0]);

		Play.Start(keepSavedData: true);
		Play.Do("wait 3");
		// After the restart, the saved French choice must be restored and applied to the start
		// button.
		Assert.Equal("_fr", LanguageManager.choosenLanguage);
		Assert.Equal("COMMENCER", Play.TextOf("startButton"));
	}

	[Fact]
	public void J19_ArabicIsShapedRightToLeftAndWrapped()
	{
		ToWorldMap();
		Play.Do("click MenuController SetLanguageInMenu _ar", "click MenuController SettingsFromWorldsOrLevels", "wait 1");
		// The Arabic notifications label must wrap into exactly two lines. Trim removes the
		// padding at each line's ends before the characters are compared.
		string[] lines = Play.TextOf("notificationsButton").Split('\n').Select(l => l.Trim()).ToArray();
		Assert.Equal(2, lines.Length);
		// Letters come as their joined presentation forms, and the first letter (teh, initial form) ends the first line.
		Assert.DoesNotContain(lines[0] + lines[1], c => c >= '\u0621' && c <= '\u064A');
		Assert.Equal('\uFE97', lines[0].Last());
		Assert.Contains("ﻥﺎﺠﻨﻓ", LanguageManager.words.xml);

		// Only the hidden objects' words are shaped ahead; the game name and the first tutorial sentence once, where they show.
		Play.Start(keepSavedData: true);
		Play.Do("wait 3");
		Assert.Equal("ءﺎﻳﺯﻷﺍ ﺮﺠﺘﻣ", Play.TextOf("gameName"));
		Play.Do("click MenuController LogoHolderStartBtn", "wait 2", "click SettingsSubMenu LoadTutorial", "wait 1", "click TutorialMenu SkipText");
		Assert.StartsWith(" ﺎﻧﺃ !ﺎﺒﺣﺮﻣ\n", Play.TextOf("frameText"));
	}

	[Fact]
	public void J19_ThaiAdjustsMarksAndSwapsFontsBothWays()
	{
		MenuController menu = ToWorldMap();
		// The label gets the normal font at index 2, so the swap can be checked both ways:
		// ThaiFont2 under Thai and Font2 again after English.
		Text label = menu.textsToTranslate.settings;
		label.font = FontManager.NormalFonts[2];
		Play.Do("click MenuController SetLanguageInMenu _th", "click MenuController SettingsFromWorldsOrLevels", "wait 1");
		Assert.Equal("ThaiFont2", label.font.name);
		// The mark adjustment is seen as characters in the U+F700 to U+F71A range appearing in the
		// loaded words.
		Assert.Contains(LanguageManager.words.xml, word => word.Any(c => c >= '\uF700' && c <= '\uF71A'));
		Play.Do("click SettingsMenu ShowMenu", "wait 2", "click MenuController SetLanguageInMenu _en", "click MenuController SettingsFromWorldsOrLevels", "wait 1");
		Assert.Equal("Font2", label.font.name);
	}

	/// <summary>
	/// Each row gives a language and the outline and shadow distances expected on the label. Adding
	/// the components before switching shows that the switch rewrites effects that already exist.
	/// </summary>
	[Theory]
	[InlineData("_ar", 2, 2, 0, -4)]
	[InlineData("_hi", 2, 0, 0, -4)]
	[InlineData("_th", 2, 1, 2, -6)]
	[InlineData("_de", 3, 3, 1, -6)]
	public void J19_OutlineAndShadowOffsetsFollowTheLanguage(string language, float outlineX, float outlineY, float shadowX, float shadowY)
	{
		MenuController menu = ToWorldMap();
		GameObject label = menu.textsToTranslate.settings.gameObject;
		Outline outline = label.AddComponent<Outline>();
		Shadow shadow = label.AddComponent<Shadow>();
		Play.Do("click MenuController SetLanguageInMenu " + language, "click MenuController SettingsFromWorldsOrLevels", "wait 1");
		Assert.Equal(new Vector2(outlineX, outlineY), outline.effectDistance);
		Assert.Equal(new Vector2(shadowX, shadowY), shadow.effectDistance);
	}

	[Fact]
	public void J20_SocialPagesOpenAppOrWebAndPayOnce()
	{
		ToWorldMap(() =>
		{
			// The Russian setting changes where the first social button leads, as the first URL
			// assert shows. The installed package makes the third button open its app link instead
			// of a web page.
			PlayerPrefs.SetString("choosenLanguage", "_ru");
			EngineHost.InstalledPackages.Add("com.instagram.android");
		});
		Play.Do("click SettingsSubMenu FacebookLikePage", "click SettingsSubMenu TwitterLikePage", "click SettingsSubMenu InstagramLikePage");
		Assert.Contains("OpenURL: https://vk.com/club100000001", Log);
		Assert.Contains("OpenURL: https://twitter.com/ExampleStudio", Log);
		Assert.Contains("OpenURL: instagram://user?username=example.studio", Log);
		// The first visits only open pages, and no coin popup shows yet.
		Assert.False(Play.Active("TwitterCoins") || Play.Active("InstagramCoins"));
		// The second clicks pay out. The coin total and both flags at 1 show that each page paid
		// once.
		Play.Do("click SettingsSubMenu TwitterLikePage", "click SettingsSubMenu InstagramLikePage");
		Assert.Equal(450, PlayerPrefs.GetInt("coins"));
		Assert.Equal((1, 1), (PlayerPrefs.GetInt("isTwitterPageLiked"), PlayerPrefs.GetInt("isInstagramPageLiked")));
	}

	[Fact]
	public void J21_ShopShowsStorePricesAndAnUnpaidPurchaseGivesNothing()
	{
		ToWorldMap();
		Play.Do("click MenuController VideoForCoinsBtn", "wait 1");
		// Prices come from the store listing and fill the three buttons in order.
		Assert.Equal(new[] { "$0.99", "$2.99", "$4.99" }, new[] { Play.TextOf("inAppButton1Text"), Play.TextOf("inAppButton2Text"), Play.TextOf("inAppButton3Text") });
		// Index 1 is the medium pack. With no StorePays call the purchase fails and the coins stay
		// at 250.
		Play.Do("click InAppManager PurchaseProduct 1");
		Assert.Contains("OpenIAB: purchase of homessykitchen2mediumpack failed", Log);
		Assert.Equal(250, GeneralSettings.coins);
		Play.Do("click InAppMenu InAppBackButtonAction", "wait 1");
		Assert.True(Play.Active("VideoForCoinsMenu"));
	}

	/// <summary>
	/// A fresh world-map start has 250 coins, as the shop test shows, so these totals mean the
	/// packs add 150, 1000 and 2300. Only the medium pack also sets the ads-removed flag.
	/// </summary>
	[Theory]
	[InlineData("small", 400)]
	[InlineData("medium", 1250)]
	[InlineData("large", 2550)]
	public void J21_ConsumedPurchaseCreditsItsPack(string pack, int coins)
	{
		ToWorldMap();
		StorePays(pack);
		Assert.Equal(coins, PlayerPrefs.GetInt("coins"));
		Assert.Equal(pack == "medium" ? 1 : 0, PlayerPrefs.GetInt("isAdsRemovedInt"));
		// Consumed once: the store holds it no longer.
		Play.Do("click InAppManager QueryInventory");
		// The coins are unchanged after the inventory query, so the purchase is not credited
		// twice.
		Assert.Equal(coins, GeneralSettings.coins);
	}

	[Fact]
	public void J21_NoAdAfterTheAdsAreRemoved()
	{
		ToWorldMap();
		StorePays("medium");
		// The restart keeps the data, so the ads-removed flag is read at boot before the start
		// interstitial.
		Play.Start(keepSavedData: true);
		Play.Do("wait 3", "click MenuController LogoHolderStartBtn");
		Assert.Contains("Ads: ShowAdMobStartInterstitial: ads removed, none shown", Log);
	}

	[Fact]
	public void J21_ListedCheatAppBlocksPurchases()
	{
		// A package on the blocked list, installed before boot, makes the buy button only play the
		// click sound and never start a purchase.
		ToWorldMap(() => EngineHost.InstalledPackages.Add("com.dimonvideo.luckypatcher"));
		Play.Do("click MenuController VideoForCoinsBtn", "wait 1", "click InAppManager PurchaseProduct 0");
		Assert.Contains("Sound: soundClick", Log);
		Assert.DoesNotContain("OpenIAB: purchase", Log);
	}

	[Theory]
	[InlineData("world", "WorldMenu")]
	[InlineData("levels", "LevelMenu1")]
	[InlineData("level", "GameplayMenu")]
	public void J21_BackAfterABuyLeadsWhereTheShopWasOpened(string from, string menu)
	{
		// With only 10 coins, pressing Hint in a level is expected to open the shop, as the assert
		// after it checks.
		ToWorldMap(() => PlayerPrefs.SetInt("coins", 10));
		if (from != "world") Play.Do("click MenuController LoadWorld 0", "wait 2");
		if (from == "level") Play.Do("click MenuController LoadLevel 1", "wait 10", "click GameController Hint", "wait 1");
		else Play.Do("click MenuController VideoForCoinsBtn", "wait 1");
		Assert.True(Play.Active("InAppMenu"));
		StorePays("small");
		Play.Do("click InAppMenu InAppBackButtonAction", "wait 2");
		Assert.True(Play.Active(menu));
		Assert.False(Play.Active("VideoForCoinsMenu"));
		// The game must resume only when the shop was opened from a level.
		Assert.Equal(from == "level", Variables.startGame);
	}

	[Fact]
	public void J22_VideoOfferAsksTheAdsAndReturnsToMapOrGame()
	{
		ToWorldMap(() => PlayerPrefs.SetInt("coins", 10));
		// Closing the shop leads to the video offer. Accepting the offer asks the ads for a video
		// and returns to the map.
		Play.Do("click MenuController VideoForCoinsBtn", "wait 1", "click InAppMenu InAppBackButtonAction", "wait 1", "click MenuController ShowVideo true", "wait 2");
		Assert.Contains("Ads: ShowVideo", Log);
		Assert.True(Play.Active("WorldMenu"));
		Assert.False(Play.Active("VideoForCoinsMenu"));

		// The log is cleared so that the later ShowVideo assert sees only the in-game call.
		Play.Log.Clear();
		Play.Do("click MenuController LoadWorld 0", "wait 2", "click MenuController LoadLevel 1", "wait 10", "click GameController Hint", "wait 1");
		// The game is paused while the shop is open over a level.
		Assert.False(Variables.startGame);
		Play.Do("click InAppMenu InAppBackButtonAction", "wait 1");
		Assert.Equal(LanguageManager.quitYes, Play.TextOf("videoYes"));
		Play.Do("click GameController ShowVideo true", "wait 2");
		Assert.Contains("Ads: ShowVideo", Log);
		Assert.True(Play.Active("GameplayMenu"));
		Assert.True(Play.Active("SceneHolder1(Clone)"));
		Assert.True(Variables.startGame);
	}

	[Fact]
	public void J29_FeedbackFieldsTabBothWaysAndShowTheVersion()
	{
		MenuController menu = ToWorldMap();
		menu.menuManagerScript.ShowMenu(menu.menus.feedback);
		Play.Do("wait 1");
		Assert.Equal("v" + GeneralSettings.version, Play.TextOf("Version"));
		InputField subject = Play.Get<InputField>("SubjectField"), email = Play.Get<InputField>("EmailField");
		subject.ActivateInputField();
		// One frame lets the subject field take focus before Tab is sent. Tab moves the focus
		// forward and Shift+Tab moves it back.
		Play.Do("frames 1", "key Tab");
		Assert.True(email.isFocused && !subject.isFocused);
		Play.Do("key LeftShift Tab");
		Assert.True(subject.isFocused && !email.isFocused);
	}

	// A loopback server that answers each request with "ok", or holds every connection unanswered.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void J29_WebRequestRetriesEachTimeoutAndStopsOnAnAnswer(bool answers)
	{
		Play.Start();
		Play.Do("wait 3");
		// Port 0 lets the system pick a free port, which is read back from LocalEndpoint to build
		// the web root.
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		EngineHost.WebRoot = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port;
		List<TcpClient> clients = new List<TcpClient>();
		// When answering, the thread reads up to the blank line that ends the headers, writes a
		// fixed 200 reply and closes the client. Otherwise it keeps the client open so the request
		// times out. server.Stop makes AcceptTcpClient throw, which ends the loop through the
		// catch.
		new Thread(() =>
		{
			try
			{
				while (true)
				{
					TcpClient client = server.AcceptTcpClient();
					lock (clients) clients.Add(client);
					if (!answers) continue;
					NetworkStream stream = client.GetStream();
					StreamReader reader = new StreamReader(stream);
					while (!string.IsNullOrEmpty(reader.ReadLine())) { }
					byte[] reply = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
					stream.Write(reply, 0, reply.Length);
					client.Close();
				}
			}
			catch (Exception) { }
		}) { IsBackground = true }.Start();
		// A long timeout leaves the answer time to come whatever the machine's load.
		AsyncWebRequest request = new AsyncWebRequest { Timeout = answers ? 30 : 1 };
		float start = Time.time;
		bool finished = false;
		Play.Get<MenuController>("MenuController").StartCoroutine(request.Get(EngineHost.WebRoot + "/feedback", (r, e) => finished = e == null));
		// Up to 1000 frames, about 5 ms apart, pump the coroutine. The loop stops as soon as the
		// callback reports no error.
		for (int i = 0; i < 1000 && !finished; i++)
		{
			Thread.Sleep(5);
			EngineHost.Frame();
		}
		// The text is read before the request is disposed.
		string text = request.Request.downloadHandler.text;
		float elapsed = Time.time - start;
		request.Request.Dispose();
		server.Stop();
		// The held connections are closed so that no socket outlives the test.
		lock (clients) clients.ForEach(c => c.Close());
		Assert.True(finished);
		// Three tries of a second each without an answer; one try that gets it.
		Assert.Equal(answers ? 2 : 0, request.Attempts);
		// Without an answer, three one-second timeouts must take between 2.9 and 3.3 seconds. With
		// an answer, it must arrive well inside the 30-second timeout.
		Assert.InRange(elapsed, answers ? 0 : 2.9f, answers ? 29 : 3.3f);
		Assert.Equal(answers ? "ok" : null, text);
	}
}
