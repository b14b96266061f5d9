/*
 * Builds the game server's POST requests, one static method per endpoint, all following the same
 * steps: take the cookie and User-Agent headers from NxWWW.AddHeaders, join the parameters into an
 * ampersand-separated name=value string, encrypt it with SolriZoerver.EncryptRJ256 using
 * LannoVelConstants.encryptionKey and ivS, place the result in the single form field "d", and post
 * the form to GameServerUrl plus the endpoint path with NxWWW.sessionId in the query. Each method
 * returns the WWW at once and the caller waits on it. Gacha and roulette purchases each have a
 * start method taking an id and an _end method taking a purchase_id.
 */
using UnityEngine;
using System.Collections;

public class SolriZoerverFP : MonoBehaviour
{
	/// <summary>
	/// Sends the constant pair dummy_field=1 as its only parameter, so the encrypted field is never
	/// empty; the other parameterless requests do the same.
	/// </summary>
	public static WWW GetGachaList()
	{
		WWWForm form = new WWWForm();
		// Headers are read at call time, so the secureTicket, GameId and UserAgent current now are
		// sent even if they change before the request finishes.
		Hashtable headers = NxWWW.AddHeaders(form);
		string data = "dummy_field=1";

		// The encrypted string is the only form field; apart from session in the URL, no parameter
		// travels in plain form.
		form.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));

		// form.data serializes the fields added so far, so it must be read after AddField or the
		// body would lack "d".
		byte[] body = form.data;

		// Constructing WWW with a body starts a POST at once. sessionId is inserted unescaped; if
		// it is null, C# concatenation leaves "session=" with nothing after it.
		WWW client= new WWW(LannoVelConstants.GameServerUrl + "/api/gacha/getGachaList.php?session=" + NxWWW.sessionId, body, headers);

		return client;
	}

	/// <summary>
	/// For gacha_id 12 the plaintext before encryption is "gacha_id=12".
	/// </summary>
	public static WWW BuyGachaAsync(int gacha_id)
	{
		WWWForm form = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders(form);
		string data = "gacha_id=" + gacha_id;

		form.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));

		byte[] body = form.data;

		WWW client= new WWW(LannoVelConstants.GameServerUrl + "/api/gacha/buyGachaAsync.php?session=" + NxWWW.sessionId, body, headers);

		return client;
	}

	/// <summary>
	/// Second step of the gacha pair; purchase_id is appended to the plaintext unchanged, without
	/// escaping.
	/// </summary>
	public static WWW BuyGachaAsync_end(string purchase_id)
	{
		WWWForm form = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders(form);
		string data = "purchase_id=" + purchase_id;

		form.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));

		byte[] body = form.data;

		WWW client = new WWW(LannoVelConstants.GameServerUrl + "/api/gacha/buyGachaAsync_end.php?session=" + NxWWW.sessionId, body, headers);

		return client;
	}

	/// <summary>
	/// Same request shape as GetGachaList, under the roulette path.
	/// </summary>
	public static WWW GetRouletteList()
	{
		WWWForm form = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders(form);
		string data = "dummy_field=1";

		form.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));

		byte[] body = form.data;

		WWW client= new WWW(LannoVelConstants.GameServerUrl + "/api/roulette/getRouletteList.php?session=" + NxWWW.sessionId, body, headers);

		return client;
	}

	/// <summary>
	/// For roulette_id 3 the plaintext is "roulette_id=3"; BuyRouletteAsync sends the same
	/// plaintext to another endpoint.
	/// </summary>
	public static WWW GetRouletteRatioList(int roulette_id)
	{
		WWWForm form = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders(form);
		string data = "roulette_id=" + roulette_id;
		
		form.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));
		
		byte[] body = form.data;
		
		WWW client= new WWW(LannoVelConstants.GameServerUrl + "/api/roulette/getRouletteRatioList.php?session=" + NxWWW.sessionId, body, headers);
		
		return client;
	}

	public static WWW BuyRouletteAsync(int roulette_id)
	{
		WWWForm form = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders(form);
		string data = "roulette_id=" + roulette_id;
		
		form.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));
		
		byte[] body = form.data;
		
		WWW client= new WWW(LannoVelConstants.GameServerUrl + "/api/roulette/buyRouletteAsync.php?session=" + NxWWW.sessionId, body, headers);
		
		return client;
	}

	/// <summary>
	/// Second step of the roulette pair, built like BuyGachaAsync_end.
	/// </summary>
	public static WWW BuyRouletteAsync_end(string purchase_id)
	{
		WWWForm form = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders(form);
		string data = "purchase_id=" + purchase_id;
		
		form.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));
		
		byte[] body = form.data;
		
		WWW client = new WWW(LannoVelConstants.GameServerUrl + "/api/roulette/buyRouletteAsync_end.php?session=" + NxWWW.sessionId, body, headers);
		
		return client;
	}

	/// <summary>
	/// Differs from GetUserItemList only in the endpoint path; both send the dummy_field
	/// placeholder.
	/// </summary>
	public static WWW GetItemList()
	{
		WWWForm form = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders(form);
		string data = "dummy_field=1";
		
		form.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));
		
		byte[] body = form.data;
		
		WWW client= new WWW(LannoVelConstants.GameServerUrl + "/api/item/getItemList.php?session=" + NxWWW.sessionId, body, headers);
		
		return client;
	}

	public static WWW GetUserItemList()
	{
		WWWForm form = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders(form);
		string data = "dummy_field=1";
		
		form.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));
		
		byte[] body = form.data;
		
		WWW client= new WWW(LannoVelConstants.GameServerUrl + "/api/item/getUserItemList.php?session=" + NxWWW.sessionId, body, headers);
		
		return client;
	}

	/// <summary>
	/// A single request with no _end step, unlike the gacha and roulette purchases; item_id 7 gives
	/// "item_id=7".
	/// </summary>
	public static WWW BuyItem(int item_id)
	{
		WWWForm form = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders(form);
		string data = "item_id=" + item_id;
		
		form.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));
		
		byte[] body = form.data;
		
		WWW client= new WWW(LannoVelConstants.GameServerUrl + "/api/item/buyItem.php?session=" + NxWWW.sessionId, body, headers);

		
		return client;
	}

	/// <summary>
	/// Differs from GetUserCardList only in the endpoint path.
	/// </summary>
	public static WWW GetCardList()
	{
		WWWForm form = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders(form);
		string data = "dummy_field=1";
		
		form.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));
		
		byte[] body = form.data;
		
		WWW client= new WWW(LannoVelConstants.GameServerUrl + "/api/card/getCardList.php?session=" + NxWWW.sessionId, body, headers);
		
		return client;
	}

	public static WWW GetUserCardList()
	{
		WWWForm form = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders(form);
		string data = "dummy_field=1";
		
		form.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));
		
		byte[] body = form.data;
		
		WWW client= new WWW(LannoVelConstants.GameServerUrl + "/api/card/getUserCardList.php?session=" + NxWWW.sessionId, body, headers);
		
		return client;
	}

	/// <summary>
	/// GetSetting, Load, Save, SaveSummary and GetServerTime share the /api/game/ path.
	/// </summary>
	public static WWW GetSetting()
	{
		WWWForm form = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders(form);
		string data = "dummy_field=1";
		
		form.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));
		
		byte[] body = form.data;
		
		WWW client= new WWW(LannoVelConstants.GameServerUrl + "/api/game/getSetting.php?session=" + NxWWW.sessionId, body, headers);
		
		return client;
	}

	public static WWW Load()
	{
		WWWForm form = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders(form);
		string data = "dummy_field=1";
		
		form.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));
		
		byte[] body = form.data;
		
		WWW client= new WWW(LannoVelConstants.GameServerUrl + "/api/game/load.php?session=" + NxWWW.sessionId, body, headers);
		
		return client;
	}
	
	/// <summary>
	/// percent is formatted with the invariant culture, so 0.5 is written "0.5" even where the
	/// locale uses a decimal comma; the integers use default formatting. Example: level 3, percent
	/// 0.5, attack 10, score 200, best_score 300 and slots 1, 0, 2 give
	/// "level=3&amp;percent=0.5&amp;attack=10&amp;score=200&amp;best_score=300&amp;animal_slot_1=1&amp;animal_slot_2=0&amp;animal_slot_3=2".
	/// </summary>
	public static WWW Save(int level, float percent, int attack, int score, int best_score,
	                       int animal_slot_1, int animal_slot_2, int animal_slot_3)
	{
		WWWForm form = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders(form);

		string data = "level="+ level + "&percent=" + percent.ToString(System.Globalization.CultureInfo.InvariantCulture) + 
					"&attack=" + attack + "&score=" + score + "&best_score=" + best_score +
					"&animal_slot_1=" + animal_slot_1 + "&animal_slot_2=" + animal_slot_2 + "&animal_slot_3=" + animal_slot_3;

		form.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));
		
		byte[] body = form.data;

		WWW client= new WWW(LannoVelConstants.GameServerUrl + "/api/game/save.php?session=" + NxWWW.sessionId, body, headers);
		return client;
	}

	/// <summary>
	/// userName is the only value URL-escaped, so a name such as "A B" becomes "A+B" and an &amp;
	/// in it cannot split the pairs; areaClear goes in unchanged, and time, speed, attack, defense,
	/// recovery, life and tax use the invariant culture as in Save.
	/// </summary>
	public static WWW SaveSummary(int slotId, string userName, string areaClear, int clearCount, long money,
		double time, float speed, float attack, float defense, float recovery, float life, float tax, int tutorial)
	{
		WWWForm form = new WWWForm();
		
		Hashtable headers = NxWWW.AddHeaders(form);

		string data = "slot_id=" + slotId + "&user_name=" + WWW.EscapeURL(userName) + 
			"&area_clear=" + areaClear + "&clear_count=" + clearCount + "&money=" + money + "&time=" + time.ToString(System.Globalization.CultureInfo.InvariantCulture) +
				"&speed=" + speed.ToString(System.Globalization.CultureInfo.InvariantCulture) + "&attack=" + attack.ToString(System.Globalization.CultureInfo.InvariantCulture) + "&defense=" + defense.ToString(System.Globalization.CultureInfo.InvariantCulture) + "&recovery=" + recovery.ToString(System.Globalization.CultureInfo.InvariantCulture) + 
					"&life=" + life.ToString(System.Globalization.CultureInfo.InvariantCulture) + "&tax=" + tax.ToString(System.Globalization.CultureInfo.InvariantCulture) + "&tutorial=" + tutorial;

		form.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));
		
		byte[] body = form.data;

		WWW client= new WWW(LannoVelConstants.GameServerUrl + "/api/game/save_summary.php?session=" + NxWWW.sessionId, body, headers);
		return client;
	}

	/// <summary>
	/// reward_id and param are appended unchanged, so param is sent exactly as the caller formats
	/// it.
	/// </summary>
	public static WWW GetReward(string reward_id, string param)
	{
		WWWForm form = new WWWForm();
		
		Hashtable headers = NxWWW.AddHeaders(form);

		string data = "reward_id=" + reward_id + "&param=" + param;

		form.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));
		
		byte[] body = form.data;
		
		WWW client= new WWW(LannoVelConstants.GameServerUrl + "/api/reward/getReward.php?session=" + NxWWW.sessionId, body, headers);
		return client;
	}

	public static WWW GetDailyMission()
	{
		WWWForm form = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders(form);
		string data = "dummy_field=1";
		
		form.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));
		
		byte[] body = form.data;
		
		WWW client= new WWW(LannoVelConstants.GameServerUrl + "/api/mission/getDailyMission.php?session=" + NxWWW.sessionId, body, headers);
		
		return client;
	}

	/// <summary>
	/// date is appended unchanged; with progress 4 the plaintext ends in "&amp;progress=4".
	/// </summary>
	public static WWW SetDailyMission(string date, int progress)
	{
		WWWForm form = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders(form);
		string data = "date=" + date + "&progress=" + progress;
		
		form.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));
		
		byte[] body = form.data;
		
		WWW client= new WWW(LannoVelConstants.GameServerUrl + "/api/mission/setDailyMission.php?session=" + NxWWW.sessionId, body, headers);
		
		return client;
	}

	public static WWW GetRanking()
	{
		WWWForm form = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders(form);
		string data = "dummy_field=1";
		
		form.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));
		
		byte[] body = form.data;
		
		WWW client= new WWW(LannoVelConstants.GameServerUrl + "/api/ranking/getRanking.php?session=" + NxWWW.sessionId, body, headers);
		
		return client;
	}

	public static WWW GetServerTime()
	{
		WWWForm form = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders(form);
		string data = "dummy_field=1";
		
		form.AddField("d", SolriZoerver.EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));
		
		byte[] body = form.data;
		
		WWW client= new WWW(LannoVelConstants.GameServerUrl + "/api/game/getServerTime.php?session=" + NxWWW.sessionId, body, headers);
		
		return client;
	}
}
