/*
 * Inspector group for the hint button, hint object, timings and lost-coins animator. hintOn and
 * both state ints are hidden from the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Hint
{
	public Button btnHint;
	public GameObject hint;
	public float hintInactivityTime;
	public float hintDisableTime;
	[HideInInspector]
	public bool hintOn;
	public Animator lostCoinsAnimator;
	[HideInInspector]
	public int lostCoinsState;
	[HideInInspector]
	public int buyCoinsState;
}
