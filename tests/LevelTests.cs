// A level played from the title screen: regular and time-attack games, wrong taps, hints, pause, the finish cards,
// the level character and the level camera.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The tests drive the game through Play commands and read the results from the GameController's
/// fields, the saved PlayerPrefs and the log lines.
/// </summary>
public class LevelTests
{
	// From the title screen to level index `level` of the first world, the tutorial done, through the level scene's
	// first frame; onLevel runs in that frame once the level's texts are loaded, before the character starts.
	public static GameControllerBaseClass StartLevel(int level, Action beforeBoot = null, Action onLevel = null)
	{
		// The caller's beforeBoot runs after isTutorial is set, so it can still change that value
		// or any other saved value.
		Play.Start(beforeBoot: () => { PlayerPrefs.SetInt("isTutorial", 1); beforeBoot?.Invoke(); });
		Play.Do("wait 3", "click MenuController LogoHolderStartBtn", "wait 3", "click MenuController LoadWorld 0", "wait 2", "click MenuController LoadLevel " + level);
		while (Play.Scene != "Level") Play.Do("frames 1");
		// The added component's Start is called on the next frame, which is played just below, so
		// run is set before that call.
		if (onLevel != null) Play.Get("LevelsMenuTexts").AddComponent<OnStart>().run = onLevel;
		Play.Do("frames 1");
		return Play.Get<GameControllerBaseClass>("GameController");
	}

	/// <summary>
	/// The component has one job: it calls run once from Start, so run must be set before the first
	/// frame after it is added.
	/// </summary>
	class OnStart : MonoBehaviour
	{
		public Action run;
		void Start() => run();
	}

	// Runs until the game has started (at most ten seconds), then `seconds` more, off the timer's second boundaries.
	static void Played(string seconds)
	{
		// The loop stops as soon as startGame turns true, and the assert fails the test if 300
		// frames pass without it.
		for (int i = 0; i < 300 && !Variables.startGame; i++) Play.Do("frames 1");
		Assert.True(Variables.startGame);
		Play.Do("wait " + seconds);
	}

	/// <summary>
	/// A slot with nothing left to find shows an empty text; after the last find all three are "".
	/// </summary>
	public static string[] Listed(GameControllerBaseClass game) => new[] { game.item1text.text, game.item2text.text, game.item3text.text };

	// Taps a listed object by its word (the English word names it).
	public static string FindListed(GameControllerBaseClass game)
	{
		// First throws when all three slots are empty, so call this only while objects remain.
		string word = Listed(game).First(w => w.Length > 0);
		Play.Do("tap " + word);
		return word;
	}

	/// <summary>
	/// Lines are trimmed and must match whole, so "\r" endings are ignored and "Sound: soundHint"
	/// does not count "Sound: soundHintInactivity".
	/// </summary>
	public static int Count(string line) => Play.Log.ToString().Split('\n').Count(l => l.Trim() == line);

	[Fact]
	public void J7_RegularLevelFindsListedObjectsWithCombosAndWinsAfterFour()
	{
		GameControllerBaseClass game = StartLevel(0);
		Play.Do("frames 1");
		Assert.True(Play.Active("HolderReady"));
		Assert.Equal("READY", Play.TextOf("ready"));
		Played("2.5");
		Assert.False(Play.Active("HolderReady"));
		Assert.Equal("00:02", game.timeText.text);
		Assert.Equal(3, Listed(game).Distinct().Count(w => Play.Get(w).GetComponent<Collider2D>().enabled));
		List<int> points = new List<int>();
		List<string> multipliers = new List<string>();
		for (int i = 0; i < 3; i++)
		{
			string word = FindListed(game);
			points.Add(game.pointsSum);
			multipliers.Add(game.bingoMultiplierText.text);
			Assert.Equal(Play.Get(word).transform.Find("AnimationHolder/Pivot").position, game.bingos.bingo.transform.position);
			Assert.DoesNotContain(word, Listed(game));
		}
		// Each find adds 10000 times the combo multiplier: 10000, then +20000 = 30000, then +30000
		// = 60000, and the fourth find adds +40000 = 100000.
		Assert.Equal(new[] { 10000, 30000, 60000 }, points);
		Assert.Equal(new[] { "X1", "X2", "X3" }, multipliers);
		Assert.Equal(3, Count("Sound: soundCorrect"));
		FindListed(game);
		Assert.Equal(100000, game.pointsSum);
		Assert.Equal(new[] { "", "", "" }, Listed(game));
		Play.Do("wait 2");
		Assert.True(Play.Active("HighScoreMenu"));
		// The game number of level 1 moves on to 2 once a regular game is finished.
		Assert.Equal(2, PlayerPrefs.GetInt("gameNumberInLevel1"));
		Assert.Equal(100000, PlayerPrefs.GetInt("pointsInLevel1"));
	}

	[Fact]
	public void J8_TimeAttackCountsDownWithTheClockAndEndsAtZero()
	{
		GameControllerBaseClass game = StartLevel(1);
		Played("2.5");
		// The clock counts down in shown whole seconds: 2.5 s into play it reads 00:28, and 23 s
		// later it reads 00:05.
		Assert.Equal("00:28", game.timeText.text);
		Play.Do("wait 23");
		Assert.Equal("00:05", game.timeText.text);
		Assert.Equal(0, Count("Sound: soundClock"));
		Play.Do("wait 5");
		Assert.Equal("00:00", game.timeText.text);
		Assert.Equal(5, Count("Sound: soundClock"));
		Play.Do("wait 2");
		Assert.True(Play.Active("HighScoreMenu"));
		Assert.Equal(1, PlayerPrefs.GetInt("gameNumberInLevel2"));
		// A hint leaves 200 after costing fifty, so the start balance is 250, and this finish adds
		// 20 coins.
		Assert.Equal(270, PlayerPrefs.GetInt("coins"));
	}

	[Fact]
	public void J8_TimeAttackEndsWhenAllObjectsAreFound()
	{
		GameControllerBaseClass game = StartLevel(1);
		Play.Do("wait 5");
		for (int i = 0; i < 32; i++) FindListed(game);
		Assert.Equal(32, game.numberOfHiddenObjects);
		Play.Do("wait 2");
		Assert.True(Play.Active("HighScoreMenu"));
		// The clock has not reached zero, which shows that the last find ended the game and the
		// timer did not.
		Assert.NotEqual("00:00", game.timeText.text);
	}

	[Fact]
	public void J9_FiveQuickWrongTapsOpenThePenaltyPauseThenTheGameGoesOn()
	{
		GameControllerBaseClass game = StartLevel(0);
		// The point (800, 500) is taken to hit no object, so each tap there counts as wrong.
		Play.Do("wait 5", "tap 800 500");
		Vector3 marker = GameObject.FindGameObjectWithTag("WrongAnswer").transform.position;
		Vector3 tapped = Camera.main.ScreenToWorldPoint(new Vector3(800, 500, 0));
		// Only x and y are compared, because the marker's depth differs from the camera's world
		// point.
		Assert.Equal(new Vector2(tapped.x, tapped.y), new Vector2(marker.x, marker.y));
		Assert.Equal(1, Count("Sound: soundWrong"));
		Play.Do("tap 800 500", "tap 800 500", "tap 800 500");
		Assert.False(Play.Active("PenaltyPauseMenu"));
		// The fifth quick tap opens the penalty, and the two frames give the menu time to show.
		Play.Do("tap 800 500", "frames 2");
		Assert.True(Play.Active("PenaltyPauseMenu"));
		Assert.False(Variables.startGame);
		Play.Do("wait 1");
		Assert.Equal("3", Play.TextOf("Canvas/PenaltyPauseMenu/Numbers/Time"));
		Assert.False(Play.Active("Canvas/PenaltyPauseMenu/ContinueButton"));
		Play.Do("wait 4.2");
		Assert.False(Play.Active("Numbers"));
		Assert.True(Play.Active("Canvas/PenaltyPauseMenu/ContinueButton"));
		Play.Do("click GameController ResumeGame", "wait 2");
		Assert.False(Play.Active("PenaltyPauseMenu"));
		Assert.True(Variables.startGame);
		FindListed(game);
		// numberOfHiddenObjects counts the objects found, so a value of 1 shows that finds count
		// again after resuming.
		Assert.Equal(1, game.numberOfHiddenObjects);
	}

	[Fact]
	public void J10_HintCostsFiftyCoinsAndMarksAnObjectStillToFind()
	{
		GameControllerBaseClass game = StartLevel(0);
		Play.Do("wait 5", "click GameController Hint", "frames 1");
		Assert.Equal(200, PlayerPrefs.GetInt("coins"));
		Assert.False(game.hints.btnHint.interactable);
		// Single fails unless exactly one object's pivot sits where the hint marker is.
		GameObject marked = game.hiddenObjectsInThisGame.Single(o => o.transform.Find("AnimationHolder/Pivot").position == game.hints.hint.transform.position);
		Assert.Contains(marked.name, Listed(game));
		Play.Do("wait 0.3");
		Assert.Equal(1, Count("Sound: soundHint"));
		Play.Do("wait 1.5");
		Assert.False(Play.Active("Hint"));
		Assert.True(game.hints.btnHint.interactable);
	}

	[Fact]
	public void J11_PauseResumeMusicSoundAndQuitALevel()
	{
		GameControllerBaseClass game = StartLevel(0);
		Play.Do("wait 5", "click GameController PauseGame", "wait 2");
		Assert.True(Play.Active("PauseMenu"));
		Assert.False(Play.Active("GameplayMenu"));
		// The level's scene holder is hidden during the pause, so the objects cannot be seen.
		Assert.False(Play.Active("SceneHolder1(Clone)"));
		Assert.True(Variables.pauseOn);
		string paused = game.timeText.text;
		Play.Do("wait 2");
		Assert.Equal(paused, game.timeText.text);
		// Escape toggles the pause: the first press resumes the game and the next press pauses it
		// again.
		Play.Do("key Escape", "wait 2");
		Assert.False(Play.Active("PauseMenu"));
		Assert.True(Play.Active("GameplayMenu"));
		Assert.NotEqual(paused, game.timeText.text);
		Play.Do("key Escape", "wait 2");
		Assert.True(Play.Active("PauseMenu"));
		Play.Do("click PauseMenu BackgroundMusicButton", "click PauseMenu ClickSoundButton");
		// Each button turns its setting off, which is saved as 0.
		Assert.Equal(0, PlayerPrefs.GetInt("musicOnOff"));
		Assert.Equal(0, PlayerPrefs.GetInt("soundOnOff"));
		Play.Do("click PauseMenu QuitButton", "frames 1");
		Assert.Equal("Loading", Play.Scene);
		Play.Do("wait 6");
		Assert.Equal("Menu", Play.Scene);
	}

	[Fact]
	public void J12_FinishShowsTheCardsFillsTheStarsAndContinueSaves()
	{
		GameControllerBaseClass game = StartLevel(0);
		Play.Do("wait 5");
		for (int i = 0; i < 4; i++) FindListed(game);
		Play.Do("wait 2");
		Assert.True(Play.Active("HighScoreCard"));
		Assert.False(Play.Active("PointsWonCard"));
		Assert.Equal(270, GeneralSettings.coins);
		Play.Do("wait 5");
		Assert.True(Play.Active("CoinsRewardCard"));
		Assert.True(Play.Active("StarsInfoCard"));
		Play.Do("wait 2");
		Assert.True(Play.Active("BigStar1"));
		Assert.False(Play.Active("BigStar2"));
		Play.Do("wait 6");
		Assert.Equal("1/5", Play.TextOf("Canvas/HighScoreMenu/NextStarCard/numberOfStars"));
		Assert.True(Play.Active("Canvas/HighScoreMenu/ContinueButton"));
		Play.Do("click HighScoreMenu ContinueBtn", "frames 1");
		Assert.Equal("Loading", Play.Scene);
		Assert.Equal(1, PlayerPrefs.GetInt("starsWonLevel1"));
		Assert.Equal(100000, PlayerPrefs.GetInt("highScoreInLevel1"));
		// One star and a fill of 0.275 for 100000 points match the level-1 case of the star
		// threshold theory.
		Assert.Equal(0.275f, PlayerPrefs.GetFloat("fillAmountForStarsInLevel1"), 2);
		Play.Do("wait 6");
		Assert.Equal("Menu", Play.Scene);
	}

	[Fact]
	public void J13_WithNoSentencesTheCharacterHandsOverToReadyGo()
	{
		GameControllerBaseClass game = StartLevel(0);
		Assert.False(Play.Active("CharacterMenu"));
		Assert.True(Play.Active("HolderReady"));
		Assert.False(Variables.startGame);
		// Without character sentences, ready-go runs alone, and play starts within three seconds.
		Play.Do("wait 3");
		Assert.True(Play.Active("GameplayMenu"));
		Assert.True(Variables.startGame);
	}

	[Fact]
	public void J17_PinchZoomsAndADragPansWithoutFindingAnything()
	{
		GameControllerBaseClass game = StartLevel(0);
		Play.Do("wait 5", "pinch in");
		Play.Do("tap " + Listed(game)[0], "wait 1");
		// The tap right after the pinch finds nothing, so the found count stays 0.
		Assert.Equal(0, game.numberOfHiddenObjects);
		Assert.Equal(2.5f, Camera.main.orthographicSize);
		Assert.True(Variables.isZoomedIn);
		Play.Do("drag -200 -100");
		Vector3 moved = Camera.main.transform.position;
		Assert.True(moved.x > 0 && moved.y > 0);
		// A far drag is clamped to the level's edge: x stops at 5.1·aspect − 2.5·aspect =
		// 2.6·aspect (about 4.62 at 16:9), and y stops at 5.1 − 2.5 = 2.6.
		Play.Do("drag -5000 -5000");
		float halfWidth = 2.5f * Screen.width / Screen.height;
		Assert.Equal(new Vector2(5.1f * Screen.width / Screen.height - halfWidth, 2.6f), (Vector2)Camera.main.transform.position);
		// Drags neither count as wrong taps nor find objects.
		Assert.Equal(0, game.numberOfWrongAnswers + game.numberOfHiddenObjects);
		Play.Do("pinch out", "wait 1");
		Assert.Equal(5.1f, Camera.main.orthographicSize);
		Assert.False(Variables.isZoomedIn);
	}
}
