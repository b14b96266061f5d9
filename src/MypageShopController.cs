/*
 * Shop menu page: it fills its labels from localization on start and opens the main shop for
 * either currency. It asks for confirmation before a stamina refill or a team-slot extension. A
 * confirmed extension checks the player's money, then buys one deck item and reloads items and
 * decks in that order behind the communicating panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MypageShopController : MonoBehaviour
{
	public GameObject mainShopPrefab;
	public UILabel CrystalShopLabel;
	public UILabel CoinShopLabel;
	public UILabel TeamEditLabel;
	public UILabel StaminaLabel;
	public UILabel CharacterLabel;
	public UILabel ContentsLabel;

	void Start()
	{
		SetText();
	}

	void SetText()
	{
		CrystalShopLabel.text = Localization.Get("Shop_Gold_Title");
		CoinShopLabel.text = Localization.Get("Shop_Silver_Title");
		TeamEditLabel.text = Localization.Get("Shop_Team_Title");
		StaminaLabel.text = Localization.Get("Shop_Stamina_Title");
		CharacterLabel.text = Localization.Get("Shop_Character_Title");
		ContentsLabel.text = Localization.Get("Shop_Contents");
	}

	public void CrystalBuyButtonClicked()
	{
		MainShop.Show(MainShop.ShopType.naruko_money, UICamera.mainCamera.gameObject);
	}
	public void CoinBuyButtonClicked()
	{
		MainShop.Show(MainShop.ShopType.osaisen_submoney, UICamera.mainCamera.gameObject);
	}
	public void StaminaRepairButtonClicked()
	{
		var info = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel, UICamera.mainCamera.gameObject);
		info.Title = Localization.Get("DialogTitle1");
		// The price comes from the setting Buy_Stamina_Price, and int.Parse throws if that value
		// is not a whole number.
		int staminaPrice = int.Parse(TELDAZAUser.GetSettingValue("Buy_Stamina_Price"));
		info.Content = string.Format(Localization.Get("DialogContent1"), staminaPrice);
		info.RightContent = Localization.Get("Common_Yes");
		info.LeftContent = Localization.Get("Common_No");
		info.Confirmed = StaminaYes;
		info.Canceled = No;
	}

	public void ExtendTeamButtonClicked()
	{
		var info = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel, UICamera.mainCamera.gameObject);
		info.Title = Localization.Get("DialogTitle2");
		info.Content = Localization.Get("DialogContent2");
		info.RightContent = Localization.Get("Common_Yes");
		info.LeftContent = Localization.Get("Common_No");
		info.Confirmed = ExtendYes;
		info.Canceled = No;
	}


	void StaminaYes()
	{
		TELDAZAUser.BuyStaminaYes(UICamera.mainCamera.gameObject);
	}
	
	void ExtendYes()
	{
		Dictionary<string, string> item = TELDAZAUser.ItemShops[BaseUserItemShop.item_deck_id];
		// Cost is read from the item's money entry, defaulting to 0 when the entry is absent;
		// CheckMoney decides whether the purchase starts.
		int naruko_cost = item.ContainsKey("money") ? int.Parse(item["money"]) : 0;
		if (TELDAZAUser.CheckMoney(naruko_cost, UICamera.mainCamera.gameObject))
		{
			StartCoroutine(ExtendRoutine());
		}
	}

	IEnumerator ExtendRoutine()
	{
		CommunicatingPanel.SetPanelActive(true);
		// Each step waits for the one before, so items and decks are reloaded only after the
		// purchase finishes.
		yield return StartCoroutine(BaseUserItemShop.BuyRoutine(BaseUserItemShop.item_deck_id, 1));
		yield return StartCoroutine(BaseUserItemShop.GetUserItemsRoutine());
		yield return StartCoroutine(TELDAZAUser.GetAllUserDeckRoutine());
		CommunicatingPanel.SetPanelActive(false);
	}


	void No()
	{
		
	}
}
