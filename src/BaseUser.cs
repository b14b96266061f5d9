/*
 * Holds the player's level, stamina, money and score counters, filled from a server JSON reply.
 * JsonToObject checks the reply's result flag and passes its entry object to FromDict. FromDict
 * copies each key that is present into a new instance and keeps the defaults for keys that are
 * absent or null.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class BaseUser
{
    public const int MaxLevel = 99;

    public string Name = String.Empty;

    /// <summary>
    /// Starts at 1. FromDict also turns a parsed 0 back into 1.
    /// </summary>
    public int plv = 1;
    public int pexp;

    public int sta = 0;
    public int max_sta = 0;
    public int max_cards = 0;
    public int money = 0;
    public int money_buy = 0;
    public int money_free = 0;
    public int submoney = 0;
    public int message_count = 0;
    public int best_score = 0;
    public int best_score_weekly = 0;
    public int tutorial = 0;

    /// <summary>
    /// Kept as the raw server strings; no date parsing is done here.
    /// </summary>
    public string sta_start_time = String.Empty;
    public string sta_end_time = String.Empty;

    public BaseUser()
    {
    }

    public static BaseUser FromDict(IDictionary<string, object> dict)
    {
        BaseUser user = new BaseUser ();

        // A null dict returns a default user rather than null, and Name stays empty because the
        // nickname line below is never reached.
        if (dict == null)
            return user;

        // The name is taken from LannoVelConstants.Nickname and is never read from the dict.
        user.Name = LannoVelConstants.Nickname;

        // Each numeric key goes through ToString and then int.Parse. Boxed integers and numeric
        // strings both work, but a value that is not an integer throws.
        if (dict.ContainsKey ("plv") && dict ["plv"] != null)
            user.plv = int.Parse (dict ["plv"].ToString ());

        if (dict.ContainsKey ("pexp") && dict ["pexp"] != null)
            user.pexp = int.Parse (dict ["pexp"].ToString ());

        if (dict.ContainsKey ("sta") && dict ["sta"] != null)
            user.sta = int.Parse (dict ["sta"].ToString ());

        if (dict.ContainsKey ("max_sta") && dict ["max_sta"] != null)
            user.max_sta = int.Parse (dict ["max_sta"].ToString ());

        if (dict.ContainsKey ("max_cards") && dict ["max_cards"] != null)
            user.max_cards = int.Parse (dict ["max_cards"].ToString ());

        if (dict.ContainsKey ("money") && dict ["money"] != null)
            user.money = int.Parse (dict ["money"].ToString ());

        if (dict.ContainsKey ("money_buy") && dict ["money_buy"] != null)
            user.money_buy = int.Parse (dict ["money_buy"].ToString ());

        if (dict.ContainsKey ("money_free") && dict ["money_free"] != null)
            user.money_free = int.Parse (dict ["money_free"].ToString ());

        if (dict.ContainsKey ("submoney") && dict ["submoney"] != null)
            user.submoney = int.Parse (dict ["submoney"].ToString ());

        if (dict.ContainsKey ("message_count") && dict ["message_count"] != null)
            user.message_count = int.Parse (dict ["message_count"].ToString ());

        if (dict.ContainsKey ("best_score") && dict ["best_score"] != null)
            user.best_score = int.Parse (dict ["best_score"].ToString ());

        if (dict.ContainsKey ("best_score_weekly") && dict ["best_score_weekly"] != null)
            user.best_score_weekly = int.Parse (dict ["best_score_weekly"].ToString ());

        if (dict.ContainsKey ("sta_start_time") && dict ["sta_start_time"] != null)
            user.sta_start_time = dict ["sta_start_time"].ToString ();

        if (dict.ContainsKey ("sta_end_time") && dict ["sta_end_time"] != null)
            user.sta_end_time = dict ["sta_end_time"].ToString ();

        if (dict.ContainsKey ("tutorial") && dict ["tutorial"] != null)
            user.tutorial = int.Parse (dict ["tutorial"].ToString ());

        // Only 0 is replaced; a negative plv passes through unchanged.
        if (user.plv == 0)
            user.plv = 1;

        return user;
    }

    public static BaseUser JsonToObject(string json)
    {
        // Indexing "result" needs the key to exist, and the cast needs a bool. A false result
        // returns null. If entry is not a Dictionary<string, object>, the as cast gives null and
        // FromDict returns a default user.
        var dict = json.dictionaryFromJson ();
        if ((bool)dict ["result"] == true)
            return BaseUser.FromDict(dict["entry"] as Dictionary<string, object>);

        return null;
    }
}
