/*
 * Applies consumable shop items to a play. Each private flag asks TELDAZAUser.UserItemShop whether
 * an item of one ItemType is active, and each public ConsumeItem method acts on other singletons
 * only when its flag holds. Depending on the item, it fills the deck's skill gauges, adds one full
 * fever gauge of points, lengthens the combo window, places two firework pieces, or recolours the
 * starting board by column. The fever item works once per play through a static flag, so
 * InitConsumeItemSetting must run at each play start before ConsumeItemStartFeverMode.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConsumeItem {
	/// <summary>
	/// Set once the fever item has fired, so IsStartFeverMode turns false and a second call in the
	/// same play adds nothing.
	/// </summary>
	private static bool IsFStartFeverModePlay = false;
	public ConsumeItem() {}

	private static bool IsFullSkillGauge {
		get {
			// Every item property reads false while no shop data is loaded, so every consume
			// method then does nothing.
			if ( TELDAZAUser.UserItemShop == null ) return false;
			return TELDAZAUser.UserItemShop.IsGameItem( BaseUserItemShop.ItemType.Skill );
		}
	}

	private static bool IsStartFeverMode {
		get {
			if ( TELDAZAUser.UserItemShop == null ) return false;
			return TELDAZAUser.UserItemShop.IsGameItem( BaseUserItemShop.ItemType.Fever ) && !IsFStartFeverModePlay;
		}
	}

	private static bool IsComboTimeUp {
		get {
			if ( TELDAZAUser.UserItemShop == null ) return false;
			return TELDAZAUser.UserItemShop.IsGameItem( BaseUserItemShop.ItemType.Time );
		}
	}

	private static bool IsHanabiTwins {
		get {
			if ( TELDAZAUser.UserItemShop == null ) return false;
			return TELDAZAUser.UserItemShop.IsGameItem( BaseUserItemShop.ItemType.Hanabi );
		}
	}

	private static bool IsInitialTidying {
		get {
			if ( TELDAZAUser.UserItemShop == null ) return false;
			return TELDAZAUser.UserItemShop.IsGameItem( BaseUserItemShop.ItemType.Tidying );
		}
	}

	// 初期化
	public static void InitConsumeItemSetting() {
		IsFStartFeverModePlay = false;
	}

	// スキルを満タン
	public static void ConsumeItemFullSkillGauge() {
		// Each deck slot that holds a card fills the gauge of its colour. The +1 shifts the card
		// type onto Board.ItemElements, the same offset PlayInformation.IsBonusClear and
		// ScoreManager.Awake use.
		if ( IsFullSkillGauge && TELDAZAUser.GameDeck != null ) {
			if ( TELDAZAUser.GameDeck.LeaderCard != null ) {
				SimpleSingleton<CharacterSkillManager>.GetInstance.CountPieceFull( (Board.ItemElements)(TELDAZAUser.GameDeck.LeaderCard.getCardType() + 1) );
			}
			if ( TELDAZAUser.GameDeck.DeckCard1 != null ) {
				SimpleSingleton<CharacterSkillManager>.GetInstance.CountPieceFull( (Board.ItemElements)(TELDAZAUser.GameDeck.DeckCard1.getCardType() + 1) );
			}
			if ( TELDAZAUser.GameDeck.DeckCard2 != null ) {
				SimpleSingleton<CharacterSkillManager>.GetInstance.CountPieceFull( (Board.ItemElements)(TELDAZAUser.GameDeck.DeckCard2.getCardType() + 1) );
			}
			if ( TELDAZAUser.GameDeck.DeckCard3 != null ) {
				SimpleSingleton<CharacterSkillManager>.GetInstance.CountPieceFull( (Board.ItemElements)(TELDAZAUser.GameDeck.DeckCard3.getCardType() + 1) );
			}
			if ( TELDAZAUser.GameDeck.DeckCard4 != null ) {
				SimpleSingleton<CharacterSkillManager>.GetInstance.CountPieceFull( (Board.ItemElements)(TELDAZAUser.GameDeck.DeckCard4.getCardType() + 1) );
			}
		}
	}

	// スキルスタートフィーバー
	public static void ConsumeItemStartFeverMode() {
		if ( IsStartFeverMode ) {
			IsFStartFeverModePlay = true;
			// Adds exactly PointForFever. Outside fever this fills the gauge and starts fever;
			// inside fever AddFeverPointSkill turns it into one full FeverTime of extra seconds.
			SimpleSingleton<FeverController>.GetInstance.AddFeverPointSkill( SimpleSingleton<FeverController>.GetInstance.PointForFever );
		}
	}

	public static float ConsumeItemComboTimeUp( float time ) {
		if ( IsComboTimeUp ) {
			// Widens the combo window by 10%, so a 5 second ComboMaxDelay becomes 5.5.
			// ScoreManager calls this both to set the timer and to scale its display, which keeps
			// the two in step.
			time *= 1.1f;
		}
		return time;
	}

	// ２つの打ち上げ花火
	public static void ConsumeItemHanabiTwins() {
		if ( IsHanabiTwins ) {
			int prevNum = -1;
			for ( int i=0; i < 2; i++ ) {
				int num;
				// 最初は必ず盤面のどこかに出現
				if ( i == 0 ) {
					num = Random.Range( 0, SimpleSingleton<Board>.GetInstance.Column * SimpleSingleton<Board>.GetInstance.Line );
				}
				else {
					// Redraws until the second cell differs from the first, so the two fireworks
					// never land on the same cell.
					do{
						num = Random.Range( 0, SimpleSingleton<Board>.GetInstance.Column * SimpleSingleton<Board>.GetInstance.Line );
					} while( prevNum == num );
				}
				int col = num / SimpleSingleton<Board>.GetInstance.Line;
				int line = num % SimpleSingleton<Board>.GetInstance.Line;
			    Board.HexInfo firstHanabi = new Board.HexInfo();
			    firstHanabi.type = Board.ItemTypes.Hanabi;
			    // Integer Random.Range excludes its upper bound, so each enum value drawn lies in
			    // 1 to Length-1 and value 0 is never picked.
			    firstHanabi.element = (Board.ItemElements)Random.Range(1, System.Enum.GetValues(typeof(Board.ItemElements)).Length);
			    firstHanabi.fromType = (Hex.FromType)Random.Range(1, System.Enum.GetValues(typeof(Hex.FromType)).Length);
			    firstHanabi.hanabiType = (Hanabi.ItemHanabi)Random.Range(1, System.Enum.GetValues(typeof(Hanabi.ItemHanabi)).Length);
				// Overwrites whatever InitialInfo already held at that cell.
				SimpleSingleton<Board>.GetInstance.InitialInfo[col][line] = firstHanabi;
				prevNum = num;
			}
		}
	}

	// 色を限定して配置
	static Board.ItemElements GetRandomElement(Board.ItemElements element ) {
		Board.ItemElements retElem = Board.ItemElements.None;
		do {
			// Loops until the draw differs from element, using the same 1 to Length-1 range as the
			// firework colours.
			retElem = (Board.ItemElements)Random.Range(1, System.Enum.GetValues(typeof(Board.ItemElements)).Length);
		}while( retElem == element );

		return retElem;
	}

	// なかよし配置
	public static void ConsumeItemInitialTidying() {
		if ( !IsInitialTidying ) return;

		List<Board.ItemElements> identifyElementsTable = new List<Board.ItemElements>(){ 
				Board.ItemElements.Hana, 
				Board.ItemElements.Machi, 
				Board.ItemElements.Naru, 
				Board.ItemElements.Tami,
				Board.ItemElements.Yaya };

		// Five random swaps of two positions mix the colour order; a swap that picks the same
		// index twice changes nothing.
		for( int i = 0; i < identifyElementsTable.Count; i++ ) {
			int rnd1 = Random.Range( 0, identifyElementsTable.Count );
			int rnd2 = Random.Range( 0, identifyElementsTable.Count );

			Board.ItemElements tmp = identifyElementsTable[rnd1];
			identifyElementsTable[rnd1] = identifyElementsTable[rnd2];
			identifyElementsTable[rnd2] = tmp;
		}

		// Picks edge colours that differ from their neighbours, then grows the table to seven
		// entries: indexes 0 and 6 for the outer columns, 1 to 5 for the shuffled colours. For
		// example, a shuffled Machi, Hana, Tami, Yaya, Naru gets a first colour other than Machi
		// and a last other than Naru.
		Board.ItemElements firstElem = GetRandomElement( identifyElementsTable[0] );
		Board.ItemElements lastElem = GetRandomElement( identifyElementsTable[identifyElementsTable.Count-1] );
		identifyElementsTable.Insert( 0, firstElem );
		identifyElementsTable.Add( lastElem );

		for( int col = 0; col < SimpleSingleton<Board>.GetInstance.Column; col++ ) {
			for( int line = 0; line < SimpleSingleton<Board>.GetInstance.Line; line++ ) {
				// Only Normal pieces take their column's colour, so items such as fireworks keep
				// theirs.
				if( SimpleSingleton<Board>.GetInstance.InitialInfo[col][line].type == Board.ItemTypes.Normal ) {
					SimpleSingleton<Board>.GetInstance.InitialInfo[col][line].element = identifyElementsTable[col];
				}
			}
		}
	}
}
