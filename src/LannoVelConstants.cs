/*
 * Process-wide static settings read by the networking and payment code; a concrete subclass fills
 * in the game-specific values in SetGameDependentValues, which Init calls.
 */
using UnityEngine;

public abstract class LannoVelConstants : LannoVelMonoSingleton<LannoVelConstants> 
{
	public static string GameCientVersion;
	public static string InAppReviewVersion;
	public static string GameId;
	public static string ApiUrl;
	public static string GameServerUrl;
	public static string GooglePublicKey;
	public static string encryptionKey;
	public static string ivS;
	public static string BundleIdPrefix;
	public static string iTunesURL;
	public static string GooglePlayURL;

	public static string GoogleGcmSenderId;
	
	/// <summary>
	/// NxWWW.AddHeaders sends this as the User-Agent header.
	/// </summary>
	public static string UserAgent = string.Empty;
	/// <summary>
	/// LannoVel.GetAppVersion returns this on platforms other than iOS and Android.
	/// </summary>
	public static string dummyVersion = "1.0";

	public static string Nickname = string.Empty;
	public static int UserId = -1; 

	public static int ConfirmDelayCount = 40;
	public static int IndicatorStep = 6;

	public override void Init()
	{
		SetGameDependentValues();
	}

	public abstract void SetGameDependentValues();
}
