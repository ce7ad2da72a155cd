/*
 * Runs in-app coin purchases through OpenIAB as a singleton that survives scene loads. Awake keeps
 * only the first instance and checks whether any package from a fixed list can be launched; if one
 * can, PurchaseProduct later returns without contacting the store. Start maps the three product
 * ids to the Google store and initialises OpenIAB. Once billing is reported supported,
 * QueryInventory runs a second later, and its success handler copies store prices into
 * GeneralSettings and consumes completed purchases. Only the consume-success handler credits coins
 * and saves them, so each consumed purchase pays out once, including purchases left unconsumed
 * earlier.
 */
using UnityEngine;
using System.Collections.Generic;
using OnePF;

/* NAPOMENA ZA PRVO PODESAVANJE:
 * Kada se doda ili promeni SKU (product Id) mora se ukljciti i ID na stranici ili GOOGLE PLAY CONSOLE
 * */



public class InAppManager : MonoBehaviour {
		
	#region Android version product SKU (Product ID)
	/// <summary>
	/// Set by the first instance to wake; later copies destroy themselves, so only one set of
	/// billing handlers stays live.
	/// </summary>
	public static InAppManager Instance;
	
	/// <summary>
	/// Set to true by IsAppInstalled when a listed package is found; PurchaseProduct then returns
	/// early.
	/// </summary>
	private bool isInAppDisabled;

	/// <summary>
	/// The last inventory from a successful query. GetPrices reads it, so it must be assigned
	/// before GetPrices runs.
	/// </summary>
	private  OnePF.Inventory inventory;


	private List<string> hackApps;

	/// <summary>
	/// Product ids, used as the store SKUs in Start, as switch labels for prices and rewards, and
	/// in QueryInventory.
	/// </summary>
	const string GP_SMALL_SKU = "homessykitchen2smallpack";
	const string GP_MEDIUM_SKU = "homessykitchen2mediumpack";
	const string GP_LARGE_SKU = "homessykitchen2largepack";

	readonly string googlePublicKey = "GOOGLE_PLAY_PUBLIC_KEY_PLACEHOLDER";
	

	void Awake () 
	{
		
		
		// Uses Unity's object truth test, so a destroyed earlier instance counts as absent.
		if (Instance)
		{
			// Removes this duplicate object at once and stops the rest of its setup.
			DestroyImmediate(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		Instance = this;

		hackApps = new List<string>();
		hackApps.Add("com.cih.game_cih");
		hackApps.Add("cc.madkite.freedom");
		hackApps.Add("cc.cz.madkite.freedom");
		hackApps.Add("net.d2dynoaqua.gg");
		hackApps.Add("cn.mc1.sq");
		hackApps.Add("com.dimonvideo.luckypatcher");
		hackApps.Add("com.chelpus.lackypatch");
		hackApps.Add("com.android.xxx");
		hackApps.Add("org.sbtools.gamehack");
		hackApps.Add("com.aqua.gameguardian");
		hackApps.Add("it.evilsocket.dsploit");
		hackApps.Add("com.forpda.lp");
		hackApps.Add("com.dv.marketmod.installer");
		hackApps.Add("cn.mc.sq");
		hackApps.Add("org.creeplays.hack");
		hackApps.Add("com.v_ware.anonhacks");
		hackApps.Add("com.android.vending.billing.InAppBillingService.LUCK");


		// Must run after the list above is filled, because it walks hackApps.
		IsAppInstalled();

		// Logs an error when any product id contains "Template" or lacks its size word. The check
		// only logs and does not stop setup.
		if (HelperClass.ContainsExtension(GP_SMALL_SKU, "Template") 
		    || HelperClass.ContainsExtension(GP_MEDIUM_SKU, "Template")
		    || HelperClass.ContainsExtension(GP_LARGE_SKU, "Template")
		    || !HelperClass.ContainsExtension(GP_SMALL_SKU, "small")
		    || !HelperClass.ContainsExtension(GP_MEDIUM_SKU, "medium")
		    || !HelperClass.ContainsExtension(GP_LARGE_SKU, "large")) 
		{

			Debug.LogError("PODESI IN APP MANAGER", gameObject);
		}
	}

	/// <summary>
	/// Asks the Android package manager for a launch intent for each listed package and stops at
	/// the first call that returns a non-null intent. An exception for one package is swallowed and
	/// the loop moves on.
	/// </summary>
	private void IsAppInstalled()
	{

		isInAppDisabled = false;

        AndroidJavaObject mPackageManager;
      
		// Gets the package manager through the current activity, using Unity's JNI wrapper.
		mPackageManager = AndroidNativeFunctions.currentActivity.Call<AndroidJavaObject>("getPackageManager");

        AndroidJavaObject intent = null;

        for (int i = 0, imax = hackApps.Count; i < imax; i++)
        {
            try
            {
                intent = mPackageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", new object[] { hackApps[i] });
            }
            catch (System.Exception)
            {
            }

            if (intent != null) break;
        }

		if(intent != null)
		{
            isInAppDisabled = true;
  
		}
	}
	void OnEnable () 
	{
		// Listen to all events for illustration purposes
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	void OnDisable () {
		// Remove all event handlers
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}
	
	/// <summary>
	/// Maps each id to itself for the Google store before init, so the same strings are valid in
	/// all later OpenIAB calls.
	/// </summary>
	void Start () 
	{
		OpenIAB.mapSku(GP_SMALL_SKU, OpenIAB_Android.STORE_GOOGLE, GP_SMALL_SKU);
		OpenIAB.mapSku(GP_MEDIUM_SKU, OpenIAB_Android.STORE_GOOGLE, GP_MEDIUM_SKU);
		OpenIAB.mapSku(GP_LARGE_SKU, OpenIAB_Android.STORE_GOOGLE, GP_LARGE_SKU);

		if(HelperClass.ContainsExtension(googlePublicKey, "TemplateGooglePublicKey"))
		{
			Debug.LogError("PODESI IN APP MANAGER GOOGLE PUBLIC KEY", gameObject);
		}

		//Varijabla za nestabilni internet, treba vreme da se ucitaju svi podaci,
		//Poboljsava sansu da ucitate InApp Products
		Options options = new Options();
		// 50 * 1000 gives 50 seconds for the inventory check and 25 * 1000 gives 25 seconds for
		// store discovery.
		options.checkInventoryTimeoutMs = 50 * 1000;
		options.discoveryTimeoutMs = 25 * 1000;
		options.checkInventory = true;
		options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
		// This is the key used for the Google store under the VERIFY_EVERYTHING mode set above.
		options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, googlePublicKey);
		options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
		OpenIAB.init(options);
	}

	
	#region Event handlers
	private void billingSupportedEvent() {
		// Delays the query by one second. Invoke finds QueryInventory by its name, so renaming
		// that method breaks this call without any compile error.
		Invoke("QueryInventory", 1.0f);
	}
	
	private void billingNotSupportedEvent(string error) {
	}

	private void queryInventorySucceededEvent(Inventory inventory) 
	{
	
		// A null inventory leaves the stored inventory and prices unchanged.
		if(inventory != null){
			this.inventory = inventory;
			List<Purchase> purchases = inventory.GetAllPurchases();
		
			// Prices are copied before consuming, so the shop gets store prices even when there is
			// nothing to consume.
			GetPrices();
			
			for(int i = 0; i < purchases.Count; i++){
				
				// Only purchases with state 0 and the in-app item type are consumed. Each
				// successful consume credits coins, which is how purchases interrupted before
				// consumption still pay out.
				if(purchases[i].PurchaseState == 0 && purchases[i].ItemType == "ITEM_TYPE_INAPP")
				{
					OpenIAB.consumeProduct(purchases[i]);
					
				}
			}
		}
	}

	private void GetPrices()
	{
		
		// SKUs other than the three ids fall through the switch and are ignored, and any price not
		// found keeps its earlier value.
		List<SkuDetails> skusDetails = inventory.GetAllAvailableSkus();
		
		for(int i = 0; i < skusDetails.Count; i++)
		{
			switch( skusDetails[i].Sku)
			{
				
				case GP_SMALL_SKU:
				{
					GeneralSettings.smallCoinsPackPrice = skusDetails[i].Price;
					break;
				}
				case GP_MEDIUM_SKU:
				{
					GeneralSettings.mediumCoinsPackPrice = skusDetails[i].Price;
					break;
				}
				case GP_LARGE_SKU:
				{
					GeneralSettings.largeCoinsPackPrice = skusDetails[i].Price;
					break;
				}
			}
			
		}
	}

	
	private void queryInventoryFailedEvent(string error) {
	}
	
	private void purchaseSucceededEvent(Purchase purchase) {
		// Sets the flag that SetInAppPricesToButtons reads when choosing its back-button path.
		// Coins are added later, when the consume succeeds.
		GeneralSettings.isInAppBought = true;
		OpenIAB.consumeProduct(purchase);
	}
	
	private void purchaseFailedEvent(int errorNumber, string error) {
		
		
		// An already-owned error triggers a full inventory query, and its success handler then
		// consumes the owned item and credits it.
		if(HelperClass.ContainsExtension(error, "Item Already Owned"))
		{
			OpenIAB.queryInventory();
		}
	}

	private void consumePurchaseSucceededEvent(Purchase purchase) {
		
		// Small adds 150 coins, medium adds 1000 and removes ads, and large adds 2300. An unknown
		// SKU adds nothing, but the values are still saved.
		switch(purchase.Sku){
			
			case GP_SMALL_SKU:
			{
				GeneralSettings.coins += 150;
				break;
			}
			case GP_MEDIUM_SKU:
			{
				GeneralSettings.coins += 1000;
				
				GeneralSettings.isAdsRemovedInt = 1;
				GeneralSettings.isAdsRemoved = true;
				
				break;
			}
			case GP_LARGE_SKU:
			{

				GeneralSettings.coins += 2300;
				break;
			}
		}

		// The ads flag is written on every consume; for small and large packs it is written with
		// its current value.
		PlayerPrefs.SetInt(GeneralSettings.isAdsRemovedString, GeneralSettings.isAdsRemovedInt);
		PlayerPrefs.SetInt (GeneralSettings.coinsString, GeneralSettings.coins);
		PlayerPrefs.Save ();
	}
	
	private void consumePurchaseFailedEvent(string error) {
	}
	#endregion
	#endregion
	
	#region OpenIAB interface
		
	public void QueryInventory () {
		OpenIAB.queryInventory(new string[] {GP_SMALL_SKU,GP_MEDIUM_SKU,GP_LARGE_SKU});
	}
	
	/// <summary>
	/// An amount of 0, 1 or 2 buys the small, medium or large pack, and any other value buys the
	/// small pack. The click sound and showSplash = false happen even when purchases are blocked.
	/// </summary>
	public void PurchaseProduct (int amount) {

		SoundManager.Instance.SoundClickPlay();
		GeneralSettings.showSplash = false;
		
		if(isInAppDisabled)return;
		
		string gp;
		
		switch(amount){
			
			case 0: gp = GP_SMALL_SKU; break;
			case 1: gp = GP_MEDIUM_SKU; break;
			case 2: gp = GP_LARGE_SKU; break;
			default: gp = GP_SMALL_SKU; break;
		}

		OpenIAB.purchaseProduct (gp, string.Empty);
	}
	
	#endregion
}
