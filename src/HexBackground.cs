/*
 * Tracks the ice layered on one board cell and the fever frame drawn over it. Setting IceShield
 * updates the hit-point sprite, and on a break it calls PlayInformation.AddIceBreak and plays a
 * sound; CrashBackHex is the one-point hit that Hex.Destroy delivers.
 */
using UnityEngine;


public class HexBackground : MonoBehaviour
{
	public GameObject FeverFrame;

	public UISprite IceSprite;

	private int _IceShieldCounter;

	public int IceShield
	{
		get { return _IceShieldCounter; }
		set
		{
			// Break effects fire only when a positive shield drops to zero or below; hitting a
			// cell that has no ice stays silent.
			if (_IceShieldCounter > 0 && value <= 0)
			{
				PlayInformation.AddIceBreak();
				if (!SimpleSingleton <FeverController>.GetInstance.IsInFever)
				{
					if (value == 0)
					{
						SoundMaster.PlaySound("SE/SE05");
					}
					else
					{
						SoundMaster.PlaySound("SE/SE04");
					}
				}
			}
			_IceShieldCounter = value;
			if (IceSprite != null)
			{
				if (value <= 0)
				{
					// Negative values are clamped to zero here, but only when IceSprite is
					// assigned.
					_IceShieldCounter = 0;
					IceSprite.gameObject.SetActive(false);
				}
				else
				{
					IceSprite.gameObject.SetActive(true);
					if (value == 1)
					{
						IceSprite.spriteName = "icehp1";
					}
					else if (value == 2)
					{
						IceSprite.spriteName = "icehp2";
					}
					else
					{
						IceSprite.spriteName = "icehp3";
					}
				}
			}
		}
	}

	public void CrashBackHex()
	{
		IceShield = _IceShieldCounter - 1;
	}

	public void LaunchFeverEffect()
	{
		if (FeverFrame != null)
		{

			TweenAlpha TA = FeverFrame.GetComponent <TweenAlpha>();
			TA.from = 0;
			TA.to = 1;
			TA.duration = 0.25f;
			TA.style = TweenAlpha.Style.PingPong;
			TA.ResetToBeginning();
			FeverFrame.SetActive(true);
			TA.PlayForward();
		}
	}

	public void StopFeverEffect()
	{
		if (FeverFrame != null)
		{
			TweenAlpha TA = FeverFrame.GetComponent <TweenAlpha>();
			TA.from = TA.value;
			TA.to = 0;
			TA.duration = 0.5f;
			TA.style = TweenAlpha.Style.Once;
			TA.ResetToBeginning();
			FeverFrame.SetActive(true);
			TA.PlayForward();
			// The 0.5 delay passed to AutoDisable matches the duration of the fade-out tween.
			FeverFrame.GetComponent <AutoDisable>().SetTimedDisable(0.5f);
		}
	}
}
