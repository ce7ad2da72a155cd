/*
 * Runs the in-game pause screen. Once the object becomes active, it switches to menu music, sets
 * Variables.pauseOn and shows music and sound button sprites matching SoundManager's musicOnOff
 * and soundOnOff, where 1 means on. Button handlers toggle those settings through SoundManager,
 * play the click sound or send the player to the Loading scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class PauseMenu : MonoBehaviour
{	
	// Objects
	public GameObject gamePlayMenu;

	// Scripts
	public MenuManager menuManagerScript;

	// Images on music and sound btn
	public Image pauseMusicButton;
	public Image pauseSoundButton;

	// Sprite renderers - images switch in pause menu
	public SpriteRenderer musicOn;
	/// <summary>
	/// These renderers only hold the on and off sprites that are copied into the button images;
	/// their own rendering plays no part here.
	/// </summary>
	public SpriteRenderer musicOff;
	public SpriteRenderer soundOn;
	public SpriteRenderer soundOff;
	
	// Start ()
	// Use this for initialization
	void Start()
	{
		// Setup waits in a coroutine until the pause object is switched on, checking once per
		// frame.
		StartCoroutine(PauseMenuStart(this.gameObject));
	}

	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////

	// PauseMenuStart ()
	// Setings for paused menu	
	private IEnumerator PauseMenuStart(GameObject pauseMenu)
	{
		while (pauseMenu.activeSelf == false)
		{
			yield return null;
		}	

		// Stop background music, play menu music
		SoundManager.Instance.BackgroundMusicStop();
		// Menu music replaces the gameplay track while the game is paused.
		SoundManager.Instance.BackgroundMenuMusicPlay();

		// Set pause on
		Variables.pauseOn = true;

		// Control audio and music image in btn pause - if game is paused
		pauseMusicButton.sprite = SoundManager.Instance.musicOnOff == 1 ? musicOn.sprite : musicOff.sprite;
		// A value of 1 picks the on sprite; any other value shows the off sprite.
		pauseSoundButton.sprite = SoundManager.Instance.soundOnOff == 1 ? soundOn.sprite : soundOff.sprite;
	}


	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////

	// QuitButton ()
	// Back to map scene
	public void QuitButton()
	{
		// Leaving mid-game goes through the Loading scene with isLoadingFromGame set, the same
		// route as the finish screen's Continue, and nothing is saved here.
		Variables.firstRun = false;

		// Sound for click button and quit game
		SoundManager.Instance.SoundClickPlay();

		// Set loading level
		Variables.isLoadingFromGame = true;

		// Load level
		SceneManager.LoadScene("Loading");		
	}

	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////

	// ClickSoundPlay ()
	// Play button click sound
	public void ClickSoundPlay()
	{
		SoundManager.Instance.SoundClickPlay();
	}

	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////

	// ClickSoundButton ()
	// Sound button in gameplay - pause menu
	public void ClickSoundButton()
	{
		// The setting is toggled and the button sprite updated before the click sound plays.
		SoundManager.Instance.ToggleSound(pauseSoundButton, soundOn, soundOff);

		// Play button click sound
		SoundManager.Instance.SoundClickPlay();
	}

	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////

	// BackgroundMusicButton ()
	// Sound button in pause menu
	public void BackgroundMusicButton()
	{
		// The decision uses the setting before ToggleMusic flips it: music on means this object's
		// own AudioSource is stopped, and music off means it is played. Both paths do nothing when
		// no AudioSource is attached, and BackgroundMenuMusicPlay is called afterwards in either
		// case.
		if (SoundManager.Instance.musicOnOff == 1)
		{		
			// Background music for this level
			if (GetComponent<AudioSource>() != null)
			{
				GetComponent<AudioSource>().Stop();
			}
		}
		else
		{
			// Background music for this level
			if (GetComponent<AudioSource>() != null)
			{
				GetComponent<AudioSource>().Play();
			}
		}

		// Create new button click - mute or unmute music
		SoundManager.Instance.ToggleMusic(pauseMusicButton, musicOn, musicOff);

		// Check sound on off and add sound for gameplay scene background music
		// Background music for this level
		SoundManager.Instance.BackgroundMenuMusicPlay();
	}		
}
