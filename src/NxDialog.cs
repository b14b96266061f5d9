/*
 * Shows one of three kinds of overlay, all built from the same alert prefab and parented under
 * this object: a dismissable alert, a message with its button hidden, and a progress dialog with a
 * spinning indicator. Opening any kind first closes the other two, so at most one is on screen.
 * The message and progress dialogs are reused and only relabeled if already open, while an alert
 * is always rebuilt. Update rotates the progress indicator each frame while that dialog exists.
 */
using UnityEngine;

public class NxDialog : MonoBehaviour
{
    /// <summary>
    /// Degrees added per frame, so the spin speed depends on frame rate: at 60 fps this is 360
    /// degrees per second.
    /// </summary>
    const int INDICATOR_STEP = 6;
    const float dimAlpha = 0.8f;
    int delta = 0;

    GameObject alert = null;
    GameObject msgDlg = null;
    GameObject progressDlg = null;

	void Start ()
    {
	}
	
	void Update ()
    {
        if (progressDlg == null) return;

        // Looked up by name every frame, so the prefab must keep a child called "Indicator".
        Transform indicator = progressDlg.transform.FindChild("Indicator");
        if (indicator.gameObject.activeSelf)
        {
            Vector3 rotation = indicator.rotation.eulerAngles;
            rotation.z += INDICATOR_STEP;
            // Keeps the angle from growing without bound. eulerAngles reports 0 to 360, so 358 + 6
            // = 364 is reset to 0.
            if (rotation.z > 360.0f) rotation.z = 0.0f;
            indicator.rotation = Quaternion.Euler(rotation);
        }
	}

    /// <summary>
    /// Unlike the other two dialogs, the message is set as a UILocalize key rather than resolved
    /// through Localization.Get here.
    /// </summary>
    public void Alert(string message)
    {
        if (msgDlg != null)
        {
            CloseMessageDialog();
        }

        if (progressDlg != null)
        {
            CloseProgressDialog();
        }

        // Removes any existing alert through the same handler its button calls, so a new alert
        // always replaces the old one.
        if (alert != null)
        {
            OnAlertOKClick();
        }

        alert = (GameObject)Instantiate(Resources.Load("Prefabs/NxCommon/NxDialogAlert"), Vector3.zero, Quaternion.identity);
        alert.transform.parent = transform;
        alert.transform.localScale = Vector3.one;
        alert.transform.localPosition = Vector3.zero;

        UILocalize localize = alert.transform.FindChild("Message").GetComponent<UILocalize>() as UILocalize;
        localize.key = message;

        UIButtonMessage button = alert.transform.FindChild("Button").GetComponent<UIButtonMessage>() as UIButtonMessage;
        // The button sends OnAlertOKClick to this object by name, so renaming that private method
        // breaks dismissal.
        button.target = gameObject;
        button.functionName = "OnAlertOKClick";

        UISprite dim = alert.transform.FindChild("Dim").GetComponent<UISprite>() as UISprite;
        dim.alpha = dimAlpha;
    }

    /// <summary>
    /// Also returns true when no alert was ever shown.
    /// </summary>
    public bool IsDoneAlert()
    {
        if (alert == null)
        {
            return true;
        }

        return false;
    }

    void OnAlertOKClick()
    {
        Destroy(alert);
        alert = null;
    }

    public void MessageDialog(string message)
    {
        if (alert != null)
        {
            OnAlertOKClick();
        }

        if (progressDlg != null)
        {
            CloseProgressDialog();
        }

        if (msgDlg == null)
        {
            msgDlg = (GameObject)Instantiate(Resources.Load("Prefabs/NxCommon/NxDialogAlert"), Vector3.zero, Quaternion.identity);
            msgDlg.transform.parent = transform;
            msgDlg.transform.localScale = Vector3.one;
            msgDlg.transform.localPosition = Vector3.zero;

            // Hiding the button leaves no way to dismiss this dialog from the UI. Only
            // CloseMessageDialog or opening another dialog removes it.
            Transform buttonObj = msgDlg.transform.FindChild("Button");
            buttonObj.gameObject.SetActive(false);
        }

        string localizeStr = Localization.Get(message);

        UILabel label = msgDlg.transform.FindChild("Message").GetComponent<UILabel>() as UILabel;
        label.text = localizeStr;

        UISprite dim = msgDlg.transform.FindChild("Dim").GetComponent<UISprite>() as UISprite;
        dim.alpha = dimAlpha;
    }

    public void CloseMessageDialog()
    {
        if (msgDlg != null)
        {
            Destroy(msgDlg);
            msgDlg = null;
        }
    }

    public void ProgressDialog(string message)
    {
        if (alert != null)
        {
            OnAlertOKClick();
        }

        if (msgDlg != null)
        {
            CloseMessageDialog();
        }

        if (progressDlg == null)
        {
            progressDlg = (GameObject)Instantiate(Resources.Load("Prefabs/NxCommon/NxDialogAlert"), Vector3.zero, Quaternion.identity);
            progressDlg.transform.parent = transform;
            progressDlg.transform.localScale = Vector3.one;
            // Placed at z = -10, unlike the other two, which sit at the origin.
            progressDlg.transform.localPosition = new Vector3(0, 0, -10);

            Transform buttonObj = progressDlg.transform.FindChild("Button");
            buttonObj.gameObject.SetActive(false);
        }

        string localizeStr = Localization.Get(message);
        UILabel label = progressDlg.transform.FindChild("Message").GetComponent<UILabel>() as UILabel;
        label.text = localizeStr;

        Transform indicatorObj = progressDlg.transform.FindChild("Indicator");
        // Activating the indicator is what lets Update start spinning it.
        indicatorObj.gameObject.SetActive(true);

        UISprite dim = progressDlg.transform.FindChild("Dim").GetComponent<UISprite>() as UISprite;
        dim.alpha = dimAlpha;
    }

    public void CloseProgressDialog()
    {
        if (progressDlg != null)
        {
            Destroy(progressDlg);
            progressDlg = null;
        }
    }
}
