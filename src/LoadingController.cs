/*
 * Drives the loading screen between the menu and the levels. Awake fades in and fills the
 * localized labels. Loading then picks the scene: the menu when returning from a game, the
 * Tutorial scene, or the Level scene directly for levels up to 9 (or when testLocalLevelsStatic is
 * set). For later levels it waits for AssetsController to finish checking, starts the scene
 * download, and loads Level only after the download completes. The bar maps download progress to
 * 0–50% and then animates to 100%, and scene activation is held until the fade-out has played.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.IO;

public class LoadingController : MonoBehaviour {

	public Image loadingFill;
	public TextExtender loadingText;

	public Animator fadeAnim;

	public GameObject regularObjects;
	public GameObject timeAttackObjects;
	public GameObject turnOnNetTextObjects;
	public GameObject errorWhileDownloadingTextObjects;
	public GameObject fillArea;

	public TextExtender regularText1;
    public TextExtender regularText2;
    public TextExtender timeAttackText1;
    public TextExtender timeAttackText2;
    public TextExtender turnOnNetText1;
    public TextExtender turnOnNetText2;
    public TextExtender errorText1;
    public TextExtender errorText2;

	private string fadeIn;
	private string fadeOut;

	private AsyncOperation asyncOperation;

	private int numberOfSceneToLoad;

	private bool startDownloadedLevel;

	private float previousProgress;
	private float errorTimer = 0f;
	private bool errorBool = false;

	void Awake () {
		// Ads are loaded only on the first app start, before any game of the session.
		if(GeneralSettings.gamesInSession == 0 && GeneralSettings.numberOfAppStarts == 1)
		{
			BannerAndInterstital.Instance.LoadAds();
		}

		fadeIn = "FadeIn";
		fadeOut = "FadeOut";

		// need to activate fade parent in case it was deactivated
		if(!fadeAnim.transform.parent.gameObject.activeInHierarchy)
		{
			fadeAnim.transform.parent.gameObject.SetActive(true);
		}

		fadeAnim.SetTrigger(fadeIn);
		loadingText.Set(LanguageManager.loading + "... ");
		regularText1.Set(LanguageManager.regularText1);
        regularText2.Set(LanguageManager.regularText2);
        timeAttackText1.Set(LanguageManager.timeAttackText1);
        timeAttackText2.Set(LanguageManager.regularText2);
        turnOnNetText1.Set(LanguageManager.turnOnNetText1);
        turnOnNetText2.Set(LanguageManager.turnOnNetText2);
        errorText1.Set(LanguageManager.errorText1);
        errorText2.Set(LanguageManager.errorText2);
	}

	private void Start () {
		StartCoroutine(Loading());
		GC.Collect();
	}

	public void SetAsyncOperation (AsyncOperation operation) {
		asyncOperation = operation;
	}

	private IEnumerator Loading () {
		yield return new WaitForSeconds(1);

		if (Variables.isLoadingFromGame == false) {
			// what scene to set up if we need to show tutorial
			if (GeneralSettings.isTutorial == 0) {
				startDownloadedLevel = false;
				asyncOperation = SceneManager.LoadSceneAsync("Tutorial");
			} else {
				if (GeneralSettings.currentLevel <= 9 || Variables.testLocalLevelsStatic) {
					startDownloadedLevel = false;
					// Even levels show the regular panel and odd levels the time-attack panel.
					if (GeneralSettings.currentLevel % 2 == 0) {
						regularObjects.SetActive(true);
					} else {
						timeAttackObjects.SetActive(true);
					}

					// Two levels share one scene number: currentLevel 20 gives 11.
					numberOfSceneToLoad = (GeneralSettings.currentLevel / 2) + 1;
					asyncOperation = SceneManager.LoadSceneAsync("Level");
				} else {
					startDownloadedLevel = true;
					if (GeneralSettings.currentLevel % 2 == 0) {
						regularObjects.SetActive(true);
					} else {
						timeAttackObjects.SetActive(true);
					}

					numberOfSceneToLoad = (GeneralSettings.currentLevel / 2) + 1;

					// From scene 10 on, cached bundles for level 6 up to numberOfSceneToLoad-5 are
					// deleted; scene 11 deletes only 6, and scene 10 deletes none.
					if(numberOfSceneToLoad >= 10)
					{
						DeleteAllLevelsUnder(numberOfSceneToLoad - 4);
					}
				
					// CheckAsset is started only after AssetsController reports that its checking
					// is done.
					while(!GameObject.FindGameObjectWithTag(assetsControllerString).GetComponent<AssetsController>().GetCheckingDone())
					{
						yield return null;
					}
					StartCoroutine(GameObject.FindGameObjectWithTag(assetsControllerString).GetComponent<AssetsController>().CheckAsset(true, Enums.TypeOfFilesForDownload.SCENE, (GeneralSettings.currentLevel / 2) + 1 ));
					// Left null so that the Level load starts only after the download and fill
					// loops below.
					asyncOperation = null;
				}
			}
		} else {
			// only if loading from game, clean flag and unload assetbundles
			Variables.isLoadingFromGame = false;
			GameObject.FindGameObjectWithTag(assetsControllerString).GetComponent<AssetsController>().UnloadSceneAssetBundle();
			asyncOperation = SceneManager.LoadSceneAsync(Variables.menuSceneString);
		}

		// The loaded scene stays inactive until the fade-out finishes.
		if(asyncOperation != null)
			asyncOperation.allowSceneActivation = false;

		if(startDownloadedLevel)
		{
			// Download progress fills the first half of the bar, so 0.6 shows 30%; the loop
			// repeats every frame until downloadingProgress equals 1.
			while(GameObject.FindGameObjectWithTag(assetsControllerString).GetComponent<AssetsController>().downloadingProgress != 1f)
			{
				loadingFill.fillAmount = GameObject.FindGameObjectWithTag(assetsControllerString).GetComponent<AssetsController>().downloadingProgress/2f;
				loadingText.Set(LanguageManager.downloading + "... " + (GameObject.FindGameObjectWithTag(assetsControllerString).GetComponent<AssetsController>().downloadingProgress/2f*100f).ToString("F0") + "%");
				yield return null;
			}
		}

		// Paths without a download animate from 0 to 45% in 0.05 steps, one per frame; after a
		// download the bar already sits at 0.5, so this is skipped.
		if(loadingFill.fillAmount == 0f)
		{
			for (float i = 0f; i < 0.5f; i += 0.05f) {
				loadingFill.fillAmount = i;
				loadingText.Set(LanguageManager.loading + "... " + (i*100f).ToString("F0") + "%");
				yield return null;
			}
		}

		if (startDownloadedLevel) {
			// Only after a download: fills from 50% toward 90% before the scene load begins.
			for (float i = 0.5f; i <= 0.9f; i += 0.05f) {
				loadingFill.fillAmount = i;
				loadingText.Set(LanguageManager.loading + "... " + (i*100f).ToString("F0") + "%");
				yield return null;
			}
		}

		// Starts the Level load for the download path once the download loop has ended.
		if (asyncOperation == null) {
			asyncOperation = SceneManager.LoadSceneAsync("Level");
			asyncOperation.allowSceneActivation = false;
		}

		// Final stretch in 0.02 steps; the 100% label is then set explicitly.
		for (float i = 0.9f; i < 1f; i += 0.02f) {
			loadingFill.fillAmount = i;
			loadingText.Set(LanguageManager.loading + "... " + (i*100f).ToString("F0") + "%");
			yield return null;
		}

		startDownloadedLevel = false;

		loadingText.Set(LanguageManager.loading + "... " + "100%");

		yield return new WaitForSeconds(0.5f);

		fadeAnim.transform.parent.gameObject.SetActive(true);
		fadeAnim.SetTrigger(fadeOut);
		yield return new WaitForSeconds(1);
		// Activation is released one second after the fade-out trigger.
		asyncOperation.allowSceneActivation = true;
	}

	public void TurnOnErrorWhileDownloadingText()
	{
		// Hides every other panel so that only the download-error message shows.
		regularObjects.SetActive(false);
		timeAttackObjects.SetActive(false);
		turnOnNetTextObjects.SetActive(false);
		errorWhileDownloadingTextObjects.SetActive(true);
	}

	public void TurnOnNetText()
	{
		regularObjects.SetActive(false);
		timeAttackObjects.SetActive(false);
		errorWhileDownloadingTextObjects.SetActive(false);
		turnOnNetTextObjects.SetActive(true);
	}

	public void LoadBackToMenu()
	{
		StartCoroutine("LoadBackToMenuCoroutinue");
			
	}

	private IEnumerator LoadBackToMenuCoroutinue()
	{
		// Follows the same hold, fade and release order as the end of Loading.
		asyncOperation = SceneManager.LoadSceneAsync(Variables.menuSceneString);
		if(asyncOperation != null)
			asyncOperation.allowSceneActivation = false;
		
		fadeAnim.transform.parent.gameObject.SetActive(true);
		fadeAnim.SetTrigger(fadeOut);
		yield return new WaitForSeconds(1);
		asyncOperation.allowSceneActivation = true;
	}

	private static readonly string assetsControllerString = "AssetsController";
	private void OnDisable() {
		// Forces a garbage collection when the loading screen is disabled; Start does the same
		// right after starting Loading.
		GC.Collect();
	}

	private void DeleteLevel(int level)
	{
		// Cached bundles are stored under temporaryCachePath/Bundles as "Level N.unity3d"; missing
		// files are skipped.
		if(File.Exists(Application.temporaryCachePath + "/Bundles/" + "Level " + level + ".unity3d"))
			File.Delete(Application.temporaryCachePath + "/Bundles/" + "Level " + level + ".unity3d");
	}

	private void DeleteAllLevelsUnder(int level)
	{
		for(int i = 6; i < level; i++)
		{
			DeleteLevel(i);
		}
	}
}
