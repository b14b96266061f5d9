/*
 * Plays a flower animation for a character on this object's sprite. StartEffect sets the sprite
 * prefix for the card type when it changes, makes the sprite visible and restarts the animation.
 * Update then hides the sprite with zero alpha once the animation has stopped.
 */
using UnityEngine;

public class StompEffect : MonoBehaviour
{
    bool initSetEffect = false;
    CardType myTypeOld = CardType.Hana;

    public void SetEffect( CardType inType )
    {
        var comp = GetComponent<UISprite>();
        var anime = GetComponent<UISpriteAnimation>();
        
        string baseName = "FlowerEffect_";

        switch (inType)
        {
            case CardType.Naru: baseName += "naru_1"; break;
            case CardType.Yaya: baseName += "yaya_1"; break;
            case CardType.Hana: baseName += "hana_1"; break;
            case CardType.Tami: baseName += "tami_1"; break;
            case CardType.Machi: baseName += "machi_1"; break;
        }


        // For CardType.Naru, the first frame is "FlowerEffect_naru_10000" and the animation prefix
        // is "FlowerEffect_naru_1"; a type not listed above leaves only "FlowerEffect_".
        comp.spriteName = baseName + "0000";
        anime.namePrefix = baseName;

        myTypeOld = inType;
    }



    public void StartEffect( CardType inType)
    {
        var anime = GetComponent<UISpriteAnimation>();


        // The flag forces setup on the first call even though myTypeOld starts as Hana. Later
        // calls with the same type skip the sprite-list rebuild.
        if (!initSetEffect || inType != myTypeOld)
        {
            initSetEffect = true;
            SetEffect(inType);
            anime.RebuildSpriteList();  // 一度スプライトリストを更新。
        }

        var comp = GetComponent<UISprite>();
        comp.alpha = 1.0f;          // 表示するために透明度を上げる。

        anime.ResetToBeginning();   // アニメーションをリセットしたので再生されます
    }

    // Use this for initialization
    void Start()
    {       
    }
    
    // Update is called once per frame
    void Update()
    {
        if (gameObject.activeSelf)
        {
            // 表示か非表示にしてるだけ。
            var anime = GetComponent<UISpriteAnimation>();

            if (!anime.isPlaying)     // UIスプライトアニメーションが動いてないか検査
            {
                var comp = GetComponent<UISprite>();
                comp.alpha = 0.0f;  // 透明度をゼロにして見えないように。
            }
        }
    }
}
