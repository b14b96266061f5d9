/*
 * Builds a confirmation dialog from a Resources prefab and closes it with a reversed tween that
 * destroys it at the end. Show picks the visible buttons from the DialogMode and sets the static
 * DialogOpend flag. If a communicating panel is showing, Show also hides it and saves its alpha
 * mode. Each click handler plays a sound, clears the flag and runs its callback before the closing
 * tween starts.
 */
using UnityEngine;

public class HYConfirmDialog : MonoBehaviour {

	/// <summary>
	/// Static, so it is shared by every dialog: true from Show until either button is clicked.
	/// </summary>
	public static bool DialogOpend = false;
	const string PrefabDialog = "Prefabs/UI/Common/ConfirmDialog";
	
	public enum DialogMode
	{
		OK,
		OKCancel,
		None,
	}
	
	public GameObject OKButton;
	public GameObject YesNoButton;
	public UILabel TitleLabel;
	public UILabel ContentLabel;
	public UILabel RightContentLabel;
	public UILabel LeftContentLabel;
	public GameObject CloseButton;

	public System.Action Confirmed;
	public System.Action Canceled;
	
	public UITweener Tweener;

	protected bool Isloading = false;
	protected CommunicatingPanel.ALPHA_MODE LoadingAlphaMode = CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT;

	//シンプルダイアログ表示
	public static HYConfirmDialog Show(DialogMode mode, GameObject dialogParent = null)
	{
		if(dialogParent == null)
		{
			dialogParent = UICamera.mainCamera.gameObject;
		}
		
		GameObject target = null;
		if(target == null)
		{
			target = Instantiate(ResourceLoader.Get<GameObject>(PrefabDialog)) as GameObject;
			PrefabController.SetParent(target,dialogParent);
			HYConfirmDialog component = target.GetComponent<HYConfirmDialog>();
			switch(mode)
			{
			case DialogMode.OK:
				component.YesNoButton.SetActive(false);
				component.OKButton.SetActive(true);
				component.CloseButton.SetActive(false);
				break;
			case DialogMode.OKCancel:
				component.YesNoButton.SetActive(true);
				component.OKButton.SetActive(false);
				component.CloseButton.SetActive(false);
				break;
			// None shows only the close button, without OK or Yes/No.
			case DialogMode.None:
				component.YesNoButton.SetActive(false);
				component.OKButton.SetActive(false);
				component.CloseButton.SetActive(true);
				break;
			default:
				break;
			}
			if(component){
				// Saves the active panel's alpha mode before hiding it. ConfirmClicked uses that
				// mode to bring the panel back, but only when Isloading is set.
				if(component.Isloading || CommunicatingPanel.IsActive()){
					component.LoadingAlphaMode = CommunicatingPanel.CurrentAlphaMode;
					CommunicatingPanel.SetPanelActive(false);	
				}
			}
			DialogOpend = true;
			return component;
		}
		
		return null;
	}
	
	public string Title
	{
		set
		{
			TitleLabel.text = value;
		}
	}
	
	public string Content
	{
		set
		{
			ContentLabel.text = value;
		}
	}
	
	public string RightContent
	{
		set
		{
			RightContentLabel.text = value;
		}
	}
	
	public string LeftContent
	{
		set
		{
			LeftContentLabel.text = value;
		}
	}
	
	public void CancelClicked()
	{
		TELDAZASoundMaster.Cancel();
		DialogOpend = false;
		if(Canceled != null)
		{
			Canceled();
		}
		
		// Destroy処理追加
		EventDelegate.Add(Tweener.onFinished, delegate{DestroyObject(this.gameObject);},true);
		Tweener.PlayReverse();
	}
	
	public void ConfirmClicked()
	{
		TELDAZASoundMaster.OK();
		DialogOpend = false;
		if(Confirmed != null)
		{
			Confirmed();
		}
		
		// Destroy処理追加
		EventDelegate.Add(Tweener.onFinished, delegate{ 
			// The panel is restored inside the finish handler, so it comes back only after the
			// dialog has animated away.
			if(Isloading){
				CommunicatingPanel.SetPanelActive(true, LoadingAlphaMode);
			} 
			DestroyObject(this.gameObject);},true);
		
		Tweener.PlayReverse();
		
		
	}
		
}
