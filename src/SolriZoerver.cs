using UnityEngine;
using System.IO;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

#if UNITY_IPHONE
#endif

using System.Linq;
using System;
using Prime31;

public class SolriZoerver : MonoBehaviour
{
	public static WWW CallGameServerAPI(string api, string data)
	{
		WWWForm wwwForm = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);

		/// @cond
		wwwForm.AddField ("d", EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, data));
		/// @endcond

		byte[] rawData = wwwForm.data;
		
		WWW www = new WWW(LannoVelConstants.GameServerUrl + "/api/" + api + "?session=" + NxWWW.sessionId, rawData, headers);

		NorvaNoAPIRecover.AddLastRequest(api, data, www);
			
		return www;
	}

	public static WWW CallGameServerAPI(string api)
	{
		return CallGameServerAPI(api, "dummy_field=1");
	}


	public WWW Login ()
	{
		WWWForm wwwForm = new WWWForm ();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);

		wwwForm.AddField ("st", NxWWW.secureTicket);

		wwwForm.AddField ("g", LannoVelConstants.GameId);
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			wwwForm.AddField ("os", "0");
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			wwwForm.AddField ("os", "1");
		}
		else
		{
			// Unknown?
			wwwForm.AddField ("os", "2");
		}

		byte[] rawData = wwwForm.data;

		WWW www = new WWW (LannoVelConstants.GameServerUrl  + "api/login/login.php", rawData, headers);

		return www;
	}

	public static WWW LoginBonus ()
	{
		WWWForm wwwForm = new WWWForm ();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);

		wwwForm.AddField("dummy_field", "1");

		byte[] rawData = wwwForm.data;

		WWW www = new WWW (LannoVelConstants.GameServerUrl + "getLoginBonus.php?session=" + NxWWW.sessionId, rawData, headers);

		return www;
	}


	//アイテム情報を取得
	public WWW GetItemInfo ( string item_id )
	{
		WWWForm wwwForm = new WWWForm ();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);
		
		wwwForm.AddField ("item_id", item_id);
				
		byte[] rawData = wwwForm.data;
		
		WWW www = new WWW (LannoVelConstants.GameServerUrl + "getItemInfo.php?session=" + NxWWW.sessionId, rawData, headers);

		return www;
	}

	//データを保存する
	public static WWW SaveData( string encryptedData )
	{
		WWWForm wwwForm = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);


		/// @cond		
		wwwForm.AddField ("d", encryptedData );
		/// @endcond
		
		byte[] rawData = wwwForm.data;
		
		WWW www = new WWW ( LannoVelConstants.GameServerUrl + "save.php?session=" + NxWWW.sessionId , rawData, headers);
		
		return www;
	}
	

	//ユーザアイテム情報一覧を取得
	public static WWW GetUserItems ()
	{
		WWWForm wwwForm = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);

		wwwForm.AddField ("dummy_field", "1");
		
		byte[] rawData = wwwForm.data;
		
		WWW www = new WWW(LannoVelConstants.GameServerUrl + "getUserItems.php?session=" + NxWWW.sessionId, rawData, headers);
		
		return www;
	}

	//ユーザアイテム情報を取得
	public static WWW GetUserItem ( string item_id )
	{
		WWWForm wwwForm = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);
		
		wwwForm.AddField("item_id", item_id);
		
		byte[] rawData = wwwForm.data;
		
		WWW www = new WWW(LannoVelConstants.GameServerUrl + "getUserItem.php?session=" + NxWWW.sessionId, rawData, headers);

		return www;
	}

	//ユーザアイテムを消費
	public static WWW ConsumeUserItem ( string item_id , int count )
	{
		WWWForm wwwForm = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);
		
		wwwForm.AddField("item_id", item_id);
		wwwForm.AddField("count", count);
		
		byte[] rawData = wwwForm.data;
		
		WWW www = new WWW(LannoVelConstants.GameServerUrl + "consumeUserItem.php?session=" + NxWWW.sessionId, rawData, headers);
		
		return www;
	}

	//ユーザアイテムを追加
	public static WWW AddUserItem ( string item_id , int count )
	{
		WWWForm wwwForm = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);
		
		wwwForm.AddField("item_id", item_id);
		wwwForm.AddField("count", count);
		
		byte[] rawData = wwwForm.data;
		
		WWW www = new WWW(LannoVelConstants.GameServerUrl + "addUserItem.php?session=" + NxWWW.sessionId, rawData, headers);
		
		return www;
	}

	//パラメーターを保存する
	public WWW SetParams ( string json )
	{
		WWWForm wwwForm = new WWWForm ();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);

		wwwForm.AddField ("d", json);
		
		byte[] rawData = wwwForm.data;
		
		WWW www = new WWW (LannoVelConstants.GameServerUrl + "setParams.php?session=" + NxWWW.sessionId , rawData, headers);

		return www;
	}

	//パラメーターを取得する
	public WWW GetParams ()
	{
		WWWForm wwwForm = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);

		wwwForm.AddField ("dummy_field", "1");

		byte[] rawData = wwwForm.data;

		WWW www = new WWW (LannoVelConstants.GameServerUrl + "getParams.php?session=" + NxWWW.sessionId, rawData, headers);

		return www;
	}

	//データを取得する
	public static WWW LoadData( )
	{
		WWWForm wwwForm = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);

		wwwForm.AddField ("dummy_field", "1");
		
		byte[] rawData = wwwForm.data;

		WWW www = new WWW (LannoVelConstants.GameServerUrl + "load.php?session=" + NxWWW.sessionId, rawData, headers);

		return www;
	}

	//ランキングを取得する
	public static WWW RankData(int recordCount)
	{
		WWWForm wwwForm = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);

		wwwForm.AddField ("count", recordCount);
		
		byte[] rawData = wwwForm.data;
		
		WWW www = new WWW (LannoVelConstants.GameServerUrl + "getExpRanking.php?session=" + NxWWW.sessionId , rawData, headers);

		return www;
	}

	//お知らせを取得
	public WWW GetInformation ( string lang)
	{
		WWWForm wwwForm = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);

		string jsonRaw = "lang=" + lang;
		wwwForm.AddField ("d", EncryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, jsonRaw) );
		
		byte[] rawData = wwwForm.data;
		
		WWW www = new WWW (LannoVelConstants.GameServerUrl + "api/login/getInformation.php?session=" + NxWWW.sessionId, rawData, headers );
	
		return www;
	}

	public WWW GetInformation ()
	{
		return GetInformation ("jp");
	}

	//バージョン情報を取得
	public WWW GetVersionInfo( )
	{
		WWWForm wwwForm = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);

		wwwForm.AddField ("dummy_field", "1");
		
		byte[] rawData = wwwForm.data;

		string url = LannoVelConstants.GameServerUrl + "api/login/getVersionInfo.php?session=" + NxWWW.sessionId;
		if (Debug.isDebugBuild) {
		}
		WWW www = new WWW (url, rawData, headers);
		
		return www;
	}

	//課金の情報を取得
	public WWW GetSubmoneyInfo()
	{
		WWWForm wwwForm = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);
		
		wwwForm.AddField ("dummy_field", "1");
		
		byte[] rawData = wwwForm.data;
		
		string url = LannoVelConstants.GameServerUrl + "api/payment/getMoneyChange.php?session=" + NxWWW.sessionId;
		if (Debug.isDebugBuild) {
		}
		WWW www = new WWW (url, rawData, headers);
		
		return www;
	}

	//ユーザのお金の情報を取得
	public WWW GetMoney()
	{
		WWWForm wwwForm = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);
		
		wwwForm.AddField ("dummy_field", "1");
		
		byte[] rawData = wwwForm.data;

		string url = LannoVelConstants.GameServerUrl + "api/payment/getUserMoney.php?session=" + NxWWW.sessionId;
		if (Debug.isDebugBuild) {
		}
		WWW www = new WWW (url, rawData, headers);
		
		return www;
	}


	//ユーザのお金の情報を取得
	public static WWW GetUserMoney()
	{
		WWWForm wwwForm = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);
		
		wwwForm.AddField ("dummy_field", "1");
		
		byte[] rawData = wwwForm.data;

		string url = LannoVelConstants.GameServerUrl + "api/payment/getUserMoney.php?session=" + NxWWW.sessionId;
		if (Debug.isDebugBuild) {
		}
		WWW www = new WWW (url, rawData, headers);
		
		return www;
	}



	/**
	 * jsonから所持金、課金を取得する
	 */
	private int accessData(JSONObject obj , string key)
	{
		int m = -1;
		switch (obj.type)
		{
		case JSONObject.Type.OBJECT:
			for(int i = 0; i < obj.list.Count; i++){
				string k = (string)obj.keys[i];
				JSONObject j = (JSONObject)obj.list[i];
				if( k == "entry" ){
					m = accessData( j , key);
				}else if( k == key ){
					if( Debug.isDebugBuild ){
					}
					return (int)j.n;
				}
			}
			break;
		case JSONObject.Type.ARRAY:
			foreach(JSONObject j in obj.list)
			{
				m = accessData( j , key );
			}
			break;
		}
		return m;
	}

	private int _JsonToMoneySubmoney( string key , string json)
	{
		JSONObject obj = new JSONObject (json);
		
		return accessData(obj , key );
	}

	//JSONから所持金を取得する
	public int JsonToMoney ( string json )
	{
		return _JsonToMoneySubmoney( "money" , json );
	}

	//JSONから課金を取得する
	public int JsonToSubmoney ( string json )
	{
		return _JsonToMoneySubmoney( "submoney" , json );
	}

	//JSONから課金を取得する
	public int JsonToSubmoney2 ( string json )
	{
		return _JsonToMoneySubmoney( "submoney2" , json );
	}


	//お金を増やす
	public static WWW AddMoney ()
	{
		WWWForm wwwForm = new WWWForm ();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);
		
		wwwForm.AddField ("dummy_field", "1");
		
		byte[] rawData = wwwForm.data;
		
		string url = LannoVelConstants.GameServerUrl + "api/payment/addMoney.php?session=" + NxWWW.sessionId;
		if (Debug.isDebugBuild) {
		}
		WWW www = new WWW (url, rawData, headers);
		
		return www;
	}

	//お金を増やす終了処理
	public static WWW AddMoneyEnd ( int count, string encryptedText )
	{
		WWWForm wwwForm = new WWWForm ();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);

		var dict = Prime31.JsonExtensions.dictionaryFromJson(DecryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, encryptedText));
		string raw = string.Empty;
		if (dict.ContainsKey("otp")) {
			raw = "otp=" + dict["otp"].ToString();
		}

		/// @cond
		raw = raw + "&money=" + count.ToString();		
		if (Debug.isDebugBuild) {
		}
		wwwForm.AddField ("d", EncryptRJ256 (LannoVelConstants.encryptionKey, LannoVelConstants.ivS, raw));
		if (Debug.isDebugBuild) {
		}
		/// @endcond

		byte[] rawData = wwwForm.data;
		
		string url = LannoVelConstants.GameServerUrl + "api/payment/addMoney_end.php?session=" + NxWWW.sessionId;
		if (Debug.isDebugBuild) {
		}
		WWW www = new WWW (url, rawData, headers);
		
		return www;
	}

	//お金を増やす終了処理
	public static WWW AddMoneyEnd ( int count, string encryptedText , string caller )
	{
		WWWForm wwwForm = new WWWForm ();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);
		
		var dict = Prime31.JsonExtensions.dictionaryFromJson(DecryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, encryptedText));
		string raw = string.Empty;
		if (dict.ContainsKey("otp")) {
			raw = "otp=" + dict["otp"].ToString();
		}
		
		/// @cond
		raw = raw + "&money=" + count.ToString() + "&caller=" + caller;		
		if (Debug.isDebugBuild) {
		}
		wwwForm.AddField ("d", EncryptRJ256 (LannoVelConstants.encryptionKey, LannoVelConstants.ivS, raw));
		if (Debug.isDebugBuild) {
		}
		/// @endcond
		
		byte[] rawData = wwwForm.data;
		
		string url = LannoVelConstants.GameServerUrl + "api/payment/addMoney_end.php?session=" + NxWWW.sessionId;
		if (Debug.isDebugBuild) {
		}
		WWW www = new WWW (url, rawData, headers);
		
		return www;
	}

	//アイテムの料金を払う
	public static WWW ConsumeMoney (int	itemPrice , string itemCode , string itemName , string description )
	{
		WWWForm wwwForm = new WWWForm ();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);
		
		string raw = "item_cd=" + itemCode + "&item_name=" + itemName + "&item_unit_price=" + itemPrice.ToString () + "&item_description=" + description ;
		if (Debug.isDebugBuild) {
		}
		string tmp = EncryptRJ256 (LannoVelConstants.encryptionKey, LannoVelConstants.ivS, raw);
		if (Debug.isDebugBuild) {
		}
		wwwForm.AddField ("d", tmp );

	
		byte[] rawData = wwwForm.data;
		
		string url = LannoVelConstants.GameServerUrl + "api/payment/consumeMoney.php?session=" + NxWWW.sessionId;
		if (Debug.isDebugBuild) {
		}
		WWW www = new WWW (url, rawData, headers);
		
		return www;
	}


	//アイテムの料金を払う
	public static WWW ConsumeMoneyEnd (string purchaseId)
	{
		WWWForm wwwForm = new WWWForm ();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);
		
		string raw = "purchase_id=" + purchaseId;
		if (Debug.isDebugBuild) {
		}
		string tmp = EncryptRJ256 (LannoVelConstants.encryptionKey, LannoVelConstants.ivS, raw);
		if (Debug.isDebugBuild) {
		}
		wwwForm.AddField ("d", tmp );

		byte[] rawData = wwwForm.data;
		
		string url = LannoVelConstants.GameServerUrl + "api/payment/consumeMoney_end.php?session=" + NxWWW.sessionId;
		if (Debug.isDebugBuild) {
		}
		WWW www = new WWW (url, rawData, headers);
		
		return www;
	}

	//アイテムの料金を払う
	public static WWW ConsumeMoneyEnd (string purchaseId , string caller )
	{
		WWWForm wwwForm = new WWWForm ();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);
		
		string raw = "id=" + purchaseId + "&caller=" + caller ;
		if (Debug.isDebugBuild) {
		}
		string tmp = EncryptRJ256 (LannoVelConstants.encryptionKey, LannoVelConstants.ivS, raw);
		if (Debug.isDebugBuild) {
		}
		wwwForm.AddField ("d", tmp );
		
		byte[] rawData = wwwForm.data;
		
		string url = LannoVelConstants.GameServerUrl + "api/payment/consumeMoney_end.php?session=" + NxWWW.sessionId;
		if (Debug.isDebugBuild) {
		}
		WWW www = new WWW (url, rawData, headers);
		
		return www;
	}


	//課金通貨と交換するための通貨のリストを取得する
	public static WWW GetMoneyChange ()
	{
		return CallGameServerAPI("payment/getMoneyChange.php");
	}

	//課金通貨の交換をする
	public static WWW ChangeMoney ( string moneyId )
	{
		string data = "money_id=" + moneyId;
		return CallGameServerAPI("payment/changeMoney.php", data);
	}

	//課金通貨の交換終了をする
	public static WWW ChangeMoneyEnd ( string purchaseId )
	{
		string data = "purchase_id=" + purchaseId;
		return CallGameServerAPI("payment/changeMoney_end.php", data);
	}

	//課金通貨を減らす
	public static WWW ConsumeSubmoney ()
	{
		return CallGameServerAPI("payment/consumeSubmoney.php");
	}

	//課金通貨を減らす終了処理
	public static WWW ConsumeSubmoneyEnd ( int count , string otp , string caller = "consumeSubmoney" )
	{
		string data = "submoney=" + count + "&otp=" + otp + "&caller=" + caller;
		return CallGameServerAPI("payment/consumeSubmoney_end.php", data);
	}

	//課金通貨を増やす
	public static WWW AddSubmoney ()
	{
		return CallGameServerAPI("payment/addSubmoney.php");
	}

	//課金通貨を増やす終了処理
	public static WWW AddSubmoneyEnd ( int count , string otp , string caller = "addSubmoney")
	{
		string data = "submoney=" + count + "&otp=" + otp + "&caller=" + caller;
		return CallGameServerAPI("payment/addSubmoney_end.php", data);
	}

	//無償交換用コード対応 getMoneyChange　addSubmoney addSubmoney2を通常の通貨に使えるように

	//課金通貨と交換するための通貨のリストを取得する
	public static WWW GetMoneyChange2 ()
	{
		string data = "sub2=1";
		return CallGameServerAPI("payment/getMoneyChange.php", data);
	}

	//課金通貨の交換をする
	public static WWW ChangeMoney2 ( string moneyId )
	{
		string data = "money_id=" + moneyId + "&sub2=1";
		return CallGameServerAPI("payment/changeMoney.php", data);
	}

	//課金通貨の交換終了をする
	public static WWW ChangeMoney2End (  string purchaseId  )
	{
		string data = "purchase_id=" + purchaseId + "&sub2=1";
		return CallGameServerAPI("payment/changeMoney_end.php", data);
	}

	//課金通貨を減らす
	public  static WWW ConsumeSubmoney2 ()
	{
		string data = "sub2=1";
		return CallGameServerAPI("payment/consumeSubmoney.php", data);
	}

	//課金通貨を減らす終了処理
	public static WWW ConsumeSubmoney2End ( int count , string otp , string caller = "consumeSubmoney2")
	{
		string data = "submoney=" + count + "&otp=" + otp + "&caller=" + caller + "&sub2=1";
		return CallGameServerAPI("payment/consumeSubmoney_end.php", data);
	}

	//課金通貨を増やす
	public static WWW AddSubmoney2()
	{
		string data = "sub2=1";
		return CallGameServerAPI("payment/addSubmoney.php", data);
	}

	//課金通貨を増やす終了処理
	public static WWW AddSubmoney2End ( int count , string otp , string caller = "addSubmoney2" )
	{
		string data = "submoney=" + count + "&otp=" + otp + "&caller=" + caller + "&sub2=1";
	
		return CallGameServerAPI("payment/addSubmoney_end.php", data);
	}

	public static WWW GetMoneyLog ( string start_dt , string close_dt)
	{
		string data = "start_dt=" + start_dt + "&close_dt=" + close_dt;
		return CallGameServerAPI("payment/getMoneyLog.php", data);
	}

	public static WWW GetTransferCode ()
	{
		string data = string.Empty;
		return CallGameServerAPI("account/getTransferCode.php", data);
	}

	public static WWW TransferAccount ( string code )
	{
		string data = "code=" + code;
		return CallGameServerAPI("account/transferAccount.php", data);
	}

	//キャラクター情報の取得
	public WWW GetPerson()
	{
		WWWForm wwwForm = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders(wwwForm);

		wwwForm.AddField("dummy_field", "1");

		byte[] rawData = wwwForm.data;

		string url = LannoVelConstants.GameServerUrl + "api/people/getPerson.php?session=" + NxWWW.sessionId;
		if (Debug.isDebugBuild)
		{
		}
		WWW www = new WWW(url, rawData, headers);

		return www;
	}


	public static WWW registerGoogleGcm( string regid ){

		string json = "regid="+regid;
		return CallGameServerAPI( "notification/registerGoogleGcm.php",  json );
	}

	public static WWW registerAppleApns( string token ){

		string json = "token="+token;
		return CallGameServerAPI( "notification/registerAppleApns.php", json );
	}

	public static string EncryptRJ256(string prm_key, string prm_iv, string prm_text_to_encrypt)
	{
		string sRet = prm_text_to_encrypt;
		
		RijndaelManaged rj = new RijndaelManaged();
		rj.Padding = PaddingMode.Zeros;
		rj.Mode = CipherMode.CBC;
		rj.KeySize = 256;
		rj.BlockSize = 256;
		
		byte[] plainText;
		byte[] encrypted;
		byte[] key = new byte[0];
		byte[] iv = new byte[0];
		key = System.Text.Encoding.UTF8.GetBytes(prm_key);
		iv = System.Text.Encoding.UTF8.GetBytes(prm_iv);
		
		ICryptoTransform encryptor = rj.CreateEncryptor(key, iv);
		MemoryStream msEncrypt = new MemoryStream();
		CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);
		plainText = System.Text.Encoding.UTF8.GetBytes(sRet);
		csEncrypt.Write(plainText, 0, plainText.Length);
		csEncrypt.FlushFinalBlock();
		encrypted = msEncrypt.ToArray();
		
		return Convert.ToBase64String(encrypted);
	}

	public static string DecryptRJ256(string prm_key, string prm_iv, string prm_text_to_decrypt)
	{
		string sRet = prm_text_to_decrypt;
		
		RijndaelManaged rj = new RijndaelManaged();
		rj.Padding = PaddingMode.Zeros;
		rj.Mode = CipherMode.CBC;
		rj.KeySize = 256;
		rj.BlockSize = 256;
		byte[] key = new byte[0];
		byte[] iv = new byte[0];
		key = System.Text.Encoding.UTF8.GetBytes(prm_key);
		iv = System.Text.Encoding.UTF8.GetBytes(prm_iv);
		ICryptoTransform decryptor = rj.CreateDecryptor(key, iv);
		byte[] encrypted = Convert.FromBase64String(sRet);
		byte[] fromEncrypt = new byte[encrypted.Length];
		MemoryStream msDecrypt = new MemoryStream(encrypted);
		CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read);
		csDecrypt.Read(fromEncrypt, 0, fromEncrypt.Length);
		return System.Text.Encoding.UTF8.GetString(fromEncrypt);
	}

	//復号（RJ256）　キーはDefault値
	public static string DecryptRJ256(string prm_text_to_dexrypt)
	{
		return DecryptRJ256(LannoVelConstants.encryptionKey, LannoVelConstants.ivS, prm_text_to_dexrypt);
	}

	private static string accessJson(JSONObject obj , string key)
	{
		string val = null;
		switch (obj.type)
		{
		case JSONObject.Type.OBJECT:
			for(int i = 0; i < obj.list.Count; i++){
				string k = (string)obj.keys[i];
				JSONObject j = (JSONObject)obj.list[i];

				if( k == "entry" ){
					val = accessJson( j , key );
				}else if( k == key ){

					if (j.type == JSONObject.Type.STRING) {
						return j.str;
					}
					
					if (j.type == JSONObject.Type.NUMBER) {
						int num = (int)j.n;
						return num.ToString();
					}
					
					if (j.type == JSONObject.Type.BOOL) {
						bool bl = j.b;
						return bl ? "true" : "false";
					}

				}
				else if( k == "card" ){
					//すでにカードを引いている
					val = accessJson( j , key );
				}
			}
			
			break;
		case JSONObject.Type.ARRAY:
			foreach(JSONObject j in obj.list)
			{
				val = accessJson( j , key );
				
			}
			break;
		}
		
		return  val ;
	}

	public static string GetKeyFromJson( string json , string key )
	{
		JSONObject obj = new JSONObject (json);
		string val = accessJson( obj , key );
		if( Debug.isDebugBuild ){
		}

		return val;
	}

	public static JSONObject GetEntryFromJson ( string json, bool encrypted )
	{
		Func<JSONObject, JSONObject> accessEntry = (JSONObject obj) => {
			JSONObject ret = null;
			switch (obj.type) {
			case JSONObject.Type.OBJECT:
				{
					for (int i = 0; i < obj.list.Count; i++) {
						string k = (string)obj.keys [i];
						JSONObject j = (JSONObject)obj.list [i];
						if( Debug.isDebugBuild ){
						}
						if (k == "entry") {
							return j;
						}
					}
				}
				break;
			}
			return ret;
		};

		if (encrypted) {
			json = DecryptRJ256 (LannoVelConstants.encryptionKey, LannoVelConstants.ivS, json);
			if( Debug.isDebugBuild ){
			}
		}

		JSONObject obj = new JSONObject (json);

		return accessEntry (obj);
	}
}
