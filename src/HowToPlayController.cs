/*
 * Builds the how-to-play menu as a two-column grid of ten cells inside the child scroll view, and
 * opens a tutorial page for each cell. Each entry in the static table gives its cell a
 * localization key and the name of one of the HowToPlayButtonN methods, while every cell's button
 * message is set to CellHowToPlayButtonClicked. Each of those methods plays the OK sound and asks
 * MyPageController to show a TutorialDetail dialog for one page. Closing plays the cancel sound
 * and switches back to the other-menu dialog.
 */
using System.Collections.Generic;
using UnityEngine;

public class HowToPlayController : MonoBehaviour
{
    /// <summary>
    /// Cell count at or below which the list is not scrollable.
    /// </summary>
    const int HOW_TO_PLAY_CELL_MAX = 10;
    public UITweener Tweener;

    public GameObject HowToPlayDetailPrefab;

    public GameObject OtherMenuDetailPrefab;

    /// <summary>
    /// Table order is grid order: entry 0 is top left, entry 1 top right, and so on down the rows.
    /// </summary>
    static List<CellBase> cellsHowToPlayList = new List<CellBase>()
    {
        new CellBase(){localizeKey = "Menu_Cell_7_01",functionName="HowToPlayButton1"},
        new CellBase(){localizeKey = "Menu_Cell_7_02",functionName="HowToPlayButton2"},
        new CellBase(){localizeKey = "Menu_Cell_7_03",functionName="HowToPlayButton3"},
        new CellBase(){localizeKey = "Menu_Cell_7_04",functionName="HowToPlayButton4"},
        new CellBase(){localizeKey = "Menu_Cell_7_05",functionName="HowToPlayButton5"},
        new CellBase(){localizeKey = "Menu_Cell_7_06",functionName="HowToPlayButton6"},
        new CellBase(){localizeKey = "Menu_Cell_7_07",functionName="HowToPlayButton7"},
        new CellBase(){localizeKey = "Menu_Cell_7_08",functionName="HowToPlayButton8"},
        new CellBase(){localizeKey = "Menu_Cell_7_09",functionName="HowToPlayButton9"},
        new CellBase(){localizeKey = "Menu_Cell_7_10",functionName="HowToPlayButton10"}
    };

    void Start()
    {
        // Cells are parented to the object that holds the first UIScrollView found on this object
        // or its children, so this menu needs one there.
        GameObject cells = gameObject.GetComponentInChildren<UIScrollView>().gameObject;
        //セルのprefabを代入する
        GameObject cellPrefab = MyPageController.GetInstance.OptionCellPrefab;
        //セルのprefabをリストの分だけ作る
        for (int i = 0; i < cellsHowToPlayList.Count; i++)
        {
            //セルをインスタンス化する、
            GameObject cell = Instantiate(cellPrefab) as GameObject;
            PrefabController.SetParent(cell, cells);

            // Even indexes go in the left column and odd ones in the right, with rows 150 units
            // apart starting at y 250; for example i=0 gives (-155,250), i=3 gives (155,100) and
            // i=9 gives (155,-350).
            if (i % 2 == 0)
            {
                cell.transform.localPosition = new Vector3(-155, 250 - (150 * (i / 2)));
            }
            else
            {
                cell.transform.localPosition = new Vector3(155, 250 - (150 * ((i - 1) / 2)));
            }

            //セルのバトンにデータを供給する
            cell.GetComponent<CellButton>().BaseCellData = cellsHowToPlayList[i];
            // The per-entry functionName stays in BaseCellData, while the click message names one
            // shared handler.
            cell.GetComponent<CellButton>().buttonMessage.functionName = "CellHowToPlayButtonClicked";

            // Passing the scroll view lets a drag that starts on a cell move the list.
            cell.GetComponent<CellButton>().SetDragScrollView(cells.GetComponent<UIScrollView>());
        }
        // With the ten-entry table the count equals the maximum, so scrolling is turned off and
        // the grid stays fixed.
        if (cellsHowToPlayList.Count <= HOW_TO_PLAY_CELL_MAX)
        {
            cells.GetComponent<UIScrollView>().enabled = false;
        }
        // Resets the view after every cell is placed so the grid starts at its top.
        cells.GetComponent<UIScrollView>().ResetPosition();
    }

    void Update()
    {

    }

    /// <summary>
    /// HowToPlayButton1 to 10 differ only in the page they open: 1 to 3 Basic, 4 and 5 Hanabi, 6
    /// and 7 Skill, then Apple, Ice and Buddha.
    /// </summary>
    void HowToPlayButton1()
    {
        TELDAZASoundMaster.OK();
        MyPageController.GetInstance.ChangeDialogGameObject(MyPageController.ButtonState.HowToPlayDetail, TutorialDetail.CreateDialog(TutorialDetail.PageIndex.Basic_1, true, true, false).gameObject);
    }

    void HowToPlayButton2()
    {
        TELDAZASoundMaster.OK();
        MyPageController.GetInstance.ChangeDialogGameObject(MyPageController.ButtonState.HowToPlayDetail, TutorialDetail.CreateDialog(TutorialDetail.PageIndex.Basic_2, true, true, false).gameObject);
    }

    void HowToPlayButton3()
    {
        TELDAZASoundMaster.OK();
        MyPageController.GetInstance.ChangeDialogGameObject(MyPageController.ButtonState.HowToPlayDetail, TutorialDetail.CreateDialog(TutorialDetail.PageIndex.Basic_3, true, true, false).gameObject);
    }

    void HowToPlayButton4()
    {
        TELDAZASoundMaster.OK();
        MyPageController.GetInstance.ChangeDialogGameObject(MyPageController.ButtonState.HowToPlayDetail, TutorialDetail.CreateDialog(TutorialDetail.PageIndex.Hanabi_1, true, true, false).gameObject);
    }

    void HowToPlayButton5()
    {
        TELDAZASoundMaster.OK();
        MyPageController.GetInstance.ChangeDialogGameObject(MyPageController.ButtonState.HowToPlayDetail, TutorialDetail.CreateDialog(TutorialDetail.PageIndex.Hanabi_2, true, true, false).gameObject);
    }

    void HowToPlayButton6()
    {
        TELDAZASoundMaster.OK();
        MyPageController.GetInstance.ChangeDialogGameObject(MyPageController.ButtonState.HowToPlayDetail, TutorialDetail.CreateDialog(TutorialDetail.PageIndex.Skill_1, true, true, false).gameObject);
    }

    void HowToPlayButton7()
    {
        TELDAZASoundMaster.OK();
        MyPageController.GetInstance.ChangeDialogGameObject(MyPageController.ButtonState.HowToPlayDetail, TutorialDetail.CreateDialog(TutorialDetail.PageIndex.Skill_2, true, true, false).gameObject);
    }

    void HowToPlayButton8()
    {
        TELDAZASoundMaster.OK();
        MyPageController.GetInstance.ChangeDialogGameObject(MyPageController.ButtonState.HowToPlayDetail, TutorialDetail.CreateDialog(TutorialDetail.PageIndex.Apple, true, true, false).gameObject);
    }

    void HowToPlayButton9()
    {
        TELDAZASoundMaster.OK();
        MyPageController.GetInstance.ChangeDialogGameObject(MyPageController.ButtonState.HowToPlayDetail, TutorialDetail.CreateDialog(TutorialDetail.PageIndex.Ice, true, true, false).gameObject);
    }

    void HowToPlayButton10()
    {
        TELDAZASoundMaster.OK();
        MyPageController.GetInstance.ChangeDialogGameObject(MyPageController.ButtonState.HowToPlayDetail, TutorialDetail.CreateDialog(TutorialDetail.PageIndex.Buddha, true, true, false).gameObject);
    }

    /// <summary>
    /// Goes back under the InformationDetail state rather than HowToPlay, loading the other-menu
    /// prefab.
    /// </summary>
    void CloseButtonClick()
    {
        TELDAZASoundMaster.Cancel();
        MyPageController.GetInstance.ChangeDialog(MyPageController.ButtonState.InformationDetail, OtherMenuDetailPrefab);
    }
}
