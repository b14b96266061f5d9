/*
 * Runs the in-game currency shop: Open starts a status sequence that builds the product list,
 * fetches the balance and then waits in Ready for Purchase. Offline, a fixed product list is shown
 * and the shop goes straight to Ready. Online on a device, a secure ticket, API login and GS login
 * come first, each skipped where a ticket or session id is already held. The server payment list
 * follows, its entries get store prices through an inventory check, and the balance is fetched. A
 * device purchase goes to the store, whose success event sends the receipt; both device and editor
 * purchases end by refetching money and showing a thank-you dialog. Failures route through
 * OpenErrorDialog, whose stored next and back statuses are applied when the dialog's buttons call
 * NextStatus or BackStatus.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// State machine driven by shopBase.status, polled each frame in Update. Coroutines and LannoVel
/// events advance it, and the "-ing" states just wait. Every Do* coroutine sets its "-ing" status
/// before its first yield; otherwise Update would start it again next frame.
/// </summary>
public class NxMoneyShop : MonoBehaviour {
	/// <summary>
	/// Its status field is the one state every step reads and writes; it also owns the dialogs and
	/// the displayed Money and SubMoney.
	/// </summary>
	private NxShopBase shopBase;
	private LannoVel lannoVel;
	private NxAPIServer nxAPIServer;
	private SolriZoerver solriZoerver;
	/// <summary>
	/// Prepended to server product ids that lack it, so the ids shown and passed to InventoryCheck
	/// all carry it.
	/// </summary>
	private string productIdPrefix;
	/// <summary>
	/// Entries in display order, rebuilt from a fixed table or from the payment list; prices are
	/// filled in later by setPrice.
	/// </summary>
	private NxShopBase.MoneyInfo[] moneyInfo;
	/// <summary>
	/// Each entry is a Dictionary&lt;string, object&gt; with the string keys title, price,
	/// product_id, description and bulk_quantity, added by accessPaymentList.
	/// </summary>
	private List<object> paymentList;
	/// <summary>
	/// Re-entry guard for Purchase. It is cleared on network errors, failed purchases, a failed
	/// payment list and once any balance response arrives.
	/// </summary>
	private bool nowPurchasing;
	private string userId;
	private string transactionReceipt;
	/// <summary>
	/// Last id passed to Purchase; its final character names the analytics screens, and it is
	/// handed to MoneyShop_DonePurchase.
	/// </summary>
	private string lastProductId;
	/// <summary>
	/// Statuses that NextStatus and BackStatus apply when the current error dialog closes; both
	/// OpenErrorDialog overloads set them.
	/// </summary>
	private NxShopBase.Status nextStatus;
	private NxShopBase.Status backStatus;
	/// <summary>
	/// Number of unreachable checks still to skip before isNetworkReachable reopens its retry
	/// dialog.
	/// </summary>
	private int delayCount;

	/// <summary>
	/// Every collaborator is looked up on this same GameObject and is null unless it sits beside
	/// this component.
	/// </summary>
	void Awake () {
		this.shopBase = base.GetComponent<NxShopBase>();
		this.productIdPrefix = LannoVelConstants.BundleIdPrefix;
		this.lannoVel = base.GetComponent (typeof(LannoVel)) as LannoVel;
		this.nxAPIServer = base.GetComponent (typeof(NxAPIServer)) as NxAPIServer;
		this.solriZoerver = base.GetComponent (typeof(SolriZoerver)) as SolriZoerver;

	}

	void Start () {
	}

	private string nickname = "hogehoge";

	void Update () {
		switch (this.shopBase.status) {
		case NxShopBase.Status.MoneyShop_Initial:
			// The status is set before the dialog opens, so the next frame moves on to Start and
			// the dialog opens only once.
			this.shopBase.status = NxShopBase.Status.MoneyShop_Start;
			this.shopBase.MoneyShop_OpenDialog ();
			break;
		case NxShopBase.Status.MoneyShop_DonePurchase:
			break;
		case NxShopBase.Status.MoneyShop_Start:
			// Used offline or in the macOS editor. With online enabled, the payment list fetched
			// next replaces this table in DisplayProductList.
			if (!NxWWW.OnlineInitializeEnabled || Application.platform == RuntimePlatform.OSXEditor) {
				moneyInfo = new NxShopBase.MoneyInfo[]
				{
						new NxShopBase.MoneyInfo ("item001", 1, "¥100", false),
						new NxShopBase.MoneyInfo ("item002", 6, "¥500", false),
						new NxShopBase.MoneyInfo ("item003", 12, "¥1000", false),
						new NxShopBase.MoneyInfo ("item004", 25, "¥2000", false),
						new NxShopBase.MoneyInfo ("item005", 45, "¥3500", false),
						new NxShopBase.MoneyInfo ("item006", 60, "¥5000", false)
				};

				if (NxWWW.OnlineInitializeEnabled) {
					this.shopBase.status = NxShopBase.Status.MoneyShop_GetPaymentList;
				} else {
					this.shopBase.CloseAllDialogs ();
					this.shopBase.status = NxShopBase.Status.MoneyShop_Ready;
				}
				this.shopBase.MoneyShop_UpdateInfo (moneyInfo);
			}
			else if (NxWWW.OnlineInitializeEnabled) {
				// Without a secure ticket the path is ticket, API login, then GS login; with one
				// it goes straight to GS login.
				if (NxWWW.secureTicket == null || NxWWW.secureTicket == string.Empty) {
					this.shopBase.status = NxShopBase.Status.MoneyShop_GetSecureTicket;
					
				} else {
					this.shopBase.status = NxShopBase.Status.MoneyShop_GSLogin;
				}
			} 
			break;
		case NxShopBase.Status.MoneyShop_GetSecureTicket:
			// Devices request the ticket asynchronously and wait in GettingSecureTicket for
			// gotSecureTicket. Other platforms use a fixed table with sale flags and become Ready.
			if (Application.platform == RuntimePlatform.IPhonePlayer || 
				Application.platform == RuntimePlatform.Android) {
				// When the network is unreachable, isNetworkReachable may open a retry dialog
				// whose retry resumes this same status, so the request is attempted again.
				if (isNetworkReachable (NxShopBase.Status.MoneyShop_ExitShop)) {
					this.shopBase.ProgressDialog_Open ("NowCommunications");
					this.shopBase.status = NxShopBase.Status.MoneyShop_GettingSecureTicket;
					lannoVel.GetSecureTicket (nickname);
				}
			} else {
				moneyInfo = new NxShopBase.MoneyInfo[]
				{
						new NxShopBase.MoneyInfo ("item001", 1, "¥100",   false),
						new NxShopBase.MoneyInfo ("item002", 6, "¥500",   true),
						new NxShopBase.MoneyInfo ("item003", 12, "¥1000", false),
						new NxShopBase.MoneyInfo ("item004", 25, "¥2000", true),
						new NxShopBase.MoneyInfo ("item005", 35, "¥3500", false),
						new NxShopBase.MoneyInfo ("item005", 60, "¥5000", false)
				};
				this.shopBase.MoneyShop_UpdateInfo (moneyInfo);
				this.shopBase.CloseAllDialogs ();
				this.shopBase.status = NxShopBase.Status.MoneyShop_Ready;
			}
			break;
		case NxShopBase.Status.MoneyShop_GettingSecureTicket:
			break;
		case NxShopBase.Status.MoneyShop_APILogin:
			if (isNetworkReachable (NxShopBase.Status.MoneyShop_ExitShop)) {
				StartCoroutine (DoAPILogin ());
			}
			break;
		case NxShopBase.Status.MoneyShop_APILoggingIn:
			break;
		case NxShopBase.Status.MoneyShop_GSLogin:
			// An existing session id skips the GS login.
			if(NxWWW.sessionId == null || NxWWW.sessionId == string.Empty) {
				if (isNetworkReachable (NxShopBase.Status.MoneyShop_ExitShop)) {
					StartCoroutine (DoGSLogin ());
				}
			} else {
				this.shopBase.status = NxShopBase.Status.MoneyShop_GetPaymentList;
			}
			break;
		case NxShopBase.Status.MoneyShop_GSLoggingIn:
			break;
		case NxShopBase.Status.MoneyShop_GetPaymentList:
			if (isNetworkReachable(NxShopBase.Status.MoneyShop_ExitShop)) {
				StartCoroutine (DoGetPaymentList ());
			}
			break;
		case NxShopBase.Status.MoneyShop_GettingPaymentList:
			break;
		case NxShopBase.Status.MoneyShop_DisplayProductList:
			if (!NxPayment.billingSupportedResponse) {
				this.OpenErrorDialog ("Error_ShopNotSupported", NxShopBase.Status.MoneyShop_ExitShop, NxShopBase.Status.MoneyShop_ExitShop);
			}
			
			// Each payment entry becomes one MoneyInfo. With prefix P, product_id item001 becomes
			// P + item001, and an id already starting with P is kept as is. bulk_quantity "6"
			// becomes Number 6, and a description containing "sale" in any letter case sets Sale.
			var sells = new string[paymentList.Count];
			int i = 0;
			moneyInfo = new NxShopBase.MoneyInfo[paymentList.Count];
			foreach (object p in paymentList) {
				var paymentInfo = p as Dictionary<string, object>;
				var prodId = (string)paymentInfo ["product_id"];
				string pId;
				if (prodId.StartsWith (productIdPrefix)) {
					pId = prodId;
				} else {
					pId = productIdPrefix + prodId;
				}
				moneyInfo [i].ProductId = pId;
				moneyInfo [i].Number = int.Parse ((string)paymentInfo ["bulk_quantity"]);
				sells [i] = pId;
				var text = (string)paymentInfo ["description"];
				text = text.ToLower ();
				moneyInfo [i].Sale = text.Contains ("sale");
				i++;
			}
			
			// Devices ask the store about these ids and wait for inventoryCheckSuccess to add
			// prices; elsewhere the list is shown unpriced and the balance is fetched at once.
			if (Application.platform == RuntimePlatform.IPhonePlayer ||
					Application.platform == RuntimePlatform.Android) {
				this.lannoVel.InventoryCheck (sells);
				this.shopBase.status = NxShopBase.Status.MoneyShop_GettingSKProductRequest;
			} else {
				this.shopBase.MoneyShop_UpdateInfo (moneyInfo);
				this.shopBase.status = NxShopBase.Status.MoneyShop_GetUserInfo;
			}
			break;
		case NxShopBase.Status.MoneyShop_GettingSKProductRequest:
			break;
		case NxShopBase.Status.MoneyShop_GetUserInfo:
			// GetUserInfo clears the guard and falls into the purchased case; DoGetUserInfo tells
			// the two apart by the status it finds when it starts.
			nowPurchasing = false;
			goto case NxShopBase.Status.MoneyShop_GetUserInfo_Purchased;
		case NxShopBase.Status.MoneyShop_GetUserInfo_Purchased:
			if (this.isNetworkReachable (NxShopBase.Status.MoneyShop_ExitShop)) {
				StartCoroutine (this.DoGetUserInfo ());
			}
			// Called on every pass through these cases with lastProductId, which stays null until
			// Purchase has run.
			this.shopBase.MoneyShop_DonePurchase (this.lastProductId);
			break;
		case NxShopBase.Status.MoneyShop_Ready:
			break;
		case NxShopBase.Status.MoneyShop_SendReceipt:
			// Retry from the network dialog returns here, so the stored receipt is sent once the
			// network is back.
			if (isNetworkReachable (shopBase.status)) {
				StartCoroutine (this.DoSendReceipt ());
			}
			break;
		case NxShopBase.Status.MoneyShop_SendingReceipt:
			break;
		case NxShopBase.Status.MoneyShop_ExitShop:
			break;
		}

	}

	void OnEnable() {
		// Ticket and store results arrive as static LannoVel events; unsubscribing in OnDisable
		// keeps a disabled shop from reacting to them.
		LannoVel.getSecureTicketEvent += gotSecureTicket;
		LannoVel.inventoryCheckSuccessEvent += inventoryCheckSuccess;
		LannoVel.inventoryCheckFailEvent += inventoryCheckFail;
		LannoVel.purchaseSuccessEvent += purchaseSuccess;
		LannoVel.purchaseFailEvent += purchaseFail;
	}
	
	void OnDisable() {
		LannoVel.getSecureTicketEvent -= gotSecureTicket;
		LannoVel.inventoryCheckSuccessEvent -= inventoryCheckSuccess;
		LannoVel.inventoryCheckFailEvent -= inventoryCheckFail;
		LannoVel.purchaseSuccessEvent -= purchaseSuccess;
		LannoVel.purchaseFailEvent -= purchaseFail;
	}

	private void gotSecureTicket(string st, string error) {

		StartCoroutine (_gotSecureTicket (st, error));

	}

	/// <summary>
	/// A non-null ticket is stored in NxWWW for later requests and leads to API login. Otherwise
	/// the error is mapped by GetErrorCode and shown with both buttons exiting the shop.
	/// </summary>
	private System.Collections.IEnumerator _gotSecureTicket(string st, string error) {

		if (st != null) {
			
			NxWWW.secureTicket = st;
			
			this.shopBase.status = NxShopBase.Status.MoneyShop_APILogin;

			yield break;
		}

	    string msg = error;
		msg = NxWWW.GetErrorCode(error);
		this.OpenErrorDialog(msg, NxShopBase.Status.MoneyShop_ExitShop, NxShopBase.Status.MoneyShop_ExitShop);
	}

	private System.Collections.IEnumerator DoAPILogin() {
		// The request is created first and the status switched before yielding, so Update does not
		// start a second login while this one waits.
		WWW www = nxAPIServer.Login ();
		this.shopBase.status = NxShopBase.Status.MoneyShop_APILoggingIn;
		yield return www;

		// On success only the top-level userid value is kept; it becomes null if that value is not
		// a string.
		if (www.error == null) {
			this.shopBase.status = NxShopBase.Status.MoneyShop_GSLogin;
			var result = www.text;
			var dict = Prime31.JsonExtensions.dictionaryFromJson (result);
			foreach (var kvp in dict) {
				if (kvp.Key == "userid") {
					this.userId = kvp.Value as string;
				}
			}
		} else {
			var errorCode = "Error_Unknown";
			// The first three characters are read as an HTTP status. 401, 403 and 500 get their
			// own message keys, and anything else goes through GetErrorCode.
			var src = (www.error).Substring (0, 3);
			switch (src) {
			case "401":
				errorCode = "Error_Unauthorized";
				break;
			case "403":
				errorCode = "Error_Forbidden";
				break;
			case "500":
				errorCode = "Error_InternalServerError";
				break;
			default:
				errorCode = NxWWW.GetErrorCode (www.error);
				break;
			}
			this.OpenErrorDialog(errorCode, NxShopBase.Status.MoneyShop_ExitShop, NxShopBase.Status.MoneyShop_ExitShop);
		}
	}

	private System.Collections.IEnumerator DoGSLogin() {

		// Same pattern as DoAPILogin against the other server; success moves on to the payment
		// list.
		WWW www = solriZoerver.Login ();
		this.shopBase.status = NxShopBase.Status.MoneyShop_GSLoggingIn;
		yield return www;

		if (www.error == null) {
			this.shopBase.status = NxShopBase.Status.MoneyShop_GetPaymentList;
			var result = www.text;
			var dict = Prime31.JsonExtensions.dictionaryFromJson (www.text);
			foreach (var kvp in dict) {
				if (kvp.Key == "userid") {
					this.userId = kvp.Value as string;
				}
			}
		} else {

			var errorCode = "Error_Unknown";
			var src = (www.error).Substring (0, 3);
			switch (src) {
			case "401":
				errorCode = "Error_Unauthorized";
				break;
			case "403":
				errorCode = "Error_Forbidden";
				break;
			case "500":
				errorCode = "Error_InternalServerError";
				break;
			default:
				errorCode = NxWWW.GetErrorCode (www.error);
				break;
			}
			this.OpenErrorDialog(errorCode, NxShopBase.Status.MoneyShop_ExitShop, NxShopBase.Status.MoneyShop_ExitShop);
		}

	}
	
	/// <summary>
	/// Walks the parsed JSON recursively. Arrays recurse into each element, and objects recurse
	/// into entry and collect five string fields; other value types are ignored. For example,
	/// {"entry":[{"title":"A","product_id":"item001","bulk_quantity":"6"}]} adds one entry with
	/// empty price and description. The root adds nothing itself, because it has no title.
	/// </summary>
	private void accessPaymentList(JSONObject obj, int level) {
		string title = string.Empty;
		string price = string.Empty;
		string product_id = string.Empty;
		string description = string.Empty;
		string bulk_quantity = string.Empty;
		
		switch (obj.type) {
		case JSONObject.Type.OBJECT:
			for (int i = 0; i < obj.list.Count; i++) {
				string key = (string)obj.keys [i];
				JSONObject j = (JSONObject)obj.list [i];
				
				string leader = "==========".Substring (0, level);
				switch (key) {
				case "entry":
					accessPaymentList (j, level + 1);
					break;
				case "totalResult":
					break;
				case "title":
					title = j.str;
					break;
				case "price":
					price = j.str;
					break;
				case "product_id":
					product_id = j.str;
					break;
				case "description":
					description = j.str;
					break;
				case "bulk_quantity":
					bulk_quantity = j.str;
					break;
				}
			}
			
			// Only objects with a non-empty title become entries; absent fields stay empty
			// strings.
			if (title != string.Empty) {
				var value = new Dictionary<string, object> ();
				value.Add ("title", title);
				value.Add ("price", price);
				value.Add ("product_id", product_id);
				value.Add ("description", description);
				value.Add ("bulk_quantity", bulk_quantity);
				this.paymentList.Add (value);
			}
			break;
		case JSONObject.Type.ARRAY:
			foreach (JSONObject j in obj.list) {
				accessPaymentList (j, level + 1);
			}
			break;
		}
	}
	
	private System.Collections.IEnumerator DoGetPaymentList() {
		this.shopBase.ProgressDialog_Open ("NowCommunications");
		WWW www = nxAPIServer.PaymentList ();
		this.shopBase.status = NxShopBase.Status.MoneyShop_GettingPaymentList;
		yield return www;
		if (www.error == null) {
			// The status is set before the list is rebuilt, but the parse finishes in this same
			// frame, so Update never sees DisplayProductList with a half-filled list.
			this.shopBase.status = NxShopBase.Status.MoneyShop_DisplayProductList;

			JSONObject json = new JSONObject (www.text);
			
			this.paymentList = new List<object> ();
			accessPaymentList (json, 0);
		} else {
			var errorCode = "Error_Unknown";
			var src = (www.error).Substring (0, 3);
			switch (src) {
			case "403":
				errorCode = "Error_Forbidden";
				break;
			case "500":
				errorCode = "Error_InternalServerError";
				break;
			default:
				errorCode = NxWWW.GetErrorCode (www.error);
				break;
			}
			this.OpenErrorDialog (errorCode, NxShopBase.Status.MoneyShop_ExitShop, NxShopBase.Status.MoneyShop_ExitShop);
			this.nowPurchasing = false;
		}
		
	}
	/// <summary>
	/// Linear scan that sets the price on every entry with a matching id; an id not in moneyInfo
	/// changes nothing.
	/// </summary>
	private void setPrice(string productId, string price) {
		for (int i = 0; i < moneyInfo.Length; i++) {
			if (productId == moneyInfo [i].ProductId) {
				moneyInfo [i].Price = price;
			}
		}

	}
	
	/// <summary>
	/// Store callback after InventoryCheck: pushes the priced list to the UI and moves on to
	/// fetching the balance.
	/// </summary>
	private void inventoryCheckSuccess(NxSKUInfo[] skus) {
		
		foreach (NxSKUInfo sku in skus) {
			setPrice (sku.productId, sku.price);
		}
		this.shopBase.MoneyShop_UpdateInfo (moneyInfo);
		this.shopBase.status = NxShopBase.Status.MoneyShop_GetUserInfo;
	}

	private void inventoryCheckFail(string error) {
		var msg = "Error_InventoryCheckFailed";
		// Both buttons lead to NxShopBase.Status.Initial, which has no case in this class's
		// Update.
		this.OpenErrorDialog (msg, NxShopBase.Status.Initial, NxShopBase.Status.Initial);
	}
	
	/// <summary>
	/// Before yielding, it records which path it serves. Started from GetUserInfo, it ends in Ready
	/// with dialogs closed; otherwise it ends in DonePurchase with a thank-you dialog. The response
	/// is decrypted with the shared key and IV, and Money and SubMoney are parsed from the same
	/// JSON.
	/// </summary>
	private System.Collections.IEnumerator DoGetUserInfo() {
		if (this.shopBase.status == NxShopBase.Status.MoneyShop_GetUserInfo) {
			this.shopBase.status = NxShopBase.Status.MoneyShop_GettingUserInfo;
		} else {
			this.shopBase.status = NxShopBase.Status.MoneyShop_GettingUserInfo_Purchased;
		}
		WWW www = this.solriZoerver.GetMoney ();
		yield return www;
		// Cleared once any response arrives, success or not, so Purchase accepts a new request.
		nowPurchasing = false;
		string json;
		if (www.error == null) {
			json = SolriZoerver.DecryptRJ256 (LannoVelConstants.encryptionKey, LannoVelConstants.ivS, www.text);
		} else {
			this.shopBase.status = NxShopBase.Status.MoneyShop_GetUserInfoFailed;
			var errorCode = NxWWW.GetErrorCode (www.error);
			this.OpenErrorDialog (errorCode, NxShopBase.Status.MoneyShop_ExitShop, NxShopBase.Status.MoneyShop_ExitShop);
			yield break;
		}
		this.shopBase.Money = this.solriZoerver.JsonToMoney (json);
		this.shopBase.SubMoney = this.solriZoerver.JsonToSubmoney (json);
		// Decided by the status after the wait; anything other than GettingUserInfo takes the
		// purchase path.
		if (this.shopBase.status == NxShopBase.Status.MoneyShop_GettingUserInfo) {
			this.shopBase.CloseAllDialogs ();
			this.shopBase.status = NxShopBase.Status.MoneyShop_Ready;
		} else {
			this.shopBase.status = NxShopBase.Status.MoneyShop_DonePurchase;
			this.shopBase.ConfirmationDialog_Open ("Shop_ThankyouForPurchase");
		}

	}

	/// <summary>
	/// Online, it rejects a call while one is running, checks the network and logs an analytics
	/// screen. It then buys through the store on devices, with results arriving as purchaseSuccess
	/// or purchaseFail, or through DoPurchaseOnEditor elsewhere. Offline, it only opens a
	/// confirmation dialog chosen by whether Money is negative.
	/// </summary>
	public void Purchase(string productID) {
		if (NxWWW.OnlineInitializeEnabled) {
			if (this.nowPurchasing) { // re-enter
				return;
			}
			this.nowPurchasing = true;
			lastProductId = productID;
			
			//Check network connection
			if (!lannoVel.IsNetworkReachable ()) {
				this.OpenErrorDialog (
					"Error_NetworkConnection",
						NxShopBase.Status.MoneyShop_ExitShop, NxShopBase.Status.MoneyShop_ExitShop, 
						"Error_NetworkConnection_title", "Error_NetworkConnection_retry");
				// Cleared so the player can try again after the dialog.
				this.nowPurchasing = false;

				return;
			}
			
			if (GoogleAnalytics.instance) {
				// The last character of the id picks the screen; an id ending in item003 logs
				// /Shop/CrystalShop/PurchaseItem3.
				var pageNo = productID.Substring (productID.Length - 1, 1);
				var screenName = "/Shop/CrystalShop/PurchaseItem" + pageNo;
				GoogleAnalytics.instance.LogScreen (screenName);
			}
			
			//Pay to Appstore
			if (Application.platform == RuntimePlatform.IPhonePlayer ||
					Application.platform == RuntimePlatform.Android) {
				this.lannoVel.Purchase (productID);
				this.shopBase.status = NxShopBase.Status.MoneyShop_Purchasing;
			} else {
				StartCoroutine (DoPurchaseOnEditor (productID));
			}
		} else {
			if (this.shopBase.Money >= 0) {
				this.shopBase.ConfirmationDialog_Open ("Buying Gold coin");
			} else {
				this.shopBase.ConfirmationDialog_Open ("お金がないあるよ。");
			}
		}
	}

	/// <summary>
	/// Credits currency without a store. The quantity comes from the last moneyInfo entry with this
	/// id, or 0 if none. It waits in one-second steps for the network, then sends AddMoney and
	/// AddMoneyEnd with the quantity and the encrypted first response. It ends in
	/// GetUserInfo_Purchased so the balance is refreshed.
	/// </summary>
	private System.Collections.IEnumerator DoPurchaseOnEditor(string productID) {
		int num = 0;
		foreach (var inf in this.moneyInfo) {
			if (inf.ProductId == productID) {
				num = inf.Number;
			}
		}
		this.shopBase.status = NxShopBase.Status.MoneyShop_Purchasing;
		while (!isNetworkReachable (NxShopBase.Status.MoneyShop_Ready)) {
			yield return new WaitForSeconds (1.0f);
		}
		WWW www = SolriZoerver.AddMoney ();
		yield return www;
		
		var encryptedResult = www.text;
		var json = SolriZoerver.DecryptRJ256 (LannoVelConstants.encryptionKey, LannoVelConstants.ivS, www.text);
		var otp = SolriZoerver.GetKeyFromJson (json, "otp");
		www = SolriZoerver.AddMoneyEnd (num, encryptedResult, "MoneyShop_Mac");
		yield return www;
		json = SolriZoerver.DecryptRJ256 (LannoVelConstants.encryptionKey, LannoVelConstants.ivS, www.text);
		this.shopBase.status = NxShopBase.Status.MoneyShop_GetUserInfo_Purchased;
		yield break;
	}

	/// <summary>
	/// Keeps the store receipt for DoSendReceipt, which Update starts on its next pass.
	/// </summary>
	private void purchaseSuccess(string receipt) {
		transactionReceipt = receipt;
		this.shopBase.status = NxShopBase.Status.MoneyShop_SendReceipt;
	}

	/// <summary>
	/// Success leads to GetUserInfo_Purchased, so the balance is refetched and the thank-you dialog
	/// shown. Failure shows a mapped error whose buttons exit the shop.
	/// </summary>
	private System.Collections.IEnumerator DoSendReceipt() {
		WWW www = this.lannoVel.SendReceipt (transactionReceipt);
		this.shopBase.status = NxShopBase.Status.MoneyShop_SendingReceipt;
		yield return www;
		if (www.error == null) {
			this.shopBase.status = NxShopBase.Status.MoneyShop_GetUserInfo_Purchased;
			
			if (GoogleAnalytics.instance) {
				string	screenName = "/Shop/CrystalShop/DonePurchaseItem" +
						lastProductId.Substring (lastProductId.Length - 1, 1);
				GoogleAnalytics.instance.LogScreen (screenName);
			}
			
		} else {
			var errorCode = "Error_Unknown";
			var src = (www.error).Substring (0, 3);
			switch (src) {
			case "403":
				errorCode = "Error_Forbidden";
				break;
			case "500":
				errorCode = "Error_InternalServerError";
				break;
			default:
				errorCode = NxWWW.GetErrorCode (www.error);
				break;
			}
			this.shopBase.status = NxShopBase.Status.MoneyShop_ErrorDialog;
			this.OpenErrorDialog (errorCode, NxShopBase.Status.MoneyShop_ExitShop, NxShopBase.Status.MoneyShop_ExitShop);
		}
	}

	private void purchaseFail(string error) {
		var msg = "Error_PurchaseFailed";
		// OpenErrorDialog replaces this status with ErrorDialog at once; both dialog buttons then
		// return to GetUserInfo to refresh the balance.
		this.shopBase.status = NxShopBase.Status.MoneyShop_GetUserInfo;
		nowPurchasing = false;
		this.OpenErrorDialog (msg, NxShopBase.Status.MoneyShop_GetUserInfo, NxShopBase.Status.MoneyShop_GetUserInfo);
	}

	/// <summary>
	/// Builds the server purchase request and leaves waiting on it to the caller. The item name
	/// joins Rings and the count, so 5 rings gives Rings5.
	/// </summary>
	public WWW PurchaseRings(int gemQuantity, int ringQuantity) {
		return this.nxAPIServer.Purchase 
			("000", "Rings" + ringQuantity.ToString(), gemQuantity, 1, string.Empty);
	}
	
	public WWW ConsumeGems(string purchaseId) {
		return this.nxAPIServer.ConsumeCoin(purchaseId);
	}

	public WWW AddCoin(int addCoin) {
		return this.nxAPIServer.AddCoin (addCoin);
	}

	/// <summary>
	/// ErrorDialog has no case in Update, so the state machine waits until the dialog's buttons
	/// call NextStatus or BackStatus.
	/// </summary>
	public void OpenErrorDialog(string msg, NxShopBase.Status _nextStatus, NxShopBase.Status _backStatus) {
		nextStatus = _nextStatus;
		backStatus = _backStatus;
		shopBase.status = NxShopBase.Status.MoneyShop_ErrorDialog;
		this.shopBase.ConfirmationDialog_Open (msg);
	}

	/// <summary>
	/// Same as the overload above, with custom texts for the two buttons.
	/// </summary>
	public void OpenErrorDialog(string msg, NxShopBase.Status _nextStatus, NxShopBase.Status _backStatus, string leftmsg, string rightmsg) {
		nextStatus = _nextStatus;
		backStatus = _backStatus;
		shopBase.status = NxShopBase.Status.MoneyShop_ErrorDialog;
		this.shopBase.ConfirmationDialog_Open (msg, leftmsg, rightmsg);
	}

	/// <summary>
	/// The thank-you dialog is opened without setting nextStatus, so DonePurchase maps to
	/// GetUserInfo here, which refreshes the balance and ends in Ready.
	/// </summary>
	public void NextStatus() {
		switch (this.shopBase.status) {
		case NxShopBase.Status.MoneyShop_DonePurchase:
			this.shopBase.CloseAllDialogs();
			this.shopBase.status = NxShopBase.Status.MoneyShop_GetUserInfo;
			break;
		default:
			this.shopBase.CloseAllDialogs();
			this.shopBase.status = nextStatus;
			break;
		}
	}

	/// <summary>
	/// From DonePurchase, both buttons act the same through NextStatus.
	/// </summary>
	public void BackStatus() {
		switch (this.shopBase.status) {
		case NxShopBase.Status.MoneyShop_DonePurchase:
			this.NextStatus();
			break;
		default:
			this.shopBase.CloseAllDialogs();
			this.shopBase.status = backStatus;
			break;
		}
	}

	/// <summary>
	/// Polled from Update and DoPurchaseOnEditor; a reachable network resets the counter. When
	/// unreachable with no dialog open, an expired counter opens a retry dialog and resets the
	/// counter to ConfirmDelayCount. Retry resumes the current status, and back uses the stored
	/// backStatus. A live counter just drops by one: with a count of 3, three failing calls after
	/// retry only decrement it, and the fourth reopens the dialog.
	/// </summary>
	bool isNetworkReachable(NxShopBase.Status back){
		if (lannoVel.IsNetworkReachable ()) {
			delayCount = 0;
			return true;
		} else {
			if(!shopBase.ConfirmationDialog_IsOpen ()) {
				if(delayCount <= 0) {
					this.OpenErrorDialog ("Error_NetworkConnection",
						this.shopBase.status, backStatus, "Error_NetworkConnection_title", "Error_NetworkConnection_retry");
					this.nowPurchasing = false;
					delayCount = LannoVelConstants.ConfirmDelayCount;
				} else {
					delayCount--;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Entry point: the next Update opens the shop dialog and starts the sequence.
	/// </summary>
	public void Open() {
		shopBase.status = NxShopBase.Status.MoneyShop_Initial;
	}

}
