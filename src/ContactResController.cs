/*
 * Lists the support entries last fetched by ContactController, one instantiated row each inside a
 * scroll view; clicking a row fills and opens the shared detail dialog, and cancelling plays the
 * open tween backwards and destroys this object when it ends.
 */
using Prime31;
using System.Collections.Generic;
using UnityEngine;

public class ContactResController : MonoBehaviour
{
    public UITweener Tweener;
    public GameObject ResPrefab;
    public GameObject ResParentGrid;
    public GameObject GridParent;
    List<BaseSupport> bsupports;
    public SupportDetailDialog Dialog;
    // Use this for initialization
    private void Start()
    {
        bsupports = ContactController.bsupports;
        var i = 0;
        foreach (var baseSuport in bsupports)
        {
            var instance = Instantiate(ResPrefab) as GameObject;
            instance.SetParent(ResParentGrid);
            // Rows step down 140 units from y=100: i=0 at 100, i=1 at -40, i=2 at -180.
            instance.transform.localPosition = new Vector3(0, 100f - (140f * i));
            instance.GetComponent<UIDragScrollView>().scrollView = GridParent.GetComponent<UIScrollView>();
            instance.GetComponent<Support>().BaseSupport = baseSuport;
            instance.GetComponent<Support>().Clicked = (bs2) =>
            {
                Dialog.BaseSupport = bs2;
                Dialog.gameObject.SetActive(true);
            };
            i++;
        }
        GridParent.GetComponent<UIScrollView>().ResetPosition();

    }

    // Update is called once per frame
    private void Update()
    {

    }
    private void CancelButtonClick()
    {
        TELDAZASoundMaster.Cancel();
        // The destroy is hooked before PlayReverse so the object goes only after the closing
        // animation.
        EventDelegate.Add(Tweener.onFinished, () => { DestroyObject(gameObject); });
        Tweener.PlayReverse();
    }
}
