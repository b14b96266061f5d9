/*
 * Fades this object's UITexture in or out linearly over 0.7 seconds. iTween calls applyValue by
 * name with each alpha. The texture component is looked up on the first call and cached.
 */
using UnityEngine;

public class FeverBGAnim : MonoBehaviour {
    const float duration = 0.7f;

    private UITexture uiTexture;

    public void FadeIn()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.0, "to", 1.0,
            "easetype", iTween.EaseType.linear, "time", duration, "looptype",
            iTween.LoopType.none, "delay", 0, "onupdate", "applyValue"));
    }

    public void FadeOut()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0, "to", 0.0,
            "easetype", iTween.EaseType.linear, "time", duration, "looptype",
            iTween.LoopType.none, "delay", 0, "onupdate", "applyValue"));
    }

    public void applyValue(float alpha)
    {
        if (uiTexture == null)
        {
            uiTexture = this.GetComponent<UITexture>();
        }
        uiTexture.alpha = alpha;
    }
}
