/*
 * Shows one bonus in a slot: its sprite, a check mark when the day is claimed, and a scale tween
 * that is enabled only for today's entry.
 */
using UnityEngine;

public class BonusSlot : MonoBehaviour
{
	public UISprite SelectedFrame;
	public UISprite ContentImage;
	public UISprite CheckImage;
	
	private BaseBonus bonus;
	public BaseBonus Bonus
	{
		set
		{
			bonus = value;
			if(bonus == null)
				return;
			
			ContentImage.spriteName = bonus.SpriteName;
			if(CheckImage != null)
			{
				if(bonus.IsToday)
				{
					var ts = CheckImage.GetComponent<TweenScale>();
					ts.enabled = true;
				}
				CheckImage.gameObject.SetActive(bonus.Checked);
			}
		}
	}
}
