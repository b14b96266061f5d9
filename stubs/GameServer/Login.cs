// Part of the server stand-in: sign-in (API-server tickets and login), game-server login, the
// version check, the profile, the game tables and the asset bundles.
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>The sign-in SDK's nickname rule: 1 to 10 characters, none of &lt; &gt; &amp; " ' and not only blanks.</summary>
		static bool ValidNickname(string nickname)
		{
			return nickname.Trim().Length > 0 && nickname.Length <= 10 && nickname.IndexOfAny(new[] { '<', '>', '&', '"', '\'' }) < 0;
		}

		static JsonData Fields(params object[] pairs)
		{
			var data = new JsonData();
			data.SetJsonType(JsonType.Object);
			for (int i = 0; i + 1 < pairs.Length; i += 2) data[(string)pairs[i]] = pairs[i + 1] is JsonData ? (JsonData)pairs[i + 1] : new JsonData(pairs[i + 1]);
			return data;
		}

		void AddLoginRoutes()
		{
			// The native SDK's sign-in: known credentials sign in again; otherwise a valid nickname makes a new account.
			Route(Host.Api, "/api/rest/ticket", r =>
			{
				int userId;
				Account account = int.TryParse(r["user_id"], out userId) ? State.Find(userId) : null;
				if (account != null && account.Password != r["password"]) account = null;
				string nickname = r["nickname"] ?? string.Empty;
				if (account == null)
				{
					if (nickname.Length == 0) return Reply.PlainJson(Fields("result", "Error_CannotCreateUser"));
					if (!ValidNickname(nickname)) return Reply.PlainJson(Fields("result", "Error_InvalidNickname"));
					account = State.Create(nickname);
				}
				return Reply.PlainJson(Fields("result", "OK", "st", State.IssueTicket(account), "ua", "ExampleGameClient/" + r["g"] + " (Android)",
					"user_id", account.UserId.ToString(), "password", account.Password));
			});
			Route(Host.Api, "/api/rest/login", r =>
			{
				Account account = State.ByTicket(r["st"]);
				return account == null ? Reply.Error(401, "Unauthorized") : Reply.PlainJson(Fields("userid", account.UserId.ToString()));
			});
			// The store's products of paid currency, for the store the form names.
			Route(Host.Api, "/api/rest/payment/list", r => Reply.PlainJson(Fields("entry", State.Seed("payment_list"), "totalResult", State.Seed("payment_list").Count)));
			Route(Host.Game, "/api/login/login.php", r =>
			{
				Account account = State.ByTicket(r["st"]);
				if (account == null) return Reply.Json(Failure(103));
				return Reply.Json(Fields("result", true, "session", State.OpenSession(account)));
			});
			Route(Host.Game, "/api/login/getVersionInfo.php", r => Reply.Json(Success(State.Seed("version"))));
			Route(Host.Game, "/api/people/getPerson.php", r => Reply.Json(Success(Fields("user_id", r.Account.UserId.ToString(), "nickname", r.Account.Nickname))));
			Route(Host.Game, "/api/game/load.php", r => Reply.Json(Success(Profile(r.Account))));
			Route(Host.Game, "/api/system_message/getSystemMessage.php", r => Reply.Json(Success(State.Seed("system_messages"))));
			Route(Host.Game, "/api/login/getAssetBundleList.php", r =>
			{
				JsonData lists = State.Seed("assetbundles");
				return Reply.Json(Success(((System.Collections.IDictionary)lists).Contains(r["stage_name"] ?? string.Empty) ? lists[r["stage_name"]] : new JsonData()));
			});
			AddTableRoutes();
		}

		/// <summary>The profile the client reads, with the count of unread mail.</summary>
		JsonData Profile(Account account)
		{
			JsonData profile = JsonMapper.ToObject(account.Profile.ToJson());
			profile["nickname"] = account.Nickname;
			profile["message_count"] = Enumerable.Range(0, account["mail"].Count).Count(i => (string)account["mail"][i]["read"] == "0");
			return profile;
		}

		/// <summary>A bundle file of data/bundles/, as the asset server sends it.</summary>
		Reply Asset(string name)
		{
			string file = State.DataFile(Path.Combine("bundles", Path.GetFileName(name) + ".txt"));
			return File.Exists(file) ? new Reply { Bytes = File.ReadAllBytes(file) } : Reply.Error(404, "Not Found");
		}

		/// <summary>The game tables of data/tables/, each with its version in versions.json; cards come in pages.</summary>
		void AddTableRoutes()
		{
			Route(Host.Game, "/api/login/getGameDataTable_New.php", r => Reply.Json(Success(State.Seed("tables/versions"))));
			foreach (var table in new[] {
				new[] { "/api/game/getSetting.php", "setting" }, new[] { "/api/stage/getStages.php", "stage" },
				new[] { "/api/item/getItemList.php", "item" }, new[] { "/api/item/getItemShopList.php", "itemshop" },
				new[] { "/api/game/getPlayerExpData.php", "playerexp" }, new[] { "/api/login/getDialogue.php", "dialogue" },
				new[] { "/api/game/getCardExpData.php", "cardexp" } })
			{
				string name = table[1];
				Route(Host.Game, table[0], r => Reply.Json(Success(State.Seed("tables/" + name))));
			}
			Route(Host.Game, "/api/card/getCardList.php", r =>
			{
				JsonData rows = State.Seed("tables/card");
				var page = new JsonData();
				page.SetJsonType(JsonType.Array);
				for (int i = r.Int("min_val", 1) - 1; i < r.Int("max_val") && i < rows.Count; i++)
					if (i >= 0) page.Add(rows[i]);
				return Reply.Json(Success(page));
			});
		}
	}
}
