/*
 * Manages a carousel of deck panels, one per entry of TELDAZAUser.Decks. InitStarting builds the
 * panels once, starts on the first deck flagged as main and wires the arrow buttons. The arrows
 * move CurrentDeckIndex with wrap-around, sliding the old panel out and the new one in. After each
 * switch the bright label is updated, the moveSettingFinish callbacks run, and the left, center
 * and right deck names are relabelled.
 */
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class DeckCore : BaseInitializer
{
    public UIEventTrigger leftArrow;
    public UIEventTrigger rightArrow;

    public GameObject DeckParent;
    public GameObject UserDeckPrefab;

    public UILabel BrightLabel;
    public UILabel DeckNameL;
    public UILabel DeckNameC;
    public UILabel DeckNameR;
    [NonSerialized]
    public List<GameObject> CardDeckLists = new List<GameObject>();
    [NonSerialized]
    public List<EventDelegate> moveSettingFinish = new List<EventDelegate>();
    [NonSerialized]
    public GameObject CurrentDeckPanel;
    [NonSerialized]
    public int CurrentDeckIndex = 0;
    /// <summary>
    /// Both Start here and the explicit call from DeckController reach InitStarting, so this flag
    /// makes the panels get built once; later calls only refresh the names.
    /// </summary>
    private bool initStartingEnd = false;
    /// <summary>
    /// Remembered so that panels built in InitStarting use the last value passed to SetBackType.
    /// </summary>
    private DeckPanel.BackType backType = DeckPanel.BackType.BackSmallPanel;

    public void SetSwipeMode()
    {
        for (int i = 0; i < CardDeckLists.Count; i++)
        {
            DeckPanel deckPanel = CardDeckLists[i].GetComponent<DeckPanel>();
            deckPanel.SetSwipeMode();
        }
    }
    /// <summary>
    /// デッキパネルのインスタンス生成等
    /// </summary>
    public void InitStarting()
    {
        if (!initStartingEnd)
        {
            for (int i = 0; i < TELDAZAUser.Decks.Count; i++)
            {
                GameObject obj = GameObject.Instantiate(UserDeckPrefab) as GameObject;
                PrefabController.SetParent(obj, DeckParent);
                CardDeckLists.Add(obj);
                // Each new panel starts parked off-screen right, and only the chosen one moves to
                // the center.
                this.Move(obj, DockType.OutsideRight);
                DeckPanel deckPanel = obj.GetComponent<DeckPanel>();
                deckPanel.BaseDeck = TELDAZAUser.Decks[i];
                deckPanel.SetBackType(backType);
            }
            // Needs at least one deck, since index 0 is read directly.
            CurrentDeckPanel = CardDeckLists[0];
            if (CurrentDeckPanel)
            {
                // Walks forward with wrap-around from index 0. The loop ends only when it reaches
                // a deck flagged main, so such a deck must exist.
                while (!CurrentDeckPanel.GetComponent<DeckPanel>().BaseDeck.IsMainDeck)
                {
                    CurrentDeckIndex++;
                    if (CurrentDeckIndex > TELDAZAUser.Decks.Count - 1)
                    {
                        CurrentDeckIndex = 0;
                    }
                    CurrentDeckPanel = CardDeckLists[CurrentDeckIndex];
                }
                BrightLabel.text = CurrentDeckPanel.GetComponent<DeckPanel>().BaseDeck.bright.ToString();
                Move(CurrentDeckPanel, DockType.Center);
            }
            if (leftArrow != null)
            {
                // The false argument keeps these handlers registered after they fire.
                EventDelegate.Add(leftArrow.onClick, () =>
                {
                    LeftArrowButtonClick();
                }, false);
            }
            if (rightArrow != null)
            {
                EventDelegate.Add(rightArrow.onClick, () =>
                {
                    RightArrowButtonClick();
                }, false);
            }
            initStartingEnd = true;
        }
        UpdateDeckName();
    }

    /// <summary>
    /// Pairs panels with TELDAZAUser.Decks by index, so both lists must still have the same count and
    /// order.
    /// </summary>
    public void SetBackType(DeckPanel.BackType inBack)
    {
        backType = inBack;
        for (int i = 0; i < CardDeckLists.Count; i++)
        {
            DeckPanel deckPanel = CardDeckLists[i].GetComponent<DeckPanel>();
            deckPanel.BaseDeck = TELDAZAUser.Decks[i];
            deckPanel.SetBackType(inBack);
        }
    }

    // Use this for initialization
    void Start()
    {
        InitStarting();
    }

    public void LeftArrowButtonClick()
    {
        TELDAZASoundMaster.OK();
        PrevPanel();
    }

    public void RightArrowButtonClick()
    {
        TELDAZASoundMaster.OK();
        NextPanel();
    }

    /// <summary>
    /// 右側のデッキパネルを表示する
    /// </summary>
    private void NextPanel()
    {
        CurrentDeckIndex++;
        // Wraps around, e.g. with 3 decks index 2 moves on to 0.
        if (CurrentDeckIndex > TELDAZAUser.Decks.Count - 1)
        {
            CurrentDeckIndex = 0;
        }
        NextPanel(CardDeckLists[CurrentDeckIndex]);
    }

    /// <summary>
    /// 左側のデッキパネルを表示する
    /// </summary>
    private void PrevPanel()
    {
        CurrentDeckIndex--;
        if (CurrentDeckIndex < 0)
        {
            CurrentDeckIndex = TELDAZAUser.Decks.Count - 1;
        }
        PrevPanel(CardDeckLists[CurrentDeckIndex]);
    }

    /// <summary>
    /// DeckIdを指定して、そのデッキを表示する
    /// </summary>
    /// <param name="decId"></param>
    public void SetCurrentPanel(int decId)
    {
        // Each step animates and fires moveSettingFinish. The loop ends only when a deck with this
        // id exists in the list.
        while (CurrentDeckPanel.GetComponent<DeckPanel>().BaseDeck.deck_id != decId)
        {
            NextPanel();
        }
    }

    /// <summary>
    /// デッキ名ラベル（チーム名）を更新する
    /// </summary>
    private void UpdateDeckName()
    {
        if (DeckNameL != null)
        {
            // The letter is 65 ('A') plus the index. With 3 decks and the current index 0, the
            // left label shows C, the center A and the right B.
            int index = CurrentDeckIndex - 1;
            if (index < 0)
            {
                index = TELDAZAUser.Decks.Count - 1;
            }
            DeckNameL.text = string.Format(Localization.Get("Dec_Team_Name"), (char)(65 + index));
        }
        if (DeckNameC != null)
        {
            DeckNameC.text = string.Format(Localization.Get("Dec_Team_Name"), (char)(65 + CurrentDeckIndex));
        }
        if (DeckNameR != null)
        {
            int index = CurrentDeckIndex + 1;
            if (index > TELDAZAUser.Decks.Count - 1)
            {
                index = 0;
            }
            DeckNameR.text = string.Format(Localization.Get("Dec_Team_Name"), (char)(65 + index));
        }
    }

    public void NextPanel(GameObject nextpanel)
    {
        FadeMove(CurrentDeckPanel, DockType.OutsideLeft);
        // The incoming panel is first snapped off-screen right, so it always slides in from that
        // side wherever it was parked; PrevPanel mirrors this from the left.
        Move(nextpanel, DockType.OutsideRight);
        FadeMove(nextpanel, DockType.Center);
        CurrentDeckPanel = nextpanel;
        BrightLabel.text = CurrentDeckPanel.GetComponent<DeckPanel>().BaseDeck.bright.ToString();

        // Runs after CurrentDeckPanel is updated, so listeners such as
        // DeckController.UpdateStatusPanel read the new panel.
        EventDelegate.Execute(moveSettingFinish);
        UpdateDeckName();
    }

    public void PrevPanel(GameObject prevPanel)
    {
        FadeMove(CurrentDeckPanel, DockType.OutsideRight);
        Move(prevPanel, DockType.OutsideLeft);
        FadeMove(prevPanel, DockType.Center);
        CurrentDeckPanel = prevPanel;
        BrightLabel.text = CurrentDeckPanel.GetComponent<DeckPanel>().BaseDeck.bright.ToString();
        EventDelegate.Execute(moveSettingFinish);

        UpdateDeckName();
    }


    // Update is called once per frame
    void Update()
    {

    }
}
