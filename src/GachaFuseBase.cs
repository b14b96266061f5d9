/*
 * Holds one card's fuse state as returned by the purchase completion call, plus parsers that build
 * the before and after lists from that response. A field keeps its default unless its key is
 * present and non-null.
 */
using System;
using System.Collections.Generic;
using Prime31;

public class GachaFuseBase
{
	public string card_sid = string.Empty;

	public string card_id = string.Empty;

	public int exp;

	public int lv;

	public float card_bright;

	public int card_bright_bonus;

	public int card_piece;

	public bool fuse_flg;

	public int submoney;

	/// <summary>
	/// Every value is read through ToString, so numbers may arrive as strings or numeric objects. A
	/// null dict yields an object with every field at its default. card_bright uses the invariant
	/// culture, so "1.5" parses the same under any locale. fuse_flg is parsed as an integer: 0
	/// gives false and any other value gives true.
	/// </summary>
	public GachaFuseBase(Dictionary<string, object> dict)
	{
		if (dict == null)
		{
			return;
		}
		if (dict.ContainsKey("card_sid") && dict["card_sid"] != null)
		{
			card_sid = dict["card_sid"].ToString();
		}
		if (dict.ContainsKey("card_id") && dict["card_id"] != null)
		{
			card_id = dict["card_id"].ToString();
		}
		if (dict.ContainsKey("exp") && dict["exp"] != null)
		{
			exp = int.Parse(dict["exp"].ToString());
		}
		if (dict.ContainsKey("lv") && dict["lv"] != null)
		{
			lv = int.Parse(dict["lv"].ToString());
		}
		if (dict.ContainsKey("fuse_flg") && dict["fuse_flg"] != null)
		{
			fuse_flg = Convert.ToBoolean(int.Parse(dict["fuse_flg"].ToString()));
		}
		if (dict.ContainsKey("card_bright") && dict["card_bright"] != null)
		{
			card_bright = float.Parse(dict["card_bright"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
		}
		if (dict.ContainsKey("card_bright_bonus") && dict["card_bright_bonus"] != null)
		{
			card_bright_bonus = int.Parse(dict["card_bright_bonus"].ToString());
		}
		if (dict.ContainsKey("card_piece") && dict["card_piece"] != null)
		{
			card_piece = int.Parse(dict["card_piece"].ToString());
		}
		if (dict.ContainsKey("submoney") && dict["submoney"] != null)
		{
			submoney = int.Parse(dict["submoney"].ToString());
		}
	}

	/// <summary>
	/// Returns an empty list when result is false. Otherwise it returns one GachaFuseBase per item
	/// of entry.fuse.before, in response order.
	/// </summary>
	public static List<GachaFuseBase> BeforeJsonToList(string json)
	{
		List<GachaFuseBase> list = new List<GachaFuseBase>();
		Dictionary<string, object> dictionary = json.dictionaryFromJson();
		if ((bool)dictionary["result"])
		{
			Dictionary<string, object> dictionary2 = dictionary["entry"] as Dictionary<string, object>;
			Dictionary<string, object> dictionary3 = dictionary2["fuse"] as Dictionary<string, object>;
			List<object> list2 = dictionary3["before"] as List<object>;
			foreach (object item in list2)
			{
				Dictionary<string, object> dict = item as Dictionary<string, object>;
				GachaFuseBase gachaFuseBase = new GachaFuseBase(dict);
				list.Add(gachaFuseBase);
			}
		}
		return list;
	}

	/// <summary>
	/// Mirrors BeforeJsonToList but reads entry.fuse.after, so the two lists line up by index for
	/// before/after comparison.
	/// </summary>
	public static List<GachaFuseBase> AfterJsonToList(string json)
	{
		List<GachaFuseBase> list = new List<GachaFuseBase>();
		Dictionary<string, object> dictionary = json.dictionaryFromJson();
		if ((bool)dictionary["result"])
		{
			Dictionary<string, object> dictionary2 = dictionary["entry"] as Dictionary<string, object>;
			Dictionary<string, object> dictionary3 = dictionary2["fuse"] as Dictionary<string, object>;
			List<object> list2 = dictionary3["after"] as List<object>;
			foreach (object item in list2)
			{
				Dictionary<string, object> dict = item as Dictionary<string, object>;
				GachaFuseBase gachaFuseBase = new GachaFuseBase(dict);
				list.Add(gachaFuseBase);
			}
		}
		return list;
	}
}
