/*
 * Localizes the in-level labels once, at Start, from LanguageManager after reloading its data.
 */
using UnityEngine;

public class LevelsMenuTexts : MonoBehaviour 
{
	public TextExtender pauseBtn;
    public TextExtender hintBtn;
    public TextExtender videoTitle;
    public TextExtender videoYes;
    public TextExtender videoNo;
    public TextExtender pauseMenuTitle;
    public TextExtender resumeBtn;
    public TextExtender quitBtn;
    public TextExtender penaltyPauseTitle;
    public TextExtender penaltyContinue;
    public TextExtender continueBtn;
    public TextExtender ready;
    public TextExtender go;
    public TextExtender highScore;
	public TextExtender pointsWon;
	public TextExtender coinsReward;
	public TextExtender pointsToNextStar;
	public TextExtender pts;
	public TextExtender tapToContinueText;
	public TextExtender skipText;
	
	void Start () 
	{
		SetLanguageInLevels();	
	}

	void SetLanguageInLevels()
	{		
		// The reload comes first so that every string read below is current.
		LanguageManager.RefreshJSON();

		// When isTutorial is 0, only the pause, hint, result and dialogue labels are set; the
		// video, penalty and ready/go labels keep their scene text. Of these, pauseBtn, hintBtn,
		// tapToContinueText and skipText go through Set, and the rest through TextOnEnable.
		if(GeneralSettings.isTutorial == 0)
		{
			pauseBtn.Set(LanguageManager.pauseBtn);
			hintBtn.Set(LanguageManager.hintBtn);
			pauseMenuTitle.TextOnEnable = LanguageManager.pauseMenuTitle;
			resumeBtn.TextOnEnable = LanguageManager.resumeBtn;
			quitBtn.TextOnEnable = LanguageManager.quitBtn;
			continueBtn.TextOnEnable = LanguageManager.continueBtn;

			highScore.TextOnEnable = LanguageManager.highScore;
			pointsWon.TextOnEnable = LanguageManager.pointsWon;
			coinsReward.TextOnEnable = LanguageManager.coinsReward;
			pointsToNextStar.TextOnEnable = LanguageManager.pointsToNextStar;
			pts.TextOnEnable = LanguageManager.pts;

			tapToContinueText.Set(LanguageManager.tapToContinueText);
			skipText.Set(LanguageManager.skipText);
	    }
	    else
	    {
	    	// This branch also covers the video, penalty and ready/go labels, but not
	    	// tapToContinueText or skipText; ready and go use Set.
	    	pauseBtn.TextOnEnable = LanguageManager.pauseBtn;
			hintBtn.TextOnEnable = LanguageManager.hintBtn;
	    	videoTitle.TextOnEnable = LanguageManager.videoTitle;
	    	// The video prompt reuses the quit yes/no strings, and the penalty labels reuse the
	    	// pause title and continue texts.
	    	videoYes.TextOnEnable = LanguageManager.quitYes;
	    	videoNo.TextOnEnable = LanguageManager.quitNo;
	    	pauseMenuTitle.TextOnEnable = LanguageManager.pauseMenuTitle;
	    	resumeBtn.TextOnEnable = LanguageManager.resumeBtn;
	    	quitBtn.TextOnEnable = LanguageManager.quitBtn;
	    	penaltyPauseTitle.TextOnEnable = LanguageManager.pauseMenuTitle;
	    	penaltyContinue.TextOnEnable = LanguageManager.continueBtn;
	    	continueBtn.TextOnEnable = LanguageManager.continueBtn;
	    	ready.Set(LanguageManager.ready);
	    	go.Set(LanguageManager.go);
	    	highScore.TextOnEnable = LanguageManager.highScore;
			pointsWon.TextOnEnable = LanguageManager.pointsWon;
			coinsReward.TextOnEnable = LanguageManager.coinsReward;
			pointsToNextStar.TextOnEnable = LanguageManager.pointsToNextStar;
			pts.TextOnEnable = LanguageManager.pts;
	    }
	}
}
