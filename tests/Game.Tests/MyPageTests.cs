/*
 * MyPageTests runs the game several times on one account with different day arguments, checking
 * the daily bonus, the news topics, and the stage, information, shop and scrolling-text screens.
 * NewsPrefTests checks NewsPrefUtility's per-topic auto-open marks in PlayerPrefs against the
 * current topic list, including after a reload.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MyPageTests
{
	[Fact]
	public void MyPageShowsTheBonusOnceADayTheNewsAndEachMenu()
	{
		// A fresh Start with no account yet, unlike SignedUp.
		using (var start = new Start())
		{
			// A new player's my page goes straight into the first quest's story.
			string first = start.Run(Start.SignUp("Hanako") + "\nscreen", "2026-12-14");
			Assert.Contains("TextLable text=\"The festival starts tonight!\"", Start.Screen(first, 0));
			Assert.Contains("LabelCrystal text=\"5\"", Start.Screen(first, 0));
			start.SetProfile("tutorial", 0x41);

			// The first bonus ever is taken but not shown; the topics open one after the other, and the
			// first is marked not to open again.
			string second = start.Run(Start.Again + "screen\ncall NewsDetails.CheckButtonClick\ncall NewsDetails.CloseButtonClick\nwait 2\nscreen\n" +
				"call NewsDetails.CloseButtonClick\nwait 2\nscreen", "2026-12-15");
			// No bonus appears on any screen of this run.
			Assert.DoesNotContain("LoginBonusPrefab", second);
			Assert.Contains("ContentLabel text=\"The winter festival stages are open.\"", Start.Screen(second, 0));
			Assert.Contains("ContentLabel text=\"Thank you for waiting.\"", Start.Screen(second, 1));
			Assert.DoesNotContain("NewsDetailsPrefab", Start.Screen(second, 2));

			// The next day the bonus is shown, and its 200 coins are already in the account.
			string third = start.Run(Start.Again + "screen", "2026-12-16");
			string bonus = Start.Screen(third, 0);
			Assert.Contains("LoginBonusPrefab(Clone)", bonus);
			Assert.Contains("LabelCoin text=\"200\"", bonus);
			Assert.Equal(200, (int)start.Account["data"]["user"]["submoney"]);

			// A second start on the same day shows no bonus. Then the stage, information and shop
			// screens open, and waiting 200 lets the scrolling text appear.
			string fourth = start.Run(Start.Again + "screen\ncall NewsDetails.CloseButtonClick\nwait 2\n" +
				"call MyPageController.ButtonClick Stage\nwait 3\nscreen\ncall MyPageController.ButtonClick Other\nwait 2\n" +
				"call OtherMenu2Controller.InformationButtonClick\nwait 2\nscreen\ncall MyPageController.ButtonClick Shop\nwait 2\nscreen\nwait 200\nscreen", "2026-12-16");
			Assert.DoesNotContain("LoginBonusPrefab", fourth);
			Assert.Contains("ContentLabel text=\"Thank you for waiting.\"", Start.Screen(fourth, 0));
			Assert.Contains("stageIcon sprite=icon_c_01", Start.Screen(fourth, 1));
			string news = Start.Screen(fourth, 2);
			Assert.Contains("ContentLabel text=\"Winter festival\"", news);
			Assert.Contains("ContentLabel text=\"Maintenance done\"", news);
			Assert.Contains("CrystalShopLabel text=\"Shop_Gold_Title\"", Start.Screen(fourth, 3));
			Assert.Contains("MoveText text=\"Welcome to the puzzle.\"", Start.Screen(fourth, 4));
		}
	}
}

public class NewsPrefTests : LoopTest
{
	static BaseTopic Topic(string id)
	{
		// A topic needs only an id and a title here, and the title is "t" plus the id.
		return new BaseTopic(new Dictionary<string, object> { { "id", id }, { "title", "t" + id } });
	}

	[Fact]
	public void ATopicMarkedOffStaysOffAfterARestartAndOnlyTopicsStillListedAreKept()
	{
		TELDAZAUser.Topics = new List<BaseTopic> { Topic("1"), Topic("2") };
		NewsPrefUtility.SaveNewsPref("2", true);
		NewsPrefUtility.SaveNewsPref("1", false);
		// Saving and reloading PlayerPrefs stands for a restart.
		PlayerPrefs.Save();
		PlayerPrefs.Reload();

		Assert.True(NewsPrefUtility.IsAutoOpenOff("2"));
		Assert.False(NewsPrefUtility.IsAutoOpenOff("1"));

		TELDAZAUser.Topics = new List<BaseTopic> { Topic("1") };
		// The init runs while topic 2 is not listed, so its mark is dropped. Listing it again
		// afterwards shows it as not marked off.
		NewsPrefUtility.InitNewsPrefData();
		TELDAZAUser.Topics = new List<BaseTopic> { Topic("1"), Topic("2") };
		Assert.False(NewsPrefUtility.IsAutoOpenOff("2"));
	}
}
