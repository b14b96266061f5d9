/*
 * Shows the running score, a progress gauge and two star markers. Awake takes three rank
 * thresholds from the selected quest, or defaults without one, and empties the gauge. It places
 * the two stars along the gauge at the first two thresholds' fractions of the third. SetScore
 * formats the score with group separators, pops it and fills the gauge as score over the third
 * threshold. The characters change pose only when the score went up.
 */
using UnityEngine;

public class ScoreUI : MonoBehaviour
{
    public UILabel ScoreLabel;
    public ScoreAnim ScoreAnim;
    public GirlsAnim GirlsAnim;

    public UISprite StarA;
    public UISprite StarB;
    public UISprite GaugeFront;

    private int lastScore = 0;

    private int ScoreLevel1;
    private int ScoreLevel2;
    private int ScoreLevel3;

	void Awake ()
    {
        // ゲージ毎回リセット
        GaugeFront.fillAmount = 0f;

        lastScore = 0;
        SetScoreText(lastScore);

        if (TELDAZAUser.SelectQuest == null)
        {
            ScoreLevel1 = 100000000;
            ScoreLevel2 = 200000000;
            ScoreLevel3 = 300000000;
        }
        else
        {
            ScoreLevel1 = TELDAZAUser.SelectQuest.rank_1;
            ScoreLevel2 = TELDAZAUser.SelectQuest.rank_2;
            ScoreLevel3 = TELDAZAUser.SelectQuest.rank_3;
        }

        // 星の初期位置設定
        Vector3 pos = StarA.transform.localPosition;
        // For example, thresholds of 100,000,000 and 300,000,000 on a 600-wide gauge put StarA at
        // x = 200.
        pos.x = (float)ScoreLevel1 / (float)ScoreLevel3 * (float)GaugeFront.width;
        StarA.transform.localPosition = pos;

        pos = StarB.transform.localPosition;
        pos.x = (float)ScoreLevel2 / (float)ScoreLevel3 * (float)GaugeFront.width;
        StarB.transform.localPosition = pos;
	}

    private void SetScoreText(int score)
    {
        // The format groups thousands with no decimals, so 1234567 shows as "1,234,567" in a
        // culture that uses commas.
        ScoreLabel.text = string.Format("{0:#,0}", score);
    }

    public void SetScore(int newScore)
    {
        if (lastScore < newScore)
        {
            GirlsAnim.ChangePose();
        }

        ScoreAnim.Play();
        lastScore = newScore;

        SetScoreText(lastScore);

        GaugeFront.fillAmount = (float)newScore / (float)ScoreLevel3;
    }
}
