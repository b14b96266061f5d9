/*
 * Shows one how-to-play detail panel, with write-only properties and SetDetailTexture passing a
 * title, two captions and two images straight to its NGUI widgets, and returns to the how-to-play
 * list on close.
 */
using UnityEngine;

public class HowToPlayDetailController : MonoBehaviour
{
    /// <summary>
    /// Each setter writes to its label at once, so the label field must be assigned first.
    /// </summary>
    public string Title
    {
        set
        {
            TitleLabel.text = value;
        }
    }
    public UILabel TitleLabel;

    public string Detail1Title
    {
        set
        {
            Detail1Label.text = value;
        }
    }
    public UILabel Detail1Label;

    public string Detail2Title
    {
        set
        {
            Detail2Label.text = value;
        }
    }
    public UILabel Detail2Label;

    public UITexture Detail1Texture;

    public UITexture Detail2Texture;

    public void SetDetailTexture(Texture detail1texture, Texture detail2texture)
    {
        Detail1Texture.mainTexture = detail1texture;
        Detail2Texture.mainTexture = detail2texture;
    }
    public GameObject HowToPlayPrefab;
    public UITweener Tweener;

    // Use this for initialization
    private void Start()
    {

    }
    // Update is called once per frame
    private void Update()
    {

    }

    /// <summary>
    /// Plays the cancel sound and swaps this dialog for HowToPlayPrefab under the HowToPlay state.
    /// </summary>
    private void CloseButtonClick()
    {
        TELDAZASoundMaster.Cancel();
        MyPageController.GetInstance.ChangeDialog(MyPageController.ButtonState.HowToPlay, HowToPlayPrefab);
    }
}
