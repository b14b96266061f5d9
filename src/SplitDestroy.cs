/*
 * Split skill. It fires six fireworks from the origin cell to fixed neighbouring offsets and
 * queues each target that passes InsularDestroy.CheckHexBoard. It then queues the origin and hands
 * the list to ScoreManager.SimulateValidation. A shot is launched even when its target fails the
 * check.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SplitDestroy
{
    /// <summary>
    /// One target offset. The column offset is fixed, but the line offset depends on whether the
    /// origin column is even or odd, because rows shift between alternate columns.
    /// </summary>
    public class Point
    {
        // フィールド
        public int column;
        public int even_line;
        public int odd_line;
        public float delay;

        // コンストラクタ
        public Point(int in_column, int in_even_line, int in_odd_line, float in_delay)
        {
            column = in_column;
            even_line = in_even_line;
            odd_line = in_odd_line;
            delay = in_delay;
        }
    }

    //対象範囲を定義
    private static Point[] PointData = new Point[]{
        new Point( -2,  0,  0, 1.0f),
        new Point( -1,  1,  2, 1.0f),
        new Point(  1,  1,  2, 1.0f),
        new Point(  2,  0,  0, 1.0f),
        new Point(  1, -2, -1, 1.0f),
        new Point( -1, -2, -1, 1.0f),
    };

    public static void executeSkill(int currentColumn, int currentLine, Hex.FromType fromType, float timeBeforeDestroy = 0.1f)
    {
        //配置開始点
        Vector3 from_pos = SimpleSingleton<Board>.GetInstance.get2DScreenPosFromCoord(currentColumn, currentLine);

        List<Hex> toDestroyList = new List<Hex>();
        for (int i = 0; i < PointData.Length; ++i)
        {
            //対象座標
            var data = PointData[i];
            int column =  currentColumn + data.column;
            int line;
            if (currentColumn % 2 == 0)
            {
                line = currentLine + data.even_line;
            }
            else
            {
                line = currentLine + data.odd_line;
            }

            // Every entry uses 1 s, so all six shots land and destroy at the same moment.
            float delay = data.delay;

            //花火生成
            GameObject obj = SimpleSingleton<Board>.GetInstance.GenerateHanabiTama();
            HanabiTama tama = obj.GetComponent<HanabiTama>();
            tama.Setup(from_pos, InsularDestroy.get2DScreenPos(column, line), delay, false, Hanabi.ItemHanabi.Split);

            if (InsularDestroy.CheckHexBoard(column, line))
            {
                Skill.PointDestroy(toDestroyList, column, line, delay);
            }
        }

        Skill.PointDestroy(toDestroyList, currentColumn, currentLine);

        SimpleSingleton<ScoreManager>.GetInstance.SimulateValidation(toDestroyList);
    }
}
