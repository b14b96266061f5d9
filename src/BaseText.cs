/*
 * Builds text entries from JSON. JsonToObject parses the whole string into a dictionary, walks its
 * "entry" list and hands each element's dictionary to the constructor, which copies the
 * description and the start and close dates when they are present.
 */
using Prime31;
using System;
using System.Collections.Generic;

public class BaseText
{
  public DateTime StartDate;
  public DateTime EndDate;
  public string Content = string.Empty;

  public BaseText(Dictionary<string, object> dict)
  {
    if (dict.ContainsKey("description") && dict["description"] != null)
      this.Content = dict["description"].ToString();
    if (dict.ContainsKey("start_dt") && dict["start_dt"] != null)
      DateTime.TryParse((string) dict["start_dt"], out this.StartDate);
    if (!dict.ContainsKey("close_dt") || dict["close_dt"] == null)
      return;
    DateTime.TryParse((string) dict["close_dt"], out this.EndDate);
  }

  public static List<BaseText> JsonToObject(string json)
  {
    try
    {
      List<BaseText> baseTextList = new List<BaseText>();
      Dictionary<string, object> dictionary1 = (Dictionary<string, object>) JsonExtensions.dictionaryFromJson(json);
      List<object> objectList = dictionary1["entry"] as List<object>;
      foreach (object obj in objectList)
      {
        Dictionary<string, object> dict = obj as Dictionary<string, object>;
        BaseText baseText = new BaseText(dict);
        baseTextList.Add(baseText);
      }
      return baseTextList;
    }
    catch
    {
      // Any exception returns null rather than an empty list. Examples are a missing "entry" key,
      // or an element that is not a dictionary, which reaches the constructor as null.
      return (List<BaseText>) null;
    }
  }
}
