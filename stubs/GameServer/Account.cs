// Part of the server stand-in: what the other menus change on the player's account: the nickname,
// a transfer code that moves the account to another device, and serial codes whose reward comes
// as mail.
using System.Linq;
using LitJson;

namespace GameServer
{
	public partial class Server
	{
		const int NoSuchSerial = 1001, SerialUsed = 1003;

		void AddAccountRoutes()
		{
			Route(Host.Game, "/api/game/setNickname.php", r =>
			{
				if (string.IsNullOrEmpty(r["nickname"])) return Reply.Json(Failure(ParameterError));
				r.Account.Nickname = r["nickname"];
				return Reply.Json(Success(Fields("nickname", r.Account.Nickname)));
			});
			Route(Host.Game, "/api/account/getTransferCode.php", r =>
			{
				r.Account["transfer"]["code"] = State.NewToken().Substring(0, 12).ToUpperInvariant();
				return Reply.Json(Success(Fields("code", (string)r.Account["transfer"]["code"])));
			});
			// The account with that code moves to this device: the device's new account takes its
			// data and name, and the old one is gone.
			Route(Host.Game, "/api/account/transferAccount.php", r =>
			{
				string code = r["code"] ?? string.Empty;
				Account from = State.Accounts.FirstOrDefault(a => a != r.Account && code != string.Empty && (string)a["transfer"]["code"] == code);
				if (from == null) return Reply.Json(Success(Fields("exe_result", "false")));
				foreach (var pair in from.Data.ToList()) r.Account.Data[pair.Key] = pair.Value;
				r.Account["transfer"]["code"] = string.Empty;
				r.Account.Nickname = from.Nickname;
				State.Remove(from);
				return Reply.Json(Success(Fields("exe_result", "true")));
			});
			Route(Host.Game, "/api/reward/getReward.php", r =>
			{
				JsonData serial = Rows(State.Seed("serial_codes")).FirstOrDefault(s => (string)s["code"] == r["reward_id"]);
				if (serial == null) return Reply.Json(Failure(NoSuchSerial));
				if (Rows(r.Account["serials"]).Any(s => (string)s == r["reward_id"])) return Reply.Json(Failure(SerialUsed));
				r.Account["serials"].Add(r["reward_id"]);
				JsonData mail = r.Account["mail"];
				int id = Rows(mail).Select(m => int.Parse((string)m["message_id"])).DefaultIfEmpty(0).Max() + 1;
				mail.Add(Fields("message_id", id.ToString(), "type", "1", "title", (string)serial["title"], "message", (string)serial["message"],
					"attach_id", (string)serial["item_id"], "attach_count", ((int)serial["count"]).ToString(), "date", State.Today.ToString("yyyy-MM-dd HH:mm:ss"),
					"read", "0", "expire", State.Today.AddDays(30).ToString("yyyy-MM-dd HH:mm:ss")));
				return Reply.Json(Success(null));
			});
		}
	}
}
