/*
 * Turns server dictionaries into gacha data, BaseGachaData with a BaseGachaMoney entry per draw
 * count, and shows one gacha as a banner with two buttons. Setting GachaBase.BaseGachaData loads
 * the banner and writes the draw-count label, the price and the currency icon to Buttons[0] for
 * the single draw and Buttons[1] for the multi draw. A click passes the data and the button ID on
 * to GachaController.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary> ガチャ回数、値段
/// 
/// </summary>
public class BaseGachaMoney
{
    public int count;   // ガチャ回数
    public int money;   // 値段

    public int gachaCount = 0;

    public BaseGachaMoney(Dictionary<string, object> dict)
    {
        // A null dictionary leaves every field at zero.
        if (dict == null)
        {
            return;
        }

		// A missing or null key leaves its field unchanged, and int.Parse throws if the text is
		// not a whole number.
		if(dict.ContainsKey("count") && dict["count"] != null)
		{
			count = int.Parse(dict["count"].ToString());
		}
		if(dict.ContainsKey("user_gacha_count") && dict["user_gacha_count"] != null)
		{
			gachaCount = int.Parse(dict["user_gacha_count"].ToString()); 
		}

		// The price depends on the user's draw count: 0 picks the first-time price, 1 picks the
		// second-time price, and any other value picks the regular price. In each tier submoney
		// wins over money. Example: user_gacha_count "1" with submoney_2nd_price "300" gives money
		// 300.
		if(gachaCount == 0)
		{
			if(dict.ContainsKey("submoney_1st_price") && dict["submoney_1st_price"] != null)
			{
				money = int.Parse(dict["submoney_1st_price"].ToString());
			}
			else if(dict.ContainsKey("money_1st_price") && dict["money_1st_price"] != null)
			{
				money = int.Parse(dict["money_1st_price"].ToString());
			}
		}
		else if(gachaCount == 1)
		{
			if(dict.ContainsKey("submoney_2nd_price") && dict["submoney_2nd_price"] != null)
			{
				money = int.Parse(dict["submoney_2nd_price"].ToString());
			}
			else if(dict.ContainsKey("money_2nd_price") && dict["money_2nd_price"] != null)
			{
				money = int.Parse(dict["money_2nd_price"].ToString());
			}
		}
		else
		{
			if(dict.ContainsKey("submoney") && dict["submoney"] != null)
			{
				money = int.Parse(dict["submoney"].ToString());
			}
			else if(dict.ContainsKey("money") && dict["money"] != null)
			{
				money = int.Parse(dict["money"].ToString());
			}
		}
   }
}

/// <summary> ガチャ情報
/// 
/// </summary>
public class BaseGachaData
{
    public enum UseCostType
    {
        Crystal = 0,
        Coin = 1    // おサイフ
    }

    public int GachaID;     // ガチャID
    public string bannerPath;// ガチャバナーの画像パス
    public List<BaseGachaMoney> countPrice = new List<BaseGachaMoney>(); // 金額、ポイント
    public int Sale;        // セール中か否か
    public string gachaTitle;   // ガチャのタイトル名
    public string bannerPath2;  // ガチャバナーの画像パス

    public int GachaCount;          // ガチャ回数
    public int continuedGachaCount;  // 連続ガチャ回数

    public string content;          // ガチャの説明

    public int Money;               // ガチャに必要なおサイフポイント
    public UseCostType costType;    // 課金形態
    public string spriteName;// スプライト名

    public BaseGachaData(Dictionary<string, object> dict)
    {
        if (dict == null)
        {
            return;
        }
        if (dict.ContainsKey("gacha_id") && dict["gacha_id"] != null)
        {
			// Unlike BaseGachaMoney, which uses ToString, this casts to string, so a value that is
			// not a string throws InvalidCastException.
			GachaID = int.Parse((string)dict["gacha_id"]);
        }
        if (dict.ContainsKey("sale") && dict["sale"] != null)
        {
			Sale = int.Parse((string)dict["sale"]);
        }
        if (dict.ContainsKey("banner") && dict["banner"] != null)
        {
            bannerPath = (string)dict["banner"];
        }
        
        // If neither key is present, Money stays 0, costType keeps its default of Crystal, and
        // spriteName stays null.
        if (dict.ContainsKey("submoney") && dict["submoney"] != null)    // おサイフ
        {
			Money = int.Parse((string)dict["submoney"]);
            costType = UseCostType.Coin;
			spriteName = "icon_osaisen";

        }
		else if (dict.ContainsKey("money") && dict["money"] != null)    // ナルコ
        {
			Money = int.Parse((string)dict["money"]);
            costType = UseCostType.Crystal;
			spriteName = "icon_naruko";
        }
        if (dict.ContainsKey("count_price") && dict["count_price"] != null)
        {
            var list = dict["count_price"] as List<object>;
            foreach (var price in list)
            {
                // An entry that is not a dictionary becomes null, which BaseGachaMoney turns into
                // an all-zero entry.
                var priceDict = price as Dictionary<string, object>;
                BaseGachaMoney bgm = new BaseGachaMoney(priceDict);
                countPrice.Add(bgm);
            }
        }
    }
}

/// <summary> ガチャベース
/// 　ガチャ全般のプレファブで使用するスクリプト
/// 　基本的にはトレクルの自動生成のボタンを表示するのに使用
/// </summary>
public class GachaBase : MonoBehaviour 
{
    public UITexture bannerImage;       // ガチャバナー
    public GameObject[] Buttons;        // ガチャボタン群

    private BaseGachaData gacha;

    /// <summary>　ガチャ情報 
    /// 　
    /// </summary>
    public BaseGachaData BaseGachaData
    {
        get { return gacha; }
        set
        {
            // 画像のセット
            gacha = value;

            GachaID = gacha.GachaID;

            // The banner loads in a coroutine, so the texture can arrive after the labels below
            // are set.
            StartCoroutine( TELDAZAUser.IEGetBannerImage(gacha.bannerPath, bannerImage));

            // 1回目のガチャ設定
            if (gacha.costType == global::BaseGachaData.UseCostType.Crystal)
            {
                // 1回
                Buttons[0].transform.FindChild("GachaButton/Label").GetComponent<UILabel>().text = "1" + Localization.Get( "Gacha_Content1");
                // 11回
                Buttons[1].transform.FindChild("GachaButton/Label").GetComponent<UILabel>().text = (gacha.countPrice[0].count - 1).ToString() 
					+ "+1" 
					+ Localization.Get( "Gacha_Content1");

				// 1回　金額
				Buttons[0].transform.FindChild("BG/price").GetComponent<UILabel>().text = gacha.Money.ToString();
				// 11回　金額
				Buttons[1].transform.FindChild("BG/price").GetComponent<UILabel>().text = gacha.countPrice[0].money.ToString();
			}
			else if(gacha.costType == global::BaseGachaData.UseCostType.Coin)
			{
                // 1回
                Buttons[0].transform.FindChild("GachaButton/Label").GetComponent<UILabel>().text = "1" + Localization.Get( "Gacha_Content1");
                // 10回
                Buttons[1].transform.FindChild("GachaButton/Label").GetComponent<UILabel>().text = gacha.countPrice[0].count.ToString() 
					+ Localization.Get( "Gacha_Content1");
				
				// 1回　金額
				Buttons[0].transform.FindChild("BG/price").GetComponent<UILabel>().text = gacha.Money.ToString();
				// 10回　金額
				Buttons[1].transform.FindChild("BG/price").GetComponent<UILabel>().text = gacha.countPrice[0].money.ToString();
			}
			
			// Both icons use the sprite chosen during parsing from whichever cost key was present.
			Buttons[0].transform.FindChild("BG/Icon").GetComponent<UISprite>().spriteName = gacha.spriteName;
			Buttons[1].transform.FindChild("BG/Icon").GetComponent<UISprite>().spriteName = gacha.spriteName;
		}
    }

    /// <summary> ガチャボタンクリック(Buttonsプロパティ参照）
    /// 　ガチャボタンが押された時にコールバックされるメソッド
    /// 　IDは自動で渡されます
    /// </summary>
    public void GachaButtonClick(int ButtonId)
    {
        // ButtonId comes from the clicked GachaButton's ID.
        SimpleSingleton<GachaController>.GetInstance.GachaButtonClicked(gacha, ButtonId);
    }

    public int GachaID;
}
