/*
 * Runs the result screen. Start takes the rank thresholds from the selected quest, or defaults
 * when none is set, and plays one sound when the score beats all three thresholds and another
 * otherwise. displayScore starts two counting coroutines at once, one for the score and one for
 * the quest's reward count, and shows the back button without waiting for them. Each frame, Update
 * reads the counting score label and switches on one flower per threshold reached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResultPanel : MonoBehaviour {

    public GameObject BackButton;
    public GameObject RetryButton;

    public UILabel TitleLabel;
    public UILabel ScoreLabel;
    public UILabel BonusGetLabel;

    public GameObject BonusOsaisenTop;
    public UILabel BonusOsaisenLabel;
    public List<UISprite> Flowers = new List<UISprite>();

    int score;

    private int[] ScoreThreshold = { 100000000, 200000000, 300000000 };

    int waitLock = 0;

	// Use this for initialization
	void Start () 
    {
        if (TELDAZAUser.SelectQuest != null)
        {
            ScoreThreshold = new int[] { TELDAZAUser.SelectQuest.rank_1, TELDAZAUser.SelectQuest.rank_2, TELDAZAUser.SelectQuest.rank_3 };
        }

        BonusGetLabel.text = Localization.Get("CRP_ResultBonusGet");
        TitleLabel.text = Localization.Get("CRP_ResultTitle");

        BackButton.SetActive(false);
        score = ScoreManager.GetInstance.currentScore;
        // Counts thresholds strictly below the score; a score equal to a threshold does not count
        // here.
        int outerCount = 0;
        for (int i = 0; i < ScoreThreshold.Length; i++)
        {
            if (ScoreThreshold[i] < score)
            {
                outerCount++;
            }
        }

        // SE
        if (outerCount == 3)
        {
            SoundMaster.PlaySound("SE/SE22");
        }
        else
        {
            SoundMaster.PlaySound("SE/SE16"); 
        }

        StartCoroutine(initStartRoutine());
	}

    void Update()
    {
        // Reads the label's current text, so flowers appear as the counter passes each threshold,
        // not all at once. updateText writes plain integers, which int.Parse accepts.
        int currScore = int.Parse(this.ScoreLabel.text);
        for (int i = 0; i < this.ScoreThreshold.Length; i++)
        {
            // Lists with fewer flowers than thresholds just show fewer flowers.
            if (i >= Flowers.Count)
            {
                break;
            }

            if (Flowers[i].gameObject.activeSelf == false && ScoreThreshold[i] <= currScore)
            {
                Flowers[i].gameObject.SetActive(true);
            }
        }
    }

    IEnumerator initStartRoutine()
    {
        StartCoroutine(displayScore());

        yield break;
    }

    IEnumerator updateText(UILabel label, int targetValue, bool isScore)
    {
        waitLock++;

        int currValue = 0;
        while (currValue < targetValue)
        {
            label.text = currValue.ToString();
            yield return new WaitForEndOfFrame();

            // Steps by a fiftieth of the target, at least 1, once per frame. A target of 1000
            // takes 50 frames, and a target of 30 steps by 1 and takes 30 frames.
            currValue += Mathf.Max(1, (int)(targetValue / 50.0f));

            // A click jumps straight to the final value.
            if (Input.GetMouseButtonDown(0))
            {
                currValue = targetValue;
            }
        }
        label.text = targetValue.ToString();

        waitLock--;
    }

    IEnumerator displayScore()
    {
        waitLock = 0;
        StartCoroutine(updateText(ScoreLabel, score, true));

        BonusGetLabel.gameObject.SetActive(true);
        BonusOsaisenTop.SetActive(true);

        StartCoroutine(updateText(BonusOsaisenLabel, TELDAZAUser.SelectQuest != null ? TELDAZAUser.SelectQuest.main_reward_count : 0, false));

        BackButton.SetActive(true);

        yield break;
    }

    public void NextButtonClicked()
    {
        TELDAZASoundMaster.OK();
        TELDAZAUser.prevSceneName = "Main";
        ScreenTransition.LoadLevel("MyPage");
    }

    public void RetryButtonClicked()
    {
        if (TELDAZAUser.CheckStamina(TELDAZAUser.SelectQuest, UIManager.GetInstance.gameObject))
        {
            TELDAZASoundMaster.OK();
            StartCoroutine(TELDAZAUser.SelectQuest.StartRoutine(UIManager.GetInstance.gameObject));
        }
    }
}
