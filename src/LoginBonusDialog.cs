/*
 * A dialog that shows the total login day count and the first cumulative gift. On OK or Cancel it
 * runs the matching callback, plays its tween backwards and destroys itself once that tween ends.
 */
using UnityEngine;
using System;

public class LoginBonusDialog : MonoBehaviour
{
    public UILabel TitleLabel;
    public UILabel LoginCountLabel;
    public UILabel GiftLabel;
    public UISprite ConfirmButton;
    public UISprite CancelButton;
    public UITweener Tweener;
    
    public Action Confirmd;
    public Action Cancelled;
    
    private BaseLoginBonus loginbonus;
    public BaseLoginBonus LoginBonus
    {
        set 
        { 
            loginbonus = value;
            if(loginbonus == null)
                return;

            LoginCountLabel.text = loginbonus.sum_day.ToString();
            if(loginbonus.sum.Count > 0) { GiftLabel.text = loginbonus.sum[0].ToString(); }
        }
    }
    
    public string Title
    {
        set { TitleLabel.text = value; }
    }
    
    void CancelClicked()
	{
		if(Cancelled != null) { Cancelled(); }
        // The destroy handler is added as one-shot before the reverse play starts, so it runs
        // once, when the closing tween finishes.
        EventDelegate.Add(Tweener.onFinished, () => { DestroyObject(gameObject); }, true);
        Tweener.PlayReverse();
	}

	void OKClicked()
	{
		if(Confirmd != null) { Confirmd(); }
        EventDelegate.Add(Tweener.onFinished, () => { DestroyObject(gameObject); }, true);
		Tweener.PlayReverse();
	}
}
