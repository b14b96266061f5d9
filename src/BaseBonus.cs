using System;
using Prime31;

public class BaseBonus
{
    public int day;
    public string item_id;
    public int count;
	public bool Checked;
	public bool IsToday;
	
	private BaseItem Item;
	private BaseCard Card;
	public string SpriteName = string.Empty;
	
	public override string ToString()
	{
		return string.Format(Localization.Get("LoginBonus_string"), Item != null ? Item.title : Card != null ? Card.name_jp : string.Empty, count);
	}
	
	/// <summary>
	/// Item stays unset for ids starting with "cr_" or any other prefix, so ToString names a "cr_"
	/// bonus by its card and leaves the name empty for another prefix; SpriteName stays empty when
	/// no prefix matches.
	/// </summary>
	public static BaseBonus JsonToObject(string json)
	{
		BaseBonus b = new BaseBonus();
		var dict = json.dictionaryFromJson();
		// A failed parse leaves day or count at 0 instead of throwing.
		int.TryParse(dict["day"].ToString(), out b.day);
        b.item_id = dict["item_id"].ToString();
        int.TryParse(dict["count"].ToString(), out b.count);
		
		if(b.item_id.StartsWith("it_"))
		{
			b.Item = new BaseItem(b.item_id);
			b.SpriteName = b.Item.image;
		}
		else if(b.item_id.StartsWith("is_"))
		{
			b.Item = new BaseItem(b.item_id);
			b.SpriteName = b.Item.image;
		}
		else if(b.item_id.StartsWith("cr_"))
		{
			b.Card = new BaseCard(b.item_id);
			b.SpriteName = b.Card.image;
		}
		
        return b;
    }
}
