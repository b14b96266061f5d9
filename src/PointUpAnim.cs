/*
 * Animates the stage-progress gauge and the remaining-points text. Play stores the remaining
 * counts and tweens the fill towards the target. When the tween ends, completeUpdate writes the
 * remaining count. If the gauge is exactly full, it also changes the background, plays the
 * level-up animation and spawns a petal effect. It then calls Play again to empty the gauge after
 * 0.3 seconds and reset the count to the maximum.
 */
using UnityEngine;

public class PointUpAnim : MonoBehaviour {

    public UISprite pointFG;
    public UILabel remainingLabel;
    public Transform flowerPetal;
    public GameObject flowerPetalPrefab;
    public ChangeBGAnim ChangeBGScript;
    public LevelUpAnim LevelUpAnimScript;

    int remaining;
    int maxRemaining;

    float duration = 0.3f;

    public void Play(float to, int _remaining, int _maxRemaining, float delay = 0f)
    {
        this.remaining = _remaining;
        this.maxRemaining = _maxRemaining;

        iTween.ValueTo(this.gameObject, iTween.Hash("from", pointFG.fillAmount, "to", to,
            "easetype", iTween.EaseType.easeOutSine, "time", duration, "looptype",
            iTween.LoopType.none, "delay", delay, "onupdate", "applyValue",
            "oncomplete", "completeUpdate")); 
    }

    public void applyValue(float v)
    {
        pointFG.fillAmount = v;
    }

    public void completeUpdate()
    {
        remainingLabel.text = "NEXT STAGE\nあと" + remaining;

        // ポイント満タンの場合は次ステージに移動
        if (pointFG.fillAmount == 1)
        {
            ChangeBGScript.ChangeToNext();
            LevelUpAnimScript.Play();

            // 花弁生成
            GameObject go = Instantiate(flowerPetalPrefab) as GameObject;
            go.transform.parent = flowerPetal;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;

            // pointFG, remainingイキナリ描き換え
            // ちょっとだけ0.3secくらい待つ。
            Play(0.0f /* to */, maxRemaining /* remaining */, maxRemaining /* _maxRemaining */, 0.3f /* delay */);
        }
    }
}
