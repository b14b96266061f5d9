/*
 * Holds the player's server-side data in static fields: the user record, settings and experience
 * tables, cards, decks, topics, stories, events and characters. It also provides the coroutines
 * that fetch and update that data. Nearly every request goes through one of the two CallAPIRoutine
 * overloads. Each invokes a NetworkAPI delegate, waits for the WWW and clears it from
 * NorvaNoAPIRecover; on a transport error it shows a retry dialog and calls itself again. The
 * string overload also decrypts the body and runs CheckErrorRoutine before handing it to the
 * callback. All coroutines are started on the singleton instance, so it must exist;
 * ConfirmRoutine's Title path destroys its GameObject. InitRoutine sets InitialLoad so the
 * LoadRoutine it then runs skips re-downloading the game data it has just read.
 */
using System.Collections.Generic;
using System.Collections;
using Prime31;
using UnityEngine;
using System;
using System.Linq;

public class TELDAZAUser : MonoSingleton<TELDAZAUser> {

    //Network仕様
    public delegate WWW NetworkAPI();

    #region ユーザデータ群

    /// <summary>
    /// Replaced as a whole by LoadRoutine; the stamina and money checks read sta, max_sta, money
    /// and submoney from it, so they need at least one completed load.
    /// </summary>
    public static BaseUser User;
    /// <summary>
    /// Maps a setting key to a row whose "value" entry holds the setting; read through
    /// GetSettingValue, and directly by IEGetBannerImage and InAppReviewVersion.
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> Settings;
    public static Dictionary<string, Dictionary<string, string>> Items;
    public static Dictionary<string, Dictionary<string, string>> ItemShops;
    public static Dictionary<string, Dictionary<string, string>> Cards;
    /// <summary>
    /// Keyed by the level as a decimal string ("1", "2", ...); each row's "accum_exp" is treated as
    /// the total experience at that level, and the player experience helpers index it directly, so
    /// they need keys running without gaps from 1 to Count.
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> PlayerExps;
    /// <summary>
    /// Rows are found by comparing their "lv" and "rare" entries as strings, so the outer
    /// dictionary keys are never used by the card experience helpers.
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> CardExps;
    public static Dictionary<string, Dictionary<string, string>> Stages;
    public static Dictionary<string, Dictionary<string, string>> Dialogues;

    public static List<BaseDeck> Decks;
    public static List<BaseTopic> Topics;

    /// <summary>
    /// The deck flagged IsMainDeck; set by GetAllUserDeckRoutine and SetUserMainDeckIdRoutine, and
    /// null when no deck carries the flag.
    /// </summary>
    public static BaseDeck MainDeck;
    public static BaseDeck GameDeck;

    /// <summary>
    /// Set to null by SendLoginBonusRoutine whenever the bonus is not to be shown, so non-null
    /// means a bonus is being presented.
    /// </summary>
    public static BaseLoginBonus LoginBonus;
    public static BaseUserItem UserItem;
    public static BaseUserItemShop UserItemShop;

    #endregion

    #region ユーザキャラクターの取得

    /// <summary>
    /// Written only through the OwnCards setter, which also prunes battlecards.
    /// </summary>
    private static List<BaseCard> owncards;
    /// <summary>
    /// Starts as an empty list because the OwnCards setter iterates it on every assignment.
    /// </summary>
    private static List<BaseCard> battlecards = new List<BaseCard>();

    public static List<BaseText> TextLists = new List<BaseText>();

    /// <summary>
    /// When false, both CallAPIRoutine overloads stop quietly on a transport error: no dialog, no
    /// retry and no callback.
    /// </summary>
    public static bool ShowDialogInNetworkError = true;

    /// <summary>
    /// Cleared by ShowTopic only once a topic is actually opened.
    /// </summary>
    public static bool ShowTopicsOnce = true;

    public static BaseChara BaseCharaNaru;
    public static BaseChara BaseCharaYaya;
    public static BaseChara BaseCharaHana;
    public static BaseChara BaseCharaTami;
    public static BaseChara BaseCharaMachi;
    /// <summary>
    /// PlayerPrefs key behind FirstPlay; a stored 0 (or no entry) means the first play is still
    /// pending.
    /// </summary>
    private const string firstplayprefname = "FirstPlayV1";
    private const string FirstDialogId = "di_000001"; // 魔カ少女誕生
    /// <summary>
    /// InitRoutine sets this to FirstDialogId when FirstPlay is true.
    /// </summary>
    public static string CurrentDialogId = string.Empty;

    public const string CardIdPrefix = "cr_";
    public const string ItemIdPrefix = "it_";
    public const string ItemIdPrefix2 = "is_"; // タウンアイテムの管理で使用

    /// <summary>
    /// Matched against characterID in GetCharacterRoutine to fill the five BaseChara fields.
    /// </summary>
    const string CharaNaruID = "ch_000001";
    const string CharaYayaID = "ch_000002";
    const string CharaHanaID = "ch_000003";
    const string CharaTamiID = "ch_000004";
    const string CharaMachiID = "ch_000005";

    //IAP審査用バージョンの場合はTrue、通常バージョンの場合はFalse
    public static bool inAppReviewVersionHideFlag = false;

    /// <summary>
    /// Returns the field that GetCharacterRoutine filled; null before that call has succeeded, or
    /// for any CardType outside the five handled here.
    /// </summary>
    public static BaseChara getBaseChara(CardType indata)
    {
        switch (indata)
        {
            case CardType.Naru:
                return BaseCharaNaru;
            case CardType.Yaya:
                return BaseCharaYaya;
            case CardType.Hana:
                return BaseCharaHana;
            case CardType.Tami:
                return BaseCharaTami;
            case CardType.Machi:
                return BaseCharaMachi;
            default:
                return null;
        }
    }

    //更新履歴遷移時の呼び出しシーン名 (画面遷移用)
    public static string prevSceneName = string.Empty;

    #endregion

    private void Start()
    {

    }

    private void Update()
    {

    }

    #region キャラクターストーリー

    #region private

    private static List<BaseStory> storys = new List<BaseStory>();


    #endregion

    #region 外相向け

    /// <summary>
    /// Exposes the same list that GetStoryListRoutine replaces on each fetch.
    /// </summary>
    public static List<BaseStory> Storys
    {
        get { return storys; }
        set { storys = value; }
    }
    /// <summary>
    /// Set by InitRoutine and consumed by the next LoadRoutine, which then skips DownloadJsonData
    /// and the conditional read exactly once.
    /// </summary>
    private static bool InitialLoad = false;
    /// <summary>
    /// Id of the locked story that follows the selected one; GetStoryListRoutine checks it on the
    /// next fetch and moves the selection forward once that story is unlocked.
    /// </summary>
    private static string ReservStoryId = string.Empty;

    #endregion

    #endregion

    #region リスボンイベント

    #region ユーザーイベント

    public static List<BaseEvent> Events = new List<BaseEvent>();
    /// <summary>
    /// Holds the last event in list order whose eventType is 2; GetEventListRoutine does not reset
    /// it when no such event is present.
    /// </summary>
    public static BaseEvent CurrentEvent = null;

    #endregion

    #endregion

    #region NetWork共通

    /// <summary>
    /// Returns "1" when the key is absent. Leading and trailing single or double quotes are
    /// trimmed, so a stored '300' gives "300". It throws if Settings is still null or the row lacks
    /// "value".
    /// </summary>
    public static string GetSettingValue(string key)
    {
        string value = "1";
        if (TELDAZAUser.Settings.ContainsKey(key))
        {
            value = TELDAZAUser.Settings[key]["value"].Trim('\'', '"');
        }
        return value;
    }

    /// <summary>
    /// Runs action only if the request succeeds and the decrypted "code" yields 0. int.TryParse
    /// writes 0 when parsing fails, so a missing or non-numeric code also counts as 0. A transport
    /// error just ends the routine, without a dialog or retry.
    /// </summary>
    static public IEnumerator CheckMaintenanceRoutine(NetworkAPI api, Action action)
    {
        WWW www = api.Invoke();
        yield return www;
        if (www.error == null)
        {
            string json = SolriZoerver.DecryptRJ256(www.text);
            int ierrcode = 0;
            int.TryParse(SolriZoerver.GetKeyFromJson(json, "code"), out ierrcode);
            if (ierrcode == 0)
            {
                if (action != null)
                {
                    action();
                }
            }
        }

    }


    /// <summary>
    /// Maintenance stores the server message and title on Maintenance and loads that scene without
    /// calling errorcallback. The five listed codes show an OK dialog, wait for it, load Title and
    /// then call errorcallback. Every other value, including 0 and unparsable codes, ends at once
    /// with no callback, and CallAPIRoutine treats that as success.
    /// </summary>
    static public IEnumerator CheckErrorRoutine(string json, Action errorcallback)
    {
        int ierrcode = 0;
        int.TryParse(SolriZoerver.GetKeyFromJson(json, "code"), out ierrcode);
        string title = Localization.Get("Common_Dialog_Title");
        string content = string.Empty;

        switch ((ErrorCode)ierrcode)
        {
            case ErrorCode.ERROR_CODE_MAINTENANCE: // メンテナンス中
                content = SolriZoerver.GetKeyFromJson(json, "message_jp").ToString();
                Maintenance.errorText = content; //メンテナンス文言を表示

                // The title is optional; when it is absent, Maintenance.errorTitle keeps whatever
                // it held before.
                string buff = SolriZoerver.GetKeyFromJson(json, "title_jp");
                if (buff != null)
                {
                    Maintenance.errorTitle = buff;
                }

                ScreenTransition.LoadLevel("Maintenance");
                yield break;

            case ErrorCode.ERROR_CODE_SESSION_TIMEOUT: // セッションタイムアウト
            case ErrorCode.ERROR_CODE_PARAMETER_ERROR: // パラメータエラー
            case ErrorCode.ERROR_CODE_ST_LOGIN_FAILED: // ログイン失敗
            case ErrorCode.ERROR_CODE_API_SERVER_ERROR: // API側でエラー
            case ErrorCode.ERROR_CODE_OTP_CHECK_ERROR: // (OTP)不正な操作
                content += string.Format("{0}({1})", Localization.Get("Error_Network"), ierrcode); // エラー通知
                break;

            default:
                yield break;
        }

        // A null parent is passed; the communicating panel is hidden below so the dialog can be
        // reached while the coroutine waits.
        HYConfirmDialog diag = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OK, null);
        diag.Title = title;
        diag.Content = content;
        bool finished = false;
        diag.Confirmed = () =>
        {
            finished = true;
        };
        CommunicatingPanel.SetPanelActive(false);
        // Polls once per frame until OK sets finished, so the scene change and errorcallback wait
        // for the user.
        while (!finished)
        {
            yield return new WaitForEndOfFrame();
        }
        // The scene load is requested before errorcallback runs, so the callback fires during the
        // transition to Title.
        ScreenTransition.LoadLevel("Title");
        if (errorcallback != null)
        {
            errorcallback();
        }

    }

    /// <summary>
    /// Stored inverted: setting true writes 0 and false writes 1. The read default of 0 means a
    /// fresh install counts as a first play until something sets this to false.
    /// </summary>
    static public bool FirstPlay
    {
        get { return PlayerPrefs.GetInt(firstplayprefname, 0) == 0; }
        set { PlayerPrefs.SetInt(firstplayprefname, value ? 0 : 1); }
    }

    #endregion


    #region スタミナ

    /// <summary>
    /// Only informs the player when sta equals max_sta exactly. Otherwise it offers a purchase
    /// priced from the Buy_Stamina_Price setting, which is 1 if that setting is absent. Confirming
    /// runs BuyStaminaYes; a non-numeric price makes int.Parse throw.
    /// </summary>
    static public void BuyStamina(GameObject dialogParent)
    {


        if (TELDAZAUser.User.sta == TELDAZAUser.User.max_sta)
        {
            HYConfirmDialog diag = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OK, dialogParent);
            diag.Title = Localization.Get("Common_Dialog_Title");
            diag.Content = Localization.Get("SHOP_STAMINA_FULL_MESSAGE");
        }
        else
        {
            HYConfirmDialog diag = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel, dialogParent);
            diag.Title = Localization.Get("DialogTitle1");
            int itemPrice = int.Parse(TELDAZAUser.GetSettingValue("Buy_Stamina_Price"));
            diag.Content = string.Format(Localization.Get("DialogContent1"), itemPrice);
            diag.RightContent = Localization.Get("Common_Yes");
            diag.LeftContent = Localization.Get("Common_No");
            diag.Confirmed = () => BuyStaminaYes(dialogParent);
            diag.Canceled = BuyStaminaNo;

        }

    }

    /// <summary>
    /// Re-reads the price instead of capturing it from BuyStamina. CheckMoney shows its own
    /// shortage dialog on failure. On success the communicating panel is shown here and hidden by
    /// RecoverStaminaRoutine when it finishes.
    /// </summary>
    public static void BuyStaminaYes(GameObject dialogParent)
    {
        int itemPrice = int.Parse(TELDAZAUser.GetSettingValue("Buy_Stamina_Price"));
        if (CheckMoney(itemPrice, dialogParent))
        {
            //GoogleAnalytics(クレジットで指定したアイテムを購入したら)
            if (GoogleAnalytics.instance)
            {
                GoogleAnalytics.instance.LogScreen("/MyPage/BuyStamina");
            }
            CommunicatingPanel.SetPanelActive(true);
            MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.RecoverStaminaRoutine(dialogParent));
        }
    }

    public static void BuyStaminaNo()
    {

    }


    //ユーザの持っているクレジット(川水晶)が購入時の値段よりも安かったらNoを返す
    public static bool CheckMoney(int price, GameObject dialogParent)
    {
        // Returns false at once without waiting for the dialog; confirming it opens the crystal
        // shop under dialogParent. The communicating panel is hidden because a caller may already
        // have shown it.
        if (TELDAZAUser.User.money < price)
        {
            CommunicatingPanel.SetPanelActive(false);
            HYConfirmDialog diag = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel, dialogParent);
            diag.Title = Localization.Get("Common_Dialog_Title"); ;
            diag.Content = Localization.Get("Common_Short_Crystal");
            diag.Confirmed = () =>
            {
                MainShop.Show(MainShop.ShopType.naruko_money, dialogParent);
            };
            return false;
        }

        return true;
    }

    //ユーザの持っているサブクレジット(追娘のお菓子)が購入時の値段よりも安かったらNoを返す
    public static bool CheckSubMoney(int quantity, GameObject dialogParent)
    {
        // Unlike CheckMoney, this leaves the communicating panel untouched and opens the shop
        // under the dialog's own transform parent, not directly under dialogParent.
        if (TELDAZAUser.User.submoney < quantity)
        {
            HYConfirmDialog diag1 = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel, dialogParent);
            diag1.Title = Localization.Get("Common_Dialog_Title");
            diag1.Content = Localization.Get("SHOP_GOLD_BUY_MESSAGE");
            diag1.Confirmed = () => {
                MainShop.Show(MainShop.ShopType.osaisen_submoney, diag1.transform.parent.gameObject);
            };
            return false;
        }
        return true;
    }

    //ユーザの保持しているスタミナがクエストに必要なスタミナより低い場合にNoを返す
    static public bool CheckStamina(BaseQuest quest, GameObject dialogParent)
    {
        // A null quest is refused without showing a dialog.
        if (quest == null)
        {
            return false;
        }

        // Sta 5 with required_stamina 10 and max_sta 20 takes the purchase branch; with max_sta 8
        // a full recovery still would not be enough, so only the explanation is shown. Both
        // branches return false even if a purchase later succeeds, so the caller has to check
        // again.
        if (TELDAZAUser.User.sta < quest.required_stamina)
        {
            if (TELDAZAUser.User.max_sta >= quest.required_stamina)
            {
                int itemPrice = int.Parse(TELDAZAUser.GetSettingValue("Buy_Stamina_Price"));
                HYConfirmDialog diag = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel, dialogParent);
                diag.Title = Localization.Get("Common_Dialog_Title");
                diag.Content = string.Format(Localization.Get("SHOP_STAMINA_BUY_MESSAGE"), itemPrice);
                diag.Confirmed = () =>
                {
                    if (TELDAZAUser.CheckMoney(itemPrice, dialogParent))
                    {
                        CommunicatingPanel.SetPanelActive(true);
                        MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.RecoverStaminaRoutine(dialogParent));
                    }
                };

            }
            else
            {
                HYConfirmDialog diag = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OK, dialogParent);
                diag.Title = Localization.Get("Common_Dialog_Title");
                diag.Content = Localization.Get("SHOP_STAMINA_LESS_MESSAGE");
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// UpgradeStamina runs first and LoadRoutine second, so User is reloaded from the server with
    /// the new stamina and money before the panel is hidden and the recovery message appears.
    /// </summary>
    static public IEnumerator RecoverStaminaRoutine(GameObject dialogParent)
    {
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(SolriZoerverKJ.UpgradeStamina());
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.LoadRoutine());
        CommunicatingPanel.SetPanelActive(false);
        HYConfirmDialog diag = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OK, dialogParent);
        diag.Title = Localization.Get("Common_Dialog_Title");
        diag.Content = Localization.Get("SHOP_STAMINA_RECOVER_MESSAGE");
    }

    #endregion

    /// <summary>
    /// Raw variant: no decryption and no error-code check; the callback gets the WWW itself. On a
    /// transport error it shows ConfirmRoutine repeatedly while the network is unreachable, then
    /// once more, then clears the request and calls itself with the same api. Retries continue for
    /// as long as the player keeps choosing retry.
    /// </summary>
    static public IEnumerator CallAPIRoutine(NetworkAPI api, Action<WWW> callback)
    {
        WWW www = api.Invoke();
        yield return www;

        if (www.error == null)
        {
            yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(NorvaNoAPIRecover.RemoveRequest(www));
            if (callback != null)
            {
                callback(www);
            }
        }
        else
        {
            if (ShowDialogInNetworkError == true)  //Showフラグがtrueの時表示する
            {
                while (!LannoVel.instance.IsNetworkReachable())
                {
                    yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.ConfirmRoutine(www.error));
                }
                // Even once the network is reachable again, one more dialog is shown so the player
                // decides whether to retry.
                yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.ConfirmRoutine(www.error));
                yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(NorvaNoAPIRecover.RemoveRequest(www));
                yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(CallAPIRoutine(api, callback));
            }
        }
    }

    #region LoginBonus

    /// <summary>
    /// Reading this has a side effect: it returns true only on the first read ever, because the
    /// default of 1 is read and 0 is written straight back. Every later read returns false.
    /// </summary>
    static bool IsFirstDay
    {
        get
        {
            bool value = PlayerPrefs.GetInt("IsFirstDay", 1) == 0 ? false : true;
            PlayerPrefs.SetInt("IsFirstDay", 0);
            return value;
        }
    }

    /// <summary>
    /// IsFirstDay is evaluated only when a bonus arrived, because of the short-circuit &amp;&amp;.
    /// The first bonus ever received is therefore dropped: LoginBonus is nulled and only
    /// loginBonusNotOpenAction runs. loginBonusOpenAction is called without a null check, so it
    /// must be supplied.
    /// </summary>
    static public IEnumerator SendLoginBonusRoutine(Action loginBonusOpenAction, Action loginBonusNotOpenAction)
    {
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(SolriZoerverKJ.GetLoginBonus, (json) =>
        {
            LoginBonus = BaseLoginBonus.JsonToObject(json);
            if (LoginBonus != null && !IsFirstDay)
            {
                loginBonusOpenAction();
            }
            else
            {
                LoginBonus = null;
                if (loginBonusNotOpenAction != null)
                {
                    loginBonusNotOpenAction();
                }
            }

        }, true));


        // The item shop is refreshed in every case, but User is reloaded only when a bonus was
        // kept, so User matches the server after the bonus.
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(BaseUserItemShop.GetUserItemsRoutine());
        if (LoginBonus != null)
        {
            yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.LoadRoutine());
        }
    }



    static public IEnumerator ShowLoginBonusRoutine(Action loginBonusOpenAction, Action loginBonusNotOpenAction = null)
    {
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(SendLoginBonusRoutine(loginBonusOpenAction, loginBonusNotOpenAction));
    }

    #endregion



    #region すべてのAPI呼び出し

    /// <summary>
    /// On success: clear the request, decrypt, and run CheckErrorRoutine. If that routine reports
    /// one of its five error codes, wait two real-time seconds and return with neither callback nor
    /// retry. Otherwise the callback gets the decrypted JSON, or the raw body when decrypt is
    /// false. Transport errors follow the same retry loop as the WWW overload.
    /// </summary>
    static public IEnumerator CallAPIRoutine(NetworkAPI api, Action<string> callback, bool decrypt = true)
    {
        WWW www = api.Invoke();
        yield return www;
        if (www.error == null)
        {
            yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(NorvaNoAPIRecover.RemoveRequest(www));
            // The body is decrypted even when decrypt is false, because the error-code check needs
            // the plaintext.
            string json = SolriZoerver.DecryptRJ256(www.text);
            bool haserror = false;
            yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(CheckErrorRoutine(json, () =>
            {
                haserror = true;
            }));
            if (haserror)
            {
                yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(WaitForRealSeconds(2.0f)); // do not retry when got server error
            }
            else
            {
                if (callback != null)
                {
                    callback(decrypt ? json : www.text);
                }
            }
        }
        else
        {
            if (ShowDialogInNetworkError == true)   //Showフラグがtrueの時表示する
            {
                while (!LannoVel.instance.IsNetworkReachable())
                {
                    yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(ConfirmRoutine(www.error));
                }
                yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(ConfirmRoutine(www.error));
                yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(NorvaNoAPIRecover.RemoveRequest(www));
                yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(CallAPIRoutine(api, callback, decrypt));
            }
        }
    }

    #endregion

    /// <summary>
    /// Waits two real-time seconds before and after the dialog. Retry (the right button, Confirmed)
    /// just lets the caller continue. The left button loads Title and destroys the singleton's
    /// GameObject; the CallAPIRoutine coroutines were all started on that object.
    /// </summary>
    public static IEnumerator ConfirmRoutine(string error)
    {
        // Real time is used so the pauses still elapse when Time.timeScale is 0.
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(WaitForRealSeconds(2.0f));
        HYConfirmDialog diag = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel, null);
        diag.Title = Localization.Get("Common_Dialog_Title");
        diag.Content = Localization.Get("Error_NetworkConnection");
        diag.LeftContent = Localization.Get("Error_NetworkConnection_title");
        diag.RightContent = Localization.Get("Error_NetworkConnection_retry");
        bool finised = false;
        diag.Confirmed = () =>
        {
            finised = true;
        };
        diag.Canceled = () =>
        {
            ScreenTransition.LoadLevel("Title");
            Destroy(TELDAZAUser.instance.gameObject);
            finised = true;
        };
        CommunicatingPanel.SetPanelActive(false);
        while (!finised)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(WaitForRealSeconds(2.0f));
    }

    #region 初期化

    /// <summary>
    /// Game data is downloaded and read before anything else. Because InitialLoad is true, the
    /// LoadRoutine below does not download it a second time. Owned cards are loaded before decks,
    /// and characters and the item shop last. The first-play dialog id is set only after every
    /// request has finished.
    /// </summary>
    static public IEnumerator InitRoutine()
    {
        InitialLoad = true;
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(DownloadGameData.DownloadJsonData());
        ReadJsonFromFile.Read();
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(GetUserCardListRoutine());


        //User情報,ゲーム设定を取得
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(LoadRoutine());

        //Topicsの取得
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(GetInformationRoutine());

        //デッキ一覧取得
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(GetAllUserDeckRoutine());

        //キャラクター取得
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(GetCharacterRoutine());

        //購入可能なアイテム取得
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(BaseUserItemShop.GetUserItemsRoutine());

        if (FirstPlay)
        {
            CurrentDialogId = FirstDialogId;
        }
    }

    #endregion

    #region 更新

    /// <summary>
    /// Refreshes cards, decks and the item shop, but not User itself; call LoadRoutine for that.
    /// </summary>
    static public IEnumerator UserDatasRefresh()
    {
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(GetUserCardListRoutine());
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(GetAllUserDeckRoutine());
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(BaseUserItemShop.GetUserItemsRoutine());
    }

    #endregion

    //ユーザの所有カード一覧を取得
    static public IEnumerator GetUserCardListRoutine()
    {
        // Assigning OwnCards runs its setter, which also removes cards that are no longer owned
        // from BattleCards.
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(CallAPIRoutine(SolriZoerverKJ.GetUserCardList, (json) =>
        {
            OwnCards = BaseCard.JsonToList(json);

        }, true));
    }

    #region User情報,ゲーム設定の取得

    /// <summary>
    /// Outside the first run after InitRoutine, game data is re-downloaded and conditionally
    /// re-read before User is fetched. User is then replaced only if the request passes the error
    /// checks in CallAPIRoutine.
    /// </summary>
    static public IEnumerator LoadRoutine()
    {
        if (InitialLoad)
        {
            InitialLoad = false; // 初回起動時は取らない
        }
        else
        {
            yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(DownloadGameData.DownloadJsonData());
            ReadJsonFromFile.ConditionalRead();
        }


        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(CallAPIRoutine(SolriZoerverKJ.Load, (json) =>
        {
            User = BaseUser.JsonToObject(json);
        }, true));
    }

    #endregion

    /// <summary>
    /// Measures with realtimeSinceStartup, so it ignores timeScale. Time is checked once per frame,
    /// so the wait lasts at least the requested time and ends on the first frame past it.
    /// </summary>
    public static IEnumerator WaitForRealSeconds(float time)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }

    #region 告知リストを取得

    /// <summary>
    /// Opens the first topic not marked auto-open-off. For topics [A(off), B, C], i becomes 1, B is
    /// opened and NextTopicId is 2, so the details view can step on to C. If every topic is off,
    /// nothing opens and ShowTopicsOnce stays true for a later call.
    /// </summary>
    public static void ShowTopic()
    {
        //起動時に1度のみ書かれた処理を行う
        // 攻略が設定されている場合に表示したいのに告知がない場合、告知のDialogが開かない。回避処置としてtopicsが空の場合は告知を開かないようにする
        if (ShowTopicsOnce == true && Topics != null && Topics.Count > 0)
        {
            //まだOFFにしていないものを調べて開く
            int i;
            for (i = 0; Topics.Count > i; i++)
            {
                if (!NewsPrefUtility.IsAutoOpenOff(Topics[i].topicID.ToString()))
                {
                    break;
                }
            }

            if (Topics.Count > i)
            {
                ShowTopicsOnce = false;

                News.Detail = Topics[i];
                var controller = SimpleSingleton<MyPageController>.GetInstance;
                controller.CommonMenuObj = Instantiate(SimpleSingleton<MyPageController>.GetInstance.NewsDetailsPrefab) as GameObject;
                PrefabController.SetParent(controller.CommonMenuObj, controller.DialogParent);
                if (controller.CommonMenuObj != null)
                {
                    NewsDetails controls = controller.CommonMenuObj.GetComponent<NewsDetails>();
                    if (controls != null)
                    {
                        controls.NextTopicMode = true;
                        controls.NextTopicId = i + 1;
                    }
                }
            }
        }
    }

    #endregion

    #region UI演出

    /// <summary>
    /// Changes only the local User copy, with no server call and no floor at zero; nothing is
    /// deducted while FirstPlay is true.
    /// </summary>
    public static void ConsumeStamina(int stamina)
    {
        if (!FirstPlay)    // チュートリアル中はスタミナを変えないようにする
        {
            TELDAZAUser.User.sta -= stamina;
        }
    }

    /// <summary>
    /// Local only, with no cap at max_sta.
    /// </summary>
    public static void RecoverStamina(int stamina)
    {
        TELDAZAUser.User.sta += stamina;
    }

    /// <summary>
    /// Experience earned within the current level: exp minus the accum_exp of the row with the same
    /// lv and rare. A level-3 row at 200 with exp 260 gives 60. If no row matches, the result is 0.
    /// </summary>
    public static int GetCardExp(int lv, int rare, int exp)
    {
        // レベル0は存在しないのでその時は１を入力
        if (lv == 0)
        {
            lv = 1;
        }

        // A linear scan of all rows that compares strings, so "lv" and "rare" must be stored as
        // plain decimals for a match.
        Dictionary<string, string> dict = new List<Dictionary<string, string>>(CardExps.Values).Find(ce => ce["lv"] == lv.ToString() && ce["rare"] == rare.ToString());
        if (dict == null)
        {
            return 0;
        }

        return exp - int.Parse(dict["accum_exp"]);
    }

    /// <summary>
    /// The span from this level's row to the next: rows at 200 and 350 give 150. At the top level
    /// the lv+1 row is missing, so the result is 0.
    /// </summary>
    public static int GetCardExpMax(int lv, int rare)
    {
        // レベル0は存在しないのでその時は１を入力
        if (lv == 0)
        {
            lv = 1;
        }

        Dictionary<string, string> dict = new List<Dictionary<string, string>>(CardExps.Values).Find(ce => ce["lv"] == (lv + 1).ToString() && ce["rare"] == rare.ToString());
        Dictionary<string, string> dict2 = new List<Dictionary<string, string>>(CardExps.Values).Find(ce => ce["lv"] == lv.ToString() && ce["rare"] == rare.ToString());
        if (dict == null || dict2 == null)
        {
            return 0;
        }

        return int.Parse(dict["accum_exp"]) - int.Parse(dict2["accum_exp"]);
    }

    /// <summary>
    /// Rows at 200 and 350 with exp 260 give 60 / 150 = 0.4. It returns 1, a full bar, when either
    /// row is missing, as at the top level, or when the span is 0, which also avoids dividing by
    /// zero. The result is not clamped, so exp past the next threshold gives more than 1.
    /// </summary>
    public static float GetCardExpPercent(int lv, int rare, int exp)
    {
        if (lv == 0)
        {
            lv = 1;
        }

        Dictionary<string, string> dict = new List<Dictionary<string, string>>(CardExps.Values).Find(ce => ce["lv"] == (lv + 1).ToString() && ce["rare"] == rare.ToString());
        Dictionary<string, string> dict2 = new List<Dictionary<string, string>>(CardExps.Values).Find(ce => ce["lv"] == lv.ToString() && ce["rare"] == rare.ToString());
        if (dict == null || dict2 == null)
        {
            return 1;
        }

        int v = int.Parse(dict["accum_exp"]) - int.Parse(dict2["accum_exp"]);
        if (v == 0)
        {
            return 1;
        }

        return (float)(exp - int.Parse(dict2["accum_exp"])) / (float)v;
    }

    /// <summary>
    /// Finds the highest lv among the rows of this rarity and returns that row's accum_exp. If no
    /// row has this rarity, max stays 0 and Find returns null, so the final indexer throws.
    /// </summary>
    public static int GetCardExpLimit(int rare)
    {
        List<Dictionary<string, string>> dictlist = (from ce in CardExps.Values where ce["rare"] == rare.ToString() select ce).ToList();
        int max = 0;
        foreach (var dict in dictlist)
        {
            int lv = int.Parse(dict["lv"].ToString());
            if (max < lv)
            {
                max = lv;
            }
        }

        return int.Parse(dictlist.ToList().Find(ce => ce["lv"] == max.ToString())["accum_exp"]);
    }

    /// <summary>
    /// Raises the level while the next level's accum_exp is below exp, and never lowers it below
    /// startlv. Start 1 with rows lv2=100, lv3=250, lv4=450 and exp 300: acc 100, then lv 2 with
    /// acc 250, then lv 3 with acc 450, and it stops at 3. With no lv+1 row it returns startlv.
    /// </summary>
    public static int GetCardLvFromExp(int startlv, int rare, int exp)
    {
        int lv = startlv;
        int acc = 0;
        Dictionary<string, string> dict = new List<Dictionary<string, string>>(CardExps.Values).Find(ce => ce["lv"] == (lv + 1).ToString() && ce["rare"] == rare.ToString());
        if (dict == null)
        {
            return lv;
        }
        if (lv < CardExps.Count)
        {
            acc = int.Parse(dict["accum_exp"]);
            if (acc > exp)
            {
                return lv;
            }
        }

        while (acc < exp)
        {
            lv += 1;
            dict = new List<Dictionary<string, string>>(CardExps.Values).Find(ce => ce["lv"] == (lv + 1).ToString() && ce["rare"] == rare.ToString());
            if (dict != null)
            {
                acc = int.Parse(dict["accum_exp"]);
            }
            else
            {
                break;
            }
        }
        return lv;
    }

    /// <summary>
    /// Experience within the level, taken from the row keyed by the level string. For a level above
    /// the table's Count the result is 0; lv 0 is read as 1.
    /// </summary>
    public static int GetExp(int lv, int exp)
    {
        // レベル0は存在しないのでその時は１を入力
        if (lv == 0)
        {
            lv = 1;
        }

        if (lv < PlayerExps.Count + 1)
        {
            return exp - int.Parse(PlayerExps["" + lv]["accum_exp"].ToString());
        }

        return 0;
    }

    /// <summary>
    /// Below the top level it returns the span to the next level; at the top it returns the
    /// previous level's span. With accum 0, 100 and 250 for three levels: lv1 gives 100, lv2 gives
    /// 150, and lv3 gives 250 - 100 = 150.
    /// </summary>
    public static int GetExpMax(int lv)
    {
        // レベル0は存在しないのでその時は１を入力
        if (lv == 0)
        {
            lv = 1;
        }

        if (lv < PlayerExps.Count)
        {
            return int.Parse(PlayerExps["" + (lv + 1)]["accum_exp"].ToString()) - int.Parse(PlayerExps["" + lv]["accum_exp"].ToString());
        }

        return int.Parse(PlayerExps["" + lv]["accum_exp"].ToString()) - int.Parse(PlayerExps["" + (lv - 1)]["accum_exp"].ToString());
    }

    /// <summary>
    /// Experience still needed for the next level: with lv2 at 100 and lv3 at 250, exp 180 gives
    /// 70. It is 0 at or above the top level.
    /// </summary>
    public static int GetExpMinus(int lv, int exp)
    {
        // レベル0は存在しないのでその時は１を入力
        if (lv == 0)
        {
            lv = 1;
        }

        if (lv < PlayerExps.Count)
        {
            return int.Parse(PlayerExps["" + (lv + 1)]["accum_exp"].ToString()) - exp;
        }
        return 0;
    }

    /// <summary>
    /// E.g. accum_exp 0, 100, 250 for levels 1 to 3: exp 50 first falls below level 2's 100 and
    /// returns 1; exp 120 returns 2; exp 250 finishes the loop and returns 3.
    /// </summary>
    public static int GetLvlForExp(int exp)
    {
        int lvl = 1;

        lvl = 1;
        for (; lvl <= PlayerExps.Count; ++lvl)
        {
            // Exp below level 1's accum_exp returns 0.
            if (exp < int.Parse(PlayerExps["" + lvl]["accum_exp"].ToString()))
            {
                return lvl - 1;
            }
        }

        return lvl - 1;
    }

    /// <summary>
    /// With lv2 at 100 and lv3 at 250, exp 180 gives 80 / 150 ≈ 0.53. At or above the top level it
    /// returns 1.
    /// </summary>
    public static float GetExpPercent(int lv, int exp)
    {
        // レベル0は存在しないのでその時は１を入力
        if (lv == 0)
        {
            lv = 1;
        }

        if (lv < PlayerExps.Count)
        {
            return (float)(exp - int.Parse(PlayerExps["" + lv]["accum_exp"].ToString())) / (float)(int.Parse(PlayerExps["" + (lv + 1)]["accum_exp"].ToString()) - int.Parse(PlayerExps["" + lv]["accum_exp"].ToString()));
        }

        return 1;
    }

    #endregion

    #region BaseDeck

    static public List<BaseCard> BattleCards
    {
        get { return battlecards; }
        set
        {
            battlecards = value;

        }
    }

    /// <summary>
    /// Replaces the owned list, then drops from BattleCards every card whose card_uniq_id is not in
    /// it; null entries are skipped and left in place. Removals are collected first because
    /// removing items from a List while a foreach runs over it throws.
    /// </summary>
    static public List<BaseCard> OwnCards
    {
        get { return owncards; }
        set
        {
            owncards = value;

            //Battleカードで残っているもっているものをとってくる
            List<BaseCard> removecards = new List<BaseCard>();
            foreach (BaseCard bc in from b in BattleCards where b != null select b)
            {
                var cards = (from c in owncards where c.card_uniq_id == bc.card_uniq_id select c).ToList();

                if (cards.Count == 0)
                {
                    removecards.Add(bc);
                }
            }

            //Battleカードからもっていないものを削除
            foreach (BaseCard bc in removecards)
            {
                BattleCards.Remove(bc);
            }
        }
    }

    //ユーザデッキ取得
    static public IEnumerator GetAllUserDeckRoutine()
    {
        // Replaces Decks and takes the first deck flagged IsMainDeck as MainDeck. When the MyPage
        // scene is loaded, the background texture is set from the leader card's image under a
        // folder chosen by its CardType; other card types leave the texture unchanged.
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(CallAPIRoutine(() => SolriZoerverKJ.GetAllUserDeck(), (json) =>
        {
            Decks = BaseDeck.JsonToList(json);
            MainDeck = Decks.Find(d => d.IsMainDeck);

            if (MainDeck != null && Application.loadedLevelName == "MyPage")
            {
                if (MainDeck.LeaderCard != null)
                {
                    switch (MainDeck.LeaderCard.getCardType())
                    {
                        case (CardType.Naru):
                            SimpleSingleton<MyPageController>.GetInstance.BackCharaTexture.mainTexture = AssetLoader.LoadAsset<Texture>("Texture_Naru/" + MainDeck.LeaderCard.image);
                            break;
                        case (CardType.Yaya):
                            SimpleSingleton<MyPageController>.GetInstance.BackCharaTexture.mainTexture = AssetLoader.LoadAsset<Texture>("Texture_Yaya/" + MainDeck.LeaderCard.image);
                            break;
                        case (CardType.Hana):
                            SimpleSingleton<MyPageController>.GetInstance.BackCharaTexture.mainTexture = AssetLoader.LoadAsset<Texture>("Texture_Hana/" + MainDeck.LeaderCard.image);
                            break;
                        case (CardType.Tami):
                            SimpleSingleton<MyPageController>.GetInstance.BackCharaTexture.mainTexture = AssetLoader.LoadAsset<Texture>("Texture_Tami/" + MainDeck.LeaderCard.image);
                            break;
                        case (CardType.Machi):
                            SimpleSingleton<MyPageController>.GetInstance.BackCharaTexture.mainTexture = AssetLoader.LoadAsset<Texture>("Texture_Mati/" + MainDeck.LeaderCard.image);
                            break;
                    }
                }
            }

        }, true));
    }

    #endregion

    #region Topics(ApiInformation)
    /// <summary>
    /// Topics are requested with "jp". NewsPrefUtility.InitNewsPrefData runs after each
    /// replacement, and ShowTopic relies on its per-topic auto-open state.
    /// </summary>
    static public IEnumerator GetInformationRoutine()
    {
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(CallAPIRoutine(() => SolriZoerverKJ.GetInformation("jp"), (json) =>
        {
            Topics = BaseTopic.JsonToObject(json);
            NewsPrefUtility.InitNewsPrefData();
        }, true));
    }
    #endregion

    #region UserDeck(SetUserDeck)
    /// <summary>
    /// The local deck is updated only after the callback runs, so server error codes leave it
    /// unchanged. If Decks holds no deck with this id, nothing local changes.
    /// </summary>
    static public IEnumerator SetUserDeckRoutine(int deck_id, int leaderCardID, int card1_ID, int card2_ID, int card3_ID, int card4_ID)
    {
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(CallAPIRoutine(() => SolriZoerverKJ.SetUserDeck(deck_id, leaderCardID, card1_ID, card2_ID, card3_ID, card4_ID), (json) =>
        {
            BaseDeck bDeck = Decks.Find(d => d.deck_id == deck_id);
            if (bDeck != null)
            {
                bDeck.leader_card_id = leaderCardID;
                bDeck.card_1_id = card1_ID;
                bDeck.card_2_id = card2_ID;
                bDeck.card_3_id = card3_ID;
                bDeck.card_4_id = card4_ID;
            }
        }, true));
    }
    #endregion

    #region UserMainDeck(SetUserMainDeckId)
    /// <summary>
    /// Clears every IsMainDeck flag first, so exactly one deck is flagged afterwards. If the id is
    /// not found, MainDeck becomes null and no deck keeps the flag. The MyPage background is then
    /// updated as in GetAllUserDeckRoutine.
    /// </summary>
    static public IEnumerator SetUserMainDeckIdRoutine(int deck_id)
    {
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(CallAPIRoutine(() => SolriZoerverKJ.SetUserMainDeckId(deck_id), (json) =>
        {
            foreach (BaseDeck d in Decks)
            {
                d.IsMainDeck = false;
            }
            MainDeck = Decks.Find(d => d.deck_id == deck_id);
            if (MainDeck != null)
            {
                MainDeck.IsMainDeck = true;

                if (Application.loadedLevelName == "MyPage")
                {
                    if (MainDeck.LeaderCard != null)
                    {
                        switch (MainDeck.LeaderCard.getCardType())
                        {
                            case (CardType.Naru):
                                SimpleSingleton<MyPageController>.GetInstance.BackCharaTexture.mainTexture = AssetLoader.LoadAsset<Texture>("Texture_Naru/" + MainDeck.LeaderCard.image);
                                break;
                            case (CardType.Yaya):
                                SimpleSingleton<MyPageController>.GetInstance.BackCharaTexture.mainTexture = AssetLoader.LoadAsset<Texture>("Texture_Yaya/" + MainDeck.LeaderCard.image);
                                break;
                            case (CardType.Hana):
                                SimpleSingleton<MyPageController>.GetInstance.BackCharaTexture.mainTexture = AssetLoader.LoadAsset<Texture>("Texture_Hana/" + MainDeck.LeaderCard.image);
                                break;
                            case (CardType.Tami):
                                SimpleSingleton<MyPageController>.GetInstance.BackCharaTexture.mainTexture = AssetLoader.LoadAsset<Texture>("Texture_Tami/" + MainDeck.LeaderCard.image);
                                break;
                            case (CardType.Machi):
                                SimpleSingleton<MyPageController>.GetInstance.BackCharaTexture.mainTexture = AssetLoader.LoadAsset<Texture>("Texture_Mati/" + MainDeck.LeaderCard.image);
                                break;
                        }
                    }
                }
            }

        }, true));
    }

    /// <summary>
    /// The deck contents are saved first and then made the main deck. One communicating panel
    /// covers both requests, which run one after the other.
    /// </summary>
    static public IEnumerator SetDeckRoutine(int id, int leader, int card1, int card2, int card3, int card4)
    {
        CommunicatingPanel.SetPanelActive(true);
        /* デッキ設定APIをコール */
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(SetUserDeckRoutine(id, leader, card1, card2, card3, card4));
        /* メインデッキ設定にデッキを設定 */
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(SetUserMainDeckIdRoutine(id));
        CommunicatingPanel.SetPanelActive(false);
    }

    #endregion

    #region バナー(lose-art)
    /// <summary>
    /// The URL is the Info_Banner_URL setting's value plus bannerPath. It uses a plain WWW rather
    /// than CallAPIRoutine, so there is no decryption, retry or dialog, and failures are ignored.
    /// An empty path still makes the request, but the texture is left alone.
    /// </summary>
    static public IEnumerator IEGetBannerImage(string bannerPath, UITexture texture)
    {
        Dictionary<string, string> pathDict = TELDAZAUser.Settings["Info_Banner_URL"];
        string path = pathDict["value"];
        WWW www = new WWW(path + bannerPath);
        yield return www;
        if (www.error == null)
        {
            if (bannerPath != string.Empty)//空白の場合エラー吐くので
            {
                texture.mainTexture = (Texture)www.texture;
                texture.MakePixelPerfect();
            }
        }
    }
    #endregion

    #region Event(MyPage > リスボンイベント)

    #region Event一覧

    static public IEnumerator GetEventListRoutine()
    {
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(CallAPIRoutine(SolriZoerverKJ.GetEventList, (json) =>
        {
            Events = BaseEvent.JasonToList(json);
            foreach (BaseEvent ev in Events)
            {
                if (ev.eventType == 2)
                {
                    // The loop does not stop at the first match, so the last type-2 event wins.
                    CurrentEvent = ev;
                }
            }
        }, true));
    }

    #endregion

    #endregion

    #region キャラクターストーリー

    #region ストーリー一覧

    //ストーリー一覧
    static public IEnumerator GetStoryListRoutine()
    {
        // Replaces storys and re-points NowSelectStory into the new list. A reserved story that is
        // now unlocked clears the selection so it is worked out again. The reservation is cleared
        // whether or not that happens.
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(CallAPIRoutine(SolriZoerverKJ.GetStoryList, (json) =>
        {
            storys = BaseStory.JasonToList(json);

            if (storys.Count > 0)
            {
                if (ReservStoryId != string.Empty)
                {
                    foreach (var story in storys)
                    {
                        if (story.Id == ReservStoryId)
                        {
                            if (!story.Locked)
                            {
                                NowSelectStory = null;
                                break;
                            }
                        }
                    }

                    ReservStoryId = string.Empty;
                }

                // Each unlocked story is selected in turn until the first locked story after a
                // selection, which is reserved. [S1 open, S2 open, S3 locked, S4 open] selects S2
                // and reserves S3. Locked stories before any selection are skipped.
                if (NowSelectStory == null)
                {
                    foreach (var story in storys)
                    {
                        if (!story.Locked)
                        {
                            NowSelectStory = story;
                        }
                        else
                        {
                            if (NowSelectStory != null)
                            {
                                if (story.Locked)
                                {
                                    ReservStoryId = story.Id;
                                }
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Re-points to the story with the same Id in the new list, so no stale object
                    // stays in use. The story right after it is reserved if locked. If the Id is
                    // gone, NowSelectStory ends up null.
                    string id = NowSelectStory.Id;
                    NowSelectStory = null;

                    foreach (var story in storys)
                    {
                        if (NowSelectStory != null)
                        {
                            if (story.Locked)
                            {
                                ReservStoryId = story.Id;
                            }
                            break;
                        }

                        if (id == story.Id)
                        {
                            NowSelectStory = story;
                        }
                    }
                }
            }

        }, true));
    }

    #endregion

    #region ストーリー(クエスト)一覧

    //ストーリー(クエスト)の一覧
    static public IEnumerator GetStoryDetailsRoutine(BaseStory story)
    {
        // Replaces Quests on the passed story object, which the caller already holds.
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(CallAPIRoutine(() => SolriZoerverKJ.GetStoryDetails(story.Id), (json) =>
        {
            story.Quests = BaseQuest.JsonToList(json);

        }, true));
    }

    //ストーリー(クエスト)を受けたかどうかというQuestのデータ
    static public IEnumerator GetQuestDetailsRoutine(BaseQuest quest)
    {
        // Copies every public instance field from the fetched quest into the existing one, so
        // references held elsewhere, such as SelectQuest or a story's Quests entry, see the
        // update. Properties and non-public fields are not copied.
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(CallAPIRoutine(() => SolriZoerverKJ.GetQuestDetails(quest.quest_id), (json) =>
        {
            BaseQuest fetched = BaseQuest.JsonToObject(json);
            foreach (System.Reflection.FieldInfo field in typeof(BaseQuest).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
            {
                field.SetValue(quest, field.GetValue(fetched));
            }
        }, true));
    }

    #endregion

    #endregion

    #region ユーザアイテム取得
    static public IEnumerator GetUserItemRoutine()
    {
        // Only the request and its error handling take effect; the response is not stored.
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(CallAPIRoutine(() => SolriZoerver.GetUserItems(), (json) =>
        {
        }, true));
    }
    #endregion

    #region キャラクター情報

    //キャラクター一覧取得
    static public IEnumerator GetCharacterRoutine()
    {
        // The response's "result" must be a bool true; the cast throws if it is missing or of
        // another type. Characters with other ids are ignored, and fields for characters absent
        // from the list keep their earlier values.
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(CallAPIRoutine(() => SolriZoerverKJ.GetUserCharacterList(), (json) =>
        {
            Dictionary<string, object> dict = json.dictionaryFromJson();
            if ((bool)dict["result"] == true)
            {
                List<BaseChara> charalist = BaseChara.JsonToList(json);

                foreach (BaseChara bchara in charalist)
                {
                    if (bchara.characterID == CharaNaruID)
                    {
                        BaseCharaNaru = bchara;
                    }

                    if (bchara.characterID == CharaYayaID)
                    {
                        BaseCharaYaya = bchara;
                    }

                    if (bchara.characterID == CharaHanaID)
                    {
                        BaseCharaHana = bchara;
                    }

                    if (bchara.characterID == CharaTamiID)
                    {
                        BaseCharaTami = bchara;
                    }

                    if (bchara.characterID == CharaMachiID)
                    {
                        BaseCharaMachi = bchara;
                    }
                }
            }
        }, true));
    }
    #endregion

    #region BaseStory

    /// <summary>
    /// NowSelectStory is maintained by GetStoryListRoutine; SelectQuest must be set before
    /// SaveRoutine, which reads its quest_id.
    /// </summary>
    static public BaseStory NowSelectStory;
    static public BaseQuest SelectQuest;

    #endregion

    #region IAP審査用のバージョン情報を取得

    /// <summary>
    /// The hide flag is true only when the build's review version equals the constant and
    /// Serial_Input is 1. The setting is read through the indexer rather than GetSettingValue, so a
    /// missing key throws instead of defaulting.
    /// </summary>
    public static void InAppReviewVersion()
    {
        //Serial_Input キー取得
        Dictionary<string, string> InItems = TELDAZAUser.Settings["Serial_Input"];
        int isSerialInput = int.Parse(InItems["value"].ToString());

        if (LannoVelInitialize.InAppReviewVersion == LannoVelConstants.InAppReviewVersion && isSerialInput == 1)
        {
            inAppReviewVersionHideFlag = true;
        }
        else
        {
            inAppReviewVersionHideFlag = false;
        }
    }

    #endregion

    #region LiveOPs	(メンテナンス中の表示対応)

    static public IEnumerator GetSystemMessageRoutine()
    {
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(CallAPIRoutine(() => SolriZoerverKJ.GetSystemMessage(), (json) =>
        {
            Dictionary<string, object> dit = json.dictionaryFromJson();
            if ((bool)dit["result"] == true)
            {
                TextLists = BaseText.JsonToObject(json);

                //StartDateの新しい順に並べる
                TextLists.Sort((BaseText a, BaseText b) => DateTime.Compare(b.StartDate, a.StartDate));
            }
        }, true));
    }

    #endregion

    #region セーブ

    /// <summary>
    /// First the raw overload fetches a one-time value, with no decryption or error-code check, and
    /// uses its body text as otp. An empty body means nothing is saved. The play statistics and
    /// SelectQuest.quest_id are captured into locals before the second call, so any retry re-sends
    /// the same values. SelectQuest must be non-null.
    /// </summary>
    static public IEnumerator SaveRoutine(bool questClear)
    {
        string otp = string.Empty;
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(CallAPIRoutine(() => SolriZoerverKJ.SaveOtp(), (www) =>
        {
            otp = www.text;
        }));

        if (!string.IsNullOrEmpty(otp))
        {
            int combos = PlayInformation.total_combo;
            int pieces = PlayInformation.total_piece;
            int score = SimpleSingleton<ScoreManager>.GetInstance.currentScore;
            string questId = TELDAZAUser.SelectQuest.quest_id;
            bool bonusClear = PlayInformation.IsBonusClear();

            yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(CallAPIRoutine(() => SolriZoerverKJ.SaveOtpEnd(otp, questId, score, combos, pieces, questClear, bonusClear), (jsonOut) =>
            {

            }, true));
        }
    }

    #endregion
}
