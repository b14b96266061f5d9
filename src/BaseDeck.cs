/*
 * Holds one deck's server record: its id, a leader card id, four other card ids and a main-deck
 * flag, all parsed from a JSON dictionary. Ids default to -1, which the card properties treat as
 * an empty slot. Other ids are looked up in TELDAZAUser.OwnCards by card_uniq_id. JsonToList
 * builds one deck for each entry of a response. The bright property adds up a per-card score over
 * the five slots, taken in display order through getBaseCard.
 */
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class BaseDeck
{
    public int deck_id;
    /// <summary>
    /// -1 marks an empty slot, and the matching card property then returns null without searching.
    /// </summary>
    public int leader_card_id = -1;
    public int card_1_id = -1;
    public int card_2_id = -1;
    public int card_3_id = -1;
    public int card_4_id = -1;
    public bool IsMainDeck;

    /// <summary>
    /// A key is read only when it is present and non-null, through ToString and int.Parse, so a
    /// numeric string or a boxed number both work. A missing key keeps its default, and a null
    /// dictionary leaves every field at its default.
    /// </summary>
    public BaseDeck(Dictionary<string, object> dict)
    {
        if (dict == null)
            return;
        if (dict.ContainsKey("deck_id") && dict["deck_id"] != null)
        {
            deck_id = int.Parse(dict["deck_id"].ToString());
        }
        if (dict.ContainsKey("leader_card_id") && dict["leader_card_id"] != null)
        {
            leader_card_id = int.Parse(dict["leader_card_id"].ToString());
        }
        if (dict.ContainsKey("card_1_id") && dict["card_1_id"] != null)
        {
            card_1_id = int.Parse(dict["card_1_id"].ToString());
        }
        if (dict.ContainsKey("card_2_id") && dict["card_2_id"] != null)
        {
            card_2_id = int.Parse(dict["card_2_id"].ToString());
        }
        if (dict.ContainsKey("card_3_id") && dict["card_3_id"] != null)
        {
            card_3_id = int.Parse(dict["card_3_id"].ToString());
        }
        if (dict.ContainsKey("card_4_id") && dict["card_4_id"] != null)
        {
            card_4_id = int.Parse(dict["card_4_id"].ToString());
        }
        if (dict.ContainsKey("main_flg") && dict["main_flg"] != null)
        {
            // This goes through the write-only main_flg setter, which turns any nonzero value into
            // IsMainDeck = true.
            main_flg = int.Parse(dict["main_flg"].ToString());
        }
        if (dict.ContainsKey("bright") && dict["bright"] != null)
        {
        }
    }

    /// <summary>
    /// For each of the slot indexes 0-4, adds the card's bonus to the base character parameter for
    /// its type, multiplies by the card's rate and truncates before summing. Example: 100 + 20 =
    /// 120 at rate 1.5 gives 180.
    /// </summary>
    public int bright
    {
        get
        {
            int tmp = 0;
            for (int i = 0; i < 5; i++)
            {
                BaseCard card = getBaseCard(i);
                int param = TELDAZAUser.getBaseChara(card.getCardType()).CharaParam + card.GetHanayakasaBonus();
                tmp += (int)(param * card.GetHanayakasaRate());
            }
            return tmp;
        }
    }

    public int main_flg
    {
        set { IsMainDeck = value == 0 ? false : true; }
    }

    /// <summary>
    /// Maps display order to fields. Indexes 0 and 1 are cards 1 and 2, index 2 is the leader in
    /// the middle, and 3 and 4 are cards 3 and 4. Any other index falls back to card 1.
    /// </summary>
    public BaseCard getBaseCard(int no)
    {
        switch (no)
        {
            case 0:
                return DeckCard1;
            case 1:
                return DeckCard2;
            case 2:
                return LeaderCard;
            case 3:
                return DeckCard3;
            case 4:
                return DeckCard4;
            default:
                return DeckCard1;
        }
    }

    public BaseCard LeaderCard
    {
        get
        {
            if (leader_card_id == -1)
            {
                return null;
            }
            // List.Find returns null when no owned card has this id.
            return TELDAZAUser.OwnCards.Find(c => c.card_uniq_id == leader_card_id);
        }
    }
    public BaseCard DeckCard1
    {
        get
        {
            if (card_1_id == -1)
            {
                return null;
            }
            return TELDAZAUser.OwnCards.Find(c => c.card_uniq_id == card_1_id);
        }
    }
    public BaseCard DeckCard2
    {
        get
        {
            if (card_2_id == -1)
            {
                return null;
            }
            return TELDAZAUser.OwnCards.Find(c => c.card_uniq_id == card_2_id);
        }
    }
    public BaseCard DeckCard3
    {
        get
        {
            if (card_3_id == -1)
            {
                return null;
            }
            return TELDAZAUser.OwnCards.Find(c => c.card_uniq_id == card_3_id);
        }
    }
    public BaseCard DeckCard4
    {
        get
        {
            if (card_4_id == -1)
            {
                return null;
            }
            return TELDAZAUser.OwnCards.Find(c => c.card_uniq_id == card_4_id);
        }
    }
    public static List<BaseDeck> JsonToList(string json)
    {
        List<BaseDeck> retList = new List<BaseDeck>();
        Dictionary<string, object> dict = JsonExtensions.dictionaryFromJson(json);
        // Decks are read only when the top level has a "result" key, and that key's value is not
        // inspected; otherwise the list comes back empty. An item that is not a dictionary becomes
        // null through the as cast and yields a deck with default values.
        if (dict.ContainsKey("result"))
        {
            Dictionary<string, object> entry = dict["entry"] as Dictionary<string, object>;
            List<object> decks = entry["decks"] as List<object>;
            foreach (object item in decks)
            {
                Dictionary<string, object> res = item as Dictionary<string, object>;
                BaseDeck baseDeck = new BaseDeck(res);
                retList.Add(baseDeck);
            }
        }
        return retList;
    }
}
