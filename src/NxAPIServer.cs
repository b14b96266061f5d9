/*
 * Connects the game to a native Android activity and to a REST API over HTTP. The native calls go
 * through UnityPlayer.currentActivity over JNI: getting a secure ticket (reported later through
 * getSecureTicketEvent), checking for stored credentials, clearing them, and registering for push
 * notifications. Most HTTP methods build a WWWForm post and return the WWW object for the caller
 * to yield on or poll. GetUserInfo instead uses HttpWebRequest and reports through the text, error
 * and isDone fields. LannoVelConstants.UserAgent, which _GetSecureTicket copies from the native
 * reply, is later sent as the User-Agent by GetSecureTicketFromAPIServer and GetUserInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class NxAPIServer : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the most recently awakened component, and it stays null until then.
    /// </summary>
    public static NxAPIServer Instance = null;
    /// <summary>
    /// Subscribers receive (ticket, errorCode). A non-OK result fires with a null ticket, and the
    /// normal path fires with a null error.
    /// </summary>
    public static event Action<string, string> getSecureTicketEvent;

    /// <summary>
    /// Only GetUserInfo writes text, error and isDone. On success text is set and isDone becomes
    /// true, while on failure only error is set and isDone stays false, so callers must check both.
    /// </summary>
    public string text;
    public string error;
    public bool isDone;

    static bool appleApnsTokenSentFlag;

    void Awake()
    {
        NxAPIServer.Instance = this;
    }

	void FixedUpdate ()
    {
	}

    /// <summary>
    /// Returns at once, and the ticket arrives through getSecureTicketEvent rather than as a return
    /// value.
    /// </summary>
    public void GetSecureTicket(string nickname)
    {
        StartCoroutine(_GetSecureTicket(nickname));
    }

    /// <summary>
    /// The local error shadows the field of the same name, so this method never changes the polled
    /// error field.
    /// </summary>
    IEnumerator _GetSecureTicket(string nickname)
    {
        string st = null;
        string error = null;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Arguments are positional for the Java method: game id, API URL, then nickname.
            string[] args = new string[3];
            args[0] = LannoVelConstants.GameId;
            args[1] = LannoVelConstants.ApiUrl;
            args[2] = nickname;

            // The activity returns a JSON string, which Prime31's dictionaryFromJson turns into
            // key/value pairs.
            string result = activity.Call<string>("GetSecureTicket", args);

            Dictionary<string, object> dict = Prime31.JsonExtensions.dictionaryFromJson(result);

            if (Debug.isDebugBuild) Debug.Log("GetSecureTicket dict.Count:" + dict.Count);
            foreach (KeyValuePair<string, object> kvp in dict)
            {
                if (Debug.isDebugBuild) Debug.Log("GetSecureTicket kvp:" + kvp.Key);
                // Keys are handled in dictionary order. A non-OK "result" fires the event with a
                // null ticket and ends the coroutine, so a ticket read earlier is discarded and
                // the final fire is skipped. For example, {"result":"NG","st":"x"} fires (null,
                // "NG") once.
                if (kvp.Key == "result")
                {
                    string resultCode = kvp.Value as string;
                    if (resultCode == "OK")
                    {
                    }
                    else
                    {
                        error = resultCode;
                        getSecureTicketEvent.fire(null, error);
                        yield break;
                    }
                }
                else if (kvp.Key == "st")
                {
                    st = kvp.Value as string;
                }
                else if (kvp.Key == "ua")
                {
                    // Overwrites the shared user agent that later HTTP calls send.
                    LannoVelConstants.UserAgent = kvp.Value as string;
                }
            }
        }

        // Reached when "result" was OK or absent, so error is null here and st is null if the
        // reply had no "st" key.
        getSecureTicketEvent.fire(st, error);

        yield break;
    }

    /// <summary>
    /// A blocking JNI call that returns the Java method's boolean unchanged.
    /// </summary>
    public bool UserIdPassExist()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            bool result = activity.Call<bool>("UserIdPassExist");

            if (Debug.isDebugBuild) Debug.Log("UserIdPassExist result:" + result);

            return result;
        }
    }
    
    public void ClearUserInfo()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("ClearUserInfo");
        }
    }

    /// <summary>
    /// Passes the game server URL and sender id to the activity. Only a non-empty returned string
    /// is forwarded to SolriZoerver.registerGoogleGcm, and an empty string forwards nothing.
    /// </summary>
    public void RegisterPushNotification()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            string[] args = new string[2];
            args[0] = LannoVelConstants.GameServerUrl;
            args[1] = LannoVelConstants.GoogleGcmSenderId;

            AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            string result = activity.Call<string>("RegisterPushNotification", args);

            if (Debug.isDebugBuild) Debug.Log("RegisterPushNotification result:" + result);
            if (!result.Equals(string.Empty))
            {
                SolriZoerver.registerGoogleGcm(result);
            }
        }
    }
    
    /// <summary>
    /// Starts from the form's own headers and adds the User-Agent before the body bytes are read.
    /// The encrypted payload goes in field "d".
    /// </summary>
    public WWW GetSecureTicketFromAPIServer(string encryptedData)
    {
        WWWForm form = new WWWForm();

        Hashtable header = form.headers;
        header["User-Agent"] = LannoVelConstants.UserAgent;

        form.AddField("d", encryptedData);

        byte[] data = form.data;

        // The special path segment is URL-escaped before it is appended to the API base URL.
        WWW userinfo = new WWW(LannoVelConstants.ApiUrl + "api/rest/login/" + WWW.EscapeURL("@ticket"), data, header);

        return userinfo;
    }

    /// <summary>
    /// Headers come from NxWWW.AddHeaders, and the ticket and game id are sent as form fields "st"
    /// and "g".
    /// </summary>
    public WWW Login()
    {
        WWWForm form = new WWWForm();

        Hashtable header = NxWWW.AddHeaders(form);

        form.AddField("st", NxWWW.secureTicket);
        form.AddField("g", LannoVelConstants.GameId);

        byte[] data = form.data;

        WWW userinfo = new WWW(LannoVelConstants.ApiUrl + "api/rest/login", data, header);
        return userinfo;
    }

    /// <summary>
    /// The field set differs by platform: iOS sends STORE_ID and LANG, while every other platform
    /// sends STORE_ID, LOCALE and COUNTRY.
    /// </summary>
    public WWW PaymentList()
    {
        WWWForm form = new WWWForm();

        Hashtable header = NxWWW.AddHeaders(form);

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            form.AddField("STORE_ID", "0");
            form.AddField("LANG", "ja_JP");
        }
        else
        {
            form.AddField("STORE_ID", "1");
            form.AddField("LOCALE", "ja_jp");
            form.AddField("COUNTRY", "jp");
        }

        byte[] data = form.data;

        WWW userinfo = new WWW(LannoVelConstants.ApiUrl + "api/rest/payment/list", data, header);
        return userinfo;
    }

    /// <summary>
    /// GetResponse blocks the calling thread. The only yield is the yield break on the error path,
    /// so one MoveNext runs the whole request.
    /// </summary>
    public IEnumerator GetUserInfo()
    {
		// Clears the previous call's results so pollers never read stale values.
		text = null;
		error = null;
		isDone = false;
		
		System.Net.HttpWebRequest webreq = null;
		System.Net.HttpWebResponse webres = null;
		string errorCode = null;
		
		try
		{
			webreq = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(LannoVelConstants.ApiUrl + "api/rest/people/" + WWW.EscapeURL("@me") + "/" + WWW.EscapeURL("@self"));
			webreq.Method = "GET";
			// Because this is a GET with no form body, the ticket and game id are sent as quoted
			// cookie values.
			webreq.Headers.Add("Cookie", "st=\"" + NxWWW.secureTicket + "\"; g=\"" + LannoVelConstants.GameId + "\"");
			webreq.UserAgent = LannoVelConstants.UserAgent;
			webres = (System.Net.HttpWebResponse)webreq.GetResponse();
		}
		catch (System.Net.WebException ex)
		{
			// Defaults to Error_Unknown and is refined only for 403 and 500. Any other status, or
			// a failure with no response, keeps the default.
			errorCode = "Error_Unknown";
			System.Net.HttpWebResponse exResponse = (System.Net.HttpWebResponse)ex.Response;
			if (exResponse != null && exResponse.StatusCode == System.Net.HttpStatusCode.Forbidden)
			{
				errorCode = "Error_Forbidden";
			}
			else if (exResponse != null && exResponse.StatusCode == System.Net.HttpStatusCode.InternalServerError)
			{
				errorCode = "Error_InternalServerError";
			}
			
			// Assigns the field, unlike the ticket coroutine. isDone stays false, so pollers must
			// watch error to stop waiting.
			error = errorCode;
			yield break;
		}
		
		// The body is decoded as UTF-8 whatever charset the response declares.
		System.Text.Encoding enc = System.Text.Encoding.GetEncoding("UTF-8");
		System.IO.Stream st = webres.GetResponseStream();
		System.IO.StreamReader sr = new System.IO.StreamReader(st, enc);
		
		text = sr.ReadToEnd();
		isDone = true;
		
		if (Debug.isDebugBuild) Debug.Log("text:" + text);
    }

    /// <summary>
    /// On iOS the receipt is forwarded as it is. On other platforms it is parsed as JSON, and
    /// data1, data2 and data3 go into DATA, DATA2 and DATA3 when present. For example,
    /// {"data1":"x"} sends only STORE_ID and DATA.
    /// </summary>
    public WWW SendReceipt(string transactionReceipt)
    {
        WWWForm form = new WWWForm();

        Hashtable header = NxWWW.AddHeaders(form);
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            form.AddField("STORE_ID", "0");
            form.AddField("ENCRYPTED_DATA", transactionReceipt);
        }
        else
        {
            Dictionary<string, object> decrypted = Prime31.JsonExtensions.dictionaryFromJson(transactionReceipt);

            form.AddField("STORE_ID", "1");
            if (decrypted.ContainsKey("data1"))
            {
                form.AddField("DATA", decrypted["data1"].ToString());
                if (Debug.isDebugBuild) Debug.Log("data1:" + decrypted["data1"].ToString());
            }
            if (decrypted.ContainsKey("data2"))
            {
                form.AddField("DATA2", decrypted["data2"].ToString());
                if (Debug.isDebugBuild) Debug.Log("data2:" + decrypted["data2"].ToString());
            }
            if (decrypted.ContainsKey("data3"))
            {
                form.AddField("DATA3", decrypted["data3"].ToString());
                if (Debug.isDebugBuild) Debug.Log("data3:" + decrypted["data3"].ToString());
            }
        }

        byte[] data = form.data;

        string url = LannoVelConstants.ApiUrl + "api/rest/payment/charge/" + WWW.EscapeURL("@coin");
        WWW www = new WWW(url, data, header);
        return www;
    }

    /// <summary>
    /// The integer price and count are converted to strings, so the form carries them as text.
    /// </summary>
    public WWW Purchase(string itemCode, string itemName, int itemUnitPrice, int itemCount,
                        string itemDescription)
    {
        WWWForm form = new WWWForm();
        Hashtable header = NxWWW.AddHeaders(form);

        form.AddField("item_cd", itemCode);
        form.AddField("item_name", itemName);
        form.AddField("item_unit_price", itemUnitPrice.ToString());
        form.AddField("item_cnt", itemCount.ToString());
        form.AddField("item_description", itemDescription);

        byte[] data = form.data;

        string url = LannoVelConstants.ApiUrl + "api/rest/payment/" + WWW.EscapeURL("@me") +
                     "/" + WWW.EscapeURL("@self") + "/" + WWW.EscapeURL("@item");
        if (Debug.isDebugBuild) Debug.Log("url:" + url);

        WWW www = new WWW(url, data, header);
        return www;
    }

    /// <summary>
    /// purchaseId is appended to the path without escaping, so it must already be URL-safe. It is
    /// also sent as the form field "dummy".
    /// </summary>
    public WWW ConsumeCoin(string purchaseId)
    {
        WWWForm form = new WWWForm();
        Hashtable header = NxWWW.AddHeaders(form);

        form.AddField("dummy", purchaseId);

        byte[] data = form.data;

        string url = LannoVelConstants.ApiUrl + "api/rest/payment/" + WWW.EscapeURL("@me") +
                     "/" + WWW.EscapeURL("@self") + "/" + WWW.EscapeURL("@item") + "/" + purchaseId;
        if (Debug.isDebugBuild) Debug.Log("url:" + url);

        WWW www = new WWW(url, data, header);
        return www;
    }

    /// <summary>
    /// Uses WWWForm's int overload for the coin amount.
    /// </summary>
    public WWW AddCoin(int addCoin)
    {
        WWWForm form = new WWWForm();
        Hashtable header = NxWWW.AddHeaders(form);

        form.AddField("add_coin", addCoin);

        byte[] data = form.data;

        string url = LannoVelConstants.ApiUrl + "api/rest/payment/" + WWW.EscapeURL("@me") +
                     "/" + WWW.EscapeURL("@self") + "/" + WWW.EscapeURL("@coin");
        if (Debug.isDebugBuild) Debug.Log("url:" + url);

        WWW www = new WWW(url, data, header);
        return www;
    }
}
