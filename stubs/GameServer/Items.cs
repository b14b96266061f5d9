// Part of the server stand-in: the shop's items (bought with paid or sub-currency, used at the start
// of a round), stamina, and paid-currency spending in two steps (consumeMoney, then its end).
using System.Linq;
using LitJson;

namespace GameServer
{
	public partial class Server
	{
		const int ParameterError = 102;

		void AddItemRoutes()
		{
			Route(Host.Game, "/api/item/buyItemShop.php", r =>
			{
				JsonData item = Rows(State.Seed("tables/itemshop")).FirstOrDefault(i => (string)i["item_id"] == r["item_id"]);
				int count = r.Int("count", 1);
				if (item == null || count < 1) return Reply.Json(Failure(ParameterError));
				JsonData user = r.Account.Profile;
				int money = (int)item["money"] * count, submoney = (int)item["submoney"] * count;
				if ((int)user["money"] < money || (int)user["submoney"] < submoney) return Reply.Json(Failure(ParameterError));
				Spend(user, money);
				user["submoney"] = (int)user["submoney"] - submoney;
				Give(r.Account, r["item_id"], count);
				return Reply.Json(Success(Fields("money", (int)user["money"], "submoney", (int)user["submoney"])));
			});
			Route(Host.Game, "/api/item/consumeItemShop.php", r => ConsumeItems(r.Account, new[] { r["item_id"] }, new[] { r["count"] }));
			Route(Host.Game, "/api/item/consumeItemShops.php", r => ConsumeItems(r.Account, r.Values("item_id[]"), r.Values("count[]")));
			Route(Host.Game, "/api/stamina/consumeStamina.php", r =>
			{
				JsonData user = r.Account.Profile;
				int stamina = r.Int("stamina", 1);
				if ((int)user["sta"] < stamina) return Reply.Json(Failure(ParameterError));
				user["sta"] = (int)user["sta"] - stamina;
				RecoverStamina(r.Account);
				return Reply.Json(Success(Fields("stamina", (int)user["sta"])));
			});
			Route(Host.Game, "/api/stamina/checkStamina.php", r => Reply.Json(Success(Fields("stamina", (int)r.Account.Profile["sta"],
				"sta_start_time", Text(r.Account.Profile["sta_start_time"]), "sta_end_time", Text(r.Account.Profile["sta_end_time"])))));
			Route(Host.Game, "/api/stamina/upgradeStamina.php", r =>
			{
				r.Account.Profile["sta"] = (int)r.Account.Profile["max_sta"];
				return Reply.Json(Success(Fields("stamina", (int)r.Account.Profile["sta"])));
			});
			Route(Host.Game, "/api/payment/consumeMoney.php", r =>
			{
				int price = r.Int("item_unit_price", -1);
				if (price < 0 || (int)r.Account.Profile["money"] < price) return Reply.Json(Failure(ParameterError));
				string purchase = State.NewToken();
				r.Account.Purchases[purchase] = Fields("money", price);
				return Reply.Json(Success(Fields("purchase_id", purchase)));
			});
			Route(Host.Game, "/api/payment/consumeMoney_end.php", r =>
			{
				string purchase = r["purchase_id"] ?? r["id"];
				JsonData spending;
				if (purchase == null || !r.Account.Purchases.TryGetValue(purchase, out spending) || (int)r.Account.Profile["money"] < (int)spending["money"])
					return Reply.Json(Failure(ParameterError));
				r.Account.Purchases.Remove(purchase);
				Spend(r.Account.Profile, (int)spending["money"]);
				return Reply.Json(Success(Fields("money", (int)r.Account.Profile["money"])));
			});
			Route(Host.Game, "/api/payment/getUserMoney.php", r => Reply.Json(Success(Fields("money", (int)r.Account.Profile["money"],
				"money_buy", (int)r.Account.Profile["money_buy"], "money_free", (int)r.Account.Profile["money_free"], "submoney", (int)r.Account.Profile["submoney"]))));
			// Paid currency exchanged for sub-currency at the offers of data/money_change.json, in two steps.
			Route(Host.Game, "/api/payment/getMoneyChange.php", r => Reply.Json(Success(State.Seed("money_change"))));
			Route(Host.Game, "/api/payment/changeMoney.php", r =>
			{
				JsonData offer = Rows(State.Seed("money_change")).FirstOrDefault(o => (string)o["money_id"] == r["money_id"]);
				if (offer == null || (int)r.Account.Profile["money"] < (int)offer["money"]) return Reply.Json(Failure(ParameterError));
				string purchase = State.NewToken();
				r.Account.Purchases[purchase] = offer;
				return Reply.Json(Success(Fields("purchase_id", purchase)));
			});
			Route(Host.Game, "/api/payment/changeMoney_end.php", r =>
			{
				JsonData offer;
				JsonData user = r.Account.Profile;
				if (r["purchase_id"] == null || !r.Account.Purchases.TryGetValue(r["purchase_id"], out offer) || (int)user["money"] < (int)offer["money"])
					return Reply.Json(Failure(ParameterError));
				r.Account.Purchases.Remove(r["purchase_id"]);
				Spend(user, (int)offer["money"]);
				user["submoney"] = (int)user["submoney"] + (int)offer["submoney"];
				return Reply.Json(Success(Fields("money", (int)user["money"], "submoney", (int)user["submoney"])));
			});
		}

		static readonly System.TimeSpan StaminaInterval = System.TimeSpan.FromMinutes(5);
		const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

		/// <summary>
		/// Below the maximum, stamina comes back one point each interval: sta_start_time is when the
		/// current interval began and sta_end_time when its point comes; both are empty when full.
		/// </summary>
		static void RecoverStamina(Account account)
		{
			JsonData user = account.Profile;
			System.DateTime now = System.DateTime.Now, end;
			if ((int)user["sta"] >= (int)user["max_sta"])
			{
				user["sta_start_time"] = string.Empty;
				user["sta_end_time"] = string.Empty;
				return;
			}
			if (!System.DateTime.TryParse(Text(user["sta_end_time"]), out end)) end = now + StaminaInterval;
			while (end <= now && (int)user["sta"] < (int)user["max_sta"])
			{
				user["sta"] = (int)user["sta"] + 1;
				end += StaminaInterval;
			}
			if ((int)user["sta"] >= (int)user["max_sta"]) { RecoverStamina(account); return; }
			user["sta_start_time"] = (end - StaminaInterval).ToString(TimeFormat);
			user["sta_end_time"] = end.ToString(TimeFormat);
		}

		/// <summary>Paid currency is spent from what was bought first, then from what was given.</summary>
		static void Spend(JsonData user, int amount)
		{
			int fromBought = System.Math.Min(amount, (int)user["money_buy"]);
			user["money_buy"] = (int)user["money_buy"] - fromBought;
			user["money_free"] = (int)user["money_free"] - (amount - fromBought);
			user["money"] = (int)user["money"] - amount;
		}

		/// <summary>Uses the items if the player holds enough of each; otherwise nothing is used.</summary>
		Reply ConsumeItems(Account account, string[] ids, string[] counts)
		{
			JsonData items = account["shop_items"];
			if (ids.Length != counts.Length) return Reply.Json(Failure(ParameterError));
			for (int i = 0; i < ids.Length; i++)
			{
				JsonData held = Rows(items).FirstOrDefault(x => (string)x["item_id"] == ids[i]);
				if (held == null || (int)held["count"] < int.Parse(counts[i])) return Reply.Json(Failure(ParameterError));
			}
			for (int i = 0; i < ids.Length; i++)
			{
				JsonData held = Rows(items).First(x => (string)x["item_id"] == ids[i]);
				held["count"] = (int)held["count"] - int.Parse(counts[i]);
			}
			return Reply.Json(Success(items));
		}
	}
}
