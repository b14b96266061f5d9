/*
 * Builds the gacha shop screen from a server list, confirms each draw with the player, checks the
 * matching balance and runs the purchase. On Start, the list request fills GachaDatas, and one
 * GachaPrefab row is created for each entry. A button click opens a confirmation dialog. Its
 * callback routes by cost type and button ID to a balance check, which either starts a draw or
 * offers the shop. A draw calls the purchase API, then makes a second call keyed by the purchase
 * ID it returned. It stores the drawn cards and the before and after fuse lists in static fields,
 * refreshes user data and loads the GachaMovie scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class GachaController : SimpleSingleton<GachaController>
{
	public GameObject GachaParent;

	public GameObject GachaPrefab;

	public GameObject GachaMenuPrefab;

	public GameObject GachaButtonPrefab;

	public UITweener Tweener;

	/// <summary>
	/// Written on every GachaButtonClicked with the cost type of the gacha whose confirmation was
	/// last shown. It is static, so it can be read without this instance.
	/// </summary>
	public static BaseGachaData.UseCostType costType;

	private List<BaseGachaData> GachaDatas = new List<BaseGachaData>();

	/// <summary>
	/// Filled from the first purchase response and sent in the second call. If a response carries
	/// no purchase_id, it keeps its previous value.
	/// </summary>
	private string purchaseID = string.Empty;

	/// <summary>
	/// Results of the last draw, replaced by IEGachaRoutine and read by GachaMovieController. They
	/// are static so they stay reachable after the scene changes.
	/// </summary>
	public static List<BaseCard> ResultCards = new List<BaseCard>();

	public static List<GachaFuseBase> BeforeLists = new List<GachaFuseBase>();

	public static List<GachaFuseBase> AfterLists = new List<GachaFuseBase>();

	private void Start()
	{
		StartCoroutine(this.Initialize());
	}

	/// <summary>
	/// Waits for the list request, then stacks one row per entry 400 units apart starting at y =
	/// -110. Entry 0 sits at -110, entry 1 at -510 and entry 2 at -910.
	/// </summary>
	private IEnumerator Initialize()
	{
		yield return StartCoroutine(InitializeGachaRoutine());
		int i = 0;
		while (i < this.GachaDatas.Count)
		{
			GameObject go = Instantiate(this.GachaPrefab) as GameObject;
			PrefabController.SetParent(go, this.GachaParent);
			go.transform.localPosition = new Vector3(0f, -110f + -400f * (float)i);
			go.GetComponent<GachaBase>().BaseGachaData = this.GachaDatas[i];
			// Only the second row has its buttons moved, to local y = 75.
			if (i == 1)
			{
				foreach (GameObject button in go.GetComponentInChildren<GachaBase>().Buttons)
				{
					Vector3 pos = button.transform.localPosition;
					pos.y = 75f;
					button.transform.localPosition = pos;
				}
			}
			i++;
		}
	}

	/// <summary>
	/// Shows the communicating panel while the list request runs. When result is true, each item
	/// under entry becomes a BaseGachaData appended to GachaDatas; the list is not cleared first.
	/// </summary>
	public IEnumerator InitializeGachaRoutine()
	{
		CommunicatingPanel.SetPanelActive(true, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT, null);
		yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(() => SolriZoerverKJ.GetGachaList(), delegate(string json)
		{
			Dictionary<string, object> dictionary = json.dictionaryFromJson();
			if ((bool)dictionary["result"])
			{
				List<object> list = dictionary["entry"] as List<object>;
				foreach (object item in list)
				{
					Dictionary<string, object> dict = item as Dictionary<string, object>;
					BaseGachaData baseGachaData = new BaseGachaData(dict);
					GachaDatas.Add(baseGachaData);
				}
			}
		}, true));
		CommunicatingPanel.SetPanelActive(false, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT, null);
	}

	/// <summary>
	/// Builds the OK/Cancel dialog for a draw. ButtonID 0 is a single draw priced at data.Money.
	/// ButtonID 1 takes both price and count from the first countPrice tier. Crystal and Coin
	/// differ only in the localized text key. Any other ButtonID leaves Content unset.
	/// </summary>
	public void GachaButtonClicked(BaseGachaData data, int ButtonID)
	{
		HYConfirmDialog hYConfirmDialog = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel, UICamera.mainCamera.gameObject);
		hYConfirmDialog.Title = Localization.Get("Common_Dialog_Title");
		hYConfirmDialog.RightContent = Localization.Get("Common_Yes");
		hYConfirmDialog.LeftContent = Localization.Get("Common_No");
		hYConfirmDialog.Confirmed = delegate
		{
			Confirm(data, ButtonID);
		};
		if (data.costType == BaseGachaData.UseCostType.Crystal)
		{
			if (ButtonID == 0)
			{
				hYConfirmDialog.Content = string.Format(Localization.Get("RareGachaContent"), data.Money, 1);
			}
			else if (ButtonID == 1)
			{
				hYConfirmDialog.Content = string.Format(Localization.Get("RareGachaContent"), data.countPrice[0].money, data.countPrice[0].count);
			}
		}
		else if (data.costType == BaseGachaData.UseCostType.Coin)
		{
			if (ButtonID == 0)
			{
				hYConfirmDialog.Content = string.Format(Localization.Get("NormalGachaContent"), data.Money, 1);
			}
			else if (ButtonID == 1)
			{
				hYConfirmDialog.Content = string.Format(Localization.Get("NormalGachaContent"), data.countPrice[0].money, data.countPrice[0].count);
			}
		}
		costType = data.costType;
	}

	/// <summary>
	/// Runs only from the confirmation dialog's callback. Any buttonID other than 0 is treated as
	/// the multi-draw.
	/// </summary>
	private void Confirm(BaseGachaData data, int buttonID)
	{
		if (data.costType == BaseGachaData.UseCostType.Crystal)
		{
			if (buttonID == 0)
			{
				RareGachaOnceButtonClick(data);
			}
			else
			{
				RareGachaContinueButtonClick(data);
			}
		}
		else if (data.costType == BaseGachaData.UseCostType.Coin)
		{
			if (buttonID == 0)
			{
				NormalGachaOnceButtonClick(data);
			}
			else
			{
				NormalGachaContinueButtonClick(data);
			}
		}
	}

	/// <summary>
	/// Crystal draws are checked against User.money and coin draws against User.submoney. The
	/// comparison is inclusive, so a balance of exactly 300 covers a price of 300.
	/// </summary>
	private void RareGachaOnceButtonClick(BaseGachaData data)
	{
		if (TELDAZAUser.User.money >= data.Money)
		{
			Adjust.trackEvent("ADJUST_EVENT_TOKEN_RARE_ONCE", null);
			StartCoroutine(OnceGachaRoutine(data));
		}
		else
		{
			NoMoney(data);
		}
	}

	private void RareGachaContinueButtonClick(BaseGachaData data)
	{
		if (TELDAZAUser.User.money >= data.countPrice[0].money)
		{
			Adjust.trackEvent("ADJUST_EVENT_TOKEN_RARE_CONTINUE", null);
			StartCoroutine(ContinueGachaRoutine(data));
		}
		else
		{
			NoMoney(data);
		}
	}

	private void NormalGachaOnceButtonClick(BaseGachaData data)
	{
		if (TELDAZAUser.User.submoney >= data.Money)
		{
			Adjust.trackEvent("ADJUST_EVENT_TOKEN_NORMAL_ONCE", null);
			StartCoroutine(OnceGachaRoutine(data));
		}
		else
		{
			NoMoney(data);
		}
	}

	private void NormalGachaContinueButtonClick(BaseGachaData data)
	{
		if (TELDAZAUser.User.submoney >= data.countPrice[0].money)
		{
			Adjust.trackEvent("ADJUST_EVENT_TOKEN_NORMAL_CONTINUE", null);
			StartCoroutine(ContinueGachaRoutine(data));
		}
		else
		{
			NoMoney(data);
		}
	}

	/// <summary>
	/// Replaces MyPageController's CommonMenuObj with a GachaMenuPrefab instance once the current
	/// menu's TweenPosition finishes playing backward. The handler is added before PlayReverse so
	/// the finish is caught, and its true argument makes it fire once. Nothing happens when no menu
	/// exists.
	/// </summary>
	private void CreateGachaMenu(BaseGachaData data)
	{
		if (!(SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj != null))
		{
			return;
		}
		EventDelegate.Add(SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj.GetComponentInChildren<TweenPosition>().onFinished, delegate
		{
			UnityEngine.Object.DestroyObject(SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj);
			SimpleSingleton<MyPageController>.GetInstance.nowButtonState = MyPageController.ButtonState.GachaShop;
			SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj = Instantiate(this.GachaMenuPrefab) as GameObject;
			PrefabController.SetParent(SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj, UICamera.mainCamera.gameObject);
			SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj.GetComponent<GachaMenuUI>().BaseGachaData = data;
		}, true);
		SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj.GetComponentInChildren<TweenPosition>().PlayReverse();
	}

	/// <summary>
	/// Tells the player the balance is too low, using the text for the currency of the chosen
	/// gacha. On Yes, ConfirmYes opens the shop page for that currency.
	/// </summary>
	private void NoMoney(BaseGachaData data)
	{
		HYConfirmDialog hYConfirmDialog = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel, UICamera.mainCamera.gameObject);
		hYConfirmDialog.Title = Localization.Get("Common_Dialog_Title");
		hYConfirmDialog.RightContent = Localization.Get("Common_Yes");
		hYConfirmDialog.LeftContent = Localization.Get("Common_No");
		switch (data.costType)
		{
		case BaseGachaData.UseCostType.Crystal:
			hYConfirmDialog.Content = Localization.Get("Common_Short_Crystal");
			break;
		case BaseGachaData.UseCostType.Coin:
			hYConfirmDialog.Content = Localization.Get("Common_Short_Gold");
			break;
		}
		hYConfirmDialog.Confirmed = delegate
		{
			ConfirmYes(data);
		};
	}

	private void ConfirmYes(BaseGachaData data)
	{
		switch (data.costType)
		{
		case BaseGachaData.UseCostType.Crystal:
			// The shop is parented to this object's parent.
			MainShop.Show(MainShop.ShopType.naruko_money, base.transform.parent.gameObject);
			break;
		case BaseGachaData.UseCostType.Coin:
			MainShop.Show(MainShop.ShopType.osaisen_submoney, base.transform.parent.gameObject);
			break;
		}
	}

	/// <summary>
	/// Logs a screen view only when an analytics instance exists, then runs a draw of one card.
	/// </summary>
	private IEnumerator OnceGachaRoutine(BaseGachaData data)
	{
		if ((bool)GoogleAnalytics.instance)
		{
			GoogleAnalytics.instance.LogScreen("/Gacha/Once/" + data.GachaID);
		}
		yield return StartCoroutine(IEGachaRoutine(data, 1));
	}

	private IEnumerator ContinueGachaRoutine(BaseGachaData data)
	{
		if ((bool)GoogleAnalytics.instance)
		{
			GoogleAnalytics.instance.LogScreen("/Gacha/Continue/" + data.GachaID);
		}
		// The draw count comes from the first countPrice tier, the same tier the dialog and
		// balance check used.
		yield return StartCoroutine(IEGachaRoutine(data, data.countPrice[0].count));
	}

	/// <summary>
	/// The order matters. The second call needs purchaseID from the first one. The card list and
	/// user data are reloaded so balances reflect the spend, and only then is the movie scene
	/// requested.
	/// </summary>
	private IEnumerator IEGachaRoutine(BaseGachaData data, int count)
	{
		CommunicatingPanel.SetPanelActive(true, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT, null);
		yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(() => SolriZoerverKJ.BuyGachaAsync(data.GachaID, count), delegate(string json)
		{
			Dictionary<string, object> dictionary = json.dictionaryFromJson();
			if ((bool)dictionary["result"])
			{
				Dictionary<string, object> dictionary2 = dictionary["entry"] as Dictionary<string, object>;
				List<object> list = dictionary2["cards"] as List<object>;
				ResultCards = BaseCard.ParseList(list);
				if (dictionary2.ContainsKey("purchase_id") && dictionary2["purchase_id"] != null)
				{
					purchaseID = dictionary2["purchase_id"].ToString();
				}
			}
		}, true));
		yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(() => SolriZoerverKJ.BuyGachaAsync_end(purchaseID), delegate(string json)
		{
			// Both parsers read the same response, taking entry.fuse.before and entry.fuse.after.
			List<GachaFuseBase> list = GachaFuseBase.BeforeJsonToList(json);
			List<GachaFuseBase> list2 = GachaFuseBase.AfterJsonToList(json);
			GachaController.BeforeLists = list;
			GachaController.AfterLists = list2;
		}, true));
		yield return StartCoroutine(TELDAZAUser.GetUserCardListRoutine());
		yield return StartCoroutine(TELDAZAUser.LoadRoutine());
		yield return StartCoroutine(TELDAZAUser.UserDatasRefresh());
		ScreenTransition.LoadLevel("GachaMovie");
		CommunicatingPanel.SetPanelActive(false, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT, null);
	}

	/// <summary>
	/// Plays the cancel sound, then destroys this object once the Tweener finishes playing
	/// backward. The handler is registered before PlayReverse starts.
	/// </summary>
	private void CloseButtonClicked()
	{
		TELDAZASoundMaster.Cancel();
		EventDelegate.Add(this.Tweener.onFinished, delegate
		{
			UnityEngine.Object.DestroyObject(base.gameObject);
		});
		this.Tweener.PlayReverse();
	}
}
