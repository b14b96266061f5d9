/*
 * Wraps the Prime31 Google Play billing plugin. Start initializes it with GooglePublicKey, turns
 * on signature checks and subscribes to GoogleIABManager events; requests go out through
 * GoogleIAB, and each callback converts the plugin's result (SKUs to NxSKUInfo, a purchase to a
 * JSON receipt string) and re-raises it on a static event. consumableMode, set by the latest
 * InventoryCheck or Purchase, decides whether purchases are consumed, and the latest purchase's
 * signature and original JSON are kept for SendReceipt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Prime31;

public class NxPayment : MonoBehaviour
{
	/// <summary>
	/// Stays false until the plugin reports billing support.
	/// </summary>
	public static bool billingSupportedResponse;
	
	string signature = string.Empty;
	string originalData = string.Empty;
	
	void Start()
	{
		GoogleIAB.init(LannoVelConstants.GooglePublicKey);
		GoogleIAB.setAutoVerifySignatures(true);

		GoogleIABManager.billingNotSupportedEvent += billingNotSupported;
		GoogleIABManager.billingSupportedEvent += billingSupported;

		GoogleIABManager.queryInventorySucceededEvent += inventoryCheckSuccess;
		GoogleIABManager.queryInventoryFailedEvent += inventoryFailedEvent;

		GoogleIABManager.purchaseSucceededEvent += purchaseSuccess;
		GoogleIABManager.purchaseFailedEvent += purchaseFail;
	}

	void OnDisable()
	{
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupported;
		GoogleIABManager.billingSupportedEvent -= billingSupported;

		GoogleIABManager.queryInventorySucceededEvent -= inventoryCheckSuccess;
		GoogleIABManager.queryInventoryFailedEvent -= inventoryFailedEvent;

		GoogleIABManager.purchaseSucceededEvent -= purchaseSuccess;
		GoogleIABManager.purchaseFailedEvent -= purchaseFail;
	}

	List<GooglePurchase> purchasesList;
	bool consumableMode;
	public void InventoryCheck(string[] productIdList, bool consumable)
	{
		// Shared with Purchase, so a callback acts on whichever call set it last.
		consumableMode = consumable;

		foreach(string productId in productIdList)
		{
			if(Debug.isDebugBuild) Debug.Log("InventoryCheck - productId : " + productId);
		}
		
		GoogleIAB.queryInventory(productIdList);
	}

	public static event Action<NxSKUInfo[]> inventoryCheckSuccessEvent;
	void inventoryCheckSuccess(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if(Debug.isDebugBuild) Debug.Log("queryInventorySucceededEvent. total purchases: " + purchases.Count + ", total skus: " + skus.Count);
		
		purchasesList = purchases;
		if(consumableMode)
		{
			// Every owned purchase is consumed before the SKU list is reported.
			for(int i = 0; i < purchases.Count; i++)
			{
				ConsumeProduct(purchases[i].productId);
			}
		}
		
		// One NxSKUInfo per SKU in plugin order; three SKUs give a three-element array of id and
		// price string.
		NxSKUInfo[] pList = new NxSKUInfo[skus.Count];
		int j = 0;
		foreach(GoogleSkuInfo skuInfo in skus)
		{
			pList[j] = new NxSKUInfo(skuInfo.productId, skuInfo.price);
			j++;
		}

		inventoryCheckSuccessEvent.fire(pList);
	}

	public List<GooglePurchase> GetGooglePurchasesList()
	{
		return purchasesList;
	}

	public static event Action<string> inventoryCheckFailEvent;
	void inventoryFailedEvent(string error)
	{
		if(Debug.isDebugBuild) Debug.Log("queryInventoryFailedEvent: " + error);
		inventoryCheckFailEvent.fire(error);
	}

	public static event Action<string> purchaseSuccessEvent;
	public static event Action<string> purchaseFailEvent;

	public void Purchase(string productId, bool consumable)
	{
		consumableMode = consumable;

		if(Debug.isDebugBuild) Debug.Log("produceId : " + productId);

		if(consumable)
		{
			// Consumable purchases pass the device's unique identifier as the second plugin
			// argument; others pass none.
			GoogleIAB.purchaseProduct(productId, SystemInfo.deviceUniqueIdentifier);
		}
		else
		{
			GoogleIAB.purchaseProduct(productId);
		}
	}

	public void purchaseSuccess(GooglePurchase purchase)
	{
		// Maps the plugin state to a number: Purchased gives 0, Canceled gives 1, and anything
		// else keeps 2.
		int purchaseState = 2;
		if(purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) purchaseState = 0;
		else if(purchase.purchaseState == GooglePurchase.GooglePurchaseState.Canceled) purchaseState = 1;

		// Built by concatenation without escaping; purchaseTime and purchaseState are bare
		// numbers, e.g.
		// {"orderId":"A",...,"purchaseTime":1700,"purchaseState":0,"purchaseToken":"T"}.
		string receipt = 
			"{\"orderId\":\"" + purchase.orderId + "\"" +
				",\"packageName\":\"" + purchase.packageName + "\"" +
				",\"productId\":\"" + purchase.productId + "\"" +
				",\"purchaseTime\":" + purchase.purchaseTime + 
				",\"purchaseState\":" + purchaseState + "" +
				",\"purchaseToken\":\"" + purchase.purchaseToken + "\"}";

		// Kept for SendReceipt and overwritten by the next purchase.
		signature = purchase.signature;
		originalData = purchase.originalJson;

		if(Debug.isDebugBuild) Debug.Log("purchaseSuccess : " + receipt);
		
		// Listeners get the receipt before the product is consumed.
		purchaseSuccessEvent.fire(receipt);

		if(consumableMode)
		{
			if(Debug.isDebugBuild) Debug.Log("produceId : " + purchase.productId);

			ConsumeProduct(purchase.productId);
		}
		else
		{
			if(Debug.isDebugBuild) Debug.Log("purchase.mPurchaseData.productId : " + purchase.productId);
		}
	}

	void ConsumeProduct(string productId)
	{
		GoogleIAB.consumeProduct(productId);
	}
	
	public void purchaseFail(string error, int test = 0)
	{
		if(Debug.isDebugBuild) Debug.Log("purchaseFail: " + error);
		purchaseFailEvent.fire(error);
	}

	void billingSupported()
	{
		if(Debug.isDebugBuild) Debug.Log("billingSupportedEvent");
		billingSupportedResponse = true;
	}
	
	void billingNotSupported(string message)
	{
		if(Debug.isDebugBuild) Debug.Log("billingNotSupportedEvent: " + message);
		billingSupportedResponse = false;
	}
	
	/// <summary>
	/// Uses the Android activity: its EncodeReceipt combines the receipt with the stored signature
	/// and original JSON, and the result, possibly null, is posted through NxAPIServer.SendReceipt;
	/// the returned WWW is still in flight.
	/// </summary>
	public WWW SendReceipt(string receipt)
	{
		string data;

		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			data = jo.Call<string>("EncodeReceipt", receipt, signature, originalData);
		}

		if(data != null)
		{
			if(Debug.isDebugBuild) Debug.Log("Encoded : " + data);
		}
		else
		{
			if(Debug.isDebugBuild) Debug.Log("Encoded : null");
		}

		NxAPIServer _api = new NxAPIServer();
		WWW client = _api.SendReceipt(data);
		
		return client;
	}
}
