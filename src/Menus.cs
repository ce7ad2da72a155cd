/*
 * Inspector group holding the root GameObject of each menu screen, assigned in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class Menus
{
	public GameObject gamePlay;
	public GameObject highScore;
	public GameObject pause;
	public GameObject penaltyPause;
	public GameObject holdReady;
	public GameObject videoForCoins;
	public GameObject inApp;
	public GameObject character;
}
