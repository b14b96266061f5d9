using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Keeps the card table (TELDAZAUser.Cards) in PlayerPrefs, so that it is downloaded once.
/// </summary>
public static class CardInformation
{
	const string CardDataKey = "CARD_DATA";

	/// <summary>
	/// An empty table when none was downloaded, so that saving it still marks the cards as read.
	/// </summary>
	public static void InitializeCard()
	{
		if (TELDAZAUser.Cards == null)
		{
			TELDAZAUser.Cards = new Dictionary<string, Dictionary<string, string>>();
		}
	}

	/// <summary>
	/// Written as the JSON rows the table came in, and saved at once.
	/// </summary>
	public static void SaveCards()
	{
		var rows = new List<Dictionary<string, string>>(TELDAZAUser.Cards.Values);
		PlayerPrefs.SetString(CardDataKey, JsonMapper.ToJson(rows));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The saved table by card_id; empty when nothing was saved.
	/// </summary>
	public static Dictionary<string, Dictionary<string, string>> LoadCards()
	{
		return ReadJsonFromFile.GetListofDictionaryFromJson(PlayerPrefs.GetString(CardDataKey, "[]"), "card_id");
	}
}
