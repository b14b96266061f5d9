/*
 * BaseButton holds a My Page button's sprite name, target state and cell list. MyPageButton shows
 * that sprite and, on click, logs a screen path when analytics is present before passing the state
 * and itself to MyPageController.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseButton
{
    public string spriteName;
    public MyPageController.ButtonState state;

    //セルに表示するセルのリスト
    public List<CellBase> cellsList = new List<CellBase>();
}

public class MyPageButton : MonoBehaviour
{
    private BaseButton baseCell;
    /// <summary>
    /// The setter copies the sprite name to Button at once; ButtonClicked reads this data, so it
    /// must be set before any click.
    /// </summary>
    public BaseButton BaseCellData
    {
        set
        {
            this.baseCell = value;
            Button.spriteName = this.baseCell.spriteName;
        }
        get
        {
            return this.baseCell;
        }
    }

    public UILabel MenuLabel;
    public UISprite Button;
    public GameObject Alpha;
    private TweenAlpha Tweener;

    public void ButtonClicked()
    {
        if (GoogleAnalytics.instance)
        {
            // The path is the state's enum name, for example the HowToPlay state logs
            // "/Mypage/HowToPlay".
            GoogleAnalytics.instance.LogScreen("/Mypage/" + this.baseCell.state.ToString());
        }
        MyPageController.GetInstance.ButtonClick(this.baseCell.state, gameObject);
    }

    /// <summary>
    /// Shows the Alpha overlay, replays its alpha tween from the start and hides the overlay again
    /// when the tween finishes.
    /// </summary>
    public void SetTween()
    {
        Alpha.SetActive(true);
        Tweener = Alpha.GetComponent<TweenAlpha>();

        EventDelegate.Add(Tweener.onFinished, delegate ()
        {
            Alpha.SetActive(false);
        });
        Tweener.ResetToBeginning();
        Tweener.PlayForward();
    }
}
