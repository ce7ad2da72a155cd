/*
 * Drives the level-finish screen. Once the menu object becomes active, it switches to finish music
 * and restores the star bar from the level's saved fill. FinishHolderInHighScoreMenu then clears
 * the pause and gameplay flags and shows either the new-high-score holder or the points-won card.
 * The later card methods only activate their holders, and FillStarsInStarsInfoCard raises
 * Variables.starsInfoInHighScoreOn so that Update animates the bar. The bar fill, stars won and
 * high score live in static GeneralSettings arrays indexed by currentLevel. ContinueBtn writes
 * them to PlayerPrefs, may show an interstitial and loads the Loading scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections;

/// <summary>
/// Each of the five stars is a 0.2 slice of finishStars.fillAmount, so a fill of 0.2 means one star
/// and 1.0 means all five. The saved fill, the revealed big stars and starsWonInLevel are all kept
/// in step by this rule.
/// </summary>
public class HighScoreMenu : MonoBehaviour
{
	// Scripts
	public MenuManager menuManagerScript;
	/// <summary>
	/// A star counts as already shown in the fill code exactly when its object is active in the
	/// hierarchy, so a star revealed at startup is never announced again by the bar.
	/// </summary>
	public BigStars bigStars;
	/// <summary>
	/// Supplies one animation per big star, played once at the moment that star is first activated
	/// during the bar fill.
	/// </summary>
	public BigStarsAnimations bigStarsAnims;

	// Reference to star images - fill amount 
	public Image finishStars;

	// Points won (Finish)
	public TextExtender pointsWonText;
	/// <summary>
	/// Receives either the points still needed for the next star or the all-stars text, through
	/// TextOnEnable, before pointsWonAnimHolder is activated.
	/// </summary>
	public TextExtender pointsToNextStarFinish;

	// Button continue
	public GameObject btnContinue;

	// Slide 2 (Points won)
	public GameObject highScoreAnimHolder;
	/// <summary>
	/// Shown instead of the high-score holder when the total did not beat the stored high score;
	/// ShowPointsWonCard fills its texts before activating it.
	/// </summary>
	public GameObject pointsWonAnimHolder;
	/// <summary>
	/// Switched on only by ShowCoinsRewardCard and never switched off here.
	/// </summary>
	public GameObject coinsRewardAnimHolder;

	// Slide 3 (Stars Info)
	public GameObject starsInfoAnimHolder;
	/// <summary>
	/// Activated by ShowNextStarInfo, which the bar fill schedules one second after the bar reaches
	/// its target, or calls directly once the fifth star is won.
	/// </summary>
	public GameObject nextStarsAnimHolder;

	// Fill amount for stars in finish menu
	private float newFillAmount;

	//Start reward check
	private bool invokeNextStar;

	// Check if interstitial is fired
	private bool isInterstitialFired;

	// Awake ()
	// This function is called when the script is loading.
	void Awake()
	{
		// Both guards start false for each load of the screen. invokeNextStar lets the bar
		// schedule the next-star card only once, and isInterstitialFired stops repeated Continue
		// taps from counting more than one game toward the ad rule.
		invokeNextStar = isInterstitialFired = false;
	}
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////

	// Start ()
	// Use this for initialization
	void Start()
	{
		// Setup runs in a coroutine so it can wait for the menu object to be switched on before it
		// touches the music and the star bar.
		StartCoroutine(HighScoreMenuStart(this.gameObject));
	}

	// HighScoreMenuStart (GameObject)
	// Make settings for High Score Menu
	private IEnumerator HighScoreMenuStart(GameObject highScoreMenu)
	{
		// Only this object's own active flag is checked; the loop yields once per frame and ends
		// on the first frame the flag is set.
		while (highScoreMenu.activeSelf == false)
		{
			yield return null;
		}

		// Mute background and foreground music, play finish menu music
		SoundManager.Instance.BackgroundMusicStop();
		SoundManager.Instance.BackgroundMenuMusicStop();
		// Both the game and the menu background tracks are stopped first, so only the finish music
		// is heard.
		SoundManager.Instance.FinishMenuMusicPlay();

		// Set starsInfoInHighScoreOn to off
		Variables.starsInfoInHighScoreOn = false;

		// Fill stars amount for level defeated in High Score Menu
		finishStars.fillAmount = GeneralSettings.fillAmountForStarsByLevel[GeneralSettings.currentLevel];
			
		// Show stars after defeated before level
		// Level defeated with on or more stars
		if (finishStars.fillAmount >= 0.2f)
		{				
			// The bar starts from the fill saved for this level, so only stars won on earlier
			// plays appear now. For example, a saved fill of 0.5 passes the 0.2 and 0.4 tests and
			// shows stars 1 and 2, while star 3 waits for the animated fill.
			bigStars.finishBigStar1.SetActive(true);
		}
		// Level defeated with two or more stars
		if (finishStars.fillAmount >= 0.4f)
		{
			bigStars.finishBigStar2.SetActive(true);
		}
		// Level defeated with three or more stars
		if (finishStars.fillAmount >= 0.6f)
		{
			bigStars.finishBigStar3.SetActive(true);
		}
		// Level defeated with four or more stars
		if (finishStars.fillAmount >= 0.8f)
		{
			bigStars.finishBigStar4.SetActive(true);
		}
		// Level defeated with maximum stars
		if (finishStars.fillAmount >= 1f)
		{
			// Exactly 1.0 is needed for the fifth star; Image keeps fillAmount in the 0 to 1
			// range, so the saved value can reach but never exceed it.
			bigStars.finishBigStar5.SetActive(true);
		}
	}

	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////

	// Update ()
	void Update()
	{
		// Fill stars in finish menu
		if (Variables.starsInfoInHighScoreOn == true)
		{			
			// Runs every frame while the flag is up. FillStarsInFinishMenu finds the band of the
			// level's points among the five thresholds and maps the points linearly into that
			// band's 0.2 slice: band k targets (points - previous threshold) / (threshold k -
			// previous threshold) * 0.2 + 0.2 * (k - 1). For thresholds 1000 and 2000 with 1500
			// points, that gives 500 / 1000 * 0.2 + 0.2 = 0.3. The bar then grows by 0.1 per
			// second up to that target, never past it, two seconds per star, and reveals at most
			// one new star per frame. The result is written back to fillAmountForStarsByLevel on
			// every frame.
			FillStarsInFinishMenu();
		}
	}

	// FinishHolderInHighScoreMenu ()
	// Checks all high scores for levels
	public void FinishHolderInHighScoreMenu()
	{		
		// Create bool property for pause
		bool pauseMode = false;

		// Change pause settings
		Variables.penaltyPauseOn = pauseMode;
		// Clearing these flags ends the paused and running game states and stops any bar animation
		// left from an earlier pass. CheckHighScore then compares pointsSum against the stored
		// high score with a strict >, so a total equal to it gets the points-won card. A new high
		// score is only written into GeneralSettings there and reaches PlayerPrefs when Continue
		// saves.
		Variables.pauseOn = pauseMode;
		Variables.startGame = pauseMode;
		Variables.starsInfoInHighScoreOn = pauseMode;

		// CheckHighScore()
		this.CheckHighScore();
	}

	// CheckHighScore ()
	// Checks all high scores for levels
	private void CheckHighScore()
	{
		// Check high scores in all levels
		if (GeneralSettings.pointsSum > GeneralSettings.highScoreInLevel[GeneralSettings.currentLevel])
		{				
			// Activate high score anim holder
			highScoreAnimHolder.SetActive(true);

			// Set highScoreInLevel - new high score
			GeneralSettings.highScoreInLevel[GeneralSettings.currentLevel] = GeneralSettings.pointsSum;
				
		}
		// If there is no new high score - show points won card
		else
		{
			// Disable high score anim holder
			highScoreAnimHolder.SetActive(false);

			// Show points won
			ShowPointsWonCard();				
		}

		// Play sound sound when win, when lose
		SoundManager.Instance.SoundPeopleInFinishMenu();
	}

	// ShowPointsWonCard ()
	// Show points won card 
	public void ShowPointsWonCard()
	{		
		// The custom format "##,#" has no required digit, so zero would format as an empty string;
		// the zero case is written out so that 0 is shown.
		if (GeneralSettings.pointsSum == 0)
		{			
			pointsWonText.TextOnEnable = LanguageManager.pointsWon + "0";
		}
		else
		{			
			// Group separators follow the current culture; for example, 12345 shows as 12,345
			// under an English culture.
			pointsWonText.TextOnEnable = LanguageManager.pointsWon + GeneralSettings.pointsSum.ToString("##,#");
		}

		// Check if there is new starts
		// If there is not new star show points to next star
		if (GeneralSettings.points[GeneralSettings.currentLevel] < GeneralSettings.pointsForFirstStarInLevel[GeneralSettings.currentLevel])
		{
			// Unlike the points-won line, which shows pointsSum, the distance is measured from the
			// level's stored points. The thresholds are tried from first to fifth with a strict <,
			// so the gap shown is always at least one point. For example, 1500 points with
			// thresholds 1000 and 2000 skip this branch and show 500 from the next one.
			pointsToNextStarFinish.TextOnEnable = LanguageManager.pointsToNextStar + (GeneralSettings.pointsForFirstStarInLevel[GeneralSettings.currentLevel] - GeneralSettings.points[GeneralSettings.currentLevel]).ToString("##,#");
		}
		else if (GeneralSettings.points[GeneralSettings.currentLevel] < GeneralSettings.pointsForSecondStarInLevel[GeneralSettings.currentLevel])
		{
			pointsToNextStarFinish.TextOnEnable = LanguageManager.pointsToNextStar + (GeneralSettings.pointsForSecondStarInLevel[GeneralSettings.currentLevel] - GeneralSettings.points[GeneralSettings.currentLevel]).ToString("##,#");
		}
		else if (GeneralSettings.points[GeneralSettings.currentLevel] < GeneralSettings.pointsForThirdStarInLevel[GeneralSettings.currentLevel])
		{
			pointsToNextStarFinish.TextOnEnable = LanguageManager.pointsToNextStar + (GeneralSettings.pointsForThirdStarInLevel[GeneralSettings.currentLevel] - GeneralSettings.points[GeneralSettings.currentLevel]).ToString("##,#");
		}
		else if (GeneralSettings.points[GeneralSettings.currentLevel] < GeneralSettings.pointsForFourthStarInLevel[GeneralSettings.currentLevel])
		{
			pointsToNextStarFinish.TextOnEnable = LanguageManager.pointsToNextStar + (GeneralSettings.pointsForFourthStarInLevel[GeneralSettings.currentLevel] - GeneralSettings.points[GeneralSettings.currentLevel]).ToString("##,#");
		}
		else if (GeneralSettings.points[GeneralSettings.currentLevel] < GeneralSettings.pointsForFifthStarInLevel[GeneralSettings.currentLevel])
		{
			pointsToNextStarFinish.TextOnEnable = LanguageManager.pointsToNextStar + (GeneralSettings.pointsForFifthStarInLevel[GeneralSettings.currentLevel] - GeneralSettings.points[GeneralSettings.currentLevel]).ToString("##,#");
		}
		else
		{
			// Reached when the level's points meet or exceed the fifth threshold.
			pointsToNextStarFinish.TextOnEnable = LanguageManager.youWonAllStars;
		}

		// Show points won (in finish menu), it will be control by animations
		pointsWonAnimHolder.SetActive(true);
	}

	// ShowCoinsRewardCard ()
	// Show coins reward card 
	public void ShowCoinsRewardCard()
	{
		// Show coins reward (in finish menu), it will be control by animations
		coinsRewardAnimHolder.SetActive(true);
	}

	// ShowStarsInfoCard ()
	// Show stars info card 
	public void ShowStarsInfoCard()
	{
		// Show stars info card (in finish menu), it will be control by animations
		starsInfoAnimHolder.SetActive(true);
	}

	// FillStarsInStarsInfoCard ()
	// Fill finish stars
	public void FillStarsInStarsInfoCard()
	{
		// Fill finish stars
		Variables.starsInfoInHighScoreOn = true;
	}

	// ShowNextStarInfo ()
	// Show next star info card (in finish menu), it will be control by animations
	public void ShowNextStarInfo()
	{
		// Show next star info card (in finish menu), it will be control by animations
		nextStarsAnimHolder.SetActive(true);
	}

	// Set PlayerPrefs ()
	public void SetPlayerPrefs()
	{		
		// Reset stars in world to 0
		GeneralSettings.starsInWorld[GeneralSettings.currentWorld] = 0; 

		// Save stars in level won - level by level
		PlayerPrefs.SetInt(GeneralSettings.starsWonInLevelString + (GeneralSettings.currentLevel + 1), GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel]);

		// Save fill amount of stars in level (for all levels)
		PlayerPrefs.SetFloat(GeneralSettings.fillAmountForStarsInLevelString + (GeneralSettings.currentLevel + 1), GeneralSettings.fillAmountForStarsByLevel[GeneralSettings.currentLevel]);

		// Save game number in level - level by level
		PlayerPrefs.SetInt(GeneralSettings.gameNumberString + (GeneralSettings.currentLevel + 1), GeneralSettings.gameNumberInLevel[GeneralSettings.currentLevel]);

		// Save high score in level - level by level
		PlayerPrefs.SetInt(GeneralSettings.highScoreInLevelString + (GeneralSettings.currentLevel + 1), GeneralSettings.highScoreInLevel[GeneralSettings.currentLevel]);

		// Save points in level - level by level
		PlayerPrefs.SetInt(GeneralSettings.pointsInLevelString + (GeneralSettings.currentLevel + 1), GeneralSettings.points[GeneralSettings.currentLevel]);

		// Save every PlayerPrefs change immediatly
		PlayerPrefs.Save();
	}

	// FillStarsInFinishMenu ()
	// Show stars amount 
	private void FillStarsInFinishMenu()
	{		
		// Check if other stars are not active - show other stars in stars row in high score menu 

		// First star
		if (GeneralSettings.points[GeneralSettings.currentLevel] <= GeneralSettings.pointsForFirstStarInLevel[GeneralSettings.currentLevel])
		{
			// Count new fill amount for stars in high score menu
			newFillAmount = ((float)GeneralSettings.points[GeneralSettings.currentLevel] / (float)GeneralSettings.pointsForFirstStarInLevel[GeneralSettings.currentLevel]) * 0.2f;

			// Check if first star will be erned
			if (finishStars.fillAmount < newFillAmount)
			{
				// Fill finish stars
				finishStars.fillAmount = Mathf.Min(finishStars.fillAmount + 0.1f * Time.deltaTime, newFillAmount);

				// Go to the next isArcade rewards
				if (finishStars.fillAmount >= 0.2f && bigStars.finishBigStar1.activeInHierarchy == false)
				{					
					// Enable new star in stars row
					bigStars.finishBigStar1.SetActive(true);
					// Play animation
					bigStarsAnims.bigStar1AnimationHolder.Play();

					// Set number of star won - stars in this level won
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 1;

					// Check sound on off and enable or disable sound - win star sound
					SoundManager.Instance.SoundWinStarPlay();
				}				
			}
			else
			{
				// Show next star canvas
				if (invokeNextStar == false)
				{
					// Once the bar passes its target, the next-star card is scheduled one second
					// later by method name. invokeNextStar makes this happen once per screen even
					// though this branch runs every frame, and CancelInvoke in OnDisable drops the
					// call if the menu closes first.
					Invoke("ShowNextStarInfo", 1);
					invokeNextStar = true;
				}
			}
		}
		// Second star
		else if (GeneralSettings.points[GeneralSettings.currentLevel] <= GeneralSettings.pointsForSecondStarInLevel[GeneralSettings.currentLevel])
		{
			// Count new fill amount for stars in high score menu
			newFillAmount = (((float)GeneralSettings.points[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForFirstStarInLevel[GeneralSettings.currentLevel]) / ((float)GeneralSettings.pointsForSecondStarInLevel[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForFirstStarInLevel[GeneralSettings.currentLevel])) * 0.2f + 0.2f;

			// Check if first star will be erned
			if (finishStars.fillAmount < newFillAmount)
			{
				// Fill finish stars
				finishStars.fillAmount = Mathf.Min(finishStars.fillAmount + 0.1f * Time.deltaTime, newFillAmount);

				// Go to the next isArcade rewards
				if (finishStars.fillAmount >= 0.2f && bigStars.finishBigStar1.activeInHierarchy == false)
				{					
					// Enable new star in stars row
					bigStars.finishBigStar1.SetActive(true);
					// Play animation
					bigStarsAnims.bigStar1AnimationHolder.Play();

					// Set number of star won - stars in this level won
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 1;

					// Check sound on off and enable or disable sound - win star sound
					SoundManager.Instance.SoundWinStarPlay();
				}
				else if (finishStars.fillAmount >= 0.4f && bigStars.finishBigStar2.activeInHierarchy == false)
				{				
					// Enable new star in stars row
					bigStars.finishBigStar2.SetActive(true);
					// Play animation
					bigStarsAnims.bigStar2AnimationHolder.Play();

					// Set number of star won - stars in this level won
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 2;

					// Check sound on off and enable or disable sound - win star sound
					SoundManager.Instance.SoundWinStarPlay();
				
				}			
			}
			else
			{
				// Show next star canvas
				if (invokeNextStar == false)
				{
					// Same one-shot schedule as in the first band. If the saved fill already
					// exceeds the target, no new star shows and the card is scheduled on the first
					// frame.
					Invoke("ShowNextStarInfo", 1);
					invokeNextStar = true;
				}
			}
		}
		// Third star
		else if (GeneralSettings.points[GeneralSettings.currentLevel] <= GeneralSettings.pointsForThirdStarInLevel[GeneralSettings.currentLevel])
		{
			// Count new fill amount for stars in high score menu
			newFillAmount = (((float)GeneralSettings.points[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForSecondStarInLevel[GeneralSettings.currentLevel]) / ((float)GeneralSettings.pointsForThirdStarInLevel[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForSecondStarInLevel[GeneralSettings.currentLevel])) * 0.2f + 0.4f;

			// Check if first star will be erned
			if (finishStars.fillAmount < newFillAmount)
			{
				// Fill finish stars
				finishStars.fillAmount = Mathf.Min(finishStars.fillAmount + 0.1f * Time.deltaTime, newFillAmount);

				// Go to the next isArcade rewards
				if (finishStars.fillAmount >= 0.2f && bigStars.finishBigStar1.activeInHierarchy == false)
				{					
					// Enable new star in stars row
					bigStars.finishBigStar1.SetActive(true);
					// Play animation
					bigStarsAnims.bigStar1AnimationHolder.Play();

					// Set number of star won - stars in this level won
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 1;

					// Check sound on off and enable or disable sound - win star sound
					SoundManager.Instance.SoundWinStarPlay();
				}
				else if (finishStars.fillAmount >= 0.4f && bigStars.finishBigStar2.activeInHierarchy == false)
				{					
					// Enable new star in stars row
					bigStars.finishBigStar2.SetActive(true);
					// Play animation
					bigStarsAnims.bigStar2AnimationHolder.Play();

					// Set number of star won - stars in this level won
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 2;

					// Check sound on off and enable or disable sound - win star sound
					SoundManager.Instance.SoundWinStarPlay();
				}
				else if (finishStars.fillAmount >= 0.6f && bigStars.finishBigStar3.activeInHierarchy == false)
				{				
					// Enable new star in stars row
					bigStars.finishBigStar3.SetActive(true);
					// Play animation
					bigStarsAnims.bigStar3AnimationHolder.Play();

					// Set number of star won - stars in this level won
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 3;

					// Check sound on off and enable or disable sound - win star sound
					SoundManager.Instance.SoundWinStarPlay();
				
				}			
			}
			else
			{
				// Show next star canvas
				if (invokeNextStar == false)
				{
					// Each band repeats the lower star checks because the fill can start below
					// earlier thresholds. For example, a first play landing in this band fills
					// from 0 and passes stars 1 to 3 on the way, one per frame at most.
					Invoke("ShowNextStarInfo", 1);
					invokeNextStar = true;
				}
			}
		}
		// Fourth star
		else if (GeneralSettings.points[GeneralSettings.currentLevel] <= GeneralSettings.pointsForFourthStarInLevel[GeneralSettings.currentLevel])
		{
			// Count new fill amount for stars in high score menu
			newFillAmount = (((float)GeneralSettings.points[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForThirdStarInLevel[GeneralSettings.currentLevel]) / ((float)GeneralSettings.pointsForFourthStarInLevel[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForThirdStarInLevel[GeneralSettings.currentLevel])) * 0.2f + 0.6f;

			// Check if first star will be erned
			if (finishStars.fillAmount < newFillAmount)
			{					
				// Fill finish stars
				finishStars.fillAmount = Mathf.Min(finishStars.fillAmount + 0.1f * Time.deltaTime, newFillAmount);

				// Go to the next isArcade rewards
				if (finishStars.fillAmount >= 0.2f && bigStars.finishBigStar1.activeInHierarchy == false)
				{					
					// Enable new star in stars row
					bigStars.finishBigStar1.SetActive(true);
					// Play animation
					bigStarsAnims.bigStar1AnimationHolder.Play();

					// Set number of star won - stars in this level won
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 1;

					// Check sound on off and enable or disable sound - win star sound
					SoundManager.Instance.SoundWinStarPlay();
				}
				else if (finishStars.fillAmount >= 0.4f && bigStars.finishBigStar2.activeInHierarchy == false)
				{					
					// Enable new star in stars row
					bigStars.finishBigStar2.SetActive(true);
					// Play animation
					bigStarsAnims.bigStar2AnimationHolder.Play();

					// Set number of star won - stars in this level won
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 2;

					// Check sound on off and enable or disable sound - win star sound
					SoundManager.Instance.SoundWinStarPlay();
				}
				else if (finishStars.fillAmount >= 0.6f && bigStars.finishBigStar3.activeInHierarchy == false)
				{				
					// Enable new star in stars row
					bigStars.finishBigStar3.SetActive(true);
					// Play animation
					bigStarsAnims.bigStar3AnimationHolder.Play();

					// Set number of star won - stars in this level won
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 3;

					// Check sound on off and enable or disable sound - win star sound
					SoundManager.Instance.SoundWinStarPlay();

				}
				else if (finishStars.fillAmount >= 0.8f && bigStars.finishBigStar4.activeInHierarchy == false)
				{				
					// Enable new star in stars row
					bigStars.finishBigStar4.SetActive(true);
					// Play animation
					bigStarsAnims.bigStar4AnimationHolder.Play();

					// Set number of star won - stars in this level won
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 4;

					// Check sound on off and enable or disable sound - win star sound
					SoundManager.Instance.SoundWinStarPlay();
				
				}			
			}
			else
			{
				// Show next star canvas
				if (invokeNextStar == false)
				{
					Invoke("ShowNextStarInfo", 1);
					invokeNextStar = true;
				}
			}
		}
		// Fifth star
		else if (GeneralSettings.points[GeneralSettings.currentLevel] <= GeneralSettings.pointsForFifthStarInLevel[GeneralSettings.currentLevel])
		{
			// Count new fill amount for stars in high score menu
			newFillAmount = (((float)GeneralSettings.points[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForFourthStarInLevel[GeneralSettings.currentLevel]) / ((float)GeneralSettings.pointsForFifthStarInLevel[GeneralSettings.currentLevel] - (float)GeneralSettings.pointsForFourthStarInLevel[GeneralSettings.currentLevel])) * 0.2f + 0.8f;
			
			// Check if first star will be erned
			if (finishStars.fillAmount < newFillAmount)
			{	
				// Fill finish stars
				finishStars.fillAmount = Mathf.Min(finishStars.fillAmount + 0.1f * Time.deltaTime, newFillAmount);
				
				// Go to the next isArcade rewards
				if (finishStars.fillAmount >= 0.2f && bigStars.finishBigStar1.activeInHierarchy == false)
				{					
					// Enable new star in stars row
					bigStars.finishBigStar1.SetActive(true);
					// Play animation
					bigStarsAnims.bigStar1AnimationHolder.Play();

					// Set number of star won - stars in this level won
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 1;

					// Check sound on off and enable or disable sound - win star sound
					SoundManager.Instance.SoundWinStarPlay();
				}
				else if (finishStars.fillAmount >= 0.4f && bigStars.finishBigStar2.activeInHierarchy == false)
				{					
					// Enable new star in stars row
					bigStars.finishBigStar2.SetActive(true);
					// Play animation
					bigStarsAnims.bigStar2AnimationHolder.Play();

					// Set number of star won - stars in this level won
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 2;

					// Check sound on off and enable or disable sound - win star sound
					SoundManager.Instance.SoundWinStarPlay();
				}
				else if (finishStars.fillAmount >= 0.6f && bigStars.finishBigStar3.activeInHierarchy == false)
				{				
					// Enable new star in stars row
					bigStars.finishBigStar3.SetActive(true);
					// Play animation
					bigStarsAnims.bigStar3AnimationHolder.Play();

					// Set number of star won - stars in this level won
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 3;

					// Check sound on off and enable or disable sound - win star sound
					SoundManager.Instance.SoundWinStarPlay();

				}
				else if (finishStars.fillAmount >= 0.8f && bigStars.finishBigStar4.activeInHierarchy == false)
				{				
					// Enable new star in stars row
					bigStars.finishBigStar4.SetActive(true);
					// Play animation
					bigStarsAnims.bigStar4AnimationHolder.Play();

					// Set number of star won - stars in this level won
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 4;

					// Check sound on off and enable or disable sound - win star sound
					SoundManager.Instance.SoundWinStarPlay();
				
				}
				else if (finishStars.fillAmount >= 1 && bigStars.finishBigStar5.activeInHierarchy == false)
				{				
					// Enable new star in stars row
					bigStars.finishBigStar5.SetActive(true);
					// Play animation
					bigStarsAnims.bigStar5AnimationHolder.Play();

					// Set number of star won - stars in this level won
					GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 5;

					// Check sound on off and enable or disable sound - win star sound
					SoundManager.Instance.SoundWinStarPlay();

				}	
			}
			else
			{
				// Show next star canvas
				if (invokeNextStar == false)
				{
					// Every band stops the fill at its target and tests with a strict <, so
					// reaching the target ends the growth here, a target of 1.0 too. Past the fifth
					// threshold, the next branch has no target: it keeps adding fill up to the
					// cap. It calls ShowNextStarInfo directly when the fifth star appears, and
					// again on each later frame while starsWonInLevel stays 5.
					Invoke("ShowNextStarInfo", 1);
					invokeNextStar = true;
				}
			}
		}
		else if (GeneralSettings.points[GeneralSettings.currentLevel] > GeneralSettings.pointsForFifthStarInLevel[GeneralSettings.currentLevel])
		{
			// Fill finish stars
			finishStars.fillAmount += 0.1f * Time.deltaTime;

			// Go to the next isArcade rewards
			if (finishStars.fillAmount >= 0.2f && bigStars.finishBigStar1.activeInHierarchy == false)
			{
				// Enable new star in stars row
				bigStars.finishBigStar1.SetActive(true);
				// Play animation
				bigStarsAnims.bigStar1AnimationHolder.Play();

				// Set number of star won - stars in this level won
				GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 1;

				// Check sound on off and enable or disable sound - win star sound
				SoundManager.Instance.SoundWinStarPlay();

			}
			else if (finishStars.fillAmount >= 0.4f && bigStars.finishBigStar2.activeInHierarchy == false)
			{				
				// Enable new star in stars row
				bigStars.finishBigStar2.SetActive(true);
				// Play animation
				bigStarsAnims.bigStar2AnimationHolder.Play();

				// Set number of star won - stars in this level won
				GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 2;

				// Check sound on off and enable or disable sound - win star sound
				SoundManager.Instance.SoundWinStarPlay();

			}
			else if (finishStars.fillAmount >= 0.6f && bigStars.finishBigStar3.activeInHierarchy == false)
			{			
				// Enable new star in stars row
				bigStars.finishBigStar3.SetActive(true);
				// Play animation
				bigStarsAnims.bigStar3AnimationHolder.Play();

				// Set number of star won - stars in this level won
				GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 3;

				// Check sound on off and enable or disable sound - win star sound
				SoundManager.Instance.SoundWinStarPlay();

			}
			else if (finishStars.fillAmount >= 0.8f && bigStars.finishBigStar4.activeInHierarchy == false)
			{			
				// Enable new star in stars row
				bigStars.finishBigStar4.SetActive(true);
				// Play animation
				bigStarsAnims.bigStar4AnimationHolder.Play();

				// Set number of star won - stars in this level won
				GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 4;

				// Check sound on off and enable or disable sound - win star sound
				SoundManager.Instance.SoundWinStarPlay();

			}
			else if (finishStars.fillAmount >= 1 && bigStars.finishBigStar5.activeInHierarchy == false)
			{			
				// Enable new star in stars row
				bigStars.finishBigStar5.SetActive(true);
				// Play animation
				bigStarsAnims.bigStar5AnimationHolder.Play();

				// Set number of star won - stars in this level won
				GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] = 5;

				// Check sound on off and enable or disable sound - win star sound
				SoundManager.Instance.SoundWinStarPlay();

				// Show next star canvas
				ShowNextStarInfo();
			}
				// Check if last star is checked
			else if (GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] == 5)
			{
				// Show next star info card
				ShowNextStarInfo();
			}
		}

		// Save fill amount
		GeneralSettings.fillAmountForStarsByLevel[GeneralSettings.currentLevel] = finishStars.fillAmount;
	}

	// ContinueBtn ()
	// continue game after level defeated
	public void ContinueBtn()
	{		
		// Continue runs in a fixed order: stop the crowd sound, play the click, save, maybe show
		// an ad, mark the tutorial as played, then load. SetPlayerPrefs writes five values under
		// keys made of a prefix plus the one-based level number (level index 0 saves under suffix
		// 1), zeroes this world's starsInWorld entry in memory and flushes with PlayerPrefs.Save.
		// This puts progress on disk before the scene changes.
		Variables.firstRun = false;

		// Hide continue button
		btnContinue.SetActive(false);

		SoundManager.Instance.soundPeopleInFinishMenu.Stop(); 
		// Sound for click button and load level
		SoundManager.Instance.SoundClickPlay();

		// Save progress
		SetPlayerPrefs();

		// Show interstitial, only once
		if (isInterstitialFired == false)
		{
			// The flag is set before the count, so a second tap on Continue cannot add another
			// game or show a second ad.
			isInterstitialFired = true;
			
			// Create games in session
			++GeneralSettings.gamesInSession;

			// Ads fall on odd session counts from three onward: the third, fifth, seventh and
			// later finished games show one, while the first, second, fourth and sixth do not.
			if (GeneralSettings.gamesInSession >= 3 && GeneralSettings.gamesInSession % 2 == 1)
			{
				// Show interstitial
				BannerAndInterstital.Instance.ShowInterstitial();
			}
		}

		// Set loading level
		Variables.isLoadingFromGame = true;

		// Set isTutorial game parameter
		if (GeneralSettings.isTutorial == 0)
		{
			// Tutorial is played irst time
			GeneralSettings.isTutorial = 1;

			// Save new isTutorial value
			PlayerPrefs.SetInt("isTutorial", GeneralSettings.isTutorial);

			// Save every PlayerPrefs change immediatly
			PlayerPrefs.Save();
		}	

		// Load level
		SceneManager.LoadScene("Loading");		
	}

	// OnDisable ()
	// Make settings when menu disable
	void OnDisable()
	{
		// Cancels any pending ShowNextStarInfo call so it cannot fire on a hidden menu, then
		// forces a full garbage collection.
		CancelInvoke();
		GC.Collect();
	}		
}
