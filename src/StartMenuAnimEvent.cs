/*
 * Animation-event hooks that play the countdown sound, or close the Menu component on this
 * object's parent.
 */
using UnityEngine;

public class StartMenuAnimEvent : MonoBehaviour 
{

	public void StartAnimationSound()
	{
		SoundManager.Instance.SoundReadyGoCountdown();
	}


	public void Hide()
	{
		transform.parent.GetComponent<Menu>().IsOpen = false;
	}
}
