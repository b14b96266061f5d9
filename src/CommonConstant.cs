/*
 * Shared game enums and compile-time constants: card characters, server error codes grouped by
 * hundreds (100s session and server, 200 inventory, 300s friend invitations, 400 shuffling, 1000s
 * rewards), card view and sort modes, drop item kinds, and a Constants class of screen size, hex
 * board geometry, resource paths, scene names, PlayerPrefs keys, links and asset-bundle names. No
 * code runs here; other scripts only read these values. The error codes are sparse, so casting an
 * unlisted server number to ErrorCode gives a value with no member name.
 */
using UnityEngine;

/// <summary>
/// カードの種類
/// </summary>
public enum CardType{
	/// <summary>
	/// Members take implicit values 0 to 4 in declaration order, so Machi is 4; inserting or
	/// reordering members changes the number behind any stored or cast value.
	/// </summary>
	Naru,	//なる
	Yaya,	//ややっち
	Hana,	//花恋
	Tami,	//田水だっち
	Machi	//マチ
	};

/// <summary>
/// エラーコード
/// </summary>
public enum ErrorCode
{
	/// <summary> メンテナンス中 </summary>
	ERROR_CODE_MAINTENANCE = 100,
	/// <summary> セッションタイムアウト </summary>
	ERROR_CODE_SESSION_TIMEOUT = 101,
	/// <summary> パラメータが正しくない </summary>
	ERROR_CODE_PARAMETER_ERROR = 102,
	/// <summary> 認証に失敗しました、対象ユーザの情報が見つからない </summary>
	ERROR_CODE_ST_LOGIN_FAILED = 103,
	/// <summary> APIサーバーエラー </summary>
	ERROR_CODE_API_SERVER_ERROR = 104,
	/// <summary> OTPチェックエラー </summary>
	ERROR_CODE_OTP_CHECK_ERROR = 105,
	/// <summary> インベントリが引数指定の個数分存在しない </summary> 
	ERROR_CODE_INVENTORY_FULL  = 200,
	/// <summary> 招待コード個数がMAXです </summary> 
	ERROR_CODE_SELF_FRIEND_INVITATION_FULL  = 300,
	/// <summary> 招待コードが存在しません </summary> 
	ERROR_CODE_FRIEND_INVITATION_CODE_ERROR  = 310 ,
	/// <summary> 招待を送る相手の上限に達しています </summary> 
	ERROR_CODE_FRIEND_FRIEND_INVITATION_FULL  = 330 ,
	/// <summary> 存在しないユーザーです </summary> 
	ERROR_CODE_FRIEND_NOT_FOUND  = 350 ,
	/// <summary> 招待済みの申請が溜まっています </summary> 
	ERROR_CODE_INVITATION_MAX  = 360 ,
	/// <summary> 既にフレンドです </summary> 
	ERROR_CODE_FRIEND_ALREADY_FRIEND  = 370 ,
	/// <summary> 既に招待コード使用しています </summary> 
	ERROR_CODE_FRIEND_INVITATION_CODE_ALREADY_ENTERED  = 380 ,
	/// <summary> 既にフレンド申請送っています </summary> 
	ERROR_CODE_FRIEND_INVITATION_ALREADY_SENT  = 390 ,
	/// <summary> シャッフルに必要なカードが不足しています </summary> 
	ERROR_CODE_SHUFFLE_NOT_ENOUGH_CARDS = 400,
	/// <summary> 不正な報酬コードです </summary> 
	ERROR_CODE_REWARD_CODE_IS_NOT_EXISTED = 1001,
	/// <summary> すでに報酬受け取り済みです </summary> 
	ERROR_CODE_REWARD_USER_HAVE_GOT_REWARD = 1002,
	/// <summary> パラメータは使用済みです </summary> 
	ERROR_CODE_REWARD_PARAM_WAS_BEEN_USED = 1003,
	/// <summary> メールが存在しません </summary> 
	ERROR_CODE_REWARD_MAIL_IS_NOT_EXISTED = 1004
};

/// <summary>
/// カードの表示画面種類
/// </summary>
public enum CardViewType {
	/// <summary>
	/// The explicit 0 makes CardViewByIcon what an unassigned field of this type reads as.
	/// </summary>
	CardViewByIcon = 0,
	CardViewByDetail = 1
};

/// <summary>
/// カードのソート方法
/// </summary>
public enum CardSortType {
	/// <summary>
	/// Each descending key is its ascending counterpart plus 4, for example CardSortByRareUp 1 and
	/// CardSortByRareDown 5, because both halves list the keys in the same order.
	/// </summary>
	CardSortByUniqIdUp = 0,
	CardSortByRareUp = 1,
	CardSortByCdTypeUp = 2,
	CardSortByLvUp = 3,
	CardSortByUniqIdDown = 4,
	CardSortByRareDown = 5,
	CardSortByCdTypeDown = 6,
	CardSortByLvDown = 7
};

/// <summary>
/// ドロップするアイテムのタイプ
/// </summary>
public enum UnionItemType {
	/// <summary>
	/// None is 0, so a field of this type that is never set reads as None.
	/// </summary>
	None = 0,
	Item = 1,
	Card = 2,
	ItemShop = 3
};

/// <summary>
/// Every member is const, so each value is copied into its callers at compile time, and code in
/// other assemblies keeps the old value until it is rebuilt.
/// </summary>
public static class Constants
{
	// 画面サイズ
	public const int TargetWidth		= 720;
	/// <summary>
	/// 720 by 1280 is a 9:16 portrait ratio, 0.5625 width over height.
	/// </summary>
	public const int TargetHeight		= 1280;

	// レイヤー番号
	public const int Layer_PuzzleUI				= 9;

	// ボードの座標
	public const int Board_BorderPixelOffset	= 24;
	/// <summary>
	/// Following the formulas beside them, width is 2 × 61 = 122, and height is 1.732 × 60 ≈ 103.9,
	/// rounded to 104.
	/// </summary>
	public const int Board_HexCellWidth			= 122;	// 2 * 61
	public const int Board_HexCellHeight		= 104;	// sqrt(3) * 60
	public const int Board_HexCellSide			= 30;	// == 1/2 * Height
	public const int Board_HexCellCenter		= 59;	// Height - Side

	// サウンドリソース名
	public const string SE_01 = "SE/SE01";
	/// <summary>
	/// SE_01 to SE_27 follow one pattern: folder SE/, then SE and the same two-digit number, with
	/// no file extension.
	/// </summary>
	public const string SE_02 = "SE/SE02";
	public const string SE_03 = "SE/SE03";
	public const string SE_04 = "SE/SE04";
	public const string SE_05 = "SE/SE05";
	public const string SE_06 = "SE/SE06";
	public const string SE_07 = "SE/SE07";
	public const string SE_08 = "SE/SE08";
	public const string SE_09 = "SE/SE09";
	public const string SE_10 = "SE/SE10";
	public const string SE_11 = "SE/SE11";
	public const string SE_12 = "SE/SE12";
	public const string SE_13 = "SE/SE13";
	public const string SE_14 = "SE/SE14";
	public const string SE_15 = "SE/SE15";
	public const string SE_16 = "SE/SE16";
	public const string SE_17 = "SE/SE17";
	public const string SE_18 = "SE/SE18";
	public const string SE_19 = "SE/SE19";
	public const string SE_20 = "SE/SE20";
	public const string SE_21 = "SE/SE21";
	public const string SE_22 = "SE/SE22";
	public const string SE_23 = "SE/SE23";
	public const string SE_24 = "SE/SE24";
	public const string SE_25 = "SE/SE25";
	public const string SE_26 = "SE/SE26";
	public const string SE_27 = "SE/SE27";

	/// <summary>
	/// The BGM constant names use one digit, but the values pad it to two, so BGM_5 holds
	/// BGM/BGM05.
	/// </summary>
	public const string BGM_1 = "BGM/BGM01";
	public const string BGM_2 = "BGM/BGM02";
	public const string BGM_3 = "BGM/BGM03";
	public const string BGM_4 = "BGM/BGM04";
	public const string BGM_5 = "BGM/BGM05";	// チュートリアル終了後・同じく2周目以降
	public const string BGM_6 = "BGM/BGM06";	// チュートリアル
	
	// シーン名
	public const string SCENE_TITLE				= "Title";
	/// <summary>
	/// Identifiers and values differ here, for example SCENE_BATTLE holds Main, so search by the
	/// string value when tracing where a scene is loaded.
	/// </summary>
	public const string SCENE_BATTLELOADING		= "GameLoading";
	public const string SCENE_BATTLE			= "Main";
	public const string SCENE_MYPAGE			= "MyPage";
	public const string SCENE_GACHA				= "Gacha";
	public const string SCENE_SHOP				= "Shop";
	public const string SCENE_GACHA_MOVIE		= "GachaMovie";
	public const string SCENE_ASSET_DOWNLOADING	= "AssetDownLoading";
	public const string SCENE_MAINTENANCE		= "Maintenance";
	
	// お邪魔アセット名称
	public const string OJAMA_NAME1 = "ojama_a_01";
	public const string OJAMA_NAME2 = "ojama_a_02";
	
	// ゲーム上必要となるキャラテクスチャファイル名
	public const string BASE_NARU_ATLAS_NAME = "Atlas/naru_01";
	/// <summary>
	/// Atlas paths use the Atlas/ folder and a _01 suffix, and the image names below add a second
	/// _01; these spell mati and MATI where CardType uses Machi.
	/// </summary>
	public const string BASE_HANA_ATLAS_NAME = "Atlas/hana_01";
	public const string BASE_MATI_ATLAS_NAME = "Atlas/mati_01";
	public const string BASE_YAYA_ATLAS_NAME	= "Atlas/yaya_01";
	public const string BASE_TAMI_ATLAS_NAME	= "Atlas/tami_01";
	
	public const string BASE_NARU_IMAGE_PATH	= "naru_01_01";
	public const string BASE_HANA_IMAGE_PATH	= "hana_01_01";
	public const string BASE_MATI_IMAGE_PATH	= "mati_01_01";
	public const string BASE_YAYA_IMAGE_PATH	= "yaya_01_01";
	public const string BASE_TAMI_IMAGE_PATH	= "tami_01_01";

	// プレハブ
	public const string CommunicatingPanel		= "Prefabs/NowCommunicatingPanel";
	public const string Resource_BlackScreen	= "Prefabs/UI/Common/ScreenTransition";

	//シナリオの画像パス
	public const string ScenarioPath_Tutorial = "Textures_Tutorial/";
	/// <summary>
	/// Folder prefixes in this class end with a slash, so a file name can be appended directly.
	/// </summary>
	public const string ScenarioPath_Game = "Textures_Game/";
	
	//ステージ選択画面画像パス
	public const string TexturesPath_StageSelect = "Textures_StageSelect/";
	public const string StageBitmapPath_MapsIce = "Maps_ice/";
	public const string StageBitmapPath_MapsNormal = "Maps_Normal/";
	
	//幼馴染卒業アルバム画像パス
	public const string TexturePath_Photograph = "Texture_Photograph/";
	
	//カードテクスチャ画像パス
	public const string TexturesPath_Hana = "Texture_Hana/";
	public const string TexturesPath_Mati = "Texture_Mati/";
	public const string TexturesPath_Naru = "Texture_Naru/";
	public const string TexturesPath_Tami = "Texture_Tami/";
	public const string TexturesPath_Yaya = "Texture_Yaya/";
	
	//カードテクスチャ画像パス（アイコン用）
	public const string TexturesPath_Hana_icon = "Texture_Hana_icon/";
	/// <summary>
	/// The icon folders repeat the card texture folders above with an _icon suffix, one for each
	/// character.
	/// </summary>
	public const string TexturesPath_Mati_icon = "Texture_Mati_icon/";
	public const string TexturesPath_Naru_icon = "Texture_Naru_icon/";
	public const string TexturesPath_Tami_icon = "Texture_Tami_icon/";
	public const string TexturesPath_Yaya_icon = "Texture_Yaya_icon/";
	
	// プレイヤープリファレンスKEY値
	public const string PLAYER_PREFS_KEY_BGM_VOLUME = "BGMVolume";
	/// <summary>
	/// PlayerPrefs stores values under these exact key strings, so changing a value leaves settings
	/// saved under the old key unread.
	/// </summary>
	public const string PLAYER_PREFS_KEY_SE_VOLUME = "SEVolume";
	public const string PLAYER_PREFS_BIRTHDAY = "Birthday";
	
	// for IAP
	public const string PLAYER_PREFS_BUY_FIRST_TIME		= "BuyFirstTime";		// 初回課金特典

	// 画面遷移
	public const string OPEN_URL_SIKIN							= "http://game-site.example/?settlement/top/";
	public const string OPEN_URL_TOKUTEI						= "http://game-site.example/?sct/top/";
	public const string OPEN_URL_RIYOUKIYAKU					= "http://game-site.example/?usepolicy/top/";
	public const string OPEN_URL_PRIVACY_POLICY					= "http://game-site.example/?privacypolicy/top/";

	// TestFlight Platform keywords.
	public const string PLATFORM_KEYWORD_ANDROID				= "_ANDROID";
	public const string PLATFORM_KEYWORD_IOS					= "_IOS";

	//アセットバンドルのダウンロード場所
	public const string ASSET_BUNDLE_SERVER_LOCATION			= "assets/";	//本番サーバ、切り替えるなら編集

	//アセットバンドルの所在、名前
	public const string ASSET_BUNDLE_BGM						= "BGM";
	/// <summary>
	/// Bundle names are bare folder names, and the extension constant carries its own leading dot.
	/// </summary>
	public const string ASSET_BUNDLE_SE							= "SE";
	public const string ASSET_BUNDLE_PREFAB						= "Prefabs";
	public const string ASSET_BUNDLE_EXTENSION					= ".unity3d";

	// ステージ名称
	public const string StageName_Tutorial						= "tutorial";
	/// <summary>
	/// Stage names are lower case, unlike the scene names above.
	/// </summary>
	public const string StageName_Game							= "game";
}
