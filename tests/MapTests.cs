// The world map, the level map and its paged scroll, the map character, the quit dialog and the rate-us menu
// (J4, J5, J14, J15, J23), from a boot on saved progress.
using System;
using System.Linq;
using Lanredor.MenuScene;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;
using Xunit;

public class MapTests
{
	// Boots with the tutorial done and the given saved progress (online: once the cross promotion is loaded), then
	// taps start: the world map.
	static void WorldMap(Action progress = null, bool online = false)
	{
		Play.Start(online: online, beforeBoot: () =>
		{
			PlayerPrefs.SetInt("isTutorial", 1);
			progress?.Invoke();
		});
		// Polls up to 1500 frames, since the promoted game's name appears only once its data has
		// loaded; an empty name still counts as not ready.
		if (online) Play.Until(() => Play.Active("crossPromoGameName") && Play.TextOf("crossPromoGameName") != "", 1500);
		// The three-second wait comes before the start tap, so the button is tapped only after the
		// boot has settled into the Menu scene.
		Play.Do("wait 3", "click MenuController LogoHolderStartBtn", "wait 1");
	}

	// World 1 with its first `unlocked` levels open and the stars won in levels 1, 2, ...
	static Action Progress(int unlocked, params int[] stars) => () =>
	{
		// Entry i of stars goes to level i + 1, so Progress(1, 5, 5) saves five stars for levels 1
		// and 2.
		for (int i = 0; i < stars.Length; i++) PlayerPrefs.SetInt("starsWonLevel" + (i + 1), stars[i]);
		// Levels 1 to unlocked inclusive are marked open, and the count below must agree with
		// them.
		for (int i = 1; i <= unlocked; i++) PlayerPrefs.SetInt("unlockedLevel" + i, 1);
		// Only world 1's count is written; tests that open world 2 set its keys themselves.
		PlayerPrefs.SetInt("numberOfUnlockedLevelInWorld1", unlocked);
	};

	/// <summary>
	/// Worlds are indexed from 0, so Map(1) is the second world.
	/// </summary>
	static World Map(int world) => Play.Get<MenuController>("MenuController").worlds[world];

	/// <summary>
	/// Searches the whole log since the last start, because Play.Start clears it.
	/// </summary>
	static bool Logged(string line) => Play.Log.ToString().Contains(line);

	// Plays level 1 a moment and quits it through the pause menu, back to the Menu scene.
	static void PlayAndQuitLevel() =>
		Play.Do("click MenuController LoadLevel 0", "wait 5", "click GameController PauseGame", "wait 1", "click PauseMenu QuitButton", "wait 5");

	[Fact]
	public void J4_FortyStarsUnlockTheNextWorldWithItsAnimationAndItOpensItsLevels()
	{
		// Eight levels at five stars give the 40 of 50 needed for world 2.
		WorldMap(Progress(1, 5, 5, 5, 5, 5, 5, 5, 5));
		World second = Map(1);
		Assert.Equal("40/50", Map(0).stars.text);
		// Right after the map opens, world 2 is already saved as unlocked while its lock still
		// shows; the animation during the next two seconds plays the sound and hides it.
		Assert.True(second.lockInfo.activeInHierarchy);
		Assert.Equal(1, PlayerPrefs.GetInt("world2Unlocked"));
		Play.Do("wait 2");
		Assert.True(Logged("Sound: soundLevelUnlock"));
		Assert.False(second.lockInfo.activeInHierarchy);
		Assert.Equal("0/50", second.stars.text);
		// The world is saved as 1 after loading the second world's map.
		Play.Do("click MenuController LoadWorld 1", "wait 1");
		Assert.True(second.levelMenu.activeInHierarchy);
		Assert.True(second.playButtonsLevel[0].activeInHierarchy);
		Assert.Equal(1, PlayerPrefs.GetInt("world"));
	}

	[Theory]
	[InlineData(39, 0, false)] // one star short: locked, telling the stars it needs
	[InlineData(0, 1, true)] // unlocked before: open at once, without the unlock animation
	public void J4_NextWorldOpensAtFortyStarsOrWhenSavedOpen(int stars, int saved, bool open)
	{
		WorldMap(() =>
		{
			// Splits the total into five-star levels: for 39 that is (39 + 4) / 5 = 8 entries,
			// seven 5s and a 4; for 0 it is an empty array.
			Progress(1, Enumerable.Range(0, (stars + 4) / 5).Select(i => Math.Min(5, stars - 5 * i)).ToArray())();
			PlayerPrefs.SetInt("world2Unlocked", saved);
		});
		Play.Do("wait 3");
		World second = Map(1);
		Assert.Equal(open, second.starsCard.activeInHierarchy);
		Assert.Equal(!open, second.lockInfo.activeInHierarchy);
		// The saved flag is left as it was in both cases, so the map never writes it below 40
		// stars.
		Assert.Equal(saved, PlayerPrefs.GetInt("world2Unlocked"));
		// The unlock sound is absent in both cases: one stays locked, and the other opens without
		// animation.
		Assert.False(Logged("Sound: soundLevelUnlock"));
		if (!open) Assert.Equal("You need 40 stars to unlock the next world", Play.TextOf("LockText"));
	}

	[Fact]
	public void J5_LevelMapShowsStarsAndNextStarThenThreeStarsUnlockTheNextLevelToPlay()
	{
		WorldMap(() =>
		{
			Progress(1, 3)();
			// Points and fill are saved beside the three stars so the card shows a partly filled
			// star bar and a points-to-next-star text.
			PlayerPrefs.SetInt("pointsInLevel1", 500000);
			PlayerPrefs.SetFloat("fillAmountForStarsInLevel1", 0.6f);
		});
		Play.Do("click MenuController LoadWorld 0", "frames 2");
		World first = Map(0);
		Assert.Equal("3/5", first.numberOfStars[0].text);
		Assert.Equal(0.6f, first.mainMenuStarsInLevel[0].fillAmount, 3);
		// GetComponentsInChildren includes the object's own Transform and skips inactive children,
		// so subtracting one counts the active star children.
		Assert.Equal(3, first.mainMenuLevelBigStars[0].GetComponentsInChildren<Transform>().Length - 1);
		Assert.Equal("Points to next star: 300,000", first.pointsToNextStar[0].text);
		// The lock is still shown in the first frames; the three-second wait lets the unlock
		// animation remove it and save level 2 as open.
		Assert.True(first.locks[0].activeSelf);
		Play.Do("wait 3");
		Assert.True(Logged("Sound: soundLevelUnlock"));
		Assert.False(first.locks[0].activeSelf);
		Assert.True(Play.Active("Level2"));
		Assert.True(first.playButtonsLevel[1].activeInHierarchy);
		Assert.Equal(1, PlayerPrefs.GetInt("unlockedLevel2"));
		Assert.Equal(2, PlayerPrefs.GetInt("numberOfUnlockedLevelInWorld1"));
		// LoadLevel takes a 0-based index, so 1 plays level 2, which is also what currentLevel
		// reports.
		Play.Do("click MenuController LoadLevel 1", "wait 5");
		Assert.Equal("Level", Play.Scene);
		Assert.Equal(1, GeneralSettings.currentLevel);
	}

	[Theory]
	[InlineData(0, "You need 3 stars to unlock this level")]
	[InlineData(1, "You need 2 stars to unlock this level")]
	[InlineData(2, "You need 1 star to unlock this level")]
	public void J5_LockedLevelTellsTheStarsStillNeededAndLaterOnesSayLocked(int stars, string text)
	{
		WorldMap(Progress(1, stars));
		Play.Do("click MenuController LoadWorld 0", "frames 2");
		Assert.Equal(text, Map(0).unlockNextLevel[0].text);
		// Only the first locked level names a star count; the next one reads just Locked.
		Assert.Equal("Locked", Map(0).unlockNextLevel[1].text);
		Assert.True(Map(0).locks[0].activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("unlockedLevel2"));
	}

	[Fact]
	public void J5_FirstLevelOfEachTenIsOpenFromTheStart()
	{
		WorldMap(() => PlayerPrefs.SetInt("world2Unlocked", 1));
		Play.Do("click MenuController LoadWorld 1", "wait 1");
		Assert.True(Map(1).playButtonsLevel[0].activeSelf);
		Assert.True(Map(1).locks[0].activeSelf);
		// Levels 1 and 11 open, 2 and 12 stay closed: the first level of each ten starts open even
		// with no stars.
		Assert.Equal(new[] { 1, 0, 1, 0 }, new[] { 1, 2, 11, 12 }.Select(n => PlayerPrefs.GetInt("unlockedLevel" + n)));
	}

	[Theory]
	[InlineData(10, "Level2")] // a quick swipe steps one page on
	[InlineData(40, "Level1")] // a slow one eases to the nearest page
	public void J5_SwipeStepsAPageWhenQuickElseSnapsToTheNearest(int frames, string shown)
	{
		WorldMap();
		Play.Do("click MenuController LoadWorld 0", "wait 1");
		HorizontalScrollSnap snap = Play.Get<HorizontalScrollSnap>("ScrollView");
		// A pointer with no event system is enough to drive the snap's drag handlers directly.
		PointerEventData finger = new PointerEventData(null);
		snap.OnBeginDrag(finger);
		// Moves the pages by hand by 30 % of the screen width between the begin and end of the
		// drag. The frame count in between sets the swipe's speed.
		snap.ScreensContainer.localPosition += new Vector3(-0.3f * Screen.width, 0, 0);
		Play.Do("frames " + frames);
		snap.OnEndDrag(finger);
		Play.Do("wait 1");
		Assert.True(Play.Active(shown));
		// The test counts swipes shorter than 30 frames as quick, and only those play the scroll
		// sound.
		Assert.Equal(frames < 30, Logged("Sound: soundMenusScroll"));
	}

	[Theory]
	[InlineData(1, 3, "LeftButton", "ScrollLeftToUnlocked", "Level1")] // swiped two levels past the last unlocked
	[InlineData(4, 0, "RightButton", "ScrollRightToUnlocked", "Level4")] // the map opens on level 1, three before it
	public void J5_ArrowShowsAwayFromTheLastUnlockedLevelAndScrollsBackToIt(int unlocked, int swipes, string arrow, string scroll, string shown)
	{
		WorldMap(Progress(unlocked));
		Play.Do("click MenuController LoadWorld 0", "wait 1");
		// Each swipe is followed by a wait so the snap settles before the next one starts.
		for (int i = 0; i < swipes; i++) Play.Do("drag -400 0", "wait 1");
		Assert.True(Play.Active(arrow));
		// Tapping the arrow's scroll action brings the view back to the last unlocked level and
		// hides the arrow.
		Play.Do("click ScrollView " + scroll, "wait 2");
		Assert.True(Play.Active(shown));
		Assert.False(Play.Active(arrow));
	}

	// World 2 opened after world 1: its cards tell the points to the next star, and its arrow leads to its own last
	// open level.
	[Fact]
	public void J5_WorldTwoAfterWorldOneShowsItsPointsAndItsArrowLeadsToItsLastOpenLevel()
	{
		WorldMap(() =>
		{
			Progress(10)();
			PlayerPrefs.SetInt("world2Unlocked", 1);
			for (int i = 11; i <= 14; i++) PlayerPrefs.SetInt("unlockedLevel" + i, 1);
			PlayerPrefs.SetInt("numberOfUnlockedLevelInWorld2", 4);
		});
		// World 1 is opened and left with Escape first, so world 2's map is built after world 1's.
		Play.Do("click MenuController LoadWorld 0", "wait 1", "key Escape", "wait 1", "click MenuController LoadWorld 1", "wait 1");
		Assert.Equal("Points to next star: 40,000", Map(1).pointsToNextStar[0].text);
		Assert.False(Play.Active("RightButton"));
		// Positive drags move the opposite way from the earlier test's, away from level 14 where
		// the arrow is hidden.
		for (int i = 0; i < 3; i++) Play.Do("drag 400 0", "wait 1");
		Assert.True(Play.Active("Level12"));
		Assert.True(Play.Active("RightButton"));
		Play.Do("click ScrollView ScrollRightToUnlocked", "wait 2");
		Assert.True(Play.Active("Level14"));
		Assert.False(Play.Active("RightButton"));
	}

	// The last page removed while it is shown: the view goes to the new last page.
	[Fact]
	public void J5_RemovingTheLastPageWhileItIsShownShowsTheNewLastPage()
	{
		WorldMap();
		Play.Do("click MenuController LoadWorld 0", "wait 1");
		HorizontalScrollSnap snap = Play.Get<HorizontalScrollSnap>("ScrollView");
		while (snap.CurrentPage < 14) snap.NextScreen();
		snap.RemoveChild(14, out GameObject removed);
		// Removing the shown last page moves the view to index 13, and NextScreen cannot go past
		// it.
		Assert.Equal(13, snap.CurrentPage);
		snap.NextScreen();
		Assert.Equal(13, snap.CurrentPage);
		// Added back, the page can be reached again.
		snap.AddChild(removed);
		snap.NextScreen();
		Assert.Equal(14, snap.CurrentPage);
	}

	[Fact]
	public void J14_CharacterTellsTheStarsStillNeededWhenLevelNineOpensThenSkipAndClose()
	{
		// Eight levels at three stars give 24, so the character says 40 − 24 = 16 more stars are
		// needed.
		WorldMap(Progress(8, 3, 3, 3, 3, 3, 3, 3, 3));
		Play.Do("click MenuController LoadWorld 0", "wait 2.2");
		Assert.True(Play.Active("CharacterMenu"));
		Assert.False(Play.Active("SettingsSubMenu"));
		// SkipText shows the whole sentence at once instead of waiting for it to be typed.
		Play.Do("click CharacterMenu SkipText");
		Assert.Equal("Hello! You need 16 more stars to unlock the new world! You're very close!", Play.TextOf("frameText"));
		Assert.True(Play.Active("tapToContinueText"));
		Play.Do("click CharacterMenu CloseCharacterMenu");
		Assert.False(Play.Active("CharacterMenu"));
		Assert.True(Play.Active("SettingsSubMenu"));
		// The saved flag marks this first phase as shown.
		Assert.Equal(1, PlayerPrefs.GetInt("isCharacterMenuShown1x1"));
	}

	[Theory]
	[InlineData(new[] { 5, 5, 5, 5, 5, 5, 5, 1, 3 }, "Hi! You need 1 more star to unlock the new world! Keep playing!", "isCharacterMenuShown2x1", "LevelMenu1")] // level 10 opens at 39 stars
	[InlineData(new[] { 5, 5, 5, 5, 5, 5, 5, 5 }, "Hi! You collected 40 stars and unlocked the new world! Congratulations!", "isCharacterMenuShown3x1", "WorldMenu")] // 40 stars
	public void J14_CharacterPhasesAfterTheFirstVisit(int[] stars, string says, string saved, string after)
	{
		WorldMap(() =>
		{
			Progress(9, stars)();
			// Marks the first phase as seen so the character moves on to a later one.
			PlayerPrefs.SetInt("isCharacterMenuShown1x1", 1);
		});
		Play.Do("click MenuController LoadWorld 0", "wait 3", "click CharacterMenu SkipText");
		Assert.Equal(says, Play.TextOf("frameText"));
		Play.Do("click CharacterMenu CloseCharacterMenu", "wait 1");
		Assert.True(Play.Active(after));
		Assert.Equal(1, PlayerPrefs.GetInt(saved));
	}

	[Fact]
	public void J14_GameCompletedShowsOtherGamesAndBackReturnsToTheLevels()
	{
		WorldMap(() =>
		{
			// Online with a second app start, so the cross promotion is loaded. Three stars on
			// level 20 lead to the game-completed message after the level is left.
			PlayerPrefs.SetInt("numberOfAppStarts", 1);
			PlayerPrefs.SetInt("world2Unlocked", 1);
			PlayerPrefs.SetInt("starsWonLevel20", 3);
		}, online: true);
		PlayAndQuitLevel();
		Play.Do("click CharacterMenu SkipText");
		Assert.StartsWith("Congratulations, you successfully completed the game.", Play.TextOf("frameText"));
		Assert.True(Play.Active("Canvas/CrossPromoMenu/BackButton"));
		// Closing the character leaves the cross-promotion list shown; its back button returns to
		// the level map.
		Play.Do("click CharacterMenu CloseCharacterMenu", "click MenuController CrossPromoMenuBackButton", "wait 1");
		Assert.False(Play.Active("CrossPromoMenu"));
		Assert.True(Play.Active("LevelMenu1"));
	}

	// The dialog's Yes button passes 1 and No 0; without the cross promotion the character's QuitGameButton swaps them.
	[Fact]
	public void J15_EscapeOnWorldMapAsksThroughTheCharacterNoGoesBackYesQuits()
	{
		WorldMap();
		Play.Do("key Escape", "wait 3");
		Assert.Equal("Do you want to leave this game?", Play.TextOf("frameText"));
		Assert.True(Play.Active("YesNoButtons"));
		// The second Escape is pressed while the dialog is open before the button is tapped.
		// Passing 0 here keeps the game running and returns to the world map.
		Play.Do("key Escape", "click CharacterMenu QuitGameButton 0", "wait 1");
		Assert.False(Play.Active("CharacterMenu"));
		Assert.True(Play.Active("WorldMenu"));
		Assert.False(EngineHost.QuitRequested);
		// The character is skipped and the button tapped with no wait in between, and 1 requests
		// the quit.
		Play.Do("key Escape", "click CharacterMenu SkipText", "click CharacterMenu QuitGameButton 1");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void J15_WithCrossPromotionYesKeepsTheGamesListAndNextEscapeAsksToLeave()
	{
		// A second start online makes the first Escape offer the new games instead of the quit
		// question.
		WorldMap(() => PlayerPrefs.SetInt("numberOfAppStarts", 1), online: true);
		Play.Do("key Escape", "wait 3");
		Assert.Equal("Are you ready for our new games?", Play.TextOf("frameText"));
		Assert.True(Play.Active("CrossPromoMenu"));
		// Answering yes keeps the games list shown, and the next Escape then asks about leaving
		// the game.
		Play.Do("click CharacterMenu QuitGameButton 1", "key Escape", "wait 3");
		Assert.True(Play.Active("CrossPromoMenu"));
		Assert.Equal("Do you want to leave this game?", Play.TextOf("frameText"));
		Play.Do("click CharacterMenu QuitGameButton 0", "wait 1");
		Assert.True(Play.Active("WorldMenu"));
		Assert.False(Play.Active("CrossPromoMenu"));
		// The black background is also hidden once the player stays.
		Assert.False(Play.Active("BlackBackground"));
		Assert.False(EngineHost.QuitRequested);
	}

	[Fact]
	public void J23_BackFromTheFirstLevelAtThreeStarsAsksToRateAndEscapeClosesIt()
	{
		// Three stars on level 1 are what the test sets before a play of that level leads to the
		// rate-us menu.
		WorldMap(Progress(1, 3));
		PlayAndQuitLevel();
		Assert.True(Play.Active("RateUsMenu"));
		Assert.Equal("RATE", Play.TextOf("rateBtn"));
		Play.Do("key Escape", "wait 1");
		Assert.False(Play.Active("RateUsMenu"));
		Assert.True(Play.Active("LevelMenu1"));
		Assert.True(Play.Active("SettingsSubMenu"));
	}

	[Theory]
	[InlineData(1, 1, true)] // second start
	[InlineData(3, 1, false)] // fourth start
	[InlineData(1, 0, false)] // the player rated: never again
	public void J23_RateUsAfterAGameOnTheSecondOrThirdStartOnly(int savedStarts, int remindLater, bool shown)
	{
		WorldMap(() =>
		{
			// Saved starts count the earlier boots, so 1 makes this the second start. A remind
			// flag of 0 stands for a player who has already rated.
			PlayerPrefs.SetInt("numberOfAppStarts", savedStarts);
			PlayerPrefs.SetInt("remindMeLater", remindLater);
		});
		// Set after the boot because Play.Start clears the game's static fields before booting.
		GeneralSettings.gamesInSession = 1; // as the finish card's Continue counts a played game
		PlayAndQuitLevel();
		Assert.Equal(shown, Play.Active("RateUsMenu"));
		// Whether or not rate-us shows, the level map is open behind it.
		Assert.True(Play.Active("LevelMenu1"));
	}
}
