/*
 * Drives a menu panel whose buttons open further dialogs through MyPageController, switch the BGM
 * and SE volumes between 0 and 1, and close the panel. Update repaints the two-state BGM and SE
 * indicators every frame from the current SoundMaster volumes, so they follow changes made
 * anywhere. Closing plays the panel tween in reverse and destroys the object when the tween
 * finishes. A static constructor fills a list of cells, each pairing a localization key with a
 * handler method name.
 */
using UnityEngine;
using System.Collections.Generic;

public class OtherMenu2Controller : MonoBehaviour {

    public GameObject ContactPrefab;
    public GameObject SerialInputPrefab;

	/// <summary>
	/// Filled once per type by the static constructor; each entry is a localization key plus the
	/// name of the method for that cell.
	/// </summary>
	private static List<CellBase> cellsHelpList;

	public UITweener Tweener;

	static OtherMenu2Controller() {
		
		List<CellBase> cellsList = new List<CellBase>();
		cellsList.Add(new CellBase() {
			localizeKey = "Menu_Cell_6_05",
			functionName = "PrivacyPolicyButtonClick"
		});
		
		cellsList.Add(new CellBase() {
			localizeKey = "Menu_Cell_6_06",
			functionName = "RiyoukiyakuButtonClick"
		});
		
		cellsList.Add(new CellBase() {
			localizeKey = "Menu_Cell_6_07",
			functionName = "SikinkessaihouButtonClick"
		});
		
		cellsList.Add(new CellBase() {
			localizeKey = "Menu_Cell_6_08",
			functionName = "TokuteishoutorihikihouButtonClick"
		});

		cellsList.Add(new CellBase() {
			localizeKey = "Menu_Cell_6_02",
			functionName = "InvitationButtonClick"
		});		
		
		cellsList.Add(new CellBase() {
			localizeKey = "Menu_Cell_6_03",
			functionName = "SetBGMandSEButtonClick"
		});
		cellsList.Add(new CellBase() {
			localizeKey = "Menu_Cell_6_10",
			functionName = "ModelsStrangeCodeButtonClick"
		});		
		cellsList.Add(new CellBase() {
			localizeKey = "Menu_Cell_6_11",
			functionName = "BackToTitleButtonClick"
		});			
		cellsHelpList = cellsList;
		
	}

    private void Awake()
    {
		
    }

    private void CloseButtonClick()
    {
		// The handler is attached before the reverse tween starts, so the object is destroyed only
		// after the closing animation ends.
		EventDelegate.Add(Tweener.onFinished, delegate() {
			Object.DestroyObject(gameObject);
		});
		Tweener.PlayReverse();
		
		TELDAZASoundMaster.Cancel();
    }

    
	
	private void InformationButtonClick()
    {
		TELDAZASoundMaster.OK();
		// With no common menu open the information menu is created fresh; otherwise the open
		// dialog is swapped for the information prefab.
		if(MyPageController.GetInstance.CommonMenuObj == null){
			MyPageController.GetInstance.CreateMenu(MyPageController.ButtonState.Information);
		}
		else
		{
			MyPageController.GetInstance.ChangeDialog(MyPageController.ButtonState.Information, 
				MyPageController.GetInstance.InformationPrefab);
		}
		
	}
    public GameObject[] BGMObj;
    public GameObject[] SEObj;

	/// <summary>
	/// Element 0 is shown only when the volume is exactly 1 and element 1 in every other case; each
	/// array needs at least two entries.
	/// </summary>
	void Update () {
		if(SoundMaster.BGMVolume == 1){
			BGMObj[0].SetActive(true);
			BGMObj[1].SetActive(false);
		}else{
			BGMObj[0].SetActive(false);
			BGMObj[1].SetActive(true);
		}
		if(SoundMaster.SEVolume == 1){
			SEObj[0].SetActive(true);
			SEObj[1].SetActive(false);
		}else{
			SEObj[0].SetActive(false);
			SEObj[1].SetActive(true);
		}
	}
	
	public GameObject OtherMenuDetailPrefab;
	public GameObject OtherMenuDetailCellPrefab;
	private void HelpButtonClick()
    {
    	TELDAZASoundMaster.OK();
		MyPageController.GetInstance.ChangeDialog(MyPageController.ButtonState.OtherDetail, 
			OtherMenuDetailPrefab);
	}



    private void ContactButtonClick()
    {
        TELDAZASoundMaster.OK();
        MyPageController.GetInstance.ChangeDialog(MyPageController.ButtonState.Contact,
            ContactPrefab);
    }

    private void SerialCodeInputButtonClick()
    {
        TELDAZASoundMaster.OK();
        MyPageController.GetInstance.ChangeDialog(MyPageController.ButtonState.SerialInput,
            SerialInputPrefab);
    }

    /// <summary>
    /// Sets BGM volume to 0, so Update then shows BGMObj[1].
    /// </summary>
    private void OnBGMButton(){
		SoundMaster.BGMVolume = 0;
	}


	private void OffBGMButton(){
		// Sets BGM volume to 1, so Update then shows BGMObj[0].
		SoundMaster.BGMVolume = 1;
	}

    private void OnSEButton()
    {
        // Sets SE volume to 0, so Update then shows SEObj[1].
        SoundMaster.SEVolume = 0;
    }


    private void OffSEButton()
    {
        // Sets SE volume to 1, so Update then shows SEObj[0].
        SoundMaster.SEVolume = 1;
    }
}
