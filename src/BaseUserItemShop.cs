/*
 * Mirrors the player's shop-bought items, keyed by is_ ids, and runs buying and consuming through
 * SolriZoerverKJ coroutines on TELDAZAUser.instance. JsonToObject and FromDict turn the server's
 * entry list into counts. Every consume ends with GetUserItemsRoutine, which replaces
 * TELDAZAUser.UserItemShop and then writes back the static selection flags it saved before the
 * request. BuyRoutine instead updates the user's money from its reply.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// Shop item stock keyed by "is_" ids. The game_item_* selection flags are static, so all instances
/// share them and they survive a replaced TELDAZAUser.UserItemShop.
/// </summary>
public class BaseUserItemShop
{
	/// <summary>
	/// There is no Deck value, so the deck item has a count and an id but cannot be queried or
	/// selected through the enum-based methods.
	/// </summary>
	public enum ItemType
	{
		None = 0,
		Skill = 1,
		Fever,
		Time,
		Hanabi,
		Tidying,
		Exp
	}

	/// <summary>
	/// FromDict compares incoming item_id strings to these exactly.
	/// </summary>
	public readonly static string item_skill_id   = "is_000000";
	public readonly static string item_fever_id   = "is_000001";
	public readonly static string item_time_id    = "is_000002";
	public readonly static string item_hanabi_id  = "is_000003";
	public readonly static string item_tidying_id = "is_000004";
	public readonly static string item_deck_id    = "is_000005";

	public int item_skill;
	public int item_fever;
	public int item_time;
	public int item_hanabi;
	public int item_tidying;
	public int item_deck;

	public static bool game_item_skill;
	public static bool game_item_fever;
	public static bool game_item_time;
	public static bool game_item_hanabi;
	public static bool game_item_tidying;

	public int item_skill_max   = 99;
	public int item_fever_max   = 99;
	public int item_time_max    = 99;
	public int item_hanabi_max  = 99;
	public int item_tidying_max = 99;
	public int item_deck_max    = 99;

	public BaseUserItemShop()
	{
	}

	/// <summary>
	/// Walks the list once. An entry with no item_id is skipped, and one with no count sets its
	/// item to 0. A later entry with the same id overwrites an earlier one, and ids outside these
	/// six are ignored.
	/// </summary>
	public static BaseUserItemShop FromDict(List<object> objList)
	{
		BaseUserItemShop shop = new BaseUserItemShop ();

		foreach(var obj in objList){
			var dict = obj as Dictionary<string, object>;
			if(dict.ContainsKey ("item_id") && dict ["item_id"] != null){
				int count = 0;
				if(dict.ContainsKey ("count") && dict ["count"] != null){
					count = int.Parse(dict ["count"].ToString ());
				}

				string id = dict ["item_id"].ToString ();
				if(id == item_skill_id)   shop.item_skill = count;
				if(id == item_fever_id)   shop.item_fever = count;
				if(id == item_time_id)    shop.item_time  = count;
				if(id == item_hanabi_id)  shop.item_hanabi  = count;
				if(id == item_tidying_id) shop.item_tidying  = count;
				if(id == item_deck_id)    shop.item_deck  = count;
			}
		}

		return shop;
	}

	public static BaseUserItemShop JsonToObject(string json)
	{
		var dict = json.dictionaryFromJson ();
		// Unlike the user-item classes, entry here is a list. If it is not a List<object>, the as
		// cast gives null.
		if ((bool)dict ["result"] == true)
			return BaseUserItemShop.FromDict(dict["entry"] as List<object>);

		return null;
	}

	/// <summary>
	/// Exp and None fall through to 0.
	/// </summary>
	public int GetUserItemCount(ItemType type)
	{
		switch(type){
		case ItemType.Skill: return this.item_skill;
		case ItemType.Fever:  return this.item_fever;
		case ItemType.Time:return this.item_time;
		case ItemType.Hanabi:return this.item_hanabi;
		case ItemType.Tidying: return this.item_tidying;
		}

		return 0;
	}

	/// <summary>
	/// Gives the is_ id for a type. Exp and None give an empty string.
	/// </summary>
	public static string ItemTypeToItemId(ItemType type)
	{
		switch(type){
		case ItemType.Skill: return item_skill_id;
		case ItemType.Fever:  return item_fever_id;
		case ItemType.Time:return item_time_id;
		case ItemType.Hanabi:return item_hanabi_id;
		case ItemType.Tidying: return item_tidying_id;
		}

		return String.Empty;
	}

	public bool IsGameItem(ItemType type)
	{
		switch (type) {
		case ItemType.Skill: return game_item_skill;
		case ItemType.Fever: return game_item_fever;
		case ItemType.Time:  return game_item_time;
		case ItemType.Hanabi:return game_item_hanabi;
		case ItemType.Tidying:return game_item_tidying;
		}

		return false;
	}

	public void SetGameItem(ItemType type, bool value)
	{
		switch (type) {
		case ItemType.Skill: game_item_skill = value; break;
		case ItemType.Fever: game_item_fever = value; break;
		case ItemType.Time:  game_item_time = value; break;
		case ItemType.Hanabi:game_item_hanabi = value; break;
		case ItemType.Tidying:game_item_tidying = value; break;
		}
	}

	public void SetGameItem(bool skill, bool fever, bool time, bool hanabi, bool tidying)
	{
		game_item_skill   = skill;
		game_item_fever   = fever;
		game_item_time    = time;
		game_item_hanabi  = hanabi;
		game_item_tidying = tidying;
	}
	
	public void GetUserItems()
	{
		TELDAZAUser.instance.StartCoroutine (GetUserItemsRoutine());
	}
	
	public static IEnumerator GetUserItemsRoutine()
	{
		// The flags are captured before the request and written back after the new shop object is
		// stored. Any SetGameItem call made while the request is pending is therefore undone.
		bool game_item_skillBuff   = game_item_skill;
		bool game_item_feverBuff   = game_item_fever;
		bool game_item_timeBuff    = game_item_time;
		bool game_item_hanabiBuff  = game_item_hanabi;
		bool game_item_tidyingBuff = game_item_tidying;

		yield return TELDAZAUser.instance.StartCoroutine (TELDAZAUser.CallAPIRoutine (() => {
			return SolriZoerverKJ.GetUserItemShopList();
		}, json => {
			// Stores null when result is false.
			TELDAZAUser.UserItemShop = BaseUserItemShop.JsonToObject(json);

			game_item_skill = game_item_skillBuff;
			game_item_fever = game_item_feverBuff;
			game_item_time  = game_item_timeBuff;
			game_item_hanabi = game_item_hanabiBuff;
			game_item_tidying = game_item_tidyingBuff;
		}, true));
	}

	public IEnumerator ConsumeRoutine()
	{
		// The request is built from the static flags at the moment CallAPIRoutine invokes this
		// function, with count 1 for each selected item. Exactly one selection uses the
		// single-item overload. Zero or several selections use the dictionary overload, so an
		// empty dictionary is passed when nothing is selected.
		yield return TELDAZAUser.instance.StartCoroutine (TELDAZAUser.CallAPIRoutine(() => {
			Dictionary<string, int> dict = new Dictionary<string, int>();
			if(game_item_skill)   dict [BaseUserItemShop.item_skill_id]   = 1;
			if(game_item_fever)   dict [BaseUserItemShop.item_fever_id]   = 1;
			if(game_item_time)    dict [BaseUserItemShop.item_time_id]    = 1;
			if(game_item_hanabi)  dict [BaseUserItemShop.item_hanabi_id]  = 1;
			if(game_item_tidying) dict [BaseUserItemShop.item_tidying_id] = 1;

			if(dict.Count == 1){
				// Returns on the first pass, so only the sole entry is used.
				foreach(var item in dict){
					return SolriZoerverKJ.ConsumeItemShop(item.Key, item.Value);
				}
			}

			return SolriZoerverKJ.ConsumeItemShop(dict);

		}, json => {
			TELDAZAUser.instance.StartCoroutine(BaseUserItemShop.GetUserItemsRoutine());
		}, true));
	}
	
	public static IEnumerator ConsumeRoutine(string id, int count)
	{
		yield return TELDAZAUser.instance.StartCoroutine (TELDAZAUser.CallAPIRoutine(() => {
			return SolriZoerverKJ.ConsumeItemShop(id, count);
		}, json => {
			TELDAZAUser.instance.StartCoroutine(BaseUserItemShop.GetUserItemsRoutine());
		}, true));
	}
	
	/// <summary>
	/// int.Parse throws if either value is not integer text. Item counts are not refetched after a
	/// purchase.
	/// </summary>
	public static IEnumerator BuyRoutine(string id, int count)
	{
		yield return TELDAZAUser.instance.StartCoroutine (TELDAZAUser.CallAPIRoutine(() => {
			return SolriZoerverKJ.BuyItemShop(id, count);
		}, json => {
			TELDAZAUser.User.money = int.Parse(SolriZoerver.GetKeyFromJson(json, "money"));
			TELDAZAUser.User.submoney = int.Parse(SolriZoerver.GetKeyFromJson(json, "submoney"));
		}, true));
	}
}
