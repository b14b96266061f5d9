/*
 * Reads stories from a JSON envelope made of a bool result and an entry array, creating one
 * BaseStory per element. Only id, title, locked, cleared and month are taken from each element,
 * and the other fields keep their defaults.
 */
using System.Collections.Generic;

using Prime31;

public class BaseStory
{
    //ストーリー属性
    public string Id;
    public string Title;

    //クエスト情報
    public List<BaseQuest> Quests = new List<BaseQuest>();

    //UIでの見え方
    public bool Locked;
    public bool Cleared;
    public string TexturePath;

    //プロパティ
    public string Description;
    public int Month;

    /// <summary>
    /// Lookup keys for id and title, set in the constructor; DictToObject reads them from the fresh
    /// instance it creates.
    /// </summary>
    protected string IdKey = string.Empty;
    protected string TitleKey = string.Empty;

    public BaseStory()
    {
        IdKey = "story_id";
        TitleKey = "story_title";
    }

    public static List<BaseStory> JasonToList(string json)
    {
        var obj = Prime31.JsonExtensions.dictionaryFromJson(json);
        if ((bool)obj["result"])
        {
            var storylist = obj["entry"] as List<object>;
            return BaseStory.ParseList(storylist);
        }
        // A false result gives an empty list rather than null.
        return new List<BaseStory>();
    }

    public static List<BaseStory> ParseList(List<object> storylist)
    {
        List<BaseStory> story = new List<BaseStory>();

        foreach (object tmp in storylist)
        {
            story.Add(BaseStory.DictToObject(tmp as IDictionary<string, object>));
        }

        return story;
    }

    public static BaseStory DictToObject(IDictionary<string, object> storydict)
    {
        var story = new BaseStory();

        if (storydict.ContainsKey(story.IdKey) && storydict[story.IdKey] != null)
        {
            story.Id = storydict[story.IdKey].ToString();
        }
        if (storydict.ContainsKey(story.TitleKey) && storydict[story.TitleKey] != null)
        {
            story.Title = storydict[story.TitleKey].ToString();
        }
        if (storydict.ContainsKey("locked") && storydict["locked"] != null)
        {
            // locked and cleared arrive as integers, and any non-zero value means true.
            story.Locked = int.Parse(storydict["locked"].ToString()) == 0 ? false : true;
        }
        if (storydict.ContainsKey("cleared") && storydict["cleared"] != null)
        {
            story.Cleared = int.Parse(storydict["cleared"].ToString()) == 0 ? false : true;
        }
        if (storydict.ContainsKey("month") && storydict["month"] != null)
        {
            story.Month = int.Parse(storydict["month"].ToString());
        }

        return story;
    }


}
