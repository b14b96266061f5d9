/*
 * Builds a three-tab weekly ranking dialog. On start it makes three requests one after another:
 * the player's surrounding ranking, the top-ten ranking and the reward table. Each reply is turned
 * into one row prefab per entry, placed in that tab's grid. A communicating panel stays visible
 * while the requests run, and each reply handler finishes by hiding its tab's parent object. Once
 * all three are done, only the first tab is shown. Clicking a tab slides the tab buttons with
 * tweens, and one frame later it switches which of the three parent objects is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RankingPanel : SimpleSingleton<RankingPanel> {

    /// <summary>
    /// The three Parent objects are the tab bodies, and the routines below leave at most one of
    /// them active. Rows go into the Grid objects, and each row scrolls with the UIScrollView on
    /// the matching Ranking object.
    /// </summary>
    public GameObject WithSelfParent;
    public GameObject RankingWithSelf;
    public GameObject WithSelfGrid;
    public GameObject Top10Parent;
    public GameObject RankingTop10;
    public GameObject Top10Grid;
    public GameObject RewardParent;
    public GameObject RankingReward;
    public GameObject RewardGrid;
    public RankingTabController[] Tabs;

    public GameObject RankRewardListPrefab;
    public GameObject RankDataPrefab;


    public BaseRankReward RankRewardList { get; private set; }
    /// <summary>
    /// Index 0 is the message label for the with-self tab and index 1 for the top-ten tab. Both are
    /// hidden in Start and shown only when their list comes back empty.
    /// </summary>
    public UILabel[] PlayLabel;
    public UILabel LimitLabel;
    public UILabel UpdateLabel;

    void Start() {
        for (var i = 0; i < PlayLabel.Length; i++) {
            PlayLabel[i].gameObject.SetActive(false);
        }
        StartCoroutine(InitializeRoutine());
		if (LimitLabel != null) {
			LimitLabel.text = Localization.Get ("RankingLimitText");
		}

		if (UpdateLabel != null) {
			UpdateLabel.text = Localization.Get ("RankingUpdateText");
		}

	}

	/// <summary>
	/// Each request is yielded on in turn, so the tab setup at the end runs only after every reply
	/// handler has built its rows. Tab 0's tween is played directly rather than through
	/// TabButtonClicked.
	/// </summary>
	IEnumerator InitializeRoutine() {
		CommunicatingPanel.SetPanelActive(true);
		yield return StartCoroutine(InitializeWeeklyWithSelf());
		yield return StartCoroutine(InitializeWeeklyTop10());

 		yield return StartCoroutine(InitializeWeeklyReward());
		CommunicatingPanel.SetPanelActive(false);
		Tabs[0].GetComponentInChildren<TweenPosition>().PlayForward();
        WithSelfParent.SetActive(true);
		Top10Parent.SetActive(false);
		RewardParent.SetActive(false);
	}

    IEnumerator InitializeWeeklyWithSelf() {
        // The request routine is started on the TELDAZAUser singleton and yielded on, so this
        // coroutine waits until the reply handler has run.
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(() => SolriZoerverKJ.GetWeeklyScoreRankingWithSelf(10), (string json) => {
            BaseRank rank = BaseRank.JsonToObject(json);
            // As with the top-ten list, one entry is enough to draw the list; an empty list falls
            // through to the message label.
            if(rank.list.Count >= 1) {
                for (int i = 0; i < rank.list.Count; i++) {
                    var go = Instantiate(RankDataPrefab) as GameObject;
                    PrefabController.SetParent(go, WithSelfGrid);
                    // Rows are stacked 140 units apart from y = 140, so row 0 sits at 140, row 1
                    // at 0 and row 2 at -140.
                    go.transform.localPosition = new Vector3(-15, 140 + -140 * i);
                    var rankData = go.GetComponent<RankData>();
                    rankData.BaseRankData = rank.list[i];
                    // Pointing each row's drag handler at the tab's scroll view lets a drag on a
                    // row scroll the whole list.
                    go.GetComponentInChildren<UIDragScrollView>().scrollView = RankingWithSelf.GetComponent<UIScrollView>();
                }
                // The tab stays hidden until InitializeRoutine or a tab click activates it.
                WithSelfParent.SetActive(false);
            } 
			else {
						PlayLabel[0].gameObject.SetActive(true);
						// A weekly score of zero picks the RankScoreiszero text; any other score
						// picks RankListisNull.
						if (rank.weeklyScore == 0) {
							PlayLabel [0].text = Localization.Get ("RankScoreiszero");
						} else {
							PlayLabel [0].text = Localization.Get ("RankListisNull");
						}
            }
        }, true));
    }

    IEnumerator InitializeWeeklyTop10() {
        // Builds rows with the same layout as the with-self list, but into the top-ten grid with
        // the top-ten scroll view.
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(() => SolriZoerverKJ.GetWeeklyScoreRankingWithTop(1,10), (string json) => {
            BaseRank rank = BaseRank.JsonToObject(json);
             if(rank.list.Count >= 1) {
                            for (int i = 0; i < rank.list.Count; i++) {
                                var go = Instantiate(RankDataPrefab) as GameObject;
                                PrefabController.SetParent(go, Top10Grid);
                                go.transform.localPosition = new Vector3(-15, 140 + -140 * i);
                                var rankData = go.GetComponent<RankData>();
                                rankData.BaseRankData = rank.list[i];
                                go.GetComponentInChildren<UIDragScrollView>().scrollView = RankingTop10.GetComponent<UIScrollView>();
                            }
                            Top10Parent.SetActive(false);
                        }
                        else {
                            PlayLabel[1].gameObject.SetActive(true);
						if (rank.weeklyScore == 0) {
							PlayLabel [1].text = Localization.Get ("RankScoreiszero");
						} else {
							PlayLabel [1].text = Localization.Get ("RankListisNull");
						}
                        }
        }, true));
    }
    IEnumerator InitializeWeeklyReward()
    {
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(() => SolriZoerverKJ.GetWeeklyScoreRankingReward(), (string json) => {
            BaseRankReward rankRewardList = BaseRankReward.JsonToObject(json);
            // Rows are built only for two or more entries. With one entry or none the grid stays
            // empty, and no message label is shown.
            if(rankRewardList.list.Count > 1) {
                for (int i = 0; i < rankRewardList.list.Count; i++) {
                    var go = Instantiate(RankRewardListPrefab) as GameObject;
                    PrefabController.SetParent(go, RewardGrid);
                    // Reward rows use x = 0, while ranking rows use -15. The vertical spacing is
                    // the same.
                    go.transform.localPosition = new Vector3(0, 140 + -140 * i);
                    var rankRewardData = go.GetComponent<RankRewardList>();
                    rankRewardData.BaseRewardData = rankRewardList.list[i];
                    go.GetComponentInChildren<UIDragScrollView>().scrollView = RankingReward.GetComponent<UIScrollView>();
                }
            }
            // This runs whatever the entry count, so the reward tab is always hidden after the
            // reply.
            RewardParent.SetActive(false);
        }, true));
    }

    private void Update() {
    }


    /// <summary>
    /// The tab whose index equals tabID plays its tween forward and every other tab plays it in
    /// reverse. An ID outside 0 to 2 still moves the tweens but leaves all parents as they are.
    /// </summary>
    public void TabButtonClicked(int tabID) {
        for(int i = 0; i < Tabs.Length; i++ ) {
            if(i == tabID) {
                Tabs[i].GetComponentInChildren<TweenPosition>().PlayForward();
            }else {
                Tabs[i].GetComponentInChildren<TweenPosition>().PlayReverse();
            }
        }
        StartCoroutine(TabButtonRoutine(tabID));
    }
    IEnumerator TabButtonRoutine(int tabID)
    {
        // Waits one frame before switching which parent is active.
        yield return 0;
        if(tabID == 0) {
            WithSelfParent.SetActive(true);
            Top10Parent.SetActive(false);
            RewardParent.SetActive(false);
        }else if(tabID == 1) {
            WithSelfParent.SetActive(false);
            Top10Parent.SetActive(true);
            RewardParent.SetActive(false);
            
        }else if(tabID == 2) {
            WithSelfParent.SetActive(false);
            Top10Parent.SetActive(false);
            RewardParent.SetActive(true);
        }

    }

    /// <summary>
    /// Plays the cancel sound, then asks MyPageController to close the dialog.
    /// </summary>
    void CloseButtonClicked() {
        TELDAZASoundMaster.Cancel();
        MyPageController.GetInstance.CloseDialog();
    }
/// <summary>
/// Opens the tutorial at its ranking page, then plays the OK sound.
/// </summary>
void HowToButtonClicked() {
        TutorialDetail.CreateDialog(TutorialDetail.PageIndex.Ranking, true);
        TELDAZASoundMaster.OK();
    }
}
