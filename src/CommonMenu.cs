/*
 * Creates the common menu from a Resources prefab under the UI camera and closes it with a
 * reversed tween. Show hides the scroll bar unless the button state is Other. Cancel runs the
 * Canceled callback first, then plays Tweener backwards and destroys the menu once that tween
 * finishes.
 */
using UnityEngine;

public class CommonMenu : MonoBehaviour {

	const string PrefabDialog = "Prefabs/UI/Common/CommonUI";

	public System.Action Canceled;

	public TweenPosition Tweener;
	public UILabel TitleLabel;

	public GameObject FadeBG;

	public bool isAction{get;private set;}

	public GameObject ScrollBar;

	//シンプルダイアログ表示
	public static CommonMenu Show(MyPageController.ButtonState buttonState)
	{
		GameObject dialogParent = UICamera.mainCamera.gameObject;

		GameObject target = null;
		if(target == null)
		{
			target = Instantiate(ResourceLoader.Get<GameObject>(PrefabDialog)) as GameObject;
			PrefabController.SetParent(target,dialogParent);
			CommonMenu component = target.GetComponent<CommonMenu>();
			if(buttonState != MyPageController.ButtonState.Other)
			{
				component.ScrollBar.SetActive(false);
			}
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
	
	public void Cancel()
	{
		if(Canceled != null)
		{
			Canceled();
		}

		EventDelegate.Add(Tweener.onFinished, delegate{DestroyObject(this.gameObject);},true);
		Tweener.PlayReverse();
	}
}
