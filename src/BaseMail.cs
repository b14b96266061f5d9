/*
 * Parses a mail list response. JsonToList expects entry to be the JSON array itself and builds one
 * BaseMail per element. Most numeric and date values are cast to string before parsing, so they
 * must arrive as JSON strings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;

public class BaseMail
{

  public enum MessageType
  {
    Management,
    Gift
  }

  public int message_id;
  public int message_type;
  public string content;
  /// <summary>
  /// Starts as empty so that MailCell's IsNullOrEmpty test treats a missing key and a null value
  /// alike.
  /// </summary>
  public string attach_id = string.Empty;
  public string title;
  public DateTime Date;
  public int readFlag;
  public DateTime ExpireDate;
  public int attach_count;


  public BaseMail (Dictionary<string, object> dict)
  {
    if (dict == null)
      return;
    if (dict.ContainsKey ("message_id") && dict ["message_id"] != null) {
      // The (string) cast accepts only a JSON string; a value parsed as a number throws
      // InvalidCastException.
      message_id = int.Parse ((string)dict ["message_id"]);
    }

    if (dict.ContainsKey ("type") && dict ["type"] != null) {
      message_type = int.Parse ((string)dict ["type"]);
    }

    if (dict.ContainsKey ("title") && dict ["title"] != null) {
      title = dict ["title"].ToString ();
    }

    if (dict.ContainsKey ("message") && dict ["message"] != null) {
      content = dict ["message"].ToString ();
    }

    if (dict.ContainsKey ("attach_id") && dict ["attach_id"] != null) {
      attach_id = dict ["attach_id"].ToString ();
    }

    if (dict.ContainsKey ("attach_count") && dict ["attach_count"] != null) {
      attach_count = int.Parse ((string)dict ["attach_count"]);
    }


    if (dict.ContainsKey ("date") && dict ["date"] != null) {
      // TryParse sets Date to DateTime.MinValue when the text does not parse, and MailCell then
      // shows it as 1/1/1 instead of throwing.
      DateTime.TryParse ((string)dict ["date"], out Date);
    }

    if (dict.ContainsKey ("read") && dict ["read"] != null) {
      // MailCell treats 0 as unread and any other value as read.
      readFlag = int.Parse ((string)dict ["read"]);
    }

    if (dict.ContainsKey ("expire") && dict ["expire"] != null) {
      DateTime.TryParse ((string)dict ["expire"], out ExpireDate);
    }
	}

	public static List<BaseMail> JsonToList(string json)
	{
		List<BaseMail> list = new List<BaseMail>();
		Dictionary<string, object> wrapDict = json.dictionaryFromJson();
		if (wrapDict.ContainsKey ("result")) {
			// Here entry is the list itself, unlike the character and lesson responses, where
			// entry is an object that wraps the list.
			List<object> objList = wrapDict["entry"] as List<object>;
			foreach (object obj in objList) {
				Dictionary<string, object> wsDict = obj as Dictionary<string, object>;
				BaseMail mail = new BaseMail(wsDict);
				list.Add(mail);
			}
		}
		return list;
	}
}
