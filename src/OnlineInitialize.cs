/*
 * Runs the title-screen part of startup by filling in the UI hooks of a base initializer that
 * moves through a Status state machine. Each hook either opens a UI element (confirm dialog, EULA
 * prefab, selection panel, input dialog, communicating panel) or records a user choice. Results
 * flow back by assigning status, or by storing nextStatus and backStatus for a later button click.
 * Choices are also held in tapToStartClicked and selectedMenuItem, which IsTapStartClicked and
 * GetSelectionMenu return. EULA agreement persists in PlayerPrefs, and GameStart finishes by
 * loading the asset download scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// オンライン初期化
/// </summary>
public class OnlineInitialize : LannoVelInitialize
{
    /// <summary>
    /// PlayerPrefs key written as 1 by EulaAgreeClicked; IsAgreedEULA treats a missing key as 0,
    /// meaning not agreed.
    /// </summary>
    const string EULA_AGREED = "EULA_Agreed"; // EULA同意フラグ

    /// <summary>
    /// While non-null, every ConfirmationDialogOpen overload does nothing. Each button callback
    /// clears it before changing status, so the next state can open a new dialog.
    /// </summary>
    HYConfirmDialog dialog;
	public GameObject EULAPrefab;
    public GameObject dialogRoot;
    public InputDialog InputDialog;
	public TitlePanel TitlePanel;

    bool confirmationActived;
	// セレクションダイアログ表示
	bool selectionActived;
	// セレクションメニュー
	SelectionMenuItem selectedMenuItem; 
	// EULA
	GameObject eulaDialog;

	/// <summary>
	/// ステータスをセレクションダイアログへセットする
	/// </summary>
	public void setStateSelectionDialog(){
		// Clearing both fields lets the next SelectionDialogOpen show the panel again.
		// GetSelectionMenu then reports NoSelection until a button is clicked.
		selectionActived = false;
		selectedMenuItem = SelectionMenuItem.NoSelection;
		this.status = Status.SelectionDialog;
	}
	
	/// <summary>
	/// 決定音を再生する
	/// </summary>
	private void PlaySound()
	{
		TELDAZASoundMaster.OK();
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		dialog = null;

        EULAPrefab = null;
        dialogRoot = null;
        this.InputDialog = null;
		this.TitlePanel = null;

		if(eulaDialog != null)
		{
			Destroy(eulaDialog);
			eulaDialog = null;
		}
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Static, so its value is shared across instances; Awake resets it. The tap-start handler sets
	/// it, and cancelling the nickname dialog clears it.
	/// </summary>
	private static bool tapToStartClicked = false;

	protected override void Awake () {

		tapToStartClicked = false;
		// Japaneseのみ
        if (Application.systemLanguage == SystemLanguage.Japanese) {
			currentLanguage = Language.Japanese;
		} else {
			currentLanguage = Language.English;
		}
		// This unconditional assignment comes after the branch above, so the language ends up
		// Japanese whatever the system language is.
		currentLanguage = Language.Japanese;

        if(GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("/Title/AppLaunch");
        }

        base.Awake();

		// These handlers only record the choice. The state machine reads it later through
		// IsTapStartClicked and GetSelectionMenu.
		TitlePanel.TapStartButtonClicked = ()=>{
			tapToStartClicked = true;
		};
		TitlePanel.FirstTimeButtonClicked = ()=>{
			PlaySound();
			selectedMenuItem = SelectionMenuItem.GameStart;
		};
		TitlePanel.UserTranferButtonClicked = ()=>{
			PlaySound();
			selectedMenuItem = SelectionMenuItem.UserTransfer;
		};
	}
	
	protected override IEnumerator Start() {
		yield return StartCoroutine( base.Start () );
	}

    /// <summary>
    /// ダイアログを閉じる
    /// </summary>
    protected override void DialogClose()
    {
		// Each teardown is guarded, so calling this with nothing open does nothing.
		if (selectionActived) {
			TitlePanel.SelectPanel.gameObject.SetActive (false);
			selectionActived = false;
		} 

        if (CommunicatingPanel.IsActive()) {
            CommunicatingPanel.SetPanelActive(false);
        }
		
		if(eulaDialog != null)
		{
			eulaDialog.GetComponent<EULADialog>().Close();
			Destroy(eulaDialog);
			eulaDialog = null;
		}
    }

	/// <summary>
	/// 確認ダイアログを開く
	/// </summary>
	/// <param name="msg"></param>
	/// <param name="next"></param>
	/// <param name="back"></param>
	protected override void ConfirmationDialogOpen(string msg, Status next, Status back, string leftmsg, string rightmsg)
	{
		if(dialog == null)
		{
            // When next equals back, only OK is offered; "Error_Unknown" is also forced to OK.
            // EulaDisagreeClicked passes EULA for both, so it gets an OK-only dialog that returns
            // to Status.EULA.
            dialog = HYConfirmDialog.Show((next == back || msg == "Error_Unknown") ? HYConfirmDialog.DialogMode.OK : HYConfirmDialog.DialogMode.OKCancel);
			dialog.Content = Localization.Get(msg);
			// The field is nulled before status moves, so a dialog opened by the next state is not
			// blocked.
			dialog.Confirmed = ()=>{
				dialog = null;
				ConfirmationConfirmButtonClicked();
			};
			dialog.Canceled = ()=>{
				dialog = null;
				ConfirmationCloseButtonClicked();
			};
			// These are read by ConfirmationConfirmButtonClicked and
			// ConfirmationCloseButtonClicked. A call made while a dialog is open drops its
			// statuses along with its message.
			nextStatus = next;
			backStatus = back;

            // An empty string leaves that button label unset.
            if (rightmsg != string.Empty) {
                dialog.RightContent = Localization.Get(rightmsg);
            }
            if (leftmsg != string.Empty) {
                dialog.LeftContent = Localization.Get(leftmsg);
            }
        }
	}
	
	/// <summary>
	/// 確認ダイアログを開く
	/// </summary>
	/// <param name="msg"></param>
	/// <param name="next"></param>
	/// <param name="back"></param>
	protected override void ConfirmationDialogOpen(string msg, Status next, Status back)
	{
		if(dialog == null)
		{
            dialog = HYConfirmDialog.Show((next == back || msg == "Error_Unknown") ? HYConfirmDialog.DialogMode.OK : HYConfirmDialog.DialogMode.OKCancel);
            dialog.Content = Localization.Get(msg);
			dialog.Confirmed = ()=>{
				dialog = null;
				ConfirmationConfirmButtonClicked();
			};
			dialog.Canceled = ()=>{
				dialog = null;
				ConfirmationCloseButtonClicked();
			};
			nextStatus = next;
			backStatus = back;
		}
	}
	
	/// <summary>
	/// 2つのメッセージを表示した上での確認ダイアログを開く
	/// </summary>
	/// <param name="msg1"></param>
	/// <param name="msg2"></param>
	/// <param name="next"></param>
	/// <param name="back"></param>
	protected override void ConfirmationDialogOpen(string msg1, string msg2, Status next, Status back)
	{
		if(dialog == null)
		{
            // Unlike the other overloads, this one is always OK/Cancel even when next equals back.
            // The two localized messages are joined with a blank line.
            dialog = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel);
            dialog.Content = Localization.Get(msg1) + "\n\n" + Localization.Get(msg2);
			dialog.Confirmed = ()=>{
				dialog = null;
				ConfirmationConfirmButtonClicked();
			};
			dialog.Canceled = ()=>{
				dialog = null;
				ConfirmationCloseButtonClicked();
			};
			nextStatus = next;
			backStatus = back;
		}
	}
	
	/// <summary>
	/// 現在表示中の確認ダイアログが出ているかを取得する
	/// </summary>
	protected override bool IsConfirmationDialog()
	{
		return dialog != null;
	}
	
	/// <summary>
	/// TapToStart画面に遷移する
	/// </summary>
	protected override void WaitForTapStart()
	{
		TitlePanel.ShowTapToStart (true);
	}
	
	/// <summary>
	/// TapToStartがクリックされたか
	/// </summary>
	protected override bool IsTapStartClicked()
	{
		return tapToStartClicked;
	}

    protected override void EULADialogOpen()
    {
        if(eulaDialog == null)
        {
            // Created only once and parented under dialogRoot. The handler names handed to the
            // script match this class's EulaAgreeClicked and EulaDisagreeClicked.
            eulaDialog = Instantiate(EULAPrefab) as GameObject;
            PrefabController.SetParent(eulaDialog, dialogRoot);

            EULADialog eulaDialogScript = eulaDialog.GetComponent<EULADialog>();
            eulaDialogScript.target = this.gameObject;
            eulaDialogScript.agreeFunction = "EulaAgreeClicked";
            eulaDialogScript.disagreeFunction = "EulaDisagreeClicked";
            eulaDialogScript.EnableAgreeButtons();
        }
    }

    /// <summary>
    /// ProgressDialog開く
    /// </summary>
    protected override void ProgressDialogOpen(string msg)
    {
        // The message is ignored; this only shows the communicating panel, which DialogClose hides
        // again.
        CommunicatingPanel.SetPanelActive(true);
    }

	/// <summary>
	/// OKが押された時の処理
	/// </summary>
	protected override void ConfirmationConfirmButtonClicked()
	{
		PlaySound();
		status = nextStatus;
	}

	/// <summary>
	/// CANCELボタンが押された時の処理
	/// </summary>
	protected override void ConfirmationCloseButtonClicked()
	{
		PlaySound();
		status = backStatus;
	}

	/// <summary>
	/// OKが押された
	/// </summary>
	protected override void EulaAgreeClicked()
	{
		PlaySound();
		
		PlayerPrefs.SetInt(EULA_AGREED, 1);
		// PlayerPrefs.Save writes the flag to disk right away instead of waiting for a normal
		// quit.
		PlayerPrefs.Save();
		
		status = Status.AgreedEULA;
	}
	
	/// <summary>
	/// セレクションダイアログを開く
	/// </summary>
	protected override void SelectionDialogOpen()
	{
		// The guard stops a repeat call from resetting a choice already made. DialogClose runs
		// while selectionActived is false, so it closes only the communicating panel and the EULA
		// dialog.
		if(!selectionActived)
		{
			// gameobjectのアクティブ切り替え
			DialogClose ();
			TitlePanel.SelectPanel.SetActive (true);

			selectionActived = true;
			selectedMenuItem = SelectionMenuItem.NoSelection;
		}
	}
	
	/// <summary>
	/// ゲーム開始かユーザ引き継ぎかを選択する
	/// </summary>
	/// <returns></returns>
	protected override SelectionMenuItem GetSelectionMenu()
	{
		return selectedMenuItem;
	}
	
	/// <summary>
	/// EULAに同意しない
	/// </summary>
	protected override void EulaDisagreeClicked()
	{
		PlaySound();
		
		// Both buttons of this OK-only dialog lead back to Status.EULA, and status holds
		// DisagreedEULA until one is clicked.
		ConfirmationDialogOpen("Msg_Needs_EULA", Status.EULA, Status.EULA);
		status = Status.DisagreedEULA;
	}
	
	/// <summary>
	/// ニックネーム入力ダイアログ
	/// </summary>
	protected override void NicknameDialogOpen()
	{
		DialogClose ();

		InputDialog.gameObject.SetActive (true);
		InputDialog.InputDialogOpen (
			"Nickname_Title", "Label_InputNickname", "Label_inputNickname2",
			()=> NicknameConfirmClicked(),
			()=> tapToStartClicked = false,
			10);
	}
	
	/// <summary>
	/// ニックネーム決定クリック
	/// </summary>
	protected override void NicknameConfirmClicked()
	{
		PlaySound();

		string text = InputDialog.TextInput.value;
		// Emptiness is checked on the result of DeleteEmoji, not on the raw input text.
		specifiedNickname = DeleteEmoji(text);
		if (string.IsNullOrEmpty(specifiedNickname))
		{
			status = Status.ErrorEmptyNickname;
		}
		else
		{
			status = Status.ConfirmNickname;
		}
	}
	
	/// <summary>
	/// 利用者引継ぎコード入力ダイアログ
	/// </summary>
	protected override void TransferCodeDialogOpen()
	{
		DialogClose ();

		InputDialog.gameObject.SetActive (true);
		InputDialog.InputDialogOpen (
			"TransferCode_Title", "Label_InputTransferCode", "Label_InputTransferCode2",
			()=> TransferCodeConfirmClicked(),
			()=> status = Status.TransferCodeCanceled,
			16);
	}
	
	/// <summary>
	/// 利用者引継ぎコード決定クリック
	/// </summary>
	protected override void TransferCodeConfirmClicked()
	{
		PlaySound();
		
		specifiedTransferCode = InputDialog.TextInput.value;
		// Only an exactly empty string is rejected, so a code made only of spaces reaches
		// ConfirmTransferCode.
		if (specifiedTransferCode == string.Empty)
		{
			status = Status.ErrorEmptyTransferCode;
		}
		else
		{
			status = Status.ConfirmTransferCode;
		}
	}
	
	/// <summary>
	/// インフォメーション表示ダイアログ
	/// </summary>
	/// <param name="info"></param>
	protected override void InformationDialogOpen(string info, Status next)
	{
		// No dialog is shown and info is ignored; only nextStatus is stored for
		// InformationCloseClicked.
		nextStatus = next;
	}
	
	/// <summary>
	/// 閉じるボタンが押された時
	/// </summary>
	protected override void InformationCloseClicked()
	{
		PlaySound();
		DialogClose();
		status = nextStatus;
	}

	/// <summary>
	/// EULAに同意したか
	/// </summary>
	protected override bool IsAgreedEULA()
	{
		// Any nonzero stored value counts as agreed.
		if(PlayerPrefs.GetInt(EULA_AGREED, 0) == 0)
		{
			return false;
		}
		
		return true;
	}
	

	/// <summary>
	/// アセットバンドルロード
	/// </summary>
	/// <returns>The asset bundle download.</returns>
	protected override IEnumerator DoAssetBundleDownload()
	{
		// No download happens here; status jumps straight to GameStart.
		status = Status.GameStart;

		yield break;
	}
	
	/// <summary>
	/// ゲーム開始処理
	/// </summary>
	protected override void GameStart()
	{
		DialogClose();
		// Status is cleared to Null before the asset download scene is loaded.
		status = Status.Null;
		if (OnlineConstants.DevelopServer) {
			// On the development server, the shared nickname gets a suffix before the scene
			// changes.
			LannoVelConstants.Nickname += "[dev]";
		}
		Application.LoadLevel("AssetDownLoading");
	}
	
	/// <summary>
	/// インフォメーション表示は行わない
	/// </summary>
	/// <returns></returns>
	protected override bool SkipInformationDialog()
	{
		// Returning true tells the base flow to skip the information step.
		return true;
	}

	protected override bool IsNicknameTest()
	{
		// The nickname test path is turned off for this build.
		return false;
	}

	protected override string UseDefaultNickname()
	{
		// No default nickname is supplied, so the player is left to enter one.
		return null;
	}
}
