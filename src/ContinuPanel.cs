/*
 * Drives the continue dialog shown when a quest ends unmet. Start fills the labels from the
 * selected quest's first unmet target, or from a fixed 1,000,000 point goal when no quest is
 * selected. It then starts a coroutine that counts the score label up and enables the buttons.
 * Continue checks the player's money, then makes two chained server calls. The first returns a
 * purchase id. The second returns the new balance, tells PhaseManager to resume play and destroys
 * the panel. Back loads MyPage, and Buy opens the money shop.
 */
using UnityEngine;
using System.Collections;

public class ContinuPanel : MonoBehaviour
{
	public GameObject ContinueButton;
	public GameObject CancelButton;
	
	public UILabel TitleLabel;
	public UILabel TargetInfomationLabel;
	public UILabel TargetScoreMessLabel;
	public UILabel TargetScoreLabel;
	public UILabel ScoreMessLabel;
	public UILabel ScoreLabel;
	public UILabel UserCrystalLabel;
	public UILabel ContinueCostInfoLabel;

    /// <summary>
    /// Score for the target being displayed, set in Start and animated by displayScore.
    /// </summary>
    int score;
    /// <summary>
    /// Counts running count-up coroutines: updateText raises it on entry and lowers it on exit.
    /// </summary>
    int waitLock = 0;

    // Use this for initialization
    void Start()
    {
		ContinueButton.SetActive(false);
		CancelButton.SetActive(false);
		
		//　所持金見出し
		UserCrystalLabel.text = TELDAZAUser.User.money.ToString();

		// ダイアログ内のテキスト設定
		TargetScoreMessLabel.text = Localization.Get ("CRP_ContinuTargetPointBefore");//目標
		ScoreMessLabel.text = Localization.Get ("CRP_ContinuResultPointBefore");//現在の結果
		
		// int.Parse throws if the setting is missing or not numeric. The 10 passed next matches
		// the seconds PhaseManager adds on continue.
		int value = int.Parse(TELDAZAUser.GetSettingValue("Continue_Cost"));
		ContinueCostInfoLabel.text = string.Format(Localization.Get ("CRP_ContinueCostInfo"), value, 10);
		
		if (TELDAZAUser.SelectQuest != null)
		{
			// タイトル
			BaseQuest quest = TELDAZAUser.SelectQuest;
			TitleLabel.text = quest.title;
			TitleLabel.text += Localization.Get ("CRP_ContinuTitle");
			
			int target_count_1 = TELDAZAUser.SelectQuest.main_target_1_count;
			BaseQuest.QuestTargetType target_1 = TELDAZAUser.SelectQuest.main_target_1;
			// Quest target types are offset by one when cast, so a stored type 0 becomes
			// ItemElements value 1. IsQuestAchievement uses the same mapping.
			Board.ItemElements type_1 = (Board.ItemElements)(TELDAZAUser.SelectQuest.main_target_1_type + 1);

			score = PlayInformation.GetScore(target_1, type_1);
			// Shows target 1 while it is unmet, otherwise target 2. Example: with target 50 and
			// score 30, target 1 is shown.
			if (target_count_1 > score)
			{		
				// 目標1へ向かう
				TargetInfomationLabel.text = quest.GetTargetInfomation1();
				TargetScoreLabel.text = target_count_1.ToString();	
				TargetScoreMessLabel.text += quest.GetTargetResultCount1 ();
				ScoreMessLabel.text += quest.GetTargetResultCount1 ();	
			}
			else
			{
				int target_count_2 = TELDAZAUser.SelectQuest.main_target_2_count;
				BaseQuest.QuestTargetType target_2 = TELDAZAUser.SelectQuest.main_target_2;
				Board.ItemElements type_2 = (Board.ItemElements)(TELDAZAUser.SelectQuest.main_target_2_type + 1);

				score = PlayInformation.GetScore(target_2, type_2);	
				TargetInfomationLabel.text = quest.GetTargetInfomation2();
				TargetScoreLabel.text = target_count_2.ToString();	
				TargetScoreMessLabel.text += quest.GetTargetResultCount2 ();
				ScoreMessLabel.text += quest.GetTargetResultCount2 ();
			}

		}
		else 
		{
			// Without a quest, the total score is compared with 1,000,000, the same threshold
			// IsQuestAchievement uses.
			score = PlayInformation.total_score;
			TargetScoreLabel.text = 1000000.ToString();	
		}

		// スコア表示の演出開始 
		StartCoroutine(displayScore());
    }

	// Update is called once per frame
	void Update () 
	{
		// 所持金見出し
		UserCrystalLabel.text = TELDAZAUser.User.money.ToString();		
	}

	// スコア表示
    IEnumerator displayScore()
    {
        waitLock = 0;
        // Not yielded, so the buttons below turn on while the count-up is still running.
        StartCoroutine(updateText(ScoreLabel, score));

        ContinueButton.SetActive(true);
        CancelButton.SetActive(true);

        if (SimpleSingleton<TimeManager>.GetInstance.ContinueCounter == 0)
        {
			ContinueButton.SetActive(true);
        }

        SoundMaster.PlaySound("SE/SE17");
        yield break;
    }	

	// 数字のアニメーション
    IEnumerator updateText(UILabel label, int targetValue)
    {
        waitLock++;

        int currValue = 0;
        // A target of 0 or less skips the loop, and the label is set straight to the final value.
        while (currValue < targetValue)
        {
            label.text = currValue.ToString();
            yield return new WaitForEndOfFrame();

            // The step is target/50 (at least 1), so the count takes about 50 frames. Example:
            // 12345 gives steps of 246. Targets under 50 step by 1.
            currValue += Mathf.Max(1, (int)(targetValue / 50.0f));

            // A click jumps straight to the final value.
            if (Input.GetMouseButtonDown(0))
            {
                currValue = targetValue;
            }
        }
        // The last step can pass the target, so the exact value is written here.
        label.text = targetValue.ToString();

        waitLock--;

        yield break;
    }

	IEnumerator TimeExtensionConsumeMoney(int price)
	{
		string purchaseID = string.Empty;
		var started = false;
		// The first call only records the purchase id. started stays false if the success callback
		// never runs, and then the second call is skipped.
		yield return  StartCoroutine(TELDAZAUser.CallAPIRoutine(
		                             ()=>SolriZoerver.ConsumeMoney(
                                         price,
                                         "1010",
                                         "continue",
                                         "clicked on continue button in ContinuPanel"
                                     ),
		                             json=>{
											purchaseID = SolriZoerver.GetKeyFromJson(json,"purchase_id");
											started = true;
										},
									 true));	

		if(started)
		{
			yield return StartCoroutine(TELDAZAUser.CallAPIRoutine(
                                            ()=>SolriZoerver.ConsumeMoneyEnd(purchaseID),
			                                json=>{
                                            
					                                // int.Parse throws if the response has no numeric
					                                // money value.
					                                TELDAZAUser.User.money = int.Parse(SolriZoerver.GetKeyFromJson(json, "money"));
					
					                                // Resumes play: PhaseManager adds time and returns
					                                // to GameStart.
					                                SimpleSingleton<PhaseManager>.GetInstance.ContinueButtonButtonClicked();

					                                // Unity destroys the object at the end of the frame,
					                                // so the lines below still run on this panel.
					                                Destroy(this.gameObject);
					                                UserCrystalLabel.text = TELDAZAUser.User.money.ToString();
					
                                                    // 通信終了
					                                CommunicatingPanel.SetPanelActive( false, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT );
					
				}, true));	

		}		

		// 通信終了
		CommunicatingPanel.SetPanelActive( false, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT );
	}
	

	/// <summary>
	/// The communicating panel is opened before the money check. Each path closes it: the shortfall
	/// branch here, or the end of TimeExtensionConsumeMoney.
	/// </summary>
	public void ContinueButtonButtonClicked()
	{

        // Google Analytics
        if (GoogleAnalytics.instance)
        {
			// コンティニューイベントをログに保存
			GoogleAnalytics.instance.LogScreen("/Game/Continue");
        }
		
		// 現在のコンティニュー回数での値段
		int value = int.Parse(TELDAZAUser.GetSettingValue("Continue_Cost"));
		
		//通信開始      	
		CommunicatingPanel.SetPanelActive( true ,CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT);
		
		TELDAZASoundMaster.OK();
		
		// When CheckMoney returns false, only the panel is closed and the balance is relabeled. No
		// purchase is attempted.
		if (TELDAZAUser.CheckMoney(value, 
			SimpleSingleton<UIManager>.GetInstance.gameObject))
		{
			// 所持してるのでそのまま実行
			StartCoroutine(TimeExtensionConsumeMoney(value));			
		}
		else
		{
			// 資金足りないので通信終了
			CommunicatingPanel.SetPanelActive( false, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT );
            UserCrystalLabel.text = TELDAZAUser.User.money.ToString();

		}
	}
	
	public void BackButtonClicked()
	{
		TELDAZASoundMaster.OK();

		// Recorded before the scene load so the next scene can see where the player came from.
		TELDAZAUser.prevSceneName = "Main";
		ScreenTransition.LoadLevel("MyPage");
	}
	public void BuyButtonClick()
	{
		TELDAZASoundMaster.OK();
		
		// おなく購入ポップアップ表示
		MainShop.Show(MainShop.ShopType.naruko_money, SimpleSingleton<UIManager>.GetInstance.gameObject);	
	}
}
