/*
 * Turns a board piece into a two-stage bomb driven by the board's selection guard-break event.
 * Each event whose selected zones include a cell next to this piece advances a switch counter. The
 * first switch changes the sprite and plays a sound. The second destroys the piece's own cell
 * through Skill.PointDestroy, scores it at once with SimulateValidation and plays another sound.
 * The handler is hooked in Awake and unhooked in Destroy.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class BombApple : Hex
{
    private int switchCount;

    public int SwitchCount
    {
        get { return switchCount; }
        set { switchCount = value; }
    }

    protected override void Awake()
    {
        Type = Board.ItemTypes.BombApple;
        Board.GetInstance.OnSelectionGuardBreak += OnSelectionGuardBreak;
    }

    protected override void executeSkill(int currentColumn, int currentLine)
    {
    }

    public override bool Destroy(int currentColumn, int currentLine, Board.HexDestroyReason destroyReason)
    {
        // Unhooking before the base removal keeps the board event from calling into a piece that
        // is being removed.
        Board.GetInstance.OnSelectionGuardBreak -= OnSelectionGuardBreak;
        return base.Destroy(currentColumn, currentLine, destroyReason);
    }

    void OnSelectionGuardBreak(List<GameObject> selectZone)
    {
        
        // Once the counter has reached 2 the bomb has already gone off, so any later event is
        // ignored.
        if (switchCount >= 2)
            return;

        int column, line;
        float scoreOffset = 0.0f;
        Board.GetInstance.getCoordFromHexObject(this.gameObject, out column, out line);

        foreach (GameObject clickable in selectZone)
        {
            int columnNext, lineNext;
            Board.GetInstance.getCoordFromClickableObject(clickable, out columnNext, out lineNext);
            if ( Board.GetInstance.IsNeighbour(column, line, columnNext, lineNext) )
            {
                switchCount++;

                if(switchCount == 1)
                {
                    Sprite.spriteName = "ojama_a_02";
                    SoundMaster.PlaySound("SE/SE06");
                }

                if(switchCount == 2)
                {
                    List<Hex> hexToDelete = new List<Hex>();
                    Skill.PointDestroy(hexToDelete, column, line, 0.0f);
                    ScoreManager.GetInstance.SimulateValidation(hexToDelete);
                    ScoreTimeOffset = scoreOffset;
                    SoundMaster.PlaySound("SE/SE07");
                }
                // Leaving after the first adjacent zone limits the counter to one step per event,
                // even when several selected zones touch the piece.
                break;
            }
        }
    }

}
