/*
 * Unit tests of the game's own data classes: parsing quest scripts, the default scripts a quest
 * falls back to, and saving and loading card data through PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class OwnClassTests : LoopTest
{
	[Fact]
	public void QuestScriptsAreParsedWhenTheQuestIsRead()
	{
		// A main script is subject, condition and value joined by slashes, and the value is read
		// as a number. The bonus script has no value, so no bonus quest is made.
		BaseQuest quest = BaseQuest.JsonToObject("{\"result\":true,\"entry\":{\"quest_id\":\"qt_010002\",\"main_script\":\"it_apple/GET_OVER/30\",\"bonus_script\":\"Jump/JUMP_UNDER\"}}");

		Assert.Equal("it_apple", quest.MainQuest.Subject);
		Assert.Equal("GET_OVER", quest.MainQuest.Condition);
		Assert.Equal(30, quest.MainQuest.Value);
		Assert.Null(quest.BonusQuest);
	}

	[Fact]
	public void TheDefaultScriptsWithEscapedSlashesParseToo()
	{
		// With no scripts in the entry, the quest falls back to its defaults.
		BaseQuest quest = BaseQuest.JsonToObject("{\"result\":true,\"entry\":{\"quest_id\":\"qt_010003\"}}");

		Assert.Equal("Distance", quest.MainQuest.Subject);
		Assert.Equal(500, quest.MainQuest.Value);
		Assert.Equal("JUMP_UNDER", quest.BonusQuest.Condition);
		// A value that is not a number makes the parse give null.
		Assert.Null(AQuest.ParseScript("Distance/RUN_OVER/far"));
	}

	[Fact]
	public void SavedCardsAreLoadedAgainAfterARestart()
	{
		// Clearing the cards first means InitializeCard begins from an empty table.
		TELDAZAUser.Cards = null;
		CardInformation.InitializeCard();
		TELDAZAUser.Cards["cr_000100"] = new Dictionary<string, string> { { "card_id", "cr_000100" }, { "name_jp", "Naru" }, { "rare", "3" } };
		TELDAZAUser.Cards["cr_000200"] = new Dictionary<string, string> { { "card_id", "cr_000200" }, { "name_jp", "Yaya" }, { "rare", "1" } };
		CardInformation.SaveCards();

		// Reloading PlayerPrefs drops anything held in memory, so the cards come from the saved
		// file in their saved order.
		PlayerPrefs.Reload();
		var loaded = CardInformation.LoadCards();

		Assert.Equal(new[] { "cr_000100", "cr_000200" }, loaded.Keys);
		Assert.Equal("Yaya", loaded["cr_000200"]["name_jp"]);
		Assert.Equal("3", loaded["cr_000100"]["rare"]);
	}
}
