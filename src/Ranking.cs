/*
 * Parses ranking JSON into plain objects and binds one entry to a row view. BaseRank.JsonToObject
 * reads the user's own best values from "entry", builds a BaseRankData for each element of
 * entry["ranking"], and sorts them by rank. BaseRankData reads per-user fields, and it fills the
 * leader-card fields only when leader_cd produced a card. RankData's setter writes an entry into
 * labels and shows a trophy sprite for ranks 1 to 3, or a number label otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

//ランキングデータ
public class BaseRank
{
    //週間スコアランキング
    public Int32 weeklyScore =0;
    //撃破数ランキング
    public Int32 deleteEnemy =0;
    //最大コンボ数ランキング
    public Int32 bestCombo =0;
    //連続距離ランキング
    public Int32 bestDistance =0 ;
    //カード数ランキング
	public Int32 cardNum =0;
    //イベントポイント
    public Int32 point =0 ;
	public List<BaseRankData> list= new List<BaseRankData>();

	//json→Object化
	public static BaseRank JsonToObject(string json){
		// A missing "entry" or a missing or null key leaves that value at 0. Values are parsed
		// with Int32.Parse, which throws on non-numeric text. The point value prefers "point" and
		// falls back to "distance".
		BaseRank baseRank = new BaseRank ();
		var data = (Dictionary<string,object>)json.dictionaryFromJson ();

		if (data.ContainsKey ("entry")) {
			//ランキング
			var entry = data["entry"] as Dictionary<string,object> ;
			if(entry.ContainsKey("best_score") && entry["best_score"] != null){
                baseRank.weeklyScore = Int32.Parse((string)entry["best_score"]);
			}
			if(entry.ContainsKey("best_kills") && entry["best_kills"] != null){
                baseRank.deleteEnemy = Int32.Parse((string)entry["best_kills"]);
			}
			if(entry.ContainsKey("best_combos") && entry["best_combos"] != null){
                baseRank.bestCombo = Int32.Parse((string)entry["best_combos"]);
			}
			if(entry.ContainsKey("best_distance") && entry["best_distance"] != null){
                baseRank.bestDistance = Int32.Parse((string)entry["best_distance"]);
			}
			if(entry.ContainsKey("best_card_num") && entry["best_card_num"] != null){
                baseRank.cardNum = Int32.Parse((string)entry["best_card_num"]);
			}
            if (entry.ContainsKey("point") && entry["point"] != null)
            {
                // The value is read through ToString, so this works whether the JSON holds a
                // number or a string.
                baseRank.point = int.Parse(entry["point"].ToString());
            }
            else if (entry.ContainsKey("distance") && entry["distance"] != null)
            {
                baseRank.point = int.Parse(entry["distance"].ToString());
            }
			if (entry.ContainsKey("ranking") && entry["ranking"] != null) {
				List<object> values = entry["ranking"] as List<object>;
				if (values != null)
				{
				foreach (var user in values) {
					var dict  = user as Dictionary<string,object>;
					var rankData = new BaseRankData(dict);
					baseRank.list.Add(rankData);
				}
				// Sorts by rank ascending using subtraction: ranks 3 and 1 give 2, so rank 1 goes
				// first. Entries with no ranking keep rank 0 and sort ahead of rank 1.
				baseRank.list.Sort(delegate(BaseRankData f1, BaseRankData f2 ){ return f1.rank - f2.rank;});
				}
				else
				{
					// If "ranking" is not a list, the result keeps an empty list and the best
					// values already read.
					return baseRank;
				}
			}
		}
		return baseRank;
	}
}


public class BaseRankData
{

	public string nickName = string.Empty;
	public int score =0;
	public int rank = 0;
    public int level = 0;
    public int eventPoint = 0;
    public BaseCard LeaderCard;
    private string leader_cd;
	/// <summary>
	/// A null dict gives an entry with an empty nickname and zero values. The leader-card fields
	/// below apply only after leader_cd has created LeaderCard, so they must stay after it.
	/// </summary>
	public BaseRankData(Dictionary<string,object> dict){
		if (dict == null) {
				return;
			}
		if (dict.ContainsKey ("leader_cd") && dict ["leader_cd"] != null) {
			leader_cd = (string)dict ["leader_cd"];
            LeaderCard = new BaseCard(leader_cd);
		}
		if (dict.ContainsKey ("best_score") && dict ["best_score"] != null) {
			score = int.Parse ((string)dict ["best_score"]);
		}
		if (dict.ContainsKey ("nickname") && dict ["nickname"] != null) {
			nickName = (string)dict["nickname"];
		}
		if (dict.ContainsKey ("ranking") && dict ["ranking"] != null) {
			rank = int.Parse ((string)dict ["ranking"]);
		}
        if (dict.ContainsKey("lv") && dict["lv"] != null && LeaderCard != null) {
            LeaderCard.lv = int.Parse((string)dict["lv"]);
        }
        if (dict.ContainsKey("point") && dict["point"] != null)
        {
            eventPoint = int.Parse(dict["point"].ToString());
        }
        if (dict.ContainsKey("card_bright") && dict["card_bright"] != null && LeaderCard != null) {
            // Parsing with the invariant culture keeps a decimal point from misreading on devices
            // whose locale uses a comma.
            LeaderCard.card_bright = float.Parse((string)dict["card_bright"], System.Globalization.CultureInfo.InvariantCulture);
        }
        if (dict.ContainsKey("card_bright_bonus") && dict["card_bright_bonus"] != null && LeaderCard != null) {
            LeaderCard.card_bright_bonus = int.Parse((string)dict["card_bright_bonus"]);
        }
        if (dict.ContainsKey("card_piece") && dict["card_piece"] != null && LeaderCard != null) {
            LeaderCard.card_piece = int.Parse((string)dict["card_piece"]);
        }
        if (dict.ContainsKey("exp") && dict["exp"] != null && LeaderCard != null) {
            LeaderCard.exp = int.Parse((string)dict["exp"]);
        }
}
}
///ランキングパネルに表示されるランキングリストの設定
public class RankData : MonoBehaviour {

    public UnionItem UnionItem;

    //ランキング表示 1位　2位　3位のランキング画像　と　ランキングラベル
	public GameObject[] UserRank;

    //ユーザー名
    public UILabel UserName;
    //ユーザースコア
	public UILabel UserScore;
    

    private BaseRankData baseRank;
	/// <summary>
	/// Setter only. It first hides both rank displays, then shows UserRank[0] with a trophy sprite
	/// for ranks 1 to 3, or UserRank[1] with the number for any other rank, including 0. UserRank
	/// needs at least two elements.
	/// </summary>
	public BaseRankData BaseRankData {
		set {
			this.baseRank = value;

			UserName.text = baseRank.nickName;
			UserScore.text = baseRank.score.ToString();
            UnionItem.UserCard.Card = baseRank.LeaderCard;
            this.UserRank[0].SetActive(false);
            this.UserRank[1].SetActive(false);
            if (baseRank.rank == 1) { 
			//トロフィー
				this.UserRank[0].SetActive(true);
				this.UserRank[1].SetActive(false);
				this.UserRank[0].GetComponentInChildren<UISprite>().spriteName = "ranking_01";
            }
            else if (baseRank.rank == 2)
            { 
				//トロフィー表示
				this.UserRank[0].SetActive(true);
				this.UserRank[1].SetActive(false);
				this.UserRank[0].GetComponentInChildren<UISprite>().spriteName = "ranking_02";
			}
            else if (baseRank.rank == 3)
            { 
				
				//トロフィー表示
				this.UserRank[0].SetActive(true);
				this.UserRank[1].SetActive(false);
				this.UserRank[0].GetComponentInChildren<UISprite>().spriteName = "ranking_03";
			}
            else
            {
				//それ以外の場合は順位を表示
				this.UserRank[0].SetActive(false);
				this.UserRank[1].SetActive(true);
				this.UserRank[1].GetComponentInChildren<UILabel>().text = baseRank.rank.ToString();
			}
		}
	}
}
