/*
 * Turns support-message responses into BaseSupport objects. Both entry points require result to be
 * true and read the payload one level down, at entry.entry: JsonToList expects an array there and
 * JsonToObject a single object. Each record copies id, index, replyan, word and three integer
 * flags when they are present and non-null.
 */
using System.Collections;
using System.Collections.Generic;


using Prime31;


public class BaseSupport
{
    public int id;
    public int index;
    public string replyan;
    public string word;
    /// <summary>
    /// The three flags are stored as raw integers from the response and are not converted to
    /// booleans here.
    /// </summary>
    public int read_flg;
    public int reply_flg;
    public int finish_flg;

    public BaseSupport()
    {
    }
    public static List<BaseSupport> JsonToList(string json)
    {
        var obj = Prime31.JsonExtensions.dictionaryFromJson(json);
        if ((bool)obj["result"])
        {
            var entry = obj["entry"] as IDictionary<string, object>;
            if (entry.ContainsKey("totalResult"))
            {
                int total;
                int.TryParse(entry["totalResult"].ToString(), out total);
            }
            if (entry.ContainsKey("totalCount"))
            {
                int total;
                int.TryParse(entry["totalCount"].ToString(), out total);
            }
            if (entry.ContainsKey("unreadCount"))
            {
                int total;
                int.TryParse(entry["unreadCount"].ToString(), out total);
            }
            if (entry.ContainsKey("entry"))
            {
                var dataentry = entry["entry"] as List<object>;
                return BaseSupport.ParseList(dataentry);
            }
        }
        // A false result or an inner entry without "entry" gives an empty list, not null.
        return new List<BaseSupport>();
    }

    public static BaseSupport JsonToObject(string json)
    {
        var obj = Prime31.JsonExtensions.dictionaryFromJson(json);
        if ((bool)obj["result"])
        {
            var entry = obj["entry"] as IDictionary<string, object>;
            if (entry.ContainsKey("entry"))
            {
                var dataentry = entry["entry"] as IDictionary<string, object>;
                return BaseSupport.DictToObject(dataentry);
            }

        }
        // Falls back to a new BaseSupport with default fields instead of null, so a caller sees id
        // 0 and null strings.
        return new BaseSupport();

    }


    private static List<BaseSupport> ParseList(List<object> supportlist)
    {
        List<BaseSupport> list = new List<BaseSupport>();

        foreach (object supp in supportlist)
        {
            list.Add(BaseSupport.DictToObject(supp as IDictionary<string, object>));
        }
        return list;
    }



    /// <summary>
    /// Numeric fields go through int.Parse, so a present but non-numeric value throws
    /// FormatException.
    /// </summary>
    private static BaseSupport DictToObject(IDictionary<string, object> supportdict)
    {
        var support = new BaseSupport();
        if (supportdict.ContainsKey("id") && supportdict["id"] != null)
        {
            support.id = int.Parse(supportdict["id"].ToString());
        }
        if (supportdict.ContainsKey("index") && supportdict["index"] != null)
        {
            support.index = int.Parse(supportdict["index"].ToString());
        }
        if (supportdict.ContainsKey("replyan") && supportdict["replyan"] != null)
        {
            support.replyan = supportdict["replyan"].ToString();
        }
        if (supportdict.ContainsKey("word") && supportdict["word"] != null)
        {
            support.word = supportdict["word"].ToString();
        }
        if (supportdict.ContainsKey("read_flg") && supportdict["read_flg"] != null)
        {
            support.read_flg = int.Parse(supportdict["read_flg"].ToString());
        }
        if (supportdict.ContainsKey("reply_flg") && supportdict["reply_flg"] != null)
        {
            support.reply_flg = int.Parse(supportdict["reply_flg"].ToString());
        }
        if (supportdict.ContainsKey("finish_flg") && supportdict["finish_flg"] != null)
        {
            support.finish_flg = int.Parse(supportdict["finish_flg"].ToString());
        }

        return support;

    }
}
