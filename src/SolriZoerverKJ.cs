/*
 * Wraps game-server endpoints as static methods that each build a query-style parameter string and
 * hand it to SolriZoerver.CallGameServerAPI, returning the pending WWW request for the caller to
 * yield on or poll. BuyGachaAsync is the one method that builds its own POST: it encrypts the
 * parameters, adds headers and puts the session id in the URL. Two coroutines, ConsumeMoney and
 * UpgradeStamina, chain several calls through TELDAZAUser.CallAPIRoutine and pass the purchase id
 * from the first response to the next request. Helpers flatten JSON responses into lists of string
 * dictionaries or lists of integer lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

/// <summary>
/// A MonoBehaviour that holds no instance state; all of its API wrappers and JSON helpers are
/// static and can be called without an attached component.
/// </summary>
public class SolriZoerverKJ : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

	/// <summary>
	/// Pairs an item id string with a count, set together through the constructor.
	/// </summary>
	public struct ItemCountPair
	{
		public string itemId;
		public int count;
		
		public ItemCountPair(string _itemId, int _count)
		{
			itemId = _itemId;
			count = _count;
		}
	};

	/// <summary>
	/// Uses "entry" as the nesting key, so only the literal "entry" key is treated as a child
	/// collection.
	/// </summary>
	public static void GetListOfDictionaryFromJson(List<Dictionary<string, string>> list, string json)
	{
		GetListOfDictionaryFromJson(list, json, "entry");
	}

	/// <summary>
	/// Parses the whole string into a JSONObject and starts the recursive walk at level 0,
	/// appending results to the caller's list without clearing it first.
	/// </summary>
	public static void GetListOfDictionaryFromJson(List<Dictionary<string, string>> list, string json, string entry)
	{
		JSONObject obj = new JSONObject(json);
		_GetListOfDictionaryFromJson(list, obj, 0, entry);
	}
	
	/// <summary>
	/// For an OBJECT it makes one dictionary of its plain keys, recursing into a key equal to entry
	/// or "entry". For an ARRAY it recurses into each element. Any other type adds nothing. Nested
	/// dictionaries are added before their parent because the recursion runs inside the key loop.
	/// Example: {"a":"1","entry":[{"b":"2"},{"b":"3"}]} gives [{b:2},{b:3},{a:1}].
	/// </summary>
	private static void _GetListOfDictionaryFromJson(List<Dictionary<string, string>> list, JSONObject obj, int level, string entry)
	{
		switch (obj.type)
		{
		case JSONObject.Type.OBJECT:
			Dictionary<string, string> dict = new Dictionary<string, string>();
			for (int i = 0; i < obj.list.Count; i++) 
			{
				string key = (string)obj.keys[i];
				JSONObject j = (JSONObject)obj.list[i];
				string indent = "==========".Substring(0, level);
				
				// Keys matching either name lead to recursion, so a custom entry name does not
				// stop "entry" from also being expanded.
				if (key == entry || key == "entry")
				{
					_GetListOfDictionaryFromJson(list, j, level + 1, entry);
				}
				else
				{
					// A string value is stored as is; a number, object or array that has no str is
					// stored as its serialized JSON text. A repeated key makes Dictionary.Add
					// throw.
					dict.Add(key, j.str == null ? j.ToString() : j.str);
				}
			}
			list.Add(dict);
			break;
		case JSONObject.Type.ARRAY:
			foreach(JSONObject j in obj.list)
			{
				_GetListOfDictionaryFromJson(list, j, level + 1, entry);
			}
			break;
		}
	}

	/// <summary>
	/// SendMessage sends these values as their integers through a cast, so the numbers, not the
	/// names, reach the server.
	/// </summary>
	public enum MessageType
	{
		System = 0,
		Gift = 1,
		FriendRequest = 2
	};

	public static WWW GetGachaList()
	{
		return SolriZoerver.CallGameServerAPI("gacha/getGachaList.php");
	}

	public static WWW BuyGachaAsync(int gacha_id)
	{
		return BuyGachaAsync(gacha_id, 1);
	}

	/// <summary>
	/// Unlike the other wrappers, this builds the request itself. The parameter string is encrypted
	/// with the key and IV from LannoVelConstants and sent as the single form field "d". It is
	/// posted with the headers from NxWWW.AddHeaders and the session id in the query string.
	/// </summary>
	public static WWW BuyGachaAsync(int gacha_id, int count)
	{
		WWWForm w = new WWWForm();
		Hashtable h = NxWWW.AddHeaders(w);
		
		string p = "gacha_id=" + gacha_id + "&count=" + count;
		
		w.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, p));
		// The form bytes are read after the field is added, so the encrypted field is part of the
		// body.
		byte[] body = w.data;
		WWW result = new WWW(LannoVelConstants.GameServerUrl + "/api/gacha/buyGachaAsync_kj.php?session=" + NxWWW.sessionId, body, h);
		return result;
	}
	
	/// <summary>
	/// Completes a purchase started by BuyGachaAsync or GetTGacha, using the purchase id taken from
	/// that first response.
	/// </summary>
	public static WWW BuyGachaAsync_end(string purchase_id)
	{
		string p = "purchase_id=" + purchase_id;
		return SolriZoerver.CallGameServerAPI("gacha/buyGachaAsync_end.php", p);
	}
	
	public static WWW DataDownload()
	{
		return SolriZoerver.CallGameServerAPI("login/getGameDataTable_New.php");
	}
	
	public static WWW GetStoryList()
	{
		return SolriZoerver.CallGameServerAPI("story/getStoryList.php");
	}
	
	public static WWW GetQuestDetails(string questID)
	{
		string p = "quest_id=" + questID;
		return SolriZoerver.CallGameServerAPI("story/getQuestDetails.php", p);
	}
	
	public static WWW GetStoryDetails(string storyID)
	{
		string p = "story_id=" + storyID;
		return SolriZoerver.CallGameServerAPI("story/getStoryDetails.php", p);
	}
	
	public static WWW GetEventList()
	{
		return SolriZoerver.CallGameServerAPI("story/getEventList.php");
	}
	
	public static WWW GetEventDetails(string eventID)
	{
		string p = "event_id=" + eventID;
		return SolriZoerver.CallGameServerAPI("story/getEventDetails.php", p);
	}
	public static WWW GetPracticeEventList()
	{
		return SolriZoerver.CallGameServerAPI("story/getPracticeEventList.php");
	}
	
	public static WWW GetPracticeEventDetails(string eventID)
	{
		string p = "pr_event_id=" + eventID;
		return SolriZoerver.CallGameServerAPI("story/getPracticeEventDetails.php", p);
	}
	
	public static WWW GetEnemyData()
	{
		return SolriZoerver.CallGameServerAPI("game/getEnemyData.php");
	}
	
	public static WWW GetEnemySpawnData()
	{
		return SolriZoerver.CallGameServerAPI("game/getEnemySpawnData.php");
	}
	
	public static WWW GetItemSpawnData()
	{
		return SolriZoerver.CallGameServerAPI("item/getItemSpawnData.php");
	}
	
	public static WWW GetObstacleData()
	{
		return SolriZoerver.CallGameServerAPI("game/getObstacleData.php");
	}
	
	public static WWW GetObstacleSpawnData()
	{
		return SolriZoerver.CallGameServerAPI("game/getObstacleSpawnData.php");
	}
	
	/// <summary>
	/// The default limit of 0 is still sent, as "limit=0"; the same holds for the other experience
	/// tables below.
	/// </summary>
	public static WWW GetPlayerExpData(int limit = 0)
	{
		string p = "limit=" + limit;
		return SolriZoerver.CallGameServerAPI("game/getPlayerExpData.php", p);
	}

	public static WWW GetCardExpData(int limit = 0)
	{
		string p = "limit=" + limit;
		return SolriZoerver.CallGameServerAPI("game/getCardExpData.php", p);
	}

	public static WWW GetMigiExpData(int limit = 0)
	{
		string p = "limit=" + limit;
		return SolriZoerver.CallGameServerAPI("game/getMigiExpData.php", p);
	}
	
	public static WWW GetTreasureSpawnData()
	{
		return SolriZoerver.CallGameServerAPI("stage/getTreasureSpawnData.php");
	}
	
	public static WWW GetSpecialQuests()
	{
		return SolriZoerver.CallGameServerAPI("game/getSpecialQuests.php");
	}
	
	public static WWW ClearQuest(string questID)
	{
		string p = "quest_id=" + questID;
		return SolriZoerver.CallGameServerAPI("game/clearQuest.php", p);
	}

	public static WWW GetStages()
	{
		return SolriZoerver.CallGameServerAPI("stage/getStages.php");
	}

	public static WWW GetAssetBundleList(string stageName, string os)
	{
		string p = "stage_name=" + stageName + "&os=" + os;
		return SolriZoerver.CallGameServerAPI("login/getAssetBundleList.php", p);
	}

	// Message API
	public static WWW SendMessage(int userID, MessageType type, string title, string message, string attachID, int attachCount)
	{
		// The title and message are URL-escaped before they are joined into the string, so any
		// "&" or "=" inside them stays part of the value.
		string p = "user_id=" + userID + "&type=" + (int)type + "&title=" + WWW.EscapeURL(title) + "&message=" + WWW.EscapeURL(message);
		// Attachment id and count are appended unescaped after the escaped text fields.
		p += "&attach_id=" + attachID + "&attach_count=" + attachCount;
		return SolriZoerver.CallGameServerAPI("message/sendMessage.php", p);
	}

	public static WWW GetMessageList()
	{
		return SolriZoerver.CallGameServerAPI("message/getMessageList.php");
	}

	/// <summary>
	/// Wraps the single id in an array, so the request uses the same id00 field as a batch read.
	/// </summary>
	public static WWW ReadMessage(int messageID)
	{
		return ReadMessage(new int[] {messageID});
	}
	
	/// <summary>
	/// Needs at least one id, since the first is read directly as id00. Later ids get two-digit
	/// indexes, so [5, 9, 12] becomes "id00=5&amp;id01=9&amp;id02=12".
	/// </summary>
	public static WWW ReadMessage(int[] messageIDs)
	{
		string p = string.Format("id00={0}", messageIDs[0]);
		for (int i = 1; i < messageIDs.Length; i++)
		{
			p += string.Format("&id{0:00}={1}", i, messageIDs[i]);
		}
		return SolriZoerver.CallGameServerAPI("message/readMessage.php", p);
	}
	
	/// <summary>
	/// Builds the same numbered id list as ReadMessage but sends it to the gift-message delete
	/// endpoint.
	/// </summary>
	public static WWW DeleteMessages(int[] messageIDs)
	{
		string p = string.Format("id00={0}", messageIDs[0]);
		for (int i = 1; i < messageIDs.Length; i++)
		{
			p += string.Format("&id{0:00}={1}", i, messageIDs[i]);
		}
		return SolriZoerver.CallGameServerAPI("message/deleteGiftMessages.php", p);
	}

	/// <summary>
	/// Deletes one message under the field name message_id, unlike the numbered fields used by
	/// DeleteMessages.
	/// </summary>
	public static WWW DeleteMessage(int messageID)
	{
		string p = "message_id=" + messageID;
		return SolriZoerver.CallGameServerAPI("message/deleteMessage.php", p);
	}

	public static WWW GetInvitationCode()
	{
		return SolriZoerver.CallGameServerAPI("invitation/getInvitationCode.php");
	}

	public static WWW GetInvitationReward(string invitationCode)
	{
		string p = "inv_code=" + invitationCode;
		return SolriZoerver.CallGameServerAPI("invitation/getInvitationReward.php", p);
	}

	public static WWW SendInvitation(int friendID)
	{
		string p = "friend_id=" + friendID;
		return SolriZoerver.CallGameServerAPI("friend/sendInvitation.php", p);
	}

	public static WWW GetFriendInvitationSentAcceptList()
	{
		return SolriZoerver.CallGameServerAPI("friend/getFriendInvitationSentAcceptList.php");
	}

	public static WWW AcceptInvitation(int friendID, bool accept, int messageID)
	{
		// Concatenating a bool writes "True" or "False", not 1 or 0, so accept is sent as that
		// text.
		string p = "friend_id=" + friendID + "&accept=" + accept + "&message_id=" + messageID;
		return SolriZoerver.CallGameServerAPI("friend/acceptInvitation.php", p);
	}

	public static WWW DeleteFriend(int friendID)
	{
		string p = "friend_id=" + friendID;
		return SolriZoerver.CallGameServerAPI("friend/deleteFriend.php", p);
	}

	public static WWW SearchFriend(int friendID)
	{
		string p = "friend_id=" + friendID;
		return SolriZoerver.CallGameServerAPI("friend/searchFriend.php", p);
	}

	public static WWW GetHelperList()
	{
		return SolriZoerver.CallGameServerAPI("friend/getHelperList.php");
	}

	public static WWW GetFriendList()
	{
		return SolriZoerver.CallGameServerAPI("friend/getFriendList.php");
	}
	
	public static WWW GetCardList(int minVal, int maxVal)
	{
		string p = "min_val=" + minVal + "&max_val=" + maxVal;
		return SolriZoerver.CallGameServerAPI("card/getCardList.php", p);
	}
	
	public static WWW GetUserCardList()
	{
		return SolriZoerver.CallGameServerAPI("card/getUserCardList.php");
	}

	/// <summary>
	/// As in AcceptInvitation, new1 and new2 are sent as "True" or "False". uniqId defaults to 0
	/// and is always included.
	/// </summary>
	public static WWW ResetCardNewStatus(bool new1, bool new2, int uniqId = 0)
	{
		string p = "new1=" + new1 + "&new2=" + new2 + "&id=" + uniqId;
		return SolriZoerver.CallGameServerAPI("card/resetNewStatus.php", p);		
	}
	
	/// <summary>
	/// The flag is sent as 1 or 0 and each id gets a two-digit index starting at 00. Example: ids
	/// [3, 8] with true gives "protected=1&amp;id00=3&amp;id01=8". An empty array sends only the
	/// flag.
	/// </summary>
	public static WWW SetProtectedCard(int[] ids, bool protcted)
	{
		int p = (protcted ? 1 : 0);
		string s = "protected=" + p;
		for (int i = 0; i < ids.Length; i++)
		{
			s += string.Format("&id{0:00}={1}", i, ids[i]);
		}
		return SolriZoerver.CallGameServerAPI("card/setProtectedCard.php", s);
	}
	
	public static WWW LoadUserTeam()
	{
		return SolriZoerver.CallGameServerAPI("game/loadUserTeam.php");
	}
	
	public static WWW GetStageArea()
	{
		return SolriZoerver.CallGameServerAPI("stage/getStageArea.php");
	}
	public static WWW GetMapPoints(int area_id)
	{
		string p = "area_id=" + area_id;
		return SolriZoerver.CallGameServerAPI("map/getMapPoints.php", p);
	}
	public static WWW GetSkillList()
	{
		return SolriZoerver.CallGameServerAPI("skill/getSkills.php");
	}
	public static WWW GetMapConnections(int area_id)
	{
		string p = "area_id=" + area_id;
		return SolriZoerver.CallGameServerAPI("map/getMapConnections.php", p);
	}
	
	public static WWW Load()
	{
		return SolriZoerver.CallGameServerAPI("game/load.php");
	}
	
	public static WWW SaveEventDataOtp()
	{
		return SolriZoerver.CallGameServerAPI("game/saveEventDataOtp.php");
	}
	
	/// <summary>
	/// Sends the one-time value from an earlier SaveEventDataOtp response with the event id and
	/// points, unescaped.
	/// </summary>
	public static WWW SavePointEventDataOtpEnd(string otp, string eventId, int point)
	{
		string p = "otp=" + otp + "&event_id=" + eventId + "&point=" + point;
		return SolriZoerver.CallGameServerAPI("game/saveEventDataOtpEnd.php", p);
	}
	
	public static WWW SaveOtp()
	{
		return SolriZoerver.CallGameServerAPI("game/saveOtp.php");
	}
	
	/// <summary>
	/// A null questId is sent as "0". The bools become 1 or 0. The otp is read from the decrypted
	/// text rather than taken as a parameter, so encryptedText must decrypt to JSON with an "otp"
	/// key, such as a SaveOtp response.
	/// </summary>
	public static WWW SaveOtpEnd(string encryptedText, string questId, int score, int combos, int piece, bool questClear, bool bonusClear)
	{
		if (questId == null)
			questId = "0";
		
		int qc = (questClear ? 1 : 0);
		int bc = (bonusClear ? 1 : 0);
		string p = "quest_id=" + questId + "&score=" + score + "&combos=" + combos + "&piece=" + piece + "&quest_clear=" + qc + "&bonus_clear=" + bc;
		
		string text = SolriZoerver.DecryptRJ256(encryptedText);
		string otp = SolriZoerver.GetKeyFromJson(text, "otp");
		
		p += "&otp=" + otp;
		return SolriZoerver.CallGameServerAPI("game/saveOtpEnd.php", p);
	}

	public static WWW SaveTutorial(int tutorial)
	{
		string p = "tutorial=" + tutorial;
		return SolriZoerver.CallGameServerAPI("game/saveTutorial.php", p);
	}

	public static WWW SetLeaderCard(int leaderCard)
	{
		string p = "leader_id=" + leaderCard;
		return SolriZoerver.CallGameServerAPI("game/setLeaderCard.php", p);
	}

	/// <summary>
	/// Flattens the response with GetListOfDictionaryFromJson, then turns each dictionary's keys
	/// starting with "id" into integers and keeps only those at or above 0.
	/// </summary>
	public static void GetListOfListFromJson(List<List<int>> listOfList, string json)
	{
		List<Dictionary<string, string>> listIdx = new List<Dictionary<string, string>>();
		
		GetListOfDictionaryFromJson(listIdx, json);
		// Declared outside the loop, so a dictionary with no team_id reuses the team id from an
		// earlier dictionary, once one has been seen.
		int _teamId = -1;
		foreach (Dictionary<string, string> d in listIdx)
		{
			List<int> list = new List<int>();
			foreach (KeyValuePair<string, string> kp in d)
			{
				if (kp.Key == "team_id")
				{
					_teamId = int.Parse(kp.Value);
					// Pads the outer list with empty lists until the index exists. Example:
					// team_id 2 on an empty list adds three lists, so slot 2 can be assigned.
					while (listOfList.Count <= _teamId)
						listOfList.Add(new List<int>());
				}
				if (kp.Key.Substring(0, 2) == "id")
				{
					int val = int.Parse(kp.Value);
					if (val >= 0)
						list.Add(val);
				}
			}
			// A dictionary with no valid ids changes nothing. Otherwise the list is appended when
			// no team id has been seen, or replaces the list at that team's index.
			if (list.Count > 0)
			{
				if (_teamId < 0)
					listOfList.Add(list);
				else
					listOfList[_teamId] = list;
			}
		}
	}

	/// <summary>
	/// Ids are numbered without padding ("id0", "id1"), unlike the two-digit fields elsewhere.
	/// Example: team 1 with [4, 7] gives "team_id=1&amp;id0=4&amp;id1=7".
	/// </summary>
	public static WWW SaveUserTeam(int teamId, List<int> ids)
	{
		string p = "team_id=" + teamId;
		for (int i = 0; i < ids.Count; i++)
		{
			p += "&id" + i + "=" + ids[i];
		}
		return SolriZoerver.CallGameServerAPI("game/saveUserTeam.php", p);
	}

	/// <summary>
	/// The ampersand goes only between fields, so the string starts with "id00". An empty list
	/// sends an empty parameter string.
	/// </summary>
	public static WWW SellUserCard(List<int> ids)
	{
		string p = string.Empty;
		for (int i = 0; i < ids.Count; i++)
		{
			if (i > 0)
				p += "&";
			p += string.Format("id{0:00}={1}", i, ids[i]);
		}
		return SolriZoerver.CallGameServerAPI("card/sellUserCard.php", p);
	}
	
	/// <summary>
	/// For three ids this fixed-arity overload is chosen over the params one, and both produce
	/// "base=10&amp;id00=1&amp;id01=2&amp;id02=3" for base 10 and ids 1, 2, 3.
	/// </summary>
	public static WWW FuseUserCard(int baseId, int id00, int id01, int id02)
	{
		string p = "base=" + baseId + "&id00=" + id00 + "&id01=" + id01 + "&id02=" + id02;
		return SolriZoerver.CallGameServerAPI("card/fuseUserCard.php", p);
	}

	/// <summary>
	/// Takes any number of ids, each with a two-digit index; with none, only base is sent.
	/// </summary>
	public static WWW FuseUserCard(int baseId, params int[] ids)
	{
		string p = "base=" + baseId;
		for (int i = 0; i < ids.Length; i++)
		{
			p += string.Format("&id{0:00}={1}", i, ids[i]);
		}

		return SolriZoerver.CallGameServerAPI("card/fuseUserCard.php", p);
	}
	
	public static WWW GetStageList(int areaId, int pointId)
	{
		string p = "area_id=" + areaId + "&point_id=" + pointId;
		return SolriZoerver.CallGameServerAPI("stage/getStageList.php", p);
	}
	
	/// <summary>
	/// Same endpoint as the two-argument overload, with point_id left out of the request.
	/// </summary>
	public static WWW GetStageList(int areaId)
	{
		string p = "area_id=" + areaId;
		return SolriZoerver.CallGameServerAPI("stage/getStageList.php", p);
	}
	
	public static WWW GetStageData(int areaId, int pointId, int stageId, int stageDataId)
	{
		string p = "area_id=" + areaId + "&point_id=" + pointId + "&stage_id=" + stageId + "&stage_data_id=" + stageDataId;
		return SolriZoerver.CallGameServerAPI("stage/getStageData.php", p);
	}
	
	/// <summary>
	/// The flag is sent as "1" or "0".
	/// </summary>
	public static WWW ClearStage(bool clear)
	{
		string c = (clear ? "1" : "0");
		string p = "clear=" + c;
		return SolriZoerver.CallGameServerAPI("stage/clearStage.php", p);
	}

	public static WWW Get3Cards(int questId)
	{
		string p = "quest_id=" + questId;
		return SolriZoerver.CallGameServerAPI("card/get3Cards.php", p);
	}
	
	/// <summary>
	/// The keep flags become 1 or 0 and are added after all three ids, so the field order is fixed
	/// whatever the arguments.
	/// </summary>
	public static WWW ShuffleCards(int uniqId1, bool keep1, int uniqId2, bool keep2, int uniqId3, bool keep3)
	{
		int k1 = (keep1 ? 1 : 0);
		int k2 = (keep2 ? 1 : 0);
		int k3 = (keep3 ? 1 : 0);

		string p = "uniq_id1=" + uniqId1 + "&uniq_id2=" + uniqId2 + "&uniq_id3=" + uniqId3;
		p += "&keep1=" + k1 + "&keep2=" + k2 + "&keep3=" + k3;
		return SolriZoerver.CallGameServerAPI("card/shuffleCards.php", p);
	}
	
	public static WWW GetUserDeck(int deck_id)
	{
		string p = "deck_id=" + deck_id;
		return SolriZoerver.CallGameServerAPI("card/getDeck.php", p);
	}
	
	/// <summary>
	/// Calls the same endpoint as GetUserDeck with no deck_id parameter.
	/// </summary>
	public static WWW GetAllUserDeck()
	{
		return SolriZoerver.CallGameServerAPI("card/getDeck.php");
	}
	
	// if a parameter is -1, it will be ignored
	public static WWW SetUserDeck(int deck_id, int leader_card_id, int card_1_id, int card_2_id, int card_3_id, int card_4_id)
	{
		string p = "deck_id=" + deck_id
			+ "&leader_card_id=" + (leader_card_id != -1 ? leader_card_id.ToString() : string.Empty)
				+ "&card_1_id=" + (card_1_id != -1 ? card_1_id.ToString() : string.Empty)
				+ "&card_2_id=" + (card_2_id != -1 ? card_2_id.ToString() : string.Empty)
				+ "&card_3_id=" + (card_3_id != -1 ? card_3_id.ToString() : string.Empty)
				+ "&card_4_id=" + (card_4_id != -1 ? card_4_id.ToString() : string.Empty);
		return SolriZoerver.CallGameServerAPI("card/setDeck.php", p);
	}
	
	public static WWW SetUserMainDeckId(int deck_id)
	{
		string p = "deck_id=" + deck_id;
		return SolriZoerver.CallGameServerAPI("card/setMainDeckId.php", p);
	}
	
	public static WWW GetUserTCards()
	{
		return SolriZoerver.CallGameServerAPI("tcard/getUserTCards.php");
	}
	
	public static WWW AddUserTCards(int rare, int count)
	{
		string p = "rare=" + rare + "&count=" + count;
		return SolriZoerver.CallGameServerAPI("tcard/addUserTCards.php", p);
	}
	
	/// <summary>
	/// Runs in two steps on the TELDAZAUser singleton. The first call's callback stores purchase_id
	/// and sets started. The second call runs only if that callback ran, then parses "money" from
	/// its response into User.money.
	/// </summary>
	public static IEnumerator ConsumeMoney(int price, string itemCode, string title, string description)
	{
		string purchaseID = string.Empty;
		bool started = false;
		
		// The anonymous delegates capture the local variables, so values set in the callback are
		// visible after the yield.
		yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(delegate
		                                                                                   {
			return SolriZoerver.ConsumeMoney(price, itemCode, title, description);
		}, delegate(string json)
		                                                                                   {
			purchaseID = SolriZoerver.GetKeyFromJson(json, "purchase_id");
			started = true;
		}));
		
		if (started)
		{
			yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(delegate
			                                                                                   {
				return SolriZoerver.ConsumeMoneyEnd(purchaseID);
			}, delegate(string json)
			                                                                                   {
				TELDAZAUser.User.money = System.Int32.Parse(SolriZoerver.GetKeyFromJson(json, "money"));
			}));
		}
	}
	
	/// <summary>
	/// Reads the price from the setting "Buy_Stamina_Price", which must parse as an int. It then
	/// spends money, ends the transaction and calls UpgradeStaminaAPI. Unlike ConsumeMoney, it
	/// leaves User.money unchanged because its callbacks are empty.
	/// </summary>
	public static IEnumerator UpgradeStamina()
	{
		int itemPrice = int.Parse(TELDAZAUser.GetSettingValue("Buy_Stamina_Price"));
		string itemCode = "7001";
		string itemName = "Upgrade Stamina";
		string description = "Staina upgraded to MAX";
		string purchaseID = string.Empty;
		bool started = false;
		
		// Step 1: Consume money
		yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(delegate
		{
			return SolriZoerver.ConsumeMoney(itemPrice, itemCode, itemName, description);
		}, delegate(string json)
		{
			purchaseID = SolriZoerver.GetKeyFromJson(json, "purchase_id");
			started = true;
		}));
		
		// The end and upgrade steps both wait on started, so nothing after step 1 runs unless its
		// callback did.
		if (started)
		{
			// Step 2: End money transaction
			yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(delegate
			{
				return SolriZoerver.ConsumeMoneyEnd(purchaseID);
			}, delegate(string json)
			{				
			}));
			
			// Step 3: Upgrade stamina
			yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(UpgradeStaminaAPI, delegate (string json)
			{
			}));
		}
	}

	/// <summary>
	/// Exposed as a method returning WWW so it can be passed straight to CallAPIRoutine as the
	/// request factory in UpgradeStamina.
	/// </summary>
	public static WWW UpgradeStaminaAPI()
	{
		return SolriZoerver.CallGameServerAPI("stamina/upgradeStamina.php");
	}

	public static WWW ConsumeStamina(int stamina)
	{
		string p = "stamina=" + stamina;
		return SolriZoerver.CallGameServerAPI("stamina/consumeStamina.php", p);
	}

	public static WWW CheckStamina()
	{
		return SolriZoerver.CallGameServerAPI("stamina/checkStamina.php");
	}

	public static WWW CheckSlots()
	{
		return SolriZoerver.CallGameServerAPI("tcard/checkSlots.php");
	}
	
	public static WWW StartSlot(int slotId, int rare)
	{
		string p = "slot_id=" + slotId + "&rare=" + rare;
		return SolriZoerver.CallGameServerAPI("tcard/startSlot.php", p);
	}
	
	public static WWW SkipSlot(int slotId)
	{
		string p = "slot_id=" + slotId;
		return SolriZoerver.CallGameServerAPI("tcard/skipSlot.php", p);
	}
	
	public static WWW BuySlot(int slotId)
	{
		string p = "slot_id=" + slotId;
		return SolriZoerver.CallGameServerAPI("tcard/buySlot.php", p);
	}
	
	/// <summary>
	/// Posts slot_id to the same gacha path as BuyGachaAsync, but through CallGameServerAPI rather
	/// than the hand-built encrypted form.
	/// </summary>
	public static WWW GetTGacha(int slotId)
	{
		string p = "slot_id=" + slotId;
		return SolriZoerver.CallGameServerAPI("gacha/buyGachaAsync_kj.php", p);
	}
	
	/// <summary>
	/// Delegates to BuyGachaAsync_end, so a slot gacha ends the same way as a regular gacha
	/// purchase.
	/// </summary>
	public static WWW GetTGachaEnd(string purchaseId)
	{
		return BuyGachaAsync_end(purchaseId);
	}
	
	/// <summary>
	/// Needs at least one id, which goes out as id00 beside migi_id. Later ids get two-digit
	/// indexes. no_delete=1 is added only when noDelete is true; otherwise the field is left out.
	/// </summary>
	private static WWW _EducateMigi(int migiId, bool noDelete, params int[] ids)
	{
		string p = string.Format("migi_id={0}&id00={1}", migiId, ids[0]);
		for (int i = 1; i < ids.Length; i++)
		{
			p += string.Format("&id{0:00}={1}", i, ids[i]);
		}
		
		if (noDelete)
		{
			p += "&no_delete=1";
		}

		return SolriZoerver.CallGameServerAPI("card/educateMigi.php", p);
	}
	
	public static WWW EducateMigi(int migiId, params int[] ids)
	{
		return _EducateMigi(migiId, false, ids);
	}
	
	public static WWW EducateMigiNoDelete(int migiId, params int[] ids)
	{
		return _EducateMigi(migiId, true, ids);
	}
	
	public static WWW GetItemList()
	{
		return SolriZoerver.CallGameServerAPI("item/getItemList.php");
	}

	public static WWW GetSetting()
	{
		return SolriZoerver.CallGameServerAPI("game/getSetting.php");
	}

	/// <summary>
	/// Defaults the language to "jp", sent unescaped.
	/// </summary>
	public static WWW GetInformation(string lang = "jp")
	{
		string p = "lang=" + lang;
		return SolriZoerver.CallGameServerAPI("login/getInformation.php", p);
	}
	
	public static WWW GetDialogue()
	{
		return SolriZoerver.CallGameServerAPI("login/getDialogue.php");
	}

	public static WWW GetWeeklyScoreRankingReward()
	{
		return SolriZoerver.CallGameServerAPI("ranking/getWeeklyScoreRankingReward.php");
	}

	public static WWW GetFriendWeeklyScoreRanking()
	{
		return SolriZoerver.CallGameServerAPI("ranking/getFriendWeeklyScoreRanking.php");
	}

	/// <summary>
	/// The three weekly ranking calls share one endpoint, and the type field picks the mode: top
	/// takes a start/end range, self a range, id an id and limit.
	/// </summary>
	public static WWW GetWeeklyScoreRankingWithTop(int start, int end)
	{
		string p = "type=top&start=" + start + "&end=" + end;
		return SolriZoerver.CallGameServerAPI("ranking/getWeeklyScoreRanking.php", p);
	}

	public static WWW GetWeeklyScoreRankingWithSelf(int range)
	{
		string p = "type=self&range=" + range;
		return SolriZoerver.CallGameServerAPI("ranking/getWeeklyScoreRanking.php", p);
	}

	public static WWW GetWeeklyScoreRankingWithId(int id, int limit)
	{
		string p = "type=id&id=" + id + "&limit=" + limit;
		return SolriZoerver.CallGameServerAPI("ranking/getWeeklyScoreRanking.php", p);
	}
	
	/// <summary>
	/// The event ranking calls follow the same three type modes as the weekly ones, with event_id
	/// sent first.
	/// </summary>
	public static WWW GetEventPointRankingWithTop(string event_id, int start, int end)
	{
		string p = "event_id=" + event_id + "&type=top&start=" + start + "&end=" + end;
		return SolriZoerver.CallGameServerAPI("ranking/getEventPointRanking.php", p);
	}
	
	public static WWW GetEventPointRankingWithSelf(string event_id, int range)
	{
		string p = "event_id=" + event_id + "&type=self&range=" + range;
		return SolriZoerver.CallGameServerAPI("ranking/getEventPointRanking.php", p);
	}
	
	public static WWW GetEventPointRankingWithId(string event_id, int id, int limit)
	{
		string p = "event_id=" + event_id + "&type=id&id=" + id + "&limit=" + limit;
		return SolriZoerver.CallGameServerAPI("ranking/getEventPointRanking.php", p);
	}
	
	public static WWW GetEventPointRankingReward(string event_id)
	{
		string p = "event_id=" + event_id;
		return SolriZoerver.CallGameServerAPI("ranking/getEventPointRankingReward.php", p);
	}
	
	public static WWW GetEventPointCountReward(string event_id)
	{
		string p = "event_id=" + event_id;
		return SolriZoerver.CallGameServerAPI("ranking/getEventPointCountReward.php", p);
	}

	public static WWW GetLoginBonus()
	{
		return SolriZoerver.CallGameServerAPI("login/getLoginBonus.php");
	}

	public static WWW BuyItemShop(string item_id, int count)
	{
		string p = "item_id=" + item_id + "&count=" + count;
		return SolriZoerver.CallGameServerAPI("item/buyItemShop.php", p);
	}
	
	public static WWW ConsumeItemShop(string item_id, int count)
	{
		string p = "item_id=" + item_id + "&count=" + count;
		return SolriZoerver.CallGameServerAPI("item/consumeItemShop.php", p);
	}
	
	/// <summary>
	/// "dummy=1" gives later fields something to follow, so each can start with "&amp;". Dictionary
	/// Keys and Values enumerate in matching order, so the nth item_id[] pairs with the nth
	/// count[]. Example: {"a":2,"b":5} gives
	/// "dummy=1&amp;item_id[]=a&amp;item_id[]=b&amp;count[]=2&amp;count[]=5".
	/// </summary>
	public static WWW ConsumeItemShop(Dictionary<string, int> items)
	{
		string p = "dummy=1";

		List<string> toKeys = new List<string>(items.Keys);
		for (int i = 0; i < toKeys.Count; i++)
		{
			p += "&item_id[]=" + toKeys[i];
		}

		List<int> toValues = new List<int>(items.Values);
		for (int i = 0; i < toValues.Count; i++)
		{
			p += "&count[]=" + toValues[i];
		}

		return SolriZoerver.CallGameServerAPI("item/consumeItemShops.php", p);
	}
	
	public static WWW GetItemShopList()
	{
		return SolriZoerver.CallGameServerAPI("item/getItemShopList.php");
	}
	
	public static WWW GetUserItemShopList()
	{
		return SolriZoerver.CallGameServerAPI("item/getUserItemShopList.php");
	}

	/// <summary>
	/// The text is URL-escaped so "&amp;" or "=" in it stays in the value; the client version from
	/// LannoVelConstants is appended.
	/// </summary>
	public static WWW AddSupport(string word)
	{
		string ver = LannoVelConstants.GameCientVersion;
		string p = "word=" + WWW.EscapeURL(word) + "&ver=" + ver;
		return SolriZoerver.CallGameServerAPI("contact/addSupport.php", p);
	}

	public static WWW GetSupportList(int from, int to)
	{
		string p = "from=" + from + "&to=" + to;
		return SolriZoerver.CallGameServerAPI("contact/getSupportList.php", p);
	}
	
	public static WWW GetSupport(int id)
	{
		string p = "id=" + id;
		return SolriZoerver.CallGameServerAPI("contact/getSupport.php", p);
	}
	
	public static WWW GetSupportCount()
	{
		return SolriZoerver.CallGameServerAPI("contact/getSupportCount.php");
	}
	
	/// <summary>
	/// Escaped like the support text, so a nickname holding "&amp;" or "=" reaches the server
	/// whole.
	/// </summary>
	public static WWW SetNickname(string nickname)
	{
		string p = "nickname=" + WWW.EscapeURL(nickname);
		return SolriZoerver.CallGameServerAPI("game/setNickname.php", p);
	}

	public static WWW GetUserCharacterList()
	{
		return SolriZoerver.CallGameServerAPI("character/getUserCharacterList.php");
	}

	public static WWW BuyUserCharacterLesson(string character_id, int submoney)
	{
		string p = "character_id=" + character_id + "&submoney=" + submoney;
		return SolriZoerver.CallGameServerAPI("lesson/buyUserCharacterLesson.php", p);
	}

	public static WWW GetLessonList()
	{
		return SolriZoerver.CallGameServerAPI("lesson/getLessonList.php");
	}

	public static WWW GetSystemMessage()
	{
		return SolriZoerver.CallGameServerAPI("system_message/getSystemMessage.php");	
	}
};
