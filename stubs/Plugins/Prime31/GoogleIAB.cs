// Stand-in for the Prime31 Google Play billing plug-in (GoogleIAB, GoogleIABManager,
// GooglePurchase, GoogleSkuInfo). There is no store here: it answers unpaid. Billing is supported,
// no purchase is owned, the products asked for come back without a price, and every purchase
// fails, unless a test's own call to TestSetPurchasesSucceed lets them succeed. Answers come on
// the next frame, as the store's callbacks do.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public enum GooglePurchaseState { Purchased, Canceled, Refunded }

	public string packageName;
	public string orderId;
	public string productId;
	public string developerPayload;
	public long purchaseTime;
	public GooglePurchaseState purchaseState;
	public string purchaseToken;
	public string signature;
	public string originalJson;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
}

public class GoogleIABManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;

	static GoogleIABManager instance;
	readonly Queue<Action> pending = new Queue<Action>();

	/// <summary>Runs the answer on the next frame, from the manager's own object as the plug-in does.</summary>
	internal static void Answer(Action answer)
	{
		if (instance == null)
		{
			instance = new GameObject("GoogleIABManager").AddComponent<GoogleIABManager>();
			DontDestroyOnLoad(instance.gameObject);
		}
		instance.pending.Enqueue(answer);
	}

	void Update()
	{
		int count = pending.Count;
		for (int i = 0; i < count; i++) pending.Dequeue()();
	}

	internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
	internal static void InventoryQueried(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}
	internal static void PurchaseSucceeded(GooglePurchase purchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }
	internal static void PurchaseFailed(string error, int response) { if (purchaseFailedEvent != null) purchaseFailedEvent(error, response); }
}

public static class GoogleIAB
{
	/// <summary>The store's response code for a purchase the user did not complete.</summary>
	const int UserCanceled = 1;
	static bool purchasesSucceed;
	static int orders;

	/// <summary>For a test's own call only: lets the following purchases succeed (true) or fail again.</summary>
	public static void TestSetPurchasesSucceed(bool succeed) { purchasesSucceed = succeed; }

	public static void init(string publicKey) { GoogleIABManager.Answer(GoogleIABManager.BillingSupported); }
	public static void setAutoVerifySignatures(bool shouldVerify) { }

	public static void queryInventory(string[] skus)
	{
		var details = new List<GoogleSkuInfo>();
		foreach (string sku in skus) details.Add(new GoogleSkuInfo { productId = sku, price = string.Empty });
		GoogleIABManager.Answer(() => GoogleIABManager.InventoryQueried(new List<GooglePurchase>(), details));
	}

	public static void purchaseProduct(string sku) { purchaseProduct(sku, string.Empty); }
	public static void purchaseProduct(string sku, string developerPayload)
	{
		if (!purchasesSucceed)
		{
			GoogleIABManager.Answer(() => GoogleIABManager.PurchaseFailed("User canceled. (response: 1:User Canceled)", UserCanceled));
			return;
		}
		string order = "TEST." + (++orders);
		string json = "{\"orderId\":\"" + order + "\",\"productId\":\"" + sku + "\",\"purchaseState\":0}";
		var purchase = new GooglePurchase
		{
			packageName = "com.examplegames.teldaza",
			orderId = order,
			productId = sku,
			developerPayload = developerPayload,
			purchaseTime = orders,
			purchaseState = GooglePurchase.GooglePurchaseState.Purchased,
			purchaseToken = "token." + order,
			signature = string.Empty,
			originalJson = json,
		};
		GoogleIABManager.Answer(() => GoogleIABManager.PurchaseSucceeded(purchase));
	}

	public static void consumeProduct(string sku) { }
}
