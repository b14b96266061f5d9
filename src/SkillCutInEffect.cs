/*
 * Plays a skill cut-in for a character. PlaySkillEffect spawns the prefab, picks the character
 * texture by element and sets the skill name from CharacterSkillManager. It also registers the
 * name tween's finish to destroy the whole cut-in. GetSkillCutInObject returns the live cut-in,
 * which compares equal to null once it has been destroyed.
 */
using UnityEngine;

public class SkillCutInEffect : SimpleSingleton<SkillCutInEffect> {
    public GameObject skillCutInPrefab;     // 挿入物
    public GameObject skillCutInParent;     // 挿入物の親要素
    public GameObject AlphaBG;              // 背景
    public AnimationCurve InAnimationCurve; // カットイン登場のイージング
    public AnimationCurve OutAnimationCurve;// 退場のイージング
    
    private UnityEngine.GameObject SkillCutInObject;
    private TweenPosition CharacterTweener;
    private TweenPosition TextTweener;
    private TweenAlpha BGTweener;


    /// <summary>
    /// スキルが発動した場合の演出
    /// </summary>
    /// <param name="Element"></param>
    public void PlaySkillEffect(Board.ItemElements Element)
    {
        // While a cut-in object exists, the call is skipped, so a skill fired during the animation
        // gets no cut-in of its own.
        if(SkillCutInObject == null){ 
        SkillCutInObject = Instantiate(skillCutInPrefab) as GameObject;
        PrefabController.SetParent(SkillCutInObject, skillCutInParent);

        // Both child names must exist in the prefab; otherwise FindChild returns null and the
        // GetComponent call that follows fails.
        CharacterTweener = SkillCutInObject.transform.FindChild("Character").GetComponent<TweenPosition>();
        TextTweener = SkillCutInObject.transform.FindChild("SkillName").GetComponent<TweenPosition>();

        EventDelegate.Add(TextTweener.onFinished, () => { InAnimationFinished(); });

        // テクスチャ
        UITexture TextureResource = CharacterTweener.gameObject.GetComponentInChildren<UITexture>();
        // An element outside these five cases leaves the prefab's own texture in place.
        switch (Element)
        {
            case Board.ItemElements.Hana: TextureResource.mainTexture = AssetLoader.LoadAsset<Texture>("Textures_Game/" + "cutin_hana", true); break;
            case Board.ItemElements.Machi: TextureResource.mainTexture = AssetLoader.LoadAsset<Texture>("Textures_Game/" + "cutin_machi", true); break;
            case Board.ItemElements.Naru: TextureResource.mainTexture = AssetLoader.LoadAsset<Texture>("Textures_Game/" + "cutin_naru", true); break;
            case Board.ItemElements.Tami: TextureResource.mainTexture = AssetLoader.LoadAsset<Texture>("Textures_Game/" + "cutin_tami", true); break;
            case Board.ItemElements.Yaya: TextureResource.mainTexture = AssetLoader.LoadAsset<Texture>("Textures_Game/" + "cutin_yaya", true); break;
        }

        // スキル名
        SkillCutInObject.GetComponentInChildren<UILabel>().text = CharacterSkillManager.GetInstance.ElementToSkillName(Element);
        }
        }

    /// <summary>
    /// カットインが出終わった時に呼ばれる
    /// </summary>
    public void InAnimationFinished()
    {
        // Unity destroys the object at the end of the frame. After that the field compares equal
        // to null, and PlaySkillEffect can spawn a new cut-in.
        GameObject.DestroyObject(SkillCutInObject);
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

    public GameObject GetSkillCutInObject(){
        return SkillCutInObject;
    }
}
