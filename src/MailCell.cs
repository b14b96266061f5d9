/*
 * Renders one row of the mail list. Assigning BaseMail fills the date and title labels and, when
 * an attachment id exists, the item display. The get buttons hand the mail and its item view to
 * MailController.
 */
using UnityEngine;

public class MailCell : MonoBehaviour
{
	private BaseMail baseMail;
	public BaseMail BaseMail {
		get { return baseMail; }
		set { 
			baseMail = value; 
			// Not zero-padded, so month 3, day 5 shows as year/3/5.
			DateLabel.text = string.Format ("{0}/{1}/{2}", baseMail.Date.Year, baseMail.Date.Month, baseMail.Date.Day);
			TitleLabel.text = baseMail.title;
			// Unread mails, marked by 0, and read mails both show the attachment item when
			// attach_id is set.
			if (baseMail.readFlag == 0) {
				if (!string.IsNullOrEmpty (baseMail.attach_id)) {
          UnionItem.Item = new BaseUnionItem (baseMail.attach_id);
				} else {
				}

			} else {
				ReadFinish ();
			}
			SetMessageType ();
		}
	}

	public UILabel DateLabel;
	public UILabel TitleLabel;
	public UnionItem UnionItem;

    void MailGetButtonClick()
    {
        // Looks for the controller among this cell's parents, while GetButtonClick below searches
        // the whole scene.
        GetComponentInParent<MailController>().GetButtonClick (baseMail, UnionItem);
    }

	public void ReadFinish ()
	{
		if (!string.IsNullOrEmpty (baseMail.attach_id)) {
      UnionItem.Item = new BaseUnionItem (baseMail.attach_id);
		} else {
		}
	}

  void GetButtonClick ()
  {
    FindObjectOfType<MailController>().GetButtonClick (baseMail, UnionItem);
  }

  void SetMessageType ()
  {
  }
}
