/*
 * A bomb piece whose skill destroys its own cell and the cells along two diagonals on each side of
 * its column. Each hit is delayed by its distance from the bomb, and the collected targets go to
 * ScoreManager.SimulateValidation.
 */
using UnityEngine;
using System.Collections.Generic;


public class LinearBomb : Hex
{
	/// <summary>
	/// This does not call base.Awake, so no random element is chosen and the sprite keeps its
	/// scale.
	/// </summary>
	protected override void Awake()
	{
		Type = Board.ItemTypes.BombLine;
	}

	protected override void executeSkill(int currentColumn, int currentLine)
	{
		List<Hex> skillTargets = new List<Hex>();
		float AllAppearTime = 0.05f;
		float LastDestroyTime = 0.0f;
		//Destroy first the adjacents rows
		int upperLine = currentLine;
		int lowerLine = currentLine;
		for (int checkColumn = currentColumn - 1; checkColumn >= 0; checkColumn--)
		{
			if (checkColumn != currentColumn && checkColumn % 2 == 0)
			{
				upperLine++;
			}
			if (checkColumn != currentColumn && checkColumn % 2 != 0)
			{
				lowerLine--;
			}
			if (upperLine >= 0 && upperLine < SimpleSingleton <Board>.GetInstance.HexBoard[checkColumn].Count) {
				Skill.PointDestroy(skillTargets, checkColumn, upperLine, (Mathf.Abs(currentLine - upperLine) + Mathf.Abs(currentColumn - checkColumn)) * AllAppearTime);
				LastDestroyTime = Mathf.Max(LastDestroyTime, (Mathf.Abs(currentLine - upperLine) + Mathf.Abs(currentColumn - checkColumn)) * AllAppearTime);
			}
			if (lowerLine >= 0 && lowerLine < SimpleSingleton <Board>.GetInstance.HexBoard[checkColumn].Count) {
				Skill.PointDestroy(skillTargets, checkColumn, lowerLine, (Mathf.Abs(currentLine - lowerLine) + Mathf.Abs(currentColumn - checkColumn)) * AllAppearTime);
				LastDestroyTime = Mathf.Max(LastDestroyTime, (Mathf.Abs(currentLine - lowerLine) + Mathf.Abs(currentColumn - checkColumn)) * AllAppearTime);
			}
		}
		upperLine = currentLine;
		lowerLine = currentLine;
		for (int checkColumn = currentColumn + 1; checkColumn < SimpleSingleton <Board>.GetInstance.HexBoard.Count; checkColumn++)
		{
			if (checkColumn != currentColumn && checkColumn % 2 == 0)
			{
				upperLine++;
			}
			if (checkColumn != currentColumn && checkColumn % 2 != 0)
			{
				lowerLine--;
			}
			if (upperLine >= 0 && upperLine < SimpleSingleton <Board>.GetInstance.HexBoard[checkColumn].Count) {
				Skill.PointDestroy(skillTargets, checkColumn, upperLine, (Mathf.Abs(currentLine - upperLine) + Mathf.Abs(currentColumn - checkColumn)) * AllAppearTime);
				LastDestroyTime = Mathf.Max(LastDestroyTime, (Mathf.Abs(currentLine - upperLine) + Mathf.Abs(currentColumn - checkColumn)) * AllAppearTime);
			}
			if (lowerLine >= 0 && lowerLine < SimpleSingleton <Board>.GetInstance.HexBoard[checkColumn].Count) {
				Skill.PointDestroy(skillTargets, checkColumn, lowerLine, (Mathf.Abs(currentLine - lowerLine) + Mathf.Abs(currentColumn - checkColumn)) * AllAppearTime);
				LastDestroyTime = Mathf.Max(LastDestroyTime, (Mathf.Abs(currentLine - lowerLine) + Mathf.Abs(currentColumn - checkColumn)) * AllAppearTime);
			}
		}
		//Do not forget the center column
		Skill.PointDestroy(skillTargets, currentColumn, currentLine, 0);

		//Calculate Validation
		SimpleSingleton <ScoreManager>.GetInstance.SimulateValidation(skillTargets);

		// Hex.Destroy adds this bomb's own score after executeSkill returns, so this offset holds
		// its floating text back until the furthest target has gone.
		ScoreTimeOffset = LastDestroyTime;
	}
}
