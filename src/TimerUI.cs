/*
 * Each frame, shows the remaining whole seconds in the label, assigning the text only when it
 * changes, and sets the gauge fill from the time ratio. On the hurry-up event the label turns to a
 * red-pink colour with a white outline.
 */
using UnityEngine;

public class TimerUI : MonoBehaviour {

    // Reference
    public UILabel timeLeftLabel;
    public UISprite timeLeftFront;

    // Use this for initialization
    void Awake()
    {
        TimeManager.GetInstance.OnEnterHurryUpTime += OnHurryUpTime;
        timeLeftFront.fillAmount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        float timeLeft = TimeManager.GetInstance.GetRemainingTimeAsInt;
        // "N0" rounds to a whole number with group separators.
        string labelText = timeLeft.ToString("N0");

        if (timeLeftLabel.text != labelText)
        {
            timeLeftLabel.text = labelText;
        }

        // ゲージも更新
        timeLeftFront.fillAmount = TimeManager.GetInstance.GetTimeRatio;
    }

    void OnHurryUpTime()
    {
        timeLeftLabel.effectColor = Color.white;
        timeLeftLabel.color = new Color( 255/255f, 68/255f, 127/255f, 255/255f );
    }
    
}
