/*
 * Plays the first-run tutorial scene and its replay from settings through the Play harness. Step
 * skips the typing of a tutorial sentence, checks it against the expected word and dismisses the
 * menu, so the calls in sequence assert the order of the sentences. The main test walks through
 * finding an object, the hint, zooming in, panning and zooming out, then free play to the score
 * card. It also checks that isTutorial becomes 1 only after Continue.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
	// The tutorial menu shows the sentence of its step; the player skips the typing and taps on.
	static void Step(string sentence)
	{
		Play.Do("click TutorialMenu SkipText");
		Assert.Equal(sentence, Play.TextOf("frameText"));
		// After the focus button is pressed, the tutorial menu must be gone before the next
		// action.
		Play.Do("click TutorialMenu PlayFocusBtn", "wait 1");
		Assert.False(Play.Active("TutorialMenu"));
	}

	[Fact]
	public void J16_TutorialStepsLeadToFreePlayAndFinishingMarksItDone()
	{
		Play.Start();
		// With no saved data, starting leads into the Tutorial scene instead of the menu.
		Play.Do("wait 3", "click MenuController LogoHolderStartBtn", "wait 8");
		Assert.Equal("Tutorial", Play.Scene);
		// Nothing is found before the focus circle has reached the object.
		Play.Do("tap Object_1", "wait 1");
		Assert.DoesNotContain("soundCorrect", Play.Log.ToString());
		// The focus circle goes to the object's pivot, which the art may place away from the object's root.
		Play.Get("Object_1").transform.Find("AnimationHolder/Pivot").localPosition = new Vector3(1.5f, 0, 0);
		Step(LanguageManager.TutorialSentance);
		Play.Do("wait 3");
		Assert.True(Play.Active("tapHandAnimator"));
		Play.Do("tap Object_1", "wait 1");
		Assert.Contains("Sound: soundCorrect", Play.Log.ToString());

		Step(LanguageManager.tutorialSentenceHint);
		Play.Do("wait 1", "click GameController Hint", "wait 0.5");
		// The hint marker must sit on the second object's pivot, and its cost is shown as -50.
		Assert.Equal(Play.Get("Object_2").transform.Find("AnimationHolder/Pivot").position, Play.Get("Hint").transform.position);
		Assert.Equal("-50", Play.TextOf("Amount"));
		Play.Do("tap Object_2", "wait 1");

		Camera camera = Camera.main;
		Step(LanguageManager.tutorialSentenceZoomIn);
		Assert.True(Play.Active("zoomHandAnimator"));
		Play.Do("pinch in", "wait 1");
		// Pinching in must set the orthographic size to 2.5, and pinching out later must set it to
		// 5.1.
		Assert.Equal(2.5f, camera.orthographicSize);
		Step(LanguageManager.tutorialSentencePan);
		Play.Do("drag 100 50", "wait 1");
		Assert.NotEqual(0f, camera.transform.position.x);
		Step(LanguageManager.tutorialSentenceZoomOut);
		Play.Do("pinch out", "wait 1");
		Assert.Equal(5.1f, camera.orthographicSize);
		Step(LanguageManager.tutorialSentenceDefault);
		// After the last sentence, the normal zoom controller takes over from the tutorial one.
		Assert.True(camera.GetComponent<CameraZoom>().enabled);
		Assert.False(camera.GetComponent<CameraZoomTutorial>().enabled);

		// Free play: the other four objects, then the finish card.
		Play.Do("tap Object_3", "wait 1", "tap Object_4", "wait 1", "tap Object_5", "wait 1", "tap Object_6", "wait 12");
		Assert.True(Play.Active("HighScoreMenu"));
		// The flag stays 0 on the finish card until Continue is pressed.
		Assert.Equal(0, PlayerPrefs.GetInt("isTutorial"));
		Play.Do("click HighScoreMenu ContinueBtn");
		Assert.Equal(1, PlayerPrefs.GetInt("isTutorial"));
		Assert.Equal(270, PlayerPrefs.GetInt("coins"));
		Play.Do("wait 8");
		Assert.Equal("Menu", Play.Scene);
	}

	[Fact]
	public void J16_SettingsReplayTheTutorial()
	{
		Play.Start(beforeBoot: () =>
		{
			PlayerPrefs.SetInt("isTutorial", 1);
			PlayerPrefs.SetString("choosenLanguage", "_fr");
		});
		Play.Do("wait 3", "click MenuController LogoHolderStartBtn", "wait 2", "click SettingsSubMenu LoadTutorial", "wait 1");
		Assert.Equal("Tutorial", Play.Scene);
		Assert.Equal("INDICE", Play.TextOf("hintBtn"));
		// Replaying from settings resets the in-memory tutorial flag to 0. The hint button shows
		// the French word because French was saved before boot.
		Assert.Equal(0, GeneralSettings.isTutorial);
		Assert.True(Play.Active("TutorialMenu"));
	}
}
