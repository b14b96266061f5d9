/*
 * Shows an item's held count and whether it is selected for use, keeping the selection in the
 * icon's alpha: 1.0 means in use, 0.5 means not. At start it clears the selection both on the icon
 * and in the user item shop, then reads the count.
 */
using UnityEngine;

public class ItemButton : MonoBehaviour {

    public UISprite        itemSprite;
	public UISprite        itemNumSprite;
	public UILabel         itemNumTextLabel;
	public BaseUserItemShop.ItemType  itemType;

    public bool ItemUse
    {
        get
        {
            return itemSprite.alpha > 0.5f;
        }
        set
        {
            if(value)
            {
                itemSprite.alpha = 1.0f;
            }
            else
            {
                itemSprite.alpha = 0.5f;
            }
        }
    }

	// Use this for initialization
	void Start () 
	{
        ItemUse = false;
        TELDAZAUser.UserItemShop.SetGameItem( itemType, false );
		resetItemNum();
	}
	
	public void resetItemNum()
	{
        int num = TELDAZAUser.UserItemShop.GetUserItemCount(itemType);

        itemNumTextLabel.text = num.ToString();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
