/*
 * Checks card and deck rules against a three-card table: which owned card fills each deck slot,
 * how the comparers order cards, and what lessons cost. The constructor swaps in the table and
 * Dispose restores it and the owned list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CardRuleTests : LoopTest
{
	/// <summary>
	/// Field initializers run before the constructor body, so these hold the app's tables before
	/// the test's table replaces them.
	/// </summary>
	readonly Dictionary<string, Dictionary<string, string>> cardsBefore = TELDAZAUser.Cards;
	readonly List<BaseCard> ownedBefore = TELDAZAUser.OwnCards;

	public CardRuleTests()
	{
		TELDAZAUser.Cards = new Dictionary<string, Dictionary<string, string>>
		{
			{ "cr_000101", new Dictionary<string, string> { { "card_id", "cr_000101" }, { "name_en", "naru_Naru" }, { "rare", "1" } } },
			{ "cr_000102", new Dictionary<string, string> { { "card_id", "cr_000102" }, { "name_en", "naru_Yukata" }, { "rare", "2" } } },
			{ "cr_000201", new Dictionary<string, string> { { "card_id", "cr_000201" }, { "name_en", "yaya_Yaya" }, { "rare", "1" } } },
		};
	}

	public override void Dispose()
	{
		// The app reads its card table once a run: the next test finds it as it was.
		TELDAZAUser.Cards = cardsBefore;
		TELDAZAUser.OwnCards = ownedBefore;
		base.Dispose();
	}

	static BaseCard Card(int uniq, string id, int lv)
	{
		return BaseCard.DictToObject(new Dictionary<string, object> { { "card_id", id }, { "card_uniq_id", uniq }, { "lv", lv } });
	}

	[Fact]
	public void ADeckFindsItsCardsAmongTheOwnedOnesAndAnEmptyOrUnownedSlotHoldsNone()
	{
		List<BaseCard> owned = new List<BaseCard> { Card(1, "cr_000101", 1), Card(2, "cr_000201", 1) };
		TELDAZAUser.OwnCards = owned;
		// card_2_id -1 marks an empty slot, 9 names a card nobody owns and card_4_id is absent, so
		// slots 1, 3 and 4 come back null.
		var deck = new BaseDeck(new Dictionary<string, object> { { "deck_id", 3 }, { "leader_card_id", 1 }, { "card_1_id", 2 }, { "card_2_id", -1 }, { "card_3_id", 9 }, { "main_flg", 1 } });

		// Slots go card 1, card 2, leader, card 3, card 4 across the screen.
		Assert.Same(owned[1], deck.getBaseCard(0));
		Assert.Null(deck.getBaseCard(1));
		Assert.Same(owned[0], deck.getBaseCard(2));
		Assert.Null(deck.getBaseCard(3));
		Assert.Null(deck.getBaseCard(4));
		Assert.True(deck.IsMainDeck);
	}

	[Fact]
	public void CardsSortByRarityLevelTypeOrOwnedIdThenByCardAndOwnedIdEitherWay()
	{
		var cards = new List<BaseCard> { Card(1, "cr_000201", 3), Card(2, "cr_000101", 1), Card(3, "cr_000102", 3), Card(4, "cr_000101", 3) };

		// Cards 2 and 4 share cr_000101 and rarity 1, so their owned ids decide: rarity 1 gives 2,
		// 4, then 1 (cr_000201), then 3 at rarity 2; false reverses every key.
		Assert.Equal(new[] { 2, 4, 1, 3 }, Sorted(cards, new CardRareFirst(true)));
		Assert.Equal(new[] { 3, 1, 4, 2 }, Sorted(cards, new CardRareFirst(false)));
		// Card 2 alone has level 1; the level 3 cards follow by card id: 4, 3, 1.
		Assert.Equal(new[] { 2, 4, 3, 1 }, Sorted(cards, new CardLvFirst(true)));
		Assert.Equal(new[] { 2, 4, 3, 1 }, Sorted(cards, new CardTypeFirst(true)));
		Assert.Equal(new[] { 4, 3, 2, 1 }, Sorted(cards, new CardUniqIdFirst(false)));
	}

	static int[] Sorted(List<BaseCard> cards, BaseCardComparer order)
	{
		var sorted = new List<BaseCard>(cards);
		sorted.Sort(order);
		return sorted.Select(c => c.card_uniq_id).ToArray();
	}

	[Fact]
	public void ALessonCostsTheTablesExperienceBetweenTheLevelsAtItsRateUpToTheTopLevel()
	{
		EngineLoop.RegisterScene("Lesson", new[] { typeof(LessonController) }, new[] { typeof(LessonLevelUp) });
		EngineLoop.LoadScene("Lesson");
		// The cost is submoney times the experience between levels: from 1, reaching 2 costs (10 -
		// 0) times 10 = 100, reaching 3 costs 250 and 4 costs 450.
		Object.FindObjectOfType<LessonController>().levelUps = BaseLevelUp.JsonToList("{\"result\": true, \"entry\": {\"submoney\": 10, \"lessons\": [" +
			"{\"level\": 1, \"accum_exp\": 0}, {\"level\": 2, \"accum_exp\": 10}, {\"level\": 3, \"accum_exp\": 25}, {\"level\": 4, \"accum_exp\": 45}]}}");
		LessonLevelUp lesson = Object.FindObjectOfType<LessonLevelUp>();

		lesson.BaseChara = Chara(1);
		lesson.SetLevelUpCost();
		Assert.Equal(100, lesson.LevelUpCost);
		Press(lesson, "PlusButtonClick");
		Press(lesson, "PlusButtonClick");
		Assert.Equal(450, lesson.LevelUpCost);
		// A third press stops at 4, the table's top level.
		Press(lesson, "PlusButtonClick");
		Assert.Equal("4", lesson.toLevelLabel.text);
		Press(lesson, "MinusButtonClick");
		Assert.Equal(250, lesson.LevelUpCost);

		// From level 4 there is nothing left to buy, so the button hides.
		lesson.BaseChara = Chara(4);
		lesson.SetLevelUpCost();
		Assert.False(lesson.LevelUpButton.activeSelf);
		Assert.Equal("Lesson_Level_Max", lesson.LevelMaxLabel.text);
	}

	static BaseChara Chara(int level)
	{
		return new BaseChara(new Dictionary<string, object> { { "character_id", "ch_000003" }, { "lesson_level", level } });
	}

	static void Press(LessonLevelUp lesson, string button)
	{
		// The handlers are private, so reflection calls them as a button press would.
		typeof(LessonLevelUp).GetMethod(button, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lesson, null);
	}
}
