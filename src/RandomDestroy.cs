/*
 * Random-target skill. It launches seven fireworks from the origin cell to random board
 * coordinates and queues every target that passes InsularDestroy.CheckHexBoard. It then queues the
 * origin and passes the list to ScoreManager.SimulateValidation.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomDestroy {
    private const int PointCount = 7;

    public static void executeSkill(int currentColumn, int currentLine, Hex.FromType fromType, float timeBeforeDestroy = 0.1f)
    {
        Vector3 from_pos = SimpleSingleton<Board>.GetInstance.get2DScreenPosFromCoord(currentColumn, currentLine);
        List<Hex> toDestroyList = new List<Hex>();
        // Targets are drawn independently, so the same cell can be picked more than once.
        for (int i = 0; i < PointCount; ++i)
        {
            // Integer Random.Range excludes the maximum, so the column falls in 0..Column-1 and
            // the line in 0..Line-1.
            int random_column = UnityEngine.Random.Range(0, SimpleSingleton<Board>.GetInstance.Column);
            int random_line = UnityEngine.Random.Range(0, SimpleSingleton<Board>.GetInstance.Line);
            // The same 1 s delay drives both the firework flight and the destruction, so each cell
            // breaks as its shot arrives.
            float delay = 1.0f;
            GameObject obj = SimpleSingleton<Board>.GetInstance.GenerateHanabiTama();
            HanabiTama tama = obj.GetComponent<HanabiTama>();
            tama.Setup(from_pos, InsularDestroy.get2DScreenPos(random_column, random_line), delay, false, Hanabi.ItemHanabi.Random);

            if (InsularDestroy.CheckHexBoard(random_column, random_line))
            {
                Skill.PointDestroy(toDestroyList, random_column, random_line, delay);
            }
        }

        Skill.PointDestroy(toDestroyList, currentColumn, currentLine);

        SimpleSingleton<ScoreManager>.GetInstance.SimulateValidation(toDestroyList);
    }
}
