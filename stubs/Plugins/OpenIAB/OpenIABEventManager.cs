// Stand-in for the OpenIAB billing plug-in's event manager: the static events that carry the store's answers.
using System;

namespace OnePF
{
	public static class OpenIABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		static OpenIABEventManager()
		{
			// Subscribed before any listener: the store holds every purchase whose success goes out here.
			purchaseSucceededEvent += OpenIAB.held.Add;
		}

		internal static void OnBillingSupported() { billingSupportedEvent?.Invoke(); }
		internal static void OnQueryInventorySucceeded(Inventory inventory) { queryInventorySucceededEvent?.Invoke(inventory); }
		internal static void OnPurchaseFailed(int errorCode, string error) { purchaseFailedEvent?.Invoke(errorCode, error); }
		internal static void OnConsumePurchaseSucceeded(Purchase purchase) { consumePurchaseSucceededEvent?.Invoke(purchase); }
		internal static void OnConsumePurchaseFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
	}
}
