// Part of the server stand-in: the lottery. An offer sells one draw or a row of draws, at a price in
// crystals or coins (a row's price falls with the player's earlier rows of that offer); the cards
// are drawn by weight when it is bought, and paid and handed over when the purchase ends. A card
// the player holds already fuses into it: experience, then a level along the card experience table.
using System;
using System.Linq;
using LitJson;

namespace GameServer
{
	public partial class Server
	{
		void AddGachaRoutes()
		{
			Route(Host.Game, "/api/gacha/getGachaList.php", r =>
			{
				JsonData list = Array();
				foreach (JsonData offer in Rows(State.Seed("gachas")))
				{
					JsonData row = Copy(offer);
					row.Remove("cards");
					row["count_price"][0]["user_gacha_count"] = RowsBought(r.Account, offer);
					list.Add(row);
				}
				return Reply.Json(Success(list));
			});
			Route(Host.Game, "/api/gacha/buyGachaAsync_kj.php", r =>
			{
				JsonData offer = Rows(State.Seed("gachas")).FirstOrDefault(g => (string)g["gacha_id"] == r["gacha_id"]);
				int count = r.Int("count", 0);
				if (offer == null || (count != 1 && count != int.Parse((string)offer["count_price"][0]["count"]))) return Reply.Json(Failure(ParameterError));
				string currency = offer.Keys.Contains("submoney") ? "submoney" : "money";
				int price = count == 1 ? int.Parse((string)offer[currency]) : RowPrice(r.Account, offer, currency);
				if ((int)r.Account.Profile[currency] < price) return Reply.Json(Failure(ParameterError));
				JsonData cards = Array(), drawn = Array();
				for (int i = 0; i < count; i++)
				{
					string cardId = Draw(offer["cards"]);
					bool held = Rows(r.Account["cards"]).Any(c => (string)c["card_id"] == cardId) || Rows(drawn).Any(d => (string)d == cardId);
					cards.Add(WithTableTraits(Fields("card_id", cardId, "lv", 1, "new1", held ? 0 : 1, "new2", held ? 0 : 1)));
					drawn.Add(cardId);
				}
				string purchase = State.NewToken();
				r.Account.Purchases[purchase] = Fields("gacha_id", (string)offer["gacha_id"], "count", count, "currency", currency, "price", price, "cards", drawn);
				return Reply.Json(Success(Fields("cards", cards, "purchase_id", purchase)));
			});
			Route(Host.Game, "/api/gacha/buyGachaAsync_end.php", r =>
			{
				JsonData draw;
				if (r["purchase_id"] == null || !r.Account.Purchases.TryGetValue(r["purchase_id"], out draw)) return Reply.Json(Failure(ParameterError));
				r.Account.Purchases.Remove(r["purchase_id"]);
				JsonData user = r.Account.Profile;
				string currency = (string)draw["currency"];
				if ((int)user[currency] < (int)draw["price"]) return Reply.Json(Failure(ParameterError));
				if (currency == "money") Spend(user, (int)draw["price"]);
				else user["submoney"] = (int)user["submoney"] - (int)draw["price"];
				if ((int)draw["count"] > 1) r.Account["gachas"].Add((string)draw["gacha_id"]);
				JsonData before = Array(), after = Array();
				foreach (JsonData cardId in Rows(draw["cards"]))
				{
					JsonData owned = Rows(r.Account["cards"]).FirstOrDefault(c => (string)c["card_id"] == (string)cardId);
					if (owned == null)
					{
						JsonData card = AddCard(r.Account, (string)cardId);
						before.Add(FuseState(card, false, 0));
						after.Add(FuseState(card, false, 0));
						continue;
					}
					before.Add(FuseState(owned, false, 0));
					after.Add(FuseState(owned, true, Fuse(r.Account, owned)));
				}
				return Reply.Json(Success(Fields("fuse", Fields("before", before, "after", after), "money", (int)user["money"], "submoney", (int)user["submoney"])));
			});
		}

		/// <summary>How many rows of the offer the player has bought.</summary>
		static int RowsBought(Account account, JsonData offer)
		{
			return Rows(account["gachas"]).Count(g => (string)g == (string)offer["gacha_id"]);
		}

		/// <summary>The price of an offer's row: its first, its second, then its usual one.</summary>
		static int RowPrice(Account account, JsonData offer, string currency)
		{
			JsonData prices = offer["count_price"][0];
			int rows = RowsBought(account, offer);
			string key = rows == 0 ? currency + "_1st_price" : rows == 1 ? currency + "_2nd_price" : currency;
			return int.Parse((string)prices[prices.Keys.Contains(key) ? key : currency]);
		}

		string Draw(JsonData cards)
		{
			int roll = State.Roll(Rows(cards).Sum(c => (int)c["weight"]));
			foreach (JsonData card in Rows(cards))
			{
				roll -= (int)card["weight"];
				if (roll < 0) return (string)card["card_id"];
			}
			return (string)cards[0]["card_id"];
		}

		/// <summary>
		/// A drawn card the player holds gives that card its fuse experience; each level it rises makes
		/// it brighter and its gauge shorter. At the table's top level its coins are paid instead.
		/// </summary>
		int Fuse(Account account, JsonData owned)
		{
			JsonData row = CardRow((string)owned["card_id"]);
			var levels = Rows(State.Seed("tables/cardexp")).Where(l => (int)l["rare"] == (int)row["rare"]).ToList();
			int lv = (int)owned["lv"];
			if (lv >= levels.Max(l => (int)l["lv"]))
			{
				account.Profile["submoney"] = (int)account.Profile["submoney"] + (int)row["submoney"];
				return (int)row["submoney"];
			}
			owned["exp"] = (int)owned["exp"] + (int)row["fuse_exp"];
			int reached = levels.Where(l => (int)l["accum_exp"] <= (int)owned["exp"]).Max(l => (int)l["lv"]);
			owned["lv"] = reached;
			owned["card_bright"] = Math.Round((double)owned["card_bright"] + 0.1 * (reached - lv), 2);
			owned["card_piece"] = Math.Max(1, (int)owned["card_piece"] - (reached - lv));
			return 0;
		}

		static JsonData FuseState(JsonData card, bool fused, int submoney)
		{
			return Fields("card_sid", (int)card["card_uniq_id"], "card_id", (string)card["card_id"], "exp", (int)card["exp"], "lv", (int)card["lv"],
				"card_bright", (double)card["card_bright"], "card_bright_bonus", (int)card["card_bright_bonus"], "card_piece", (int)card["card_piece"],
				"fuse_flg", fused ? 1 : 0, "submoney", submoney);
		}
	}
}
