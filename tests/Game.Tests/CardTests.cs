/*
 * Drives a signed-up game through scripted command strings and checks the printed screens and the
 * account the server saved. The two prefixes build on Start.ToMyPage, and each prefix closes the
 * tutorial popup that its page opens, so every test's own steps begin on a settled screen. The
 * Start.Screen index counts the "screen" commands in the order they run. Deck then reads a deck
 * back from the saved account by its id.
 */
using System.Linq;
using LitJson;
using Xunit;

public class CardTests
{
	/// <summary>
	/// Each button call is followed by a wait so that the page has opened before the tutorial popup
	/// on it is closed.
	/// </summary>
	const string ToTheCharaRoom = Start.ToMyPage +
		"call MyPageController.ButtonClick Chara\nwait 3\ncall TutorialDetail.CloseButtonClicked\nwait 1\n";
	const string ToTheDecks = ToTheCharaRoom + "call MypageCharaController.TeamEditButtonClicked\nwait 3\ncall TutorialDetail.CloseButtonClicked\nwait 1\n";

	/// <summary>
	/// Walks the decks array by index and returns the first deck whose deck_id matches; First
	/// throws when no deck has that id, and that fails the test.
	/// </summary>
	static JsonData Deck(Start start, int id)
	{
		JsonData decks = start.Account["data"]["decks"];
		return Enumerable.Range(0, decks.Count).Select(i => decks[i]).First(d => (int)d["deck_id"] == id);
	}

	[Fact]
	public void TheDecksTurnRoundAndASwapOfTwoCardsIsSavedAsTheMainDeck()
	{
		using (Start start = Start.SignedUp())
		{
			// Screens are taken before and after each of the two right-arrow taps. Dragging the
			// first card onto the third swaps them, and OK saves the deck. The team edit is then
			// opened again, paged once and saved again, and a fourth screen is taken on the next
			// opening.
			string output = start.Run(ToTheDecks + "screen\ntap rightArrow\nwait 1\nscreen\ntap rightArrow\nwait 1\nscreen\n" +
				"drag userCardPrefab(Clone)#1 userCardPrefab(Clone)#3\nwait 1\ncall DeckController.OkButtonClick\nwait 3\n" +
				// The second deck made main: team edit opens on it, with its brightness.
				"call MypageCharaController.TeamEditButtonClicked\nwait 3\ntap rightArrow\nwait 1\ncall DeckController.OkButtonClick\nwait 3\n" +
				"call MypageCharaController.TeamEditButtonClicked\nwait 3\nscreen", "2026-12-14");

			// The first three screens read 500, 550, 500: after two right taps the pager shows the
			// first deck's brightness again, which is how the test sees the decks turn round.
			Assert.Contains("BrightLabel text=\"500\"", Start.Screen(output, 0));
			Assert.Contains("BrightLabel text=\"550\"", Start.Screen(output, 1));
			Assert.Contains("BrightLabel text=\"500\"", Start.Screen(output, 2));
			Assert.Contains("BrightLabel text=\"550\"", Start.Screen(output, 3));
			// After the swap, card 2 leads deck 1 and card 1 has moved into its first slot.
			JsonData deck = Deck(start, 1);
			Assert.Equal(2, (int)deck["leader_card_id"]);
			Assert.Equal(1, (int)deck["card_1_id"]);
			// Deck 2 was the one on screen at the second OK, so that deck is the one flagged main.
			Assert.Equal(1, (int)Deck(start, 2)["main_flg"]);
		}
	}

	[Fact]
	public void TeamEditPagesACharactersOutfitsAndPuttingOnAnotherSavesTheDeck()
	{
		using (Start start = Start.SignedUp())
		{
			// Tapping the third character's status opens its outfits, and "tap cardPrefab(Clone)#1
			// 1" holds the press for one second. The second outfit is then tapped and confirmed.
			string output = start.Run(ToTheDecks + "tap DeckCharaStatusPrefab(Clone)#3\nwait 2\ncall TutorialDetail.CloseButtonClicked\nwait 1\nscreen\n" +
				"tap cardPrefab(Clone)#1 1\nwait 1\nscreen\ntap cardPrefab(Clone)#2\nwait 0.5\ncall TeamEditController.ConfirmButtonClick\nwait 3", "2026-12-14");

			string team = Start.Screen(output, 0);
			// This character's outfits fill two pages, so the pager reads 1/2.
			Assert.Contains("pageNumLabel text=\"1/2\"", team);
			Assert.Contains("IconAll texture=cr_000101", team);
			Assert.Contains("IconAll texture=cr_000102", team);
			// A long press shows the card itself.
			Assert.Contains("NameLabel text=\"Naru\"", Start.Screen(output, 1));
			// The confirmed outfit's card id, 6, becomes deck 1's leader on the server.
			Assert.Equal(6, (int)Deck(start, 1)["leader_card_id"]);
		}
	}

	[Fact]
	public void ALessonTooDearIsRefusedAndOneThePlayerCanPayRaisesTheLevel()
	{
		using (Start start = Start.SignedUp())
		{
			// Plus raises the lesson level beyond what the player's gold can pay, so the first
			// confirm is refused. After Cancel, Minus brings the level back down, and the second
			// start is confirmed.
			string output = start.Run(ToTheCharaRoom + "call MypageCharaController.LessonButtonClicked\nwait 3\ncall TutorialDetail.CloseButtonClicked\nwait 1\n" +
				"call LessonLevelUp.PlusButtonClick\ncall LessonCharacterSelect.LessonStartButtonClick\nwait 1\ncall HYConfirmDialog.ConfirmClicked\nwait 1\nscreen\n" +
				"call HYConfirmDialog.CancelClicked\nwait 1\ncall LessonLevelUp.MinusButtonClick\ncall LessonCharacterSelect.LessonStartButtonClick\nwait 1\n" +
				"call HYConfirmDialog.ConfirmClicked\nwait 4\nscreen", "2026-12-14");

			// Screen 0 is the refusal, which names the missing gold.
			Assert.Contains("ContentLabel text=\"Common_Short_Gold\"", Start.Screen(output, 0));
			Assert.Contains("LessonAnimPrefab(Clone)", Start.Screen(output, 1));
			Assert.Contains("CharacterImage sprite=hana_01_01", Start.Screen(output, 1));
			// The character at index 2 of the saved characters is the one the lesson was given to.
			JsonData hana = start.Account["data"]["characters"][2];
			Assert.Equal(2, (int)hana["lesson_level"]);
			Assert.Equal(110, (int)hana["bright"]);
			// No gold is left, so the affordable lesson took all of it.
			Assert.Equal(0, (int)start.Account["data"]["user"]["submoney"]);
		}
	}
}
