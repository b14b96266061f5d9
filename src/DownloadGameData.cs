/*
 * Fetches the server's table of versions, then downloads each table whose kept version differs and
 * stores its "entry" rows as JSON under a prefixed PlayerPrefs key. The new version and the
 * table's update flag are written only when the download callback has run. Cards arrive in
 * numbered pages, and every other table comes through the API that tableAPI maps to its name. The
 * getters read the kept JSON back and give "[]" for a table never stored. PlayerPrefs.Save runs
 * once, after a pass that got its version list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Downloads the game's data tables (settings, stages, cards, items, experience, dialogues…) and
/// keeps them in PlayerPrefs with their versions. The server lists each table's version; a table
/// is fetched again only when its version changes, and its *DataUpdate flag then stays set until
/// ReadJsonFromFile.ConditionalRead has read it. Each table is kept as its JSON rows.
/// </summary>
public static class DownloadGameData
{
	/// <summary>
	/// A table's rows are kept under prefix+name and its version under prefix+name+"_version"; card
	/// page n is kept under prefix+"card_"+n.
	/// </summary>
	const string KeyPrefix = "GameData_";
	/// <summary>
	/// Rows per card request: page 1 asks for rows 1–100, page 2 for rows 101–200.
	/// </summary>
	const int CardPageSize = 100;

	public static bool SettingDataUpdate;
	public static bool StageDataUpdate;
	public static bool CardDataUpdate;
	public static bool ItemDataUpdate;
	public static bool ItemShopDataUpdate;
	public static bool ItemSpawnDataUpdate;
	public static bool EnemyDataUpdate;
	public static bool EnemySpawnDataUpdate;
	public static bool ObstacleDataUpdate;
	public static bool ObstacleSpawnDataUpdate;
	public static bool PlayerExpDataUpdate;
	public static bool MigiExpDataUpdate;
	public static bool TreasureSpawnDataUpdate;
	public static bool DialogueDataUpdate;
	public static bool CardExpDataUpdate;

	public static IEnumerator DownloadJsonData()
	{
		// Stays null when the callback does not run; the check below then ends the routine without
		// writing anything or saving.
		JsonData versions = null;
		yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(SolriZoerverKJ.DataDownload, (json) =>
		{
			versions = JsonMapper.ToObject(json.TrimEnd('\0'))["entry"];
		}, true));
		if (versions == null || !versions.IsObject)
		{
			yield break;
		}
		foreach (string table in versions.Keys)
		{
			string version = versions[table].ToString();
			// Versions compare as strings; an unchanged table is skipped and its flag is left as
			// it was.
			if (PlayerPrefs.GetString(KeyPrefix + table + "_version", string.Empty) == version)
			{
				continue;
			}
			// Gates the version write, so a table whose callback never ran keeps its old version
			// and is tried again on the next pass.
			bool done = false;
			if (table == "card")
			{
				yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(downloadCardPages(() => done = true));
			}
			else
			{
				TELDAZAUser.NetworkAPI api = tableAPI(table);
				// Names with no mapped API store no version, so they come up again on every pass.
				if (api == null)
				{
					continue;
				}
				yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(api, (json) =>
				{
					PlayerPrefs.SetString(KeyPrefix + table, entryRows(json));
					done = true;
				}, true));
			}
			if (done)
			{
				PlayerPrefs.SetString(KeyPrefix + table + "_version", version);
				markUpdated(table);
			}
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Pages of CardPageSize rows from the first, until a page comes back empty; pages kept from
	/// a longer earlier table are dropped.
	/// </summary>
	static IEnumerator downloadCardPages(System.Action onDone)
	{
		int page = 1;
		bool more = true;
		while (more)
		{
			// Row index of the page's first entry: page 3 gives 201 and asks for rows 201–300.
			int first = (page - 1) * CardPageSize + 1;
			yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(() => SolriZoerverKJ.GetCardList(first, first + CardPageSize - 1), (json) =>
			{
				string rows = entryRows(json);
				// An empty page ends the loop and leaves page at the first number that has no
				// rows.
				more = rows != "[]";
				if (more)
				{
					PlayerPrefs.SetString(KeyPrefix + "card_" + page, rows);
					page++;
				}
			}, true));
		}
		// Clears pages left from a longer earlier list: if pages 1–5 were kept and 3 came back
		// now, page is 4, so pages 4 and 5 are deleted; the loop stops at the first missing key.
		for (int stale = page; PlayerPrefs.HasKey(KeyPrefix + "card_" + stale); stale++)
		{
			PlayerPrefs.DeleteKey(KeyPrefix + "card_" + stale);
		}
		onDone();
	}

	/// <summary>
	/// The "entry" rows of a server answer, as JSON text; "[]" when there are none.
	/// </summary>
	static string entryRows(string json)
	{
		JsonData data = JsonMapper.ToObject(json.TrimEnd('\0'));
		// Any answer that is not an object holding an "entry" array counts as no rows.
		if (!data.IsObject || !((IDictionary)data).Contains("entry") || data["entry"] == null || !data["entry"].IsArray)
		{
			return "[]";
		}
		return data["entry"].ToJson();
	}

	static TELDAZAUser.NetworkAPI tableAPI(string table)
	{
		switch (table)
		{
			case "setting": return SolriZoerverKJ.GetSetting;
			case "stage": return SolriZoerverKJ.GetStages;
			case "item": return SolriZoerverKJ.GetItemList;
			case "itemshop": return SolriZoerverKJ.GetItemShopList;
			case "itemspawn": return SolriZoerverKJ.GetItemSpawnData;
			case "enemy": return SolriZoerverKJ.GetEnemyData;
			case "enemyspawn": return SolriZoerverKJ.GetEnemySpawnData;
			case "obstacle": return SolriZoerverKJ.GetObstacleData;
			case "obstaclespawn": return SolriZoerverKJ.GetObstacleSpawnData;
			case "playerexp": return () => SolriZoerverKJ.GetPlayerExpData();
			case "migiexp": return () => SolriZoerverKJ.GetMigiExpData();
			case "treasurespawn": return SolriZoerverKJ.GetTreasureSpawnData;
			case "dialogue": return SolriZoerverKJ.GetDialogue;
			case "cardexp": return () => SolriZoerverKJ.GetCardExpData();
			default: return null;
		}
	}

	static void markUpdated(string table)
	{
		switch (table)
		{
			case "setting": SettingDataUpdate = true; break;
			case "stage": StageDataUpdate = true; break;
			case "card": CardDataUpdate = true; break;
			case "item": ItemDataUpdate = true; break;
			case "itemshop": ItemShopDataUpdate = true; break;
			case "itemspawn": ItemSpawnDataUpdate = true; break;
			case "enemy": EnemyDataUpdate = true; break;
			case "enemyspawn": EnemySpawnDataUpdate = true; break;
			case "obstacle": ObstacleDataUpdate = true; break;
			case "obstaclespawn": ObstacleSpawnDataUpdate = true; break;
			case "playerexp": PlayerExpDataUpdate = true; break;
			case "migiexp": MigiExpDataUpdate = true; break;
			case "treasurespawn": TreasureSpawnDataUpdate = true; break;
			case "dialogue": DialogueDataUpdate = true; break;
			case "cardexp": CardExpDataUpdate = true; break;
		}
	}

	static string kept(string table)
	{
		return PlayerPrefs.GetString(KeyPrefix + table, "[]");
	}

	/// <summary>
	/// Null past the last page.
	/// </summary>
	public static string GetCardJSONData(int page)
	{
		// HasKey is checked first, so callers can read pages 1, 2, … until null.
		return PlayerPrefs.HasKey(KeyPrefix + "card_" + page) ? PlayerPrefs.GetString(KeyPrefix + "card_" + page) : null;
	}

	public static string GetSettingJSONData() { return kept("setting"); }
	public static string GetStageJSONData() { return kept("stage"); }
	public static string GetItemJSONData() { return kept("item"); }
	public static string GetItemShopJSONData() { return kept("itemshop"); }
	public static string GetPlayerExpJSONData() { return kept("playerexp"); }
	public static string GetDialogueJSONData() { return kept("dialogue"); }
	public static string GetCardExpJSONData() { return kept("cardexp"); }
}
