/*
 * Makes a board piece that picks a new random colour every TimeUntilElementChange seconds. When
 * its skill fires, it destroys every other piece of its current element and then itself, and
 * scores the whole batch in one pass.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class BombColor : Hex
{
    private float timer = 0.0f;
    public float TimeUntilElementChange = 2.0f;

    protected override void Awake()
    {
        Type = Board.ItemTypes.BombColor;
        switchElement();
    }

    protected override void executeSkill(int currentColumn, int currentLine)
    {
        List<Hex> selectHex = new List<Hex>();

        for (int i = 0; i < Board.GetInstance.HexBoard.Count; i++)
        {
            for (int j = 0; j < Board.GetInstance.HexBoard[i].Count; j++)
            {
                if (Board.GetInstance.HexBoard[i][j] == null || Board.GetInstance.HexBoard[i][j] == this.gameObject)
                {
                    continue;
                }

                if (Board.GetInstance.HexBoard[i][j].GetComponent<Hex>().Element == Element)
                {
                    Skill.PointDestroy(selectHex, i, j, 0.2f);
                }
            }
        }

        Skill.PointDestroy(selectHex, currentColumn, currentLine, 0.2f);

        // スキルの色を消した後、連鎖反応で一緒に消えたクリスタルピースを回収する(Destroyが呼ばれて処理される)前にスコア計算して、
        //  スコアブロックを黄金にさせる。
        ScoreManager.GetInstance.SimulateValidation(selectHex);
    }

    void switchElement()
    {
        // Random.Range with int arguments excludes the upper bound, so the cast picks from 1 up to
        // one less than the number of ItemElements values, and 0 is never chosen.
        Element = (Board.ItemElements)Random.Range(1, System.Enum.GetValues(typeof(Board.ItemElements)).Length);
        Sprite.color = Hex.GetColorFromType(Element);
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= TimeUntilElementChange)
        {
            // Resetting to zero rather than subtracting drops any overshoot: a frame that lands at
            // 2.03 s starts the next cycle at 0, not at 0.03.
            timer = 0.0f;
            switchElement();
        }
    }

}
