/*
 * Title screen controller. Awake shows the tap-to-start button, and Start begins the looping title
 * music and logs a screen view. Each button handler plays the OK sound and then invokes its
 * optional callback. Tap-to-start also hides its own button afterwards.
 */
using UnityEngine;
using System;

public class TitlePanel : MonoBehaviour
{
    public UITexture TapStartButton;
    public UISprite FirstTimeButton;
    public UISprite UserTranferButton;
    public UILabel UserIdLabel;

    public UILabel VersionLabel;
    public GameObject SelectPanel;
    public System.Action TapStartButtonClicked;
    public System.Action FirstTimeButtonClicked;
    public System.Action UserTranferButtonClicked;

    /// <summary>
    /// The Tap-to-Start button is set active and clickable here.
    /// </summary>
    void Awake()
    {
        ShowTapToStart(true);
    }

    void Start()
    {
        SoundMaster.PlayMusic("BGM/BGM01", true);
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("/Title/Start");
        }
    }

    /// <summary>
    /// The labels are refreshed every frame, so they show the user ID once one is available.
    /// </summary>
    void Update()
    {
        // A negative UserId is treated as unassigned, and the label keeps its previous text.
        if (LannoVelConstants.UserId >= 0)
        {
            UserIdLabel.text = "ID:" + LannoVelConstants.UserId;
        }
        VersionLabel.text = "Version:" + LannoVel.instance.GetAppVersion();
    }
    public void FirstTime()
    {
        TELDAZASoundMaster.OK();
        if (FirstTimeButtonClicked != null)
        {
            FirstTimeButtonClicked();
        }
    }
    public void UserTranfer()
    {
        TELDAZASoundMaster.OK();
        if (UserTranferButtonClicked != null)
        {
            UserTranferButtonClicked();
        }
    }
    public void TapToStart() 
    {
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("/Title/TapStart");
        }
        TELDAZASoundMaster.OK();
        if (TapStartButtonClicked != null)
        {
            TapStartButtonClicked();
        }
        // Hidden after the callback runs. Disabling the collider along with the object stops a
        // second tap from firing the callback again.
        ShowTapToStart(false);
    }
    public void ShowTapToStart(bool flag)
    {
        TapStartButton.gameObject.SetActive(flag);
        TapStartButton.GetComponent<BoxCollider>().enabled = flag;
    }
}
