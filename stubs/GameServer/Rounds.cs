// Part of the server stand-in: a round's result, saved in two steps (a token, then the result with
// it). The quest keeps its best results and how far it is cleared; a clear pays the quest's rewards;
// the score counts toward each open event's points.
using System;
using System.Linq;
using LitJson;

namespace GameServer
{
	public partial class Server
	{
		void AddRoundRoutes()
		{
			Route(Host.Game, "/api/game/saveOtp.php", r =>
			{
				r.Account.Otp = State.NewToken();
				return Reply.Json(Success(Fields("otp", r.Account.Otp)));
			});
			Route(Host.Game, "/api/game/saveOtpEnd.php", r =>
			{
				JsonData quest = Rows(State.Seed("quests")).FirstOrDefault(q => (string)q["quest_id"] == r["quest_id"]);
				if (quest == null || r.Account.Otp == null || r["otp"] != r.Account.Otp) return Reply.Json(Failure(ParameterError));
				r.Account.Otp = null;
				JsonData progress = r.Account["quests"];
				string id = r["quest_id"];
				if (!((System.Collections.IDictionary)progress).Contains(id))
					progress[id] = Fields("status", Open, "best_score", 0, "best_combos", 0, "best_piece", 0);
				JsonData mine = progress[id];
				foreach (string best in new[] { "score", "combos", "piece" })
					mine["best_" + best] = Math.Max((int)mine["best_" + best], r.Int(best, 0));
				int status = (int)mine["status"];
				bool main = r["quest_clear"] == "1", bonus = r["bonus_clear"] == "1";
				bool mainBefore = status == MainClear || status == Clear, bonusBefore = status == BonusClear || status == Clear;
				if (main && !mainBefore) Give(r.Account, (string)quest["first_reward_id"], (int)quest["first_reward_count"]);
				if (main) Give(r.Account, (string)quest["main_reward_id"], (int)quest["main_reward_count"]);
				if (bonus) Give(r.Account, (string)quest["bonus_reward_id"], (int)quest["bonus_reward_count"]);
				main |= mainBefore;
				bonus |= bonusBefore;
				mine["status"] = main && bonus ? Clear : main ? MainClear : bonus ? BonusClear : Open;
				// The round's score adds to the player's points of each event open on the day.
				DateTime today = State.Today;
				foreach (JsonData e in Rows(State.Seed("events")).Where(e => DateTime.Parse((string)e["open_dt"]) <= today && today <= DateTime.Parse((string)e["close_dt"])))
					r.Account["event_points"][(string)e["event_id"]] = EventPoints(r.Account, (string)e["event_id"]) + r.Int("score", 0);
				return Reply.Json(Success(mine));
			});
		}
	}
}
