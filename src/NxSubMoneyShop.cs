using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// The sub-currency shop, the twin of NxMoneyShop driven by the same NxShopBase.status: it lists
/// the server's offers of sub-currency for paid currency and makes the exchange in two steps.
/// An offer the user cannot pay for opens the shortage message instead.
/// </summary>
public class NxSubMoneyShop : MonoBehaviour {
	private NxShopBase shopBase;
	private SolriZoerver solriZoerver;
	private NxShopBase.SubMoneyInfo[] subMoneyInfo = new NxShopBase.SubMoneyInfo[0];

	void Awake () {
		this.shopBase = base.GetComponent<NxShopBase>();
		this.solriZoerver = base.GetComponent<SolriZoerver>();
	}

	void Update () {
		switch (this.shopBase.status) {
		case NxShopBase.Status.SubMoneyShop_Initial:
			// Status changes first so the dialog opens only once.
			this.shopBase.status = NxShopBase.Status.SubMoneyShop_Start;
			this.shopBase.SubMoneyShop_OpenDialog ();
			break;
		case NxShopBase.Status.SubMoneyShop_Start:
			this.shopBase.status = NxShopBase.Status.SubMoneyShop_GettingList;
			this.shopBase.ProgressDialog_Open ("NowCommunications");
			StartCoroutine (DoGetMoneyChange ());
			break;
		}
	}

	private IEnumerator DoGetMoneyChange () {
		yield return StartCoroutine (TELDAZAUser.CallAPIRoutine (SolriZoerver.GetMoneyChange, (json) => {
			var offers = new List<NxShopBase.SubMoneyInfo> ();
			foreach (object o in json.dictionaryFromJson () ["entry"] as List<object>) {
				var offer = o as Dictionary<string, object>;
				NxShopBase.SubMoneyInfo info;
				info.MoneyId = offer ["money_id"].ToString ();
				info.Number = int.Parse (offer ["submoney"].ToString ());
				info.Price = int.Parse (offer ["money"].ToString ());
				offers.Add (info);
			}
			this.subMoneyInfo = offers.ToArray ();
		}, true));
		this.shopBase.SubMoneyShop_UpdateInfo (this.subMoneyInfo);
		this.shopBase.CloseAllDialogs ();
		this.shopBase.status = NxShopBase.Status.SubMoneyShop_Ready;
	}

	/// <summary>
	/// Only while the shop is ready, so a second click during an exchange does nothing.
	/// </summary>
	public void Purchase (string moneyId) {
		if (this.shopBase.status != NxShopBase.Status.SubMoneyShop_Ready) {
			return;
		}
		foreach (NxShopBase.SubMoneyInfo info in this.subMoneyInfo) {
			if (info.MoneyId != moneyId) {
				continue;
			}
			if (this.shopBase.Money < info.Price) {
				this.shopBase.status = NxShopBase.Status.SubMoneyShop_ErrorDialog;
				this.shopBase.ConfirmationDialog_Open ("Common_Short_Crystal");
				return;
			}
			this.shopBase.status = NxShopBase.Status.SubMoneyShop_Purchasing;
			StartCoroutine (DoChangeMoney (moneyId));
			return;
		}
	}

	private IEnumerator DoChangeMoney (string moneyId) {
		string purchaseId = null;
		yield return StartCoroutine (TELDAZAUser.CallAPIRoutine (() => SolriZoerver.ChangeMoney (moneyId), (json) => {
			purchaseId = SolriZoerver.GetKeyFromJson (json, "purchase_id");
		}, true));
		if (purchaseId != null) {
			yield return StartCoroutine (TELDAZAUser.CallAPIRoutine (() => SolriZoerver.ChangeMoneyEnd (purchaseId), (json) => {
				this.shopBase.Money = this.solriZoerver.JsonToMoney (json);
				this.shopBase.SubMoney = this.solriZoerver.JsonToSubmoney (json);
			}, true));
		}
		this.shopBase.SubMoneyShop_DonePurchase (moneyId);
		this.shopBase.CloseAllDialogs ();
		this.shopBase.status = NxShopBase.Status.SubMoneyShop_Ready;
	}

	/// <summary>
	/// Update then opens the dialog and loads the offers.
	/// </summary>
	public void Open () {
		this.shopBase.status = NxShopBase.Status.SubMoneyShop_Initial;
	}
}
