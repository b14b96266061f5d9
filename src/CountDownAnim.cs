/*
 * Shows the final-seconds countdown: a digit that pulses on each change and a border that fades in
 * and then pulses. Awake clears the display, turns Update off and subscribes LaunchAnim to the
 * time manager's hurry-up event. LaunchAnim unsubscribes itself, so the event starts the animation
 * only once until StopAnim hides everything, fades the border out and subscribes again. isPlaying
 * guards both calls against repeats.
 */
using UnityEngine;

public class CountDownAnim : MonoBehaviour
{
    public GameObject CountDownObject;
    public UIWidget Borders;
    public UILabel countDownDigit;
    bool isPlaying;

    void Awake()
    {
        countDownDigit.text = string.Empty;
        Borders.GetComponent<TweenAlpha>().value = 0;

        TimeManager.GetInstance.OnEnterHurryUpTime += LaunchAnim;       // 終了時間が近づいたら呼び出される関数を登録
        enabled = false;
    }

    void StartTween(TweenAlpha tweener)
    {
        tweener.ResetToBeginning();
        tweener.PlayForward();
    }

    /// <summary>
    /// Clears onFinished first so this handler does not run again at the end of each ping-pong. It
    /// then replays the border between full and half alpha.
    /// </summary>
    public void OnBorderFullyAppeared()
    {
        var tweener = Borders.GetComponent<TweenAlpha>();
        tweener.onFinished.Clear();         // 本タイミングでに呼び出されるメソッドの登録を解除
        tweener.from = 1;
        tweener.to = 0.5f;
        tweener.style = UITweener.Style.PingPong;

        tweener.ResetToBeginning();
        tweener.PlayForward();
    }

    void ResetTween(TweenAlpha tweener)
    {
        // Fades from whatever alpha the tween holds now down to 0, played once. Callbacks are
        // cleared so the fade-out does not trigger OnBorderFullyAppeared.
        tweener.from = tweener.value;
        tweener.to = 0;
        tweener.style = UITweener.Style.Once;
        tweener.onFinished.Clear();
        tweener.ResetToBeginning();
        tweener.PlayForward();
    }

    public void LaunchAnim()
    {
        TimeManager.GetInstance.OnEnterHurryUpTime -= LaunchAnim;      // 本タイミングでのみ呼び出されるメソッドの登録を解除
        if (isPlaying)
        {
            return;
        }

        isPlaying = true;
        CountDownObject.SetActive(true);
        StartTween(Borders.GetComponent<TweenAlpha>());
        // Update is called by hand so the digit is shown at once instead of on the next frame,
        // before enabled turns per-frame updates back on.
        Update();
        enabled = true;
    }

    public void StopAnim()
    {
        if (isPlaying == false)
        {
            return;
        }

        isPlaying = false;
        countDownDigit.text = string.Empty;
        Borders.GetComponent<TweenAlpha>().value = 0;
        CountDownObject.SetActive(false);

        ResetTween(Borders.GetComponent<TweenAlpha>());
        TimeManager.GetInstance.OnEnterHurryUpTime += LaunchAnim;
        Update();
        enabled = false;
    }

    void RefreshText(string newText)
    {
        this.countDownDigit.text = newText;
        this.countDownDigit.GetComponent<TweenScale>().ResetToBeginning();
        this.countDownDigit.GetComponent<TweenScale>().PlayForward();
    }

    void Update()
    {
        string currentTimeRemaining = TimeManager.GetInstance.GetRemainingTimeAsInt.ToString();
        // Refreshes only when the whole-second value changes, so the scale tween restarts once per
        // second rather than every frame.
        if (countDownDigit.text != currentTimeRemaining)
        {
            RefreshText(currentTimeRemaining);
        }
    }
}
