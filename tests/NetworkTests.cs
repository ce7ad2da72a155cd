using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NetworkTests
{
	// A server that answers the reachability request and fails every file, as a broken CDN would.
	static readonly Lazy<string> failing = new Lazy<string>(() =>
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add(root);
		server.Start();
		Task.Run(async () =>
		{
			for (;;)
			{
				HttpListenerContext call = await server.GetContextAsync();
				call.Response.StatusCode = call.Request.Url.AbsolutePath == "/" ? 200 : 500;
				call.Response.Close();
			}
		});
		return root;
	});


	static string Bundle => Path.Combine(EngineHost.CachePath, "Bundles", "Level 6.unity3d");

	// The CDN stand-in's copy of that bundle.
	static byte[] Served()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Program.sln"))) dir = Path.GetDirectoryName(dir);
		return File.ReadAllBytes(Path.Combine(dir, "stubs", "cdn", "Level 6.unity3d"));
	}

	// A later start (the cross-promotion bundle cached by an earlier one) from the world map and the level map,
	// playing the level of that index.
	static void PlayLevel(int index, string webRoot, Action beforeBoot = null)
	{
		BootTests.WorldMap(webRoot, () =>
		{
			File.WriteAllText(Path.Combine(Application.temporaryCachePath, "cp.unity3d"), "cp");
			beforeBoot?.Invoke();
		});
		Play.Do("click MenuController LoadWorld " + index / 10, "wait 3", "click MenuController LoadLevel " + index);
	}

	[Fact]
	public void J6_LevelFromTenDownloadsItsBundleWithProgressThenStarts()
	{
		PlayLevel(10, Cdn.Root);
		string texts = "";
		Assert.True(Play.Until(() =>
		{
			if (Play.Scene == "Loading") texts += Play.TextOf("loadingText") + "|";
			return Play.Scene == "Level";
		}));
		Assert.Contains("Downloading... ", texts);
		Assert.EndsWith("Loading... 100%|", texts);
		Assert.Equal(Served(), File.ReadAllBytes(Bundle));
		Assert.Equal("1", PlayerPrefs.GetString("CurrentScenesVersion"));
		Assert.True(Play.Active("SceneHolder6(Clone)"));
	}

	// Levels up to 9 load at once (an odd one with the time-attack panel); leaving the game goes back to the menu.
	[Fact]
	public void J6_LevelUpToNineLoadsAtOnceAndTheGameReturnsToTheMenu()
	{
		PlayLevel(3, Play.Offline);
		string texts = "";
		Assert.True(Play.Until(() =>
		{
			if (Play.Active("TimeAttackObjects") && !Play.Active("RegularObjects")) texts += Play.TextOf("loadingText") + "|";
			return Play.Scene == "Level";
		}));
		// The bar fills from empty: 0 to 45 % a step a frame, then on to 100 %.
		Assert.StartsWith("Loading... 0%|Loading... 5%|", texts);
		Assert.Contains("Loading... 45%|Loading... 90%|", texts);
		Assert.EndsWith("Loading... 100%|", texts);
		Play.Do("wait 2");
		Assert.False(Directory.Exists(Path.GetDirectoryName(Bundle)));
		Play.Do("key Escape", "wait 1", "click PauseMenu QuitButton", "wait 1");
		Assert.Equal("Loading", Play.Scene);
		Play.Do("wait 5");
		Assert.Equal("Menu", Play.Scene);
		Assert.True(Play.Active("LevelMenu1"));
		// The menu's cross-promotion check loads the cached bundle again.
		Play.Do("wait 6");
		Assert.NotNull(AssetsController.Instance.getAssetBundle());
	}

	// The saved scenes version against the CDN's: the same reuses the cached bundle, a changed one downloads it
	// again, an unknown one ('*', offline) plays the cached bundle.
	[Theory]
	[InlineData(true, "1", true)]
	[InlineData(true, "0", false)]
	[InlineData(false, "0", true)]
	public void AssetsController_ComparesTheScenesVersion(bool online, string saved, bool reused)
	{
		PlayLevel(10, online ? Cdn.Root : Play.Offline, () =>
		{
			PlayerPrefs.SetString("CurrentScenesVersion", saved);
			Directory.CreateDirectory(Path.GetDirectoryName(Bundle));
			File.WriteAllText(Bundle, "cached");
		});
		Assert.True(Play.Until(() => Play.Scene == "Level"));
		Assert.Equal(reused ? Encoding.UTF8.GetBytes("cached") : Served(), File.ReadAllBytes(Bundle));
		Assert.Equal(reused ? saved : "1", PlayerPrefs.GetString("CurrentScenesVersion"));
		Assert.Equal(online ? '1' : '*', GeneralSettings.scenesVersionFromNet);
	}

	// No internet: the four versions stay unknown and Loading asks for the internet; a failing download shows the
	// error; both go back to the menu.
	[Theory]
	[InlineData(false, "TurnOnNetTextObjects", "turnOnNetText1", "Internet is needed to download new levels.")]
	[InlineData(true, "ErrorWhileDownloadingTextObjects", "errorText1", "There was an error while downloading new levels.")]
	public void J6_DownloadWithoutInternetOrFailingShowsItsTextAndReturnsToTheMenu(bool reachable, string panel, string label, string text)
	{
		PlayLevel(12, reachable ? failing.Value : Play.Offline);
		Assert.True(Play.Until(() => Play.Active(panel)));
		Assert.Equal(text, Play.TextOf(label));
		Assert.False(Play.Active("RegularObjects"));
		Assert.Equal("****", new string(new[] { GeneralSettings.scenesVersionFromNet, GeneralSettings.jsonVersionFromNet, GeneralSettings.crossPromoVersionFromNet, GeneralSettings.crossPromoJSONVersionFromNet }));
		Play.Do("wait 4");
		Assert.Equal("Menu", Play.Scene);
		Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(Bundle), "Level 7.unity3d")));
	}

	[Fact]
	public void J24_WiFiIconShowsOfflineAndItsMenuAsksToTurnWiFiOn()
	{
		BootTests.WorldMap(Play.Offline);
		Assert.True(Play.Until(() => Play.Active("WiFiIcon")));
		// With no cross-promotion bundle cached, the menu's check of it ends.
		Play.Do("wait 4");
		Assert.True(AssetsController.Instance.GetCheckingDone());
		Play.Do("click MenuController ClickOnTurnWiFiOnIcon", "wait 1");
		Assert.StartsWith("Please turn on your internet", Play.TextOf("wiFiNetworkCard"));
		Assert.False(Play.Active("SettingsSubMenu"));
		Play.Do("click MenuController CloseWiFiMenu", "wait 1");
		Assert.True(Play.Active("SettingsSubMenu"));
		Assert.True(Play.Get<Menu>("WorldMenu").IsOpen);
		Assert.False(Play.Get<Menu>("TurnWiFiOnMenu").IsOpen);
		Play.Do("click MenuController ClickOnTurnWiFiOnIcon", "wait 1", "click MenuController TurnWiFiOnMenuButton", "wait 1");
		Assert.Contains("TurnOnWiFi", Play.Log.ToString());
		Assert.False(Play.Get<Menu>("TurnWiFiOnMenu").IsOpen);
	}

	// Once the cross promotion's one-time check has run, the map's repeating check still follows the network.
	[Fact]
	public void J24_WiFiIconFollowsTheNetworkAfterAOneTimeCheck()
	{
		BootTests.WorldMap(Cdn.Root);
		Assert.True(Play.Until(() => AssetsController.Instance.getAssetBundle() != null));
		Assert.False(Play.Active("WiFiIcon"));
		EngineHost.WebRoot = Play.Offline;
		Assert.True(Play.Until(() => Play.Active("WiFiIcon"), 150));
		EngineHost.WebRoot = Cdn.Root;
		Assert.True(Play.Until(() => !Play.Active("WiFiIcon"), 150));
	}

	[Fact]
	public void J25_CrossPromotionShowsAGameFromTheCdnAndOpensItsStorePage()
	{
		Play.Start(online: true, beforeBoot: () =>
		{
			BootTests.Later();
			PlayerPrefs.SetString("choosenLanguage", "_fr");
		});
		Assert.True(Play.Until(() => Play.Active("crossPromoGameName") && Play.TextOf("crossPromoGameName") != ""));
		Assert.Equal("Détective Théière", Play.TextOf("crossPromoGameName"));
		Assert.NotNull(Play.Get<RawImage>("crossPromoGameImage").texture);
		Assert.False(Play.Active("WiFiIcon"));
		Play.Do("click MenuController StartCrossPromoOpenLink");
		Assert.Contains("OpenURL: market://details?id=com.example.teapotdetective&referrer=utm_source%3DMessyKitchen2%26utm_campaign%3DStartCP", Play.Log.ToString());
		Play.Do("click MenuController LogoHolderStartBtn", "wait 1", "key Escape", "wait 1");
		Assert.True(Play.Active("CrossPromoMenu"));
		Assert.Equal("Le Grenier Mécanique", Play.TextOf("Canvas/CrossPromoMenu/Game1/Name"));
		Play.Do("click MenuController OpenLink 0");
		Assert.Contains("OpenURL: market://details?id=com.example.clockworkattic&referrer=utm_source%3DMessyKitchen2%26utm_campaign%3DExitCP", Play.Log.ToString());
	}
}
