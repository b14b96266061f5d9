/*
 * Blinks the fever logo. The sprite on this object is the "off" layer and onSprite is the "on"
 * layer, and Awake hides both. Play(true) fades the off layer in and sets loopCount to 6. Each
 * cycle fades the on layer in over 0.5 seconds and, through completeHalf, back out. completeUpdate
 * decrements the count and repeats with Play(false), which leaves the off layer alone. When the
 * count reaches 0 it fades the off layer out.
 */
using UnityEngine;

public class FeverLogoAnim : MonoBehaviour {

    public UISprite onSprite;
    UISprite offSprite;

    float duration = 0.5f;
    int loopCount;
    const int loopTimes = 6;

    void Awake()
    {
        // まず消しておく
        offSprite = this.GetComponent<UISprite>();
        offSprite.alpha = 0.0f;
        onSprite.alpha = 0.0f;
    }

    public void Play(bool first = true)
    {
        if (first)
        {
            loopCount = loopTimes;
            // OFF分のアニメーションのみ行う
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f,
                "easetype", iTween.EaseType.easeOutSine, "time", duration, "looptype",
                iTween.LoopType.none, "delay", 0, "onupdate", "applyValueOff"));
        }

        // ON分のアニメーション
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f,
            "easetype", iTween.EaseType.easeOutSine, "time", duration, "looptype",
            iTween.LoopType.none, "delay", 0, "onupdate", "applyValueOn",
            "oncomplete", "completeHalf"));
    }

    public void applyValueOn(float a)
    {
        onSprite.alpha = a;
    }

    public void applyValueOff(float a)
    {
        offSprite.alpha = a;
    }

    public void completeHalf()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f,
        "easetype", iTween.EaseType.easeInSine, "time", duration, "looptype",
        iTween.LoopType.none, "delay", 0, "onupdate", "applyValueOn",
        "oncomplete", "completeUpdate"));
    }

    public void completeUpdate()
    {
        // Pre-decrement: 6 becomes 5 after the first cycle, and the sixth cycle brings it to 0,
        // giving six blinks in all.
        if (--loopCount > 0)
        {
            Play(false);
        }
        else
        {
            // OFFを隠して終了
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f,
                "easetype", iTween.EaseType.easeInSine, "time", duration, "looptype",
                iTween.LoopType.none, "delay", 0, "onupdate", "applyValueOff"));
        }
    }
}
