/*
 * Runs a modal dialog that is loaded from a resource prefab and filled through write-only string
 * properties that forward to labels. Show instantiates the dialog under the UI camera, chooses the
 * visible button group by DialogMode, and sets the static DialogOpend flag. Clicking confirm or
 * cancel clears the flag and runs the matching callback. It then plays the tween in reverse and
 * destroys the dialog once the tween finishes.
 */
using UnityEngine;
using System;

public class FuseDialog : MonoBehaviour
{
	private const string PrefabDialog = "Prefabs/UI/Common/FuseDialog";

	public enum DialogMode
	{
		OK,
		OKCancel,
		None
	}

	public UILabel levelLabel;
	public UILabel ExpLabel;
	public UILabel CardNameLabel;
	public UILabel BrightLabel;
	public UILabel PieceLabel;
	public UILabel SubMoneyLabel;

	public GameObject LevelUpObject;
	public GameObject ExpUpObject;
	public GameObject FuseMaxObject;

	public GameObject OKButton;
	public GameObject YesNoButton;

	public UILabel TitleLabel;
	public UILabel ContentLabel;
	public UILabel RightContentLabel;
	public UILabel LeftContentLabel;

	public GameObject CloseButton;



	public String Level
	{
		set
		{
			levelLabel.text = value;
		}
	}

	public String EXP
	{
		set
		{
			ExpLabel.text = value;
		}
	}

	public String CardName
	{
		set
		{
			CardNameLabel.text = value;
		}
	}

	public String Bright
	{
		set
		{
			BrightLabel.text = value;
		}
	}

	public String Piece
	{
		set
		{
			PieceLabel.text = value;
		}
	}

	public String SubMoney
	{
		set
		{
			SubMoneyLabel.text = value;
		}
	}

	public String Title
	{ 
		set
		{
			TitleLabel.text = value;
		}
	}

	public String Content
	{
		set
		{
			ContentLabel.text = value;
		}
	}

    public String RightContent
    {
        set
        {
            RightContentLabel.text = value;
        }
    }

    public String LeftContent
    {
        set
        {
            LeftContentLabel.text = value;
        }
    }

	/// <summary>
	/// Both callbacks are optional and run before the closing tween starts, while the dialog is
	/// still on screen.
	/// </summary>
	public System.Action Confirmed;
	public System.Action Canceled;

	public UITweener Tweener;

	public void CancelClicked()
	{
		DialogOpend = false;
		if (Canceled != null)
		{
			Canceled();
		}
		
		// The true argument registers the handler as one-shot, so it fires only on the next finish
		// of the tween.
		EventDelegate.Add(Tweener.onFinished, delegate(){
			UnityEngine.Object.DestroyObject(gameObject);
		}, true);
		Tweener.PlayReverse();
	}

	public void ConfirmClicked()
	{
		DialogOpend = false;
		if (Confirmed != null)
		{
			Confirmed();
		}
		
		EventDelegate.Add(Tweener.onFinished, delegate(){
			// Shows the communicating panel again, with the alpha mode saved in Show, if Show hid
			// it.
			if(Isloading)
				CommunicatingPanel.SetPanelActive(true, LoadingAlphaMode , null );
			UnityEngine.Object.DestroyObject(gameObject);
		}, true);
		Tweener.PlayReverse();
	}

	/// <summary>
	/// Static, so one flag is shared by every FuseDialog instance.
	/// </summary>
	public static bool DialogOpend = false;

	public static FuseDialog Show(FuseDialog.DialogMode mode)
	{
		GameObject prefab = null;
		if (prefab == null)
		{
			prefab = ResourceLoader.Get<GameObject>(PrefabDialog);
			var obj = Instantiate(prefab) as GameObject;
			PrefabController.SetParent(obj, UICamera.mainCamera.gameObject);
			FuseDialog d = obj.GetComponent<FuseDialog>();

			// OK shows the single OK button, OKCancel shows the yes/no pair, and None shows only
			// the close button.
			switch (mode)
			{
			case DialogMode.OK:
				d.YesNoButton.SetActive(false);
				d.OKButton.SetActive(true);
				d.CloseButton.SetActive(false);
				break;
				
			case DialogMode.OKCancel:
				d.YesNoButton.SetActive(true);
				d.OKButton.SetActive(false);
				d.CloseButton.SetActive(false);
				break;
			
			case DialogMode.None:
				d.YesNoButton.SetActive(false);
				d.OKButton.SetActive(false);
				d.CloseButton.SetActive(true);
				break;
			default:
				break;
			}
		
			// Saves the panel's current alpha mode and hides the communicating panel;
			// ConfirmClicked shows it again with that mode.
			if (d && d.Isloading)
            {
                d.LoadingAlphaMode = CommunicatingPanel.CurrentAlphaMode;
				CommunicatingPanel.SetPanelActive(false, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT , null );
            }

			DialogOpend = true;
			return d;
		}

		return null;
	}
	
	protected bool Isloading;
	protected CommunicatingPanel.ALPHA_MODE LoadingAlphaMode = CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT;
}   
