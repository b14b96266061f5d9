/*
 * Runs the support-contact dialog. Start hides both reply indicators and fetches the support list;
 * a positive totalResult shows GetRes, otherwise NoRes, and the parsed entries replace the static
 * bsupports list that ContactResController reads at Start. Sending checks for empty input, shows
 * the communicating panel, posts the text, then hides the panel and clears the input. The reply
 * button swaps this dialog for ContactResPrefab through MyPageController.
 */
using Prime31;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ContactController : MonoBehaviour
{
    public GameObject ContactContet;
    public GameObject TimeContent;
    public GameObject ContactResPrefab;
    public UIInput InputLabel;
    public GameObject GetRes;
    public GameObject NoRes;
    /// <summary>
    /// Shared across instances and replaced wholesale on every fetch, so a reader that cached the
    /// old reference keeps the old entries.
    /// </summary>
    public static List<BaseSupport> bsupports = new List<BaseSupport>();


    // Use this for initialization
    private void Start()
    {
        GetRes.SetActive(false);
        NoRes.SetActive(false);
        StartCoroutine(GetSupportListRoutine());
    }
    private IEnumerator GetSupportListRoutine()
    {
        // Stays 0 when the key is missing or does not parse, which leads to NoRes being shown.
        int totalResult = 0;
        yield return TELDAZAUser.instance.StartCoroutine(
           TELDAZAUser.CallAPIRoutine(
               () => SolriZoerverKJ.GetSupportList(1, 50),
               (json) =>
               {
                Dictionary<string, object> response = json.dictionaryFromJson();
                // When result is false neither indicator is activated, yet bsupports below is
                // still replaced.
                if ((bool)response["result"])
                {
                    var entry = response["entry"] as IDictionary<string, object>;

                    if (entry.ContainsKey("totalResult"))
                    {
                        int.TryParse(entry["totalResult"].ToString(), out totalResult);
                    }

                    if (totalResult > 0)
                    {
                        GetRes.SetActive(true);
                    }
                    else
                    {
                        NoRes.SetActive(true);
                    }

                }
                bsupports = BaseSupport.JsonToList(json);
               }, true));
    }

    // Update is called once per frame
    private void Update()
    {

    }
    private void CancelButtonClick()
    {
        TELDAZASoundMaster.Cancel();

        SimpleSingleton<MyPageController>.GetInstance.CloseDialog(null);
    }


    private void ContactButtonClick()
    {
        TELDAZASoundMaster.OK();
        // Only an exactly empty string is rejected; whitespace-only input is sent.
        if (InputLabel.value == string.Empty)
        {
            var d = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OK, null);
            d.Title = Localization.Get("Common_Dialog_Title");
            d.Content = Localization.Get("Contact_Text");
        }
        else
        {
            // The panel opens here and is closed once the request returns, whatever the outcome.
            CommunicatingPanel.SetPanelActive(true, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT);
            StartCoroutine(AddSupportRoutine(InputLabel.value));
        }
    }

    private void GetResButtonClick()
    {
        TELDAZASoundMaster.OK();
        // The opened reply list builds its rows from bsupports, so it shows whatever the last
        // fetch stored.
        SimpleSingleton<MyPageController>.GetInstance.ChangeDialog(MyPageController.ButtonState.ContactRes, ContactResPrefab);
    }


    private IEnumerator AddSupportRoutine(string text)
    {
        yield return TELDAZAUser.instance.StartCoroutine(
            TELDAZAUser.CallAPIRoutine(
                () => SolriZoerverKJ.AddSupport(text),
                (json) =>
                {
                    CommunicatingPanel.SetPanelActive(false, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT);
                    var d = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OK, null);
                    d.Title = Localization.Get("SUPPORT_SENDOK_TITLE");
                    d.Content = Localization.Get("SUPPORT_SENDOK_CONTENT");
                    d.OKButton.GetComponentInChildren<UILabel>().text = Localization.Get("SUPPORT_SENDOK_BUTTON");
                }, true));
        CommunicatingPanel.SetPanelActive(false, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT);
        // Cleared only after the API coroutine has finished, whether or not the success dialog
        // appeared.
        InputLabel.value = string.Empty;
    }

}
