/*
 * Pops the score label: Play scales it from 1 to 1.1 over 0.1 seconds, and completeChange bounces
 * it back to 1. iTween calls applyValue by name, which sets a uniform scale on scoreLabel only. A
 * new Play starts from 1, whatever scale the label has at that moment.
 */
using UnityEngine;

public class ScoreAnim : MonoBehaviour 
{
    // references
    public Transform scoreLabel;
    public Transform scoreTitle;

    // Tween
    private float targetScale = 1.1f;
    private float duration = 0.1f;

    public void Play()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", targetScale,
            "easetype", iTween.EaseType.easeOutSine, "time", duration, "looptype",
            iTween.LoopType.none, "delay", 0, "onupdate", "applyValue",
            "oncomplete", "completeChange"));
    }

    public void applyValue(float s)
    {
        Vector3 scale = new Vector3(s, s, s);
        scoreLabel.localScale = scale;
    }

    public void completeChange()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", targetScale, "to", 1.0f,
            "easetype", iTween.EaseType.easeOutBounce, "time", duration, "looptype",
            iTween.LoopType.none, "delay", 0, "onupdate", "applyValue"));
    }
}
