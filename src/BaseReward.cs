/*
 * Builds a reward from a server dictionary: a count plus a card or an item, chosen by the prefix
 * of the item id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prime31;

public class BaseReward
{
  public int Count;
  public BaseItem Item;
  public BaseCard Card;
  public UnionItemType UnionItemType;

  public static List <BaseReward> JsonToList(string json)
  {
    List<BaseReward> list = new List<BaseReward>();

    return list;
  }

  public static BaseReward FromDict(IDictionary<string, object> dict)
  {
    // Null input gives null, not an empty reward.
    if(dict == null)
      return null;
    
    BaseReward reward = new BaseReward();

    // An id starting with cr_ sets Card, and one starting with it_ or is_ sets Item. Any other
    // prefix leaves both null, yet the reward is still returned.
    if (dict.ContainsKey("item_id") && dict["item_id"] != null) {
      string id = dict ["item_id"].ToString ();
      if (id.StartsWith ("cr_", StringComparison.Ordinal)){
        reward.Card = new BaseCard(id);
      }
      
      if (id.StartsWith ("it_", StringComparison.Ordinal)){
        reward.Item = new BaseItem(id);
      }

      if (id.StartsWith ("is_", StringComparison.Ordinal)){
        reward.Item = new BaseItem(id);
      }
    }
    
    // If the value is not an integer, TryParse sets Count to 0.
    if (dict.ContainsKey("count") && dict["count"] != null)
      int.TryParse (dict ["count"].ToString (), out reward.Count);
    
    return reward;
  }
}
