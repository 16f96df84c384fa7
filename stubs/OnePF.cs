// Plain stand-in for the OnePF (OpenIAB) billing plug-in and its store, which can't be reached here.
// Billing is supported; the store holds no purchase to start, and a purchase is not paid (purchaseFailed)
// unless a test's own call sets storePays. Events are raised as the calls come.
using System;
using System.Collections.Generic;
using System.Linq;

namespace OnePF {
	public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }
	public enum OptionsVerifyMode { VERIFY_SKIP }

	public class Options {
		public SearchStrategy storeSearchStrategy;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys = new Dictionary<string, string> ();
	}

	public class OpenIAB_Android { public const string STORE_GOOGLE = "com.google.play"; }
	public class OpenIAB_iOS { public const string STORE = "com.apple.appstore"; }

	public class Purchase {
		public string Sku, DeveloperPayload;
		public int PurchaseState;
	}

	public class Inventory {
		List<Purchase> purchases;
		public Inventory (List<Purchase> purchases) { this.purchases = purchases; }
		public Purchase GetPurchase (string sku) { return purchases.FirstOrDefault (p => p.Sku == sku); }
	}

	public static class OpenIABEventManager {
		public static Action billingSupportedEvent;
		public static Action<string> billingNotSupportedEvent, queryInventoryFailedEvent, consumePurchaseFailedEvent;
		public static Action<Inventory> queryInventorySucceededEvent;
		public static Action<Purchase> purchaseSucceededEvent, consumePurchaseSucceededEvent;
		public static Action<int, string> purchaseFailedEvent;
	}

	public static class OpenIAB {
		public static bool storePays;
		public static List<Purchase> purchases = new List<Purchase> ();

		public static void init (Options options) {
			Console.WriteLine ("OpenIAB.init " + string.Join (", ", options.storeKeys.Values));
			OpenIABEventManager.billingSupportedEvent?.Invoke ();
		}

		// The store here knows the game's SKUs as they are.
		public static void mapSku (string sku, string storeName, string storeSku) { }

		public static void queryInventory (string[] skus) {
			OpenIABEventManager.queryInventorySucceededEvent?.Invoke (new Inventory (purchases.Where (p => skus.Contains (p.Sku)).ToList ()));
		}

		public static void purchaseProduct (string sku, string developerPayload) {
			if (!storePays) {
				OpenIABEventManager.purchaseFailedEvent?.Invoke (1, "Unpaid");
				return;
			}
			Purchase purchase = new Purchase { Sku = sku, DeveloperPayload = developerPayload };
			purchases.Add (purchase);
			OpenIABEventManager.purchaseSucceededEvent?.Invoke (purchase);
		}
	}
}
