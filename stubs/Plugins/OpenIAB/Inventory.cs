// Stand-in for the OpenIAB billing plug-in's answer types: the inventory, its purchases and its products' details.
using System.Collections.Generic;

namespace OnePF
{
	public class Inventory
	{
		internal readonly List<SkuDetails> skus = new List<SkuDetails>();
		internal readonly List<Purchase> purchases = new List<Purchase>();

		public List<Purchase> GetAllPurchases() { return new List<Purchase>(purchases); }
		public List<SkuDetails> GetAllAvailableSkus() { return new List<SkuDetails>(skus); }
	}

	public class Purchase
	{
		/// <summary>A completed (state 0) in-app purchase of the product.</summary>
		public Purchase(string sku) { Sku = sku; ItemType = "ITEM_TYPE_INAPP"; }

		public string Sku { get; private set; }
		public string ItemType { get; private set; }
		public int PurchaseState { get; private set; }
	}

	public class SkuDetails
	{
		internal SkuDetails(string sku, string price) { Sku = sku; Price = price; }

		public string Sku { get; private set; }
		public string Price { get; private set; }
	}
}
