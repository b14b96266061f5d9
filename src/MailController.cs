/*
 * Runs the mailbox dialog. Start shows the communicating panel, fetches the message list and
 * instantiates one MailCell per mail, then Reset updates the empty-mailbox label and re-lays out
 * the grid. Claiming one mail opens a confirm dialog whose OK runs ReadMessageRoutine; mails with
 * an attachment are marked read, deleted through DeleteMailRoutine, and followed by user reloads
 * and MyPageController.ShowMailBatch. Claiming all gathers the eligible cells, reads them in one
 * call, then deletes them through DeleteMailsRoutine. Cell removal ends in Reset, so the label and
 * scroll position track the remaining cells.
 */
using Prime31;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


#region パネル、ダイアログ
public class MailController : MonoBehaviour
{
    /// 複製して使用するパネルのプレハブ
    public GameObject mailPrefab = null;
    /// <summary>
    /// Parent every mail cell is instantiated under.
    /// </summary>
    public GameObject MailParentObject = null;
    /// <summary>
    /// Shown only when no mail cells remain; its text also carries the cell count.
    /// </summary>
    public UILabel noReadMessageLabel = null;
    public UILabel TitleLabel;

    /// Use this for initialization
    private void Start()
    {
        StartCoroutine(GetMailRoutine());

    }

    /// Update is called once per frame
    private void Update()
    {

    }

    private IEnumerator GetMailRoutine()
    {

        CommunicatingPanel.SetPanelActive(true, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT);

        yield return TELDAZAUser.instance.StartCoroutine(
            TELDAZAUser.CallAPIRoutine(
                () => SolriZoerverKJ.GetMessageList(),
                (json) =>
                    {
                        Dictionary<string, object> response = json.dictionaryFromJson();

                        // A false result builds no cells, but Reset below still runs and shows the
                        // empty label.
                        if ((bool)response["result"])
                        {
                            List<BaseMail> mails = BaseMail.JsonToList(json);

                            for (int i = 0; i < mails.Count; i++)
                            {
                                var instance = Instantiate(mailPrefab) as GameObject;
                                instance.SetParent(MailParentObject);
                                instance.name = "Mail_" + i;
                                // Cells stack 155 units apart from the top: i=0 at 0, i=1 at -155,
                                // i=2 at -310.
                                instance.transform.localPosition = new Vector3(0, -155 * i);
                                instance.GetComponent<UIDragScrollView>().scrollView = gameObject.GetComponentInChildren<UIScrollView>();
                                instance.GetComponent<MailCell>().BaseMail = mails[i];
                            }
                        }

                        Reset();
                    }, true));

        CommunicatingPanel.SetPanelActive(false, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT);

    }


    #region 遷移ボタン
    //ダイアログ終了
    public void BackButtonClick()
    {
        // Acts only while a common menu is open; the menu is destroyed and the button state
        // cleared after its reverse tween ends, with the handler added as one-shot.
        if (SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj != null)
        {
            TELDAZASoundMaster.Cancel();
            EventDelegate.Add(SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj.GetComponentInChildren<TweenPosition>().onFinished, () =>
            {
                DestroyObject(SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj);
                SimpleSingleton<MyPageController>.GetInstance.nowButtonState = MyPageController.ButtonState.None;
            }, true);
            SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj.GetComponentInChildren<TweenPosition>().PlayReverse();
        }
    }

    /// <summary>
    /// 受け取りボタンを押した
    /// </summary>
    /// <param name="mail">メール</param>
    /// <param name="unionItem">添付アイテム</param>
    public void GetButtonClick(BaseMail mail, UnionItem unionItem)
    {
        HYConfirmDialog confirmDialog = null;
        TELDAZASoundMaster.OK();
        if (confirmDialog == null)
        {
            // OK-only dialog whose Confirmed callback starts the claim for this mail.
            confirmDialog = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OK, UICamera.mainCamera.gameObject);
            confirmDialog.Title = Localization.Get("Common_Dialog_Title");
            confirmDialog.Confirmed = () => StartCoroutine(ReadMessageRoutine(mail));

            string itemTitle = string.Empty;

            if (unionItem.UserItem != null)
            {
                // mail.content acts as a format string: {0} is the item title or card name, {1}
                // the attachment count, {2} a counter word.
                confirmDialog.Content = string.Format(mail.content, unionItem.UserItem.Item.title, mail.attach_count, "個");
            }
            else if (unionItem.UserCard != null)
            {
                confirmDialog.Content = string.Format(mail.content, unionItem.UserCard.Card.name_jp, mail.attach_count, "枚");
            }
            else
            {
                // With neither an item nor a card attached, the content is shown unformatted.
                confirmDialog.Content = mail.content;
            }

        }
    }

    /// <summary>
    /// Deletes one message, removes its cell on success, reloads the user, then runs action before
    /// ShowMailBatch; ReadMessageRoutine uses action to end its wait.
    /// </summary>
    private IEnumerator DeleteMailRoutine(int id, Action action)
    {
        yield return StartCoroutine(
            TELDAZAUser.CallAPIRoutine(
                () => SolriZoerverKJ.DeleteMessage(id),
                (json) => DeleteMail(id), true));

        yield return StartCoroutine(TELDAZAUser.LoadRoutine());
        action();

        SimpleSingleton<MyPageController>.GetInstance.ShowMailBatch();

    }

    private IEnumerator DeleteMailsRoutine(List<int> ids)
    {
        // The panel is shown before waiting a frame, and the delete requests start only after that
        // frame ends.
        CommunicatingPanel.SetPanelActive(true, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT);
        yield return new WaitForEndOfFrame();

        foreach (var id in ids)
        {
            yield return TELDAZAUser.instance.StartCoroutine(
                TELDAZAUser.CallAPIRoutine(
                    () => SolriZoerverKJ.DeleteMessages(ids.ToArray()),
                    (json) => DeleteMails(ids), true));
        }

        // After the requests, user data is reloaded and the mail batch refreshed before the panel
        // is hidden a frame later.
        yield return StartCoroutine(TELDAZAUser.LoadRoutine());
        SimpleSingleton<MyPageController>.GetInstance.ShowMailBatch();

        yield return new WaitForEndOfFrame();

        // 通信中パネルを閉じる
        CommunicatingPanel.SetPanelActive(false, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT);

    }

    private void DeleteMail(int id)
    {
        // Inactive cells are included, so hidden mails can be deleted too; all cells with a
        // matching message_id go.
        List<MailCell> cells = GetComponentsInChildren<MailCell>(true).ToList();
        List<MailCell> deleteCells = cells.Where(m => m.BaseMail.message_id == id).ToList();

        if (deleteCells.Count > 0)
        {
            int currentIndex = cells.IndexOf(deleteCells[0]);
            // Index 0 stays 0 and any later index moves up by one, e.g. 3 becomes 4, before being
            // handed to Reset.
            if (currentIndex > 0) { currentIndex++; }

            deleteCells.ForEach(fp =>
            {
                // DestroyImmediate, unlike Destroy, removes the cells before Reset counts MailCell
                // children, so the count excludes them.
                DestroyImmediate(fp.gameObject);
            });

            Reset(currentIndex);
        }

    }

    private void DeleteMails(List<int> ids)
    {
        List<MailCell> cells = GetComponentsInChildren<MailCell>(true).ToList();
        // Same flow as DeleteMail, matching every cell whose message_id is in ids.
        List<MailCell> deleteCells = cells.Where(m => ids.Contains(m.BaseMail.message_id)).ToList();

        if (deleteCells.Count > 0)
        {
            int currentIndex = cells.IndexOf(deleteCells[0]);
            if (currentIndex > 0) { currentIndex++; }

            deleteCells.ForEach(fp =>
            {
                DestroyImmediate(fp.gameObject);
            });

            Reset(currentIndex);
        }

    }

    private void Reset(int current = 0)
    {
        // パネル内のメールセルを取得
        MailCell[] array = GetComponentsInChildren<MailCell>(true);

        // Example: three remaining cells format the key with 3 and hide the label; zero cells show
        // it.
        noReadMessageLabel.text = string.Format(Localization.Get("Mail_NoReadMessage"), array.Length);
        noReadMessageLabel.gameObject.SetActive(array.Count() == 0);

        if (array.Count() != 0)
        {
            // A UIGrid child is needed whenever at least one cell exists.
            UIGrid grid = GetComponentInChildren<UIGrid>();

            // パネルのGridコンポーネントをtrueにする。
            grid.repositionNow = true;

            // Gridコンポーネントのポジションが再変更が終了したら、
            //Resetを実行する。
            grid.onReposition = () =>
            {
                // onReposition is assigned, not added, so each Reset replaces the previous
                // handler.
                UIScrollView scrollView = GetComponentInChildren<UIScrollView>();
                scrollView.ResetPosition();
            };
        }

    }

    private IEnumerator ReadMessageRoutine(BaseMail mail)
    {
        // 通信中パネルを表示する
        CommunicatingPanel.SetPanelActive(true, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT);

        // Mails with no attach_id make no calls; the panel is shown and hidden at once.
        if (!string.IsNullOrEmpty(mail.attach_id))
        {
            // Set by DeleteMailRoutine's action after the delete and user reload, so the loop
            // below polls once per frame until that chain finishes.
            bool endWait = false;
            yield return TELDAZAUser.instance.StartCoroutine(
                TELDAZAUser.CallAPIRoutine(
                    () => SolriZoerverKJ.ReadMessage(mail.message_id),
                    (json) => StartCoroutine(DeleteMailRoutine(mail.message_id, () => endWait = true)), true));

            while (!endWait)
            {
                yield return new WaitForEndOfFrame();
            }

            // User data is refreshed again only after that chain, still behind the panel.
            yield return StartCoroutine(TELDAZAUser.UserDatasRefresh());
        }

        // 通信中パネルを隠す
        CommunicatingPanel.SetPanelActive(false, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT);
    }
    #endregion

    #region メール全受け取り

    private void AllMailGetButtonClick()
    {
        TELDAZASoundMaster.OK();

        var dialog = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel, UICamera.mainCamera.gameObject);
        dialog.Title = Localization.Get("Common_Dialog_Title");
        dialog.Content = Localization.Get("Mail_AllGetButton");
        dialog.Confirmed = () => StartCoroutine(AllMailGetButtonRoutine());
    }


    private IEnumerator AllMailGetButtonRoutine()
    {
        // Only cells whose mail has readFlag 0 and message_type 1 are claimed, inactive cells
        // included.
        var mails = GetComponentsInChildren<MailCell>(true).Select(m => m.BaseMail).Where(m => m.readFlag == 0 && m.message_type == 1).ToList();

        // Nothing to claim: an info dialog appears and no request or panel is shown.
        if (mails.Count == 0)
        {
            NoReadMessage();
            yield break;
        }


        CommunicatingPanel.SetPanelActive(true, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT);

        int[] ids = mails.Select(m => m.message_id).ToArray();

        // The read response content is ignored; the delete and refresh afterwards run only once
        // the read call has answered.
        bool readDone = false;
        yield return TELDAZAUser.instance.StartCoroutine(
            TELDAZAUser.CallAPIRoutine(
                () => SolriZoerverKJ.ReadMessage(ids),
                (json) => { readDone = true; },
                true));

        if (readDone)
        {
            // DeleteMailsRoutine shows and hides the panel itself, so the panel is already off
            // when the refresh below runs.
            yield return StartCoroutine(DeleteMailsRoutine(ids.ToList()));
            yield return StartCoroutine(TELDAZAUser.UserDatasRefresh());
        }

        // Also covers the path where readDone stayed false and the panel is still showing.
        CommunicatingPanel.SetPanelActive(false, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT);

    }

    private void NoReadMessage()
    {
        var d = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OK, UICamera.mainCamera.gameObject);
        d.Title = Localization.Get("Common_Dialog_Title");
        d.Content = Localization.Get("Mail_NoReadMessage");
    }

    #endregion

}
#endregion
