/*
 * Plays the built player end to end through Start. Each test signs a player up and joins command
 * strings that reach the first round. It clears the board column by column and prints screens,
 * then checks the printed text and the account the server saved.
 */
using System.Linq;
using LitJson;
using Xunit;

public class RoundTests
{
	/// <summary>The first round opens on its three how-to pages; closing them starts it.</summary>
	internal const string PastTheHowTo = "wait 4\ncall TutorialDetail.CloseButtonClicked\nwait 1\ncall TutorialDetail.CloseButtonClicked\nwait 1\n" +
		"call TutorialDetail.CloseButtonClicked\nwait 8\n";
	/// <summary>
	/// After four frame drags comes the start button; the first test swaps the nine-second wait
	/// after it for the how-to steps.
	/// </summary>
	internal const string ToTheRound = StageTests.ToTheStage + "wait 3\ndrag Frame\nwait 2\ndrag Frame\nwait 2\ndrag Frame\nwait 2\ndrag Frame\nwait 2\n" +
		"call StageInfomationPanel.StartButtonClicked\nwait 9\n";

	/// <summary>Drags down each column of the map, whose columns are one colour each.</summary>
	static string ClearTheColumns()
	{
		// For column 2 this gives "drag HexPrefab(Clone)2-0 … HexPrefab(Clone)2-5" and a
		// 2.5-second wait, so each column goes as one six-chain.
		return string.Concat(Enumerable.Range(0, 7).Select(c =>
			"drag " + string.Join(" ", Enumerable.Range(0, 6).Select(l => "HexPrefab(Clone)" + c + "-" + l)) + "\nwait 2.5\n"));
	}

	[Fact]
	public void ClearedTilesRaiseTheScoreAndAtTimeUpTheResultIsShownAndSaved()
	{
		using (Start start = Start.SignedUp())
		{
			// The first round's how-to pages are still to read.
			start.SetProfile("tutorial", 0x40);
			// Screen 0 comes after the columns clear, screen 1 after the 60-second wait brings
			// time up and the result, and screen 2 after the result's next button.
			string output = start.Run(ToTheRound.Replace("wait 9\n", PastTheHowTo) + ClearTheColumns() +
				"screen\nwait 60\nscreen\ncall ResultPanel.NextButtonClicked\nwait 4\nscreen", "2026-12-14");

			string score = Start.Screen(output, 0).Split('\n').First(l => l.Contains("ScoreLabel text="));
			Assert.NotEqual("    ScoreLabel text=\"0\"", score);
			string result = Start.Screen(output, 1).Substring(Start.Screen(output, 1).IndexOf("ResultPrefab(Clone)"));
			// The result prints the score without thousands commas, so the label's text is
			// compared with them removed.
			Assert.Contains(score.Trim().Replace(",", ""), result);
			Assert.Contains("BonusOsaisenLabel text=\"100\"", result);
			JsonData saved = start.Account["data"]["quests"]["qt_100101"];
			Assert.Equal(int.Parse(score.Split('"')[1].Replace(",", "")), (int)saved["best_score"]);
			Assert.Equal(5, (int)saved["status"]);
			// The seeded event is open on the day: the score counts toward its points.
			Assert.Equal((int)saved["best_score"], (int)start.Account["data"]["event_points"]["ev_000001"]);
			// The rewards of the round and of the how-to pages read first.
			Assert.Equal(100 + 50 + 100 + 500, (int)start.Account["data"]["user"]["submoney"]);
			Assert.Contains("[scene] MyPage", output);
			Assert.Contains("ItemLabel0 text=\"Crystalx5\"", Start.Screen(output, 2));
		}
	}

	[Fact]
	public void AFullSkillGaugeBringsASkillPieceWhoseTapPlaysTheCharactersSkill()
	{
		using (Start start = Start.SignedUp())
		{
			// The seven six-chains fill the skill gauge. Dragging the skill piece shows the cut-in
			// on the screen half a second later, and three seconds on it is gone.
			string output = start.Run(ToTheRound + ClearTheColumns() + "drag CharacterSkillPiecePrefab(Clone)\nwait 0.5\nscreen\nwait 3\nscreen", "2026-12-14");

			Assert.Contains("skillCutInPrefab(Clone) text=\"Naru\"", Start.Screen(output, 0));
			Assert.Contains("Character texture=cutin_naru", Start.Screen(output, 0));
			Assert.DoesNotContain("skillCutInPrefab", Start.Screen(output, 1));
		}
	}

	[Fact]
	public void AMissedTargetOffersAContinueThatCostsACrystalAndGivesTenSeconds()
	{
		using (Start start = Start.SignedUp())
		{
			// With no drags, the 62-second wait ends the round short of the 1000 target. The
			// continue adds ten seconds, so the panel is away after 5 seconds and back after 12
			// more.
			string output = start.Run(ToTheRound + "wait 62\nscreen\ncall ContinuPanel.ContinueButtonButtonClicked\nwait 5\nscreen\nwait 12\nscreen\n" +
				"call ContinuPanel.BackButtonClicked\nwait 4", "2026-12-14");

			Assert.Contains("TargetScoreLabel text=\"1000\"", Start.Screen(output, 0));
			Assert.DoesNotContain("ContinuePrefab", Start.Screen(output, 1));
			Assert.Contains("ContinuePrefab", Start.Screen(output, 2));
			// One crystal paid for the continue, and the quest is saved with status 2 rather than
			// the 5 a cleared round gets.
			Assert.Equal(5, (int)start.Account["data"]["user"]["money"]);
			Assert.Equal(2, (int)start.Account["data"]["quests"]["qt_100101"]["status"]);
			Assert.Contains("[scene] MyPage", output);
		}
	}
}
