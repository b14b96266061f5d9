/*
 * Shows the player's bought and free naruko balances. Start sets the fixed texts and starts a
 * coroutine that shows the communicating panel and reloads the user through
 * TELDAZAUser.LoadRoutine. It then fills the two balance labels from money_buy and money_free and
 * hides the panel. Closing plays the cancel sound and switches MyPageController back to the
 * other-menu detail dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class NarukoInformationy : MonoBehaviour {
	
	public GameObject OtherMenuDetailPrefab;

	public UILabel titleLabel;
	public UILabel headMess;
	public UILabel buyNaruko;
	public UILabel freeNaruko;
	public UILabel futMess;


	void CloseButtonClick(){
		TELDAZASoundMaster.Cancel();		
		SimpleSingleton<MyPageController>.GetInstance.ChangeDialog(MyPageController.ButtonState.OtherDetail, OtherMenuDetailPrefab);
		
	}
	
	// Use this for initialization
	IEnumerator InitUpdateCoroutine()
	{
		CommunicatingPanel.SetPanelActive(true);
		
		//　ユーザ情報を最新化
		yield return StartCoroutine(TELDAZAUser.LoadRoutine());
		
		// The labels are filled only after the reload, so they show the refreshed values. Each
		// localized format string gets its amount as argument {0}.
		buyNaruko.text =  string.Format(Localization.Get("BarukoInformation_BuyNaruko"),TELDAZAUser.User.money_buy.ToString());
		freeNaruko.text = string.Format(Localization.Get("BarukoInformation_FreeNaruko"),TELDAZAUser.User.money_free.ToString());
		
		CommunicatingPanel.SetPanelActive(false);
	}
	
	
	// Use this for initialization
	void Start () {
		titleLabel.text = Localization.Get("BarukoInformation_TITLE");
		headMess.text = Localization.Get("BarukoInformation_HeadMess");
		futMess.text = Localization.Get("BarukoInformation_FutMess");
		StartCoroutine(InitUpdateCoroutine());
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
