/*
 * Pops the combo label and title and fades them as the combo timer runs down. Play tweens the
 * scale from 1 up to targetScale over duration. iTween calls applyValue by name, which sets the
 * same uniform scale on the label, the title and this object. completeChange then bounces the
 * scale back to 1. SetComboTimer sets the alpha of the label text, its outline and any title
 * sprite from the fraction of combo time left.
 */
using UnityEngine;
using System.Collections;

public class ComboAnim : MonoBehaviour 
{
    public GameObject comboLabel;
    public GameObject comboTitle;

    public float targetScale = 1.1f; //大きくなって戻る
    public float duration = 0.1f;

    private IEnumerator doPlay()
    {
        yield return new WaitForSeconds(0.2f);
    }

    public void Play()
    {
        StartCoroutine(doPlay());

        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", targetScale,
            "easetype", iTween.EaseType.easeOutSine, "time", duration, "looptype",
            iTween.LoopType.none, "delay", 0, "onupdate", "applyValue",
            "oncomplete", "completeChange"));
    }

    public void applyValue(float s)
    {
        Vector3 scale = new Vector3(s, s, s);
        comboLabel.transform.localScale = scale;
        comboTitle.transform.localScale = scale;
        this.transform.localScale = scale;
    }

    void Awake()
    {
        // A ratio of 0 gives zero alpha, so the combo display starts invisible.
        SetComboTimer(0);
    }

    public void completeChange()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", targetScale, "to", 1.0f,
            "easetype", iTween.EaseType.easeOutBounce, "time", duration, "looptype",
            iTween.LoopType.none, "delay", 0, "onupdate", "applyValue"));
    }

    public void SetComboTimer(float timeRatioLeft)
    {
        // Full opacity while half or more of the time is left, then a linear fade. For example,
        // 0.25 left gives an alpha of 0.5.
        float fadeAmount = 1.0f;
        if (timeRatioLeft < 0.5f)
        {
            fadeAmount = timeRatioLeft * 2f;
        }

        UILabel label = comboLabel.GetComponent<UILabel>();
        if (label != null)
        {
            label.alpha = fadeAmount;

            // The outline colour has its own alpha, so it is faded separately; otherwise the
            // outline would stay visible around the faded text.
            Color oc = label.effectColor;
            oc.a = fadeAmount;
            label.effectColor = oc;
        }

        UILabel title = comboTitle.GetComponent<UILabel>();
        if (title != null)
        {
            title.alpha = fadeAmount;

            Color oc = title.effectColor;
            oc.a = fadeAmount;
            title.effectColor = oc;
        }

        // Whether the title is a label or a sprite, each component found is faded.
        UISprite titleSp = comboTitle.GetComponent<UISprite>();
        if (titleSp != null)
        {
            titleSp.alpha = fadeAmount;
        }
    }
};
