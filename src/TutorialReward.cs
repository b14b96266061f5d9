/*
 * Shows a reward's sprite and count, then activates its own game object. Item and ItemShop rewards
 * use the item atlas, and Card rewards use the card atlas.
 */
using UnityEngine;

public class TutorialReward : MonoBehaviour {
    public UIAtlas ItemAtlas;
    public UIAtlas CardAtlas;
    public UISprite ContentImage;
    public UILabel CountLabel;

    BaseReward reward;
    public BaseReward BaseReward {
        set {   /* Reward setter */
            reward = value;
            // A null reward changes nothing on screen, and other reward types keep the current
            // atlas.
            if (reward != null) {
                if (reward.UnionItemType == UnionItemType.Item)
                    ContentImage.atlas = ItemAtlas;
                if (reward.UnionItemType == UnionItemType.ItemShop)
                    ContentImage.atlas = ItemAtlas;
                if (reward.UnionItemType == UnionItemType.Card)
                    ContentImage.atlas = CardAtlas;

                ContentImage.spriteName = reward.Item.image;
                CountLabel.text = string.Format("x{0}", reward.Count);
                gameObject.SetActive(true);
            }
        }
    }
}
