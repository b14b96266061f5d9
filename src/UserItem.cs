/*
 * Shows a single item's sprite by name and hides the sprite when the item is cleared.
 */
using UnityEngine;

public class UserItem : MonoBehaviour
{
    public UISprite ContentImage;

    private BaseItem item;

    public BaseItem Item
    {
        get
        {
            return item;
        }
        set
        {
            item = value;
            if (item != null)
            {
                ContentImage.gameObject.SetActive(true);
                // This reactivates a sprite hidden by an earlier null assignment.
                ContentImage.spriteName = item.image;
            }
            else
            {
                ContentImage.gameObject.SetActive(false);
            }
        }
    }
}
