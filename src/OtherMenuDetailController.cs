/*
 * Builds the option detail menu from a static list of nine cells, each a localization key plus a
 * handler name, laid out at Start as a two-column grid inside the child scroll view. Each handler
 * either opens another dialog through MyPageController, asks for confirmation and then opens an
 * external page, changes the nickname through an input dialog and a server call, or goes back to
 * the title scene. Closing plays the tween in reverse and destroys the menu when it ends.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class OtherMenuDetailController : BaseMenu {

    public GameObject HowToPlayPrefab;
    public GameObject NarukoInformationyPrefab;

	/// <summary>
	/// Scrolling is disabled at or below this count; the nine cells built here exceed it, so the
	/// scroll view stays enabled.
	/// </summary>
	private const int OPTION_DETAIL_CELL_MAX = 8;
    

    /// <summary>
    /// Filled once by the static constructor; list order is the grid order, left to right and then
    /// top to bottom.
    /// </summary>
    private static List<CellBase> cellsHelpList;
	private static System.Action wi;

    public UITweener Tweener;

	static OtherMenuDetailController() {

		List<CellBase> cellsList = new List<CellBase>();
		
		cellsList.Add(new CellBase() {
			localizeKey = "Menu_Cell_6_12",
			functionName = "HowToPlayButtonClick"
		});
	
		cellsList.Add(new CellBase() {
			localizeKey = "Menu_Cell_6_14",
			functionName = "NameChangeButtonClick"
		});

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




        cellsList.Add(new CellBase()
        {
			localizeKey = "Menu_Cell_6_10",
            functionName = "ModelsStrangeCodeButtonClick"
        });

        cellsList.Add(new CellBase()
        {
			localizeKey = "Menu_Cell_6_13",
            functionName = "NarukoInformationClick"
        });

        cellsList.Add(new CellBase()
        {
			localizeKey = "Menu_Cell_6_11",
            functionName = "BackToTitleButtonClick"
        });			

		cellsHelpList = cellsList;

	}


    private void Start()
    {
        // The first UIScrollView found on this object or its children becomes the parent of every
        // cell.
        GameObject parentObject = gameObject.GetComponentInChildren<UIScrollView>().gameObject;
        GameObject cellPrefab = MyPageController.GetInstance.OptionCellPrefab;
        for (int i = 0; i < cellsHelpList.Count; i++)
        {
            GameObject instanceObject = Instantiate(cellPrefab) as GameObject;
            PrefabController.SetParent(instanceObject, parentObject);

            if (i % 2 == 0)
            {
                // Even indexes go to the left column (x -155) and odd ones to the right (x 155);
                // the row is i/2 and y is 350 - 150 * row. Example: i 0 gives (-155, 350), i 1
                // gives (155, 350), i 8 gives (-155, -250).
                instanceObject.transform.localPosition = new Vector3(-155, 350 - 150 * i / 2);
            }
            else
            {
                instanceObject.transform.localPosition = new Vector3(155, 350 - 150 * (i - 1) / 2);
            }

            instanceObject.GetComponent<CellButton>().BaseCellData = cellsHelpList[i];
            // The cell's data carries its own handler name, while the button message itself always
            // targets CellDetailButtonClicked.
            instanceObject.GetComponent<CellButton>().buttonMessage.functionName = "CellDetailButtonClicked";
            instanceObject.GetComponent<CellButton>().SetDragScrollView(parentObject.GetComponent<UIScrollView>());
        }
        // セルが8個以下ならスクロールできなくする
        if (cellsHelpList.Count <= OPTION_DETAIL_CELL_MAX)
        {
            parentObject.GetComponent<UIScrollView>().enabled = false;
        }
    }


    public GameObject NameChangeDialog;

    public GameObject EULAPrefab;

    private void HowToPlayButtonClick()
    {
        TELDAZASoundMaster.OK();
        MyPageController.GetInstance.ChangeDialog(MyPageController.ButtonState.HowToPlay,
            HowToPlayPrefab);
    }

    private void NameChangeButtonClick()
    {
        TELDAZASoundMaster.OK();
        NameChangeDialog.SetActive(true);
        // The OK callback below handles the entered text; the last argument passes NicknameLength
        // (10).
        NameChangeDialog.GetComponent<InputDialog>().InputDialogOpen("Nickname_Title", "Label_InputNickname", "Label_inputNickname2",
            ()=>{
                TELDAZASoundMaster.OK();
                var NicknameInputDialog = NameChangeDialog.GetComponent<InputDialog>();
                var Nickname = NicknameInputDialog.TextInput.value;
                // An empty nickname shows an error dialog and leaves the input dialog open.
                if (String.IsNullOrEmpty(Nickname))
                {
                    var d2 = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OK, null);
                    d2.Content = Localization.Get("Error_InputNickname");
                }
                else
                {
                    HYConfirmDialog nameChangeConfirmDialog = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel, null);
                    nameChangeConfirmDialog.Content = Localization.Get("Msg_ConfirmNickname");
                    nameChangeConfirmDialog.Confirmed = () =>
                    {
                        // The rename runs as a coroutine on this menu, and the input dialog is
                        // then dismissed through CancelClicked.
                        StartCoroutine(IEChangeName(Nickname));
                        NicknameInputDialog.CancelClicked();
                    };
                    nameChangeConfirmDialog.Canceled = () =>
                    {
                    
                    };
                }
            },null,NicknameLength);
    }

    protected const int NicknameLength = 10;

    private IEnumerator IEChangeName(string Nickname)
    {

        // The communicating panel stays up for the duration of the server call.
        CommunicatingPanel.SetPanelActive(true);

        // Runs on the TELDAZAUser singleton so the call is not tied to this menu's lifetime.
        yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(()=>
        {
            return SolriZoerverKJ.SetNickname(Nickname);
        }, (json)=>{}, true));

        CommunicatingPanel.SetPanelActive(false);

        // After the call routine finishes, the local name is taken from the entered text, not from
        // the response, whose handler is empty.
        TELDAZAUser.User.Name = Nickname;
        if (OnlineConstants.DevelopServer)
        {
			// Example: on the development server "abc" becomes "abc[dev]", and the suffixed name
			// is also copied into LannoVelConstants.Nickname.
			TELDAZAUser.User.Name += "[dev]";
        }
        LannoVelConstants.Nickname = TELDAZAUser.User.Name;

    }
   
    private void PrivacyPolicyButtonClick()
    {
        TELDAZASoundMaster.OK();
		// Each link handler follows the same pattern: a confirmation dialog, with the page opened
		// only from Confirmed.
		HYConfirmDialog d = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel, null);
		d.Title = Localization.Get("Common_Dialog_Title");
		d.Content = Localization.Get("Confirm_Link");
        d.Confirmed = PrivacyPolicy;
    }

    private void PrivacyPolicy()
    {
		Application.OpenURL("http://www.game-site.example/?privacypolicy/top/");
	}

    private void SikinkessaihouButtonClick()
    {
        TELDAZASoundMaster.OK();
		HYConfirmDialog d = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel, null);
		d.Title = Localization.Get("Common_Dialog_Title");
		d.Content = Localization.Get("Confirm_Link");
        d.Confirmed = Sikinkessaihou;
    }

    private void Sikinkessaihou()
    {
		Application.OpenURL("http://www.game-site.example/?settlement/top/");
	}

    private void TokuteishoutorihikihouButtonClick()
    {
        TELDAZASoundMaster.OK();
		HYConfirmDialog d = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel, null);
		d.Title = Localization.Get("Common_Dialog_Title");
		d.Content = Localization.Get("Confirm_Link");
        d.Confirmed = Tokuteishoutorihikihou;
    }

    private void Tokuteishoutorihikihou()
    {
		Application.OpenURL("http://www.game-site.example/?sct/top/");
	}

    private void RiyoukiyakuButtonClick()
    {
        TELDAZASoundMaster.OK();
		HYConfirmDialog d = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel, null);
		d.Title = Localization.Get("Common_Dialog_Title");
		d.Content = Localization.Get("Confirm_Link");
        d.Confirmed = Riyoukiyaku;
    }
    
    private void Riyoukiyaku()
    {
		Application.OpenURL("http://www.game-site.example/?usepolicy/top/");
	}

	public GameObject TransferCodeDialogPrefab;

    private void ModelsStrangeCodeButtonClick()
    {
        // Unlike the other handlers, this plays no sound and does not go through ChangeDialog; the
        // new dialog is parented to this menu.
        GameObject obj = Instantiate(TransferCodeDialogPrefab) as GameObject;
		PrefabController.SetParent( obj , gameObject );
    }

    private void PlayUseButtonClick()
    {
    }

    private void NarukoInformationClick()
    {
        TELDAZASoundMaster.OK();
        MyPageController.GetInstance.ChangeDialog(MyPageController.ButtonState.NarukoInformation,
            NarukoInformationyPrefab);
    }

    private void BackToTitleButtonClick()
    {
        TELDAZASoundMaster.OK();
		// This dialog is parented to the UI camera object, where the link dialogs pass null.
		HYConfirmDialog d = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel, UICamera.mainCamera.gameObject);
		d.Title = Localization.Get("Common_OK");
		d.Content = Localization.Get("Common_BackToTitle");
		d.RightContent = Localization.Get("Common_Yes");
		d.LeftContent = Localization.Get("Common_No");
        d.Confirmed = BackToTitleYes;
    }

	private void CloseButtonClick() {
		
		TELDAZASoundMaster.Cancel();
		// The destroy handler runs when the reverse tween finishes, so the closing animation plays
		// out first.
		EventDelegate.Add(Tweener.onFinished, delegate() {
			UnityEngine.Object.DestroyObject(gameObject);
		});
		Tweener.PlayReverse();
	}

    private void BackToTitleYes()
    {
		TELDAZASoundMaster.OK();
		// The title scene loads only from the Yes answer; No just closes the dialog.
		ScreenTransition.LoadLevel("Title");
    }
}
