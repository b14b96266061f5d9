/*
 * Turns a ranking-reward JSON reply into plain objects and shows them. BaseRankReward.JsonToObject
 * reads the week's start and end and builds one BaseRewardData per rank band, each holding its
 * RewardItem entries. RankRewardList shows one band's rank range and, in Start, makes one
 * RewardPrefab copy per item, passing each item to that copy's RankRewardItem, which fills the
 * count label and the UnionItem icon. The BaseRewardData setter must run before Start, because
 * Start reads the stored band.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

//ランキング
public class BaseRewardData
{
    public string rankStart = string.Empty;
    public string rankEnd = string.Empty;
    public List<RewardItem> ItemsList = new List<RewardItem>();

    //json→Object化
    public BaseRewardData(Dictionary<string, object> dict)
    {
        // A null dictionary leaves both rank strings empty and the item list empty.
        if (dict == null)
        {
            return;
        }
        var list = dict["items"] as List<object>;
        // Missing or null rank keys keep string.Empty, and numbers become text through ToString,
        // so 1 becomes "1".
        if (dict.ContainsKey("rank_start") && dict["rank_start"] != null)
        {
            rankStart = dict["rank_start"].ToString();
        }
        if (dict.ContainsKey("rank_end") && dict["rank_end"] != null)
        {
            rankEnd = dict["rank_end"].ToString();
        }
        foreach (var user in list)
        {
            var itemDict = user as Dictionary<string, object>;
            var item = new RewardItem(itemDict);
            ItemsList.Add(item);
        }
    }
}

public class RewardItem
{
    public string itemID = string.Empty;
    public string itemCount = string.Empty;
    public string desctiption = string.Empty;

    public RewardItem(Dictionary<string, object> dict)
    {
        if (dict == null)
        {
            return;
        }

        if (dict.ContainsKey("item_id") && dict["item_id"] != null)
        {
            itemID = dict["item_id"].ToString();
        }
        if (dict.ContainsKey("count") && dict["count"] != null)
        {
            itemCount = dict["count"].ToString();
        }
        if (dict.ContainsKey("description") && dict["description"] != null)
        {
            desctiption = dict["description"].ToString();
        }
    }
}

public class RankRewardItem : MonoBehaviour
{
    private RewardItem rewardItem;

    public UILabel ItemCount;
    public GameObject CardObj;
    public GameObject ItemObj;
    public UnionItem UnionItem;

    public RewardItem RewardItem
    {
        set
        {
            this.rewardItem = value;
            // The localized Ranking_Reward1 format gets the count as text in its first slot.
            ItemCount.text = string.Format(Localization.Get("Ranking_Reward1") ,rewardItem.itemCount);
            UnionItem.Item = new BaseUnionItem(rewardItem.itemID);
        }
    }
}

//報酬一覧
public class BaseRankReward
{
	public DateTime start_dt;
	public DateTime end_dt;
	public List<BaseRewardData> list = new List<BaseRewardData>();
	
	//json→Object化
	public static BaseRankReward JsonToObject(string json){
		BaseRankReward baserank = new BaseRankReward ();
		var data = (Dictionary<string,object>)json.dictionaryFromJson ();
		// Entries are read only when result is true; otherwise the object comes back with
		// DateTime.MinValue dates and an empty list.
		if ((bool)data ["result"] == true) {
			//ランキング
			var entry = data ["entry"] as Dictionary<string,object> ;
			var list = entry["rewards"] as List<object>;
			if (entry.ContainsKey ("week_start_dt") && entry ["week_start_dt"] != null) {
				// Convert.ToDateTime parses the text using the current culture's date format.
				baserank.start_dt = Convert.ToDateTime(entry ["week_start_dt"].ToString());
			}
			if (entry.ContainsKey ("week_end_dt") && entry ["week_end_dt"] != null) {
				baserank.end_dt = Convert.ToDateTime(entry ["week_end_dt"].ToString());
			}
			foreach (var user in list) {
				var dict  = user as Dictionary<string,object>;
                var rankData = new BaseRewardData(dict);
				baserank.list.Add(rankData);
			}
		}

		return baserank;
	}
}

public class RankRewardList : MonoBehaviour
{
    private BaseRewardData baseRewardData;

    public UILabel RankLabel;

    public GameObject RewardPrefab;
    public GameObject RewardParent;

    public BaseRewardData BaseRewardData
    {
        set
        {
            this.baseRewardData = value;
            // The localized format gets rankStart and rankEnd in its two slots, for example "1"
            // and "10".
            RankLabel.text = string.Format(Localization.Get("Ranking_Text1"), baseRewardData.rankStart ,baseRewardData.rankEnd);
        }
    }
    /// <summary>
    /// Unity calls Start after the setter when the setter runs right after instantiation, so
    /// baseRewardData is already set here.
    /// </summary>
    void Start()
    {
        for (var i = 0; i < baseRewardData.ItemsList.Count; i++)
        {
            var creatObj = Instantiate(RewardPrefab) as GameObject;
            PrefabController.SetParent(creatObj, RewardParent);
            creatObj.GetComponent<RankRewardItem>().RewardItem = this.baseRewardData.ItemsList[i];
        }
    }
}
