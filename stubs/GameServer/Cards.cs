// Part of the server stand-in: the player's decks (a leader and four cards each, one deck the main
// one) and the characters' lessons, bought with sub-currency along the level table.
using System.Linq;
using LitJson;

namespace GameServer
{
	public partial class Server
	{
		static readonly string[] DeckSlots = { "leader_card_id", "card_1_id", "card_2_id", "card_3_id", "card_4_id" };

		void AddCardRoutes()
		{
			Route(Host.Game, "/api/card/setDeck.php", r =>
			{
				JsonData deck = Rows(r.Account["decks"]).FirstOrDefault(d => (int)d["deck_id"] == r.Int("deck_id", -1));
				if (deck == null) return Reply.Json(Failure(ParameterError));
				// A slot left empty keeps its card; a card given must be the player's.
				foreach (string slot in DeckSlots.Where(s => !string.IsNullOrEmpty(r[s])))
					if (!Rows(r.Account["cards"]).Any(c => (int)c["card_uniq_id"] == r.Int(slot, -1))) return Reply.Json(Failure(ParameterError));
				foreach (string slot in DeckSlots.Where(s => !string.IsNullOrEmpty(r[s]))) deck[slot] = r.Int(slot, -1);
				return Reply.Json(Success(deck));
			});
			Route(Host.Game, "/api/card/setMainDeckId.php", r =>
			{
				if (!Rows(r.Account["decks"]).Any(d => (int)d["deck_id"] == r.Int("deck_id", -1))) return Reply.Json(Failure(ParameterError));
				foreach (JsonData deck in Rows(r.Account["decks"])) deck["main_flg"] = (int)deck["deck_id"] == r.Int("deck_id", -1) ? 1 : 0;
				return Reply.Json(Success(null));
			});
			Route(Host.Game, "/api/lesson/getLessonList.php", r => Reply.Json(Success(State.Seed("lessons"))));
			Route(Host.Game, "/api/lesson/buyUserCharacterLesson.php", r =>
			{
				// The sub-currency paid buys lesson experience at the table's rate; the character takes
				// the highest level its experience reaches, with that level's brightness.
				JsonData chara = Rows(r.Account["characters"]).FirstOrDefault(c => (string)c["character_id"] == r["character_id"]);
				JsonData lessons = State.Seed("lessons");
				int paid = r.Int("submoney", 0), rate = (int)lessons["submoney"];
				JsonData user = r.Account.Profile;
				if (chara == null || paid <= 0 || paid % rate != 0 || (int)user["submoney"] < paid) return Reply.Json(Failure(ParameterError));
				user["submoney"] = (int)user["submoney"] - paid;
				chara["lesson_exp"] = (int)chara["lesson_exp"] + paid / rate;
				foreach (JsonData level in Rows(lessons["lessons"]).Where(l => (int)l["accum_exp"] <= (int)chara["lesson_exp"]))
				{
					chara["lesson_level"] = (int)level["level"];
					chara["bright"] = (int)level["bright"];
				}
				return Reply.Json(Success(Fields("submoney", (int)user["submoney"], "character", chara)));
			});
		}

		/// <summary>One more deck each, up to the Deck_Max_Count setting, holding the main deck's cards
		/// (the deck screens read every slot).</summary>
		void AddDecks(Account account, int count)
		{
			JsonData decks = account["decks"];
			int max = int.Parse((string)Rows(State.Seed("tables/setting")).First(s => (string)s["key"] == "Deck_Max_Count")["value"]);
			JsonData main = Rows(decks).First(d => (int)d["main_flg"] == 1);
			for (int i = 0; i < count && decks.Count < max; i++)
			{
				JsonData deck = Copy(main);
				deck["deck_id"] = Rows(decks).Max(d => (int)d["deck_id"]) + 1;
				deck["main_flg"] = 0;
				decks.Add(deck);
			}
		}
	}
}
