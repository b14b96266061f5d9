/*
 * Shows a deck of up to five cards as UserCard slots under a UIGrid. Setting BaseDeck builds five
 * slots from the prefab on first use, then fills slots 0 to 4 from DeckCard1, DeckCard2,
 * LeaderCard, DeckCard3 and DeckCard4, which puts the leader in the middle slot. ExchangeCardSlots
 * and SetSwipeMode index slots 0 to 4, so the slots must already exist, either from the BaseDeck
 * setter or from initState.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DeckPanel : MonoBehaviour {
	public enum BackType{ 
		BackTypeNone,
		BackSmallPanel,
	}


	private BaseDeck baseDeck;
	public BaseDeck BaseDeck{
		get{ return baseDeck;}
		set{
			// Slots are built only while the list is empty, so setting a later deck reuses the
			// same five objects.
			if( CardSlots.Count == 0){
				for( int i = 0; i < 5 ; i ++){
					GameObject card = Instantiate( userCardPrefab) as GameObject;
					card.transform.parent = CardSlotsParentGrid.transform;
					card.transform.localScale = new Vector3( 0.85f, 0.85f, 1.0f);
					CardSlots.Add( card.GetComponent<UserCard>());
				}
			}
			baseDeck = value;
			// A null deck card is skipped, and that slot keeps whatever card it showed before.
			if( baseDeck.DeckCard1 != null)
			{
				CardSlots[0].Card = baseDeck.DeckCard1;
			}
			if( baseDeck.DeckCard2 != null)
			{
				CardSlots[1].Card = baseDeck.DeckCard2;
			}
			if( baseDeck.LeaderCard != null) 
			{
				CardSlots[2].Card = baseDeck.LeaderCard;
				CardSlots[2].CenterIcon.gameObject.SetActive(true);
			}
			if( baseDeck.DeckCard3 != null) 
			{
				CardSlots[3].Card = baseDeck.DeckCard3;
			}
			if( baseDeck.DeckCard4 != null) 
			{
				CardSlots[4].Card = baseDeck.DeckCard4;
			}
		}
	}
	public UIGrid CardSlotsParentGrid;

	public GameObject userCardPrefab;

	public List<UserCard> CardSlots;

	public UISprite BackTypeA;


	/// <summary>
	/// 一旦設置されているスロットを隣撮めする
	/// </summary>
	public void ExchangeCardSlots()
	{
		// Counts the slots placed so far; the nth match goes to x = (n-1) * 100, so the first is
		// at 0 and the second at 100.
		int parentGridX = 0; //格納するパレントの座標


		//チーム設定バッファのカードタイプでループ
		foreach(var cardTypeIndx in SimpleSingleton<MyPageController>.GetInstance.DeckSettingTeamSetBuff)
		{
			CardType type = cardTypeIndx.getCardType();

			// Reads Card on every one of the five slots, so each slot needs a card set.
			for (int i = 0; i < 5; i++)
			{
				//カードタイプが一致するかチェック
				if (type == CardSlots[i].Card.getCardType())
				{
					CardSlots[i].transform.parent = CardSlotsParentGrid.transform;
					CardSlots[i].transform.localPosition = new Vector3(parentGridX * 100, 0, 0);

					//格納パレントの座標格納用ｸﾞﾘｯﾄラベル
					parentGridX++;
				}
			}
		}

		//何か格納されていたとき
		if (parentGridX > 0)
		{
			//X座標でソート
			CardSlots.Sort((x, y) => x.transform.localPosition.x < y.transform.localPosition.x ? -1 : 1);

			//ﾘﾎﾟｼﾞｼｮﾝ
			CardSlotsParentGrid.repositionNow = true;
		}
	}



	public void initState()
	{
		if( CardSlots.Count == 0){
			for( int i = 0; i < 5 ; i ++){
				GameObject card = Instantiate( userCardPrefab) as GameObject;
				card.transform.parent = CardSlotsParentGrid.transform;
				CardSlots.Add( card.GetComponent<UserCard>());
			}
		}
	}

	public void SetBackType(BackType inBack)
	{
		if( inBack == BackType.BackTypeNone)
		{
			// The Unity object check is false when the sprite is unassigned or destroyed.
			if (BackTypeA)
			{
				BackTypeA.gameObject.SetActive( false);
			}

		}

	}

	/// <summary>
	/// スワイプできるかどうか(ドラッグ＆ドロップの判定をつける
	/// </summary>
	public void SetSwipeMode()
	{
		for (int i = 0; i < 5; i++ )
		{
			UserCard card = CardSlots[i];
			DeckPanelDragDropItem dragDropItem = card.gameObject.AddComponent<DeckPanelDragDropItem>();
		}
	}


}
