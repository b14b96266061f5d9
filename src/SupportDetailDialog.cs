/*
 * Shows a support message and its reply in two scroll views over a black fade. Assigning
 * BaseSupport fills both labels, resets scrolling and plays the opening tween; cancel plays the
 * tween in reverse and hides the fade once it ends.
 */
using System;
using UnityEngine;

public class SupportDetailDialog : MonoBehaviour
{
    public UILabel WordLabel;
    public UILabel ReplyLabel;
    public UITweener Tweener;
    public GameObject BlackFade;

    public UIScrollView ReplyScrollView;
    public UIScrollView WordScrollView;

    private BaseSupport bsupport;
    public BaseSupport BaseSupport
    {
        set
        {
            bsupport = value;
            if(bsupport != null)
            {
                WordLabel.text = bsupport.word + "\n\n";
                // The reply's HTML line breaks become newlines, and both texts gain two trailing
                // newlines.
                ReplyLabel.text = (bsupport.replyan.Replace("<br />", "\n")) + "\n\n";
                BlackFade.SetActive(true);
                ReplyScrollView.ResetPosition();
                WordScrollView.ResetPosition();
                Tweener.PlayForward();
            }
        }
    }

    void Start()
    {
        ReplyScrollView.ResetPosition();
        WordScrollView.ResetPosition();
    }

    void CancelButtonClick()
    {
        TELDAZASoundMaster.Cancel();
        EventDelegate.Add(Tweener.onFinished, () =>
        {
            BlackFade.SetActive(false);
        }, true);
        Tweener.PlayReverse();
    }
}
