/*
 * Plays shop journeys through a full Start. From my page it spends crystals on stamina, a deck and
 * coins, and goes through the paid shop's age check. It then makes a purchase that fails and reads
 * the screens and the saved account.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class ShopTests
{
	const string ToTheShop = Start.ToMyPage + "call MyPageController.ButtonClick Shop\nwait 3\n";
	/// <summary>
	/// Types a birth year and month before confirming, unlike the first test's earlier confirm of
	/// an empty date.
	/// </summary>
	const string ToThePaidShop = "call MypageShopController.CrystalBuyButtonClicked\nwait 1\ntype LabelYear 1990\ntype LabelMonth 5\ncall AgeCheck.ConfirmClicked\nwait 5\n";

	[Fact]
	public void StaminaAndADeckFromTheShopMenuThenThePaidShopAsksTheAgeListsTheProductsAndAPurchaseEndsUnpaid()
	{
		using (Start start = Start.SignedUp())
		{
			start.SetProfile("sta", 3);
			// Run twice: first it recovers the stamina set to 3; after the deck it finds the
			// crystals short and is cancelled.
			const string stamina = "call MypageShopController.StaminaRepairButtonClicked\nwait 1\ncall HYConfirmDialog.ConfirmClicked\nwait 4\nscreen\n";
			// Screens in order: stamina recovered, crystals short, team edit with its decks, empty
			// age check refused, paid shop, failed purchase, help page.
			string output = start.Run(ToTheShop + stamina + "call HYConfirmDialog.ConfirmClicked\nwait 1\n" +
				"call MypageShopController.ExtendTeamButtonClicked\nwait 1\ncall HYConfirmDialog.ConfirmClicked\nwait 4\n" + stamina + "call HYConfirmDialog.CancelClicked\nwait 1\n" +
				"call MyPageController.ButtonClick Chara\nwait 3\ncall TutorialDetail.CloseButtonClicked\nwait 1\n" +
				"call MypageCharaController.TeamEditButtonClicked\nwait 3\ncall TutorialDetail.CloseButtonClicked\nwait 1\nscreen\ncall MyPageController.ButtonClick Shop\nwait 3\n" +
				"call MypageShopController.CrystalBuyButtonClicked\nwait 1\ncall AgeCheck.ConfirmClicked\nwait 1\nscreen\n" +
				"call HYConfirmDialog.ConfirmClicked\nwait 1\n" + ToThePaidShop + "screen\n" +
				"call ShopItemTop.ClickBuyButton#5\nwait 1\ncall HYConfirmDialog.ConfirmClicked\nwait 3\nscreen\ncall HYConfirmDialog.ConfirmClicked\n" +
				"call MainShop.ReturnButtonClick\nwait 1\ncall MyPageController.ButtonClick Other\nwait 3\ncall OtherMenu2Controller.HelpButtonClick\nwait 3\n" +
				"call OtherMenuDetailController.NarukoInformationClick\nwait 3\nscreen", "2026-12-14");

			// A crystal recovers the stamina, five buy a deck, and then the crystals run short.
			Assert.Contains("ContentLabel text=\"SHOP_STAMINA_RECOVER_MESSAGE\"", Start.Screen(output, 0));
			Assert.Contains("LabelStamina text=\"\"", Start.Screen(output, 0));
			Assert.Contains("ContentLabel text=\"Common_Short_Crystal\"", Start.Screen(output, 1));
			Assert.Equal(3, Start.Count(Start.Screen(output, 2), "UserDeckPrefab(Clone)"));
			JsonData user = start.Account["data"]["user"];
			Assert.Equal(10, (int)user["sta"]);
			Assert.Equal(3, start.Account["data"]["decks"].Count);
			// An empty date is refused.
			Assert.Contains("ContentLabel text=\"AGECHECK_ERROR_CONTENT\"", Start.Screen(output, 3));
			string shop = Start.Screen(output, 4);
			Assert.Contains("titleLabel text=\"Shop_Gold_Title\"", shop);
			Assert.Contains("ItemNum text=\"60\"", shop);
			Assert.Contains("ContentLabel text=\"Error_PurchaseFailed\"", Start.Screen(output, 5));
			// One crystal for stamina and five for the deck use them all, and the failed purchase
			// adds none.
			Assert.Equal(0, (int)user["money"]);
			Assert.Contains("NarukoInformationyPrefab(Clone)\n      titleLabel text=\"BarukoInformation_TITLE\"", Start.Screen(output, 6));
		}
	}

	[Fact]
	public void TheCoinShopExchangesCrystalsAndSendsAPlayerShortOfThemToThePaidShop()
	{
		using (Start start = Start.SignedUp())
		{
			// Item #2 is bought, item #5 then finds the crystals short, and confirming that dialog
			// opens the paid shop's age check.
			string output = start.Run(ToTheShop + "call MypageShopController.CoinBuyButtonClicked\nwait 3\nscreen\n" +
				"call ShopItemTop.ClickBuyButton#2\nwait 1\ncall HYConfirmDialog.ConfirmClicked\nwait 3\n" +
				"call ShopItemTop.ClickBuyButton#5\nwait 1\ncall HYConfirmDialog.ConfirmClicked\nwait 2\nscreen\ncall HYConfirmDialog.ConfirmClicked\nwait 2\nscreen", "2026-12-14");

			Assert.Contains("ItemNum text=\"550\"", Start.Screen(output, 0));
			Assert.Contains("ContentLabel text=\"Common_Short_Crystal\"", Start.Screen(output, 1));
			Assert.Contains("AgeCheck(Clone)", Start.Screen(output, 2));
			JsonData user = start.Account["data"]["user"];
			// 550 of the 650 coins come from item #2, shown on screen 0, and one crystal remains.
			Assert.Equal(1, (int)user["money"]);
			Assert.Equal(650, (int)user["submoney"]);
		}
	}

	[Fact]
	public void AnItemBoughtBeforeARoundIsUsedInIt()
	{
		using (Start start = Start.SignedUp())
		{
			// The first tap on ItemButton1 buys the item and the confirm settles it; the second
			// tap comes before the round starts.
			string output = start.Run(StageTests.ToTheStage + "wait 3\ndrag Frame\nwait 2\ndrag Frame\nwait 2\ndrag Frame\nwait 2\ndrag Frame\nwait 2\n" +
				"tap ItemButton1\nwait 1\ncall HYConfirmDialog.ConfirmClicked\nwait 3\ntap ItemButton1\nwait 1\n" +
				"call StageInfomationPanel.StartButtonClicked\nwait 9\nscreen", "2026-12-14");

			// The skill gauges start full, so each character's skill piece is on the board at once.
			Assert.Equal(5, Start.Count(Start.Screen(output, 0), "CharacterSkillPiecePrefab(Clone)"));
			JsonData user = start.Account["data"]["user"], items = start.Account["data"]["shop_items"];
			// The purchase took all the coins and the round used the item, so both read 0.
			Assert.Equal(0, (int)user["submoney"]);
			Assert.Equal(0, (int)items[0]["count"]);
		}
	}
}
