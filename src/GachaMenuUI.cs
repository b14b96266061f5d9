/*
 * Shows one gacha's details in the menu prefab. Setting BaseGachaData fills the title, banner and
 * description from localization and resources. It also labels the single and repeated draws with
 * their counts followed by a localized suffix.
 */
using UnityEngine;

public class GachaMenuUI : MonoBehaviour
{
	private BaseGachaData baseGacha;

	public UILabel TitleLabel;

	public UITexture bannerTexture;

	public UILabel ContentLabel;

	public UILabel onceLabel;

	public UILabel continueLabel;

	public BaseGachaData BaseGachaData
	{
		get
		{
			return baseGacha;
		}
		set
		{
			baseGacha = value;
			TitleLabel.text = Localization.Get(baseGacha.gachaTitle);
			bannerTexture.mainTexture = ResourceLoader.Get<Texture>("Textures/" + baseGacha.bannerPath2);
			ContentLabel.text = Localization.Get(baseGacha.content);
			onceLabel.text = baseGacha.GachaCount + Localization.Get("Gacha_Content1");
			continueLabel.text = baseGacha.continuedGachaCount + Localization.Get("Gacha_Content1");
		}
	}

	public void GachaButtonClicked()
	{
	}
}
