/*
 * Resolves a stage id against the TELDAZAUser.Stages string table. It turns the entries map1 to
 * map10 into an ordered BaseMap list and copies the title, the ordering settings and the extra
 * settings. BaseQuest.FromDict keeps a stage only when this list is not empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Stage built by looking up its id in TELDAZAUser.Stages; unknown ids leave only stage_id set, with no
/// maps.
/// </summary>
public class BaseStage {
	public string stage_id;
	public string title;
	/// <summary>
	/// Order follows the key numbers. A skipped key leaves no gap, so a table with only map1 and
	/// map3 gives two entries.
	/// </summary>
	public IList<BaseMap> Maps = new List<BaseMap>();
	public bool is_sequential;	//順番に解放されるか？
	public int repeat_from;		//ループ開始ステージ

	//---------追加情報--------------
    public string thema;	//テーママップ
	public string bgm;
	public string e_spawn_id;
	public string o_spawn_id;
	public string comments;

	public BaseStage(string id) {
        stage_id = id;

        // Checked first because indexing a Dictionary with an unknown key throws
        // KeyNotFoundException.
        if (TELDAZAUser.Stages.ContainsKey(id))
        {
            Dictionary<string, string> dict = TELDAZAUser.Stages[id];
            if (dict.ContainsKey("title"))
            {
                title = dict["title"];
            }
            if (dict.ContainsKey("map1"))
            {
                Maps.Add(new BaseMap(dict["map1"]));
            }
            if (dict.ContainsKey("map2"))
            {
                Maps.Add(new BaseMap(dict["map2"]));
            }
            if (dict.ContainsKey("map3"))
            {
                Maps.Add(new BaseMap(dict["map3"]));
            }
            if (dict.ContainsKey("map4"))
            {
                Maps.Add(new BaseMap(dict["map4"]));
            }
            if (dict.ContainsKey("map5"))
            {
                Maps.Add(new BaseMap(dict["map5"]));
            }
            if (dict.ContainsKey("map6"))
            {
                Maps.Add(new BaseMap(dict["map6"]));
            }
            if (dict.ContainsKey("map7"))
            {
                Maps.Add(new BaseMap(dict["map7"]));
            }
            if (dict.ContainsKey("map8"))
            {
                Maps.Add(new BaseMap(dict["map8"]));
            }
            if (dict.ContainsKey("map9"))
            {
                Maps.Add(new BaseMap(dict["map9"]));
            }
            if (dict.ContainsKey("map10"))
            {
                Maps.Add(new BaseMap(dict["map10"]));
            }
            if (dict.ContainsKey("is_sequential"))
            {
                // Any non-zero value is true; a non-numeric string throws FormatException from
                // int.Parse, as it does for repeat_from below.
                is_sequential = int.Parse(dict["is_sequential"]) == 0 ? false : true;
            }
            if (dict.ContainsKey("repeat_from"))
            {
                repeat_from = int.Parse(dict["repeat_from"]);
            }


            //--------追加部分--------------------------
            if (dict.ContainsKey("thema"))
            {
                thema = dict["thema"];
            }
            if (dict.ContainsKey("bgm"))
            {
                bgm = dict["bgm"];
            }
            if (dict.ContainsKey("comments"))
            {
                comments = dict["comments"];
            }
            //thema	テーママップ
            //bgm	音楽ID
            //e_spawn_id	敵出現テーブルID
            //o_spawn_id	アイテム出現テーブルID
            //comments	説明
            //repeat_from	ループ開始ステージ
            //is_sequential	順番に解放
        }
	}
}
