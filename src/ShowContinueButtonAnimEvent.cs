/*
 * Animation-event hooks that activate highScoreScript.btnContinue and play the next-star sound. If
 * that sound is already playing, it is stopped first so it starts over.
 */
using UnityEngine;

public class ShowContinueButtonAnimEvent : MonoBehaviour 
{
	public HighScoreMenu highScoreScript;
	

	public void ShowContinueButton()
	{
		highScoreScript.btnContinue.SetActive(true);
	}


	public void ShowFinishMenuCardSound()
	{
		if(SoundManager.Instance.soundFinishMenuNextStar.isPlaying== true)
		{
			SoundManager.Instance.soundFinishMenuNextStar.Stop();
			SoundManager.Instance.SoundFinishMenuNextStar();
		}else
			SoundManager.Instance.SoundFinishMenuNextStar();
	}
}
