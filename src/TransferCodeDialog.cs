/*
 * Requests a transfer code from the server and shows it in an input field. The get button hides
 * the explanation text, shows the input and starts GetTransferCodeRoutine. That routine writes the
 * code into the UIInput only when the result is true and the entry holds a non-null code. Cancel
 * destroys the dialog after its reversed tween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class TransferCodeDialog : MonoBehaviour {

	public UITweener Tweener;
	public UILabel ContentLabel;
	public UILabel TitleLabel;
	public GameObject TransferInput;


	/// <summary>
	/// Holds the last code received; it stays empty until a successful response arrives.
	/// </summary>
	private string code = string.Empty;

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

	// Use this for initialization
	void Start () {
		Title = Localization.Get("TransferCode_Title");
		Content = Localization.Get("TransferCode_Content");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void CancelClicked(){
		EventDelegate.Add(Tweener.onFinished, delegate{DestroyObject(this.gameObject);});
		Tweener.PlayReverse();
	}
	void GetTransferCodeButtonClicked()
	{
		ContentLabel.gameObject.SetActive(false);
		TransferInput.SetActive(true);
		CommunicatingPanel.SetPanelActive(true);
		StartCoroutine(GetTransferCodeRoutine());
		CommunicatingPanel.SetPanelActive(false);
	}
	IEnumerator GetTransferCodeRoutine()
	{
		yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(
			() => SolriZoerver.GetTransferCode(), 
			(json) => {
				var responseDic = Prime31.JsonExtensions.dictionaryFromJson(json);
				// A false result leaves both the code and the input field unchanged.
				if((bool)responseDic["result"])
				{
					// 成功時処理
					// code Get
					var entryDic = responseDic["entry"] as Dictionary<string, object>;
					if(entryDic.ContainsKey("code") && entryDic["code"] != null)
					{
						code = entryDic["code"].ToString();
						TransferInput.GetComponent<UIInput>().value = code;
					}
				}
		}));
	}

}
