/*
 * Copies the value of a popup list into a title label every frame. Start looks up both under the
 * parent's "ImageBG" child, replacing any values set in the Inspector, and collects this object's
 * child sprites and labels.
 */
using UnityEngine;

public class PopListController : MonoBehaviour {
	
	public UISprite[] Sprites;
	public UILabel[] Labels;
	
	public UILabel showLabel;
    public UIPopupList PopList;

    void Awake()
    {
    }
    void Start()
    {
		Sprites = transform.GetComponentsInChildren<UISprite>();
		Labels = transform.GetComponentsInChildren<UILabel>();
        PopList = transform.parent.FindChild("ImageBG").GetComponent<UIPopupList>();
        showLabel = transform.parent.FindChild("ImageBG/title").GetComponent<UILabel>();
    }

    void Update()
    {
        // Runs every frame, so the label follows the popup value without any change event.
        showLabel.text = PopList.value;
    }
	
	
	const int DIMENSIONS_WIDTH = 592;
	const int DIMENSIONS_HEIGHT = 60;
	
	
}
