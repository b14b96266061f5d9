/*
 * Gates the paid-currency shop behind a birthday check, then shows a five-row shop popup for one
 * of two currencies. MainShop.Show calls AgeCheck.IsAgeCheck for the paid type. If no birthday is
 * stored, the entry dialog opens and its confirm handler validates year and month. Users under 20
 * go through a consent dialog before AgeCheckConfirm stores the birthday and Show is called again.
 * The popup builds its rows, attaches a money-shop component, and gets product data and purchase
 * results through NxShopBase overrides. The entered year and month live in static fields shared by
 * every step of the check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

/// <summary>
/// Birthday entry dialog. Its static fields carry the entered year and month from ConfirmClicked or
/// IsAgeCheck to AgeCheckConfirm, which runs only after the user or a parent agrees.
/// </summary>
public class AgeCheck : MonoBehaviour
{
    private static string prefab = "Prefabs/UI/AgeCheck";
    /// <summary>
    /// Holds the loaded prefab while a dialog is open and also serves as the "already open" guard.
    /// Every close path resets it to null in the tween-finished callback.
    /// </summary>
    private static GameObject dialogObj;

    public TweenScale Tweener;

    public UILabel LabelTitle;
    public UILabel LabelContent;  
    public UILabel LabelYear;
    public UILabel LabelMonth;

    /// <summary>
    /// Set by int.TryParse in ConfirmClicked or from the stored birthday in IsAgeCheck.
    /// ParentConfirmedYes reads them later, so they must be filled before that call.
    /// </summary>
    private static int birthday_year;
    private static int birthday_month;

    /// <summary>
    /// While dialogObj is non-null this returns null and creates nothing, so a second request
    /// during an open dialog is ignored. The year and month labels start empty, so untouched fields
    /// fail validation in ConfirmClicked.
    /// </summary>
    public static AgeCheck CreateAgeCheckDialog(GameObject dialogParent)
    {
        if(dialogObj == null)
        {
            dialogObj = ResourceLoader.Get<GameObject>(prefab);
            GameObject dialog = Instantiate(dialogObj) as GameObject;
            PrefabController.SetParent(dialog, dialogParent);
            AgeCheck com = dialog.GetComponent<AgeCheck>();
            com.LabelTitle.text = Localization.Get("AGECHECK_TITLE");
            com.LabelContent.text = Localization.Get("AGECHECK_CONTENT");
            com.LabelYear.text = string.Empty;
            com.LabelMonth.text = string.Empty;
            return com;
        }else
        {
            return null;
        }
    }

    /// <summary>
    /// Every outcome closes this dialog by playing the tween in reverse and destroying it when it
    /// finishes. Invalid input then shows an OK error dialog, while valid input leads to the
    /// consent step or straight to recording.
    /// </summary>
    void ConfirmClicked()
    {
        bool year_int_flag = false;
        bool month_int_flag = false;
        // An empty label leaves its flag false, which sends control to the error dialog just as
        // non-numeric text does.
        if (LabelYear.text != string.Empty)
        {
            year_int_flag = int.TryParse(LabelYear.text, out birthday_year);
        }
        if (LabelMonth.text != string.Empty)
        {
            month_int_flag = int.TryParse(LabelMonth.text, out birthday_month);
        }

        if (year_int_flag && month_int_flag)
        {
            DateTime today = DateTime.Today;
            // Accepts a four-digit year from (current year - 99) through (current year - 1), and a
            // month from 1 to 12. The month length test always passes once month > 0 holds.
            if(birthday_year.ToString().Length == 4 && birthday_year > (today.Year - 100) && birthday_year < today.Year 
            && birthday_month.ToString().Length >= 1 && birthday_month > 0 && birthday_month <= 12)
            {
                    EventDelegate.Add(Tweener.onFinished, delegate()
                    {
                        DestroyObject(gameObject);
                        dialogObj = null;
                    }, true);
                    Tweener.PlayReverse();

                    // Only year and month count. Born in month 8 of year Y-20 with today in month
                    // 5 of year Y gives 20, then 19 after the decrement, so the consent dialog is
                    // shown.
                    int age = today.Year - birthday_year;

                    // 年齢を計算
                    if (today.Month < birthday_month)
                    {
                    age--;
                    }

                    // Under 20 asks for a parent's consent; otherwise the birthday is recorded and
                    // the paid shop opens at once.
                    if (age < 20)
                    {
                        ParentConfirmed(transform.parent.gameObject);
                    }else
                    {
                        ParentConfirmedYes(transform.parent.gameObject);
                    }
            }else
            {
                EventDelegate.Add(Tweener.onFinished, delegate()
                {
                    DestroyObject(gameObject);
                    dialogObj = null;
                }, true);
                Tweener.PlayReverse();
                HYConfirmDialog dialog = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OK, transform.parent.gameObject);
                dialog.Title = Localization.Get("AGECHECK_ERROR_TITLE");
                dialog.Content = Localization.Get("AGECHECK_ERROR_CONTENT");
            }
        }else
        {
            EventDelegate.Add(Tweener.onFinished, delegate()
            {
                DestroyObject(gameObject);
                dialogObj = null;
            }, true);
            Tweener.PlayReverse();
            HYConfirmDialog dialog = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OK, transform.parent.gameObject);
            dialog.Title = Localization.Get("AGECHECK_ERROR_TITLE");
            dialog.Content = Localization.Get("AGECHECK_ERROR_CONTENT");
        }
    }

    /// <summary>
    /// Confirm leads to ParentConfirmedYes and cancel leads to ParentConfirmedNo. Both rely on
    /// birthday_year and birthday_month already holding the birthday being checked.
    /// </summary>
    public static void ParentConfirmed(GameObject dialogParent)
    {
        HYConfirmDialog dialog = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel, dialogParent);
        dialog.Title = Localization.Get("AGECHECK_UNDER20_TITLE");
        dialog.Content = Localization.Get("AGECHECK_UNDER20_CONTENT");
        dialog.RightContent = Localization.Get("Common_Yes");
        dialog.LeftContent = Localization.Get("Common_No");
        PrefabController.SetParent(dialog.gameObject, dialogParent);
        dialog.Confirmed = delegate { ParentConfirmedYes(dialogParent); };
        dialog.Canceled = delegate { ParentConfirmedNo(dialogParent); };
    }

    /// <summary>
    /// Calls MainShop.Show again. AgeCheckConfirm has just stored Birthday and BuyFirstTime, so
    /// IsAgeCheck now returns true and the shop opens instead of routing back here.
    /// </summary>
    public static void ParentConfirmedYes(GameObject dialogParent)
    {
        //生年月日を記録する
        AgeCheckConfirm(birthday_year, birthday_month);
        MainShop.Show(MainShop.ShopType.naruko_money, dialogParent);
    }
	
	public static void ParentConfirmedNo(GameObject dialogParent)
    {
        HYConfirmDialog dialog = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OK, dialogParent);
        dialog.Title = Localization.Get("AGECHECK_SORRY_TITLE");
        dialog.Content = Localization.Get("AGECHECK_SORRY_CONTENT");
        PrefabController.SetParent(dialog.gameObject, dialogParent);
    }

    /// <summary>
    /// Stores the first day of the birth month as a DateTime string and sets BuyFirstTime, which
    /// lets IsAgeCheck skip the consent dialog later. new DateTime throws if the month is outside 1
    /// to 12.
    /// </summary>
    public static void AgeCheckConfirm(int year, int month)
    {
        DateTime datetime = new DateTime(year, month, 1);
        PlayerPrefs.SetString("Birthday", datetime.ToString());
        PlayerPrefs.SetInt("BuyFirstTime", 1);
    }

    /// <summary>
    /// Reads the string written by AgeCheckConfirm and applies the same year-and-month rule as
    /// ConfirmClicked, ignoring the day.
    /// </summary>
    public static bool IsUnder20(string value)
    {
        DateTime today = DateTime.Today;
        DateTime birthday = Convert.ToDateTime(value);
        int age = today.Year - birthday.Year;

        // 年齢を計算
        if (today.Month < birthday.Month)
        {
            age--;
        }

        return age < 20;
    }

    /// <summary>
    /// Returns true only when the shop may open right now. With no stored birthday it opens the
    /// entry dialog and returns false. With a stored under-20 birthday and no BuyFirstTime key, it
    /// asks for consent again and returns false.
    /// </summary>
    public static bool IsAgeCheck(GameObject dialogParent)
    {
        //年齢確認がされているかチェック
        string birthday_string = PlayerPrefs.GetString("Birthday", string.Empty);
        if (birthday_string == string.Empty)
        {
            CreateAgeCheckDialog(dialogParent);
            return false;
        }else
        {
            //PlayerPrefs内に初回霊石を購入したフラグがないかつ、20歳未満なら確認ダイアログを表示
            if (!PlayerPrefs.HasKey ("BuyFirstTime")) {

            if (IsUnder20(birthday_string))
            {
                // The static fields are refilled here because ParentConfirmedYes records them
                // again through AgeCheckConfirm.
                DateTime datetime = Convert.ToDateTime(birthday_string);
                birthday_year = datetime.Year;
                birthday_month = datetime.Month;
                ParentConfirmed(dialogParent);
                return false;
            }
            else
            {
                return true;
            }
            }else
            {
                return true;
            }
        }
    }
}

/// <summary>
/// Popup for one currency type with five item rows. The base-class callbacks fill the rows, report
/// purchase results and copy balances back to the shared user record.
/// </summary>
public class MainShop : NxShopBase
{
    private const string PrefabMainShop = "Prefabs/UI/MainShop";
    
    public enum ShopType { naruko_money, osaisen_submoney }
    /// <summary>
    /// Set by Show after CreateShopItems. ConfirmationDialog_Open reads it to decide whether
    /// confirming a result message switches to the paid shop.
    /// </summary>
    private ShopType myShopType ;

    //ウィンドウの動きを制御
    public UITweener windowTweener;

    public UILabel titleLabel;
    public UIGrid shopItemParent;
    public GameObject shopItemTopPrefab;
	//商品リスト
    private List<ShopItemTop> shopItemList = new List<ShopItemTop>();

    /// <summary>
    /// The latest result dialog. Non-null means a confirmation is open, which
    /// ConfirmationDialog_IsOpen reports, and its Confirmed handler clears it.
    /// </summary>
    private HYConfirmDialog cdiag;

    //パネルの生成
    public static MainShop Show(ShopType mode, GameObject dialogParent)
    {
        //有料通貨のショップは年齢確認を行う
        if (mode == ShopType.naruko_money)
        {
            // For the paid shop, Show returns null without opening while the age check still needs
            // input. The dialogs opened by that check call Show again when they finish.
            if (!AgeCheck.IsAgeCheck(dialogParent))
            {
                return null;
            }
        }


        // This is a local, so it is null at the check below and a new popup is instantiated on
        // each call that passes the age check.
        GameObject dialogObj = null;

        //マイページから開かれた時に、マイページのコモンメニューをCloseする
        if (Application.loadedLevelName == "MyPage" && SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj != null)
        {
            SimpleSingleton<MyPageController>.GetInstance.CloseDialog (null);
        }

        if (dialogObj == null)
        {
            dialogObj = ResourceLoader.Get<GameObject>(PrefabMainShop);
            GameObject popupDialog = Instantiate(dialogObj) as GameObject;
            PrefabController.SetParent(popupDialog, dialogParent);

            MainShop mainShopPopup = popupDialog.GetComponent<MainShop>();
            // CreateShopItems must run before the SetShopData calls below, because SetShopData
            // ignores indices past the rows that exist.
            mainShopPopup.CreateShopItems(mode);
            mainShopPopup.myShopType = mode;
            //モードの設定
            if (mode == ShopType.naruko_money)
            {
                mainShopPopup.SetShopTitle(Localization.Get("Shop_Gold_Title"));
                // All five rows show "loading" with a null product code until the attached shop
                // reports data through MoneyShop_UpdateInfo.
                mainShopPopup.SetShopData(0, "loading", "loading", null);
                mainShopPopup.SetShopData(1, "loading", "loading", null);
                mainShopPopup.SetShopData(2, "loading", "loading", null);
                mainShopPopup.SetShopData(3, "loading", "loading", null);
                mainShopPopup.SetShopData(4, "loading", "loading", null);

                // Balances are copied into the base class before MoneyShop_Open, so RefreshMoney
                // can later write the base-class values back to the user. SetMoneyShop must come
                // before the open call.
                NxMoneyShop moneyShop = popupDialog.AddComponent<NxMoneyShop>();
                mainShopPopup.Money = TELDAZAUser.User.money;
                mainShopPopup.SubMoney = TELDAZAUser.User.submoney;
                mainShopPopup.SetMoneyShop(moneyShop);
                mainShopPopup.MoneyShop_Open();
            }
            else
            {
                mainShopPopup.SetShopTitle(Localization.Get("Shop_Silver_Title"));
                mainShopPopup.SetShopData(0, "loading", "loading", null);
                mainShopPopup.SetShopData(1, "loading", "loading", null);
                mainShopPopup.SetShopData(2, "loading", "loading", null);
                mainShopPopup.SetShopData(3, "loading", "loading", null);
                mainShopPopup.SetShopData(4, "loading", "loading", null);

                // Same order for the secondary currency, using the sub-money component and its
                // open call.
                NxSubMoneyShop moneyShop = popupDialog.AddComponent<NxSubMoneyShop>();
                mainShopPopup.Money = TELDAZAUser.User.money;
                mainShopPopup.SubMoney = TELDAZAUser.User.submoney;
                mainShopPopup.SetSubMoneyShop(moneyShop);
                mainShopPopup.SubMoneyShop_Open();
            }
            return mainShopPopup;
        }else
        {
            return null;
        }
    }

    /// <summary>
    /// Builds five rows whatever the type, each wired to the purchase-confirm handler, and then
    /// sets the icon on every row. Calling it twice would add five more rows.
    /// </summary>
    public void CreateShopItems(ShopType type)
    {
        for (int i = 0; i < 5; i++)
        {
            GameObject creatObj = Instantiate(shopItemTopPrefab) as GameObject;
            PrefabController.SetParent(creatObj, shopItemParent.gameObject);
            ShopItemTop itemTop = creatObj.GetComponent<ShopItemTop>();
            shopItemList.Add(itemTop);
            //商品リストの購入ボタンをクリックした時の動作を記録
            itemTop.OnClickBuyButton += OnClickBuyButtonCreateDialog;
        }
        //ショップの種類を記録
        SetShopType(type);
    }
    /// <summary>
    /// Opens a Yes/No confirmation built from the row's displayed price and count. On Yes it shows
    /// the communicating panel and starts the purchase with the row's product code, which is null
    /// while the row still reads "loading".
    /// </summary>
    private void OnClickBuyButtonCreateDialog(ShopItemTop inItem)
    {
        TELDAZASoundMaster.OK();

        //購入ボタンを押した時の確認画面を作る
        HYConfirmDialog cdiag;
        cdiag = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel, transform.parent.gameObject);
        cdiag.Title = Localization.Get("Shop_Buy_Title");
        // The row's spriteType, set by SetShopType, chooses both the message format here and the
        // purchase path below.
        if (inItem.spriteType == ShopType.naruko_money)
        {
            cdiag.Content = string.Format(Localization.Get("Shop_Buy_Gold_Format"), inItem.Price.text, inItem.ItemNum.text);
        }else
        {
            cdiag.Content = string.Format(Localization.Get("Shop_Buy_Silver_Format"), inItem.Price.text, inItem.ItemNum.text);
        }
        cdiag.RightContent = Localization.Get("Common_Yes");
        cdiag.LeftContent = Localization.Get("Common_No");

        if (inItem.spriteType == ShopType.naruko_money) 
        { 
            cdiag.Confirmed = delegate { CommunicatingPanel.SetPanelActive(true, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT); MoneyShop_PurchaseButtonClicked(inItem.ProductCodeID); };
        }
        else
        {
            cdiag.Confirmed = delegate { CommunicatingPanel.SetPanelActive(true, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT); SubMoneyShop_PurchaseButtonClicked(inItem.ProductCodeID); };
        }
    }

    public void SetShopTitle(string inText)
    {
        titleLabel.text = inText;
    }

    private void SetShopType(ShopType type)
    {
        foreach (ShopItemTop item in shopItemList)
        {
            item.spriteType = type;
	    }
    }

    //商品情報を登録
    private void SetShopData(int itemPrintNo, int itemNum, int priceNum, string productCode)
    {
        SetShopData(itemPrintNo, itemNum.ToString(), priceNum.ToString(), productCode);
    }
    /// <summary>
    /// Indices past the created rows are dropped silently, so data with more than five products
    /// fills only the first five rows.
    /// </summary>
    private void SetShopData(int itemPrintNo, string itemNum, string priceNum, string productCode)
    {
        if(itemPrintNo >= shopItemList.Count)
        {
            return;
        }
        shopItemList[itemPrintNo].ItemNum.text = itemNum;
        shopItemList[itemPrintNo].Price.text = priceNum;
        shopItemList[itemPrintNo].ProductCodeID = productCode;
    }

    /// <summary>
    /// Destroys the popup once the close tween finishes. The final true registers the callback as
    /// one-shot, so it does not run again on later plays.
    /// </summary>
    private void CloseMainShop()
    {
        //ウィンドウが閉じた時に、オブジェクトを削除する
        EventDelegate.Add(windowTweener.onFinished, delegate()
        {
            DestroyObject(gameObject);
        }, true);
        windowTweener.PlayReverse();
    }
    private void ReturnButtonClick()
    {
        TELDAZASoundMaster.Cancel();
        CloseMainShop();
    }
    
    //ここからNxShopBaseの機能実装
    public override void MoneyShop_UpdateInfo(MoneyInfo[] info)
    {
        // Entry i of the server data goes to row i, so the rows follow the server order.
        for(int i=0;i<info.Length;i++)
        {
            SetShopData(i, info[i].Number.ToString(), info[i].Price.ToString(), info[i].ProductId);
        }
    }
    public override void SubMoneyShop_UpdateInfo(SubMoneyInfo[] info)
    {
        for (int i = 0; i < info.Length; i++)
        {
            SetShopData(i, info[i].Number.ToString(), info[i].Price.ToString(), info[i].MoneyId);
        }
    }
    
    //一つの画面で両方のショップを持っているので、オープンダイアログを遷移しても何もしない
    public override void MoneyShop_OpenDialog() { }
    public override void MoneyShop_CloseDialog() { }
    public override void SubMoneyShop_OpenDialog() { }
    public override void SubMoneyShop2_OpenDialog() { }
    public override void SubMoneyShop2_UpdateInfo(SubMoney2Info[] info) { }
    public override void SubMoneyShop_CloseDialog() { }
    public override void SubMoneyShop2_CloseDialog() { }
    /// <summary>
    /// The message arrives as a localization key, and balances are synced before it is shown. In
    /// the secondary-currency shop, pressing OK opens the paid shop through the age check and
    /// closes this popup.
    /// </summary>
    public override void ConfirmationDialog_Open(string msg)
    {
        CloseAllDialogs();
        RefreshMoney();
        string shopMessage = msg;
        cdiag = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OK, transform.parent.gameObject);
        cdiag.ContentLabel.text = Localization.Get(shopMessage);
        cdiag.Confirmed = delegate
        {
            if (myShopType == ShopType.osaisen_submoney)
            {
                Show(ShopType.naruko_money, gameObject.transform.parent.gameObject);
                CloseMainShop();
            }
            cdiag = null;
        };
    }
    /// <summary>
    /// Behaves like the single-message overload. Non-empty left and right keys also relabel those
    /// buttons, although the dialog is shown in OK mode.
    /// </summary>
    public override void ConfirmationDialog_Open(string msg, string leftmsg, string rightmsg)
    {
        CloseAllDialogs();
        RefreshMoney();
        string shopMessage = msg;
        string left_title = leftmsg;
        string right_title = rightmsg;

        cdiag = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OK, transform.parent.gameObject);
        cdiag.ContentLabel.text = Localization.Get(shopMessage);
        cdiag.Confirmed = delegate
        {
            if(myShopType == ShopType.osaisen_submoney)
            {
                Show(ShopType.naruko_money, gameObject.transform.parent.gameObject);
                CloseMainShop();
            }
            cdiag = null;
        };
        if (left_title != string.Empty) { 
        cdiag.LeftContent = Localization.Get(left_title);
        }
        if (right_title != string.Empty) { 
        cdiag.RightContent = Localization.Get(right_title);
        }
    }
    public override void ConfirmationDialog_ConfirmButtonClicked() { }
    public override void ConfirmationDialog_CloseButtonClicked() { }
    public override bool ConfirmationDialog_IsOpen() { return cdiag != null; }
    //年齢確認はAgeCheckで行うので何もしない
    public override void AgeCheckDialog_Open() { }
    public override void AgeCheckDialog_ConfirmButtonClicked() { }
    public override void AgeCheckDialog_CloseButtonClicked() { }
    public override void AgeCheckDialog_Confirmed() { }
    public override bool AgeCheckDialog_IsAgeCheck() { return false; }
    /// <summary>
    /// The communicating panel is the progress indicator; CloseAllDialogs hides it again.
    /// </summary>
    public override void ProgressDialog_Open(string msg)
    {
        CloseAllDialogs();
        CommunicatingPanel.SetPanelActive(true, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT);
    }
    public override void CloseAllDialogs()
    {
        CommunicatingPanel.SetPanelActive(false, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT);
    }
    public override void MoneyShop_DonePurchase(string moneyId)
    {
        RefreshMoney();
    }
    public override void SubMoneyShop_DonePurchase(string moneyId)
    {
        RefreshMoney();
    }
    public override void SubMoneyShop2_DonePurchase(string moneyId)
    {
        RefreshMoney();
    }
    /// <summary>
    /// Copies the base-class Money and SubMoney into the shared user record so other screens see
    /// the new balances.
    /// </summary>
    private void RefreshMoney()
    {
        TELDAZAUser.User.money = Money;
        TELDAZAUser.User.submoney = SubMoney;
    }

    /// <summary>
    /// Both setters fill base-class fields that the MoneyShop_ and SubMoneyShop_ calls work
    /// through, so they must run before those calls.
    /// </summary>
    public void SetMoneyShop(NxMoneyShop shop)
    {
        this.moneyShop = shop;
    }

    public void SetSubMoneyShop(NxSubMoneyShop shop)
    {
        this.subMoneyShop = shop;
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
