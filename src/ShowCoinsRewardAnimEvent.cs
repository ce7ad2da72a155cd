/*
 * Animation-event hooks that ask highScoreScript to show the coins-reward card and play the
 * points-won sound. If that sound is already playing, it is stopped first so it starts over.
 */
using UnityEngine;

public class ShowCoinsRewardAnimEvent : MonoBehaviour 
{
	public HighScoreMenu highScoreScript;
	

	public void PlayCoinsReward()
	{
		highScoreScript.ShowCoinsRewardCard ();
	}


	public void ShowFinishMenuCardSound()
	{
		if(SoundManager.Instance.soundFinishMenuPointsWon.isPlaying== true)
		{
			SoundManager.Instance.soundFinishMenuPointsWon.Stop();
			SoundManager.Instance.SoundFinishMenuPointsWon();
		}else
			SoundManager.Instance.SoundFinishMenuPointsWon();
	}
}
