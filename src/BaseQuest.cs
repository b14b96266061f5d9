/*
 * Holds one quest's server-sent definition and the player's progress on it, and turns the target
 * fields into localized display text. FromDict copies each key that is present and non-null into
 * its field, so absent keys keep the field defaults. It builds up to two stages from stage_1 and
 * stage_2 and finishes by parsing main_script and bonus_script into MainQuest and BonusQuest.
 * JsonToObject and JsonToList first unwrap a result/entry envelope. During play, ResetQuest and
 * NextStage move Level and CurrentStageId, and CurrentStage reads these back.
 */
using UnityEngine;
using System;

using Prime31;

using System.Collections;
using System.Collections.Generic;

using System.IO; //BinaryReader

public class BaseQuest
{
    public string quest_id = "qt_010001";        //ツアーｉｄ
    public string title = "Distance Quest";                    //未挑戦時のタイトル（N/A）
    public string description = "Train up to run longer";          //未挑戦時の説明（N/A）

    public string main_condition = "500メートル以上走る";
    public string bonus_condition = "ジャンプ回数が50回以下";

    public int required_stamina = 1;    //1回プレイするのに必要なスタミナ（1）

    /// <summary>
    /// QuestType splits this on '/' and reads only the first segment; FromDict also hands it to
    /// AQuest.ParseScript to build MainQuest.
    /// </summary>
    public string main_script = "Distance\\/RUN_OVER\\/500";
    public string dialogue_id = string.Empty;          //会話ID
    public string end_dialogue_id = string.Empty;      //完了時会話ID

    /// <summary>
    /// Parsed into BonusQuest at the end of FromDict, after any value from the dictionary has
    /// replaced this default.
    /// </summary>
    public string bonus_script = "Jump\\/JUMP_UNDER\\/50";

    /// <summary>
    /// FromDict fills this only from stage_1 and stage_2, and only with stages that resolved to at
    /// least one map, so it holds zero, one or two entries; NextStage and CurrentStage index into
    /// it.
    /// </summary>
    public IList<BaseStage> stages = new List<BaseStage>();    //ステージ一覧
    public const int StageCount = 5;                            //ツアー内ステージ数

    /// <summary>
    /// Each of the three reward counts stays 1 unless the matching key is present and non-null in
    /// FromDict.
    /// </summary>
    public int main_reward_count = 1;
    public int bonus_reward_count = 1;
    public int first_reward_count = 1;

    public BaseUnionItem main_reward;
    public BaseUnionItem bonus_reward;
    public BaseUnionItem first_reward;

    public string icon_name = "icon_c_01";

    /// <summary>
    /// When true, NextStage walks the stages in order and loops back; when false, it draws a random
    /// stage on each call.
    /// </summary>
    public bool is_sequential; //順番に解放されるか？
    /// <summary>
    /// Read as 1-based: NextStage subtracts one, so 1 means the first stage, and 0 or below also
    /// ends up at the first stage.
    /// </summary>
    public int repeat_from;     //ループ開始ステージ

    public int sleepQuest;

    /// <summary>
    /// Compared against QuestStatus values: 0 means locked, 1 new, 2 open, and Cleard treats 3 or
    /// more as cleared.
    /// </summary>
    public int status;   //ステータス

    public int best_score;
    public int best_combos;
    public int best_piece;

    public int day;

    /// <summary>
    /// Arrives as an int and is cast, so a number outside QuestTargetType is kept as is, and its
    /// ToString is the plain number.
    /// </summary>
    public QuestTargetType main_target_1;
    public CardType main_target_1_type;

    public QuestTargetType main_target_2;
    public CardType main_target_2_type;

    public QuestTargetType bonus_target_1;
    public CardType bonus_target_1_type;

    public QuestTargetType bonus_target_2;
    public CardType bonus_target_2_type;

    public int main_target_1_count;
    public int main_target_2_count;
    public int bonus_target_1_count;
    public int bonus_target_2_count;
    /// <summary>
    /// Inserted into the SST_MessBonusLast format by GetBonusTargetInfomationAll.
    /// </summary>
    public int bonus_target_1_clear_score;
    public int bonus_target_2_clear_score;

    public int rank_1;
    public int rank_2;
    public int rank_3;

    public int apple_ratio;
    public int apple_max_count;
    public int budda_ratio;
    public int budda_max_count;

    // -------------------------------------------------------------
    // 現在のステージ ID
    public int CurrentStageId;
    // レベル（クエスト開始時に 0 になり次の中継地点に行くたびに +1 増える）
    public int Level;
    // メインクエストスクリプト
    public AQuest MainQuest;
    // ボーナスクエストスクリプト
    public AQuest BonusQuest;
    // -------------------------------------------------------------

    // Quest status
    public enum QuestStatus
    {
        Locked = 0,
        New = 1,
        Open = 2,
        /// <summary>
        /// Cleard is true from this value upward, so MainClear, BonusClear and Clear all count as
        /// cleared.
        /// </summary>
        MainClear = 3,
        BonusClear = 4,
        Clear = 5,
    };

    /// <summary>
    /// The text methods turn member names into localization keys by prefixing SST_, so renaming a
    /// member changes which text is looked up. The multi-target methods treat None as "no target".
    /// </summary>
    public enum QuestTargetType
    {
        None = 0,
        /// <summary>
        /// Members after None take consecutive numbers from 1, and these must match the integers
        /// the server sends in main_target_* and bonus_target_*.
        /// </summary>
        TotalScore,        //レベルポイントのトータル
        PieceDestroy, //破壊したドロップの数
        ColorPieceDestroy, //指定色のドロップ破壊数
        CharaSkill,        //スキル発動回数
        MaxCombo,       //連鎖数
        MaxLineCount, //同時消し数
        TotalHanabiCount, //花火が消された数
        HanabiChainCount, //花火チェイン数
        FeverPieceDestroy,	//フィーバー中に破壊したドロップの数
        FeverColorPieceDestroy,	//フィーバー中に指定色のドロップを消した数
        FeverMaxLineCount,	//フィーバー中に大々砲を作った数
        ApplePieceDestroy,
        IcePieceDestroy,
        BuddaPieceDestroy,
        FeverCount, //フィーバー発動を達成した数
    };

    // 未解放？
    public bool Locked { get { return status == 0; } }
    // クリア済み？
    public bool Cleard { get { return status >= 3; } }
    // 新着（未開封）？
    public bool IsNew { get { return status == (int)QuestStatus.New; } }
    // 解放済みかつ未クリア？
    public bool IsOpen { get { return status == (int)QuestStatus.Open; } }
    // 現在のステージ情報を取得（見つからなければ null を返す）
    public BaseStage CurrentStage { get { return (CurrentStageId < stages.Count && CurrentStageId >= 0) ? stages[CurrentStageId] : null; } }
    // クエスト種別を取得
    public AQuest.QuestTypes QuestType
    {
        // Only the text before the first '/' decides the type. "Distance" in any case gives
        // Distance, "Jump" only in exactly that case gives JumpCounter, and a prefix of it_ or en_
        // in any case gives ItemCounter or Extermination. Anything else gives None. For example, a
        // script beginning "en_01/" yields Extermination.
        get
        {
            string[] script_split = main_script.Split('/');
            if (string.Compare(script_split[0], "Distance", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return AQuest.QuestTypes.Distance;
            }
            else if (script_split[0] == "Jump")
            {
                return AQuest.QuestTypes.JumpCounter;
            }
            else if (script_split[0].StartsWith("it_", StringComparison.OrdinalIgnoreCase))
            {
                return AQuest.QuestTypes.ItemCounter;
            }
            else if (script_split[0].StartsWith("en_", StringComparison.OrdinalIgnoreCase))
            {
                return AQuest.QuestTypes.Extermination;
            }
            return AQuest.QuestTypes.None;
        }
    }

    // 次のステージに行く
    public void NextStage()
    {
        // Level counts every advance since ResetQuest, in both the sequential and the random mode.
        Level++;

        if (is_sequential)
        {
            CurrentStageId++;
            // Wraps past the last stage back to the loop start. With 5 stages and repeat_from = 3,
            // id 4 becomes 5 and then 2, so play cycles through stages 2, 3 and 4.
            if (CurrentStageId >= stages.Count)
            {
                CurrentStageId = repeat_from - 1;
            }
            // Keeps the id in range when repeat_from points outside the list; for example,
            // repeat_from = 0 gives -1, which is clamped to 0.
            CurrentStageId = Mathf.Clamp(CurrentStageId, 0, stages.Count - 1);
        }
        else
        {
            // Converts the 1-based repeat_from to an index and floors it at 0; with repeat_from =
            // 3, only stage indexes 2 and up can be drawn.
            int start_index = Mathf.Max(repeat_from - 1, 0);
            // The integer Random.Range excludes its upper bound, so any stage from start_index to
            // the last can be picked. For example, with 4 stages and
            // repeat_from = 1, the index is 0, 1, 2 or 3.
            CurrentStageId = UnityEngine.Random.Range(start_index, stages.Count);
        }
    }

    // クエスト情報をリセットする
    public void ResetQuest()
    {
        // Only Level is reset. CurrentStageId keeps its value, so the next NextStage continues
        // from wherever it stood.
        Level = 0;
    }

    private static Dictionary<string, int> qh;

    /// <summary>
    /// Unity シーンをロードしてクエストを開始する
    /// </summary>
    public IEnumerator StartRoutine(GameObject dialogParent)
    {
        //ステージ遷移を行う。
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(
            TELDAZAUser.CallAPIRoutine(
                () => SolriZoerverKJ.ConsumeStamina(this.required_stamina),
                (json) =>
                {
                    var obj = Prime31.JsonExtensions.dictionaryFromJson(json);
                })
        );

        //ここで次のステージが呼ばれる
        CommunicatingPanel.SetPanelActive(false);
        // Runs only after the stamina coroutine above has been yielded on to completion, so the
        // loading scene starts once that call has returned.
        ScreenTransition.LoadLevel("GameLoading");
    }

    /// <summary>
    /// Returns null only for a null dictionary, and every key is optional. Numeric values go
    /// through ToString and int.Parse, so a present but non-numeric value throws FormatException
    /// rather than being skipped.
    /// </summary>
    public static BaseQuest FromDict(IDictionary<string, object> dict)
    {
        if (dict == null)
        {
            return null;
        }

        BaseQuest quest = new BaseQuest();
        if (dict.ContainsKey("quest_id") && dict["quest_id"] != null)
        {
            quest.quest_id = dict["quest_id"].ToString();
        }
        if (dict.ContainsKey("title") && dict["title"] != null)
        {
            quest.title = dict["title"].ToString();
        }
        if (dict.ContainsKey("description") && dict["description"] != null)
        {
            quest.description = dict["description"].ToString();
        }
        if (dict.ContainsKey("day") && dict["day"] != null)
        {
            quest.day = int.Parse(dict["day"].ToString());
        }
        if (dict.ContainsKey("icon") && dict["icon"] != null)
        {
            quest.icon_name = dict["icon"].ToString();
        }
        if (dict.ContainsKey("main_condition") && dict["main_condition"] != null)
        {
            quest.main_condition = dict["main_condition"].ToString();
        }
        if (dict.ContainsKey("bonus_condition") && dict["bonus_condition"] != null)
        {
            quest.bonus_condition = dict["bonus_condition"].ToString();
        }
        if (dict.ContainsKey("required_stamina") && dict["required_stamina"] != null)
        {
            quest.required_stamina = int.Parse(dict["required_stamina"].ToString());
        }
        if (dict.ContainsKey("main_script") && dict["main_script"] != null)
        {
            quest.main_script = dict["main_script"].ToString();
        }
        if (dict.ContainsKey("dialogue_id") && dict["dialogue_id"] != null)
        {
            quest.dialogue_id = dict["dialogue_id"].ToString();
        }
        if (dict.ContainsKey("end_dialogue_id") && dict["end_dialogue_id"] != null)
        {
            quest.end_dialogue_id = dict["end_dialogue_id"].ToString();
        }
        if (dict.ContainsKey("bonus_script") && dict["bonus_script"] != null)
        {
            quest.bonus_script = dict["bonus_script"].ToString();
        }
        // The reward title and image below are written onto the object created here, so
        // main_reward_id has to be read before main_reward_title and main_reward_image;
        // bonus_reward_id follows the same order.
        if (dict.ContainsKey("main_reward_id") && dict["main_reward_id"] != null)
        {
            quest.main_reward = new BaseUnionItem(dict["main_reward_id"].ToString());
        }
        if (dict.ContainsKey("stage_1") && dict["stage_1"] != null)
        {
            // A stage id that TELDAZAUser.Stages does not know yields a stage with no maps, and
            // that stage is not added.
            BaseStage stage = new BaseStage(dict["stage_1"].ToString());

            if (stage.Maps.Count > 0)
                quest.stages.Add(stage);
        }
        if (dict.ContainsKey("stage_2") && dict["stage_2"] != null)
        {
            BaseStage stage = new BaseStage(dict["stage_2"].ToString());

            if (stage.Maps.Count > 0)
                quest.stages.Add(stage);
        }
        if (dict.ContainsKey("main_reward_title") && dict["main_reward_title"] != null)
        {
            quest.main_reward.title = dict["main_reward_title"].ToString();
        }
        if (dict.ContainsKey("main_reward_image") && dict["main_reward_image"] != null)
        {
            quest.main_reward.image = dict["main_reward_image"].ToString();
        }
        if (dict.ContainsKey("main_reward_count") && dict["main_reward_count"] != null)
        {
            quest.main_reward_count = int.Parse(dict["main_reward_count"].ToString());
        }
        if (dict.ContainsKey("bonus_reward_id") && dict["bonus_reward_id"] != null)
        {
            quest.bonus_reward = new BaseUnionItem(dict["bonus_reward_id"].ToString());
        }
        if (dict.ContainsKey("bonus_reward_title") && dict["bonus_reward_title"] != null)
        {
            quest.bonus_reward.title = dict["bonus_reward_title"].ToString();
        }
        if (dict.ContainsKey("bonus_reward_image") && dict["bonus_reward_image"] != null)
        {
            quest.bonus_reward.image = dict["bonus_reward_image"].ToString();
        }
        if (dict.ContainsKey("bonus_reward_count") && dict["bonus_reward_count"] != null)
        {
            quest.bonus_reward_count = int.Parse(dict["bonus_reward_count"].ToString());
        }
        if (dict.ContainsKey("first_reward_id") && dict["first_reward_id"] != null)
        {
            quest.first_reward = new BaseUnionItem(dict["first_reward_id"].ToString());
        }
        if (dict.ContainsKey("first_reward_count") && dict["first_reward_count"] != null)
        {
            quest.first_reward_count = int.Parse(dict["first_reward_count"].ToString());
        }
        if (dict.ContainsKey("is_sequential") && dict["is_sequential"] != null)
        {
            // Any non-zero integer counts as true, and 0 as false.
            quest.is_sequential = int.Parse(dict["is_sequential"].ToString()) == 0 ? false : true;
        }
        if (dict.ContainsKey("repeat_from") && dict["repeat_from"] != null)
        {
            quest.repeat_from = int.Parse(dict["repeat_from"].ToString());
        }
        if (dict.ContainsKey("status") && dict["status"] != null)
        {
            quest.status = int.Parse(dict["status"].ToString());
        }
        if (dict.ContainsKey("best_score") && dict["best_score"] != null)
        {
            quest.best_score = int.Parse(dict["best_score"].ToString());
        }
        if (dict.ContainsKey("best_combos") && dict["best_combos"] != null)
        {
            quest.best_combos = int.Parse(dict["best_combos"].ToString());
        }
        if (dict.ContainsKey("best_piece") && dict["best_piece"] != null)
        {
            quest.best_piece = int.Parse(dict["best_piece"].ToString());
        }
        if (dict.ContainsKey("rank_1") && dict["rank_1"] != null)
        {
            quest.rank_1 = int.Parse(dict["rank_1"].ToString());
        }
        if (dict.ContainsKey("rank_2") && dict["rank_2"] != null)
        {
            quest.rank_2 = int.Parse(dict["rank_2"].ToString());
        }
        if (dict.ContainsKey("rank_3") && dict["rank_3"] != null)
        {
            quest.rank_3 = int.Parse(dict["rank_3"].ToString());
        }

        // -------------------------------

        // C_Target
        if (dict.ContainsKey("main_target_1") && dict["main_target_1"] != null)
        {
            quest.main_target_1 = (QuestTargetType)int.Parse(dict["main_target_1"].ToString());
        }
        if (dict.ContainsKey("main_target_2") && dict["main_target_2"] != null)
        {
            quest.main_target_2 = (QuestTargetType)int.Parse(dict["main_target_2"].ToString());
        }
        if (dict.ContainsKey("bonus_target_1") && dict["bonus_target_1"] != null)
        {
            quest.bonus_target_1 = (QuestTargetType)int.Parse(dict["bonus_target_1"].ToString());
        }
        if (dict.ContainsKey("bonus_target_2") && dict["bonus_target_2"] != null)
        {
            quest.bonus_target_2 = (QuestTargetType)int.Parse(dict["bonus_target_2"].ToString());
        }

        // Target Value
        if (dict.ContainsKey("main_target_1_count") && dict["main_target_1_count"] != null)
        {
            quest.main_target_1_count = int.Parse(dict["main_target_1_count"].ToString());
        }
        if (dict.ContainsKey("main_target_2_count") && dict["main_target_2_count"] != null)
        {
            quest.main_target_2_count = int.Parse(dict["main_target_2_count"].ToString());
        }
        if (dict.ContainsKey("bonus_target_1_count") && dict["bonus_target_1_count"] != null)
        {
            quest.bonus_target_1_count = int.Parse(dict["bonus_target_1_count"].ToString());
        }
        if (dict.ContainsKey("bonus_target_2_count") && dict["bonus_target_2_count"] != null)
        {
            quest.bonus_target_2_count = int.Parse(dict["bonus_target_2_count"].ToString());
        }

        //Bonus Clear
        if (dict.ContainsKey("bonus_target_1_clear_score") && dict["bonus_target_1_clear_score"] != null)
        {
            quest.bonus_target_1_clear_score = int.Parse(dict["bonus_target_1_clear_score"].ToString());
        }
        if (dict.ContainsKey("bonus_target_2_clear_score") && dict["bonus_target_2_clear_score"] != null)
        {
            quest.bonus_target_2_clear_score = int.Parse(dict["bonus_target_2_clear_score"].ToString());
        }

        // Character
        if (dict.ContainsKey("main_target_1_chara_name") && dict["main_target_1_chara_name"] != null)
        {
            // Only the five exact, case-sensitive names are recognized; any other name becomes
            // Naru in GetNameToCardType.
            quest.main_target_1_type = GetNameToCardType(dict["main_target_1_chara_name"].ToString());
        }
        if (dict.ContainsKey("main_target_2_chara_name") && dict["main_target_2_chara_name"] != null)
        {
            quest.main_target_2_type = GetNameToCardType(dict["main_target_2_chara_name"].ToString());
        }
        if (dict.ContainsKey("bonus_target_1_chara_name") && dict["bonus_target_1_chara_name"] != null)
        {
            quest.bonus_target_1_type = GetNameToCardType(dict["bonus_target_1_chara_name"].ToString());
        }
        if (dict.ContainsKey("bonus_target_2_chara_name") && dict["bonus_target_2_chara_name"] != null)
        {
            quest.bonus_target_2_type = GetNameToCardType(dict["bonus_target_2_chara_name"].ToString());
        }

        if (dict.ContainsKey("apple_ratio") && dict["apple_ratio"] != null)
        {
            quest.apple_ratio = int.Parse(dict["apple_ratio"].ToString());
        }
        if (dict.ContainsKey("apple_max_count") && dict["apple_max_count"] != null)
        {
            quest.apple_max_count = int.Parse(dict["apple_max_count"].ToString());
        }
        if (dict.ContainsKey("budda_ratio") && dict["budda_ratio"] != null)
        {
            quest.budda_ratio = int.Parse(dict["budda_ratio"].ToString());
        }
        if (dict.ContainsKey("budda_max_count") && dict["budda_max_count"] != null)
        {
            quest.budda_max_count = int.Parse(dict["budda_max_count"].ToString());
        }

        // ------------------------------------------------
        // メインクエスト／ボーナスクエスト
        quest.MainQuest = AQuest.ParseScript(quest.main_script);
        // Both scripts are parsed after every field has been copied, so each is either the
        // dictionary's value or the field default.
        quest.BonusQuest = AQuest.ParseScript(quest.bonus_script);
        // ------------------------------------------------

        return quest;
    }

    /// <summary>
    /// Expects a bool result and an entry object; a false result gives null. An entry that is not a
    /// Dictionary&lt;string, object&gt; becomes null through the as-cast, and FromDict then returns
    /// null.
    /// </summary>
    public static BaseQuest JsonToObject(string json)
    {
        IDictionary<string, object> obj = Prime31.JsonExtensions.dictionaryFromJson(json);
        if ((bool)obj["result"])
        {
            return BaseQuest.FromDict(obj["entry"] as Dictionary<string, object>);
        }
        return null;
    }

    /// <summary>
    /// Never returns null: a false result gives an empty list. Elements that are not dictionaries
    /// reach FromDict as null and are skipped, so the list can be shorter than entry.
    /// </summary>
    public static List<BaseQuest> JsonToList(string json)
    {
        List<BaseQuest> list = new List<BaseQuest>();
        IDictionary<string, object> obj = Prime31.JsonExtensions.dictionaryFromJson(json);
        if ((bool)obj["result"])
        {
            List<object> questlist = obj["entry"] as List<object>;

            foreach (object quest_data in questlist)
            {
                BaseQuest quest = BaseQuest.FromDict(quest_data as IDictionary<string, object>);
                if (quest != null)
                {
                    list.Add(quest);
                }
            }
        }

        return list;
    }

    // C_Target
    private string GetTargetResultCount(QuestTargetType qTType)
    {
        // Picks one of three localized count labels. CRP_ResultCount0 is for TotalScore,
        // CRP_ResultCount1 for destroy and line counts, and CRP_ResultCount2 for skill, combo,
        // chain and fever counts. None, and values outside the enum, fall through to an empty
        // string.
        string count = string.Empty;

        switch (qTType)
        {
            case QuestTargetType.TotalScore:
                count = Localization.Get("CRP_ResultCount0");
                break;

            case QuestTargetType.PieceDestroy:
            case QuestTargetType.ColorPieceDestroy:
            case QuestTargetType.MaxLineCount:
            case QuestTargetType.TotalHanabiCount:
            case QuestTargetType.FeverPieceDestroy:
            case QuestTargetType.FeverColorPieceDestroy:
            case QuestTargetType.FeverMaxLineCount:
            case QuestTargetType.ApplePieceDestroy:
            case QuestTargetType.IcePieceDestroy:
            case QuestTargetType.BuddaPieceDestroy:
                count = Localization.Get("CRP_ResultCount1");
                break;

            case QuestTargetType.CharaSkill:
            case QuestTargetType.MaxCombo:
            case QuestTargetType.HanabiChainCount:
            case QuestTargetType.FeverCount:
                count = Localization.Get("CRP_ResultCount2");
                break;

        }

        return count;

    }

    /// <summary>
    /// Gives the count label for the first main target; GetTargetResultCount2 does the same for the
    /// second.
    /// </summary>
    public string GetTargetResultCount1()
    {
        return GetTargetResultCount(this.main_target_1);
    }

    public string GetTargetResultCount2()
    {
        return GetTargetResultCount(this.main_target_2);
    }


    /// <summary>
    /// Exact, case-sensitive match on the character name, with Naru as the fallback for anything
    /// else.
    /// </summary>
    private static CardType GetNameToCardType(string name)
    {
        switch (name)
        {
            case "Naru": return CardType.Naru;
            case "Yaya": return CardType.Yaya;
            case "Hana": return CardType.Hana;
            case "Tami": return CardType.Tami;
            case "Machi": return CardType.Machi;
            default: return CardType.Naru;
        }

    }

    /// <summary>
    /// Maps the five characters, in order, to the keys Common_CharaShortName1 to
    /// Common_CharaShortName5; any other value shows "???".
    /// </summary>
    private string GetCardTypeToName(CardType cType)
    {
        switch (cType)
        {
            case CardType.Naru: return Localization.Get("Common_CharaShortName1");
            case CardType.Yaya: return Localization.Get("Common_CharaShortName2");
            case CardType.Hana: return Localization.Get("Common_CharaShortName3");
            case CardType.Tami: return Localization.Get("Common_CharaShortName4");
            case CardType.Machi: return Localization.Get("Common_CharaShortName5");
            default: return "???";
        }

    }

    private string GetTargetInfomation(QuestTargetType qTType, int num, CardType cType)
    {
        string info = string.Empty;

        // The localized SST_<type> text is used as a format string, with {0} receiving the count
        // and {1} the character short name. For ColorPieceDestroy with a count of 30, the key is
        // SST_ColorPieceDestroy and 30 fills {0}.
        info = string.Format(Localization.Get("SST_" + qTType.ToString()), num, GetCardTypeToName(cType));
        // SST_MessLast is appended once, after the single target's text.
        info += Localization.Get("SST_MessLast");

        return info;
    }

    public string GetTargetInfomation1()
    {
        return GetTargetInfomation(this.main_target_1, this.main_target_1_count, this.main_target_1_type);
    }

    public string GetTargetInfomation2()
    {
        return GetTargetInfomation(this.main_target_2, this.main_target_2_count, this.main_target_2_type);
    }

    /// <summary>
    /// The first main target is always formatted, even when it is None (key SST_None). The second
    /// is added after SST_AND and a newline only when it is not None. SST_MessLast closes the whole
    /// text once.
    /// </summary>
    public string GetTargetInfomationAll()
    {
        string info = string.Empty;
        info = string.Format(Localization.Get("SST_" + main_target_1.ToString()), main_target_1_count, GetCardTypeToName(main_target_1_type));
        if (main_target_2 != QuestTargetType.None)
        {
            info += Localization.Get("SST_AND");
            info += "\n";
            info += string.Format(Localization.Get("SST_" + main_target_2.ToString()), main_target_2_count, GetCardTypeToName(main_target_2_type));
        }

        info += Localization.Get("SST_MessLast");

        return info;
    }

    public string GetBonusTargetInfomationAll()
    {
        string info = string.Empty;
        // Returns an empty string when there is no first bonus target, and only the first bonus
        // target is rendered. Its closing text is SST_MessBonusLast, formatted with the clear
        // score.
        if (bonus_target_1 != QuestTargetType.None)
        {
            info = string.Format(Localization.Get("SST_" + bonus_target_1.ToString()), bonus_target_1_count, GetCardTypeToName(bonus_target_1_type));
            info += string.Format(Localization.Get("SST_MessBonusLast"), bonus_target_1_clear_score);
        }
        return info;
    }
}
