// Part of the server stand-in: what my page loads (owned cards, decks, characters, shop items,
// topics, the daily login bonus, events).
using System;
using System.Linq;
using LitJson;

namespace GameServer
{
	public partial class Server
	{
		static JsonData Array()
		{
			var data = new JsonData();
			data.SetJsonType(JsonType.Array);
			return data;
		}

		static string Text(JsonData value) { return value == null ? string.Empty : value.IsString ? (string)value : value.ToJson(); }

		void AddMyPageRoutes()
		{
			Route(Host.Game, "/api/card/getUserCardList.php", r => Reply.Json(Success(r.Account["cards"])));
			Route(Host.Game, "/api/card/getDeck.php", r => Reply.Json(Success(Fields("decks", r.Account["decks"]))));
			Route(Host.Game, "/api/character/getUserCharacterList.php", r => Reply.Json(Success(Fields("characters", r.Account["characters"]))));
			Route(Host.Game, "/api/item/getUserItemShopList.php", r => Reply.Json(Success(r.Account["shop_items"])));
			Route(Host.Game, "/api/login/getInformation.php", r => Reply.Json(Success(State.Seed("topics"))));
			Route(Host.Game, "/api/story/getEventList.php", r => Reply.Json(Success(State.Seed("events"))));
			Route(Host.Game, "/api/login/getLoginBonus.php", LoginBonus);
			// The first round's how-to pages, once read (the low three bits count them), earn the
			// rewards of data/tutorial_reward.json.
			Route(Host.Game, "/api/game/saveTutorial.php", r =>
			{
				bool firstRoundRead = ((int)r.Account.Profile["tutorial"] & 7) == 0 && (r.Int("tutorial") & 7) >= 1;
				r.Account.Profile["tutorial"] = r.Int("tutorial");
				JsonData rewards = firstRoundRead ? State.Seed("tutorial_reward") : Array();
				foreach (JsonData reward in Rows(rewards)) Give(r.Account, (string)reward["item_id"], (int)reward["count"]);
				return Reply.Json(Success(Fields("reward", rewards)));
			});
		}

		/// <summary>
		/// The first call of a day moves the player to the next day of the sheet (after the last, back
		/// to the first) and gives that day's reward; later calls that day answer no bonus. The sheet's
		/// days go as JSON texts, as the client reads them.
		/// </summary>
		Reply LoginBonus(Request r)
		{
			JsonData state = r.Account["login_bonus"];
			string today = State.Today.ToString("yyyy-MM-dd");
			if (Text(state["last_day"]) == today) return Reply.Json(Success(null));
			JsonData sheet = State.Seed("login_bonus");
			int day = (int)state["sheet_today"] % sheet.Count + 1;
			state["sheet_today"] = day;
			state["sum_day"] = (int)state["sum_day"] + 1;
			state["last_day"] = today;
			JsonData reward = Enumerable.Range(0, sheet.Count).Select(i => sheet[i]).First(b => (int)b["day"] == day);
			Give(r.Account, (string)reward["item_id"], (int)reward["count"]);
			JsonData days = Array();
			for (int i = 0; i < sheet.Count; i++) days.Add(sheet[i].ToJson());
			return Reply.Json(Success(Fields("sheet", days, "sheet_today", day, "sheet_day", day, "sum_day", (int)state["sum_day"])));
		}

		/// <summary>Adds a reward to the account: crystals (it_000001), coins (it_000002), stamina
		/// (it_000003), a shop item (is_…; is_000005 is one more deck too) or a card (cr_…).</summary>
		void Give(Account account, string itemId, int count)
		{
			JsonData user = account.Profile;
			switch (itemId)
			{
				case "it_000001":
					user["money"] = (int)user["money"] + count;
					user["money_free"] = (int)user["money_free"] + count;
					return;
				case "it_000002": user["submoney"] = (int)user["submoney"] + count; return;
				case "it_000003": user["sta"] = (int)user["sta"] + count; return;
			}
			if (itemId == "is_000005") AddDecks(account, count);
			if (itemId.StartsWith("is_"))
			{
				JsonData items = account["shop_items"];
				for (int i = 0; i < items.Count; i++)
					if ((string)items[i]["item_id"] == itemId) { items[i]["count"] = (int)items[i]["count"] + count; return; }
				items.Add(Fields("item_id", itemId, "count", count));
			}
			else if (itemId.StartsWith("cr_"))
				for (int i = 0; i < count; i++) AddCard(account, itemId);
		}

		/// <summary>A new owned card, with the next unique id, marked new.</summary>
		JsonData AddCard(Account account, string cardId)
		{
			JsonData cards = account["cards"];
			int next = 1;
			for (int i = 0; i < cards.Count; i++) next = Math.Max(next, (int)cards[i]["card_uniq_id"] + 1);
			JsonData card = WithTableTraits(Fields("card_uniq_id", next, "card_id", cardId, "lv", 1, "exp", 0, "new1", 1, "new2", 1, "protected", 0));
			cards.Add(card);
			return card;
		}

		/// <summary>The card table's row of a card.</summary>
		JsonData CardRow(string cardId) { return Rows(State.Seed("tables/card")).First(c => (string)c["card_id"] == cardId); }

		/// <summary>The card with its skill gauge and brightness, as the card table gives them.</summary>
		JsonData WithTableTraits(JsonData card)
		{
			JsonData row = CardRow((string)card["card_id"]);
			foreach (string key in new[] { "card_piece", "card_bright", "card_bright_bonus" }) card[key] = row[key];
			return card;
		}
	}
}
