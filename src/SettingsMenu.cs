/*
 * Settings screen controller. Start shows the on or off sprite on the music and sound buttons from
 * SoundManager's flags, where 1 means on, and labels the notifications button. The toggle handlers
 * pass the same Image and sprite pair to SoundManager. ShowMenu leaves settings for whichever
 * screen the Variables flags say opened it.
 */
using UnityEngine;
using UnityEngine.UI;
using Lanredor.MenuScene;
public class SettingsMenu : MonoBehaviour
{

    public MenuController gameControllerMenu;
    public MenuManager menuManager;
    public SpriteRenderer musicOn;
    public SpriteRenderer musicOff;
    public SpriteRenderer soundOn;
    public SpriteRenderer soundOff;
    public TextExtender notificationsButtonText;

    public Image settingsMusicButton;
    public Image settingsSoundButton;

    public GameObject worldMenu;

    // Use this for initialization
    void Start()
    {
        settingsMusicButton.sprite = SoundManager.Instance.musicOnOff == 1 ? musicOn.sprite : musicOff.sprite;
        settingsSoundButton.sprite = SoundManager.Instance.soundOnOff == 1 ? soundOn.sprite : soundOff.sprite;
        notificationsButtonText.Set(GeneralSettings.showNotifications ? LanguageManager.notificationsONBtn : LanguageManager.notificationsOFFBtn);
    }

    public void ShowMenu()
    {
        // Returning to the world menu hides the coins sub-menu's back button, and returning to the
        // main menu shows it; with neither flag set nothing happens.
        if (Variables.settingsWorlds)
        {
            menuManager.ShowMenu(worldMenu);
            gameControllerMenu.settingsCoinsScript.RemoveBackButton(false);
        }
        else if (Variables.settingsLevels)
        {
            gameControllerMenu.ShowMainMenu();
            gameControllerMenu.settingsCoinsScript.AddBackButton();
        }
    }

    //When the music button is pressed
    public void BackgroundMusicButton()
    {
        SoundManager.Instance.ToggleMusic(settingsMusicButton, musicOn, musicOff);
        SoundManager.Instance.BackgroundMenuMusicPlay();
    }

    public void ClickSoundButton()
    {
        SoundManager.Instance.ToggleSound(settingsSoundButton, soundOn, soundOff);
        SoundManager.Instance.SoundClickPlay();
    }

    public void ClickSoundPlay()
    {
        SoundManager.Instance.SoundClickPlay();
    }

    public void NotificationsOnOff()
    {
        // Keeps the bool and its int copy in step, relabels the button and passes the new state to
        // BannerAndInterstital.SendFirebaseNotifications.
        if (GeneralSettings.showNotifications)
        {
            GeneralSettings.showNotifications = false;
            GeneralSettings.showNotificationsInt = 0;

            notificationsButtonText.Set(LanguageManager.notificationsOFFBtn);
            BannerAndInterstital.Instance.SendFirebaseNotifications(false);
        }
        else
        {
            GeneralSettings.showNotifications = true;
            GeneralSettings.showNotificationsInt = 1;

            notificationsButtonText.Set(LanguageManager.notificationsONBtn);
            BannerAndInterstital.Instance.SendFirebaseNotifications(true);
        }
    }

}
