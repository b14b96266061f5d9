/*
 * Shows the level-up label. Play bounces it from y -350 up to 140 over 0.7 seconds at full alpha.
 * completeUpdate waits 0.5 seconds and fades the alpha to 0 linearly, and completeUpdateAlpha
 * moves the label back to the hidden y for the next play. iTween calls applyValue and applyAlpha
 * by name.
 */
using UnityEngine;

public class LevelUpAnim : MonoBehaviour {

    UILabel Label;
    float duration = 0.7f;
    float hideY = -350;
    float showY = 140;

    public void Play()
    {
        // Looked up on each Play; applyAlpha also fetches the label if it is still null.
        Label = this.GetComponent<UILabel>();
        iTween.ValueTo(this.gameObject, iTween.Hash("from", hideY, "to", showY,
            "easetype", iTween.EaseType.easeOutBounce, "time", duration, "looptype",
            iTween.LoopType.none, "delay", 0, "onupdate", "applyValue",
            "oncomplete", "completeUpdate")); 

        // Set after the tween starts so a label left faded by an earlier play reappears.
        Label.alpha = 1;
    }

    public void applyValue(float y)
    {
        Vector3 v = this.transform.localPosition;
        v.y = y;
        this.transform.localPosition = v;
    }

    public void completeUpdate()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", 0,
            "easetype", iTween.EaseType.linear, "time", duration, "looptype",
            iTween.LoopType.none, "delay", 0.5f, "onupdate", "applyAlpha",
            "oncomplete", "completeUpdateAlpha"));
    }

    public void applyAlpha(float a)
    {
        if (Label == null)
        {
            Label = this.GetComponent<UILabel>();
        }
        Label.alpha = a;
    }

    public void completeUpdateAlpha()
    {
        Vector3 v = this.transform.localPosition;
        v.y = hideY;
        this.transform.localPosition = v;
    }
}
