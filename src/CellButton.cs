/*
 * CellBase pairs a localization key with a method name; CellButton shows the localized title and,
 * on click, plays the OK sound and sends that method name via SendMessage to the nearest parent
 * controller of the type tied to whichever click handler ran.
 */
using UnityEngine;

public class CellBase
{
    public string localizeKey;
    public string functionName;
}

public class CellButton : MonoBehaviour
{
    private CellBase baseCell;
    public UILabel TitleLabel;

    public UIDragScrollView scroll;
    public UIButtonMessage buttonMessage;


    public CellBase BaseCellData
    {
        get
        {
            return baseCell;
        }
        set
        {
            baseCell = value;
            // Assigning the data relabels the button at once, so TitleLabel must be wired before
            // the first set.
            this.TitleLabel.text = Localization.Get(baseCell.localizeKey);
        }
    }

    public void SetDragScrollView(UIScrollView view)
    {
        scroll.scrollView = view;
        view.ResetPosition();
    }

    private void CellButtonClicked()
    {
        // An empty functionName makes the cell inert: no sound and no message.
        if (baseCell.functionName != string.Empty)
        {
            TELDAZASoundMaster.OK();
            gameObject.GetComponentInParent<OtherMenu2Controller>().SendMessage(baseCell.functionName);
        }
    }
    private void CellDetailButtonClicked()
    {
        if (baseCell.functionName != string.Empty)
        {
            TELDAZASoundMaster.OK();
            gameObject.GetComponentInParent<OtherMenuDetailController>().SendMessage(baseCell.functionName);
        }
    }
    private void CellHowToPlayButtonClicked()
    {
        if (baseCell.functionName != string.Empty)
        {
            TELDAZASoundMaster.OK();
            gameObject.GetComponentInParent<HowToPlayController>().SendMessage(baseCell.functionName);
        }
    }

}
