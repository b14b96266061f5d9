/*
 * Keeps a lasting record in PlayerPrefs of certain server calls and of one run's results, so that
 * they can be sent again later. AddLastRequest appends a record of the hash, URL and encrypted
 * body for listed URLs to a LinkedList, stored as base64 BinaryFormatter text under one key.
 * RemoveRequest drops the records whose hash matches a WWW, and RecoverRequest replays the list
 * and empties it. Run results are stored apart as one semicolon-separated string, which
 * RecoverSaveData sends after fetching a one-time code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;

public class NorvaNoAPIRecover : MonoBehaviour
{
	static private System.Action<string> qr;

	static private string PLAYER_PREFS_KEY_SAVE_API = "player_prefs_key_api";
	static private string PLAYER_PREFS_KEY_SAVE_DATA = "player_pref_key_data";
	/// <summary>
	/// Only URLs exactly equal to one of these entries are queued, by ordinal comparison, so
	/// "game/save.php?x=1" would not match.
	/// </summary>
	static private string[] api_list = new string[]
	{
		"game/save.php",
		"game/saveTutorial.php"
	};

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Replays queued requests one at a time, in insertion order, waiting for each call to finish
	/// before taking the next.
	/// </summary>
	public static IEnumerator RecoverRequest()
	{
		LinkedList<string> list_api = null;
		if (PlayerPrefs.HasKey(PLAYER_PREFS_KEY_SAVE_API)) {
			// Throws if the stored text is not valid base64 or the binder rejects a type in it.
			list_api = Deserialize<LinkedList<string>>(PlayerPrefs.GetString(PLAYER_PREFS_KEY_SAVE_API));

			while (list_api.Count > 0)
			{
				NxAPIObject o = new NxAPIObject(list_api.First.Value);
				list_api.RemoveFirst();
				// The shortened list is written back before the call is made, so an entry is
				// already gone from storage even if its call never finishes.
				PlayerPrefs.SetString(PLAYER_PREFS_KEY_SAVE_API, Serialize<LinkedList<string>>(list_api));

				// A record that did not split into exactly three parts comes back with empty url
				// and data, and it is dropped here without being sent.
				if (o.url.Equals(string.Empty) || o.data.Equals(string.Empty))
				{
					continue;
				}
				
				WWW www = SolriZoerver.CallGameServerAPI(o.url, o.data);


				yield return TELDAZAUser.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(() => www,  json => {}, true));
			}

			PlayerPrefs.DeleteKey(PLAYER_PREFS_KEY_SAVE_API);
			PlayerPrefs.Save();
		}

		yield break;
	}

	/// <summary>
	/// Deletes every queued record whose stored hash equals this WWW's GetHashCode, so records that
	/// share a hash value are all removed.
	/// </summary>
	public static IEnumerator RemoveRequest(WWW www)
	{
		LinkedList<string> list_api = null;
		
		int www_hash = www.GetHashCode();
		if (PlayerPrefs.HasKey(PLAYER_PREFS_KEY_SAVE_API)) {
			list_api = Deserialize<LinkedList<string>>(PlayerPrefs.GetString(PLAYER_PREFS_KEY_SAVE_API));

			LinkedListNode<string> node_api = list_api.First;
			bool dirty = false;
			while (node_api != null)
			{
				// Next is read before Remove, because a node that has been removed no longer links
				// to the rest of the list.
				LinkedListNode<string> next_api = node_api.Next;

				NxAPIObject api_object = new NxAPIObject(node_api.Value);
				if (api_object.www == www_hash)
				{
					list_api.Remove(node_api);
					dirty = true;
				}

				node_api = next_api;
			}

			if (dirty) {
				// Deleting the key when the list is empty leaves HasKey false, so later readers
				// skip deserializing.
				if (list_api.Count == 0) {
					PlayerPrefs.DeleteKey(PLAYER_PREFS_KEY_SAVE_API);
				}
				else
				{
					PlayerPrefs.SetString(PLAYER_PREFS_KEY_SAVE_API, Serialize<LinkedList<string>>(list_api));
				}
				
				PlayerPrefs.Save();
			}
		}
		
		yield break;
	}

	/// <summary>
	/// Appends a record for the call only when url is in api_list. Only the WWW's hash code is
	/// kept, and RemoveRequest later matches on it.
	/// </summary>
	public static void AddLastRequest(string url, string data, WWW www)
	{
		bool found_api_list = false;
		foreach (string api in api_list)
		{
			if (api.Equals(url))
			{
				found_api_list = true;
				break;
			}
		}

		if (!found_api_list) return;

		LinkedList<string> list_api = null;
		if (PlayerPrefs.HasKey(PLAYER_PREFS_KEY_SAVE_API)) {
			// When the key is absent a new list is started, so the first call creates the stored
			// entry.
			list_api = Deserialize<LinkedList<string>>(PlayerPrefs.GetString(PLAYER_PREFS_KEY_SAVE_API));
		}
		else
		{
			list_api = new LinkedList<string>();
		}

		NxAPIObject o = new NxAPIObject();
		o.www = www.GetHashCode();
		o.url = url;
		o.data = data;
		// A record reads as "hash;url;cipher", for example "123;game/save.php;<cipher>". The
		// three-part split in NxAPIObject assumes that neither url nor the cipher text contains
		// ';'.
		list_api.AddLast(o.ConvertToSaveString());
		
		PlayerPrefs.SetString(PLAYER_PREFS_KEY_SAVE_API, Serialize<LinkedList<string>>(list_api));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Discards the whole request queue at once; the separate save-data snapshot is left as it is.
	/// </summary>
	public static void DeleteAllRequest()
	{
		PlayerPrefs.DeleteKey(PLAYER_PREFS_KEY_SAVE_API);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Builds a text with a "count:N" line followed by one line for each stored record, or nothing
	/// when the key is absent.
	/// </summary>
	public static void Dump()
	{
		LinkedList<string> list_api = null;
		if (PlayerPrefs.HasKey(PLAYER_PREFS_KEY_SAVE_API)) {
			list_api = Deserialize<LinkedList<string>>(PlayerPrefs.GetString(PLAYER_PREFS_KEY_SAVE_API));

			string dump_string = string.Empty;
			dump_string += "count:" + list_api.Count + "\n";
			if (list_api.Count > 0)
			{
				foreach (string api in list_api)
				{
					dump_string += api + "\n";
				}
			}
		}
	}

	/// <summary>
	/// Overwrites the single stored snapshot, so only the latest run is kept.
	/// </summary>
	public static void SetSaveData(
	                                     int kills,
	                                     int civilKills,
	                                     int combos,
	                                     int distance,
	                                     int maxDamage,
	                                     int totalDamage,
	                                     string questId,
	                                     bool questClear,
	                                     bool bonusClear,
	                                     int helperId,
	                                     int atkType,
	                                     int jump,
	                                     params SolriZoerverKJ.ItemCountPair[] items)
	{
		NxAPISaveObject save_object = new NxAPISaveObject();
		save_object.kills = kills;
		save_object.civilKills = civilKills;
		save_object.combos = combos;
		save_object.distance = distance;
		save_object.maxDamage = maxDamage;
		save_object.totalDamage = totalDamage;
		save_object.questId = questId;
		save_object.questClear = questClear;
		save_object.bonusClear = bonusClear;
		save_object.helperId = helperId;
		save_object.atkType = atkType;
		save_object.jump = jump;
		save_object.items = items;

		PlayerPrefs.SetString(PLAYER_PREFS_KEY_SAVE_DATA, save_object.convertToSaveString());
		PlayerPrefs.Save();
	}

	public static void ClearSaveData()
	{
		PlayerPrefs.DeleteKey(PLAYER_PREFS_KEY_SAVE_DATA);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Fetches a one-time code first and submits the snapshot only when the code text is non-empty.
	/// The key is deleted in both cases, so each snapshot is tried only once.
	/// </summary>
	public static IEnumerator RecoverSaveData()
	{
		if (PlayerPrefs.HasKey(PLAYER_PREFS_KEY_SAVE_DATA))
		{
			NxAPISaveObject save_object = new NxAPISaveObject(PlayerPrefs.GetString(PLAYER_PREFS_KEY_SAVE_DATA));

			string otp = string.Empty;
			// otp is set inside the callback, so it is only read after this yield returns.
			yield return TELDAZAUser.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(
				() => { return SolriZoerverKJ.SaveOtp(); },
				(WWW www) => { otp = www.text; }
				));

			if (!string.IsNullOrEmpty(otp))
			{
				int kills = save_object.kills;
				int civilKills = save_object.civilKills;
				int combos = save_object.combos;
				int distance = save_object.distance;
				int maxDamage = save_object.maxDamage;
				int totalDamage = save_object.totalDamage;
				string questId = save_object.questId;
				bool questClear = save_object.questClear;
				bool bonusClear = save_object.bonusClear;
				int helperId = save_object.helperId;
				int atkType = save_object.atkType;
				int jump = save_object.jump;
				SolriZoerverKJ.ItemCountPair[] items = save_object.items;

				yield return TELDAZAUser.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(
					() => { return SolriZoerverKJ.SaveOtpEnd(otp, questId, 0, combos, 0, questClear, bonusClear); },
					(string json) => { },
					true));
			}

			PlayerPrefs.DeleteKey(PLAYER_PREFS_KEY_SAVE_DATA);
			PlayerPrefs.Save();
		}
	}

	//Serialize / Deserialize
	public static string Serialize<T>(T obj)
	{
		BinaryFormatter binForm = new BinaryFormatter();
		MemoryStream memStream = new MemoryStream();
		binForm.Serialize(memStream, obj);
		// The base64 text holds the stream's whole internal buffer.
		return Convert.ToBase64String(memStream.GetBuffer());
	}
	
	public static T Deserialize<T>(string str)
	{
		BinaryFormatter binForm = new BinaryFormatter();
		// The binder limits deserialization to T, string and string[]; any other type throws a
		// SerializationException.
		binForm.Binder = new AllowedTypesBinder(typeof(T));
		MemoryStream memStream = new MemoryStream(Convert.FromBase64String(str));
		return (T)binForm.Deserialize(memStream);
	}

	private sealed class AllowedTypesBinder : SerializationBinder
	{
		private readonly Type allowedType;

		public AllowedTypesBinder(Type allowedType)
		{
			this.allowedType = allowedType;
		}

		public override Type BindToType(string assemblyName, string typeName)
		{
			// Type.GetType returns null for a name it cannot resolve, and the check below rejects
			// that too.
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if (type != null && (type == allowedType || type == typeof(string) || type == typeof(string[])))
			{
				return type;
			}
			throw new SerializationException("Type not allowed: " + typeName);
		}
	}
}

/// <summary>
/// One queued request: www holds the WWW's hash code, not the object itself.
/// </summary>
public class NxAPIObject
{
	public NxAPIObject()
	{
	}

	/// <summary>
	/// Parses the text made by ConvertToSaveString. int.Parse throws if the first part is not a
	/// number.
	/// </summary>
	public NxAPIObject(string str)
	{
		string[] retVal = str.Split(';');

		if (retVal.Length != 3)
		{
			www = 0;
			url = string.Empty;
			data = string.Empty;
			return;
		}
		www = int.Parse(retVal[0]);
		url = retVal[1];
		data = SolriZoerver.DecryptRJ256(retVal[2]);
	}
	
	public int www {get;set;}
	public string url {get;set;}
	public string data {get;set;}

	/// <summary>
	/// Encrypts the body with the shared key and IV, and the string constructor decrypts it again
	/// with DecryptRJ256.
	/// </summary>
	public string ConvertToSaveString()
	{
		return www + ";" + url + ";" + SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data);
	}
}

public class NxAPISaveObject
{
	/// <summary>
	/// The order of these fields matches the order of positions in the save string.
	/// </summary>
	public int kills;
	public int civilKills;
	public int combos;
	public int distance;
	public int maxDamage;
	public int totalDamage;
	public string questId;
	public bool questClear;
	public bool bonusClear;
	public int helperId;
	public int atkType;
	public int jump;
	public SolriZoerverKJ.ItemCountPair[] items;

	public NxAPISaveObject()
	{
		items = new SolriZoerverKJ.ItemCountPair[0];
	}
	
	/// <summary>
	/// Positions 0–11 are fixed fields, and each later part is an "id:count" item. For example,
	/// "5;0;3;120;40;200;q1;True;False;7;1;2;a:3" gives one item, ("a", 3). Fewer than 12 parts
	/// throws IndexOutOfRangeException.
	/// </summary>
	public NxAPISaveObject(string str)
	{
		string[] str_objects = str.Split(';');

		kills = Convert.ToInt32(str_objects[0]);
		civilKills = Convert.ToInt32(str_objects[1]);
		combos = Convert.ToInt32(str_objects[2]);
		distance = Convert.ToInt32(str_objects[3]);
		maxDamage = Convert.ToInt32(str_objects[4]);
		totalDamage = Convert.ToInt32(str_objects[5]);
		questId = str_objects[6];
		// Only the exact text "True" gives true, which is what bool.ToString writes in
		// convertToSaveString.
		if (str_objects[7].Equals("True")) questClear = true;
		else questClear = false;
		if (str_objects[8].Equals("True")) bonusClear = true;
		else bonusClear = false;
		helperId = Convert.ToInt32(str_objects[9]);
		atkType = Convert.ToInt32(str_objects[10]);
		jump = Convert.ToInt32(str_objects[11]);

		// The number of items is worked out from how many parts remain after the 12 fixed fields.
		if (str_objects.Length > 12)
		{
			int items_count = str_objects.Length - 12;
			items = new SolriZoerverKJ.ItemCountPair[items_count];
			
			for (int i=12; i<str_objects.Length; ++i)
			{
				string item_str = str_objects[i];
				string [] retVal2 = item_str.Split(':');
				SolriZoerverKJ.ItemCountPair pair = new SolriZoerverKJ.ItemCountPair(retVal2[0], Convert.ToInt32(retVal2[1]));
				items[i - 12] = pair;
			}
		}
		else
		{
			items = new SolriZoerverKJ.ItemCountPair[0];
		}
	}

	/// <summary>
	/// Gives one "name=value" line per fixed field, then the items.
	/// </summary>
	public string ToString()
	{
		string str = string.Empty;
		str += "kills=" + kills + "\n";
		str += "civilKills=" + civilKills + "\n";
		str += "combos=" + combos + "\n";
		str += "distance=" + distance + "\n";
		str += "maxDamage=" + maxDamage + "\n";
		str += "totalDamage=" + totalDamage + "\n";
		str += "questId=" + questId + "\n";
		str += "questClear=" + questClear + "\n";
		str += "bonusClear=" + bonusClear + "\n";
		str += "helperId=" + helperId + "\n";
		str += "atkType=" + atkType + "\n";
		str += "jump=" + jump + "\n";

		for (int i=0; i<items.Length; ++i){
			str += "item=" + items[i].itemId + " count=" + items[i].count;
		}

		return str;
	}
	
	/// <summary>
	/// The inverse of the string constructor. Each item is written with a leading ';', so a
	/// snapshot with no items ends at jump, with no trailing separator.
	/// </summary>
	public string convertToSaveString()
	{
		string str = string.Empty;
		str += kills + ";";
		str += civilKills + ";";
		str += combos + ";";
		str += distance + ";";
		str += maxDamage + ";";
		str += totalDamage + ";";
		str += questId + ";";
		str += questClear + ";";
		str += bonusClear + ";";
		str += helperId + ";";
		str += atkType + ";";
		str += jump ;
		
		for (int i=0; i<items.Length; ++i)
		{
			str += ";" + items[i].itemId + ":" + items[i].count;
		}
		
		return str;
	}
}
