/*
 * Shows a bonus banner in two phases. PlayBonusEffect spawns the prefab under its parent and
 * writes the localized score text, and the banner label's position tween then plays in. The
 * tween's finish handler reuses the same tween to slide the banner out and then destroy it.
 */
using UnityEngine;

public class BonusCutInEffect : SimpleSingleton<BonusCutInEffect>
{
    public GameObject bonusCutInPrefab;     // 挿入物
    public GameObject bonusCutInParent;     // 挿入物の親要素
    public GameObject AlphaBG;              // 背景
    public AnimationCurve InAnimationCurve; // カットイン登場のイージング
    public AnimationCurve OutAnimationCurve;// 退場のイージング
    
    private UnityEngine.GameObject BonusCutInObject;
    private TweenPosition TextTweener;
    private TweenAlpha BGTweener;


    /// <summary>
    /// ボーナスを獲得した場合の演出
    /// </summary>
    /// <param name="score"></param>
    public void PlayBonusEffect(int score)
    {
        // While a banner still exists, further calls do nothing, so a bonus earned during the
        // animation gets no banner of its own.
        if(BonusCutInObject == null){ 
        BonusCutInObject = Instantiate(bonusCutInPrefab) as GameObject;
        PrefabController.SetParent(BonusCutInObject, bonusCutInParent);

        TextTweener = BonusCutInObject.transform.FindChild("BonusLabel").GetComponent<TweenPosition>();

        EventDelegate.Add(TextTweener.onFinished, () => { InAnimationFinished(); });

        // ボーナス表示
        BonusCutInObject.GetComponentInChildren<UILabel>().text = 
            Localization.Get("BONUS_EFFECT_HEADER") + " " + score + Localization.Get("BONUS_EFFECT_FOOTER");
        }
        }



    /// <summary>
    /// カットインが出終わった時に呼ばれる
    /// </summary>
    public void InAnimationFinished()
    {
        if (BonusCutInObject != null && TextTweener != null)
        {
            // The same tween is retargeted to run from wherever the in-tween stopped to x = -700,
            // using the out curve, after a 1 s delay and over 0.3 s.
            SetTweener(TextTweener);

            // Destroying the banner makes the field compare equal to null under Unity's equality,
            // and that lets the next PlayBonusEffect build a new banner.
            EventDelegate.Add(TextTweener.onFinished, () => { GameObject.DestroyObject(BonusCutInObject); });
            

            TextTweener.ResetToBeginning();
            TextTweener.PlayForward();
            
        }
    }

    /// <summary>
    /// トゥイーン設定
    /// </summary>
    /// <param name="tween"></param>
    private void SetTweener(TweenPosition tween)
    {
        tween.animationCurve = OutAnimationCurve;
        tween.from = tween.gameObject.transform.localPosition;
        tween.to = new Vector3(-700, 0);
        tween.delay = 1f;
        tween.duration = 0.3f;
    }
}
