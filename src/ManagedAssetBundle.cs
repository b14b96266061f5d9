using System.Collections.Generic;

using UnityEngine;
using System.Collections;

internal class ManagedAssetBundle : MonoBehaviour
{
	public UISprite ProgressBar;
	public UILabel  ProgressBarLabel;
	
	public UILabel								TipsText;
	public UITexture							tipsTexture;
	public UILabel 								loadingLabel;
	public UISprite 							LoadingImageBar;	
	private int 								loadingCount = 0;
	private int 								loadingImageCount = 0;
	private int									tutorial;
	const string								baseLoc = "Tips_Text_";		// Tips用Locのベース文字列
	const int TIPS_COUNT_MAXBUF = 50;	// 表示するTIPSの最大数 Locにない数字はfalseとして扱う
	
	public static string stageName = string.Empty;
	public static string nextLevel = string.Empty;
	
	public bool NeedDownload = true;
	
	private List<Dictionary<string, string>> bundleList = new List<Dictionary<string, string>>();
	private string[] loadingText = new string[4]
	{
		@"LOADING",
		@"LOADING.",
		@"LOADING..",
		@"LOADING..."
	};
	
	string os = string.Empty;
	
	private static bool once = true;
	// Load Title.
	public static bool LoadTitle()
	{
		if( FindObjectOfType( typeof( SoundMaster ) ) == null && once )
		{
			Application.LoadLevel( "Title" );
			once = false;
			return true;
		}
		return false;
	}
	
	void Awake(){
		
	}
	
	IEnumerator Start()
	{
		// システムメッセージを取得
		StartCoroutine( TELDAZAUser.GetSystemMessageRoutine() );

		if(string.IsNullOrEmpty(stageName))
		{
			stageName = "tutorial";
		}

		#if UNITY_ANDROID || UNITY_BLACKBERRY
			os = "android";
		#elif UNITY_IPHONE
			os = "ios";
		#endif
		
		// データ読み込み
		yield return StartCoroutine( DownloadData() );
		
		// チュートリアル状態を取得
		yield return StartCoroutine( TELDAZAUser.CallAPIRoutine( () => SolriZoerverKJ.Load(), (json) =>
		{
			tutorial = int.Parse( SolriZoerver.GetKeyFromJson( json, "tutorial") );
		}, true ) );
		
		// チュートリアル済みの場合ゲームステージをダウンロード
		if( tutorial > 0 && stageName != "game")
		{
			stageName = "game";
			yield return StartCoroutine( DownloadData() );
		}
		
		if(string.IsNullOrEmpty(nextLevel))
		{
			nextLevel = "MyPage";
		}
		var level = nextLevel;
		nextLevel = string.Empty;
		ScreenTransition.LoadLevel( level, 1f );
	}
	
	IEnumerator DownloadData()
	{
		// AssetBundleリストをダウンロード
		yield return StartCoroutine( TELDAZAUser.CallAPIRoutine( () => SolriZoerverKJ.GetAssetBundleList( stageName, os ), (json) =>
		{
			JSONObject json_result = SolriZoerver.GetEntryFromJson( json, false );
			if( json_result!=null )
			{
				foreach( JSONObject bundle in json_result.list)
				{
					bundleList.Add(bundle.ToDictionary());
				}
			}
		}, true ) );
		
		// AssetBundle全てのダウンロード開始
		if( NeedDownload )
		{
			for( int i = 0 ; i < bundleList.Count ; i++ )
			{
				if( bundleList[i].ContainsKey("bundle_name") && bundleList[i].ContainsKey("bundle_version") )
				{
					string url = LannoVelConstants.GameServerUrl + "assets/" + bundleList[i]["bundle_name"];
					int version = int.Parse( bundleList[i]["bundle_version"] );
					
					// 古いバージョンが有ればキャッシュから削除
					if( version > 1 )
					{
						AssetBundleManager.Unload( url, version - 1, true );
					}
					
					// ダウンロード進捗表示
					ProgressBarLabel.text = ( i + 1 ) + "/" + bundleList.Count;
					ProgressBar.fillAmount = (float)(i + 1) / (float)bundleList.Count;
					
					// AssetBundle ダウンロード開始
					yield return StartCoroutine( DownloadAB( url, version ) );
				}
			}
		}
		
		// AssetBundleのダウンロード完了したらAssetLoaderのモード切替
		AssetLoader.LoadFromAssetBundle = NeedDownload ? AssetLoader.LoadFromAssetBundle : false;
	
	}
	
	#region Tips
	/// <summary>
	/// Tipsを変更
	/// </summary>
	private void ChangeTips()
	{
		StartCoroutine (IEGetServer ());
		int tipsMaxCount = 0;
		for(int i = 0; i < TIPS_COUNT_MAXBUF; i++)
		{
			if( Localization.HasKey (baseLoc + string.Format ("{0:D3}", i)) )
			{
				tipsMaxCount ++;
			}
		}
		string rndCount = string.Format ("{0:D3}", tipsMaxCount);
		TipsText.text = Localization.Get( baseLoc + rndCount );
	}
	
	IEnumerator IEGetServer()
	{
		yield break;
	}
	#endregion
	
	#region loading
	/// <summary>
	/// Loadingの文字を変更する
	/// </summary>
	private void ChangeLoadingText()
	{
		loadingLabel.text = loadingText [loadingCount];
		loadingCount++;
		if(loadingCount > 3)
		{
			loadingCount = 0;
		}
	}
	
	#endregion
	
	#region Asset Bundle
	// Forward of AssetBundleManager.DownloadAssetBundle()
	IEnumerator DownloadAB(string url, int version)
	{
		yield return StartCoroutine(AssetBundleManager.DownloadAssetBundle(url, version));
	}
	#endregion
	
}
