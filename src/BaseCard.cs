/*
 * Builds card objects from two sources: the constructor copies master data for a card id out of
 * the TELDAZAUser.Cards table through FromDict, and DictToObject then overlays the values of one
 * owned card, such as its unique id, level, experience and flags, taken from a parsed server
 * entry. JsonToList and ParseList turn a JSON response whose "result" is true into a list of such
 * cards, one per element of "entry". The master table has to be loaded before any card is built,
 * since a missing id yields a card with only default fields. The comparer classes order card lists
 * by level, rarity, card id, type or unique id, and each can be reversed through a shared
 * ascending flag.
 */
using System;
using Prime31;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
/**
 * カードに関する情報
 * カードデータをJSONから取ってきて、管理する
 * */
public class BaseCard
{
	/// <summary>
	/// getCardType matches these against the first four characters of game_chara_atlas; the Machi
	/// value is spelled "mati", so an atlas name must begin with that spelling to count as Machi.
	/// </summary>
	public const string typeNaru  = "naru";
	public const string typeYaya  = "yaya";
	public const string typeHana  = "hana";
	public const string typeTami  = "tami";
	public const string typeMachi = "mati";
	
	public string card_id = string.Empty;
	public int card_uniq_id;
	public string name_jp = string.Empty;
	/// <summary>
	/// Filled from the dictionary key "name_en" in FromDict; its first four letters decide
	/// getCardType and, through it, AttrSpriteName and the CardTypeFirst ordering.
	/// </summary>
	public string game_chara_atlas = string.Empty; // キャラ名(naru_NanaseYua)
	public string name_key = string.Empty;
	public string desc_jp = string.Empty;
	public string desc_en = string.Empty;
	/// <summary>
	/// Derived in FromDict from name_key, with every "::" turned into a line break.
	/// </summary>
	public string shortDesc = string.Empty;
	public string image = string.Empty;
	/// <summary>
	/// A value above zero means the image lives in a numbered card atlas; zero or below selects the
	/// plain texture folder, as TexturePath and Atlas both check.
	/// </summary>
	public int atlas;
	public int rare;
	public int atk_type;
	public string condition;
	/// <summary>
	/// skillId and primaryRate mirror the first target and rate pair loaded into TargetRates.
	/// </summary>
	public int skillId;
	public int primaryRate;
	public int duration;
	public int cool_time;
	public int money;
	public int submoney;
	public int str;
	public int vit;
	public int agi;
	public int dex;
	public int intel;
	public int luk;
	/// <summary>
	/// newcard, firstget, lv, isprotected and exp are set by DictToObject from per-owned-card data
	/// rather than by FromDict; isselected is set by neither.
	/// </summary>
	public bool newcard;
	public bool firstget;
	public int lv;
	public bool isprotected;
	public bool isselected;
	public int exp;
	public string character_id = string.Empty;
	public int fuse_exp;
	public int fireworkType;
	public float card_bright;
	public int card_bright_bonus;
	public int card_piece;
	/// <summary>
	/// Maps a target id to its rate; filled once in FromDict from the paired "target" and "rate"
	/// lists and read through GetRateForTarget.
	/// </summary>
	public Dictionary<int, int> TargetRates = new Dictionary<int, int>();

	/**
	 * 合体
	 * */
	public string evo = string.Empty; // 合体するカードのカードID
	/// <summary>
	/// Lazy cache for GetFusedCard, built from evo on the first call.
	/// </summary>
	private BaseCard evocard;

	public int GetRateForTarget (int target)
	{
		// A target that is not in the table yields 0 instead of a KeyNotFoundException.
		int rate = 0;
		if (TargetRates.ContainsKey(target)) {
			rate = TargetRates[target];
		}

		return rate;
	}

	/**
	 * 1データベースIDを指定して、
	 * TELDAZAUser.Cards[id] の辞書データより
	 * 個々のカードの情報をセットする。
	 * */
	public BaseCard (string id)
	{
		// When the id is absent from TELDAZAUser.Cards, or Cards is null, every field keeps its
		// default, so card_id stays empty and callers get a blank card rather than an exception.
		if (TELDAZAUser.Cards != null && TELDAZAUser.Cards.ContainsKey(id)) {
			FromDict(TELDAZAUser.Cards[id]);
		}
	}

	public float ExpPercent {
		get {
			// lv and exp come only from DictToObject, so a card built from the master id alone
			// passes 0 for both.
			return TELDAZAUser.GetCardExpPercent(this.lv, this.rare, this.exp);
		}
	}

	public const string TextureFolder = "Textures_Game/";
	public const string AtlasFolder = "CardAtlas/";
	public const string AtlasName = "CardAtlas";
	public string TexturePath {
		get {
			// Example: atlas 2 with image "abc" gives "CardAtlas/abc", and atlas 0 gives
			// "Textures_Game/abc"; the atlas number itself is not part of this path.
			if (atlas > 0) {
				return AtlasFolder + image;
			}
			return TextureFolder + image;
		}
	}

	public CardType getCardType ()
	{
		// A game_chara_atlas shorter than four characters gives an empty prefix. Only the first
		// four letters select the type, e.g. "naru_NanaseYua" gives "naru".
		string charaType = game_chara_atlas.Length >= 4 ? game_chara_atlas.Substring(0, 4) : string.Empty;
		
		switch (charaType) {
		case typeNaru:
			return CardType.Naru;
			
		case typeYaya:
			return CardType.Yaya;
			
		case typeHana:
			return CardType.Hana;
			
		case typeTami:
			return CardType.Tami;
			
		case typeMachi:
			return CardType.Machi;
			
		// Any other prefix, including the empty one, falls back to Naru.
		default:
			return CardType.Naru;
		}
	}

	public UIAtlas Atlas {
		get {
			if (atlas > 0) {
				// The prefab name appends the atlas number, so atlas 3 loads
				// "CardAtlas/CardAtlas3"; if that is not found, the shared "Atlas/CardAtlas"
				// prefab is used, as it is when atlas is zero or below.
				GameObject atlaspanel = ResourceLoader.Get<GameObject>(BaseCard.AtlasFolder + BaseCard.AtlasName + atlas);
				if (atlaspanel) {
					return atlaspanel.GetComponent<UIAtlas>();
				}
			}
			return ResourceLoader.Get<GameObject>("Atlas/" + AtlasName).GetComponent<UIAtlas>();
		}
	}

	public float GetHanayakasaRate ()
	{
		return card_bright;
	}

	public int GetHanayakasaBonus ()
	{
		return card_bright_bonus;
	}

	public bool IsSceneShot {
		get {
			// A null or empty image gives false; otherwise the result is true only for an ordinal
			// "cr_i" or "cr_s" prefix.
			if (string.IsNullOrEmpty(image)) {
				return false;
			} else if (image.StartsWith("cr_i", StringComparison.Ordinal)) {
				return true;
			} else if (image.StartsWith("cr_s", StringComparison.Ordinal)) {
				return true;
			}
			return false;
		}
	}

	public string AttrSpriteName {
		get {
			// The CardType's numeric value is reused as a UserCard.AttrSpriteNames value, so the
			// two enums must keep matching numbers for the sprite name to match the type.
			int code = (int)this.getCardType();
			return ((UserCard.AttrSpriteNames)code).ToString();
		}
	}

	public BaseCard GetFusedCard ()
	{
		// Built only once: later changes to evo are not picked up, and an empty or unknown evo
		// still yields a cached blank card rather than null.
		if (this.evocard == null) {
			this.evocard = new BaseCard(this.evo);
		}
		return this.evocard;
	}

	public Dictionary<string, object> ToDict ()
	{
		// Only the two ids are written; every other field is left out.
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("card_uniq_id", this.card_uniq_id);
		dict.Add("card_id", this.card_id);
		return dict;
	}

	/**
	 * 辞書からのデータのセット 
	 * */
	private void FromDict (IDictionary<string, string> dict)
	{
		// Each key below is copied only when it is present and non-null, so absent keys keep the
		// field defaults; numeric fields go through int.Parse, which throws on text that is not an
		// integer.
		if (dict == null)
			return;
		
		/**
		 * カードID
		 * */
		if (dict.ContainsKey("card_id") && dict["card_id"] != null) {
			card_id = dict["card_id"];
		}

		if (dict.ContainsKey("name_jp") && dict["name_jp"] != null) {
			name_jp = dict["name_jp"];
		}
		
		if (dict.ContainsKey("name_en") && dict["name_en"] != null) {
			game_chara_atlas = dict["name_en"];
		}
		
		if (dict.ContainsKey("name_key") && dict["name_key"] != null) {
			name_key = dict["name_key"];
		}
		
		if (dict.ContainsKey("desc_jp") && dict["desc_jp"] != null) {
			desc_jp = dict["desc_jp"];
		}
		
		if (dict.ContainsKey("desc_en") && dict["desc_en"] != null) {
			desc_en = dict["desc_en"];
		}
		
		// name_key is read a second time here to build shortDesc.
		if (dict.ContainsKey("name_key") && dict["name_key"] != null) {
			shortDesc = dict["name_key"].Replace("::", "\n");
		}
		
		// 画像
		if (dict.ContainsKey("image") && dict["image"] != null) {
			image = dict["image"];
		}
		
		// アトラス
		if (dict.ContainsKey("atlas") && dict["atlas"] != null) {
			atlas = int.Parse(dict["atlas"]);
		}

		// レア度
		if (dict.ContainsKey("rare") && dict["rare"] != null) {
			rare = int.Parse(dict["rare"]);
		}
		
		// 攻撃タイプ
		if (dict.ContainsKey("atk_type") && dict["atk_type"] != null) {
			atk_type = int.Parse(dict["atk_type"]);
		}
		
		if (dict.ContainsKey("condition") && dict["condition"] != null) {
			condition = dict["condition"];
		}

		/**
		 * カードのスキルを含めた効果パターンを確定
		 * */
		if (dict.ContainsKey("target") && dict["target"] != null && dict.ContainsKey("rate") && dict["rate"] != null) {
			// Both strings split on any of , ; : _ |. Example: target "3,5" and rate "10|20" give
			// TargetRates {3:10, 5:20}, skillId 3 and primaryRate 10.
			string targetString = dict["target"];
			string rateString = dict["rate"];
			// Empty strings are skipped here because splitting one gives a single empty token that
			// int.Parse would reject.
			if (rateString != null && rateString != string.Empty && targetString != null && targetString != string.Empty) {
				string[] targetToken = targetString.Split(new char[] {',' , ';' , ':' , '_', '|'});
				string[] rateToken = rateString.Split(new char[] {',' , ';' , ':' , '_', '|'});
				// Pairs are taken only when both lists have the same count; a mismatch leaves
				// TargetRates empty and skillId and primaryRate at 0. A repeated target id makes
				// Dictionary.Add throw.
				if (targetToken.Length == rateToken.Length) {
					for (int i = 0; i < targetToken.Length && i < rateToken.Length; i++) {
						this.TargetRates.Add(int.Parse(targetToken[i]), int.Parse(rateToken[i]));
						if (i == 0) {
							this.skillId = int.Parse(targetToken[i]);
							this.primaryRate = int.Parse(rateToken[i]);
						}
					}
				}
			}
		}
		
		if (dict.ContainsKey("character_id") &&
		    dict["character_id"] != null)
		{
			character_id = dict["character_id"];
		}
		// 持続時間
		if (dict.ContainsKey("duration") && dict["duration"] != null) {
			duration = int.Parse(dict["duration"]);
		}
		
		// 休止時間
		if (dict.ContainsKey("cool_time") && dict["cool_time"] != null) {
			cool_time = int.Parse(dict["cool_time"]);
		}
		
		if (dict.ContainsKey("money") && dict["money"] != null) {
			money = int.Parse(dict["money"]);
		}
		
		if (dict.ContainsKey("submoney") && dict["submoney"] != null) {
			submoney = int.Parse(dict["submoney"]);
		}
		
		// 力
		if (dict.ContainsKey("str") && dict["str"] != null) {
			str = int.Parse(dict["str"]);
		}
		
		// 体力
		if (dict.ContainsKey("vit") && dict["vit"] != null) {
			vit = int.Parse(dict["vit"]);
		}
		
		// 足回り
		if (dict.ContainsKey("agi") && dict["agi"] != null) {
			agi = int.Parse(dict["agi"]);
		}
		
		// 器用さ
		if (dict.ContainsKey("dex") && dict["dex"] != null) {
			dex = int.Parse(dict["dex"]);
		}
		
		// 賢さ
		if (dict.ContainsKey("int") && dict["int"] != null) {
			intel = int.Parse(dict["int"]);
		}
		
		// 運
		if (dict.ContainsKey("luk") && dict["luk"] != null) {
			luk = int.Parse(dict["luk"]);
		}
		
		// 合体するカード
		if (dict.ContainsKey("evo") && dict["evo"] != null) {
			evo = dict["evo"];
		}
		
		// fuse_exp 
		if (dict.ContainsKey("fuse_exp") && dict["fuse_exp"] != null) {
			fuse_exp = int.Parse(dict["fuse_exp"]);
		}

		if (dict.ContainsKey("firework_type") && dict["firework_type"] != null) {
			fireworkType = int.Parse(dict["firework_type"]);
		}
	}


	/**
	 * Json テキスト をパースする、
	 * リストを返す
	 * */
	public static List<BaseCard> JsonToList (string json)
	{
		// cdict["result"] must exist and hold a bool, otherwise the lookup or the cast throws; a
		// false result returns an empty list without reading "entry".
		Dictionary<string, object> cdict = Prime31.JsonExtensions.dictionaryFromJson(json);
		
		if ((bool)cdict["result"]) {
			List<object> carddatalist = cdict["entry"] as List<object>;
			return ParseList(carddatalist);
		}
		
		return new List<BaseCard>();
	}

	public static BaseCard DictToObject (IDictionary<string, object> carddict)
	{
		// The JSON value may arrive quoted, so surrounding double quotes are stripped before the
		// id is used as a TELDAZAUser.Cards key.
		BaseCard card = new BaseCard((string)carddict["card_id"].ToString().Trim(new Char[]{'\"'}));
		
		// 取得したカードのユニークid
		if (carddict.ContainsKey("card_uniq_id") && carddict["card_uniq_id"] != null) {
			// Values go through ToString before int.Parse, so both numeric and string JSON values
			// are accepted.
			card.card_uniq_id = int.Parse(carddict["card_uniq_id"].ToString());
		}
		
		// ステートス読み込み時のカードのレベル
		if (carddict.ContainsKey("lv") && carddict["lv"] != null) {
			card.lv = int.Parse((string)carddict["lv"].ToString());
		}
		// 新しく取ったカードかどうか
		if (carddict.ContainsKey("new1") && carddict["new1"] != null) {
			// new1, new2 and protected are integer flags, and any nonzero value means true.
			card.newcard = int.Parse(carddict["new1"].ToString()) != 0;
		}

		// 初めて取得したカードかどうか
		if (carddict.ContainsKey("new2") && carddict["new2"] != null) {
			card.firstget = int.Parse(carddict["new2"].ToString()) != 0;
		}

		// 保護されているかどうか
		if (carddict.ContainsKey("protected") && carddict["protected"] != null) {
			card.isprotected = (int.Parse(carddict["protected"].ToString()) != 0);
		}
		
		if (carddict.ContainsKey("exp") && carddict["exp"] != null) {
			card.exp = int.Parse(carddict["exp"].ToString());
		}

		if (carddict.ContainsKey("card_bright") && carddict["card_bright"] != null) {
			// The invariant culture makes a decimal point, as in "0.5", parse the same on devices
			// whose locale uses a comma.
			card.card_bright = float.Parse(carddict["card_bright"].ToString(), CultureInfo.InvariantCulture);
		}

		if (carddict.ContainsKey("card_bright_bonus") && carddict["card_bright_bonus"] != null) {
			card.card_bright_bonus = int.Parse(carddict["card_bright_bonus"].ToString());
		}

		if (carddict.ContainsKey("card_piece") && carddict["card_piece"] != null) {
			card.card_piece = int.Parse(carddict["card_piece"].ToString());
		}
		return card;
	}

	public static List<BaseCard> ParseList (List<object> cardlist)
	{
		// Keeps the order of the JSON entries; each element is cast with as, so a non-dictionary
		// element reaches DictToObject as null.
		List<BaseCard> entryCards = new List<BaseCard>();
		foreach (object ent in cardlist) {
			entryCards.Add(DictToObject(ent as IDictionary<string, object>));
		}
		
		return entryCards;
	}

	public static string GetSortTypeName (CardSortType stype)
	{
		// The enum member name is the localization key, so renaming a member changes the text that
		// is looked up.
		return Localization.Get(stype.ToString());
	}

	public static string GetViewTypeName (CardViewType vtype)
	{
		return Localization.Get(vtype.ToString());
	}
}

/// <summary>
/// Orders by card_uniq_id only; equal ids compare as 0.
/// </summary>
public class CardUniqIdFirst : BaseCardComparer
{
	public CardUniqIdFirst (bool ascend) : base(ascend)
	{
	}
	
	public override int Compare (BaseCard x, BaseCard y)
	{
		if (x.card_uniq_id.CompareTo(y.card_uniq_id) != 0) {
			// Multiplying by -1 reverses the order: with Ascend false, ids 5 and 9 give -1 * -1 =
			// 1, so 9 sorts first.
			return (Ascend ? 1 : -1) * x.card_uniq_id.CompareTo(y.card_uniq_id);
		}

		return 0;
	}
}

public class CardLvFirst : BaseCardComparer
{
	public CardLvFirst (bool ascend) : base(ascend)
	{
	}
	
	public override int Compare (BaseCard x, BaseCard y)
	{
		if (x.lv.CompareTo(y.lv) != 0) {
			return (Ascend ? 1 : -1) * x.lv.CompareTo(y.lv);
		}
		
		// Ties in level fall back to card_id, which is a culture-sensitive string comparison, and
		// then to card_uniq_id; Ascend flips every key, not just the first.
		if (x.card_id.CompareTo(y.card_id) != 0) {
			return (Ascend ? 1 : -1) * x.card_id.CompareTo(y.card_id);
		}

		if (x.card_uniq_id.CompareTo(y.card_uniq_id) != 0) {
			return (Ascend ? 1 : -1) * x.card_uniq_id.CompareTo(y.card_uniq_id);
		}

		return 0;
	}
}

/// <summary>
/// Orders by card_id, then by card_uniq_id.
/// </summary>
public class CardIdFirst : BaseCardComparer
{
	public CardIdFirst (bool ascend) : base(ascend)
	{
	}
	
	public override int Compare (BaseCard x, BaseCard y)
	{
		if (x.card_id.CompareTo(y.card_id) != 0) {
			return (Ascend ? 1 : -1) * x.card_id.CompareTo(y.card_id);
		}
		if (x.card_uniq_id.CompareTo(y.card_uniq_id) != 0) {
			return (Ascend ? 1 : -1) * x.card_uniq_id.CompareTo(y.card_uniq_id);
		}
		return 0;
	}
}

/// <summary>
/// Uses the same key chain as CardLvFirst, with rare in place of lv.
/// </summary>
public class CardRareFirst : BaseCardComparer
{
	public CardRareFirst (bool ascend) : base(ascend)
	{
	}
	
	public override int Compare (BaseCard x, BaseCard y)
	{
		if (x.rare.CompareTo(y.rare) != 0) {
			return (Ascend ? 1 : -1) * x.rare.CompareTo(y.rare);
		}
		
		if (x.card_id.CompareTo(y.card_id) != 0) {
			return (Ascend ? 1 : -1) * x.card_id.CompareTo(y.card_id);
		}

		if (x.card_uniq_id.CompareTo(y.card_uniq_id) != 0) {
			return (Ascend ? 1 : -1) * x.card_uniq_id.CompareTo(y.card_uniq_id);
		}

		return 0;
	}
}

/// <summary>
/// Shared base of the card comparers; deriving from Comparer&lt;BaseCard&gt; lets an instance be
/// passed to List.Sort. Ascend defaults to true, but the constructor always overwrites it.
/// </summary>
public abstract class BaseCardComparer : Comparer<BaseCard>
{
	
	protected bool Ascend = true;
	
	public BaseCardComparer (bool ascend)
	{
		Ascend = ascend;
	}
}

/// <summary>
/// Sorts by the numeric order of the CardType values from getCardType, then by card_id, then by
/// card_uniq_id.
/// </summary>
public class CardTypeFirst : BaseCardComparer
{
	public CardTypeFirst (bool ascend) : base(ascend)
	{
	}
	
	public override int Compare (BaseCard x, BaseCard y)
	{
		// getCardType is called on both cards at every comparison, so a card without a valid
		// atlas name sorts as Naru.
		if (x.getCardType().CompareTo(y.getCardType()) != 0) {
			return (Ascend ? 1 : -1) * x.getCardType().CompareTo(y.getCardType());
		}
		
		if (x.card_id.CompareTo(y.card_id) != 0) {
			return (Ascend ? 1 : -1) * x.card_id.CompareTo(y.card_id);
		}

		if (x.card_uniq_id.CompareTo(y.card_uniq_id) != 0) {
			return (Ascend ? 1 : -1) * x.card_uniq_id.CompareTo(y.card_uniq_id);
		}

		return 0;
	}
}
