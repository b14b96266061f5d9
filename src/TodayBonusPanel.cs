/*
 * Fills the sheet's bonus slots in order and points TadaySlot at the slot for today.
 */
using UnityEngine;
using System;

public class TodayBonusPanel : MonoBehaviour
{
    public event Action ConfirmClicked;
    
    public GameObject SheetPanel;
    public BonusSlot TadaySlot;

    public BonusSlot[] Sheet;

    void Awake()
    {
        // Passing true also collects slots on inactive child objects.
        Sheet = SheetPanel.GetComponentsInChildren<BonusSlot>(true);
    }

    private BaseLoginBonus loginbonus;
    public BaseLoginBonus LoginBonus
    {
        get { return loginbonus; }
        set 
        { 
            loginbonus = value;
            if(loginbonus == null)
                return;
			
			// Only as many slots as both the sheet and the panel have are filled; extra slots keep
			// their old content.
			for(int i = 0; i < Math.Min(loginbonus.sheet.Count, Sheet.Length); i++)
			{
				Sheet[i].Bonus = loginbonus.sheet[i];
			}
			// Days count from 1, so day 3 maps to Sheet[2].
			TadaySlot = Sheet[loginbonus.sheet_today - 1];
        }
    }
    
    void ConfirmClick()
    {
        if (ConfirmClicked != null) { ConfirmClicked(); }
    }
}
