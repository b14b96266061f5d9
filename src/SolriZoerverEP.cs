using UnityEngine;
using System.Collections;
using System.Security.Cryptography;

#if UNITY_IPHONE
#endif

public class SolriZoerverEP : SolriZoerverFP 
{
	void Start ()
	{

	}

	//ユーザのキャラクター情報の取得
	public static WWW GetCharacterData()
	{
		WWWForm wwwForm = new WWWForm();
		Hashtable headers = NxWWW.AddHeaders (wwwForm);

		/// @cond		

		string tmp = "dummy_field=1";
		
		wwwForm.AddField ("d", SolriZoerver.EncryptRJ256 (LannoVelConstants.encryptionKey, LannoVelConstants.ivS, tmp));
		/// @endcond  

		byte[] rawData = wwwForm.data;

		WWW www = new WWW (LannoVelConstants.GameServerUrl + "/api/game/getCharacterData.php?session=" + NxWWW.sessionId , rawData, headers);

		return www;
	}

	// Update is called once per frame
	void Update ()
	{

	}


}
