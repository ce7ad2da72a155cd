// The weighted random index (J28) and the menu switching helpers and small scene parts (J30).
using System.Linq;
using Lanredor.MenuScene;
using UnityEngine;
using Xunit;

public class MenuPartsTests
{
	[Theory]
	[InlineData(new float[] { 1, 3 }, new[] { 0.25, 0.75 })]
	[InlineData(new float[] { 3, 3, 0 }, new[] { 0.5, 0.5, 0 })] // the first donor falls below the mean and borrows in turn
	public void J28_FastSampleDrawsEachIndexInProportionToItsWeight(float[] weights, double[] shares)
	{
		// Draws 40,000 samples and checks each index's share to within 0.02. For weights 1 and 3
		// the expected shares are 1/4 and 3/4; a zero weight must stay within 2 % of the draws.
		FastSample sample = new FastSample(weights);
		int[] counts = new int[weights.Length];
		for (int i = 0; i < 40000; i++) counts[sample.Next()]++;
		for (int i = 0; i < shares.Length; i++) Assert.InRange(counts[i] / 40000.0, shares[i] - 0.02, shares[i] + 0.02);
	}

	[Fact]
	public void J30_MenuManagerShowsClosesAndLoadsAsTheMenuSceneUsesIt()
	{
		// A plain boot with the tutorial marked done, left three seconds to reach the logo menu.
		Play.Start(beforeBoot: () => PlayerPrefs.SetInt("isTutorial", 1));
		Play.Do("wait 3");
		MenuManager manager = Play.Get<MenuManager>("Canvas");
		var menus = Play.Get<MenuController>("MenuController").menus;
		Menu background = Play.Get<Menu>("Background");
		// Reads the Menu component that carries each menu's open state.
		Menu Of(GameObject menu) => menu.GetComponent<Menu>();

		// ShowMenu closes the current menu and opens the given one together with the background.
		manager.ShowMenu(menus.settings);
		Assert.Equal((false, true, true), (Of(menus.logo).IsOpen, Of(menus.settings).IsOpen, background.IsOpen));
		// The closed menu's object is deactivated only after its close animation, hence the wait.
		Play.Do("wait 2");
		Assert.False(menus.logo.activeSelf);
		// Showing the character menu hides the background object.
		manager.ShowMenu(menus.character);
		Assert.False(background.gameObject.activeSelf);
		// The button-click variant also closes the previous menu and plays the click sound.
		manager.ShowMenuOnButtonClick(menus.language);
		Assert.Equal((false, true), (Of(menus.character).IsOpen, Of(menus.language).IsOpen));
		Assert.Contains("Sound: soundClick", Play.Log.ToString());
		manager.ShowMenuWithoutClosePreviousMenu(menus.rateUs);
		Assert.Equal((true, true), (Of(menus.language).IsOpen, Of(menus.rateUs).IsOpen));
		manager.CloseMenu(menus.rateUs);
		// CloseMenu leaves CurrentMenu pointing at the menu it just closed.
		Assert.Equal((false, Of(menus.rateUs)), (Of(menus.rateUs).IsOpen, manager.CurrentMenu));
		manager.ShowMenuWithoutAnimator(menus.feedback);
		// Without the animator, the object is activated but never marked open.
		Assert.Equal((true, false), (menus.feedback.activeSelf, Of(menus.feedback).IsOpen));
		manager.ShowMenuMapBottom(); // entry 9 of the hidden objects
		Assert.Equal((false, true), (menus.rateUs.activeSelf, Of(manager.disabledObjects[9]).IsOpen));
		manager.ShowMenuStory(); // entry 10
		// Opening the story closes the map bottom opened just before.
		Assert.Equal((false, true, true), (Of(manager.disabledObjects[9]).IsOpen, manager.disabledObjects[10].activeSelf, manager.CurrentMenu.IsOpen));
		manager.DisableObject(menus.feedback);
		manager.EnableObject(menus.videoForCoins);
		Assert.Equal((false, true), (menus.feedback.activeSelf, menus.videoForCoins.activeSelf));

		Play.Do("wait 1");
		// After a one-second wait, PlayAnimation restarts the named state from its beginning, so
		// its normalized time is near zero.
		manager.PlayAnimation("Shake");
		Assert.True(manager.menuAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.01f);
		manager.LoadSceneAsync("Loading");
		// The asynchronous load needs a couple of frames before the active scene changes.
		Play.Do("frames 2");
		Assert.Equal("Loading", Play.Scene);
	}

	[Fact]
	public void J30_PlayOpenAnimationKeepsOneOpenAndASecondTapClosesIt()
	{
		Play.Start(beforeBoot: () => PlayerPrefs.SetInt("isTutorial", 1));
		Play.Do("wait 3");
		MenuManager manager = Play.Get<MenuManager>("Canvas");
		var menus = Play.Get<MenuController>("MenuController").menus;
		Animator a = menus.settings.GetComponent<Animator>(), b = menus.language.GetComponent<Animator>();

		// The manager keeps at most one object open: opening b closes a. Opening b again closes it
		// and clears openObject, and a third call reopens it.
		manager.PlayOpenAnimation(a);
		Assert.Equal((true, true), (menus.settings.activeSelf, a.GetBool("IsOpen")));
		manager.PlayOpenAnimation(b);
		Assert.Equal((false, true), (a.GetBool("IsOpen"), b.GetBool("IsOpen")));
		manager.PlayOpenAnimation(b);
		Assert.False(b.GetBool("IsOpen"));
		Assert.Null(manager.openObject);
		manager.PlayOpenAnimation(b);
		Assert.Equal((true, b), (b.GetBool("IsOpen"), manager.openObject));
		manager.LoadScene("Loading");
		Play.Do("frames 2");
		Assert.Equal("Loading", Play.Scene);
	}

	[Fact]
	public void J30_LevelLeavesFallOnTimeAndWrongTapMarkersArePooled()
	{
		Play.Start(beforeBoot: () => PlayerPrefs.SetInt("isTutorial", 1));
		Play.Do("wait 3", "click MenuController LogoHolderStartBtn", "wait 1", "click MenuController LoadLevel 0");
		// Polls up to 300 frames for the Level scene, then two more frames so its objects start.
		for (int i = 0; i < 300 && Play.Scene != "Level"; i++) Play.Do("frames 1");
		Play.Do("frames 2");
		ParticleSystem leaves = Play.Get<ParticleSystem>("LeavesParticles");
		Assert.False(leaves.isPlaying);
		Play.Do("wait 5");
		// The level's leaves stay still at first and start within five seconds.
		Assert.True(leaves.isPlaying);

		GameObject steady = new GameObject("Steady");
		ParticleSystem particles = steady.AddComponent<ParticleSystem>();
		// An extra continuous controller on a new object starts its particles after about 15
		// seconds. When stopped, they start again within the next 15.
		steady.AddComponent<LeavesParticlesController>().continuous = true;
		Play.Do("wait 15.1");
		Assert.True(particles.isPlaying);
		particles.Stop();
		Play.Do("wait 15");
		Assert.True(particles.isPlaying);

		WrongAnswerObjectPooler pool = WrongAnswerObjectPooler.instance;
		// The pool starts with five markers. A sixth request with all five in use adds one, a
		// released marker is handed out again, and with growth off a full pool returns null.
		Assert.Equal(5, pool.canvas.transform.childCount);
		GameObject[] markers = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			markers[i] = pool.GetPooledObject();
			markers[i].SetActive(true);
		}
		Assert.Equal(6, markers.Distinct().Count());
		Assert.Equal(6, pool.canvas.transform.childCount);
		markers[2].SetActive(false);
		Assert.Same(markers[2], pool.GetPooledObject());
		markers[2].SetActive(true);
		pool.willGrow = false;
		Assert.Null(pool.GetPooledObject());
	}
}
