/*
 * Lists the rewards returned by the last tutorial save, and on OK clears them and moves on to the
 * login bonus flow. Start fills one label and one sprite per slot from
 * TutorialDetail.TutorialRewardItem, looking up each item's title in TELDAZAUser.Items.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;

public class TutorialRewardDialog : MonoBehaviour
{
    private const string PrefabDialog = "Prefabs/UI/Common/TutorialRewardDialog";

    public GameObject OKButton;
    public UILabel TitleLabel;
    public UILabel ContentLabel;
    public UITweener Tweener;

    public List<UILabel> ItemLabel;
    public List<UISprite> ItemSprite;
    private static Dictionary<string, int> wp = null;

    void Start ()
    {
        TitleLabel.text = Localization.Get("TutorialReward_TITLE");
        ContentLabel.text = Localization.Get("TutorialReward_MESSAGE");
        // The loop runs over the label slots, so the reward list needs at least as many entries as
        // ItemLabel, and ItemSprite must be as long.
        for (int i = 0; i < ItemLabel.Count; i++)
        {
            TutorialDetail.RewardItem reward = TutorialDetail.TutorialRewardItem[i];
            // The reward's item_id must exist in TELDAZAUser.Items.
            Dictionary<string, string> items = TELDAZAUser.Items[reward.item_id];
            if (items.ContainsKey("title"))
            {
                // A reward with count 3 reads as the title followed by x3.
                ItemLabel[i].text = items["title"].ToString() + "x" + reward.count;
            }
            if (items.ContainsKey("item_id"))
            {
                string item_id = items["item_id"];
                // Only two item ids have icons; any other id clears the sprite name.
                switch (item_id)
                {
                    case "it_003001":
                        ItemSprite[i].spriteName = "icon_naruko";
                        break;
                    case "it_003002":
                        ItemSprite[i].spriteName = "icon_osaisen";
                        break;
                    default:
                        ItemSprite[i].spriteName = string.Empty;
                        break;
                }
            }
        }
    }

    public void OKClicked()
    {
        CommunicatingPanel.SetPanelActive(true);
        TutorialDetail.TutorialRewardItem.Clear();
        TELDAZASoundMaster.OK();
        EventDelegate.Add(Tweener.onFinished, () =>
        {
            Action goMyPageSuccess = () =>
            {
                MyPageController.GetInstance.CreateMenu(MyPageController.ButtonState.LoginBonus);
                CommunicatingPanel.SetPanelActive(false);
                DestroyObject(gameObject);
            };
            Action goMyPageFailure = () =>
            {
                CommunicatingPanel.SetPanelActive(false);
                DestroyObject(gameObject);
            };
            // The login bonus routine chooses the branch: success opens the login bonus menu and
            // failure only closes, and both hide the communicating panel raised at the start of
            // OKClicked and destroy this dialog.
            StartCoroutine(TELDAZAUser.ShowLoginBonusRoutine(goMyPageSuccess, goMyPageFailure));
        }, true);
        Tweener.PlayReverse();
    }
}
