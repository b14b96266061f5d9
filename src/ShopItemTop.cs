/*
 * One purchasable row in the shop. The spriteType setter swaps the currency icon and shows the
 * price's child sprite only for the secondary currency. ClickBuyButton raises OnClickBuyButton
 * with this row, and MainShop subscribes to it when it creates the row.
 */
using UnityEngine;
using System;

public class ShopItemTop : MonoBehaviour {

    public UISprite ItemSprite;
    public UILabel ItemNum;
    public UILabel Price;

    public string ProductCodeID;

    //アイテムタイプはプロパティに対応
    private MainShop.ShopType _spriteType;

    public MainShop.ShopType spriteType
    {
        set
        {
            this._spriteType = value;
            if (value == MainShop.ShopType.naruko_money)
            {
                ItemSprite.spriteName = "icon_naruko";
            }
            if (value == MainShop.ShopType.osaisen_submoney)
            {
                ItemSprite.spriteName = "icon_osaisen";
            }
            Price.gameObject.GetComponentInChildren<UISprite>().gameObject.SetActive(value != MainShop.ShopType.naruko_money);

        }
        get
        {
            return this._spriteType;
        }
    }

    /// <summary>
    /// Null until a handler is added; ClickBuyButton checks for null, so a click on an unwired row
    /// does nothing.
    /// </summary>
    public Action<ShopItemTop> OnClickBuyButton;

    public void ClickBuyButton()
    {
        if (OnClickBuyButton != null)
        {
            OnClickBuyButton(this);
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
