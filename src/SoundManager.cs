/*
 * Plays the game's sounds and music, one AudioSource each, set from the inspector of the first
 * scene and kept across scenes. musicOnOff and soundOnOff hold 1 for on and are kept in
 * PlayerPrefs; sounds play only while sound is on and music only while music is on. The toggles
 * flip a setting, save it and show its on or off sprite on the given button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
	private static readonly string musicOnOffString = "musicOnOff";
	private static readonly string soundOnOffString = "soundOnOff";

	public static SoundManager Instance { get; private set; }

	[HideInInspector]
	public int musicOnOff;
	[HideInInspector]
	public int soundOnOff;

	// Music
	public AudioSource backgroundMenuMusic;
	public AudioSource backgroundMusic;
	public AudioSource finishMenuMusic;

	// Sounds
	public AudioSource soundClick;
	public AudioSource soundCorrect;
	public AudioSource soundWrong;
	public AudioSource soundWinStar;
	public AudioSource soundHint;
	public AudioSource soundHintInactivity;
	public AudioSource soundLevelUnlock;
	public AudioSource soundLogo;
	public AudioSource soundEyeBlink;
	public AudioSource soundShowStartButton;
	public AudioSource soundReadyGoCountdown;
	public AudioSource soundMenusScroll;
	public AudioSource soundClickOnClockInMenu;
	public AudioSource soundPeopleInFinishMenu;
	public AudioSource soundFinishMenuPointsWon;
	public AudioSource soundFinishMenuCoinsReward;
	public AudioSource soundFinishMenuStarsWon;
	public AudioSource soundFinishMenuNextStar;
	public AudioSource soundClock;
	public AudioSource soundClockEnd;

	void Awake()
	{
		if (Instance != null)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			Instance = this;
			musicOnOff = PlayerPrefs.GetInt(musicOnOffString, 1);
			soundOnOff = PlayerPrefs.GetInt(soundOnOffString, 1);
		}
	}

	private void PlaySound(AudioSource sound)
	{
		if (soundOnOff == 1)
		{
			sound.Play();
		}
	}

	// A track already playing goes on, so music carries on across the menus that ask for it.
	private void PlayMusic(AudioSource music)
	{
		if (musicOnOff == 1 && !music.isPlaying)
		{
			music.Play();
		}
	}

	public void BackgroundMenuMusicPlay() { PlayMusic(backgroundMenuMusic); }
	public void BackgroundMenuMusicStop() { backgroundMenuMusic.Stop(); }
	public void BackgroundMusicPlay() { PlayMusic(backgroundMusic); }
	public void BackgroundMusicStop() { backgroundMusic.Stop(); }
	public void FinishMenuMusicPlay() { PlayMusic(finishMenuMusic); }

	public void SoundClickPlay() { PlaySound(soundClick); }
	public void SoundCorrectPlay() { PlaySound(soundCorrect); }
	public void SoundWrongPlay() { PlaySound(soundWrong); }
	public void SoundWinStarPlay() { PlaySound(soundWinStar); }
	public void SoundHint() { PlaySound(soundHint); }
	public void SoundHintInactivity() { PlaySound(soundHintInactivity); }
	public void SoundLevelUnlock() { PlaySound(soundLevelUnlock); }
	public void SoundLogoPlay() { PlaySound(soundLogo); }
	public void SoundEyeBlink() { PlaySound(soundEyeBlink); }
	public void SoundShowStartButton() { PlaySound(soundShowStartButton); }
	public void SoundReadyGoCountdown() { PlaySound(soundReadyGoCountdown); }
	public void SoundMenusScroll() { PlaySound(soundMenusScroll); }
	public void SoundClickOnClockInMenu() { PlaySound(soundClickOnClockInMenu); }
	public void SoundPeopleInFinishMenu() { PlaySound(soundPeopleInFinishMenu); }
	public void SoundFinishMenuPointsWon() { PlaySound(soundFinishMenuPointsWon); }
	public void SoundFinishMenuCoinsReward() { PlaySound(soundFinishMenuCoinsReward); }
	public void SoundFinishMenuStarsWon() { PlaySound(soundFinishMenuStarsWon); }
	public void SoundFinishMenuNextStar() { PlaySound(soundFinishMenuNextStar); }
	public void ClockPlay() { PlaySound(soundClock); }
	public void ClockEndPlay() { PlaySound(soundClockEnd); }
	public void ClockPlayStop() { soundClock.Stop(); }

	public void ToggleMusic(Image button, SpriteRenderer on, SpriteRenderer off)
	{
		musicOnOff = 1 - musicOnOff;
		PlayerPrefs.SetInt(musicOnOffString, musicOnOff);
		PlayerPrefs.Save();
		button.sprite = musicOnOff == 1 ? on.sprite : off.sprite;
		if (musicOnOff == 0)
		{
			backgroundMenuMusic.Stop();
			backgroundMusic.Stop();
			finishMenuMusic.Stop();
		}
	}

	public void ToggleSound(Image button, SpriteRenderer on, SpriteRenderer off)
	{
		soundOnOff = 1 - soundOnOff;
		PlayerPrefs.SetInt(soundOnOffString, soundOnOff);
		PlayerPrefs.Save();
		button.sprite = soundOnOff == 1 ? on.sprite : off.sprite;
	}
}
