/*
 * Tracks the player's five consumable item counts, marks which ones are selected for the next
 * game, and syncs the counts with the server. Add and consume requests run as coroutines on
 * TELDAZAUser.instance. When the reply arrives, each starts GetUserItemsRoutine, which fetches the
 * counts again and stores a new object in TELDAZAUser.UserItem. Code still holding the old
 * instance keeps the old counts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class BaseUserItem
{
	/// <summary>
	/// Only Bomb is numbered explicitly; the others follow as 2 to 5. AddUserItem and
	/// ConsumeUserItem send the enum name, such as "Bomb", as the item id.
	/// </summary>
	public enum ItemType
	{
		None = 0,
		Bomb = 1,
		Score,
		Time,
		Money,
		Exp
	}

	/// <summary>
	/// Owned counts, assigned only by FromDict.
	/// </summary>
	public int item_bomb;
	public int item_score;
	public int item_time;
	public int item_money;
	public int item_exp;

	/// <summary>
	/// Per-game selection flags, changed through SetGameItem. Server data never writes them.
	/// </summary>
	public bool game_item_bomb;
	public bool game_item_score;
	public bool game_item_time;
	public bool game_item_money;
	public bool game_item_exp;

	public int item_bomb_max  = 99;
	public int item_score_max = 99;
	public int item_time_max  = 99;
	public int item_money_max = 99;
	public int item_exp_max   = 99;

	public BaseUserItem()
	{
	}

	public static BaseUserItem FromDict(IDictionary<string, object> dict)
	{
		BaseUserItem item = new BaseUserItem ();
		// A null dict gives an all-zero object instead of null.
		if (dict == null)
			return item;

		if (dict.ContainsKey ("item_bomb") && dict ["item_bomb"] != null)
			item.item_bomb = int.Parse (dict ["item_bomb"].ToString ());
		if (dict.ContainsKey ("item_score") && dict ["item_score"] != null)
			item.item_score = int.Parse (dict ["item_score"].ToString ());
		if (dict.ContainsKey ("item_time") && dict ["item_time"] != null)
			item.item_time = int.Parse (dict ["item_time"].ToString ());
		if (dict.ContainsKey ("item_money") && dict ["item_money"] != null)
			item.item_money = int.Parse (dict ["item_money"].ToString ());
		if (dict.ContainsKey ("item_exp") && dict ["item_exp"] != null)
			item.item_exp = int.Parse (dict ["item_exp"].ToString ());
		return item;
	}

	/// <summary>
	/// Returns null when result is false; otherwise the entry object goes to FromDict.
	/// </summary>
	public static BaseUserItem JsonToObject(string json)
	{
		var dict = json.dictionaryFromJson ();
		if ((bool)dict ["result"] == true)
			return BaseUserItem.FromDict(dict["entry"] as Dictionary<string, object>);

		return null;
	}

	/// <summary>
	/// None, or any value outside the five items, returns 0.
	/// </summary>
	public int GetUserItemCount(ItemType type)
	{
		switch(type){
		case ItemType.Bomb: return this.item_bomb;
		case ItemType.Exp:  return this.item_exp;
		case ItemType.Money:return this.item_money;
		case ItemType.Score:return this.item_score;
		case ItemType.Time: return this.item_time;
		}

		return 0;
	}

	public bool IsGameItem(ItemType type)
	{
		switch (type) {
		case ItemType.Bomb: return this.game_item_bomb;
		case ItemType.Exp: return this.game_item_exp;
		case ItemType.Money: return this.game_item_money;
		case ItemType.Score: return this.game_item_score;
		case ItemType.Time: return this.game_item_time;
		}

		return false;
	}

	public void SetGameItem(ItemType type, bool value)
	{
		switch (type) {
		case ItemType.Bomb: this.game_item_bomb = value; break;
		case ItemType.Exp:  this.game_item_exp = value; break;
		case ItemType.Money:this.game_item_money = value; break;
		case ItemType.Score:this.game_item_score = value; break;
		case ItemType.Time: this.game_item_time = value; break;
		}
	}

	/// <summary>
	/// The arguments follow the enum order: Bomb, Score, Time, Money, Exp.
	/// </summary>
	public void SetGameItem(bool bomb, bool score, bool time, bool money, bool exp)
	{
		this.game_item_bomb = bomb;
		this.game_item_score = score;
		this.game_item_time = time;
		this.game_item_money = money;
		this.game_item_exp = exp;
	}
	
	/// <summary>
	/// Runs in the background on TELDAZAUser.instance. The new counts appear later on
	/// TELDAZAUser.UserItem, not on this object.
	/// </summary>
	public void GetUserItems()
	{
		TELDAZAUser.instance.StartCoroutine (GetUserItemsRoutine());
	}
	
	public void AddUserItem(ItemType type, int count)
	{
		TELDAZAUser.instance.StartCoroutine (AddUserItemRoutine(type.ToString(), count));
	}
	
	public void ConsumeUserItem(ItemType type, int count)
	{
		TELDAZAUser.instance.StartCoroutine (ConsumeUserItemRoutine(type.ToString(), count));
	}
	
	/// <summary>
	/// Replaces TELDAZAUser.UserItem with a new object, which drops any game_item_* flags set on the
	/// old one.
	/// </summary>
	public static IEnumerator GetUserItemsRoutine()
	{
		yield return TELDAZAUser.instance.StartCoroutine (TELDAZAUser.CallAPIRoutine (() => {
			return SolriZoerver.GetUserItems();
		}, json => {
			TELDAZAUser.UserItem = BaseUserItem.JsonToObject(json);
		}, true));
	}

	/// <summary>
	/// The reply callback ignores its JSON and starts a refetch, so counts change only after a
	/// second request completes.
	/// </summary>
	public static IEnumerator ConsumeUserItemRoutine(string id, int count)
	{
		yield return TELDAZAUser.instance.StartCoroutine (TELDAZAUser.CallAPIRoutine(() => {
			return SolriZoerver.ConsumeUserItem(id, count);
		}, json => {
			TELDAZAUser.instance.StartCoroutine(BaseUserItem.GetUserItemsRoutine());
		}, true));
	}

	/// <summary>
	/// Uses the same refetch-after-reply pattern as ConsumeUserItemRoutine.
	/// </summary>
	public static IEnumerator AddUserItemRoutine(string id, int count)
	{
		yield return TELDAZAUser.instance.StartCoroutine (TELDAZAUser.CallAPIRoutine(() => {
			return SolriZoerver.AddUserItem(id, count);
		}, json => {
			TELDAZAUser.instance.StartCoroutine(BaseUserItem.GetUserItemsRoutine());
		}, true));
	}
}
