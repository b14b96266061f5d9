/*
 * Forwards purchase and sign-in requests to the NxPayment and NxAPIServer components cached in
 * Awake, and passes their results on: Start subscribes to those classes' static events, and each
 * handler re-raises the value on a LannoVel static event of the same shape. Callers send requests
 * through the instance and get results later from these events; only the app-version and
 * reachability helpers answer directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Prime31;

[RequireComponent(typeof(NxPayment))]
[RequireComponent(typeof(NxAPIServer))]
[RequireComponent(typeof(SolriZoerver))]

public class LannoVel : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake without a check, so the last LannoVel to wake replaces any earlier one.
	/// </summary>
	public static LannoVel instance;
	
	NxPayment payment;
	NxAPIServer apiServer;
	SolriZoerver gameServer;

	public static event Action<string, string> getSecureTicketEvent;

	public bool NetworkReachableDebug = true;

	void Awake()
	{
		instance = this;
		
		payment = GetComponent<NxPayment>();
		apiServer = GetComponent<NxAPIServer>();
		gameServer = GetComponent<SolriZoerver>();
		
	}
	
	void Start()
	{
		// Subscribed in Start, not Awake, so results raised before this object's first frame are
		// not forwarded.
		NxPayment.inventoryCheckSuccessEvent += inventoryCheckSuccess;
		NxPayment.inventoryCheckFailEvent += inventoryFailedEvent;
		NxPayment.purchaseSuccessEvent += purchaseSuccess;
		NxPayment.purchaseFailEvent += purchaseFail;

		NxAPIServer.getSecureTicketEvent += gotSecureTicket;
	}

	void OnDestroy()
	{
		NxAPIServer.getSecureTicketEvent -= gotSecureTicket;
	}

	void Update()
	{
	}
	
	public void GetSecureTicket(string nickname)
	{
		apiServer.GetSecureTicket(nickname);
	}
	void gotSecureTicket(string secureTicket, string error)
	{
		getSecureTicketEvent.fire(secureTicket, error);
	}

	public bool UserIdPassExists()
	{
		return apiServer.UserIdPassExist();
	}
	
	public void ClearUserInfo()
	{
		apiServer.ClearUserInfo();
	}

	public void InventoryCheck(string[] productIdList, bool consumable)
	{
		payment.InventoryCheck(productIdList, consumable);
	}

	public void InventoryCheck(string[] productIdList)
	{
		payment.InventoryCheck(productIdList, true);
	}
	
	/// <summary>
	/// Returns the purchases cached by the latest successful inventory query, or null if none has
	/// completed yet.
	/// </summary>
	public List<GooglePurchase> GetGooglePurchasesList()
	{
		return payment.GetGooglePurchasesList();
	}

	public static event Action<NxSKUInfo[]> inventoryCheckSuccessEvent;
	void inventoryCheckSuccess(NxSKUInfo[] skus)
	{
		inventoryCheckSuccessEvent.fire (skus);
	}

	public static event Action<string> inventoryCheckFailEvent;
	void inventoryFailedEvent(string error)
	{
		inventoryCheckFailEvent.fire (error);

	}
	
	public void Purchase(string productId)
	{
		payment.Purchase(productId, true);
	}
	
	public void Purchase(string productId, bool consumable)
	{
		payment.Purchase(productId, consumable);
	}

	public static event Action<string> purchaseSuccessEvent;
	void purchaseSuccess(string receipt)
	{
		purchaseSuccessEvent.fire (receipt);
	}

	public static event Action<string> purchaseFailEvent;
	void purchaseFail(string error)
	{
		purchaseFailEvent.fire (error);
	}
	
	public WWW SendReceipt(string receipt)
	{
		return payment.SendReceipt(receipt);
	}

	/// <summary>
	/// iOS asks the native binding, Android calls GetAppVersion on the current Unity activity
	/// through JNI, and every other platform, the editor included, gets
	/// LannoVelConstants.dummyVersion.
	/// </summary>
	public string GetAppVersion()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return GameClientBinding.GetAppVersion();
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc;
			AndroidJavaObject jo;

			using(jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				return jo.Call<string>("GetAppVersion");
				
			}
		}
		else
		{
			return LannoVelConstants.dummyVersion;
		}
	}

	/// <summary>
	/// True for carrier and local-network reachability alike; it shows only that a route exists,
	/// not that a server answers.
	/// </summary>
	public bool IsNetworkReachable()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
