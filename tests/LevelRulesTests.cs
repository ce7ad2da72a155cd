// The rules under the level jobs: star thresholds and the finish bar, combos, games of a level, wrong taps, hints,
// interstitials and the level character's branches.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelRulesTests
{
	static GameControllerBaseClass Level => Play.Get<GameControllerBaseClass>("GameController");

	// Points the level had before: the points-won card (high score kept above) tells the distance to the next star.
	[Theory]
	[InlineData(4, 0, 0, 0.167f, 20000)]
	[InlineData(0, 0, 1, 0.275f, 100000)]
	[InlineData(1, 1200000, 2, 0.48f, 300000)]
	[InlineData(6, 2000000, 3, 0.705f, 520000)]
	[InlineData(2, 1300000, 4, 0.826f, 600000)]
	[InlineData(8, 5000000, 5, 1f, 0)]
	[InlineData(1, 997500, 1, 0.399f, 2500, 0.201f)] // just under the second star: the bar stops at its target
	public void J12_StarThresholdsByLevelAndTheFinishBarBands(int level, int before, int stars, float fill, int toNextStar, float savedFill = 0)
	{
		GameControllerBaseClass game = LevelTests.StartLevel(level, () =>
		{
			PlayerPrefs.SetFloat("fillAmountForStarsInLevel" + (level + 1), savedFill);
			PlayerPrefs.SetInt("starsWonLevel" + (level + 1), (int)(savedFill / 0.2f));
			PlayerPrefs.SetInt("pointsInLevel" + (level + 1), before);
			PlayerPrefs.SetInt("highScoreInLevel" + (level + 1), 9000000);
		});
		Play.Do("wait 5");
		if (level % 2 == 0) for (int i = 0; i < 4; i++) LevelTests.FindListed(game);
		Play.Do("wait " + (level % 2 == 0 ? 2 : 30));
		Assert.False(Play.Active("HighScoreCard"));
		HighScoreMenu finish = Play.Get<HighScoreMenu>("HighScoreMenu");
		Assert.Equal(LanguageManager.pointsWon + (level % 2 == 0 ? 100000.ToString("##,#") : "0"), finish.pointsWonText.text);
		Assert.Equal(toNextStar == 0 ? LanguageManager.youWonAllStars : LanguageManager.pointsToNextStar + toNextStar.ToString("##,#"), finish.pointsToNextStarFinish.text);
		Play.Do("wait 18");
		Assert.Equal(stars, GeneralSettings.starsWonInLevel[level]);
		Assert.InRange(GeneralSettings.fillAmountForStarsByLevel[level], fill - 0.001f, fill + 0.01f);
		for (int s = 1; s <= 5; s++) Assert.Equal(s <= stars, Play.Active("BigStar" + s));
		Assert.Equal(stars + "/5", Play.TextOf("Canvas/HighScoreMenu/NextStarCard/numberOfStars"));
		Play.Do("click HighScoreMenu ContinueBtn");
		Assert.Equal(stars, PlayerPrefs.GetInt("starsWonLevel" + (level + 1)));
	}

	// Level 1 played game after game: 4, 6, 8, 10, 12 and 12 objects, two of each game repeated in the next and the
	// other two left out; an interstitial after the 3rd and the 5th.
	[Fact]
	public void J7_J12_GamesOfALevelGrowRepeatTwoObjectsAndShowInterstitialsOnOddGames()
	{
		LevelTests.StartLevel(0);
		List<string> repeated = new List<string>(), dropped = new List<string>();
		int[] ads = new int[6];
		for (int game = 1; game <= 6; game++)
		{
			if (game > 1)
			{
				Play.Do("click MenuController LoadLevel 0");
				while (Play.Scene != "Level") Play.Do("frames 1");
			}
			Play.Do("wait 5");
			GameControllerBaseClass level = Level;
			string[] listed = LevelTests.Listed(level);
			List<string> objects = listed.Concat(level.hiddenObjectsDictionary.Keys).ToList();
			Assert.Equal(new[] { 4, 6, 8, 10, 12, 12 }[game - 1], objects.Count);
			Assert.Empty(repeated.Except(objects));
			Assert.Empty(dropped.Intersect(objects));
			for (int i = 1; i < objects.Count; i++) LevelTests.FindListed(level);
			Play.Do("wait 2");
			Assert.False(Play.Active("HighScoreMenu"));
			LevelTests.FindListed(level);
			Play.Do("wait 20");
			Assert.Equal(Math.Min(game + 1, 6), PlayerPrefs.GetInt("gameNumberInLevel1"));
			repeated = listed.Take(2).ToList();
			dropped = objects.Except(repeated).ToList();
			Play.Do("click HighScoreMenu ContinueBtn", "click HighScoreMenu ContinueBtn", "wait 6");
			ads[game - 1] = LevelTests.Count("Ads: ShowInterstitial");
		}
		Assert.Equal(new[] { 0, 0, 1, 1, 2, 2 }, ads);
	}

	// The third game of level 1 has eight objects. A combo's fill runs out in three seconds; a wrong tap resets it.
	[Fact]
	public void J7_CombosDecayAndAWrongTapResetsThem()
	{
		GameControllerBaseClass game = LevelTests.StartLevel(0, () => PlayerPrefs.SetInt("gameNumberInLevel1", 3));
		Play.Do("wait 5");
		List<int> gains = new List<int>();
		List<string> multipliers = new List<string>();
		void Find()
		{
			int before = game.pointsSum;
			LevelTests.FindListed(game);
			gains.Add(game.pointsSum - before);
			multipliers.Add(game.bingoMultiplierText.text);
		}
		for (int i = 0; i < 4; i++) Find();
		Play.Do("tap 800 500");
		Assert.Equal(0f, game.combos.comboFull.fillAmount);
		Find();
		Play.Do("wait 3.1");
		Assert.Equal(0f, game.combos.comboFull.fillAmount);
		Find();
		Find();
		Play.Do("wait 2.9");
		Assert.True(game.combos.comboFull.fillAmount > 0);
		Find();
		Assert.Equal(new[] { 10000, 20000, 30000, 40000, 10000, 10000, 20000, 30000 }, gains);
		Assert.Equal(new[] { "X1", "X2", "X3", "X4", "X1", "X1", "X2", "X3" }, multipliers);
	}

	[Fact]
	public void J7_CombosStopAtSix()
	{
		GameControllerBaseClass game = LevelTests.StartLevel(0, () => PlayerPrefs.SetInt("gameNumberInLevel1", 3));
		Play.Do("wait 5");
		for (int i = 0; i < 8; i++) LevelTests.FindListed(game);
		Assert.Equal("X6", game.bingoMultiplierText.text);
		Assert.Equal(10000 * (1 + 2 + 3 + 4 + 5 + 6 + 6 + 6), game.pointsSum);
	}

	// Wrong taps count only while they come within two seconds of each other, and a find clears them.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void J9_WrongTapsOpenNoPenaltyWhenSlowOrBrokenByAFind(bool slow)
	{
		GameControllerBaseClass game = LevelTests.StartLevel(0);
		Play.Do("wait 5");
		for (int i = 0; i < 5; i++)
		{
			if (slow) Play.Do("wait 2.1");
			else if (i == 4) LevelTests.FindListed(game);
			Play.Do("tap 800 500", "frames 2");
		}
		Assert.False(Play.Active("PenaltyPauseMenu"));
		Assert.True(Variables.startGame);
		Assert.Equal(5, LevelTests.Count("Sound: soundWrong"));
	}

	[Fact]
	public void J10_HintWhenZoomedInZoomsOutFirst()
	{
		GameControllerBaseClass game = LevelTests.StartLevel(0);
		// A second press while the view zooms out charges nothing more.
		Play.Do("wait 5", "pinch in", "wait 1", "click GameController Hint", "frames 2", "click GameController Hint");
		Assert.False(Play.Active("Hint"));
		Assert.True(Camera.main.orthographicSize > 2.5f);
		Play.Do("wait 1");
		Assert.Equal(5.1f, Camera.main.orthographicSize);
		Assert.True(Play.Active("Hint"));
		Assert.Equal(200, GeneralSettings.coins);
	}

	[Fact]
	public void J10_HintWithTooFewCoinsOpensTheCoinShop()
	{
		GameControllerBaseClass game = LevelTests.StartLevel(0, () => PlayerPrefs.SetInt("coins", 49));
		Play.Do("wait 5", "click GameController Hint", "wait 1");
		Assert.True(Play.Active("InAppMenu"));
		Assert.False(Play.Active("Hint"));
		Assert.False(Variables.startGame);
		Assert.Equal(49, GeneralSettings.coins);
	}

	// The hint button pulses after ten idle seconds in level 1 only, and only while a hint can be paid.
	[Theory]
	[InlineData(0, 250, 2)]
	[InlineData(0, 49, 0)]
	[InlineData(2, 250, 0)]
	public void J10_HintButtonPulsesWhenIdleInLevelOne(int level, int coins, int pulses)
	{
		LevelTests.StartLevel(level, () => PlayerPrefs.SetInt("coins", coins));
		Play.Do("wait 11");
		Assert.Equal(0, LevelTests.Count("Sound: soundHintInactivity"));
		Play.Do("wait 11");
		Assert.Equal(pulses, LevelTests.Count("Sound: soundHintInactivity"));
	}

	// With sentences for the level, the character types them; Next completes a sentence, then starts the next one,
	// then closes the panel and the game starts.
	[Fact]
	public void J13_CharacterTypesSkipsAndClosesThenTheGameStarts()
	{
		LevelTests.StartLevel(0, onLevel: () => LanguageManager.LevelsCharacterSentences.Add(new List<string> { "Find the cups.", "Be quick!" }));
		Play.Do("frames 2");
		Assert.Equal("Fin", Play.TextOf("FrameText"));
		Assert.True(Play.Active("Skip"));
		Play.Do("click CharacterMenu Next");
		Assert.Equal("Find the cups.", Play.TextOf("FrameText"));
		Assert.False(Play.Active("Skip"));
		Assert.True(Play.Active("tapToContinueText"));
		Play.Do("click CharacterMenu Next", "wait 0.5");
		Assert.Equal("Be quick!", Play.TextOf("FrameText"));
		Assert.False(Play.Active("HolderReady"));
		Play.Do("wait 3");
		Assert.True(Play.Active("CharacterMenu"));
		Assert.False(Play.Active("GameplayMenu"));
		Play.Do("click CharacterMenu Next", "wait 2");
		Assert.False(Play.Active("CharacterMenu"));
		Assert.True(Variables.startGame);
		Assert.True(Play.Active("GameplayMenu"));
		string time = Level.timeText.text;
		Play.Do("wait 1.5");
		Assert.NotEqual(time, Level.timeText.text);
	}

	// In Arabic each shaped line is typed from its end to its first letter: the typed sentence is the whole sentence.
	[Fact]
	public void J13_InArabicTheCharacterTypesEachLineWhole()
	{
		LevelTests.StartLevel(0, () => PlayerPrefs.SetString("choosenLanguage", "_ar"),
			() => LanguageManager.LevelsCharacterSentences.Add(new List<string> { "ابحث عن الأكواب.", "ابحث عن الأكواب." }));
		Play.Do("frames 2", "click CharacterMenu Next");
		string whole = Play.TextOf("FrameText");
		Play.Do("click CharacterMenu Next", "wait 2");
		Assert.True(Play.Active("tapToContinueText"));
		Assert.Equal(whole.Replace("\n", Environment.NewLine) + Environment.NewLine, Play.TextOf("FrameText"));
	}

	// Odd levels and later games of a level have nothing to say even with sentences: ready-go shows at once.
	[Theory]
	[InlineData(1, 1)]
	[InlineData(0, 2)]
	public void J13_CharacterHandsOverOnOddLevelsAndLaterGames(int level, int gameNumber)
	{
		LevelTests.StartLevel(level, () => PlayerPrefs.SetInt("gameNumberInLevel" + (level + 1), gameNumber),
			() => LanguageManager.LevelsCharacterSentences.Add(new List<string> { "Find the cups." }));
		Assert.False(Play.Active("CharacterMenu"));
		Assert.True(Play.Active("HolderReady"));
	}
}
