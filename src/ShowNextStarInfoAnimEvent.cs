/*
 * Shows how many of five stars the current level earned and plays the matching particle bursts.
 * Awake writes the "n/5" label from GeneralSettings.starsWonInLevel at
 * GeneralSettings.currentLevel. PlayStarParticles, called from an animation event, reads the same
 * entry again, plays three particle systems for that count and rewrites the label.
 */
using UnityEngine;

public class ShowNextStarInfoAnimEvent : MonoBehaviour 
{
	public HighScoreMenu highScoreScript;
	/// <summary>
	/// The number after the underscore is the star count that plays this system; the number before
	/// it picks one of three systems played together.
	/// </summary>
	public ParticleSystem particleSystem1_1;
	public ParticleSystem particleSystem1_2;
	public ParticleSystem particleSystem1_3;
	public ParticleSystem particleSystem1_4;
	public ParticleSystem particleSystem1_5;

	public ParticleSystem particleSystem2_1;
	public ParticleSystem particleSystem2_2;
	public ParticleSystem particleSystem2_3;
	public ParticleSystem particleSystem2_4;
	public ParticleSystem particleSystem2_5;

	public ParticleSystem particleSystem3_1;
	public ParticleSystem particleSystem3_2;
	public ParticleSystem particleSystem3_3;
	public ParticleSystem particleSystem3_4;
	public ParticleSystem particleSystem3_5;

	public UnityEngine.UI.Text numberOfStars;


	void Awake()
	{
		// The label is written in Awake, so it already shows the count before the particle event
		// fires.
		numberOfStars.text = GeneralSettings.starsWonInLevel [GeneralSettings.currentLevel] + "/5";
	}


	public void PlayStarParticles()
	{
		// For example, 3 stars plays particleSystem1_3, 2_3 and 3_3 and shows "3/5".
		switch (GeneralSettings.starsWonInLevel [GeneralSettings.currentLevel]) 
		{
		case 1:
			particleSystem1_1.GetComponent<ParticleSystem> ().Play ();
			particleSystem2_1.GetComponent<ParticleSystem> ().Play ();
			particleSystem3_1.GetComponent<ParticleSystem> ().Play ();
			numberOfStars.text = GeneralSettings.starsWonInLevel [GeneralSettings.currentLevel] + "/5";
			break;

		case 2:
			particleSystem1_2.GetComponent<ParticleSystem> ().Play ();
			particleSystem2_2.GetComponent<ParticleSystem> ().Play ();
			particleSystem3_2.GetComponent<ParticleSystem> ().Play ();
			numberOfStars.text = GeneralSettings.starsWonInLevel [GeneralSettings.currentLevel] + "/5";
			break;

		case 3:
			particleSystem1_3.GetComponent<ParticleSystem> ().Play ();
			particleSystem2_3.GetComponent<ParticleSystem> ().Play ();
			particleSystem3_3.GetComponent<ParticleSystem> ().Play ();
			numberOfStars.text = GeneralSettings.starsWonInLevel [GeneralSettings.currentLevel] + "/5";
			break;

		case 4:
			particleSystem1_4.GetComponent<ParticleSystem> ().Play ();
			particleSystem2_4.GetComponent<ParticleSystem> ().Play ();
			particleSystem3_4.GetComponent<ParticleSystem> ().Play ();
			numberOfStars.text = GeneralSettings.starsWonInLevel [GeneralSettings.currentLevel] + "/5";
			break;

		case 5:
			particleSystem1_5.GetComponent<ParticleSystem> ().Play ();
			particleSystem2_5.GetComponent<ParticleSystem> ().Play ();
			particleSystem3_5.GetComponent<ParticleSystem> ().Play ();
			numberOfStars.text = GeneralSettings.starsWonInLevel [GeneralSettings.currentLevel] + "/5";
			break;

		// Counts outside 1 to 5, such as 0, play no particles and only refresh the label.
		default:
			numberOfStars.text = GeneralSettings.starsWonInLevel [GeneralSettings.currentLevel] + "/5";
			break;
		}
	}


	/// <summary>
	/// Plays the win-star sound through SoundManager.
	/// </summary>
	public void WinStarSound()
	{
		SoundManager.Instance.SoundWinStarPlay();
	}
}
