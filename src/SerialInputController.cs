/*
 * Shows a serial-code entry dialog, sends the typed code to a reward endpoint, and reports the
 * outcome in a confirm dialog. The static dialogObj keeps a single dialog open:
 * CreateSerialInputDialog returns null while it is set, and both closing paths clear it once the
 * closing tween ends. Confirming a reward reloads the user data and shows the mail batch before
 * the dialog slides out.
 */
using System.Collections;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class SerialInputController : SimpleSingleton<SerialInputController>
{
    private static GameObject dialogObj = null;
    private static string prefab = "Prefabs/UI/Common/SerialInput";

    public TweenPosition Tweener;
    public UILabel LabelTitle;
    public UILabel LabelContent;
    public UILabel LabelInput;

    public static SerialInputController CreateSerialInputDialog()
    {
        // dialogObj holds the loaded prefab, not the instance, and is only null again after an
        // instance closes.
        if (dialogObj == null)
        {
            dialogObj = ResourceLoader.Get<GameObject>(prefab);
            GameObject obj = Instantiate(dialogObj) as GameObject;
            PrefabController.SetParent(obj, UICamera.mainCamera.gameObject);
            SerialInputController dialog = obj.GetComponent<SerialInputController>();
            dialog.LabelTitle.text = Localization.Get("SERIALINPUT_TITLE");
            dialog.LabelContent.text = Localization.Get("SERIALINPUT_CONTENT");
            return dialog;
        }
        return null;
    }

    private void CloseButtonClicked()
    {
        TELDAZASoundMaster.Cancel();
        // The trailing true makes the callback fire once; the object is destroyed and the slot
        // freed only after the reverse tween ends.
        EventDelegate.Add(Tweener.onFinished, () =>
        {
            DestroyObject(gameObject);
            dialogObj = null;
        }, true);
        Tweener.PlayReverse();
    }

    private void OKButtonClicked()
    {
        TELDAZASoundMaster.OK();
        StartCoroutine(SerialRoutine());
    }

    private IEnumerator SerialRoutine()
    {
        yield return StartCoroutine(SerialCodeRoutine());
    }

    private IEnumerator SerialCodeRoutine()
    {
        string serialCode = LabelInput.text;
        WWW www = SolriZoerverFP.GetReward(serialCode, "012345678");
        yield return www;
        if (www.error == null)
        {
            string json = SolriZoerver.DecryptRJ256(www.text);
            Dictionary<string, object> dict = JsonExtensions.dictionaryFromJson(json);
            // The response must contain a boolean result key; a false result reads the optional
            // code field.
            if (!((bool)dict["result"]))
            {
                string ErrorCode = string.Empty;
                if (dict.ContainsKey("code") && dict["code"] != null)
                {
                    ErrorCode = dict["code"].ToString();
                }
                // Only codes 1001 to 1007 open an error dialog; any other code, or a missing one,
                // shows nothing.
                if (ErrorCode == "1001" || ErrorCode == "1004" || ErrorCode == "1005" || ErrorCode == "1006")
                {
                    CreateErrorDialog(ErrorCode);
                }
                else if (ErrorCode == "1002" || ErrorCode == "1003" || ErrorCode == "1007")
                {
                    CreateErrorDialog(ErrorCode);
                }
            }
            else
            {
                HYConfirmDialog dialog = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OK, UICamera.mainCamera.gameObject);
                dialog.Title = Localization.Get("SERIALINPUT_REWARD_TITLE");
                dialog.Content = Localization.Get("SERIALINPUT_REWARD_MESSAGE");
                dialog.Confirmed = SuccessConfirmed;
            }
        }
    }

    private void CreateErrorDialog(string errorCode)
    {
        HYConfirmDialog dialog = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OK, UICamera.mainCamera.gameObject);
        dialog.Title = Localization.Get("SERIALINPUT_ERROR_TITLE");
        // Codes 1001, 1004, 1005 and 1006 share one message, and 1002, 1003 and 1007 share
        // another; any other code gets the success text and success handling.
        if (errorCode == "1001" || errorCode == "1004" || errorCode == "1005" || errorCode == "1006")
        {
            dialog.Content = Localization.Get("ErrorCode_Dialog1");
            dialog.Confirmed = ErrorConfirmed;
        }
        else if (errorCode == "1002" || errorCode == "1003" || errorCode == "1007")
        {
            dialog.Content = Localization.Get("ErrorCode_Dialog2");
            dialog.Confirmed = ErrorConfirmed;
        }
        else
        {
            dialog.Content = Localization.Get("ErrorCode_Success");
            dialog.Confirmed = SuccessConfirmed;
        }
    }

    private void SuccessConfirmed()
    {
        if(GoogleAnalytics.instance)
            GoogleAnalytics.instance.LogScreen("/SerialCode/Success");

        StartCoroutine(Success());
    }

    private IEnumerator Success()
    {
        // The reload finishes before the mail batch is shown and before the closing tween starts.
        yield return StartCoroutine(TELDAZAUser.LoadRoutine());
        MyPageController.GetInstance.ShowMailBatch();
        EventDelegate.Add(Tweener.onFinished, () =>
        {
            DestroyObject(gameObject);
            dialogObj = null;
        }, true);
        Tweener.PlayReverse();
    }

    private void ErrorConfirmed()
    {

    }
}
