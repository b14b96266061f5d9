/*
 * Covers mail, rankings and support. SocialTests drive the whole player through Start and check
 * screens and the saved account. SocialRuleTests load a Mail scene or parse server JSON in process
 * and check the objects directly.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class SocialTests
{
	[Fact]
	public void OneMailIsCollectedAndThenTheRestAllAtOnce()
	{
		using (Start start = Start.SignedUp())
		{
			// Screen 0 shows three mails waiting, screen 1 two after one is collected, and screen
			// 2 follows collect-all.
			string output = start.Run(Start.ToMyPage + "screen\ncall MyPageController.MailButtonClick\nwait 3\ncall MailCell.GetButtonClick#1\nwait 1\n" +
				"call HYConfirmDialog.ConfirmClicked\nwait 3\nscreen\ncall MailController.AllMailGetButtonClick\nwait 1\ncall HYConfirmDialog.ConfirmClicked\nwait 4\nscreen", "2026-12-14");

			Assert.Contains("MailBatch text=\"3\"", Start.Screen(output, 0));
			Assert.Contains("MailBatch text=\"2\"", Start.Screen(output, 1));
			// An indented "Mail_" text marks a mail row, so none may remain.
			Assert.DoesNotContain("\n        Mail_", Start.Screen(output, 2));
			JsonData data = start.Account["data"];
			Assert.Equal(0, data["mail"].Count);
			// Each sum is the starting amount plus what the mails gave, and the last card in the
			// list came from a mail.
			Assert.Equal(100 + 300, (int)data["user"]["submoney"]);
			Assert.Equal(6 + 3, (int)data["user"]["money"]);
			Assert.Equal("cr_000302", (string)data["cards"][data["cards"].Count - 1]["card_id"]);
		}
	}

	[Fact]
	public void TheRankingsShowThePlayerAmongTheOthersTheTopTenAndTheRewards()
	{
		using (Start start = Start.SignedUp())
		{
			// A cleared first quest with a 5000 best and 500 event points gives the player entries
			// in both rankings.
			start.Change(data => data["quests"]["qt_100101"] = JsonMapper.ToObject("{\"status\": 5, \"best_score\": 5000, \"best_combos\": 7, \"best_piece\": 42}"));
			start.Change(data => data["event_points"]["ev_000001"] = 500);
			string output = start.Run(Start.ToMyPage + "call MyPageController.RankingButtonClicked\nwait 3\ncall EventRankTransition.NormalRankingButtonClick\nwait 3\nscreen\n" +
				"call RankingPanel.TabButtonClicked 1\nwait 1\nscreen\ncall RankingPanel.TabButtonClicked 2\nwait 1\nscreen\n" +
				"call RankingPanel.CloseButtonClicked\nwait 1\ncall MyPageController.RankingButtonClicked\nwait 3\ncall EventRankTransition.EventRankingButtonClick\nwait 3\n" +
				"call EventRankingPanel.TabButtonClicked 1\nwait 1\nscreen", "2026-12-14");

			// Third among the others: the third trophy.
			Assert.Matches("UserRank0 sprite=ranking_03\n(.*\n){0,6}.*UserName text=\"Hanako\"", Start.Screen(output, 0));
			// Tab 1 lists five players, and tab 2 lists none but shows two reward tiers.
			Assert.Equal(5, Start.Count(Start.Screen(output, 1), " UserName text="));
			Assert.DoesNotContain(" UserName text=", Start.Screen(output, 2));
			Assert.Equal(2, Start.Count(Start.Screen(output, 2), "RankRewardListPrefab(Clone)"));
			// The event ranking must hold both a 640 entry and the player's 500.
			Assert.Contains("UserName text=\"Ren\"\n              UserScore text=\"640\"", Start.Screen(output, 3));
			Assert.Contains("UserName text=\"Hanako\"\n              UserScore text=\"500\"", Start.Screen(output, 3));
		}
	}

	[Fact]
	public void AnEmptySupportMessageIsRefusedAWrittenOneIsSentAndAReplyOpens()
	{
		using (Start start = Start.SignedUp())
		{
			// The first send has no text and is refused with Contact_Text. The typed one,
			// ampersand included, is sent and must be saved on the server word for word.
			string output = start.Run(Start.ToMyPage + "call MyPageController.ButtonClick Other\nwait 3\ncall OtherMenu2Controller.ContactButtonClick\nwait 3\n" +
				"call ContactController.ContactButtonClick\nwait 1\nscreen\ncall HYConfirmDialog.ConfirmClicked\nwait 1\n" +
				"type InputLabel The stamina bar & the clock look full.\ncall ContactController.ContactButtonClick\nwait 2\nscreen\ncall HYConfirmDialog.ConfirmClicked\nwait 1\n" +
				"call ContactController.GetResButtonClick\nwait 3\ntap ResPrefab(Clone)\nwait 2\nscreen", "2026-12-14");

			Assert.Contains("ContentLabel text=\"Contact_Text\"", Start.Screen(output, 0));
			Assert.Contains("ContentLabel text=\"SUPPORT_SENDOK_CONTENT\"", Start.Screen(output, 1));
			Assert.Contains("ReplyLabel text=\"Thank you for writing.\\nIt comes back on the next screen.\\n\\n\"", Start.Screen(output, 2));
			JsonData support = start.Account["data"]["support"];
			Assert.Equal("The stamina bar & the clock look full.", (string)support[1]["word"]);
			// Tapping the reply row leaves entry 0 marked read.
			Assert.Equal(1, (int)support[0]["read_flg"]);
		}
	}
}

public class SocialRuleTests : LoopTest
{
	[Fact]
	public void CollectingAllTakesOnlyUnreadGiftsAndWithNoneSaysSoWithoutAsking()
	{
		// The scene holds only the controller and the cameras, and two mail cells are hung under
		// it by hand.
		EngineLoop.RegisterScene("Mail", new[] { typeof(MailController), typeof(UICamera), typeof(Camera) });
		EngineLoop.LoadScene("Mail");
		var controller = Object.FindObjectOfType<MailController>();
		// The first mail is already read and the second is of type 0, so collect-all finds no
		// unread gift. It reports Mail_NoReadMessage and never opens the communicating panel.
		foreach (var mail in new[] { "{\"message_id\": \"1\", \"type\": \"1\", \"read\": \"1\"}", "{\"message_id\": \"2\", \"type\": \"0\", \"read\": \"0\"}" })
		{
			var cell = Placeholders.Make("Mail", controller.gameObject).AddComponent<MailCell>();
			cell.BaseMail = new BaseMail(Prime31.JsonExtensions.dictionaryFromJson(mail));
		}
		// The printed output goes to a StringWriter that is never read, since the asserts look at
		// the dialog and panel directly.
		var commands = new Player.Commands(new System.IO.StringWriter());

		commands.Run("call MailController.AllMailGetButtonClick");
		commands.Run("call HYConfirmDialog.ConfirmClicked");
		Assert.Equal("Mail_NoReadMessage", Object.FindObjectsOfType<HYConfirmDialog>().Last().ContentLabel.text);
		Assert.False(CommunicatingPanel.IsActive());
	}

	[Fact]
	public void RankingRowsComeInRankOrderAndRewardTiersWithTheirItems()
	{
		// Rows arrive with rank 4 before rank 1 and numbers as strings. The asserts expect them
		// ordered by rank, with score and level read as numbers.
		BaseRank rank = BaseRank.JsonToObject("{\"result\": true, \"entry\": {\"best_score\": \"5000\", \"ranking\": [" +
			"{\"nickname\": \"Mio\", \"best_score\": \"4100\", \"ranking\": \"4\", \"leader_cd\": \"cr_000301\", \"lv\": \"2\"}, " +
			"{\"nickname\": \"Aoi\", \"best_score\": \"9800\", \"ranking\": \"1\", \"leader_cd\": \"cr_000102\"}]}}");
		BaseRankReward rewards = BaseRankReward.JsonToObject("{\"result\": true, \"entry\": {\"week_start_dt\": \"2026-12-14 00:00:00\", \"rewards\": [" +
			"{\"rank_start\": 1, \"rank_end\": 1, \"items\": [{\"item_id\": \"it_000001\", \"count\": 10}]}, " +
			"{\"rank_start\": 2, \"rank_end\": 10, \"items\": [{\"item_id\": \"it_000001\", \"count\": 5}, {\"item_id\": \"it_000002\", \"count\": 500}]}]}}");

		Assert.Equal(5000, rank.weeklyScore);
		Assert.Equal(new[] { "Aoi", "Mio" }, rank.list.Select(r => r.nickName));
		Assert.Equal(new[] { 9800, 4100 }, rank.list.Select(r => r.score));
		Assert.Equal(2, rank.list[1].LeaderCard.lv);
		// The week start is read as a date at midnight, while tier start ranks and item counts
		// stay strings.
		Assert.Equal(new System.DateTime(2026, 12, 14), rewards.start_dt);
		Assert.Equal(new[] { "1", "2" }, rewards.list.Select(t => t.rankStart));
		Assert.Equal(new[] { "it_000001", "it_000002" }, rewards.list[1].ItemsList.Select(i => i.itemID));
		Assert.Equal("500", rewards.list[1].ItemsList[1].itemCount);
	}
}
