/*
 * Fills a card detail panel from a BaseCard. Every label, sprite name and texture is chosen when
 * Card is set, and nothing refreshes until Card is set again. Closing plays the tween backward and
 * destroys the object when it finishes. The view mode buttons switch between showing PanelsTop and
 * showing only the end button.
 */
using UnityEngine;

public class CardDetailDialog : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel LvLabel;
    public UILabel SkillNameText;
    public UILabel SkillDescriptionLabel;
    public GameObject PanelsTop;
    public GameObject ViewModeEndButton;
    public GameObject CloseButton;

    public UITweener Tweener;

    public UITexture imageTex;
    public UITexture imageBgTex;
    public UISprite HeadFrame;

    public UISprite HeadRareFrame; //象徴印(種類表示)

    public UISprite DetailPanelFrame;

    public UILabel BlightLabel;
    public UISprite FireWorkImage;

    public UISlider ExpSlider;
    public UILabel ExpPar; //経験値パーセントテキスト
    public UILabel SkillGaugeLength;

    private BaseCard _cardData;

    public BaseCard Card
    {
        get
        {
            return _cardData;
        }
        set
        {
            // Setting null stores it but leaves every label and image showing the previous card.
            _cardData = value;

            if (_cardData != null)
            {
                NameLabel.text = _cardData.name_jp;
                SkillDescriptionLabel.text = _cardData.desc_jp;
                LvLabel.text = _cardData.lv.ToString();
                // When skillId is 0 or less, the skill name label keeps whatever text it had
                // before.
                if (_cardData.skillId > 0)
                {
                    SkillNameText.text = _cardData.name_key;
                }

                BlightLabel.text = string.Format(Localization.Get("CDD_Hanayakasa"),_cardData.GetHanayakasaRate().ToString("0.00"));

                // Sprite names add 1 to the card type and pad it to two digits; for example, type
                // value 2 gives "b_0301".
                DetailPanelFrame.spriteName = "b_" + ((int)_cardData.getCardType()+1).ToString("00") + "01";
                // Rarity plus 1 is clamped to 1..5, so rare 0 gives "a_01" and rare 7 gives
                // "a_05".
                HeadFrame.spriteName = "a_" + Mathf.Clamp(_cardData.rare + 1,1,5).ToString("00");
                HeadRareFrame.spriteName = "cs_" + ((int)_cardData.getCardType() + 1).ToString("00") + Mathf.Clamp(_cardData.rare + 1,1,5).ToString("00");
                // Each card type maps to the Board.ItemElements value one above its own numeric
                // value.
                FireWorkImage.spriteName = Hanabi.GetBombSpriteNameFromType((Board.ItemElements)((int)_cardData.getCardType() + 1), (Hanabi.ItemHanabi)_cardData.fireworkType);
                // A card type with no case leaves imageTex showing its previous texture.
                switch (_cardData.getCardType())
                {
                    case CardType.Naru:
                        imageTex.mainTexture = AssetLoader.LoadAsset<UnityEngine.Texture>("Texture_Naru/" + _cardData.image, true);
                        break;
                    case CardType.Yaya:
                        imageTex.mainTexture = AssetLoader.LoadAsset<UnityEngine.Texture>("Texture_Yaya/" + _cardData.image, true);
                        break;
                    case CardType.Hana:
                        imageTex.mainTexture = AssetLoader.LoadAsset<UnityEngine.Texture>("Texture_Hana/" + _cardData.image, true);
                        break;
                    case CardType.Tami:
                        imageTex.mainTexture = AssetLoader.LoadAsset<UnityEngine.Texture>("Texture_Tami/" + _cardData.image, true);
                        break;
                    case CardType.Machi:
                        imageTex.mainTexture = AssetLoader.LoadAsset<UnityEngine.Texture>("Texture_Mati/" + _cardData.image, true);
                        break;
                }
                imageBgTex.mainTexture = AssetLoader.LoadAsset<Texture>("Textures_Game/d_" + ((int)_cardData.getCardType()+1).ToString("00") + "01",true);
                SkillGaugeLength.text = _cardData.card_piece.ToString();
                float ExpPercent = _cardData.ExpPercent;
                ExpSlider.value = ExpPercent;
                // The percentage is truncated, so 0.999 shows 99%.
                ExpPar.text = ((int)(ExpPercent * 100)).ToString() + "%";
            }
        }
    }

    void Awake()
    {
        ViewModeEndButton.SetActive(false);
    }

    public void OnCloseClick()
    {
        TELDAZASoundMaster.Cancel();
        // The handler is added as one-shot (last argument true), so later tweens do not fire it
        // again.
        EventDelegate.Add(Tweener.onFinished, () => Destroy(this.gameObject), true);
        Tweener.PlayReverse();
    }

    public void OnViewModeEndButtonClick()
    {
        TELDAZASoundMaster.Cancel();

        PanelsTop.SetActive(true);

        ViewModeEndButton.SetActive(false);
    }

    public void OnViewModeStartButtonClick()
    {
        TELDAZASoundMaster.OK();

        PanelsTop.SetActive(false);

        ViewModeEndButton.SetActive(true);
    }
}
