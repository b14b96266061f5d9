/*
 * Turns JSON arrays of flat objects into dictionaries keyed by one property's value and fills the
 * shared TELDAZAUser tables with them. Read fills every table once per run, ConditionalRead
 * refreshes only the tables whose DownloadGameData update flag is set and then clears that flag,
 * and card data arrives in pages that are merged into one dictionary and saved, with a PlayerPrefs
 * flag deciding whether to download or load the saved copy.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class ReadJsonFromFile  {
	
	static bool once = true;
	/// <summary>
	/// Walks the LitJson token stream: each object start begins a new row, each scalar is stored as
	/// a string under the last property name, the primary property's value becomes the row key, and
	/// object end adds the row; array tokens are ignored. Example: [{"item_id":5,"name":"a"}] with
	/// primary "item_id" yields {"5": {"item_id":"5","name":"a"}}. A repeated row key or property
	/// name throws from Dictionary.Add.
	/// </summary>
	public static Dictionary<string, Dictionary<string, string>> GetListofDictionaryFromJson(string json, string primary, Dictionary<string, Dictionary<string, string>> list = null )
    {
		
			
		var reader = new JsonReader(json);

		// Passing a dictionary merges rows into it, which is how card pages accumulate.
		if(list==null)
		{
			list = new Dictionary<string, Dictionary<string, string>>() ;
		}
	
		Dictionary<string, string> data = null;
		string key = null;
		bool foundPrimarKey = false;
		string pkValue = null;
        while (reader.Read())
        {
            switch (reader.Token)
            {
                case JsonToken.ArrayStart:
					// NOTHING
					break;
				case JsonToken.ArrayEnd:
					// NOTHING
					break;
						
                case JsonToken.ObjectStart:
                    data = new Dictionary<string, string>();
					break;

                case JsonToken.ObjectEnd:
                    list.Add(pkValue, data );
                    break;
					
				case JsonToken.PropertyName:
					key = reader.Value.ToString();
					if(key == primary){
						foundPrimarKey = true;
					}
					break;

				default:
					// A JSON null is stored as an empty string.
					string value = string.Empty;
					if(reader.Value != null)
					{
						value = reader.Value.ToString();
					}
                    data.Add(key, value);
					
					if(foundPrimarKey)
					{
						pkValue = value;
						foundPrimarKey = false;
					}
					break;
            }

        }
		return list;
     }
	
	public static Dictionary<string, Dictionary<string, string>> GetListOfDictionaryFromFile(string filename, string primary)
	{
		// Reads the named file from the Json folder under Resources as a text asset.
		TextAsset TextAssetForTest = (TextAsset)Resources.Load("Json/"+filename) as TextAsset;
	    Dictionary<string, Dictionary<string, string>> list = GetListofDictionaryFromJson(TextAssetForTest.text, primary);
		return list;
	}
	
	static void GetCardData()
	{
		// A value of 1 means cards were saved earlier, so they are loaded instead of downloaded.
		if(PlayerPrefs.GetInt("CARD_DATA_INITIALIZED")==1)
		{
			TELDAZAUser.Cards = CardInformation.LoadCards();
		}else
		{
			// Starting non-empty lets the loop request page 1; the first request replaces it.
			string json = "test";
			int page=1;
			while( !string.IsNullOrEmpty( json ) )
			{
				json = DownloadGameData.GetCardJSONData(page);
				
				// Example: pages 1 and 2 return data and page 3 is empty, so two pages are merged,
				// then the cards are initialized, saved and flagged, and the loop ends.
				if(!string.IsNullOrEmpty(json))
				{
					if(TELDAZAUser.Cards==null)
					{
						TELDAZAUser.Cards=new Dictionary<string, Dictionary<string, string>>();
					}
					
					GetListofDictionaryFromJson( json, "card_id", TELDAZAUser.Cards);
					page++;
				}else
				{
					CardInformation.InitializeCard();
					CardInformation.SaveCards();
					PlayerPrefs.SetInt("CARD_DATA_INITIALIZED", 1);
				}
			}
		}

	}
	
	/// <summary>
	/// ゲーム開始時のみロードする処理
	/// </summary>
	public static void Read()
	{
		// The static flag limits this to the first call per run; card data loads between stages
		// and items.
		if(once)
		{
			TELDAZAUser.Settings = GetListofDictionaryFromJson( DownloadGameData.GetSettingJSONData(), "key"     );
			TELDAZAUser.Stages   = GetListofDictionaryFromJson( DownloadGameData.GetStageJSONData()  , "stage_id");
			GetCardData();
			TELDAZAUser.Items     = GetListofDictionaryFromJson( DownloadGameData.GetItemJSONData()     , "item_id"    );
			TELDAZAUser.ItemShops = GetListofDictionaryFromJson( DownloadGameData.GetItemShopJSONData() , "item_id"	 );
			TELDAZAUser.PlayerExps = GetListofDictionaryFromJson( DownloadGameData.GetPlayerExpJSONData(), "lv"	 );
			TELDAZAUser.Dialogues = GetListofDictionaryFromJson( DownloadGameData.GetDialogueJSONData(), "id");
			TELDAZAUser.CardExps = GetListofDictionaryFromJson( DownloadGameData.GetCardExpJSONData(), "id");
			once=false;
		}

	}
	
	/// <summary>
	/// 変更があったときだけロードする処理
	/// </summary>
	public static void ConditionalRead()
	{
		if(DownloadGameData.SettingDataUpdate)
		{
			// Clearing also empties the old dictionary object for anything still holding it,
			// before the new one replaces it.
			TELDAZAUser.Settings.Clear();
			TELDAZAUser.Settings = GetListofDictionaryFromJson( DownloadGameData.GetSettingJSONData(), "key"); 
			DownloadGameData.SettingDataUpdate = false;
		}
		
		if(DownloadGameData.StageDataUpdate)
		{
			TELDAZAUser.Stages.Clear();
			TELDAZAUser.Stages = GetListofDictionaryFromJson( DownloadGameData.GetStageJSONData()  , "stage_id");
			DownloadGameData.StageDataUpdate = false;
		}
		
		if(DownloadGameData.CardDataUpdate)
		{
			// Cards is cleared but kept, so GetCardData finds it non-null and merges the fresh
			// pages into the same dictionary.
			TELDAZAUser.Cards.Clear();
			// Resetting the saved flag makes GetCardData download the cards again.
			PlayerPrefs.SetInt("CARD_DATA_INITIALIZED", 0);
			GetCardData();
			
			DownloadGameData.CardDataUpdate = false;
		}
		
		if(DownloadGameData.ItemDataUpdate)
		{
			TELDAZAUser.Items.Clear();
			TELDAZAUser.Items = GetListofDictionaryFromJson( DownloadGameData.GetItemJSONData()     , "item_id");
			DownloadGameData.ItemDataUpdate = false;
		}
		
		if(DownloadGameData.ItemShopDataUpdate)
		{
			TELDAZAUser.ItemShops.Clear();
			TELDAZAUser.ItemShops = GetListofDictionaryFromJson( DownloadGameData.GetItemShopJSONData() , "item_id"	);
			DownloadGameData.ItemShopDataUpdate = false;
		}
		
		// Flags for data not kept in these tables are only reset.
		if(DownloadGameData.ItemSpawnDataUpdate)
		{
			DownloadGameData.ItemSpawnDataUpdate = false;
		}
		
		if(DownloadGameData.EnemyDataUpdate)
		{
			DownloadGameData.EnemyDataUpdate = false;
		}
		
		if(DownloadGameData.EnemySpawnDataUpdate)
		{
			DownloadGameData.EnemySpawnDataUpdate = false;
		}
		
		if(DownloadGameData.ObstacleDataUpdate)
		{
			DownloadGameData.ObstacleDataUpdate = false;
		}
		
		if(DownloadGameData.ObstacleSpawnDataUpdate)
		{
			DownloadGameData.ObstacleSpawnDataUpdate = false;
		}
		
		if(DownloadGameData.PlayerExpDataUpdate)
		{
			TELDAZAUser.PlayerExps.Clear();
			TELDAZAUser.PlayerExps = GetListofDictionaryFromJson( DownloadGameData.GetPlayerExpJSONData(), "lv"	);
			DownloadGameData.PlayerExpDataUpdate = false;
		}
		
		if(DownloadGameData.MigiExpDataUpdate)
		{
			DownloadGameData.MigiExpDataUpdate = false;
		}
		
		if(DownloadGameData.TreasureSpawnDataUpdate)
		{
			DownloadGameData.TreasureSpawnDataUpdate = false;
		}
		
		if(DownloadGameData.DialogueDataUpdate)
		{
			TELDAZAUser.Dialogues.Clear();
			TELDAZAUser.Dialogues = GetListofDictionaryFromJson( DownloadGameData.GetDialogueJSONData(), "id");
			DownloadGameData.DialogueDataUpdate = false;
		}
		
		if(DownloadGameData.CardExpDataUpdate)
		{
			TELDAZAUser.CardExps.Clear();
			TELDAZAUser.CardExps = GetListofDictionaryFromJson( DownloadGameData.GetCardExpJSONData(), "id");
			DownloadGameData.CardExpDataUpdate = false;
		}
	}
	
	
}
