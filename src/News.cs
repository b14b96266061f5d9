/*
 * Shows one topic as a list entry. Assigning BaseNews fills in the title, month and day and
 * switches on the icon for the topic's type. The confirm button opens the details dialog and
 * leaves the topic in the static Detail.
 */
using UnityEngine;

public class News : MonoBehaviour
{
	public UILabel ContentLabel;
	public UILabel DateLabel;
	public GameObject[] TypeIcons;
	private BaseTopic topic;
	public static BaseTopic Detail;

	public BaseTopic BaseNews
	{
		get{return topic;}
		set{topic = value;
			ContentLabel.text = topic.titleText;
			// The localized format receives month and day as numbers; a topic created on March 5
			// passes 3 and 5.
			DateLabel.text = string.Format(Localization.Get("Information_Date"), topic.CreateDate.Month, topic.CreateDate.Day);
			// topic.type indexes TypeIcons directly, so it must lie within the array.
			TypeIcons[topic.type].SetActive(true);
		}

	}
	void Start()
	{
	}
	void Update()
	{

	}

	public void ConfirmButtonClick()
	{
		TELDAZASoundMaster.OK();

		SimpleSingleton<MyPageController>.GetInstance.ChangeDialog(MyPageController.ButtonState.InformationDetail, SimpleSingleton<MyPageController>.GetInstance.NewsDetailsPrefab);
		// Setting Detail after ChangeDialog still comes before the details dialog exists, because
		// ChangeDialog instantiates it only when the closing tween ends.
		Detail = topic;
	}
}
