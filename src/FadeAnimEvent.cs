/*
 * Animation-event hook that deactivates this object's parent, which hides the whole fade holder
 * including this object.
 */
using UnityEngine;

public class FadeAnimEvent : MonoBehaviour 
{

	public void DisableFadeTransitionHolder()
	{
		transform.parent.gameObject.SetActive(false);
	}
}
