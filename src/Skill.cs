/*
 * Static helpers that apply skill effects to cells of the singleton Board: queued destruction of a
 * list or a single cell through Board.AddToDestroyList, recolouring one cell, and placing an
 * object into a grid slot. Each single-cell helper first checks column and line against
 * ClickableZones and returns silently when they are out of range, or when the cell is already
 * marked for destroy. Recolouring and placement also spawn the hex's DestroyFXPrefab under the
 * hex's parent as a visual cue.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Skill : MonoBehaviour {

    public enum CharacterSkillId
    {
        FieldAllDestroy,
        ColorFieldDestroy,
        ColorChangePointAdjacency,
        ColorChangeFieldAll,
        ColorChangeFieldRandom,
        ColorChangeLine,
        ColorChangeMyColorToCenterColor,
        ColorChangeMyColorToSideColor,
        ShuffleField,
        TidyField,

        SkillGaugePlusSide,
        SkillGaugePlusCenter,
        SkillGaugePlusAll,

        FeverGaugePlus,
        FeverTimePlus,

        HanabiCreatePointAdjacency,
        HanabiDoubling,

        ChoiceColorScoreUpSide,
        ChoiceColorScoreUpCenter,

        HanabiConditionRelaxation,
    };

	public static void ListDestroy(List<Hex> toDestroyList)
	{
		// Staggers the destructions: the first delay is 0.05–0.15 s and each queued hex adds
		// another 0.05–0.15 s. Once the total passes 0.30 it wraps down by 0.30, so 0.12 + 0.14 +
		// 0.10 = 0.36 becomes 0.06.
		float delay = UnityEngine.Random.Range (0.05f, 0.15f);
		foreach (Hex hex in toDestroyList) {
			int column;
			int line = -1;
			SimpleSingleton<Board>.GetInstance.getCoordFromHexObject (hex.gameObject, out column, out line);

			// Hexes with no board coordinate give negative values. They are skipped and do not
			// advance the delay.
			if (column >= 0 && line >= 0) {
				SimpleSingleton<Board>.GetInstance.AddToDestroyList (column, line, delay, Board.HexDestroyReason.SpecialItemEffect);
				delay += UnityEngine.Random.Range (0.05f, 0.15f);
				if (delay > 0.30f)
					delay -= 0.30f;
			}
		}
	}

    public static void PointColorChange(Board.ItemElements element, int column, int line)
    {
        // The bounds come from ClickableZones, so HexBoard is indexed as though it has the same
        // shape.
        if (column < 0 || column >= SimpleSingleton<Board>.GetInstance.ClickableZones.Count
            || line < 0 || line >= SimpleSingleton<Board>.GetInstance.ClickableZones[column].Count)
        {
            return;
        }

        if (SimpleSingleton<Board>.GetInstance.HexBoard[column][line] == null)
        {
            return;
        }

        Hex hex = SimpleSingleton<Board>.GetInstance.HexBoard[column][line].GetComponent<Hex>();
        // Only Normal hexes are recoloured, and hexes already queued for destruction are left
        // alone.
        if (hex.Type != Board.ItemTypes.Normal)
        {
            return;
        }

        if (hex.IsMarkedForDestroy)
        {
            return;
        }

        hex.ChangeElement(element);
        GameObject obj = Instantiate(hex.DestroyFXPrefab, hex.transform.position, Quaternion.identity) as GameObject;
        obj.transform.parent = hex.transform.parent;
    }

    public static void PointDestroy(List<Hex> toDestroyList, int column, int line, float delay, Board.HexDestroyReason destroyReason)
    {
        if (column < 0 || column >= SimpleSingleton<Board>.GetInstance.ClickableZones.Count
            || line < 0 || line >= SimpleSingleton<Board>.GetInstance.ClickableZones[column].Count)
        {
            return;
        }

        if (SimpleSingleton<Board>.GetInstance.HexBoard[column][line] == null)
        {
            return;
        }

        Hex hex = SimpleSingleton<Board>.GetInstance.HexBoard[column][line].GetComponent<Hex>();
        // Skipping already-marked hexes keeps overlapping effects from adding the same cell to the
        // list or queue twice.
        if (hex.IsMarkedForDestroy)
        {
            return;
        }
        // The hex goes into the caller's list as well as the board's queue, so callers can see
        // what this call destroyed.
        toDestroyList.Add(hex);

        SimpleSingleton<Board>.GetInstance.AddToDestroyList(column, line, delay, destroyReason);
    }
    /// <summary>
    /// These overloads default to SpecialItemEffect as the reason, and the shortest one also uses a
    /// zero delay.
    /// </summary>
    public static void PointDestroy(List<Hex> toDestroyList, int column, int line, float delay)
    {
        PointDestroy(toDestroyList, column, line, delay, Board.HexDestroyReason.SpecialItemEffect);
    }

    public static void PointDestroy(List<Hex> toDestroyList, int column, int line)
    {
        PointDestroy(toDestroyList, column, line, 0.0f);
    }

    /// <summary>
    /// obj must carry a Hex component. It overwrites whatever HexBoard holds at the coordinate and
    /// is snapped to that cell's screen position at unit scale.
    /// </summary>
    public static void PointChange(GameObject obj, int column, int line)
    {
        if (column < 0 || column >= SimpleSingleton<Board>.GetInstance.ClickableZones.Count
            || line < 0 || line >= SimpleSingleton<Board>.GetInstance.ClickableZones[column].Count)
        {
            return;
        }

        Hex hex = obj.GetComponent<Hex>();
        if (hex.IsMarkedForDestroy)
        {
            return;
        }
        SimpleSingleton<Board>.GetInstance.HexBoard[column][line] = obj;

        Vector3 pos = SimpleSingleton<Board>.GetInstance.get2DScreenPosFromCoord(column, line);

        hex.transform.localPosition = pos;
        hex.transform.localScale = Vector3.one;

        GameObject fx_obj = Instantiate(hex.DestroyFXPrefab, hex.transform.position, Quaternion.identity) as GameObject;
        fx_obj.transform.parent = hex.transform.parent;
    }
}
