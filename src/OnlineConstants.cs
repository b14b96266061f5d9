/*
 * Supplies this game's fixed settings by overriding the base-class hook that assigns version
 * strings, the game id, server endpoints, store links and key material to inherited members. The
 * static DevelopServer flag chooses between the production and development endpoint pair, so it
 * has to be set before SetGameDependentValues runs.
 */
using UnityEngine;

/// <summary>
/// LannoVelConstants
/// </summary>
public class OnlineConstants : LannoVelConstants
{
	public static bool DevelopServer = false;
	
	public override void SetGameDependentValues()
	{
        GameCientVersion = "1.0.3";
        InAppReviewVersion = "1.0.3";
        GameId = "11008";
        // Only ApiUrl and GameServerUrl differ between the two branches, since BundleIdPrefix is
        // identical in both.
        if (!DevelopServer) {
			ApiUrl = "http://api.gameservice.example:8080/";
			GameServerUrl = "http://nativesp.gamesite.example/";
            BundleIdPrefix = "com.examplegames.";
        } else {
			ApiUrl = "http://api.dev.gameservice.example:8080/";
            GameServerUrl = "http://nativespdev.gamesite.example/";
            BundleIdPrefix = "com.examplegames.";
        }
        // GooglePlayの公開鍵
        GooglePublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		// 暗号化に使用するキー
		encryptionKey = "StandInRJ256KeyForThisBuild-0001";
		ivS = "StandInRJ256IVForThisBuild--0001";
		// iTunes
		iTunesURL = "https://itunes.apple.com/jp/app/YOUR_APP_NAME/idYOUR_APP_ID?ls=1&mt=8";
        // Google
        GooglePlayURL = "https://play.google.com/store/apps/details?id=com.examplegames.teldaza&hl=ja";
        GoogleGcmSenderId = "YOUR_GCM_SENDER_ID";
        ConfirmDelayCount = 100;
    }
}
