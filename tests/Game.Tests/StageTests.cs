/*
 * Checks stage choice in three ways. StageTests pipes command scripts into a separate game process
 * for a signed-up player, then reads the printed screens and the server state file.
 * StageButtonTests builds stories and quests by hand in a scene it loads in-process and inspects
 * the calendar's buttons. StageRuleTests signs up in-process and runs the quest details routine
 * directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests
{
	/// <summary>
	/// Extends the returning start that reaches my page: it opens the stage list, then calls the
	/// stage button's click handler, with a wait after each step so the scene can settle.
	/// </summary>
	internal const string ToTheStage = Start.ToMyPage +
		"call MyPageController.ButtonClick Stage\nwait 3\n" +
		"call StageSelectButton.OnClickButton@1\nwait 1.5\n";

	[Fact]
	public void AChosenStagePlaysItsStoryThenStartsTheRoundOnItsStamina()
	{
		using (Start start = Start.SignedUp())
		{
			string output = start.Run(ToTheStage + "drag Frame\nwait 0.2\nscreen\ndrag Frame\nwait 0.5\nscreen\n" +
				"wait 2\ndrag Frame\nwait 2\nscreen\ndrag Frame\nwait 2\nscreen\ncall StageInfomationPanel.StartButtonClicked\nwait 4", "2026-12-14");

			// A tap while a line is typed shows it whole; the next tap turns the page.
			Assert.Contains("TextLable text=\"The festival starts tonight!\"", Start.Screen(output, 0));
			Assert.Contains("TextLable text=\"Let's", Start.Screen(output, 1));
			// Screens 1 and 2 are joined, so the sprite may show on either one.
			Assert.Contains("RightImage sprite=yaya_01_01", Start.Screen(output, 2) + Start.Screen(output, 1));
			// The third page changes the left character.
			Assert.Contains("LeftImage sprite=naru_01_02", Start.Screen(output, 2));
			Assert.Contains("titleLabel text=\"First sparks\"", Start.Screen(output, 3));
			Assert.Contains("[scene] GameLoading", output);
			Assert.Contains("[scene] Main", output);
			// The account is read back from the server state file after the process has ended.
			Assert.Equal(9, (int)start.Account["data"]["user"]["sta"]);
		}
	}

	[Fact]
	public void WithoutTheStaminaTheRoundDoesNotStartAndTheStaminaShopIsOffered()
	{
		using (Start start = Start.SignedUp())
		{
			// This is written to the server state file before the run, so the start loads a
			// profile with no stamina.
			start.SetProfile("sta", 0);

			string output = start.Run(ToTheStage + "wait 3\ndrag Frame\nwait 2\ndrag Frame\nwait 2\ndrag Frame\nwait 2\n" +
				"call StageInfomationPanel.StartButtonClicked\nwait 2\nscreen", "2026-12-14");

			Assert.Contains("ContentLabel text=\"SHOP_STAMINA_BUY_MESSAGE\"", Start.Screen(output, 0));
			// No GameLoading line means the round's loading never began.
			Assert.DoesNotContain("[scene] GameLoading", output);
		}
	}
}

public class StageButtonTests : LoopTest
{
	static BaseQuest Quest(string id, int day, int status, int best)
	{
		return BaseQuest.FromDict(new Dictionary<string, object> { { "quest_id", id }, { "day", day.ToString() }, { "status", status.ToString() },
			{ "best_score", best.ToString() }, { "rank_1", "1000" }, { "rank_2", "3000" }, { "rank_3", "6000" }, { "icon", "icon_c_02" } });
	}

	[Fact]
	public void OnlyOpenQuestsGetAButtonWithTheirNewMarkAndFlowersAndLockedStoriesGetNoArrow()
	{
		EngineLoop.RegisterScene("Stages", new[] { typeof(StageSelectController) });
		EngineLoop.LoadScene("Stages");
		var open = new BaseStory { Id = "st_1", Month = 4 };
		open.Quests = new List<BaseQuest> { Quest("q1", 1, 5, 3000), Quest("q2", 8, 1, 0), Quest("q3", 15, 0, 0) };
		TELDAZAUser.Storys = new List<BaseStory> { open, new BaseStory { Id = "st_2", Month = 7, Locked = true } };

		StageSelectTop top = Object.FindObjectOfType<StageSelectTop>();
		top.CreateCalendar(open);

		List<StageSelectButton> withQuest = Object.FindObjectsOfType<StageSelectButton>().Where(b => b.quest != null).ToList();
		Assert.Equal(new[] { "q1", "q2" }, withQuest.Select(b => b.quest.quest_id));
		Assert.False(withQuest[0].newSprite.activeSelf);
		Assert.True(withQuest[1].newSprite.activeSelf);
		// q1's best of 3000 reaches rank_1 (1000) and equals rank_2 (3000) but falls short of
		// rank_3 (6000), so two of the three flowers show.
		Assert.Equal(new[] { true, true, false }, withQuest[0].sakuraOn.Select(s => s.gameObject.activeSelf));
		Assert.False(top.nextMonthButton.activeSelf);
		Assert.False(top.backMonthButton.activeSelf);
	}
}

public class StageRuleTests : InProcessStart
{
	[Fact]
	public void AQuestsDetailsFromTheServerFillTheQuestAskedFor()
	{
		Run(Start.SignUp("Hanako").Split('\n'));
		var quest = new BaseQuest { quest_id = "qt_100101" };
		// The routine is expected to fill the quest it is given, so the test keeps that reference
		// and reads it after the wait.
		MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.GetQuestDetailsRoutine(quest));
		Run("wait 1");

		Assert.Equal("First sparks", quest.title);
		Assert.Equal(6000, quest.rank_3);
	}
}
