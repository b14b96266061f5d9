/*
 * Shows one deck slot's card. Assigning BaseDeckCharaStatus chooses the character atlas and sprite
 * by card type, shows the computed brightness, the firework sprite and the card's name key, or
 * blanks these for an empty slot. DeckController creates one of these per slot and reassigns the
 * property each time the shown deck changes.
 */
using UnityEngine;


public class DeckCharacterStatus : MonoBehaviour
{

	private BaseDeckCharaStatus baseDeckCharaStatus;
	public BaseDeckCharaStatus BaseDeckCharaStatus
	{
		get { return baseDeckCharaStatus; }
		set
		{
			baseDeckCharaStatus = value;
			// An empty slot clears the sprites and value labels, so a status object reused for an
			// empty slot shows no card.
			if (value.card != null)
			{
				// Only the five listed types change the atlas. Any other type keeps the atlas and
				// sprite name from the previous assignment.
				switch (value.card.getCardType())
				{
					case CardType.Hana:
						charaSprite.atlas = AssetLoader.LoadAsset<GameObject>("Atlas/hana_01", true).GetComponent<UIAtlas>();
						charaSprite.spriteName = "hana_01_01";
						break;

					case CardType.Machi:
						charaSprite.atlas = AssetLoader.LoadAsset<GameObject>("Atlas/mati_01", true).GetComponent<UIAtlas>();
						charaSprite.spriteName = "mati_01_01";
						break;

					case CardType.Naru:
						charaSprite.atlas = AssetLoader.LoadAsset<GameObject>("Atlas/naru_01", true).GetComponent<UIAtlas>();
						charaSprite.spriteName = "naru_01_01";
						break;

					case CardType.Tami:
						charaSprite.atlas = AssetLoader.LoadAsset<GameObject>("Atlas/tami_01", true).GetComponent<UIAtlas>();
						charaSprite.spriteName = "tami_01_01";
						break;

					case CardType.Yaya:
						charaSprite.atlas = AssetLoader.LoadAsset<GameObject>("Atlas/yaya_01", true).GetComponent<UIAtlas>();
						charaSprite.spriteName = "yaya_01_01";
						break;
				}
				charaSprite.color = Color.white;
				charaSprite.MakePixelPerfect();
				// Uses the same per-card formula as BaseDeck.bright, truncated to int, so the five
				// labels add up to the deck total that DeckCore shows.
				int bright = TELDAZAUser.getBaseChara(value.card.getCardType()).CharaParam + value.card.GetHanayakasaBonus();
				HanayakasaValueLabel.text = ((int)(bright * value.card.GetHanayakasaRate())).ToString();
				// The element value is the card type plus one. fireworkType is cast straight to
				// the firework enum.
				HanabiSprite.spriteName = Hanabi.GetBombSpriteNameFromType((Board.ItemElements)((int)value.card.getCardType() + 1), (Hanabi.ItemHanabi)value.card.fireworkType);
				SkillValueLabel.text = value.card.name_key;
			}
			else
			{
				charaSprite.spriteName = string.Empty;
				HanayakasaValueLabel.text = string.Empty;
				HanabiSprite.spriteName = string.Empty;
				SkillValueLabel.text = string.Empty;
			}
		}
    }

	public UILabel HanayakasaTextLabel;
	public UILabel HanayakasaValueLabel;
	public UILabel SkillTextLabel;
	public UILabel SkillValueLabel;
	public UILabel HanabiTextLabel;

	public UISprite HanabiSprite;
	public UISprite charaSprite;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
