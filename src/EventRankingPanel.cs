/*
 * Drives a three-tab event ranking dialog: rankings around the player, the top list, and rank
 * rewards for TELDAZAUser.CurrentEvent. Start hides the placeholder labels and runs
 * InitializeRoutine, which keeps the communicating panel up while three API calls run one after
 * another, each building prefab rows in its own grid and hiding its parent view. Afterwards tab 0
 * is slid forward and only the with-self view is shown. TabButtonClicked slides the chosen tab
 * forward and the rest back, then a coroutine swaps the visible view one frame later. PlayLabel[0]
 * and PlayLabel[1] explain an empty list for the first two views.
 */
using Prime31;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

#region パネル、ダイアログ

public class EventRankingPanel : SimpleSingleton<EventRankingPanel>
{
    /// 通信スクロールビュー親オブジェクト
    public GameObject WithSelfParent;
    /// 自分を含むランキングスクロールビュー
    public GameObject RankingWithSelf;
    /// 自分を含むランキンググリッドビュー
    public GameObject WithSelfGrid;

    /// 上位10位スクロールビュー親オブジェクト
    public GameObject Top10Parent;
    /// 上位10位ランキングスクロールビュー
    public GameObject RankingTop10;
    /// 上位10位ランキンググリッドビュー
    public GameObject Top10Grid;

    /// ランキング報酬親オブジェクト
    public GameObject RewardParent;
    /// ランキング報酬スクロールビュー
    public GameObject RankingReward;
    /// ランキング報酬グリッドビュー
    public GameObject RewardGrid;

    /// ランキング種別ビューたち
    public RankingTabController[] Tabs;

    /// ランキング報酬プリファブ
    public GameObject RankRewardListPrefab;
    /// ランキング会員データプリファブ
    public GameObject RankDataPrefab;

    /// Weeklyとして読んでたやつ
    public UILabel[] PlayLabel;
    /// <summary>
    /// Optional: Start sets its text only when it is assigned.
    /// </summary>
    public UILabel LimitLabel;

    public BaseRankReward RankRewardList { get; private set; }

    // Use this for initialization
    private void Start()
    {

        // All placeholder labels start hidden; the load callbacks re-enable only those whose list
        // came back empty.
        for (int i = 0; i < PlayLabel.Length; i++)
        {
            PlayLabel[i].gameObject.SetActive(false);
        }
        StartCoroutine(InitializeRoutine());
        if (LimitLabel != null)
        {
            LimitLabel.text = Localization.Get("RankingLimitText");
        }
    }

    private IEnumerator InitializeRoutine()
    {
        // 通信中パネルを表示する
        CommunicatingPanel.SetPanelActive(true, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT);

        // Each request waits for the previous one, so the panel stays up until all three answer
        // and the rows appear in a fixed order.
        yield return StartCoroutine(InitializeWeeklyWithSelf());
        yield return StartCoroutine(InitializeWeeklyTop10());
        yield return StartCoroutine(InitializeWeeklyReward());

        // 通信中パネルを消す
        CommunicatingPanel.SetPanelActive(false, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT);

        // Tab 0 is slid forward and only the with-self view shown, matching the tab-0 state of
        // TabButtonRoutine; Tabs needs at least one element.
        Tabs[0].GetComponentInChildren<TweenPosition>().PlayForward();
        WithSelfParent.SetActive(true);
        Top10Parent.SetActive(false);
        RewardParent.SetActive(false);
    }
    private IEnumerator InitializeWeeklyWithSelf()
    {
        yield return TELDAZAUser.instance.StartCoroutine(
            TELDAZAUser.CallAPIRoutine(
                () => SolriZoerverKJ.GetEventPointRankingWithSelf(TELDAZAUser.CurrentEvent.Id, 10),
                (json) =>
                {
                    BaseRank rank = BaseRank.JsonToObject(json);
                    // A single entry is drawn here, as in the top-10 list.
                    if (rank.list.Count >= 1)
                    {
                        for (int i = 0; i < rank.list.Count; i++)
                        {
                            var instance = Instantiate(RankDataPrefab) as GameObject;
                            instance.SetParent(WithSelfGrid);
                            // Rows start at y=140 and step down 140: i=0 at 140, i=1 at 0, i=2 at
                            // -140, all at x=-15.
                            instance.transform.localPosition = new Vector3(-15, 140 + (-140 * i));
                            instance.GetComponent<RankData>().BaseRankData = rank.list[i];
                            instance.GetComponentInChildren<UIDragScrollView>().scrollView = RankingWithSelf.GetComponent<UIScrollView>();

                        }
                        // The view is hidden after filling; InitializeRoutine decides at its end
                        // which view is visible.
                        WithSelfParent.SetActive(false);
                    }
                    else
                    {
                        PlayLabel[0].gameObject.SetActive(true);
                        // The label text depends on weeklyScore: zero picks RankScoreiszero, any
                        // other value RankListisNull.
                        if (rank.weeklyScore == 0)
                        {
                            PlayLabel[0].text = Localization.Get("RankScoreiszero");
                        }
                        else
                        {
                            PlayLabel[0].text = Localization.Get("RankListisNull");
                        }
                    }
                }, true));

    }

    private IEnumerator InitializeWeeklyTop10()
    {
        yield return TELDAZAUser.instance.StartCoroutine(
            TELDAZAUser.CallAPIRoutine(
                () => SolriZoerverKJ.GetEventPointRankingWithTop(TELDAZAUser.CurrentEvent.Id, 1, 10),
                (json) =>
                {

                    BaseRank rank = BaseRank.JsonToObject(json);
                    // Same layout and empty-list handling as the with-self list, but writing to
                    // Top10Grid and PlayLabel[1].
                    if (rank.list.Count >= 1)
                    {
                        for (int i = 0; i < rank.list.Count; i++)
                        {
                            var instance = Instantiate(RankDataPrefab) as GameObject;
                            instance.SetParent(Top10Grid);
                            instance.transform.localPosition = new Vector3(-15, 140 + (-140 * i));
                            instance.GetComponent<RankData>().BaseRankData = rank.list[i];
                            instance.GetComponentInChildren<UIDragScrollView>().scrollView = RankingTop10.GetComponent<UIScrollView>();

                        }
                        Top10Parent.SetActive(false);
                    }
                    else
                    {
                        PlayLabel[1].gameObject.SetActive(true);
                        if (rank.weeklyScore == 0)
                        {
                            PlayLabel[1].text = Localization.Get("RankScoreiszero");
                        }
                        else
                        {
                            PlayLabel[1].text = Localization.Get("RankListisNull");
                        }
                    }
                }, true));

    }

    private IEnumerator InitializeWeeklyReward()
    {
        yield return TELDAZAUser.instance.StartCoroutine(
            TELDAZAUser.CallAPIRoutine(
                () => SolriZoerverKJ.GetEventPointRankingReward(TELDAZAUser.CurrentEvent.Id),
                (json) =>
                {
                    BaseRankReward rewardList = BaseRankReward.JsonToObject(json);
                    // Reward rows are built only when the list has two or more entries, and no
                    // placeholder label is set for this view.
                    if (rewardList.list.Count > 1)
                    {
                        for (int i = 0; i < rewardList.list.Count; i++)
                        {
                            var instance = Instantiate(RankRewardListPrefab) as GameObject;
                            instance.SetParent(RewardGrid);
                            // Same 140-unit step as the rank rows, but at x=0.
                            instance.transform.localPosition = new Vector3(0, 140 + (-140 * i));
                            instance.GetComponent<RankRewardList>().BaseRewardData = rewardList.list[i];
                            instance.GetComponentInChildren<UIDragScrollView>().scrollView = RankingReward.GetComponent<UIScrollView>();
                        }
                    }
                    // Hidden whether or not rows were drawn.
                    RewardParent.SetActive(false);
                }, true));
    }

    /// Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// タブクリック時の処理。
    /// </summary>
    /// <param name="tabID">タブ番号</param>
    public void TabButtonClicked(int tabID)
    {
        // A tabID outside 0 to Tabs.Length-1 slides every tab back.
        for (int i = 0; i < Tabs.Length; i++)
        {
            if (i == tabID)
            {
                Tabs[i].GetComponentInChildren<TweenPosition>().PlayForward();
            }
            else
            {
                Tabs[i].GetComponentInChildren<TweenPosition>().PlayReverse();
            }
        }

        // The view swap is left to a coroutine so it happens after the tab tweens have started.
        StartCoroutine(TabButtonRoutine(tabID));
    }

    private IEnumerator TabButtonRoutine(int tabID)
    {
        yield return null;

        // 表示物
        if (tabID == 0)
        {
            WithSelfParent.SetActive(true);
            Top10Parent.SetActive(false);
            RewardParent.SetActive(false);
        }
        else if (tabID == 1)
        {
            WithSelfParent.SetActive(false);
            Top10Parent.SetActive(true);
            RewardParent.SetActive(false);
        }
        else if (tabID == 2)
        {
            WithSelfParent.SetActive(false);
            Top10Parent.SetActive(false);
            RewardParent.SetActive(true);
        }
    }
    #region 遷移ボタン
    // ダイアログ終了
    private void CloseButtonClicked()
    {
        TELDAZASoundMaster.Cancel();
        // Closing goes through MyPageController rather than destroying this object directly.
        SimpleSingleton<MyPageController>.GetInstance.CloseDialog(null);

    }
    // ランクの見方を開く
    private void HowToButtonClicked()
    {
        // Opens the tutorial dialog at its Ranking page before playing the OK sound.
        TutorialDetail.CreateDialog(TutorialDetail.PageIndex.Ranking, true, false, false);
        TELDAZASoundMaster.OK();
    }
    #endregion

}
#endregion
