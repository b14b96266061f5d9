using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
               

/// <summary>
/// Obstacle that, while in the top row of a column, periodically destroys top-row tiles.
/// </summary>
public class BombBuddha : Hex
{
    private float timer = 0.0f;
    public float TimeUntilElementChange = 2.0f;

    protected override void Awake()
    {
        Type = Board.ItemTypes.BombBuddha;
    }

    void Update()
    {
        for(int i = 0; i < Board.GetInstance.HexBoard.Count; ++i)
        {
            for (int j = 0; j < Board.GetInstance.HexBoard[i].Count; ++j)
            {
                if(Board.GetInstance.HexBoard[i][j] == null || Board.GetInstance.HexBoard[i][j] == this.gameObject)
                {
                    continue;
                }

                // This check runs inside the j loop and leaves it once handled, so the timer advances
                // once per frame in the column where this buddha sits in row 0.
                if(Board.GetInstance.HexBoard[i][0] == this.gameObject) //if the buddha is on top row (start point)
                {
                    timer += Time.deltaTime;
                    if(timer >= TimeUntilElementChange)
                    {
                        timer = 0.0f;
                        float scoreOffset = 0.0f;
                        List<Hex> hexToDelete = new List<Hex>();
                        // Targets row 0 of column i, which is this buddha's own tile in that
                        // column.
                        Skill.PointDestroy(hexToDelete, i, 0, 0.0f);
                        ScoreManager.GetInstance.SimulateValidation(hexToDelete);
                        ScoreTimeOffset = scoreOffset;
                        SoundMaster.PlaySound("SE/SE08");
                    }
                    break;
                }
            }
        }
    }
}
