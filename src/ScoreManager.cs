/*
 * Turns board selections into score, combo and statistics as a singleton. Awake resets
 * PlayInformation, subscribes to the board's selection events and derives a per-colour score rate
 * from the deck. When a selection is validated, ProcessScore raises the combo, fever points and
 * scene points and records statistics. OnValidation then computes the chain score using that new
 * combo. Outside skill, firework and dead-lock phases, Update counts down the combo window, clears
 * the combo when it expires, and refreshes the play statistics and bonus label each frame.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class ScoreManager : SimpleSingleton<ScoreManager> {

    public float ComboMaxDelay=5f;

	public GameObject CurrentIndexUIPrefab;
	private GameObject CurrentIndexUI; 
	
	//props
    public int CurrentCombo {
        get
        {
            return currentCombo;
        }
    }

    public int currentScore {
        get;
        private set;
    }

    public int currentScenePoint {
        get;
        private set;
    }

    public int MaxScenePoint=5;

	public static int NowHanabicombo = 0; //爆発チェイン用
    
    //variables
    private float comboTimer;
    private int currentCombo;

    //methods
	
	// ステータスの値は攻撃力+装備ボーナスのみ(★+Lv.は加味なし)
	static int[] BaseScoreRate = { 100, 100, 100, 100, 100, 100 };
	
	public static int FeverScoreRate = 2;
	public static int getCurrentScoreRate( Board.ItemElements elem ) {
		// During fever every colour scores FeverScoreRate times its base, so 100 becomes 200.
		if(SimpleSingleton<FeverController>.GetInstance.IsInFever) {
			return BaseScoreRate[ (int)elem ] * FeverScoreRate;
		}
		else {
			return BaseScoreRate[ (int)elem ];
		}
		
	}

    void Awake()
    {
		PlayInformation.Clear();
		
        SimpleSingleton<Board>.GetInstance.OnSelectionAdded += onItemAdded;
        SimpleSingleton<Board>.GetInstance.OnSelectionRemoved += onItemRemoved;
        SimpleSingleton<Board>.GetInstance.OnSelectionCleared += DestroyIndexUI;
        SimpleSingleton<Board>.GetInstance.OnSelectionValidation += OnValidation;
		
		BaseScoreRate = new int[] { 100, 100, 100, 100, 100, 100 };
		// ゲーム開始時にステータスを取得して設定
		if( TELDAZAUser.GameDeck != null ) {
			// For each of five deck slots, the colour at card type +1 gets (CharaParam + bonus) ×
			// rate, truncated. For example, 120 + 30 with rate 1.5 gives 225. Colours without a
			// card keep 100.
			for( int i=0; i<5; i++ ) {
				BaseCard card = TELDAZAUser.GameDeck.getBaseCard( i );
				if( card != null ) {
					int level = TELDAZAUser.getBaseChara( card.getCardType() ).CharaParam +
								card.GetHanayakasaBonus();
					BaseScoreRate[ (int)card.getCardType()+1 ] = (int)(level * card.GetHanayakasaRate());
				}
			}
		}
			
			UpdateBonusText();
			
			SimpleSingleton<UIManager>.GetInstance.OmakeLeLabel.gameObject.SetActive(false);
    }

	void SpawnIndexUI() {
		if( CurrentIndexUI != null ) {
			DestroyIndexUI();
		}
		// Replaces any index label on screen with a new one showing the current selection length.
		CurrentIndexUI = Instantiate(CurrentIndexUIPrefab) as GameObject;
		CurrentIndexUI.transform.parent = SimpleSingleton<UIManager>.GetInstance.TMPObjRoot;
		CurrentIndexUI.transform.localScale = Vector3.one;
		CurrentIndexUI.transform.localPosition = Input.mousePosition;

		CurrentIndexUI.GetComponent<CurrentSelectedIndexUI>().SetCurrentIndex( SimpleSingleton<Board>.GetInstance.SelectedZones.Count );
		CurrentIndexUI.GetComponent<TweenPosition>().from = SimpleSingleton<PuzzleUIManager>.GetInstance.getMousePosInNGUISpace();

		// The label rises at least 150 units. If the last hex lies below the previous one, it
		// rises by that drop plus 75: previous y 200 and last y 100 give 175, while moving upward
		// gives 150.
		float offY = 150f;
		if( SimpleSingleton<Board>.GetInstance.SelectedZones.Count >= 2 ) {
			// 0以下なら補正をしないように
			float off = SimpleSingleton<Board>.GetInstance.SelectedZones[ SimpleSingleton<Board>.GetInstance.SelectedZones.Count-2 ].transform.localPosition.y -
				SimpleSingleton<Board>.GetInstance.SelectedZones[ SimpleSingleton<Board>.GetInstance.SelectedZones.Count-1 ].transform.localPosition.y;
			offY = ( off > 0f ? off : 0f ) + 75;
			offY = Mathf.Max( offY, 150 );
		}
		CurrentIndexUI.GetComponent<TweenPosition>().to = 
			SimpleSingleton<PuzzleUIManager>.GetInstance.getMousePosInNGUISpace() + Vector3.up*offY;
	}

	void DestroyIndexUI() {
		if( CurrentIndexUI != null ) {
			Destroy(CurrentIndexUI.gameObject);
		}
	}

    void onItemAdded()
    {
		// The index label appears only for chains that start on a Normal piece.
		if( SimpleSingleton<Board>.GetInstance.SelectedZones.Count > 0 ) {
			Hex hex = SimpleSingleton<Board>.GetInstance.getHexFromClickable( SimpleSingleton<Board>.GetInstance.SelectedZones[0] );
			if( hex != null && hex.Type == Board.ItemTypes.Normal ) {
				SpawnIndexUI();
			}
		}
    }

    void onItemRemoved()
    {
		// Any removal redraws the label with the shorter count.
		SpawnIndexUI();
    }

    public void ProcessScore( List<Hex> hexToProcess )
    {
        // An empty list changes nothing: no combo, fever point, scene point or statistic.
        if ( 0 < hexToProcess.Count ) {
			ForceAddCombo( hexToProcess );
            AddScenePoint( 1 );
			PlayInformation.Update( hexToProcess );
        }
    }
	
	public void SimulateValidation( List<Hex> hexToProcess ) {
		ProcessScore( hexToProcess );
	}

    void OnValidation()
    {
		var hexList = new List<Hex>();
		SimpleSingleton<Board>.GetInstance.SelectedZones.ForEach( x => 
			hexList.Add( SimpleSingleton<Board>.GetInstance.getHexFromClickable(x) ) );

        // Zones with no hex are dropped before counting, so the score uses only real pieces.
        hexList.RemoveAll(x => x==null);
        // Runs before the score formula, so CurrentCombo already includes this chain.
        ProcessScore(hexList);
		
		int itemScore = 0;
		if( 0 < hexList.Count ) {
			itemScore = getCurrentScoreRate(hexList[0].Element);
		}
		
		foreach( Hex hex in hexList ) {
			// Pieces in a validated selection carry no score of their own; the whole chain's score
			// is given below.
			hex.scoreToGive = 0;
		}
		
		if( itemScore > 0 ) {
			// score = rate × (n-2)^1.05 × (1 + (combo-1)×0.05) × skill magnification, with the
			// rate taken from the first hex's colour. For example, rate 100, five hexes, combo 3
			// and magnification 1 give 100 × 3.17 × 1.1, about 348. Two hexes give 0, yet still
			// spawn a text and add 0.
			int comboNum = System.Math.Max( 0, hexList.Count-2 );
			int score = (int)( itemScore * Math.Pow( comboNum, 1.05 ) * ( 1 + ( ScoreManager.GetInstance.CurrentCombo - 1 ) * 0.05 ) * SimpleSingleton<ScoreUpSkillTimeManager>.GetInstance.GetScoreMagnification( hexList[0].Element ) );
			SimpleSingleton<PuzzleUIManager>.GetInstance.BoardScoreUI.spawnScoreText( hexList[hexList.Count-1].transform, score, 0f, BoardScoreUI.ScoreFrom.Validation );
			AddScore( score );
		}
    }

	public void ForceAddCombo( List<Hex> hexToProcess ) {
		// Uses the last hex in the list to place the combo counter.
		Hex firstHex = hexToProcess[ hexToProcess.Count-1 ];
		SimpleSingleton<FeverController>.GetInstance.AddFeverPoint( 1 );
        currentCombo++;
		SimpleSingleton<UIManager>.GetInstance.ComboUI.SetComboCount( currentCombo, firstHex.transform.position );
		// Each chain refills the combo window, which is 10% longer with the combo-time item.
		comboTimer = ConsumeItem.ConsumeItemComboTimeUp(ComboMaxDelay);
	}
	
	// シーンポイント
	public void AddScenePoint( int scenePointToAdd ) {
		currentScenePoint += scenePointToAdd;
		SimpleSingleton<UIManager>.GetInstance.ScenePointUI.SetScenePoint( currentScenePoint, MaxScenePoint );
		
		// The UI is shown the value before wrapping. With MaxScenePoint 5, the sixth point
		// displays 6 and then the count restarts at 0.
		if( currentScenePoint > MaxScenePoint ) {
			currentScenePoint = 0;
		}
		
	}
	
	// 得点
    public void AddScore(int scoreToAdd)
    {
        currentScore += scoreToAdd;
        SimpleSingleton<UIManager>.GetInstance.ScoreUI.SetScore(currentScore);
    }
	
	// おまけ文言
	void UpdateBonusText() {
		if( TELDAZAUser.SelectQuest != null ) {
			BaseQuest quest = TELDAZAUser.SelectQuest;
			if( quest.bonus_target_1 != BaseQuest.QuestTargetType.None ) {
				SimpleSingleton<UIManager>.GetInstance.OmakeLabel.text = quest.GetBonusTargetInfomationAll();
				// Progress is capped at the target, so 42 against a target of 30 shows 30/30. The
				// +1 maps the card type to its colour index for GetScore.
				int count = Math.Min(
					TELDAZAUser.SelectQuest.bonus_target_1_count,
					PlayInformation.GetScore( TELDAZAUser.SelectQuest.bonus_target_1,
						(Board.ItemElements)(TELDAZAUser.SelectQuest.bonus_target_1_type + 1) ) );
				SimpleSingleton<UIManager>.GetInstance.OmakeLabel.text += string.Format( "{0}/{1}", 
					count, TELDAZAUser.SelectQuest.bonus_target_1_count );
			}
			else {
				SimpleSingleton<UIManager>.GetInstance.OmakeLabel.text = string.Empty;
			}
		}
	}
	
	void Update() {
		if( SimpleSingleton<PhaseManager>.GetInstance.IsPhaseSkill() ||
			SimpleSingleton<PhaseManager>.GetInstance.IsPhaseHanabi() ||
			SimpleSingleton<PhaseManager>.GetInstance.IsPhaseDeadLock() ){
			return;
		}
        if (0 < comboTimer)
        {
            comboTimer -= Time.deltaTime;
			// Shows the remaining fraction of the full window, computed with the same item scaling
			// used to set it.
			SimpleSingleton<UIManager>.GetInstance.ComboUI.SetComboTimer( comboTimer / ConsumeItem.ConsumeItemComboTimeUp(ComboMaxDelay) );
			
            if (comboTimer <= 0)
            {
                // The combo is lost when the window expires without a new chain.
                currentCombo = 0;
                SimpleSingleton<UIManager>.GetInstance.ComboUI.SetComboCount(0);
            }
        }
		// 逐次描画しないといけない要素は このタイミングで行う
		PlayInformation.Update();
		UpdateBonusText();
    }
}
