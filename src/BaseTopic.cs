/*
 * Builds topic entries from a JSON response whose entry is an array of objects. The constructor
 * copies id, title, description, two banner paths, the creation date and the type when each is
 * present and non-null. JsonToObject returns null instead of a partial list if anything throws
 * along the way.
 */
using System;
using System.Collections.Generic;

using Prime31;

/// <summary>
/// トピック情報
/// </summary>
public class BaseTopic
{
    public int topicID;
    public string titleText = string.Empty;
    public string discription = string.Empty;
    public string bannerTexPath_a = string.Empty;
    public string bannerTexPath_b = string.Empty;
    public DateTime CreateDate;
    public int type;

    public BaseTopic(Dictionary<string, object> dict) {
        if (dict.ContainsKey("id") && dict["id"] != null)
        {
            // id must arrive as a string, because the direct cast throws on a boxed number, while
            // type below goes through ToString.
            this.topicID = int.Parse((string)dict["id"]);
        }

        if (dict.ContainsKey("title") && dict["title"] != null)
        {
            this.titleText = (string)dict["title"];
        }

        if (dict.ContainsKey("description") && dict["description"] != null)
        {
            this.discription = (string)dict["description"];
        }

        if (dict.ContainsKey("banner_a") && dict["banner_a"] != null)
        {
            this.bannerTexPath_a = (string)dict["banner_a"];
        }

        if (dict.ContainsKey("banner_b") && dict["banner_b"] != null)
        {
            this.bannerTexPath_b = (string)dict["banner_b"];
        }

        if (dict.ContainsKey("create_dt") && dict["create_dt"] != null)
        {
            // An unparsable date leaves CreateDate as DateTime.MinValue, since TryParse writes
            // that value on failure.
            DateTime.TryParse((string)dict["create_dt"], out this.CreateDate);
        }

        if (dict.ContainsKey("type") && dict["type"] != null)
        {
            this.type = int.Parse(dict["type"].ToString());
        }
    }

    public static List<BaseTopic> JsonToObject(string json)
    {
        try
        {
            var infolist = new List<BaseTopic>();
            var obj = Prime31.JsonExtensions.dictionaryFromJson(json);

            var entrylist = obj["entry"] as List<object>;
            foreach (var tmp in entrylist)
            {
                var tmpdict = tmp as Dictionary<string, object>;
                var info = new BaseTopic(tmpdict);
                infolist.Add(info);
            }

            return infolist;
        }
        catch
        { }
        return null;
    }
}
