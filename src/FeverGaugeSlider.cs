/*
 * Fills the fever gauge sprite towards a target fraction. A target lower than the current fill is
 * applied at once, and a higher one is tweened upward. If a call arrives while a tween runs, its
 * arguments are stored. Only the latest stored request is kept, and completeUpdate replays it once
 * the running tween ends.
 */
using UnityEngine;

public class FeverGaugeSlider : MonoBehaviour {

    public UISprite pointFG;

    // Animation
    private bool nowAnimation = false;
    private bool nextNewAnimation = false;
    private float nextTo;
    private float nextDuration;
    private float nextDelay;

    public bool isAnimation()
    {
        return nowAnimation;
    }

    public void Play(float to, float duration, float delay = 0f)
    {
        if (nowAnimation == false)
        {
            // A drop is not animated; only increases tween.
            if (to < pointFG.fillAmount)
            {
                applyValue(to);
            }
            else
            {
                nowAnimation = true;
                iTween.ValueTo(this.gameObject, iTween.Hash("from", pointFG.fillAmount, "to", to,
                    "easetype", iTween.EaseType.easeOutSine, "time", duration, "looptype",
                    iTween.LoopType.none, "delay", delay, "onupdate", "applyValue",
                    "oncomplete", "completeUpdate")); 
            }
        }
        else
        {
            // 次回アニメーション指定
            nextNewAnimation = true;
            // Each call during an animation overwrites the earlier pending one, so intermediate
            // targets are skipped.
            nextTo = to;
            nextDuration = duration;
            nextDelay = delay;
        }
    }

    public void applyValue(float v)
    {
        pointFG.fillAmount = v;
    }

    public void completeUpdate()
    {
        // The flag is cleared before replaying, so Play starts the stored request instead of
        // queueing it again.
        nowAnimation = false;
        if (nextNewAnimation == true)
        {
            nextNewAnimation = false;
            Play(nextTo, nextDuration, nextDelay);
        }
    }
}
