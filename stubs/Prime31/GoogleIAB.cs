// Stand-in for Prime31's Google In-App Billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo). No store is reached and nothing is paid: a purchase request raises
// purchaseFailedEvent unless a test set that purchase with TestSetPurchase. Querying the inventory
// returns the products and purchases a test set (none by default). Events are raised at once.
using System;
using System.Collections.Generic;

namespace P31RestKit
{
	public class GoogleSkuInfo
	{
		public string productId;
		public string price;
		public string priceCurrencyCode;
		public string description;
	}

	public class GooglePurchase
	{
		public enum GooglePurchaseState { Purchased, Canceled, Refunded }

		public string productId;
		public GooglePurchaseState purchaseState;
		public string signature;
		public string originalJson;
		public string developerPayload;
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void RaiseBillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
		internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> a_kPurchases, List<GoogleSkuInfo> a_kSkus) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(a_kPurchases, a_kSkus); }
		internal static void RaisePurchaseSucceeded(GooglePurchase a_kPurchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(a_kPurchase); }
		internal static void RaisePurchaseFailed(string a_strError, int a_iResponse) { if (purchaseFailedEvent != null) purchaseFailedEvent(a_strError, a_iResponse); }
		internal static void RaiseConsumeSucceeded(GooglePurchase a_kPurchase) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(a_kPurchase); }
		internal static void RaiseConsumeFailed(string a_strError) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(a_strError); }
	}

	public static class GoogleIAB
	{
		// Google Play's BILLING_RESPONSE_RESULT_USER_CANCELED.
		private const int RESPONSE_USER_CANCELED = 1;

		private static readonly List<GoogleSkuInfo> s_kSkus = new List<GoogleSkuInfo>();
		private static readonly Dictionary<string, GooglePurchase> s_kPaid = new Dictionary<string, GooglePurchase>();
		private static readonly List<GooglePurchase> s_kOwned = new List<GooglePurchase>();

		public static void init(string a_strPublicKey)
		{
			// Always reports billing as supported and ignores the key, unlike the plug-in, which
			// first binds to Play's billing service and may raise billingNotSupportedEvent.
			GoogleIABManager.RaiseBillingSupported();
		}

		public static void queryInventory(string[] a_strSkus)
		{
			List<GooglePurchase> kPurchases = s_kOwned.FindAll(p => Array.IndexOf(a_strSkus, p.productId) >= 0);
			List<GoogleSkuInfo> kSkus = s_kSkus.FindAll(s => Array.IndexOf(a_strSkus, s.productId) >= 0);
			GoogleIABManager.RaiseQueryInventorySucceeded(kPurchases, kSkus);
		}

		public static void purchaseProduct(string a_strSku, string a_strDeveloperPayload)
		{
			GooglePurchase kPurchase;
			if (!s_kPaid.TryGetValue(a_strSku, out kPurchase))
			{
				GoogleIABManager.RaisePurchaseFailed("User canceled.", RESPONSE_USER_CANCELED);
				return;
			}
			s_kPaid.Remove(a_strSku);
			kPurchase.developerPayload = a_strDeveloperPayload;
			s_kOwned.Add(kPurchase);
			GoogleIABManager.RaisePurchaseSucceeded(kPurchase);
		}

		public static void consumeProduct(string a_strSku)
		{
			GooglePurchase kPurchase = s_kOwned.Find(p => p.productId == a_strSku);
			if (kPurchase == null)
			{
				GoogleIABManager.RaiseConsumeFailed("Item not owned: " + a_strSku);
				return;
			}
			s_kOwned.Remove(kPurchase);
			GoogleIABManager.RaiseConsumeSucceeded(kPurchase);
		}

		/// <summary>For tests only: a product the store lists (what queryInventory returns).</summary>
		public static void TestAddSku(GoogleSkuInfo a_kSku)
		{
			s_kSkus.Add(a_kSku);
		}

		/// <summary>For tests only: makes the next purchaseProduct of this purchase's product succeed.</summary>
		public static void TestSetPurchase(GooglePurchase a_kPurchase)
		{
			s_kPaid[a_kPurchase.productId] = a_kPurchase;
		}
	}
}
