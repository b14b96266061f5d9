/*
 * Line-clearing skill on the hex board. executeSkill picks one of three axes from fromType and
 * does nothing for any other value. Each axis method walks outward from the origin cell in both
 * directions. Cells that pass InsularDestroy.CheckHexBoard are queued through Skill.PointDestroy,
 * with a delay that grows with distance, and their destroy sound is set. The origin cell is queued
 * last, and the whole list then goes to ScoreManager.SimulateValidation.
 */
using UnityEngine;
using System.Collections.Generic;

public class LineDestroy {
    public static void executeSkill(int currentColumn, int currentLine, Hex.FromType fromType, float timeBeforeDestroy = 0.1f)
    {
        if (fromType == Hex.FromType.fromLeftTop
            || fromType == Hex.FromType.fromRightBottom)
        {
            fromLeftTopRightBottomDestroySkill(currentColumn, currentLine, timeBeforeDestroy);
        }
        else if (fromType == Hex.FromType.fromRightTop
            || fromType == Hex.FromType.fromLeftBottom)
        {
            fromRightTopLeftBottomDestroySkill(currentColumn, currentLine, timeBeforeDestroy);
        }
        else if (fromType == Hex.FromType.fromTop
            || fromType == Hex.FromType.fromBottom)
        {
            fromCenterDestroySkill(currentColumn, currentLine, timeBeforeDestroy);
        }
    }

    public static void fromLeftTopRightBottomDestroySkill(int currentColumn, int currentLine, float timeBeforeDestroy)
    {
        float maxDelay = 0.0f;
        List<Hex> toDestroyList = new List<Hex>();
        int checkLine = currentLine, checkLine2 = currentLine;

        //top
        for (int checkColumn = currentColumn - 1; checkColumn >= 0; --checkColumn)
        {
            // The checkColumn != currentColumn test is always true in this loop, so only the
            // column's parity decides the shift.
            if (checkColumn != currentColumn && (checkColumn % 2) == 0)
            {
                checkLine++;
            }
            // Off-board lines are skipped, but the walk continues to the next column.
            if (checkLine >= 0 && checkLine < SimpleSingleton<Board>.GetInstance.HexBoard[checkColumn].Count)
            {
                if (InsularDestroy.CheckHexBoard(checkColumn, checkLine))
                {
                    // Delay is the sum of the line and column distances times timeBeforeDestroy.
                    // Example: with the default 0.1, cell (2,3) from (3,2) gets (1+1)*0.1 = 0.2 s.
                    Skill.PointDestroy(toDestroyList, checkColumn, checkLine, (Mathf.Abs(currentLine - checkLine) + Mathf.Abs(currentColumn - checkColumn)) * timeBeforeDestroy);
                    SetDestroySE(checkColumn, checkLine);
                }
                maxDelay = Mathf.Max(maxDelay, (Mathf.Abs(currentLine - checkLine2) + Mathf.Abs(currentColumn - checkColumn)) * timeBeforeDestroy);
            }
        }

        //bottom
        checkLine = currentLine;
        checkLine2 = currentLine;
        for (int checkColumn = currentColumn + 1; checkColumn < SimpleSingleton<Board>.GetInstance.HexBoard.Count; ++checkColumn)
        {
            if (checkColumn != currentColumn && (checkColumn % 2) != 0)
            {
                checkLine2--;
            }
            if (checkLine2 >= 0 && checkLine2 < SimpleSingleton<Board>.GetInstance.HexBoard[checkColumn].Count)
            {
                if (InsularDestroy.CheckHexBoard(checkColumn, checkLine2))
                {
                    // Example: from (3,2), cell (4,2) gets (0+1)*0.1 = 0.1 s, cell (5,1) gets
                    // (1+2)*0.1 = 0.3 s.
                    Skill.PointDestroy(toDestroyList, checkColumn, checkLine2, (Mathf.Abs(currentLine - checkLine2) + Mathf.Abs(currentColumn - checkColumn)) * timeBeforeDestroy);
                    SetDestroySE(checkColumn, checkLine2);
                }
                maxDelay = Mathf.Max(maxDelay, (Mathf.Abs(currentLine - checkLine2) + Mathf.Abs(currentColumn - checkColumn)) * timeBeforeDestroy);
            }
        }

        // Queued after the walks with no delay argument, so the origin uses Skill.PointDestroy's
        // default timing.
        Skill.PointDestroy(toDestroyList, currentColumn, currentLine);
        SetDestroySE(currentColumn, currentLine);

        SimpleSingleton<ScoreManager>.GetInstance.SimulateValidation(toDestroyList);
    }

    /// <summary>
    /// Mirror of the other diagonal. Toward column 0 the line drops at each odd column; toward the
    /// last column it rises at each even column. Example: from (3,2) the top walk visits (2,2),
    /// (1,1), (0,1) and the bottom walk visits (4,3), (5,3), (6,4).
    /// </summary>
    public static void fromRightTopLeftBottomDestroySkill(int currentColumn, int currentLine, float timeBeforeDestroy)
    {
        float maxDelay = 0.0f;
        List<Hex> toDestroyList = new List<Hex>();
        int checkLine = currentLine, checkLine2 = currentLine;

        //top
        for (int checkColumn = currentColumn - 1; checkColumn >= 0; --checkColumn)
        {
            if (checkColumn != currentColumn && (checkColumn % 2) != 0)
            {
                checkLine2--;
            }
            if (checkLine2 >= 0 && checkLine2 < SimpleSingleton<Board>.GetInstance.HexBoard[checkColumn].Count)
            {
                if (InsularDestroy.CheckHexBoard(checkColumn, checkLine2))
                {
                    Skill.PointDestroy(toDestroyList, checkColumn, checkLine2, (Mathf.Abs(currentLine - checkLine2) + Mathf.Abs(currentColumn - checkColumn)) * timeBeforeDestroy);
                    SetDestroySE(checkColumn, checkLine2);
                }
                maxDelay = Mathf.Max(maxDelay, (Mathf.Abs(currentLine - checkLine2) + Mathf.Abs(currentColumn - checkColumn)) * timeBeforeDestroy);
            }
        }

        //bottom
        checkLine = currentLine;
        checkLine2 = currentLine;
        for (int checkColumn = currentColumn + 1; checkColumn < SimpleSingleton<Board>.GetInstance.HexBoard.Count; ++checkColumn)
        {
            if (checkColumn != currentColumn && (checkColumn % 2) == 0)
            {
                checkLine++;
            }
            if (checkLine >= 0 && checkLine < SimpleSingleton<Board>.GetInstance.HexBoard[checkColumn].Count)
            {
                if (InsularDestroy.CheckHexBoard(checkColumn, checkLine))
                {
                    Skill.PointDestroy(toDestroyList, checkColumn, checkLine, (Mathf.Abs(currentLine - checkLine) + Mathf.Abs(currentColumn - checkColumn)) * timeBeforeDestroy);
                    SetDestroySE(checkColumn, checkLine);
                }
                maxDelay = Mathf.Max(maxDelay, (Mathf.Abs(currentLine - checkLine2) + Mathf.Abs(currentColumn - checkColumn)) * timeBeforeDestroy);
            }
        }

        Skill.PointDestroy(toDestroyList, currentColumn, currentLine);
        SetDestroySE(currentColumn, currentLine);

        SimpleSingleton<ScoreManager>.GetInstance.SimulateValidation(toDestroyList);
    }

    /// <summary>
    /// Vertical clear within the origin's column. Upward cells get odd delay multiples (1, 3, 5…)
    /// and downward cells get even ones (2, 4, 6…), so the two sides alternate. Example: with 0.1,
    /// line−1 goes at 0.1 s, line+1 at 0.2 s, and line−2 at 0.3 s.
    /// </summary>
    public static void fromCenterDestroySkill(int currentColumn, int currentLine, float timeBeforeDestroy)
    {
        List<Hex> toDestroyList = new List<Hex>();

        int checkLine = currentLine - 1;
        int delayCount = 1;
        while (checkLine >= 0)
        {
            if (InsularDestroy.CheckHexBoard(currentColumn, checkLine))
            {
                Skill.PointDestroy(toDestroyList, currentColumn, checkLine, delayCount * timeBeforeDestroy);
                SetDestroySE(currentColumn, checkLine);
            }
            checkLine--;
            delayCount += 2;
        }

        checkLine = currentLine + 1;
        delayCount = 2;
        // Bounded by the origin column's own length, since columns can hold different counts.
        while (checkLine < SimpleSingleton<Board>.GetInstance.HexBoard[currentColumn].Count)
        {
            if (InsularDestroy.CheckHexBoard(currentColumn, checkLine))
            {
                Skill.PointDestroy(toDestroyList, currentColumn, checkLine, delayCount * timeBeforeDestroy);
                SetDestroySE(currentColumn, checkLine);
            }
            checkLine++;
            delayCount += 2;
        }

        Skill.PointDestroy(toDestroyList, currentColumn, currentLine);
        SetDestroySE(currentColumn, currentLine);

        SimpleSingleton<ScoreManager>.GetInstance.SimulateValidation(toDestroyList);
    }

    /// <summary>
    /// Overrides the destroy sound for this cell's Hex. Empty (null) board slots are left alone.
    /// </summary>
    private static void SetDestroySE(int column, int line)
    {
        if (SimpleSingleton<Board>.GetInstance.HexBoard[column][line] != null)
        {
            SimpleSingleton<Board>.GetInstance.HexBoard[column][line].GetComponent<Hex>().DestroySE = "SE/SE11";
        }
    }
}
