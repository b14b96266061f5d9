/*
 * Shows one news topic's text, banner image and a check mark whose on/off state is saved per topic
 * through NewsPrefUtility. Start reads News.Detail once, so News.Detail must be set before this
 * page starts. When closed in NextTopicMode, it skips topics whose mark is saved as on and opens
 * this same prefab again for the next remaining topic, passing that topic's successor index
 * through the creation callback. When no topic remains it closes the dialog; outside NextTopicMode
 * it returns to the information list.
 */
using UnityEngine;

/// <summary>
/// Detail page for the topic held in News.Detail; in NextTopicMode closing it walks on to later
/// topics in TELDAZAUser.Topics.
/// </summary>
public class NewsDetails : MonoBehaviour
{
    public UITexture imangeTexture;
    public UILabel ContentLabel;
    public UIScrollView scorllBar;
    [HideInInspector()]
    public bool NextTopicMode = false;
    [HideInInspector()]
    public int NextTopicId;

    public UILabel checkButtonLavel;
    public GameObject checkButtonMarkObj;

    /// <summary>
    /// Set by the first close so later close clicks do nothing; nothing resets it.
    /// </summary>
    private bool endAction;
    private BaseTopic topic;

    void Start()
    {
        endAction = false;
        topic = News.Detail;
               
        ContentLabel.text = topic.discription;
        StartCoroutine(TELDAZAUser.IEGetBannerImage(topic.bannerTexPath_a, imangeTexture));
        
        // チェックボタン
        checkButtonLavel.text = Localization.Get("Information_CheckButton");
        // Topics with no saved entry read as false, so their mark starts hidden.
        checkButtonMarkObj.SetActive(NewsPrefUtility.IsAutoOpenOff(topic.topicID.ToString()));
        scorllBar.ResetPosition();

    }

    void Update()
    {
    }

    public void CheckButtonClick()
    {
        // The shown state and the saved value are taken from the same variable, so the mark and
        // the stored flag stay in step.
        bool setActive = !checkButtonMarkObj.activeSelf;
        checkButtonMarkObj.SetActive(setActive);
        NewsPrefUtility.SaveNewsPref(topic.topicID.ToString(), setActive);
    }

    private void CloseButtonClick()
    {
        if (!endAction)
        {
            TELDAZASoundMaster.Cancel();
            // 次に進む
            if (NextTopicMode)
            {
                // Example: with 5 topics and NextTopicId 2, if topics 2 and 3 are saved as on, the
                // loop stops at 4 and that topic opens; if topic 4 is also on, the index reaches 5
                // and the dialog closes.
                while (TELDAZAUser.Topics.Count > NextTopicId && NewsPrefUtility.IsAutoOpenOff(TELDAZAUser.Topics[NextTopicId].topicID.ToString()))
                {
                    NextTopicId++;
                }
                if (TELDAZAUser.Topics.Count > NextTopicId)
                {
                    News.Detail = TELDAZAUser.Topics[NextTopicId];
                    MyPageController mpc = MyPageController.GetInstance;
                    mpc.ChangeDialog(MyPageController.ButtonState.InformationDetail,
                        MyPageController.GetInstance.NewsDetailsPrefab, (obj) =>
                        {
                            NewsDetails newsDetails = obj.GetComponent<NewsDetails>();
                            if (newsDetails != null)
                            {
                                newsDetails.NextTopicMode = true;
                                // The next page resumes scanning one past the topic it is about to
                                // show.
                                newsDetails.NextTopicId = NextTopicId+1;
                            }
                        });
                }else{
                    MyPageController.GetInstance.CloseDialog(null);
                }
            }
            else
            {
                MyPageController.GetInstance.ChangeDialog(MyPageController.ButtonState.Information,
                    MyPageController.GetInstance.InformationPrefab);
            }
        }
        // Set outside the check, so it also holds after the first real close.
        endAction = true;
    }
}
