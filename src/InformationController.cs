using UnityEngine;

/// <summary>
/// News list that adds one entry per topic in TELDAZAUser.Topics when it starts; no topics means an
/// empty list.
/// </summary>
public class InformationController : MonoBehaviour
{
    public GameObject newsPrefab;
    public GameObject newsParent;
    // Use this for initialization
    private void Start()
    {
        foreach (var topic in TELDAZAUser.Topics)
        {
            GameObject news = Instantiate(this.newsPrefab) as GameObject;
            PrefabController.SetParent(news, this.newsParent);
            news.GetComponent<News>().BaseNews = topic;
        }
    }
    // Update is called once per frame
    private void Update()
    {

    }

    private void CancelButtonClick()
    {
        TELDAZASoundMaster.Cancel();
        // Closes the dialog outright instead of switching to another one.
        MyPageController.GetInstance.CloseDialog(null);
    }
}
