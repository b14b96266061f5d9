/*
 * Picks cards by character tab to swap one card per card type in the selected deck. StartSetting
 * builds one animated tab per windowTab entry. Choosing a tab marks the card remembered for that
 * type and shows the hanayaka rates of the equipped and picked cards. CardClick toggles a pick,
 * stored in selectUniqueIdList by card type. Confirm sends the deck with picks replacing same-type
 * cards; ButtonClick then copies the panel buffer into the team-set buffer and, after the menu's
 * close tween, swaps the menu for a fresh TeamEdit prefab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeamEditController : ClothesListBox {
	public enum SortType {
		NONE,
		POWER_ASC,
		POWER_DESC,
		RARITY_ASC,
		RARITY_DESC,
		LV_ASC,
		LV_DESC,
	}

	public GameObject TabParent;

	public UILabel hanayakaNowLabel;
	public GameObject hanayakaArrow;
	public UILabel hanayakaSelectLabel;

	public UILabel TopULabel;
	public UILabel TopDLabel;

	/// <summary>
	/// Holds one unique id per card type, with -1 meaning no pick; the card type cast to int is the
	/// index, so it must fall in 0 to 4.
	/// </summary>
	private int[] selectUniqueIdList = { -1, -1, -1, -1, -1 };

	protected override void StartSetting()
	{
		TopULabel.text = Localization.Get("Chara_Room_Dec_Center_Info");
		TopDLabel.text = Localization.Get("Chara_Room_Dec_Top_Up_Info");
		windowTitleLabel.text = Localization.Get("Clothes_List_Select_Title");
		for (int i = 0; i < windowTab.Length; i++)
		{
			GameObject obj = Instantiate(tabPrefab) as GameObject;
			PrefabController.SetParent(obj, TabParent);
			// Tabs sit 120 units apart on x, so tab 2 is shifted by 240, and y is set to 0.
			obj.transform.localPosition = new Vector3(obj.transform.localPosition.x + (120f) * i , 0f);
			obj.AddComponent("TweenPosition");
			TweenPosition tw = obj.GetComponent<TweenPosition>();
			tw.from = obj.transform.localPosition;
			tw.duration = 0.1f;
			
			// Because y was just set to 0, the non-active y is 0 and the active y set after the
			// loop is 15.
			tabNonActivePosY = obj.transform.localPosition.y;
			tw.to = new Vector3(obj.transform.localPosition.x, tabNonActivePosY);

			// The label key gets a number starting at 1, so tab 0 reads key
			// "Common_CharaShortName1".
			string strtemp = "Common_CharaShortName";
			strtemp += (i+1).ToString();
			obj.GetComponentInChildren<UILabel>().text = Localization.Get(strtemp);
			windowTab[i] = obj;
			CharaTab charaTab = obj.GetComponent<CharaTab>();
			charaTab.charaNo = i;
			charaTab.clickCharaTabAction = CharaTabClick;
		}

		tabActivePosY = tabNonActivePosY + 15f;

	}

	public int initSelectType
	{
		set
		{
			// Builds the tabs before selecting one, so this setter is what initializes the view.
			StartSetting();
			CharaTabClick(value);
		}
	}

    public override void CharaTabClick(int charaNo)
	{
		base.CharaTabClick(charaNo);

		hanayakaArrow.SetActive(false);
		hanayakaSelectLabel.gameObject.SetActive(false);
		foreach (var obj in cardObjectArray)
		{
			var card = obj.GetComponent<UserCard>();
			// A card shows as selected only when its unique id matches the pick remembered for
			// this tab's type.
			card.IsSelected = (card.Card.card_uniq_id == selectUniqueIdList[charaNo]);

			if (card.IsEquiped)
			{
				hanayakaNowLabel.text = card.Card.GetHanayakasaRate().ToString();
			}
			if (card.IsSelected)
			{
				hanayakaArrow.SetActive(true);
				hanayakaSelectLabel.gameObject.SetActive(true);
				hanayakaSelectLabel.text = card.Card.GetHanayakasaRate().ToString();
			}
		}
	}
	
	protected override void CardClick(UserCard card)
	{

		var cardT = (int)card.Card.getCardType();

		// Equipped cards cannot be picked and only play the cancel sound.
		if (!card.IsEquiped)
		{
			if (!card.IsSelected)
			{
				// Clears every listed card first, so only one card is shown selected at a time.
				foreach (var obj in cardObjectArray)
				{
					var sc = obj.GetComponent<UserCard>();
					sc.IsSelected = false;
				}
				TELDAZASoundMaster.OK();
				card.IsSelected = true;
				selectUniqueIdList[cardT] = card.Card.card_uniq_id;
				
				hanayakaArrow.SetActive(true);
				hanayakaSelectLabel.gameObject.SetActive(true);
				hanayakaSelectLabel.text = card.Card.GetHanayakasaRate().ToString();
			} else
			{
				TELDAZASoundMaster.Cancel();
				card.IsSelected = false;
				selectUniqueIdList[cardT] = -1;

				hanayakaArrow.SetActive(false);
				hanayakaSelectLabel.gameObject.SetActive(false);
			}
		} else
		{
			TELDAZASoundMaster.Cancel();
		}
	}

	private void CancelButtonClick()
	{
		TELDAZASoundMaster.Cancel();
		ButtonClick();
	}

	private IEnumerator SetDeckRoutine()
	{
		// 自分現在のデッキから
		// 引数のTypeのキャラだけ変えて
		// 他はそのままでPHP編成

		var deckSetIds = new int[] { -1, -1, -1, -1, -1 };
		// This order matches the deck slots: card1, card2, leader, card3, card4.
		BaseCard[] DecCardLst = new BaseCard[]{
			selectDeck.DeckCard1,
			selectDeck.DeckCard2,
			selectDeck.LeaderCard,
			selectDeck.DeckCard3,
			selectDeck.DeckCard4,
		};
		for (int i = 0; i < DecCardLst.Length; i++)
		{
			if (DecCardLst[i] != null)
			{
				// Uses the pick for the card's type if there is one, otherwise keeps its current
				// id; empty slots stay -1. Example: a type-2 leader with selectUniqueIdList[2] =
				// 57 sends 57.
				deckSetIds[i] = selectUniqueIdList[(int)DecCardLst[i].getCardType()];
				if (deckSetIds[i] < 0)
				{
					deckSetIds[i] = DecCardLst[i].card_uniq_id;
				}
			}
		}

		// The leader id goes first, and the view rebuild waits until the request coroutine ends.
		yield return StartCoroutine(
			TELDAZAUser.SetDeckRoutine(this.selectDeck.deck_id, deckSetIds[2], deckSetIds[0], deckSetIds[1], deckSetIds[3], deckSetIds[4]));

		ButtonClick();
	}

	private void ConfirmButtonClick()
	{
		TELDAZASoundMaster.OK();

		StartCoroutine(SetDeckRoutine());
	}

	private void ButtonClick()
	{
		// Appends to the team-set buffer without clearing it first.
		for( int i = 0; i < SimpleSingleton<MyPageController>.GetInstance.DeckSettingDeckPanelBuff.Count ; i ++)
		{
			SimpleSingleton<MyPageController>.GetInstance.DeckSettingTeamSetBuff.Add( 
				SimpleSingleton<MyPageController>.GetInstance.DeckSettingDeckPanelBuff[i] );
		}
		if (SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj != null)
		{
			// The one-shot handler runs after the reverse tween, destroys the old menu, creates
			// TeamEditPrefab under DialogParent and stores it as the new CommonMenuObj.
			EventDelegate.Add(SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj.GetComponentInChildren<TweenPosition>().onFinished, delegate()
			{
				Object.DestroyObject(SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj);
				GameObject TeamEditControllerPrefab = Instantiate(SimpleSingleton<MyPageController>.GetInstance.TeamEditPrefab) as GameObject;
				PrefabController.SetParent( TeamEditControllerPrefab, SimpleSingleton<MyPageController>.GetInstance.DialogParent);

				SimpleSingleton<MyPageController>.GetInstance.nowButtonState = MyPageController.ButtonState.TeamEdit;

				SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj = TeamEditControllerPrefab;
			}, true);
			SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj.GetComponentInChildren<TweenPosition>().PlayReverse();
		}
	}

	/// <summary>
	/// Does not call the base Start and shows the tutorial only when it has not been seen before.
	/// </summary>
	protected override void Start()
	{
		
		if( TutorialDetail.IsFirstTutorial( TutorialDetail.PageIndex.TeamEdit))
		{
			TutorialDetail.CreateDialog( TutorialDetail.PageIndex.TeamEdit , true , false , false) ;
		}
	}

	private void HowToButtonClicked()
	{
		TutorialDetail.CreateDialog( TutorialDetail.PageIndex.TeamEdit, true , false , false) ;
		TELDAZASoundMaster.OK();
	}
}
