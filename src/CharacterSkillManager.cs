/*
 * Keeps the five-slot character line-up and each slot's skill gauge. Start fills each slot's
 * element, gauge threshold, skill id and name from the user's game deck; when the deck is
 * incomplete it uses a fixed layout with random skills instead. Start then colours and zeroes the
 * gauge sprites. CountPiece and CountPieceFull add to a slot's gauge and stock one skill use when
 * it fills. PlaySkill maps an element to its slot's skill id, runs the matching skill routine and
 * records the use. Lookups go through MasterTypeArray, so slot index, CharacterPosition value and
 * element must stay aligned.
 */
using System;
using UnityEngine;

public class CharacterSkillManager : SimpleSingleton<CharacterSkillManager>
{
    /// <summary>
    /// キャラの位置
    /// </summary>
    public enum CharacterPosition
    {
        // 画面の左端と右端
        OverLeft = -1,

        /// <summary>
        /// Values 0 to 4 are the slot indexes into the five per-slot arrays. OverLeft and OverRight
        /// sit just outside that range, so the neighbour of an edge slot is still a valid value,
        /// and CharaPosToElement turns it into None.
        /// </summary>
        LeftLeft,               // 画面左の左端
        Left,                   // 左隣
        Center,                 // まんなか
        Right,                  // 右隣
        RightRight,             // 画面右の右端

        OverRight,
    };

    /// <summary>
    /// Start casts card.skillId straight to this enum, so the numeric values must keep their listed
    /// order. The fallback draws Random.Range(1, 32) over these 32 members, which gives any id from
    /// ColorDestroyS to DestroyAll but never None.
    /// </summary>
    public enum CharacterSkillId
    {
        None = 0,       // 0 mvp学区制度.csvの"スキル番号"に対応してます. ナルは10がなく、11は面同じ色小消し なので注意.
        ColorDestroyS,             // 1  隣接同じ色小消し
        ColorDestroyL,             // 2  隣接同じ色大消し
        ColorChange,               // 3  隣接同じ色変換
        ColorChangeLine,           // 4  線上変色        ※現在は未使用                                              
        RandomChangeS,             // 5  小ランダム変換
        RandomChangeL,             // 6  大ランダム変換
        CenterColorChangeS,        // 7  センタービースト変色 小
        CenterColorChangeL,        // 8  センタービースト変色 大
        CenterScoreUpS,            // 9  センタービースト攻撃 小
        CenterScoreUpL,            // 10 センタービースト攻撃 大
        CenterRecoveryS,           // 11 センタービースト回復 + 5個 (1体のみ回復)
        CenterRecoveryL,           // 12 センタービースト回復 + 15個(単ユニットのみ回復)
        SideColorChangeS,          // 13 隣接ビースト変色 小 ※現在は未使用                  
        SideColorChangeL,          // 14 隣接ビースト変色 大 ※現在は未使用    
        SideScoreUpS,              // 15 隣接ビースト攻撃 小 ※現在は未使用              
        SideScoreUpL,              // 16 隣接ビースト攻撃 大 ※現在は未使用      
        SideRecoveryS,             // 17 隣接ビースト回復 小       
        SideRecoveryL,             // 18 隣接ビースト回復 大       
        ColorChangeHanabi1,        // 19 花火が出る条件緩和        センタービースト3
        ColorChangeHanabi2,        // 20 花火が出る条件緩和        センタービースト5
        HanabiChange2,             // 21 隣接スプライト花火2       センタービースト4
        HanabiChange3,             // 22 隣接スプライト花火3       センタービースト5
        Shuffle,                   // 23 面シャッフル 　　　　　　　
        Tidying,                   // 24 面整理 　　　　　　
        FeverUpS,                  // 25 フィーバーで獲得できるPTが一定時間1.25倍
        FeverUpL,                  // 26 フィーバーで獲得できるPTが一定時間1.5倍
        ColorAll,                  // 27 面同じ色変換
        SkillFull,                 // 28 背後の自分以外のスキルカウントを1ブロック分増やす

        Hanabix2,                  // 29 ゲージが２倍たまる
        FeverTimex2,               // 30 フィーバーの継続時間２倍
        DestroyAll,                // 31 面消し
    }

    /// <summary>
    /// Stocked skill uses per slot. CountPiece and CountPieceFull raise it by one each time a gauge
    /// fills, and nothing in this class lowers it.
    /// </summary>
    public int[] PieceStockArray = new int[5];      // スキルピースを何個タップしたか
    UISprite[] SkillPieceGaugesSprite = new UISprite[5];
    UILabel[] SkillPieceGaugesLabel = new UILabel[5];
    /// <summary>
    /// Progress toward the next stock for each slot; after a fill only the overshoot is kept.
    /// </summary>
    int[] CountPieceArray = new int[5];                // スキルピースを何個タップしたか
    /// <summary>
    /// Fill threshold for each slot; Start replaces the default 30 with each card's card_piece when
    /// the deck is complete.
    /// </summary>
    int[] PieceCreatePointArray = new int[] { 30, 30, 30, 30, 30 };  // いくつたまったらスキルを使えるか(仮)
    string[] SkillNameArray = new string[]{ string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    CharacterSkillId[] SkillIdArray = new CharacterSkillId[5];
    /// <summary>
    /// Lookups search this array from slot 0, so if an element appeared twice, only its first slot
    /// would ever be used.
    /// </summary>
    private Board.ItemElements[] MasterTypeArray = new Board.ItemElements[5];   // ゲーム開始時に選択していたユニットごとの配置を保存しておく

    /// <summary>
    /// キャラスキルピースの、現在のフィールド上の数
    /// </summary>
    public int countSkillPiece
    {
        // Scans every board cell on each read and counts the pieces whose type is CharacterSkill;
        // every non-null cell must carry a Hex component.
        get
        {
            int count = 0;

            for (int i = 0; i < Board.GetInstance.HexBoard.Count; i++)
            {
                for (int j = 0; j < Board.GetInstance.HexBoard[i].Count; j++)
                {
                    if (Board.GetInstance.HexBoard[i][j] != null)
                    {
                        Hex hexComp = Board.GetInstance.HexBoard[i][j].GetComponent<Hex>();
                        if (hexComp.Type == Board.ItemTypes.CharacterSkill)
                            count++;
                    }
                }
            }

            return count;
        }
    }

    /// <summary>
    /// Steps one slot each way. The element in Center (2) yields the elements in Left (1) and Right
    /// (3), and an element in LeftLeft yields None on its left. An element not in the line-up maps
    /// to OverRight, so its left is the RightRight element and its right is None.
    /// </summary>
    public void GetSideChara(Board.ItemElements charaElem, out Board.ItemElements oLeft, out Board.ItemElements oRight)
    {
        CharacterPosition charaPos = ElementToCharaPos(charaElem);
        oLeft = CharaPosToElement(charaPos - 1);
        oRight = CharaPosToElement(charaPos + 1);
    }

    public Board.ItemElements CharaPosToElement(CharacterPosition position)
    {
        // Positions outside 0 to 4, including OverLeft and OverRight, map to None instead of
        // indexing past the array.
        if (position < CharacterPosition.LeftLeft)
            return Board.ItemElements.None;

        if (position > CharacterPosition.RightRight)
            return Board.ItemElements.None;

        return MasterTypeArray[(int)position];
    }

    public string ElementToSkillName(Board.ItemElements inElement)
    {
        // An element not in the line-up maps to OverRight (5), which the clamp turns into slot 4,
        // so such an element gets that slot's name.
        int index = Mathf.Clamp((int)ElementToCharaPos(inElement), 0, 4);
        return SkillNameArray[index];
    }

    public CharacterSkillId ElementToSkillId(Board.ItemElements inElement)
    {
        // Uses the same clamp as ElementToSkillName, so an unknown element reads the skill id of
        // slot 4.
        int index = Mathf.Clamp((int)ElementToCharaPos(inElement), 0, 4);
        return SkillIdArray[index];
    }

    public CharacterPosition ElementToCharaPos(Board.ItemElements inElement)
    {
        for (int i = 0; i < MasterTypeArray.Length; i++)
        {
            Board.ItemElements currentElement = MasterTypeArray[i];
            if (currentElement == inElement)
                return (CharacterPosition)i;
        }

        // Returned when no slot holds the element; callers either range-check this value or clamp
        // it to slot 4.
        return CharacterPosition.OverRight;
    }
    /// <summary>
    /// スキルゲージを満タン(100%)にしてスキル使用可能状態にする関数
    /// </summary>
    public void CountPieceFull(Board.ItemElements element)
    {
        for (int i = 0; i < MasterTypeArray.Length; i++)
        {
            //ナルの青のゲージを100%にしてスキル使用可能状態にするにはナル以外が少なくともタップしないと反応しないので
            if (element == MasterTypeArray[i])
            {
                SoundMaster.PlaySound("SE/SE09");
                // フルゲージ画像叩く前にCountに余りがあると100%を超えた状態になってしまうので一度ゼロにしてから画像を叩く。
                CountPieceArray[i] = 0;
                // The stock rises even if the gauge was empty, and any leftover count is
                // discarded. The label then reads the full threshold, for example "あと 30" with the
                // default.
                PieceStockArray[i]++;

                // MVPのあと残りいくつかの数を更新
                if (SkillPieceGaugesLabel[i] != null)
                {
                    SkillPieceGaugesLabel[i].text = "あと " + (PieceCreatePointArray[i] - CountPieceArray[i]).ToString();
                }
                }
            
        }
    }

    /// <summary>
    /// スキルゲージをためる関数
    /// </summary>
    public void CountPiece(Board.ItemElements element, int addPoint = 1)
    {  
        // Every slot holding the element is updated, and an element not in the line-up changes
        // nothing.
        for (int i = 0; i < MasterTypeArray.Length; i++)
        {
            if (element == MasterTypeArray[i])
            {
                CountPieceArray[i] += addPoint;

                // 一定以上ゲージをためたら、使用可能状態へ移行
                if (PieceCreatePointArray[i] <= CountPieceArray[i])
                {
                    SoundMaster.PlaySound("SE/SE09");
                    // Only one stock is added per call, and the overshoot carries over: with
                    // threshold 30, a count of 28 plus 5 gives 33, which adds one stock and leaves
                    // a count of 3.
                    CountPieceArray[i] -= PieceCreatePointArray[i];
                    PieceStockArray[i]++;
                }


                // charaSkillGaugeを満たす
                // charaSkillGaugeを常に0から表示するパターン
                float modScale = ((float)CountPieceArray[i] / (float)PieceCreatePointArray[i]) * 0.9f; // 0.9fは魚拓部分が隠れたり見えたりしないように防御。
                Vector3 modScale2;
                modScale2.x = modScale;
                modScale2.y = modScale;
                modScale2.z = modScale;
                // Top2D's gauge list is indexed by slot. With a count of 3 out of 30, the scale on
                // all three axes is 3 / 30 × 0.9 = 0.09.
                Top2D.GetInstance.SkillPieceGauges[i].transform.localScale = modScale2;


                // ピースの数を表示する
                if (SkillPieceGaugesLabel[i] != null)
                {
                    SkillPieceGaugesLabel[i].text = "あと " + (PieceCreatePointArray[i] - CountPieceArray[i]).ToString();
                }
            }
        }

    }
    // Use this for initialization
    void Start()
    {
        // 5体分、各ピースのスプライトとゲージのスプライトの色を変える
        // 5体から選択したのデータを取得
        if(TELDAZAUser.GameDeck != null && TELDAZAUser.GameDeck.DeckCard1 != null && TELDAZAUser.GameDeck.DeckCard2 != null && TELDAZAUser.GameDeck.DeckCard3 != null && TELDAZAUser.GameDeck.DeckCard4 != null && TELDAZAUser.GameDeck.LeaderCard != null)
        {
            
            // Runs only when the deck and every checked card are present; slot i takes card i.
            for (int i = 0; i < 5; i++)
            {

                BaseCard card = TELDAZAUser.GameDeck.getBaseCard(i);
                // Card types are shifted up by one to become elements (card type 0 becomes element
                // value 1), so no card maps to element value 0.
                MasterTypeArray[i] = (Board.ItemElements)((int)card.getCardType() + 1);
                PieceCreatePointArray[i] = card.card_piece;
                SkillIdArray[i] = (CharacterSkillId)card.skillId;
                SkillNameArray[i] = card.name_key;
            }
        }
        else    // うまくいかない場合は、固定の配置とランダムなスキルを格納
        {
            // Without a full deck, the thresholds stay at 30 and the skill names stay empty; only
            // the elements and skill ids are set.
            MasterTypeArray[0] = Board.ItemElements.Machi;
            MasterTypeArray[1] = Board.ItemElements.Tami;
            MasterTypeArray[2] = Board.ItemElements.Yaya;
            MasterTypeArray[3] = Board.ItemElements.Hana;
            MasterTypeArray[4] = Board.ItemElements.Naru;
            for (int i = 0; i < 5; i++ )
            {
                SkillIdArray[i] = (CharacterSkillId)UnityEngine.Random.Range(1, System.Enum.GetValues(typeof(CharacterSkillId)).Length);
            }
        }

        // The loop follows Top2D's gauge list, which must not hold more entries than the five
        // slots these arrays have.
        for (int i = 0; i < Top2D.GetInstance.SkillPieceGauges.Count; i++)
        {
            GameObject gauge = Top2D.GetInstance.SkillPieceGauges[i];
            UISprite gaugeSprite = gauge.GetComponent<UISprite>();

            // 5体分、ゲージを対象のユニットの色にする
            SkillPieceGaugesSprite[i] = gaugeSprite;
            // The count label is looked up among the children of the gauge's parent and may be
            // null, hence the null check wherever it is written.
            SkillPieceGaugesLabel[i] = gauge.transform.parent.GetComponentInChildren<UILabel>();
            gaugeSprite.color = Hex.GetColorFromType( MasterTypeArray[i] );

            // 5体分、数字を、各ピースを叩いて出すスキルに必要なピースの数に変える
            if (SkillPieceGaugesLabel[i] != null)
            {
                SkillPieceGaugesLabel[i].text = "あと " + PieceCreatePointArray[i].ToString();
            }
            
            // Gauges start at zero scale and grow as CountPiece fills them.
            Vector3 sScale;
            sScale.x = 0;
            sScale.y = 0;
            sScale.z = 0;
            gauge.transform.localScale = sScale;
        }

        
    }
    
    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// タイム制限付きスコアアップスキル
    /// </summary>
    /// <param name="element"></param>
    /// <param name="skillValue"></param>
    /// <param name="timeLimit"></param>
    private void ScoreAddTimeLimitSkill(Board.ItemElements element, float skillValue, float timeLimit)
    {
        // Packs the element, multiplier and limit into one setting and hands it to
        // ScoreUpSkillTimeManager.AddTimeLimitSkill.
        var setting = new ScoreUpSkillTimeManager.ScoreUpSkillSetting();
        setting.element = element;
        setting.skillValue = skillValue;
        setting.TimeLimit = timeLimit;

        ScoreUpSkillTimeManager.GetInstance.AddTimeLimitSkill(setting);
    }

    /// <summary>
    /// スキルを呼び出すメソッド
    /// 各スキルの詳細は、wikiのデバッグスキルという記事に掲載。
    /// </summary>
    /// <param name="element"></param>
    /// <param name="currentColumn"></param>
    /// <param name="currentLine"></param>
    public void PlaySkill(Board.ItemElements element, int currentColumn, int currentLine)
    {
        // The skill comes from the caster's slot, not from the piece that was tapped; the tapped
        // cell only feeds the skills that act around a point.
        CharacterSkillId skillId = ElementToSkillId(element);
        // The leader element is the leader card's type plus one, the same offset Start uses.
        // Without a leader card, it falls back to the element in the Center slot.
        Board.ItemElements leaderElement = (TELDAZAUser.GameDeck != null && TELDAZAUser.GameDeck.LeaderCard != null)
            ? (Board.ItemElements)(TELDAZAUser.GameDeck.LeaderCard.getCardType() + 1)
            : CharaPosToElement(CharacterPosition.Center);

        Board.ItemElements SideLeft, SideRight;
        // Side elements are worked out for every skill, but only the Side cases use them; a caster
        // in an edge slot has None on its missing side.
        CharacterSkillManager.GetInstance.GetSideChara(element, out SideLeft, out SideRight);

        switch (skillId)
        {
            case CharacterSkillId.ColorDestroyS:            // 小消し
                // The S and L variants of each field skill call the same routine and differ only
                // in the ratio passed, 0.65 versus 1.0.
                ColorDestroy.Field(element, 0.65f);
                break;
            case CharacterSkillId.ColorDestroyL:            // 大消し
                ColorDestroy.Field(element, 1.0f);
                break;
            case CharacterSkillId.ColorChange:              // 一点変色
                ColorChange.PointAdjacency(element, currentColumn, currentLine);
                break;
            case CharacterSkillId.ColorChangeLine:          // ライン変色
                ColorChange.Line(element, currentColumn, currentLine);
                break;
            case CharacterSkillId.RandomChangeS:            // ランダム変色 小
                // RandomChangeS and RandomChangeL differ only in the number passed, 7 versus 14;
                // ColorAll below passes 999 to the same routine.
                ColorChange.FieldRandom(element, 7);
                break;
            case CharacterSkillId.RandomChangeL:            // ランダム変色 大
                ColorChange.FieldRandom(element, 14);
                break;
            case CharacterSkillId.CenterColorChangeS:       // センタービースト変色 小
                ColorChange.Field(element, leaderElement, 0.65f);
                break;
            case CharacterSkillId.CenterColorChangeL:       // センタービースト変色 大
                ColorChange.Field(element, leaderElement, 1.0f);
                break;
            case CharacterSkillId.CenterScoreUpS:           // センタービースト攻撃 小
                // Both score-up sizes use a limit of 10 and differ only in the multiplier, 1.25
                // versus 1.5.
                ScoreAddTimeLimitSkill(leaderElement, 1.25f, 10);
                break;
            case CharacterSkillId.CenterScoreUpL:           // センタービースト攻撃 大
                ScoreAddTimeLimitSkill(leaderElement, 1.50f, 10);
                break;
            case CharacterSkillId.CenterRecoveryS:         // センタービースト回復 小
                // Recovery feeds the leader's gauge through CountPiece, so 5 or 15 points can
                // complete a fill and add a stock.
                CharacterSkillManager.GetInstance.CountPiece(leaderElement, 5);
                break;
            case CharacterSkillId.CenterRecoveryL:          // センタービースト回復 大
                CharacterSkillManager.GetInstance.CountPiece(leaderElement, 15);
                break;
            case CharacterSkillId.SideColorChangeS:         // 隣接ビースト変色 小
                FieldChange.Field(element, 0.65f);
                break;
            case CharacterSkillId.SideColorChangeL:         // 隣接ビースト変色 大
                FieldChange.Field(element, 1.0f);
                break;
            case CharacterSkillId.SideScoreUpS:         // 隣接ビースト攻撃 小
                ScoreAddTimeLimitSkill(SideLeft, 1.25f, 10);
                ScoreAddTimeLimitSkill(SideRight, 1.25f, 10);
                break;
            case CharacterSkillId.SideScoreUpL:         // 隣接ビースト攻撃 大
                ScoreAddTimeLimitSkill(SideLeft, 1.50f, 10);
                ScoreAddTimeLimitSkill(SideRight, 1.50f, 10);
                break;
            case CharacterSkillId.SideRecoveryS:         // 隣接ビースト回復 小
                // A None side matches no slot in CountPiece unless None is in the line-up, so a
                // caster in an edge slot recovers only its one real neighbour.
                CharacterSkillManager.GetInstance.CountPiece(SideLeft, 5);
                CharacterSkillManager.GetInstance.CountPiece(SideRight, 5);
                break;
            case CharacterSkillId.SideRecoveryL:         // 隣接ビースト回復 大
                CharacterSkillManager.GetInstance.CountPiece(SideLeft, 15);
                CharacterSkillManager.GetInstance.CountPiece(SideRight, 15);
                break;
            case CharacterSkillId.ColorChangeHanabi1:          // 花火出す条件緩和
                Board.GetInstance.HanabiConditionRelaxation = 1;
                break;
            case CharacterSkillId.ColorChangeHanabi2:          // 花火出す条件緩和
                Board.GetInstance.HanabiConditionRelaxation = 2;
                break;
            case CharacterSkillId.HanabiChange2:             // 花火２  
                HanabiCreate.PointAdjacency(element, currentColumn, currentLine, 2);
                break;
            case CharacterSkillId.HanabiChange3:              // 花火３
                HanabiCreate.PointAdjacency(element, currentColumn, currentLine, 3);
                break;
            case CharacterSkillId.Shuffle:                 // フィールドシャッフル
                FieldShuffle.Field(element, false);
                break;
            case CharacterSkillId.Tidying:            // フィールド整理整頓
                FieldTidying.Field(element, false);
                break;
            case CharacterSkillId.FeverUpS:       // フィーバー時間増加（小）
                FeverUpper.addGauge(0.25f);
                break;
            case CharacterSkillId.FeverUpL:               // フィーバー時間増加（大）
                FeverUpper.addGauge(0.5f);
                break;
            case CharacterSkillId.ColorAll:          // フィールドを指定したキャラの色に変色  面同じ色スキル
                ColorChange.FieldRandom(element, 999);
                break;
            case CharacterSkillId.SkillFull:             // スキル増加（指定ユニット以外のゲージが満タン）
                // 念のため跳んだキャラ以外
                if (element != Board.ItemElements.Hana)
                {
                    CountPieceFull(Board.ItemElements.Hana);
                }
                if (element != Board.ItemElements.Machi)
                {
                    CountPieceFull(Board.ItemElements.Machi);
                }
                if (element != Board.ItemElements.Naru)
                {
                    CountPieceFull(Board.ItemElements.Naru);
                }
                if (element != Board.ItemElements.Tami)
                {
                    CountPieceFull(Board.ItemElements.Tami);
                }
                if (element != Board.ItemElements.Yaya)
                {
                    CountPieceFull(Board.ItemElements.Yaya);
                }
                break;
            case CharacterSkillId.Hanabix2:        // 花火ゲージ２倍
                PieceChange.HanabiDoubling();
                break;
            case CharacterSkillId.FeverTimex2:     // フィーバー継続時間延長
                FeverController.GetInstance.DoubleFeverTime();
                break;
            case CharacterSkillId.DestroyAll:     // 面消し
                // Passing None with a ratio of 1.0 is how this skill asks ColorDestroy for the
                // whole-field clear.
                ColorDestroy.Field(Board.ItemElements.None, 1.0f);
                break;
            default:
                break;
        }

        // インフォメーションにスキル使用を記録
        PlayInformation.AddCharacterSkill(element);
    }

}
