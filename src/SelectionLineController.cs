/*
 * Draws the trace of the current selection using three board events. Adding a zone appends a line
 * segment plus a marker at its end, removing a zone drops the newest pair, and clearing removes
 * them all. While any lines exist there is one more marker than there are lines, because the first
 * segment also marks its start point.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectionLineController : MonoBehaviour
{
    public GameObject LinePrefab;
    public GameObject LineAttachPrefab;

    private List<GameObject> Lines = new List<GameObject>();
    private List<GameObject> LineAttachs = new List<GameObject>();

    void Awake()
    {
        Board.GetInstance.OnSelectionAdded += addLine;
        Board.GetInstance.OnSelectionRemoved += removeLine;
        Board.GetInstance.OnSelectionCleared += clearLine;
    }

    void createAttachAtPos(Vector3 pos)
    {
        GameObject attach = Instantiate(LineAttachPrefab) as GameObject;
        attach.transform.parent = transform;
        attach.transform.localScale = Vector3.one; // when becoming a child of a gameobject, it automatically gets smaller. But only if scale isn't 1,1,1;
        attach.transform.localPosition = pos;
        LineAttachs.Add(attach);

        if (FeverController.GetInstance.IsInFever)
        {
            // During fever, when Board.IsPopHanabiCounter accepts the current marker count, that
            // marker shows the bomb sprite for the element of the cell under the first selected
            // zone.
            if (Board.GetInstance.IsPopHanabiCounter(LineAttachs.Count))
            {
                int column, line;
                Board.GetInstance.getCoordFromClickableObject(Board.GetInstance.SelectedZones[0], out column, out line);
                attach.GetComponent<UISprite>().spriteName = Hanabi.GetBombSpriteName(Board.GetInstance.HexBoard[column][line].GetComponent<Hex>().Element);
            }
        }
    }

    void removeAttachAtIndex(int attachIndex)
    {
        Destroy(LineAttachs[attachIndex]);
        LineAttachs.RemoveAt(attachIndex);
    }
    
    void addLine()
    {
        if (Board.GetInstance.SelectedZones.Count > 1)
        {
            Vector3 position0 = Board.GetInstance.SelectedZones[Board.GetInstance.SelectedZones.Count - 2].transform.localPosition; // first vector is prior to most recent
            Vector3 position1 = Board.GetInstance.SelectedZones[Board.GetInstance.SelectedZones.Count - 1].transform.localPosition; // second vector is most recent


            // Only the first segment adds a marker at its start; every later segment begins at the
            // end marker of the segment before it.
            if (Board.GetInstance.SelectedZones.Count == 2)
            {
                createAttachAtPos(position0);
            }
            
           
            GameObject newLine = Instantiate(LinePrefab) as GameObject;
            newLine.transform.parent = transform;
            newLine.transform.localScale = Vector3.one; // when becoming a child of a gameobject, it automatically gets smaller. But only if scale isn't 1,1,1;
            newLine.transform.localPosition = position0;
            // The sprite is stretched to the distance between the two zones and turned so that its
            // x axis points at the newer zone; for example, going from (0,0) to (30,40) gives a
            // width of 50.
            newLine.GetComponent<UISprite>().width = (int)(position1 - position0).magnitude;
            newLine.transform.right = (position1 - position0).normalized; // set angle of the line
            Lines.Add(newLine);
            
            createAttachAtPos(position1);
        }
    }

    void removeLine()
    {
        // Expects at least one line. The newest marker and line are removed first, and once no
        // lines remain the leftover start marker is removed too.
        removeAttachAtIndex(LineAttachs.Count - 1);

        Destroy(Lines[Lines.Count - 1]);
        Lines.RemoveAt(Lines.Count - 1);

        if (Lines.Count <= 0)
        {
            while (LineAttachs.Count > 0)
            {
                removeAttachAtIndex(0);
            }
        }
    }

    void clearLine()
    {
        while(Lines.Count > 0)
        {
            removeLine();
        }
    }
}
