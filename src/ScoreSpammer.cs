/*
 * A piece that counts down each time its skill runs and pays SpamScore for each count. At zero it
 * pulls its six neighbours toward itself over DestroyDelay seconds before they and it are
 * destroyed. Update drives the pull and the label, and the timer it advances is what finally lets
 * Destroy pass through to the base removal.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class ScoreSpammer : Hex
{
	public UILabel CountLabel;
	public AnimationCurve Move;

	public int SpamScore = 10;
	public int CountUntilExplode = 10;
	public float DestroyDelay = 1.2f;
	public List<Hex> skillTargets = new List<Hex>();
	public List<Vector3> originalPosTargets = new List<Vector3>();
	private bool executingSkill;
	private float timer;

	protected override void Awake()
	{
		Type = Board.ItemTypes.ScoreSpammer;
		refreshLabel();
	}

	public override bool Destroy(int currentColumn, int currentLine, Board.HexDestroyReason destroyReason)
	{
		// Skill hits, and destroys that come after the pull has finished, remove the piece; any
		// other destroy forces the countdown to zero and explodes at once, returning false so the
		// piece stays while the pull plays, and once the count is zero such calls do nothing.
		if (destroyReason == Board.HexDestroyReason.SkillEffect || timer >= DestroyDelay)
		{
			return base.Destroy(currentColumn, currentLine, destroyReason);
		}
		else
		{
			if (CountUntilExplode > 0)
			{
				CountUntilExplode = 0;
				ExecuteSkill(currentColumn, currentLine);
			}
		}
		return false;
	}

	protected override void executeSkill(int currentColumn, int currentLine)
	{
		// Each run lowers the count; Destroy sets it to 0 first, so the decrement gives -1, which
		// is clamped back to 0 and reaches the explosion branch.
		CountUntilExplode--;
		CountUntilExplode = Mathf.Max(CountUntilExplode, 0);
		if (CountUntilExplode <= 0)
		{
			executingSkill = true;
			List<Hex> touchedTargets = new List<Hex>();
			float timeOffset = DestroyDelay;
			// Odd and even columns sit half a cell apart, so the lines of the six neighbours
			// depend on the column's parity.
			if (currentColumn % 2 != 0)
			{
				Skill.PointDestroy(touchedTargets, currentColumn - 1, currentLine + 1, timeOffset);
				Skill.PointDestroy(touchedTargets, currentColumn, currentLine + 1, timeOffset);
				Skill.PointDestroy(touchedTargets, currentColumn + 1, currentLine + 1, timeOffset);
				Skill.PointDestroy(touchedTargets, currentColumn - 1, currentLine, timeOffset);
				Skill.PointDestroy(touchedTargets, currentColumn + 1, currentLine, timeOffset);
				Skill.PointDestroy(touchedTargets, currentColumn, currentLine - 1, timeOffset);
			}
			else
			{
				Skill.PointDestroy(touchedTargets, currentColumn - 1, currentLine, timeOffset);
				Skill.PointDestroy(touchedTargets, currentColumn, currentLine + 1, timeOffset);
				Skill.PointDestroy(touchedTargets, currentColumn + 1, currentLine, timeOffset);
				Skill.PointDestroy(touchedTargets, currentColumn - 1, currentLine - 1, timeOffset);
				Skill.PointDestroy(touchedTargets, currentColumn + 1, currentLine - 1, timeOffset);
				Skill.PointDestroy(touchedTargets, currentColumn, currentLine - 1, timeOffset);
			}
			skillTargets.AddRange(touchedTargets);
			// originalPosTargets stays index-aligned with skillTargets, so UpdateMove can lerp
			// each target from its start position.
			skillTargets.ForEach(x => originalPosTargets.Add(x.transform.localPosition));

			// this spam as well
			Skill.PointDestroy(touchedTargets, currentColumn, currentLine, DestroyDelay);

			//Calculate Validation
			SimpleSingleton <ScoreManager>.GetInstance.SimulateValidation(touchedTargets);
		}
		else
		{
			if (SpamScore > 0)
			{
				AddScore(SpamScore, BoardScoreUI.ScoreFrom.Skill);
			}
			//wait animation is over to execute again the skill
			isSkillExecuted = false;
		}
	}

	private void refreshLabel()
	{
		if (CountLabel != null && CountLabel.text != CountUntilExplode.ToString())
		{
			CountLabel.text = CountUntilExplode.ToString();
		}
	}

	private void UpdateMove()
	{
		if (executingSkill)
		{
			timer += Time.deltaTime;
			if (Move != null)
			{
				for (int i = 0; i < skillTargets.Count; ++i)
				{
					if (skillTargets[i] == null)
					{
						continue;
					}
					// Example: with DestroyDelay 1.2 and timer 0.6, the curve is sampled at 0.5;
					// targets already destroyed read as null and are skipped.
					float lerpFactor = Move.Evaluate(timer / DestroyDelay);
					Vector3 newPos = Vector3.Lerp(originalPosTargets[i], this.transform.localPosition, lerpFactor);
					skillTargets[i].transform.localPosition = newPos;
				}
			}
		}
	}

	private void Update()
	{
		UpdateMove();
		refreshLabel();
	}
}
