/*
 * GachaTests plays whole draws in a running game, reading the dialogs and reveal screens as it
 * goes, and checks the money and cards left in the account. GachaRuleTests loads a gacha scene
 * directly, gives it a user and offers built in code, and calls GachaController itself. It also
 * parses a purchase's fuse JSON into before and after card lists.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class GachaTests
{
	const string ToTheGacha = Start.ToMyPage +
		"call MyPageController.ButtonClick Gacha\nwait 3\n";

	[Fact]
	public void OneDrawAndARowOfTenAreRevealedChargedAndKept()
	{
		using (Start start = Start.SignedUp())
		{
			// 2000 coins are enough for both rows of ten below, which are paid in coins.
			start.SetProfile("submoney", 2000);

			// The ten-row of offer #1 is refused for crystals. A single draw is then revealed and
			// its fuse confirmed. Offer #2's ten-row is drawn twice, with ten fuse dialogs
			// confirmed after each.
			string output = start.Run(ToTheGacha +
				// A row of ten and one costs more crystals than the player has.
				"call GachaBase.GachaButtonClick#1 1\nwait 1\ncall HYConfirmDialog.ConfirmClicked\nwait 1\nscreen\ncall HYConfirmDialog.CancelClicked\nwait 1\n" +
				"call GachaBase.GachaButtonClick#1 0\nwait 1\ncall HYConfirmDialog.ConfirmClicked\nwait 5\ndrag TapLabel\nwait 3\nscreen\n" +
				"tap CloseButton\nwait 3\ncall FuseDialog.ConfirmClicked\nwait 4\n" +
				"call MyPageController.ButtonClick Gacha\nwait 3\ncall GachaBase.GachaButtonClick#2 1\nwait 1\ncall HYConfirmDialog.ConfirmClicked\nwait 5\n" +
				"drag TapLabel\nwait 4\nscreen\n" + string.Concat(Enumerable.Repeat("call FuseDialog.ConfirmClicked\nwait 1\n", 10)) +
				"call GachaMovieController.BackButtonClicked\nwait 4\n" +
				// The offer's second row, at its second price.
				"call MyPageController.ButtonClick Gacha\nwait 3\nscreen\ncall GachaBase.GachaButtonClick#2 1\nwait 1\ncall HYConfirmDialog.ConfirmClicked\nwait 5\n" +
				"drag TapLabel\nwait 4\nscreen\n" + string.Concat(Enumerable.Repeat("call FuseDialog.ConfirmClicked\nwait 1\n", 10)) +
				"call GachaMovieController.BackButtonClicked\nwait 4", "2026-12-14");

			Assert.Contains("ContentLabel text=\"Common_Short_Crystal\"", Start.Screen(output, 0));
			Assert.Contains("BigCard\n    NameLabel text=\"", Start.Screen(output, 1));
			Assert.Equal(10, System.Text.RegularExpressions.Regex.Matches(Start.Screen(output, 2), "\n    Card[0-9]").Count);
			// The second row of offer #2 is priced at 850.
			Assert.Contains("price text=\"850\"", Start.Screen(output, 3));
			Assert.Equal(10, System.Text.RegularExpressions.Regex.Matches(Start.Screen(output, 4), "\n    Card[0-9]").Count);
			// My page opens four times: after signing in, after the single draw, and after each of
			// the two rows.
			Assert.Equal(4, Start.Count(output, "[scene] MyPage"));
			JsonData user = start.Account["data"]["user"];
			// Five crystals and the first day's one, less a draw's five.
			Assert.Equal(1, (int)user["money"]);
			// 2000 less 850 for the second row leaves 1150 before that row, so with 350 left the
			// first row cost 800.
			Assert.Equal(350, (int)user["submoney"]);
			JsonData cards = start.Account["data"]["cards"];
			// Adds 20 for each card beyond seven to the total exp of all cards; the expected 220
			// is 20 times eleven.
			int drawnExp = Enumerable.Range(0, cards.Count).Sum(i => (int)cards[i]["exp"]) + 20 * (cards.Count - 7);
			Assert.Equal(20 * 10 + 20, drawnExp);
		}
	}
}

public class GachaRuleTests : LoopTest
{
	[Fact]
	public void ADrawThePlayerCannotPayForOffersTheShopOfItsCurrencyInsteadOfBuying()
	{
		EngineLoop.RegisterScene("Gacha", new[] { typeof(GachaController), typeof(UICamera), typeof(Camera) });
		EngineLoop.LoadScene("Gacha");
		// The player holds 4 crystals and 100 coins.
		TELDAZAUser.User = new BaseUser { money = 4, submoney = 100 };
		// One coin draw costs 100, which the player can pay, but the ten-row (index 1) costs 800
		// the first time. One crystal draw costs 5, one more than the player has.
		var coins = new BaseGachaData(new Dictionary<string, object> { { "gacha_id", "2" }, { "submoney", "100" },
			{ "count_price", new List<object> { new Dictionary<string, object> { { "count", "10" }, { "submoney_1st_price", "800" }, { "submoney", "900" } } } } });
		var crystals = new BaseGachaData(new Dictionary<string, object> { { "gacha_id", "1" }, { "money", "5" } });
		var commands = new Player.Commands(new StringWriter());

		Object.FindObjectOfType<GachaController>().GachaButtonClicked(coins, 1);
		commands.Run("call HYConfirmDialog.ConfirmClicked");
		// Last picks the newest dialog, the one the refusal opened.
		Assert.Equal("Common_Short_Gold", Object.FindObjectsOfType<HYConfirmDialog>().Last().ContentLabel.text);
		Object.FindObjectOfType<GachaController>().GachaButtonClicked(crystals, 0);
		commands.Run("call HYConfirmDialog.ConfirmClicked");
		Assert.Equal("Common_Short_Crystal", Object.FindObjectsOfType<HYConfirmDialog>().Last().ContentLabel.text);
	}

	[Fact]
	public void APurchasesEndIsReadAsEachCardBeforeAndAfterItsFuse()
	{
		// Card 6 goes from level 1 to level 2 with one piece fewer, and it carries fuse_flg 1 only
		// in the after list.
		string json = "{\"result\": true, \"entry\": {\"fuse\": {" +
			"\"before\": [{\"card_sid\": 8, \"card_id\": \"cr_000302\", \"lv\": 1, \"exp\": 0, \"fuse_flg\": 0}, {\"card_sid\": 6, \"card_id\": \"cr_000102\", \"lv\": 1, \"exp\": 60, \"card_piece\": 25, \"card_bright\": 1.2}], " +
			"\"after\": [{\"card_sid\": 8, \"card_id\": \"cr_000302\", \"lv\": 1, \"exp\": 0, \"fuse_flg\": 0}, {\"card_sid\": 6, \"card_id\": \"cr_000102\", \"lv\": 2, \"exp\": 80, \"card_piece\": 24, \"card_bright\": 1.3, \"fuse_flg\": 1}]}}}";

		List<GachaFuseBase> before = GachaFuseBase.BeforeJsonToList(json), after = GachaFuseBase.AfterJsonToList(json);

		// The numeric card_sid values come back as strings.
		Assert.Equal(new[] { "8", "6" }, before.Select(c => c.card_sid));
		// The 0 and 1 fuse flags are read as bools.
		Assert.Equal(new[] { false, true }, after.Select(c => c.fuse_flg));
		Assert.Equal(new[] { 1, 2 }, new[] { before[1].lv, after[1].lv });
		Assert.Equal(24, after[1].card_piece);
		Assert.Equal(1.3f, after[1].card_bright);
		// A failed result gives an empty list rather than an error.
		Assert.Empty(GachaFuseBase.AfterJsonToList("{\"result\": false}"));
	}
}
