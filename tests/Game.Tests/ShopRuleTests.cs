/*
 * Tests the shop in process. OpenAtMyPage signs up, closes the how-to page and both news pages,
 * and opens a MainShop directly. The tests then call its button handlers and read its status, the
 * user's money and the text of the last confirm dialog. ItemRuleTests checks item counts and the
 * time item's combo window with no scene at all.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopRuleTests : InProcessStart
{
	MainShop OpenAtMyPage(MainShop.ShopType type)
	{
		// SignUp returns one string; split into lines, it feeds Run one command at a time.
		Run(Start.SignUp("Hanako").Split('\n'));
		Run("call TutorialDetail.CloseButtonClicked", "wait 2", "call NewsDetails.CloseButtonClick", "wait 1", "call NewsDetails.CloseButtonClick", "wait 1");
		return MainShop.Show(type, UICamera.mainCamera.gameObject);
	}

	static string LastMessage()
	{
		return Object.FindObjectsOfType<HYConfirmDialog>().Last().ContentLabel.text;
	}

	[Fact]
	public void TheCoinShopIsReadyOnceItsOffersCameAndTakesNoSecondExchangeWhileOneIsRefused()
	{
		MainShop shop = OpenAtMyPage(MainShop.ShopType.osaisen_submoney);
		Assert.Equal(NxShopBase.Status.SubMoneyShop_Initial, shop.status);
		// The coin shop stays in its initial status until a second passes for its offers to
		// arrive.
		Run("wait 1");
		Assert.Equal(NxShopBase.Status.SubMoneyShop_Ready, shop.status);

		// mc_003 is refused for want of crystals and opens the error dialog. Clicking mc_001 while
		// that dialog is open must still leave the coins at 100.
		shop.SubMoneyShop_PurchaseButtonClicked("mc_003");
		Assert.Equal(NxShopBase.Status.SubMoneyShop_ErrorDialog, shop.status);
		Assert.Equal("Common_Short_Crystal", LastMessage());
		shop.SubMoneyShop_PurchaseButtonClicked("mc_001");
		Run("wait 1");
		Assert.Equal(100, TELDAZAUser.User.submoney);
	}

	[Fact]
	public void ThePaidShopIsReadyOnceTheStoreKnowsItsProductsAndAFailedPurchaseAddsNothing()
	{
		PlayerPrefs.SetString("Birthday", new System.DateTime(1990, 5, 1).ToString());
		MainShop shop = OpenAtMyPage(MainShop.ShopType.naruko_money);
		Run("wait 1");
		Assert.Equal(NxShopBase.Status.MoneyShop_Ready, shop.status);

		shop.MoneyShop_PurchaseButtonClicked("com.examplegames.item002");
		Run("wait 1");
		Assert.Equal(NxShopBase.Status.MoneyShop_ErrorDialog, shop.status);
		Assert.Equal("Error_PurchaseFailed", LastMessage());
		// The failed purchase leaves the account's money equal to the shop's.
		Assert.Equal(shop.Money, TELDAZAUser.User.money);
	}
}

public class ItemRuleTests : LoopTest
{
	[Fact]
	public void TheItemsChosenForARoundAreSharedByEveryCountAndTheTimeItemWidensTheCombo()
	{
		BaseUserItemShop counts = BaseUserItemShop.FromDict(new List<object>
		{
			new Dictionary<string, object> { { "item_id", "is_000002" }, { "count", 3 } },
			new Dictionary<string, object> { { "item_id", "is_000099" }, { "count", 9 } },
			new Dictionary<string, object> { { "item_id", "is_000002" }, { "count", 2 } },
		});
		// is_000002 appears twice and the later count, 2, is the one read for the time item; Exp
		// maps to no item id.
		Assert.Equal(2, counts.GetUserItemCount(BaseUserItemShop.ItemType.Time));
		Assert.Equal(string.Empty, BaseUserItemShop.ItemTypeToItemId(BaseUserItemShop.ItemType.Exp));

		TELDAZAUser.UserItemShop = counts;
		// SetGameItem on a fresh instance changes the choice that counts reports, so the choice is
		// shared. With nothing chosen a 5-second combo window stays 5; with the time item it
		// becomes 5.5.
		new BaseUserItemShop().SetGameItem(false, false, false, false, false);
		Assert.Equal(5f, ConsumeItem.ConsumeItemComboTimeUp(5f));
		new BaseUserItemShop().SetGameItem(BaseUserItemShop.ItemType.Time, true);
		Assert.True(counts.IsGameItem(BaseUserItemShop.ItemType.Time));
		Assert.Equal(5.5f, ConsumeItem.ConsumeItemComboTimeUp(5f), 3);
		// Unset so the shared choice does not carry into other tests.
		counts.SetGameItem(BaseUserItemShop.ItemType.Time, false);
	}
}
