/*
 * Keeps static per-play statistics that quests read: counts of pieces, colours, skills, fireworks,
 * fevers and special pieces, plus the best combo and the largest single clear. Clear must run
 * before any counting, because it allocates the per-colour arrays; ScoreManager.Awake calls it.
 * ScoreManager feeds Update(list) for each cleared set and calls Update() every frame. Update()
 * copies score, combo and fever count from their managers and awards each of the selected quest's
 * two bonus targets once. GetScore and IsBonusClear map a quest target type onto one of these
 * counters.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayInformation {

	/// <summary>
	/// Selects which of the selected quest's two bonus targets IsBonusClear(BonusType) checks.
	/// </summary>
	public enum BonusType : int {
		Target_1,
		Target_2,
	}

	public static int total_score;
	public static int total_piece;
	/// <summary>
	/// The per-colour arrays are indexed by Board.ItemElements value and sized to that enum's
	/// member count in Clear.
	/// </summary>
	public static int[] color_piece;
	public static int[] chara_skill;
	/// <summary>
	/// Best combo seen this play; Update() only raises it, and only Clear sets it back to 0.
	/// </summary>
	public static int total_combo;
	/// <summary>
	/// Largest number of hexes in one processed set; fever_once_chain counts only sets cleared
	/// during fever.
	/// </summary>
	public static int once_chain;
	public static int hanabi_explosion;
	public static int hanabi_combo;
	public static int fever_total_piece;
	public static int[] fever_color_piece;
	public static int fever_once_chain;
	public static int apple_erase;
	public static int ice_break;
	public static int buddha_erase;
	public static int fever_count;
	/// <summary>
	/// These ensure each bonus's sound, cut-in and score are given once per play; Clear rearms
	/// them.
	/// </summary>
	private static bool bonus_1_clear = false;
	private static bool bonus_2_clear = false;
	
	public static bool GameCleared = false;

	public static int GetScore( BaseQuest.QuestTargetType type, Board.ItemElements element ) {
		switch( type ) {
		case BaseQuest.QuestTargetType.TotalScore:		// 合計得点
			return total_score;
		case BaseQuest.QuestTargetType.PieceDestroy:	// 消したオブジェクトの合計個数
			return total_piece;
		case BaseQuest.QuestTargetType.ColorPieceDestroy:	// 指定色を消した数
			// Indexed by element as given, whereas IsBonusClear shifts a CardType by one. Callers
			// holding a card type must add 1 themselves, as ScoreManager.UpdateBonusText does.
			return color_piece[(int)element];
		case BaseQuest.QuestTargetType.CharaSkill:	// 指定色のスキル発動回数
			return chara_skill[(int)element];
		case BaseQuest.QuestTargetType.MaxCombo:	// 最大コンボ数
			return total_combo;				
		case BaseQuest.QuestTargetType.MaxLineCount:	// 同時消し最大
			return once_chain;
		case BaseQuest.QuestTargetType.TotalHanabiCount:	// 花火発動回数
			return hanabi_explosion;
		case BaseQuest.QuestTargetType.HanabiChainCount:	// 花火連鎖数
			return hanabi_combo;
		case BaseQuest.QuestTargetType.FeverPieceDestroy:	// フィーバー間消した個数
			return fever_total_piece;
		case BaseQuest.QuestTargetType.FeverColorPieceDestroy:	// フィーバー間指定色を消した数
			return fever_color_piece[(int)element];
		case BaseQuest.QuestTargetType.FeverMaxLineCount:	// フィーバー間同時消し最大
			return fever_once_chain;
		case BaseQuest.QuestTargetType.ApplePieceDestroy:	// リンゴを消した数
			return apple_erase;
		case BaseQuest.QuestTargetType.IcePieceDestroy:		// 氷を壊した数
			return ice_break;
		case BaseQuest.QuestTargetType.BuddaPieceDestroy:	// 仏像を消した数
			return buddha_erase;
		case BaseQuest.QuestTargetType.FeverCount:			// フィーバー回数
			return fever_count;
		// Unlisted target types, such as None, report 0.
		default:
			break;
		}
		return 0;
	}

	public static bool IsBonusClear( BaseQuest.QuestTargetType target, CardType type, int count ) {
		switch( target ) {
		case BaseQuest.QuestTargetType.TotalScore:		// 合計得点
			// count <= total_score is the same test as the counter >= count used below: a target
			// is met once its counter reaches count.
			return ( count <= total_score );
		case BaseQuest.QuestTargetType.PieceDestroy:	// 消したオブジェクトの合計個数
			return ( count <= total_piece );
		case BaseQuest.QuestTargetType.ColorPieceDestroy:	// 指定色を消した数
			// The CardType is shifted by one to get the ItemElements index, so card type 0 reads
			// index 1.
			return ( color_piece[(int)type+1] >= count );
		case BaseQuest.QuestTargetType.CharaSkill:	// 指定色のスキル発動回数
			return ( chara_skill[(int)type+1] >= count );
		case BaseQuest.QuestTargetType.MaxCombo:	// 最大コンボ数
			return ( total_combo >= count );
		case BaseQuest.QuestTargetType.MaxLineCount:	// 同時消し最大
			return ( once_chain >= count );
		case BaseQuest.QuestTargetType.TotalHanabiCount:	// 花火発動回数
			return ( hanabi_explosion >= count );			
		case BaseQuest.QuestTargetType.HanabiChainCount:	// 花火連鎖数
			return ( hanabi_combo >= count );
		case BaseQuest.QuestTargetType.FeverPieceDestroy:	// フィーバー間消した個数
			return ( fever_total_piece >= count );
		case BaseQuest.QuestTargetType.FeverColorPieceDestroy:	// フィーバー間指定色を消した数
			return ( fever_color_piece[(int)type+1] >= count );
		case BaseQuest.QuestTargetType.FeverMaxLineCount:	// フィーバー間同時消し最大
			return ( fever_once_chain >= count );
		case BaseQuest.QuestTargetType.ApplePieceDestroy:	// リンゴを消した数
			return ( apple_erase >= count );
		case BaseQuest.QuestTargetType.IcePieceDestroy:		// 氷を壊した数
			return ( ice_break >= count );
		case BaseQuest.QuestTargetType.BuddaPieceDestroy:	// 仏像を消した数
			return ( buddha_erase >= count );
		case BaseQuest.QuestTargetType.FeverCount:			// フィーバー回数
			return ( fever_count >= count );
		default:
			break;
		}
		return false;
	}

	/// <summary>
	/// Reads the currently selected quest; with no quest selected, neither target counts as
	/// cleared.
	/// </summary>
	public static bool IsBonusClear( BonusType target ) {
		BaseQuest quest = TELDAZAUser.SelectQuest;
		if( quest != null ) {
			if( target == BonusType.Target_1 ) {
				return IsBonusClear( quest.bonus_target_1, quest.bonus_target_1_type, quest.bonus_target_1_count );
			}
			else if( target == BonusType.Target_2 ) {
				return IsBonusClear( quest.bonus_target_2, quest.bonus_target_2_type, quest.bonus_target_2_count );
			}
		}
		return false;
	}

	/// <summary>
	/// True when at least one of the two targets is met; both are checked regardless.
	/// </summary>
	public static bool IsBonusClear() {
		bool ret = false;
		if( IsBonusClear( BonusType.Target_1 ) ) {
			ret = true;
		}
		if( IsBonusClear( BonusType.Target_2 ) ) {
			ret = true;
		}

		return ret;
	}

	/// <summary>
	/// Starts a play: zeroes every counter, reallocates the three per-colour arrays with one slot
	/// per ItemElements member, and rearms both bonuses.
	/// </summary>
	public static void Clear() {
		int len = System.Enum.GetValues(typeof(Board.ItemElements)).Length;
		total_score = 0;
		total_piece = 0;
		color_piece = new int[ len ];
		chara_skill = new int[ len ];
		total_combo = 0;
		once_chain = 0;
		hanabi_explosion = 0;
		hanabi_combo = 0;
		fever_total_piece = 0;
		fever_color_piece = new int[ len ];
		fever_once_chain = 0;
		apple_erase = 0;
		ice_break = 0;
		buddha_erase = 0;
		fever_count = 0;
		bonus_1_clear = false;
		bonus_2_clear = false;
		GameCleared = false;
	}

	public static void AddCharacterSkill( Board.ItemElements element ) {
		chara_skill[(int)element]++;
	}

	public static void AddHanabiExplosion() {
		hanabi_explosion++;
	}

	public static void AddHanabiExplosionCombo() {
		hanabi_combo++;
	}
	
	public static void AddIceBreak() {
		ice_break++;
	}
	
	/// <summary>
	/// Only Normal pieces add to the piece and colour counts. Apples and buddhas have their own
	/// counters, and other types are skipped.
	/// </summary>
	public static void Update( List<Hex> hexToProcess ) {
		for( int i = 0; i < hexToProcess.Count; i++) {
			switch( hexToProcess[i].Type ) {
			case Board.ItemTypes.Normal:
				total_piece++;
				color_piece[(int)hexToProcess[i].Element]++;
				// once_chain takes the size of the whole list, including non-Normal hexes. For
				// example, four Normal pieces and one apple record 5.
				if( once_chain < hexToProcess.Count ){
					once_chain = hexToProcess.Count;
				}
				// The fever counters follow the same rules, but only while FeverController reports
				// fever.
				if( SimpleSingleton<FeverController>.GetInstance.IsInFever ) {
					fever_total_piece++;
					fever_color_piece[(int)hexToProcess[i].Element]++;
					if( fever_once_chain < hexToProcess.Count ){
						fever_once_chain = hexToProcess.Count;
					}
				}
				break;
			case Board.ItemTypes.BombApple:
				apple_erase++;
				break;
			case Board.ItemTypes.BombBuddha:
				buddha_erase++;
				break;
			default:
				break;
			}
		}
	}

	public static void Update() {
		// The score is copied rather than summed, so bonus points added through AddScore below
		// show up on the next call.
		total_score = SimpleSingleton<ScoreManager>.GetInstance.currentScore;
		if( total_combo < SimpleSingleton<ScoreManager>.GetInstance.CurrentCombo ) {
			total_combo = SimpleSingleton<ScoreManager>.GetInstance.CurrentCombo;
		}
		fever_count = SimpleSingleton<FeverController>.GetInstance.FeverCount;

		// Each bonus fires on the first call where its target is met: it plays a sound, shows a
		// cut-in with the bonus score and adds that score. Only the first target also shows
		// OmakeLeLabel.
		if( IsBonusClear( BonusType.Target_1 ) && !bonus_1_clear ) {
			bonus_1_clear = true;
			SoundMaster.PlaySound( "SE/SE19" );
			SimpleSingleton<BonusCutInEffect>.GetInstance.PlayBonusEffect( TELDAZAUser.SelectQuest.bonus_target_1_clear_score );
			SimpleSingleton<UIManager>.GetInstance.OmakeLeLabel.gameObject.SetActive(true);
			SimpleSingleton<ScoreManager>.GetInstance.AddScore( TELDAZAUser.SelectQuest.bonus_target_1_clear_score );
		}
		if( IsBonusClear( BonusType.Target_2 ) && !bonus_2_clear ) {
			bonus_2_clear = true;
			SoundMaster.PlaySound( "SE/SE19" );
			SimpleSingleton<BonusCutInEffect>.GetInstance.PlayBonusEffect( TELDAZAUser.SelectQuest.bonus_target_2_clear_score );
			SimpleSingleton<ScoreManager>.GetInstance.AddScore( TELDAZAUser.SelectQuest.bonus_target_2_clear_score );
		}
	}

	public static void DebugPrint() {
	}
}
