/*
 * Keeps one instance that survives scene loads and brings four kinds of remote files into the
 * temporary cache: a cross-promotion asset bundle, two JSON files and per-level scene bundles. It
 * loads the bundles from that cache once they are there. CheckAsset compares the server version
 * character in GeneralSettings with the one saved in PlayerPrefs. It then uses or loads the cached
 * file, or hands off to DownloadAssetCrossPromo, which checks free space and reachability before
 * it fetches and saves the file. All steps share the typeOfAsset, url and pathOnDisk fields that
 * CheckAsset sets, so a second check started before the first ends overwrites them. Callers poll
 * GetCheckingDone and the two progress fields to follow the work.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using System.IO;
using System.Threading;

public class AssetsController : MonoBehaviour
{
    /// <summary>
    /// Tag used to find the object that carries the LoadingController in the loading scene.
    /// </summary>
    private static readonly string loadingControllerString = "LoadingController";

    private LoadingController loadingController;

    private static AssetsController _instance;

    public static AssetsController Instance { get; private set; }
    /// <summary>
    /// The first instance is kept across scene loads; any later copy is destroyed in the same call,
    /// so Instance always points at the first one.
    /// </summary>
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
        }
    }

    private AssetBundleCreateRequest bundleLoadRequest;
    private static AssetBundle assetBundleVariable;

    /// <summary>
    /// Set once the cross-promo bundle is held in assetBundleVariable, so a later check with a
    /// matching version does not load it again.
    /// </summary>
    private bool crosspromo_AB_loaded = false;

    /// <summary>
    /// This is the method to see when that the asset detected has a new version
    /// </summary>
	public IEnumerator CheckAsset(bool loadAfterDownload, Enums.TypeOfFilesForDownload type, int levelNumber)
	{
        // Cleared here and set back to true where the chosen path ends, either directly, in
        // DownloadAssetCrossPromo or in LoadBundleFromDiskCoroutinue.
        checkingDone = false;
        // '*' means no version to compare; it stays '*' when the type matches none of the branches
        // below or when the server value is itself '*'.
        char versionNumberToCompare = '*';
        string stringForComparation = String.Empty;
        typeOfAsset = type;

        // Waits at most about four seconds of frame time for the versions file, then goes on with
        // whatever version characters GeneralSettings holds.
        float secondsToParse = 4;

        loadingProgress = downloadingProgress = 0;

        //wait for the data from the server
        while (!GeneralSettings.versionsFileDownloaded)
        {
            if (secondsToParse > 0)
            {
                secondsToParse -= Time.deltaTime;
                yield return null;
            }
            else if (secondsToParse <= 0)
                break;
        }
        //END --- wait for the data from the server

        if (typeOfAsset == Enums.TypeOfFilesForDownload.CROSSPROMO_AB)
        {
            versionNumberToCompare = GeneralSettings.crossPromoVersionFromNet;
            stringForComparation = "CurrentCrossPromoVersion";
            url = GeneralSettings.assetBundleCrossPromo;
            pathOnDisk = Application.temporaryCachePath + "/cp.unity3d";
        }
        else if (typeOfAsset == Enums.TypeOfFilesForDownload.ADS_JSON)
        {
            versionNumberToCompare = GeneralSettings.jsonVersionFromNet;
            stringForComparation = "CurrentJsonVersion";
            url = GeneralSettings.linkAndAdsOrderJsonURL;
            pathOnDisk = Application.temporaryCachePath + "/link_and_ads_order2.json";
        }
        else if (typeOfAsset == Enums.TypeOfFilesForDownload.SCENE)
        {
            loadingProgress = 0;
            versionNumberToCompare = GeneralSettings.scenesVersionFromNet;
            stringForComparation = "CurrentScenesVersion";
            url = GeneralSettings.levelDownloadURL + levelNumber + ".unity3d";
            //create the folder if it doesn't exist
            if (!Directory.Exists(Application.temporaryCachePath + "/Bundles"))
            {
                Directory.CreateDirectory(Application.temporaryCachePath + "/Bundles");
            }
            pathOnDisk = Application.temporaryCachePath + "/Bundles/Level " + levelNumber + ".unity3d";
        }
        else if(typeOfAsset == Enums.TypeOfFilesForDownload.CROSS_PROMO_FILE)
        {
            versionNumberToCompare = GeneralSettings.crossPromoJSONVersionFromNet;
            stringForComparation = "CurrentCrossPromoJSONVersion";
            url = GeneralSettings.crossPromoJsonURL;
            pathOnDisk = Application.temporaryCachePath + "/cross_promotion_hidden_objects.json";
        }

        // With no version to compare, scenes use the cached file if there is one and otherwise
        // download it, and the cross-promo bundle loads its cached file; other types finish
        // without downloading.
        if (versionNumberToCompare == '*')
        {
            if (typeOfAsset == Enums.TypeOfFilesForDownload.SCENE)
            {
                if (File.Exists(Application.temporaryCachePath + "/Bundles/Level " + levelNumber + ".unity3d"))
                {
                    if (loadAfterDownload)
                    {
                        LoadBundleFromDisk();
                    }
                    else
                    {
                        checkingDone = true;
                        yield break;
                    }
                }
                else
                {
                    StartCoroutine(DownloadAssetCrossPromo(loadAfterDownload));
                }
            }
            else if (typeOfAsset == Enums.TypeOfFilesForDownload.CROSSPROMO_AB && File.Exists(pathOnDisk))
            {
                LoadBundleFromDisk();
            }
            else
            {
                checkingDone = true;
            }
        }
        else if (versionNumberToCompare == PlayerPrefs.GetString(stringForComparation, "0")[0])
        {
            if (typeOfAsset == Enums.TypeOfFilesForDownload.SCENE)
            {
                if (File.Exists(Application.temporaryCachePath + "/Bundles/Level " + levelNumber + ".unity3d"))
                {
                    if (loadAfterDownload)
                    {
                        LoadBundleFromDisk();
                    }
                    else
                    {
                        checkingDone = true;
                        yield break;
                    }
                }
                else
                {
                    StartCoroutine(DownloadAssetCrossPromo(loadAfterDownload));
                }
            }
            else if(typeOfAsset == Enums.TypeOfFilesForDownload.CROSSPROMO_AB)
            {
                // Skips loading when the bundle is already held from an earlier check.
                if (!crosspromo_AB_loaded)
                {
                    LoadBundleFromDisk();
                }
                else
                {
                    checkingDone = true;
                }
            }
            else
            {
                checkingDone = true;
            }
        }
        else
        {
            //Delete all scene AB
            if (typeOfAsset == Enums.TypeOfFilesForDownload.SCENE)
            {
                // A scene version change makes every cached level bundle stale, so all files in
                // the Bundles folder are deleted before the new one is fetched.
                DeleteAllScenesFromDisk();
            }
            //call for downlaod
            StartCoroutine(DownloadAssetCrossPromo(loadAfterDownload));
        }
    }

    /// <summary>
    /// Used for every file type; it reads the url, pathOnDisk and typeOfAsset that CheckAsset left,
    /// so it must run after CheckAsset has set them.
    /// </summary>
    public IEnumerator DownloadAssetCrossPromo(bool loadAfterDownload)
    {
        if (typeOfAsset == Enums.TypeOfFilesForDownload.SCENE) //if download scene
        {
            //if the free space is lower than 20 mb
            long freeSpace = GetFreeSpace();
            // Integer megabytes. Example: 15,000,000 bytes / 1024 / 1024 = 14, below 20, so cached
            // bundles for levels 6 up to numberOfLevels are deleted. Levels below 6 are kept, and
            // a reading of 0 MB skips this cleanup.
            if (freeSpace / 1024 / 1024 < 20 && freeSpace / 1024 / 1024 != 0)
            {
                for (int i = 6; i <= GeneralSettings.numberOfLevels; i++)
                {
                    if (File.Exists(Application.temporaryCachePath + "/Bundles/Level " + i + ".unity3d"))
                    {
                        DeleteAssetBundleFromDisk(Application.temporaryCachePath + "/Bundles/Level " + i + ".unity3d");
                    }
                }

                // Only in the loading scene does low space end the download: it shows the error,
                // waits two seconds and returns to the menu. Elsewhere the download goes on after
                // the cleanup.
                if (SceneManager.GetActiveScene().name.Equals(Variables.loadingSceneString))
                {
                    GameObject loadingObj = GameObject.FindGameObjectWithTag(loadingControllerString);
                    loadingController = loadingObj.GetComponent<LoadingController>();
                    loadingController.TurnOnErrorWhileDownloadingText();

					yield return new WaitForSeconds(2);
					checkingDone = true;

                    loadingController.LoadBackToMenu();
                    yield break;
                }
                
            }
        }

        // Registers this object as observer; the loop below keeps yielding until the network check
        // calls SetNetworkCheckDone.
        networkCheckDone = false;
        Lanredor.Network.NetworkInformations.Instance.SetObserver (this);
		Lanredor.Network.NetworkInformations.Instance.StartCheckInternetReachabilityCoroutine(-1f);

        while (!networkCheckDone)
        {
            yield return null;
        }

        // When there is no network, a scene download from the loading scene shows the network text
        // and returns to the menu; every other case just finishes without a file.
        if (!networkReachable)
        {
            if (SceneManager.GetActiveScene().name.Equals(Variables.loadingSceneString) &&
                typeOfAsset == Enums.TypeOfFilesForDownload.SCENE)
            {
                GameObject loadingObj = GameObject.FindGameObjectWithTag(loadingControllerString);
                loadingController = loadingObj.GetComponent<LoadingController>();
                loadingController.TurnOnNetText();

				yield return new WaitForSeconds(2);
				checkingDone = true;

                loadingController.LoadBackToMenu();

                yield break;
            }
            checkingDone = true;
            yield break;
        }

        WWW www = new WWW(url);

        downloadingProgress = 0;
		// Real time is used so the stall check is unaffected by Time.timeScale. Example: after
		// more than 9 seconds with progress exactly 0 the download is dropped; any progress above
		// 0 lets it keep waiting.
		float startDownloadTime = Time.realtimeSinceStartup;
		while (!www.isDone) {
            // Only scene downloads report progress; other types leave downloadingProgress at 0.
            if(typeOfAsset == Enums.TypeOfFilesForDownload.SCENE)
            {
                downloadingProgress = www.progress;
            }
			if (Time.realtimeSinceStartup - startDownloadTime > 9 && www.progress == 0) {
				if (SceneManager.GetActiveScene ().name.Equals (Variables.loadingSceneString)) {
					GameObject loadingObj = GameObject.FindGameObjectWithTag (loadingControllerString);
					loadingController = loadingObj.GetComponent<LoadingController> ();
					loadingController.TurnOnErrorWhileDownloadingText ();
				}
                www.Dispose();
                www = null;

				yield return new WaitForSeconds(2);
				checkingDone = true;

                if (SceneManager.GetActiveScene().name.Equals(Variables.loadingSceneString))
                {
                    loadingController.LoadBackToMenu();
                }

				yield break;
			}
			yield return null;
		}

        if (typeOfAsset == Enums.TypeOfFilesForDownload.SCENE)
        {
            downloadingProgress = www.progress;
        }

        // On a failed request the response is released, and in the loading scene the error text is
        // shown before returning to the menu.
        if (www.error != null)
        {
            www.Dispose();
            if (SceneManager.GetActiveScene().name.Equals(Variables.loadingSceneString))
            {
                GameObject loadingObj = GameObject.FindGameObjectWithTag(loadingControllerString);
                loadingController = loadingObj.GetComponent<LoadingController>();
                loadingController.TurnOnErrorWhileDownloadingText();

				yield return new WaitForSeconds(2);
				checkingDone = true;

                loadingController.LoadBackToMenu();
            }
            checkingDone = true;
            yield break;
        }

        //download the asset and save it on the device
        File.WriteAllBytes(pathOnDisk, www.bytes);

        // The stored version is written only after the file is on disk, so a download that ends
        // early keeps the old version and the next CheckAsset tries again.
        if (typeOfAsset == Enums.TypeOfFilesForDownload.CROSSPROMO_AB)
        {
            PlayerPrefs.SetString("CurrentCrossPromoVersion", GeneralSettings.crossPromoVersionFromNet.ToString());
            if (loadAfterDownload)
            {
                LoadBundleFromDisk();
            }
            else
            {
                checkingDone = true;
            }
        }
        else if (typeOfAsset == Enums.TypeOfFilesForDownload.ADS_JSON)
        {
            PlayerPrefs.SetString("CurrentJsonVersion", GeneralSettings.jsonVersionFromNet.ToString());
            checkingDone = true;
        }
        else if (typeOfAsset == Enums.TypeOfFilesForDownload.SCENE)
        {
            PlayerPrefs.SetString("CurrentScenesVersion", GeneralSettings.scenesVersionFromNet.ToString());
            if (loadAfterDownload)
            {
                LoadBundleFromDisk();
            }
            else
            {
                checkingDone = true;
            }
        }
        else if (typeOfAsset == Enums.TypeOfFilesForDownload.CROSS_PROMO_FILE)
        {
            PlayerPrefs.SetString("CurrentCrossPromoJSONVersion", GeneralSettings.crossPromoJSONVersionFromNet.ToString());
            checkingDone = true;
        }
        // Saves the new version at once rather than waiting for the application to quit.
        PlayerPrefs.Save();

        //Destroy the www WWW class to clear the memory
        if (www != null)
        {
            www.Dispose();
            www = null;
        }
        GC.Collect();
	}

	public void LoadBundleFromDisk(){
		StartCoroutine(LoadBundleFromDiskCoroutinue());
	}

    /// <summary>
    /// Setting downloadingProgress to 1 marks the download stage as finished before the bundle load
    /// starts.
    /// </summary>
    public IEnumerator LoadBundleFromDiskCoroutinue()
    {

        downloadingProgress = 1;
        yield return null;

        //If the file does not exists restart download
        if (typeOfAsset == Enums.TypeOfFilesForDownload.CROSSPROMO_AB && !File.Exists(pathOnDisk))
        {
            // Resetting the stored version to "0" makes the next comparison fail unless the server
            // character is also '0', which forces a new download. The coroutine waits while
            // checkingDone is true and then restarts the check.
            PlayerPrefs.SetString("CurrentCrossPromoVersion", "0");
            PlayerPrefs.Save();
            while (GetCheckingDone())
            {
                yield return null;
            }
            StartCoroutine(CheckAsset(true, Enums.TypeOfFilesForDownload.CROSSPROMO_AB, 0));
            yield break;
        }
        //END --- If the file does not exists restart download

        if (typeOfAsset == Enums.TypeOfFilesForDownload.SCENE)
        {
            // Unload(true) frees the previous scene bundle and every object loaded from it before
            // another is loaded. The request is kept in sceneBundleLoadRequest so
            // UnloadSceneAssetBundle can free it later.
            if(sceneBundleLoadRequest != null)
            {
                sceneBundleLoadRequest.assetBundle.Unload(true);
            }
            bundleLoadRequest = AssetBundle.LoadFromFileAsync(pathOnDisk);
            sceneBundleLoadRequest = bundleLoadRequest;
        }
        else if (typeOfAsset == Enums.TypeOfFilesForDownload.CROSSPROMO_AB)
        {
            // The cross-promo bundle is held in a static field, so the previous one is unloaded
            // the same way before it is replaced.
            if (assetBundleVariable != null)
            {
                assetBundleVariable.Unload(true);
            }
            bundleLoadRequest = AssetBundle.LoadFromFileAsync(pathOnDisk);
        }
        // JSON types load no bundle; for them this coroutine only sets checkingDone below.
        if (typeOfAsset == Enums.TypeOfFilesForDownload.CROSSPROMO_AB || typeOfAsset == Enums.TypeOfFilesForDownload.SCENE)
        {
            //get the progress
            while (!bundleLoadRequest.isDone)
            {
                loadingProgress = bundleLoadRequest.progress;
                yield return null;
            }
            loadingProgress = bundleLoadRequest.progress;
            if (typeOfAsset == Enums.TypeOfFilesForDownload.CROSSPROMO_AB)
            {
                // The cross-promo path clears both progress values when done, while scenes keep
                // the final values.
                loadingProgress = downloadingProgress = 0;
            }
            //END --- get the progress
        }

        if(typeOfAsset == Enums.TypeOfFilesForDownload.CROSSPROMO_AB)
        {
            // Kept statically and handed out by getAssetBundle.
            assetBundleVariable = bundleLoadRequest.assetBundle;
            crosspromo_AB_loaded = true;
        }
        checkingDone = true;
        GC.Collect();
    }
    //END --- load the bundle from the cache

    //get the scene asset
    public AssetBundle getAssetBundle(){

        // Returns null while a check is in progress, so a caller cannot get the static bundle
        // while it is being replaced.
        if (checkingDone)
        {
            return assetBundleVariable;
        }
        else
            return null;
	}
	//END --- get the scene asset

    //get the downloading state
    public bool GetCheckingDone(){
		return checkingDone;
	}
	//END --- get the downloading state


	//get the file as a string
	public string GetJSONFileAsString(Enums.TypeOfFilesForDownload type){

        // Returns the file text, the literal string "false" when the file is missing, and an empty
        // string for other types, so callers must handle both markers.
        if(type == Enums.TypeOfFilesForDownload.ADS_JSON)
        {
            if (File.Exists(Application.temporaryCachePath + "/link_and_ads_order2.json"))
            {
                return File.ReadAllText(Application.temporaryCachePath + "/link_and_ads_order2.json");
            }
            else
            {
                return "false";
            }
        }
        else if(type == Enums.TypeOfFilesForDownload.CROSS_PROMO_FILE)
        {
            if (File.Exists(Application.temporaryCachePath + "/cross_promotion_hidden_objects.json"))
            {
                return File.ReadAllText(Application.temporaryCachePath + "/cross_promotion_hidden_objects.json");
            }
            else
            {
                return "false";
            }
        }
        return String.Empty;
	}
	//ENDPART --- get the file as a string

    //Unload the old bungle
    public void UnloadSceneAssetBundle() {
        // Does nothing when no scene bundle is held. Otherwise it unloads the bundle with its
        // objects, clears the reference and releases assets that are no longer used.
        if (sceneBundleLoadRequest != null)
        {
            sceneBundleLoadRequest.assetBundle.Unload(true);
            sceneBundleLoadRequest = null;
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }

	public void DeleteAssetBundleFromDisk(string path){
		if (File.Exists(path)) {
			File.Delete (path);
		}
	}

	public void DeleteAllScenesFromDisk(){
		// Directory.GetFiles throws when the folder does not exist; CheckAsset creates the Bundles
		// folder for scene checks before this can be reached.
		string[] files = Directory.GetFiles(Application.temporaryCachePath + "/Bundles");
		foreach (string myFile in files) {
			File.Delete (myFile);
		}
	}

    /// <summary>
    /// Reads free bytes on the cache volume through Android's StatFs class, using the int methods
    /// below API 18 and the long methods from 18 on.
    /// </summary>
    public long GetFreeSpace()
    {

        using (AndroidJavaObject javaObject = new AndroidJavaObject("android.os.StatFs", Application.temporaryCachePath))
        {
            if (AndroidNativeFunctions.GetDeviceInfo().SDK < 18)
            {
                // Casting to long before multiplying matters here. Example: 4096-byte blocks ×
                // 1,000,000 blocks = 4,096,000,000, which is more than the int maximum of
                // 2,147,483,647.
                return (long)javaObject.Call<int>("getBlockSize") * javaObject.Call<int>("getAvailableBlocks");
            }
            else
            {
                return javaObject.Call<long>("getBlockSizeLong") * javaObject.Call<long>("getAvailableBlocksLong");
            }
        }
    }

    /// <summary>
    /// Checks only that the cached file exists, not its version.
    /// </summary>
    public bool CheckIfCrosspromoCashed()
    {
        if (File.Exists(Application.temporaryCachePath + "/cp.unity3d"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Set by the bundle loading coroutine for scene bundles only.
    /// </summary>
    public AssetBundleCreateRequest sceneBundleLoadRequest;
    public AssetBundle bundleForLocalScenes, bundleForSceneHolders;
    /// <summary>
    /// Starts true, so a poll before any check reports that nothing is pending.
    /// </summary>
    public bool checkingDone = true;
    public float downloadingProgress, loadingProgress;

    /// <summary>
    /// Written by SetNetworkCheckDone and read by the wait loop in DownloadAssetCrossPromo.
    /// </summary>
    private bool networkCheckDone, networkReachable;

    private Thread m_DecompressThread;

    private string url, pathOnDisk, pathOnDiskDecompressed;
    private Enums.TypeOfFilesForDownload typeOfAsset;

    /// <summary>
    /// Callback for the network check; setting networkCheckDone releases the waiting download
    /// coroutine.
    /// </summary>
    public void SetNetworkCheckDone(bool reachable)
    {
        networkCheckDone = true;
        networkReachable = reachable;
    }
}
