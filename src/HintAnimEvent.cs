/*
 * Animation-event hook that plays the hint sound through the SoundManager singleton.
 */
using UnityEngine;

public class HintAnimEvent : MonoBehaviour 
{

	public void HintSound()
	{
		SoundManager.Instance.SoundHint();
	}
}
