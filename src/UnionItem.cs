/*
 * Displays a union item by routing it to either the UserCard or the UserItem child view according
 * to its type, showing only that view.
 */
using UnityEngine;

public class UnionItem : MonoBehaviour {

    public UserCard UserCard;
    public UserItem UserItem;

    BaseUnionItem item;
    public BaseUnionItem Item {
        get { return item; }
        set {
            // Both views are hidden first, so a null item or a type with no case leaves nothing
            // shown.
            UserCard.gameObject.SetActive (false);
            UserItem.gameObject.SetActive (false);
            item = value;

            if (item != null) {
                switch (item.UnionItemType) {
                case UnionItemType.Card:
                    UserCard.Card = item.Card;
                    UserCard.gameObject.SetActive (true);
                    break;
                case UnionItemType.Item:
                case UnionItemType.ItemShop:
                    UserItem.Item = item.Item;
                    UserItem.gameObject.SetActive (true);
                    break;
                }
            }
        }
    }
}
