/*
 * Loads one item's title, description, image and rate from TELDAZAUser.Items or
 * TELDAZAUser.ItemShops, choosing the table by the id prefix "it_" or "is_".
 */
using System.Collections.Generic;

public class BaseItem
{
	public const int MaxRatio = 10000;
	
	public string item_id;
	public string title;
	public string description;
	public string image;
	public int count;
	public int ratio;
	public int rate;
	
	public BaseItem (string sid)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		if (sid.StartsWith("it_")) {
			// An id that is absent from its table returns early, leaving every field, item_id
			// included, at its default.
			if (!TELDAZAUser.Items.ContainsKey(sid)) {
				return;
			}
			dict = TELDAZAUser.Items[sid];
		} else if (sid.StartsWith("is_")) {
			if (!TELDAZAUser.ItemShops.ContainsKey(sid)) {
				return;
			}
			dict = TELDAZAUser.ItemShops[sid];
		}
		
		this.item_id = sid;
		this.title = dict["title"];
		this.description = dict["description"];
		this.image = dict["image"];
		this.rate = 0;
		
		// rate stays 0 when the key is missing, null or empty.
		if (dict.ContainsKey("rate") && dict["rate"] != null && dict["rate"].Length > 0) {
			this.rate = int.Parse(dict["rate"]);
		}
	}
	
	public int id {
		get {
			// Drops the first four characters and parses the rest as an integer.
			return int.Parse(this.item_id.Substring(4));
		}
	}
}
