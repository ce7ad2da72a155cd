/*
 * Animation-event hooks that ask highScoreScript to show the stars-info card and play the
 * coins-reward sound. If that sound is already playing, it is stopped first so it starts over.
 */
using UnityEngine;

public class ShowStarsInfoAnimEvent : MonoBehaviour 
{
	public HighScoreMenu highScoreScript;
	

	public void PlayStarsInfo()
	{
		highScoreScript.ShowStarsInfoCard ();
	}


	public void ShowFinishMenuCardSound()
	{
		if(SoundManager.Instance.soundFinishMenuCoinsReward.isPlaying== true)
		{
			SoundManager.Instance.soundFinishMenuCoinsReward.Stop();
			SoundManager.Instance.SoundFinishMenuCoinsReward();
		}else
			SoundManager.Instance.SoundFinishMenuCoinsReward();
	}
}
