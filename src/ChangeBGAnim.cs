/*
 * Cycles through BGTextures with a horizontal slide. currBG shows the current stage while nextBG
 * is parked one width to the right. ChangeToNext slides nextBG in with a bounce over one second,
 * and iTween calls applyValue by name on each step. completeChange then moves both stage indexes
 * forward, wrapping at the end of the array, and parks nextBG again for the next call.
 */
using UnityEngine;

public class ChangeBGAnim : MonoBehaviour
{
    public UITexture currBG;
    public UITexture nextBG;
    public Texture[] BGTextures;
    int currentStage;
    int nextStage;

    float duration = 1.0f;

    void Awake()
    {
        // init
        currentStage = 0;
        // With three textures stage 2 wraps to 0. With a single texture the next stage is 0 again.
        nextStage = getNextStage(currentStage);

        var pos = this.transform.localPosition;
        pos.x += currBG.width;
        this.nextBG.transform.localPosition = pos;
    }

    int getNextStage(int cur)
    {
        int next = cur+1;
        if (next >= this.BGTextures.Length)
        {
            next = 0;
        }
        return next;
    }

    public void ChangeToNext()
    {
        // iTweenアニメーション
        // 位置の初期化
        var pos = this.nextBG.transform.localPosition;
        // Adds a width to nextBG's present position rather than to this object's, so the slide
        // starts from wherever the last reset left it.
        pos.x += currBG.width;
        this.nextBG.transform.localPosition = pos;

        // テクスチャ指定
        currBG.mainTexture = BGTextures[currentStage];
        nextBG.mainTexture = BGTextures[nextStage];

        // 横スクロール開始
        iTween.ValueTo(this.gameObject, iTween.Hash("from", pos.x, "to", 0d,
            "easetype", iTween.EaseType.easeOutBounce, "time", duration, "looptype",
            iTween.LoopType.none, "delay", 0, "onupdate", "applyValue",
            "oncomplete", "completeChange"));
    }

    public void applyValue(float x)
    {
        var pos = this.nextBG.transform.localPosition;
        pos.x = x;
        this.nextBG.transform.localPosition = pos;
    }

    public void completeChange()
    {
        // 切り替え処理
        this.currentStage = this.nextStage;
        this.nextStage = this.getNextStage(currentStage);

        this.currBG.mainTexture = this.BGTextures[currentStage];

        // Placing nextBG one width right of this object restores the layout Awake set up, so the
        // next ChangeToNext starts from the same place.
        var pos = this.transform.localPosition;
        pos.x += currBG.width;
        this.nextBG.transform.localPosition = pos;
    }
}
