/*
 * Fills the coin-shop panel each time it is shown. Button prices come from GeneralSettings, where
 * InAppManager stores them after an inventory query, and the labels join fixed coin amounts with
 * localized words. In the Menu scene, the add-coins button is hidden while the panel is open and
 * shown again on disable. InAppBackButtonAction uses the scene name and
 * GeneralSettings.isInAppBought to choose where back leads. After a purchase it returns to the
 * world or level menu, or resumes the game; otherwise it opens the video-for-coins menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class SetInAppPricesToButtons : MonoBehaviour {

	/// <summary>
	/// Coin counts shown on the labels; they match what InAppManager credits for the small, medium
	/// and large packs. The trailing space separates each number from the localized word.
	/// </summary>
	private const string coins1value = "150 ";
	private const string coins2value = "1000 ";
	private const string coins3value = "2300 ";
	private const string rewardedVideoValue = "100 ";
	private const string plusSymbol = " + ";
		
	public GameObject addCoinsPlusButton;
	public GameObject settingsSubMenuBackButton;
	public Text inAppButton1Text;
	public Text inAppButton2Text;
	public Text inAppButton3Text;



	public Lanredor.MenuScene.MenuController menuController;
	public TextExtender mostPopular;
	public TextExtender removeAds1;
	public TextExtender removeAds2;
	public TextExtender coins1;
	public TextExtender coins2;
	public TextExtender coins3;
	public TextExtender coins4;
	public TextExtender watchVideo;
	public TextExtender free;
	
	void OnEnable(){		
		// Prices are read on every enable, so a panel opened before the inventory query finishes
		// shows the earlier values.
		inAppButton1Text.text = GeneralSettings.smallCoinsPackPrice;
		inAppButton2Text.text = GeneralSettings.mediumCoinsPackPrice;
		inAppButton3Text.text = GeneralSettings.largeCoinsPackPrice;
		
		if(HelperClass.ContainsExtension(SceneManager.GetActiveScene().name, "Menu")){
			
				addCoinsPlusButton.SetActive(false);

				// In the levels settings path the back button is hidden; OnDisable shows it again
				// only if a purchase was made.
				if(Variables.settingsLevels){
				
					settingsSubMenuBackButton.SetActive(false);
				}
			
		}

		mostPopular.Set(LanguageManager.inAppMostPopular);
		removeAds1.Set(plusSymbol + LanguageManager.inAppRemoveAds);
		removeAds2.Set(plusSymbol + LanguageManager.inAppRemoveAds);
		coins1.Set(coins1value + LanguageManager.inAppCoins);
		coins2.Set(coins2value + LanguageManager.inAppCoins);
		coins3.Set(coins3value + LanguageManager.inAppCoins);
		coins4.Set(rewardedVideoValue + LanguageManager.inAppCoins);
		free.Set(LanguageManager.inAppFree);
		watchVideo.Set(LanguageManager.watchVideo);
	}


	void OnDisable(){
		if(HelperClass.ContainsExtension(SceneManager.GetActiveScene().name, "Menu")){

			addCoinsPlusButton.SetActive(true);

			if(Variables.settingsLevels && GeneralSettings.isInAppBought){
				
				settingsSubMenuBackButton.SetActive(true);
			}

			
		}
	}
	
	public void InAppBackButtonAction(){
		
		if(GeneralSettings.isInAppBought){
			
			string sceneName = SceneManager.GetActiveScene().name;
			

			if(HelperClass.ContainsExtension(sceneName, "Menu")){
				
				MenuManager menuManager = transform.parent.gameObject.GetComponent<MenuManager>();

				// The world-settings path returns early, so no click sound plays on it.
				if(Variables.settingsWorlds){
					
					menuManager.ShowMenu(menuController.menus.world);
					menuController.settingsCoinsScript.RemoveBackButton(false);
					return;
				}else if(Variables.settingsLevels){
					menuManager.ShowMenu(menuController.worlds[GeneralSettings.currentWorld].levelMenu);
				}
				
			}
			else if (HelperClass.ContainsExtension(sceneName, "Level"))
			{
				// Finds the level's controller by the object name "GameController".
				GameObject gc = GameObject.Find("GameController");
				
				GameControllerBaseClass gameController = gc.GetComponent<GameControllerBaseClass>();

				gameController.ResumeGame();
			}
			
			
			
		}else{
			string sceneName = SceneManager.GetActiveScene().name;
			MenuManager menuManager = transform.parent.gameObject.GetComponent<MenuManager>();

			if(HelperClass.ContainsExtension(sceneName, "Menu")){
				
				menuManager.ShowMenu(menuController.menus.videoForCoins);
				
			}else if(HelperClass.ContainsExtension(sceneName, "Level")){
				

				GameObject gc = GameObject.Find("GameController");
				
				GameControllerBaseClass gameController = gc.GetComponent<GameControllerBaseClass>();

				// In a level, the video-for-coins menu comes from the game controller rather than
				// from the menu controller.
				menuManager.ShowMenu(gameController.menus.videoForCoins);
				
			}
			
			
		}
		
		SoundManager.Instance.SoundClickPlay();
		
	}
}
