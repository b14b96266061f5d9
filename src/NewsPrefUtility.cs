/*
 * Keeps a per-topic boolean flag in one JSON object stored in PlayerPrefs under NewsPrefKey, keyed
 * by the topic ID as a string. Both write paths rebuild the object from the current
 * TELDAZAUser.Topics, so entries for topics that are no longer listed are dropped. While Topics is
 * null every method does nothing, and IsAutoOpenOff returns false.
 */
using UnityEngine;
using Prime31;
using System.Collections.Generic;

public class NewsPrefUtility  {

    public static readonly string NewsPrefKey = "NEWS_JSON";

	/// <summary>
	/// Drops saved entries whose topic is no longer in TELDAZAUser.Topics; does nothing if nothing was
	/// saved or topics are not loaded.
	/// </summary>
	public static void InitNewsPrefData(){

		if (PlayerPrefs.HasKey (NewsPrefKey) && TELDAZAUser.Topics != null) {

			string json = PlayerPrefs.GetString(NewsPrefKey);
			Dictionary<string, object> savedNewsDic = JsonExtensions.dictionaryFromJson(json);
            Dictionary<string, object> newDic = new Dictionary<string, object>();
            foreach (var topic in TELDAZAUser.Topics)
            {
                string key = topic.topicID.ToString();
                // Entries with null values are dropped together with IDs not in the current topic
                // list.
                if (savedNewsDic.ContainsKey(key) && savedNewsDic[key] != null)
                {
                    newDic[key] = savedNewsDic[key];
                }
            }
			string newJson = JsonExtensions.toJson (newDic);
			PlayerPrefs.SetString (NewsPrefKey, newJson);

		}
	}

	public static void SaveNewsPref(string newTopicId,bool AutoOpenOff){

		if (TELDAZAUser.Topics != null) {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            // With nothing saved yet, the new object holds only the entry being written.
            if (PlayerPrefs.HasKey(NewsPrefKey))
            {
                string json = PlayerPrefs.GetString(NewsPrefKey);
                Dictionary<string, object> savedNewsDic = JsonExtensions.dictionaryFromJson(json);
                foreach (var topic in TELDAZAUser.Topics)
                {
                    string key = topic.topicID.ToString();
                    if (savedNewsDic.ContainsKey(key) && savedNewsDic[key] != null)
                    {
                        dic[key] = savedNewsDic[key];
                    }
                }
            }
			// Written after the filtering, so the given ID is kept even when it is not in the
			// current topic list.
			dic[newTopicId] = AutoOpenOff;

			string newJson = JsonExtensions.toJson (dic);
			PlayerPrefs.SetString (NewsPrefKey, newJson);
			
		}
	}

	public static bool IsAutoOpenOff(string topicId){

		if (TELDAZAUser.Topics != null) {
			if(PlayerPrefs.HasKey(NewsPrefKey)){
				string json = PlayerPrefs.GetString(NewsPrefKey);
				Dictionary<string, object> dic = JsonExtensions.dictionaryFromJson(json);
				if(dic.ContainsKey(topicId) && dic[topicId] != null)
				{
					// Parsing the string form accepts the value whether the JSON reader returns a
					// bool or text; bool.Parse throws on anything other than true or false.
					string str = dic[topicId].ToString();
					return bool.Parse(str);
				}
			}
		}
		// No saved data, no entry for the ID, or null Topics all read as false.
		return false;
	}


}
