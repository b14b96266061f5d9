/*
 * Shows the next day's bonus in a single slot and raises ConfirmClicked when its confirm handler
 * runs.
 */
using UnityEngine;
using System;

public class NextBonusPanel : MonoBehaviour
{
    public event Action ConfirmClicked;

    public BonusSlot NextSlot;

    private BaseLoginBonus loginbonus;
    public BaseLoginBonus LoginBonus
    {
        set 
        { 
            loginbonus = value;
            if(loginbonus == null)
                return;
            
			// NextBonus is null when the sheet has no entry for the next day, and BonusSlot then
			// leaves its images unchanged.
			NextSlot.Bonus = loginbonus.NextBonus;
        }
    }
    
    void Start()
    {
        
    }
    
    void ConfirmClick()
    {
        if (ConfirmClicked != null) { ConfirmClicked(); }
    }
}
