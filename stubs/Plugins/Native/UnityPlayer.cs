// Stand-in for the Android host activity (the game's Java side, reached through
// AndroidJavaClass("com.unity3d.player.UnityPlayer").currentActivity) and for the iOS
// GameClientBinding. There is no device here. Sign-in asks the API-server stand-in for a ticket
// over HTTP, as the native SDK does, and keeps the user id and password it was given in the
// device's preferences, so that the next start is a returning player.
using System;
using System.Collections.Generic;
using System.Text;
using Prime31;
using UnityEngine;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static readonly HostActivity currentActivity = new HostActivity();
	}

	public class HostActivity
	{
		/// <summary>The versionName of the installed application.</summary>
		public const string AppVersion = "1.0.3";
		const string UserIdKey = "native.user_id";
		const string PasswordKey = "native.password";

		/// <summary>Signs in for a ticket: {"result":"OK","st":…,"ua":…} or {"result":"Error_…"}.</summary>
		public string GetSecureTicket(string gameId, string apiUrl, string nickname)
		{
			var form = new WWWForm();
			form.AddField("g", gameId);
			form.AddField("nickname", nickname ?? string.Empty);
			form.AddField("user_id", PlayerPrefs.GetString(UserIdKey, string.Empty));
			form.AddField("password", PlayerPrefs.GetString(PasswordKey, string.Empty));
			var www = new WWW(apiUrl + "api/rest/ticket", form);
			Dictionary<string, object> answer = www.error == null ? www.text.dictionaryFromJson() : null;
			if (answer == null) return "{\"result\":\"Error_Network\"}";
			if ((answer["result"] as string) == "OK")
			{
				PlayerPrefs.SetString(UserIdKey, answer["user_id"].ToString());
				PlayerPrefs.SetString(PasswordKey, answer["password"].ToString());
				PlayerPrefs.Save();
			}
			return www.text;
		}

		public bool UserIdPassExist()
		{
			return PlayerPrefs.GetString(UserIdKey, string.Empty) != string.Empty && PlayerPrefs.GetString(PasswordKey, string.Empty) != string.Empty;
		}

		public void ClearUserInfo()
		{
			PlayerPrefs.DeleteKey(UserIdKey);
			PlayerPrefs.DeleteKey(PasswordKey);
			PlayerPrefs.Save();
		}

		public string GetAppVersion() { return AppVersion; }

		/// <summary>No push service on this device: no registration id.</summary>
		public string RegisterPushNotification(string serverUrl, string senderId) { return string.Empty; }

		/// <summary>The receipt, its signature and the store's data, as the server receives them (base64 JSON).</summary>
		public string EncodeReceipt(string receipt, string signature, string originalData)
		{
			var fields = new Dictionary<string, object> { { "receipt", receipt }, { "signature", signature }, { "data", originalData } };
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(fields.toJson()));
		}
	}
}

public static class GameClientBinding
{
	public static string GetAppVersion() { return com.unity3d.player.UnityPlayer.currentActivity.GetAppVersion(); }
}
