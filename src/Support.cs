/*
 * A support-message row showing a shortened title and an unread marker; tapping it fetches the
 * full entry, refreshes the row, and passes the entry to the Clicked callback. The communicating
 * panel stays up until the request coroutine finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Support : MonoBehaviour
{
    public UILabel NewIcon;
    public UILabel TitleLabel;

    public Action<BaseSupport> Clicked;

    private BaseSupport bs;
    public BaseSupport BaseSupport {
        set {
            bs = value;
            if (bs != null)
            {
                NewIcon.gameObject.SetActive(bs.read_flg == 0);
                // Only the first line is used; titles over 22 characters are cut to 20 plus an
                // ellipsis, so a 23-character title still shows 23 characters, while one of 22
                // shows unchanged.
                string title = bs.word.Split('\n')[0];
                TitleLabel.text = title.Length > 22 ? title.Substring(0, 20) + "..." : title;
            }
        }
    }

    void OnClick()
    {
        TELDAZASoundMaster.OK();
        CommunicatingPanel.SetPanelActive(true);
        StartCoroutine(GetSupportRoutine());
    }

    private IEnumerator GetSupportRoutine()
    {
        // The call runs on the TELDAZAUser instance, so it keeps going even if this row is disabled.
        yield return TELDAZAUser.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(
            () => { return SolriZoerverKJ.GetSupport(bs.id); },
            (json) =>
            {
                List<BaseSupport> supports = global::BaseSupport.JsonToList(json);
                if(supports.Count > 0)
                {
                    BaseSupport = supports[0];
                }
                if(Clicked != null)
                {
                    Clicked(bs);
                }
            }, true));
        CommunicatingPanel.SetPanelActive(false);
    }
}
