// Stand-in for the OpenIAB billing plug-in: a store that knows the asked products but never takes
// a payment. Answers go out at once through OpenIABEventManager's events.
using System.Collections.Generic;
using System.Globalization;

namespace OnePF
{
	public enum OptionsVerifyMode { VERIFY_EVERYTHING }

	public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

	public class Options
	{
		public int checkInventoryTimeoutMs;
		public int discoveryTimeoutMs;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
		public SearchStrategy storeSearchStrategy;
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public static class OpenIAB
	{
		static readonly List<string> mappedSkus = new List<string>();

		/// <summary>Purchases the store holds and has not consumed yet: only those that its purchase-success event announced.</summary>
		internal static readonly List<Purchase> held = new List<Purchase>();

		public static void mapSku(string sku, string storeName, string storeSku)
		{
			if (!mappedSkus.Contains(sku)) mappedSkus.Add(sku);
		}

		public static void init(Options options)
		{
			OpenIABEventManager.OnBillingSupported();
		}

		/// <summary>Answers with the asked products (the mapped ones when none are asked), each with a price of this store's own, and the held purchases.</summary>
		public static void queryInventory(string[] inAppSkus = null)
		{
			Inventory inventory = new Inventory();
			string[] skus = inAppSkus ?? mappedSkus.ToArray();
			for (int i = 0; i < skus.Length; i++)
			{
				inventory.skus.Add(new SkuDetails(skus[i], "$" + (0.99 + 2 * i).ToString("0.00", CultureInfo.InvariantCulture)));
			}
			inventory.purchases.AddRange(held);
			OpenIABEventManager.OnQueryInventorySucceeded(inventory);
		}

		/// <summary>The player never pays here, so every purchase fails.</summary>
		public static void purchaseProduct(string sku, string developerPayload)
		{
			UnityEngine.Debug.Log("OpenIAB: purchase of " + sku + " failed: no payment");
			OpenIABEventManager.OnPurchaseFailed(6, "Purchase failed: no payment was made");
		}

		public static void consumeProduct(Purchase purchase)
		{
			if (held.Remove(purchase))
			{
				OpenIABEventManager.OnConsumePurchaseSucceeded(purchase);
			}
			else
			{
				OpenIABEventManager.OnConsumePurchaseFailed("Consume failed: the store holds no such purchase");
			}
		}
	}
}
