/*
 * Settings sub-menu that links to the game's social pages and pays a one-time coin reward. Each
 * button opens its page in the native app when that app is installed, otherwise in the browser. On
 * first use it sets a liked flag and writes the coin total and the flag to PlayerPrefs. OnEnable
 * reads those same flags to hide the coin badges of pages already rewarded. Start sets the back
 * button from whichever menu of the current world is showing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Lanredor.MenuScene;
public class SettingsCoinsSubMenu : MonoBehaviour
{

    public GameObject backButton;
    public GameObject fbLikeBtn;
    public GameObject twitterLikeBtn;
    public GameObject instagramLikeBtn;
    public MenuController gameControllerMenu;
    public GameObject twitterCoins;
    public GameObject instagramCoins;
    void OnValidate()
    {
        if (string.IsNullOrEmpty(this.gameObject.scene.name))
        {
            return;
        }
    }
    void Start()
    {
        // Only these two branches change the back button; if neither the world card nor the level
        // menu is active, the button keeps its current state.
        if (gameControllerMenu.worlds[GeneralSettings.currentWorld].worldCard.activeInHierarchy) backButton.SetActive(false);
        else if (gameControllerMenu.worlds[GeneralSettings.currentWorld].levelMenu.activeInHierarchy) backButton.SetActive(true);
    }
    void OnEnable()
    {
        fbLikeBtn.transform.parent.gameObject.SetActive(true);
        if (Variables.isTwitterPageLiked == 1) twitterCoins.SetActive(false);
        twitterLikeBtn.transform.parent.gameObject.SetActive(true);
        if (Variables.isInstagramPageLiked == 1) instagramCoins.SetActive(false);
        instagramLikeBtn.transform.parent.gameObject.SetActive(true);
    }
    public void AddBackButton()
    {
        backButton.SetActive(true);
    }
    public void RemoveBackButton(bool playSound)
    {
        backButton.SetActive(false);
        if (playSound) SoundManager.Instance.SoundClickPlay();
    }
    public void FacebookLikePage()
    {
        SoundManager.Instance.SoundClickPlay();
        GeneralSettings.showSplash = false;
        // A stored language of "_ru" sends the player to VK and any other value to Facebook; each
        // prefers the installed app's link scheme over the web page.
        if (PlayerPrefs.GetString("choosenLanguage") == "_ru")
        {
            if (AndroidNativeFunctions.isInstalledApp("com.vkontakte.android")) Application.OpenURL("vk://vk.com/club100000001");
            else Application.OpenURL("https://vk.com/club100000001");

        }
        else
        {
            if (AndroidNativeFunctions.isInstalledApp("com.facebook.katana")) Application.OpenURL("fb://page/100000000000001");
            else Application.OpenURL("https://www.facebook.com/Example.Studio");
        }



        // The persisted flag guards this block, so it runs only on the first press; later presses
        // just open the page.
        if (Variables.isFBPageLiked == 0)
        {
            Variables.isFBPageLiked = 1;
            PlayerPrefs.SetInt("coins", GeneralSettings.coins);
            PlayerPrefs.SetInt("isFBPageLiked", Variables.isFBPageLiked);
            PlayerPrefs.Save();
        }
    }
    public void TwitterLikePage()
    {
        SoundManager.Instance.SoundClickPlay();
        GeneralSettings.showSplash = false;
        twitterCoins.SetActive(false);
        Application.OpenURL("https://twitter.com/ExampleStudio");
        // The 100-coin reward is granted only while isTwitterPageLiked is 0, and the new total and
        // the flag are saved together in one PlayerPrefs.Save.
        if (Variables.isTwitterPageLiked == 0)
        {
            GeneralSettings.coins = GeneralSettings.coins + 100;
            Variables.isTwitterPageLiked = 1;
            PlayerPrefs.SetInt("coins", GeneralSettings.coins);
            PlayerPrefs.SetInt("isTwitterPageLiked", Variables.isTwitterPageLiked);
            PlayerPrefs.Save();
        }
    }
    public void InstagramLikePage()
    {
        SoundManager.Instance.SoundClickPlay();
        GeneralSettings.showSplash = false;
        instagramCoins.SetActive(false);
        if (AndroidNativeFunctions.isInstalledApp("com.instagram.android")) Application.OpenURL("instagram://user?username=example.studio");
        else Application.OpenURL("https://www.instagram.com/example.studio/");
        if (Variables.isInstagramPageLiked == 0)
        {
            GeneralSettings.coins = GeneralSettings.coins + 100;
            Variables.isInstagramPageLiked = 1;
            PlayerPrefs.SetInt("coins", GeneralSettings.coins);
            PlayerPrefs.SetInt("isInstagramPageLiked", Variables.isInstagramPageLiked);
            PlayerPrefs.Save();
        }
    }
    public void ClearAllCashe()
    {
        // Caching.CleanCache deletes the asset bundles that Unity has downloaded and cached on the
        // device.
        Caching.CleanCache();
    }
    public void LoadTutorial()
    {
        // Sets isTutorial to 0, then starts loading the Tutorial scene asynchronously; the current
        // scene stays until that load finishes.
        GeneralSettings.isTutorial = 0;
        SceneManager.LoadSceneAsync("Tutorial");

    }



}
