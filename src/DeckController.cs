/*
 * Runs the deck editing screen. On Start it initializes DeckCore and builds five status panels in
 * two columns, each bound to the matching slot of the current deck panel. Clicking a status panel
 * or a slot opens the team-set dialog. When DeckCore finishes switching decks, the status panels
 * are rebound to the new panel's slots. OK sends the slot order to the server. The buy button goes
 * through two dialogs before one deck slot is bought and the data reloaded. lastSettingDec is
 * static, so it outlives this screen and is used to return to the last edited deck.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;

public class DeckController : BaseInitializer
{
	public GameObject DeckCharaStatusPrefab;
	public GameObject CharaStatusParent;

	public UITweener Tweener;

	public GameObject TeamSetPrefab;

	public DeckCore deckCore;

	[HideInInspector]
	public static BaseDeck lastSettingDec;

	/// <summary>
	/// Holds one entry per slot index 0-4, in the same order as CardSlots.
	/// </summary>
	private List<DeckCharacterStatus> DeckCharacterStatusLists = new List<DeckCharacterStatus>();

	public UILabel DeckTitleLabel;
	public UILabel ButtonLabel;
	public UILabel TopUpInfoLabel;
	public UILabel TopInfoLabel;
	public UILabel CenterInfoLabel;
	public UILabel OkButtonLabel;

	// Use this for initialization
	void Start()
	{
		deckCore.InitStarting();
		DeckPanel deckPanel = deckCore.CurrentDeckPanel.GetComponent<DeckPanel>();
		deckPanel.initState();
		deckCore.SetSwipeMode();
		for (int i = 0; i < 5; i++)
		{
			GameObject obj = GameObject.Instantiate(DeckCharaStatusPrefab) as GameObject;
			// Even indexes go in the left column (x = -155) and odd ones in the right (x = 155).
			// Rows fall by 53 per pair: 0 and 1 at y = 20, 2 and 3 at y = -86, and 4 alone on the
			// left at y = -192.
			if ((i & 1) == 0)
			{
				obj.transform.localPosition = new Vector3(-155, 20 - (53 * i));
			}
			else
			{
				obj.transform.localPosition = new Vector3(155, 20 - (53 * (i - 1)));
			}
			PrefabController.SetParent(obj, CharaStatusParent);
			BaseDeckCharaStatus indata = new BaseDeckCharaStatus();
			indata.card = deckPanel.CardSlots[i].Card;
			DeckCharacterStatus dcs = obj.GetComponent<DeckCharacterStatus>();
			dcs.BaseDeckCharaStatus = indata;
			DeckCharacterStatusLists.Add(dcs);
			UIEventTrigger evt = obj.AddComponent<UIEventTrigger>();
			// Reads dcs.BaseDeckCharaStatus at click time, so after UpdateStatusPanel rebinds the
			// panel a click opens the new card.
			EventDelegate.Add(evt.onClick, () =>
			{
				ClothButtonClick(dcs.BaseDeckCharaStatus.card);
			});
			// UpdateStatusPanel overwrites this for whichever panel is current after a switch.
			deckPanel.CardSlots[i].Clicked = () =>
			{
				ClothButtonClick(dcs.BaseDeckCharaStatus.card);
			};
		}
		if (deckCore != null)
		{
			// DeckCore runs moveSettingFinish after each panel switch. The false argument keeps
			// the handler registered, so it runs on every switch.
			EventDelegate.Add(deckCore.moveSettingFinish, () =>
			{
				UpdateStatusPanel();
			}, false);
		}
		if (lastSettingDec != null)
		{
			// SetCurrentPanel steps forward with NextPanel until the id matches, and each step
			// also fires moveSettingFinish and so UpdateStatusPanel.
			deckCore.SetCurrentPanel(lastSettingDec.deck_id);
		}
		DeckPanel currentDeckPanel = deckCore.CurrentDeckPanel.GetComponent<DeckPanel>();
		currentDeckPanel.ExchangeCardSlots();

		DeckTitleLabel.text = Localization.Get("Chara_Room_Dec_Panel_Title");
		ButtonLabel.text = Localization.Get("Common_cancel");
		TopUpInfoLabel.text = Localization.Get("Chara_Room_Dec_Top_Up_Info");
		TopInfoLabel.text = Localization.Get("Chara_Room_Dec_Top_Info");
		CenterInfoLabel.text = Localization.Get("Chara_Room_Dec_Center_Info");
		OkButtonLabel.text = Localization.Get("Chara_Room_Dec_Ok");
		if (TutorialDetail.IsFirstTutorial(TutorialDetail.PageIndex.Deck))
		{
			TutorialDetail.CreateDialog(TutorialDetail.PageIndex.Deck, true, false, false);
		}
		// Clears the buffers that ClothButtonClick fills before it opens the team-set dialog.
		SimpleSingleton<MyPageController>.GetInstance.DeckSettingTeamSetBuff.Clear();
		SimpleSingleton<MyPageController>.GetInstance.DeckSettingDeckPanelBuff.Clear();
	}

	/// <summary>
	/// Rebinds by index, so the current panel needs at least as many slots as there are status
	/// panels (five). indata is new on each loop pass, so each slot's Clicked captures its own
	/// card.
	/// </summary>
	private void UpdateStatusPanel()
	{
		DeckPanel currentDeckPanel = deckCore.CurrentDeckPanel.GetComponent<DeckPanel>();
		for (int i = 0; i < DeckCharacterStatusLists.Count; i++)
		{
			BaseDeckCharaStatus indata = new BaseDeckCharaStatus();
			indata.card = currentDeckPanel.CardSlots[i].Card;
			DeckCharacterStatusLists[i].BaseDeckCharaStatus = indata;
			currentDeckPanel.CardSlots[i].Clicked = () =>
			{
				ClothButtonClick(indata.card);
			};
		}
	}

	public void ClothButtonClick(BaseCard selectCharaNowSettingCard)
	{
		TELDAZASoundMaster.OK();
		if (SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj != null)
		{
			// The handler fires once, after the common menu's tween finishes playing back. It then
			// copies the five slots' cards into DeckSettingDeckPanelBuff, destroys the menu and
			// puts the team-set dialog in its place. When CommonMenuObj is null, only the sound
			// plays.
			EventDelegate.Add(SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj.GetComponentInChildren<TweenPosition>().onFinished, () =>
			{
				//リセットの備え
				DeckPanel deckPanel = deckCore.CurrentDeckPanel.GetComponent<DeckPanel>();
				for (int i = 0; i < 5; i++)
				{
					SimpleSingleton<MyPageController>.GetInstance.DeckSettingDeckPanelBuff.Add(deckPanel.CardSlots[i].Card);
				}

				DestroyObject(SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj);
				GameObject obj = GameObject.Instantiate(SimpleSingleton<MyPageController>.GetInstance.TeamSetPrefab) as GameObject;
				TeamEditController cont = obj.GetComponent<TeamEditController>();
				cont.selectDeck = deckPanel.BaseDeck;
				cont.initSelectType = selectCharaNowSettingCard != null ? (int)selectCharaNowSettingCard.getCardType() : (int)CardType.Naru;//選択されたカードがなければナルコを選ぶ
				// Remembering the deck lets Start reopen it when this screen is built again.
				lastSettingDec = cont.selectDeck;
				PrefabController.SetParent(obj, SimpleSingleton<MyPageController>.GetInstance.DialogParent);
				SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj = obj;
				SimpleSingleton<MyPageController>.GetInstance.nowButtonState = MyPageController.ButtonState.TeamSet;
			}, true);
			SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj.GetComponentInChildren<TweenPosition>().PlayReverse();
		}
	}

	public void CancelButtonClick()
	{
		SimpleSingleton<MyPageController>.GetInstance.ButtonClick(MyPageController.ButtonState.Chara, null);
		TELDAZASoundMaster.Cancel();
	}

	/// <summary>
	/// Buys count deck slots, then reloads items and decks in order so TELDAZAUser.Decks includes the
	/// new slot before the screen is rebuilt.
	/// </summary>
	public IEnumerator DeckBuyRoutine(int count)
	{
		// Each step waits for the one before it, so the item reload sees the purchase and the deck
		// reload sees the new slot.
		yield return StartCoroutine(BaseUserItemShop.BuyRoutine(BaseUserItemShop.item_deck_id, count));

		yield return StartCoroutine(BaseUserItemShop.GetUserItemsRoutine());
		yield return StartCoroutine(TELDAZAUser.GetAllUserDeckRoutine());
		// Hides the communicating panel that the purchase dialog's Confirmed shows.
		CommunicatingPanel.SetPanelActive(false);

		SimpleSingleton<MyPageController>.GetInstance.ButtonClick(MyPageController.ButtonState.Chara, null);
	}

	public IEnumerator DeckSettingRoutine()
	{
		CommunicatingPanel.SetPanelActive(true);
		DeckPanel deckPanel = deckCore.CurrentDeckPanel.GetComponent<DeckPanel>();
		// -1 marks an empty slot, the same value BaseDeck uses.
		int[] arr = { -1, -1, -1, -1, -1 };

		// Sorting by x puts the slots left to right, so index 2 is the middle slot and is sent
		// first as the leader, while 0, 1, 3 and 4 follow as in BaseDeck.getBaseCard. arr has five
		// entries, so the panel may hold at most five slots.
		deckPanel.CardSlots.Sort((x, y) => (x.transform.localPosition.x < y.transform.localPosition.x) ? -1 : 1);
		for (int i = 0; i < deckPanel.CardSlots.Count; i++)
		{
			if (deckPanel.CardSlots[i] != null && deckPanel.CardSlots[i].Card != null)
			{
				arr[i] = deckPanel.CardSlots[i].Card.card_uniq_id;
			}
		}
		yield return StartCoroutine(TELDAZAUser.SetDeckRoutine(deckPanel.BaseDeck.deck_id, arr[2], arr[0], arr[1], arr[3], arr[4]));

		CommunicatingPanel.SetPanelActive(false);

		SimpleSingleton<MyPageController>.GetInstance.ButtonClick(MyPageController.ButtonState.Chara, null);
	}

	public void OkButtonClick()
	{
		TELDAZASoundMaster.OK();
		StartCoroutine(DeckSettingRoutine());
	}

	public void BuyDeckExpansionButtonClick()
	{
		TELDAZASoundMaster.OK();
		int naruko_cost = 0;
		// The cost is the deck item's "money" entry, and stays 0 when that entry is absent.
		Dictionary<string, string> item = TELDAZAUser.ItemShops[BaseUserItemShop.item_deck_id];
		if (item.ContainsKey("money"))
		{
			naruko_cost = int.Parse(item["money"].ToString());
		}
		int deckMaxCount = int.Parse(TELDAZAUser.GetSettingValue("Deck_Max_Count"));
		// A purchase is offered only while the deck count is below the setting. The message shows
		// the cost and the slots still available, e.g. a max of 5 with 3 decks shows 2.
		if (deckMaxCount > TELDAZAUser.Decks.Count)
		{
			HYConfirmDialog dialog = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel);
			dialog.Title = Localization.Get("Item_Shop_Buy_Deck_Title");
			dialog.Content = string.Format(Localization.Get("Item_Shop_Buy_Deck"), naruko_cost, deckMaxCount - TELDAZAUser.Decks.Count);
			dialog.Confirmed = () =>
			{
				CommunicatingPanel.SetPanelActive(true);
				// Confirmed runs only when CheckMoney returns true.
				if (TELDAZAUser.CheckMoney(naruko_cost, UICamera.mainCamera.gameObject))
				{
					Confirmed(naruko_cost);
				}
			};
		}
		else
		{
			HYConfirmDialog dialog = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OK);
			dialog.Title = Localization.Get("Item_Shop_Buy_Deck_Title");
			dialog.Content = Localization.Get("Item_Shop_Buy_Deck_Max");
		}
	}

	/// <summary>
	/// Shows a second, OK-only dialog. The purchase starts only when this one is confirmed, and it
	/// always buys one slot.
	/// </summary>
	private void Confirmed(int naruko_cost)
	{
		HYConfirmDialog dialog = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OK);
		dialog.Title = Localization.Get("Common_Dialog_Title");
		dialog.Content = Localization.Get("Item_Shop_Buy_Deck_Confirm");
		dialog.Confirmed = () =>
		{
			StartCoroutine(DeckBuyRoutine(1));
		};
	}

	void Update()
	{

	}

	private void HowToButtonClicked()
	{
		TutorialDetail.CreateDialog(TutorialDetail.PageIndex.Deck, true, false, false);
		TELDAZASoundMaster.OK();
	}
}
