/*
 * Animation-event hook that asks highScoreScript to show the points-won card.
 */
using UnityEngine;

public class ShowPointsWonCardAnimEvent : MonoBehaviour 
{
	public HighScoreMenu highScoreScript;
	

	public void PlayPointsWon()
	{
		highScoreScript.ShowPointsWonCard ();
	}
}
