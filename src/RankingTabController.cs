/*
 * Forwards a tab click's TabID to the ranking panel or the event ranking panel, whichever matches
 * MyPageController's current button state. In any other state the click does nothing.
 */
using UnityEngine;

public class RankingTabController : MonoBehaviour {

    public UITweener Tweener;


    public int TabID;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// タブボタンを押した時の処理
    /// </summary>
    void TabButtonClicked()
    {
        if (SimpleSingleton<MyPageController>.GetInstance.nowButtonState == MyPageController.ButtonState.Ranking)
        {
            SimpleSingleton<RankingPanel>.GetInstance.TabButtonClicked(TabID);
        }
        else if (SimpleSingleton<MyPageController>.GetInstance.nowButtonState == MyPageController.ButtonState.EventRanking)
        {
            SimpleSingleton<EventRankingPanel>.GetInstance.TabButtonClicked(TabID);
        }
    }

}
