/*
 * Animation-event hooks for the finish menu: one asks highScoreScript to fill the stars card, the
 * other plays the stars-won sound.
 */
using UnityEngine;

public class FillingTheStarsAnimEvent : MonoBehaviour 
{
	public HighScoreMenu highScoreScript;


	public void FillTheStars()
	{
		highScoreScript.FillStarsInStarsInfoCard ();
	}


	public void ShowFinishMenuCardSound()
	{
		// If the source is already playing, it is stopped first so the sound starts over.
		if(SoundManager.Instance.soundFinishMenuStarsWon.isPlaying== true)
		{
			SoundManager.Instance.soundFinishMenuStarsWon.Stop();
			SoundManager.Instance.SoundFinishMenuStarsWon();
		}else
			SoundManager.Instance.SoundFinishMenuStarsWon();
	}
}
