/*
 * Sets up the login bonus screen: it fills the localized labels and hands the user's login bonus
 * to the today panel, the next panel and the dialog. After today's check tween finishes, it shows
 * the dialog if cumulative gifts exist. Closing clears the stored bonus, then closes through
 * MyPageController and afterwards shows the topic and the mail batch.
 */
using UnityEngine;

public class LoginBonusInitialize : MonoBehaviour
{
	public UILabel LoginContent;
	public UILabel NextDayContent1;
	public UILabel NextDayContent2;
	public UILabel TitleLabel;
    
    public TodayBonusPanel TodayPanel;
    public NextBonusPanel NextPanel;
    public LoginBonusDialog Dialog;
        
    private BaseLoginBonus loginbonus;
    public BaseLoginBonus LoginBonus
    {
        set 
        {
            loginbonus = value;
            NextPanel.LoginBonus = loginbonus;
            TodayPanel.LoginBonus = loginbonus;
            Dialog.LoginBonus = loginbonus;
        }
    }
    
    void Start()
    {
        LoginContent.text = Localization.Get("LoginBonus_Content");
        NextDayContent1.text = Localization.Get("LoginBonus_NextDayContent1");
        NextDayContent2.text = Localization.Get("LoginBonus_NextDayContent2");
        TitleLabel.text = Localization.Get("LoginBonus_Title");
        
        LoginBonus = TELDAZAUser.LoginBonus;
        
        // This must come after the LoginBonus assignment, because TodayBonusPanel's setter
        // replaces TadaySlot with today's sheet slot; Finish runs when that slot's check-mark
        // scale tween ends.
        EventDelegate ed = new EventDelegate(this, "Finish");
        TodayPanel.TadaySlot.GetComponent<BonusSlot>().CheckImage.GetComponent<TweenScale>().onFinished.Add(ed);
    }

    void Finish()
    {
        if (loginbonus.sum.Count > 0)
        {
            Dialog.gameObject.SetActive(true);
        }
    }

    void CloseButtonClick()
    {
        // The shared bonus is cleared before the close starts; the topic and mail steps run only
        // in the close callback.
        TELDAZAUser.LoginBonus = null;
        System.Action complete = () =>
        {
            TELDAZAUser.ShowTopic();
			SimpleSingleton<MyPageController>.GetInstance.ShowMailBatch();
        };
        SimpleSingleton<MyPageController>.GetInstance.CloseDialog(complete);
    }
}
