/*
 * Animation-event hooks that restart ShowStartBtnAnimation on loadingAnimator from time 0 and play
 * the start-button sound. The state hash is cached in Start.
 */
using UnityEngine;

public class LoadingAnimEvent : MonoBehaviour 
{
	public Animator loadingAnimator;
	int showStartBtnStateHash;


	void Start()
	{
		showStartBtnStateHash = Animator.StringToHash("Base Layer.ShowStartBtnAnimation");
	}


	public void ShowStartButton()
	{
		loadingAnimator.Play(showStartBtnStateHash, -1, 0);
	}


	public void ShowStartButtonSound()
	{
		SoundManager.Instance.SoundShowStartButton();
	}
}
