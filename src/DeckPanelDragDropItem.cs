/*
 * Lets a card slot be dragged onto another slot of the same DeckPanel to swap their positions. On
 * drop it checks each other slot for overlap, using rectangles at 60% of the icon size, and swaps
 * with the first one hit. It then sorts CardSlots left to right and shows the center icon only on
 * the middle slot. CardSlots order therefore follows x position, which DeckController relies on
 * when saving.
 */
using UnityEngine;

public class DeckPanelDragDropItem : UIDragDropItem
{
    /// <summary>
    /// These hold the original depths, which OnDragDropEnd restores.
    /// </summary>
    int zBuffIcon;
    int zBuffCenter;

    Vector3 startPosition;

    protected override void OnDragDropStart()
    {
        base.OnDragDropStart();
        startPosition = transform.localPosition;
        UserCard card = GetComponent<UserCard>();
        zBuffIcon = card.IconAll.depth;
        zBuffCenter = card.CenterIcon.depth;

        // Raising both depths by 5 draws the dragged card above its neighbours.
        card.IconAll.depth = card.IconAll.depth + 5;
        card.CenterIcon.depth = card.CenterIcon.depth + 5;
    }

    private bool isHit(Rect rect1, Rect rect2)
    {
        // The comparisons are strict, so rectangles that only touch at an edge do not count as a
        // hit.
        return rect1.left < rect2.right &&
        rect1.top < rect2.bottom &&
        rect2.left < rect1.right &&
        rect2.top < rect1.bottom;
    }

    protected override void OnDragDropEnd()
    {
        UserCard card = GetComponent<UserCard>();

        card.IconAll.depth = zBuffIcon;
        card.CenterIcon.depth = zBuffCenter;

        Rect rect1 = new Rect();
        // Shrinks the hit area. A 100x100 icon gives a 60x60 rectangle, so the centers must be
        // less than 60 apart on both axes.
        rect1.size = GetComponent<UserCard>().IconAll.localSize*0.6f;
        rect1.center = transform.localPosition;

        DeckPanel deckpan = GetComponentInParent<DeckPanel>();
        bool isExchange = false;
        for (int i = 0; i < deckpan.CardSlots.Count; i++)
        {
            if (transform != deckpan.CardSlots[i].transform)//自分以外との判定
            {
                Rect rect2 = new Rect();
                rect2.size = deckpan.CardSlots[i].IconAll.localSize*0.6f;
                rect2.center = deckpan.CardSlots[i].transform.localPosition;
                if (isHit(rect1, rect2))
                {
                    Vector3 pos = deckpan.CardSlots[i].transform.localPosition;
                    // The target moves to the dragged card's start position, and the dragged card
                    // takes the target's place.
                    deckpan.CardSlots[i].transform.localPosition = startPosition;
                    transform.localPosition = pos;
                    isExchange = true;
                    break;
                }
            }
        }

        // ソート
        if (isExchange)
        {
            deckpan.CardSlots.Sort((x, y) => (x.transform.localPosition.x < y.transform.localPosition.x) ? -1 : 1);

            for (int i = 0; i < deckpan.CardSlots.Count; i++)
            {
                // Every slot goes back under CardSlotsParentGrid.
                deckpan.CardSlots[i].transform.parent = deckpan.CardSlotsParentGrid.transform;
                deckpan.CardSlots[i].CenterIcon.gameObject.SetActive(false);
            }
            // After the sort, index 2 is the middle slot, the one saved as leader; this needs at
            // least three slots.
            deckpan.CardSlots[2].CenterIcon.gameObject.SetActive(true);
        }
        else
        {
            for (int i = 0; i < deckpan.CardSlots.Count; i++)
            {
                deckpan.CardSlots[i].transform.parent = deckpan.CardSlotsParentGrid.transform;
            }
        }
    }
}
