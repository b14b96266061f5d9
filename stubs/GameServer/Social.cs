// Part of the server stand-in: the player's mail (messages with an attachment to collect), the
// weekly score and event point rankings (the other players are the seeded rows of
// data/rankings.json; the player ranks among them once they have a score or event points), and support messages
// with their replies.
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public partial class Server
	{
		void AddSocialRoutes()
		{
			Route(Host.Game, "/api/message/getMessageList.php", r => Reply.Json(Success(r.Account["mail"])));
			// Each unread message given (id00, id01…) hands over its attachment and is marked read.
			Route(Host.Game, "/api/message/readMessage.php", r =>
			{
				foreach (JsonData mail in Mails(r))
					if ((string)mail["read"] == "0")
					{
						if (!string.IsNullOrEmpty((string)mail["attach_id"])) Give(r.Account, (string)mail["attach_id"], int.Parse((string)mail["attach_count"]));
						mail["read"] = "1";
					}
				return Reply.Json(Success(null));
			});
			Route(Host.Game, "/api/message/deleteMessage.php", r => DeleteMails(r, new[] { r["message_id"] }));
			Route(Host.Game, "/api/message/deleteGiftMessages.php", r => DeleteMails(r, Ids(r)));

			Route(Host.Game, "/api/ranking/getWeeklyScoreRanking.php", r => Ranking(r, State.Seed("rankings")["weekly"], BestScore(r.Account)));
			Route(Host.Game, "/api/ranking/getWeeklyScoreRankingReward.php", r => Reply.Json(Success(State.Seed("rankings")["weekly"]["rewards"])));
			Route(Host.Game, "/api/ranking/getEventPointRanking.php", r =>
			{
				JsonData ranking = EventRanking(r);
				return ranking == null ? Reply.Json(Failure(ParameterError)) : Ranking(r, ranking, EventPoints(r.Account, r["event_id"]));
			});
			Route(Host.Game, "/api/ranking/getEventPointRankingReward.php", r =>
			{
				JsonData ranking = EventRanking(r);
				return ranking == null ? Reply.Json(Failure(ParameterError)) : Reply.Json(Success(ranking["rewards"]));
			});

			Route(Host.Game, "/api/contact/getSupportList.php", r =>
			{
				JsonData supports = r.Account["support"];
				return Reply.Json(Success(Fields("totalResult", supports.Count, "entry", supports)));
			});
			Route(Host.Game, "/api/contact/getSupport.php", r =>
			{
				JsonData support = Rows(r.Account["support"]).FirstOrDefault(s => (int)s["id"] == r.Int("id", -1));
				if (support == null) return Reply.Json(Failure(ParameterError));
				support["read_flg"] = 1;
				JsonData list = Array();
				list.Add(support);
				return Reply.Json(Success(Fields("totalResult", 1, "entry", list)));
			});
			// A message the player writes waits for a reply.
			Route(Host.Game, "/api/contact/addSupport.php", r =>
			{
				if (string.IsNullOrEmpty(r["word"])) return Reply.Json(Failure(ParameterError));
				JsonData supports = r.Account["support"];
				int id = Rows(supports).Select(s => (int)s["id"]).DefaultIfEmpty(0).Max() + 1;
				supports.Add(Fields("id", id, "index", supports.Count + 1, "word", r["word"], "replyan", string.Empty, "read_flg", 1, "reply_flg", 0, "finish_flg", 0));
				return Reply.Json(Success(Fields("id", id)));
			});
		}

		static string[] Ids(Request r)
		{
			return r.Form.AllKeys.Where(k => k != null && k.StartsWith("id")).Select(k => r[k]).ToArray();
		}

		static IEnumerable<JsonData> Mails(Request r)
		{
			string[] ids = Ids(r);
			return Rows(r.Account["mail"]).Where(m => ids.Contains((string)m["message_id"])).ToList();
		}

		static Reply DeleteMails(Request r, string[] ids)
		{
			JsonData kept = Array();
			foreach (JsonData mail in Rows(r.Account["mail"]).Where(m => !ids.Contains((string)m["message_id"]))) kept.Add(mail);
			r.Account.Data["mail"] = kept;
			return Reply.Json(Success(null));
		}

		/// <summary>The player's best round score, over every quest.</summary>
		static int BestScore(Account account)
		{
			var quests = (System.Collections.IDictionary)account["quests"];
			return quests.Values.Cast<JsonData>().Select(q => (int)q["best_score"]).DefaultIfEmpty(0).Max();
		}

		/// <summary>The player's points in an event: the scores of the rounds saved while it was open.</summary>
		static int EventPoints(Account account, string eventId)
		{
			var points = (System.Collections.IDictionary)account["event_points"];
			return points.Contains(eventId) ? (int)(JsonData)points[eventId] : 0;
		}

		JsonData EventRanking(Request r)
		{
			JsonData events = State.Seed("rankings")["events"];
			return ((System.Collections.IDictionary)events).Contains(r["event_id"] ?? string.Empty) ? events[r["event_id"]] : null;
		}

		/// <summary>
		/// The seeded rows with the player's own once they score, ranked by score: the top ones from
		/// start to end, or those within range of the player's rank.
		/// </summary>
		Reply Ranking(Request r, JsonData ranking, int score)
		{
			List<JsonData> rows = Rows(ranking["rows"]).Select(Copy).ToList();
			if (score > 0)
			{
				JsonData deck = Rows(r.Account["decks"]).First(d => (int)d["main_flg"] == 1);
				JsonData leader = Rows(r.Account["cards"]).First(c => (int)c["card_uniq_id"] == (int)deck["leader_card_id"]);
				rows.Add(Fields("user_id", r.Account.UserId.ToString(), "nickname", r.Account.Nickname, "best_score", score.ToString(),
					"leader_cd", (string)leader["card_id"], "lv", ((int)leader["lv"]).ToString()));
			}
			rows = rows.OrderByDescending(row => int.Parse((string)row["best_score"])).ToList();
			for (int i = 0; i < rows.Count; i++) rows[i]["ranking"] = (i + 1).ToString();
			int own = rows.FindIndex(row => row.Keys.Contains("user_id") && (string)row["user_id"] == r.Account.UserId.ToString());
			IEnumerable<JsonData> shown = r["type"] == "self"
				? (own < 0 ? Enumerable.Empty<JsonData>() : rows.Skip(System.Math.Max(0, own - r.Int("range", 10))).Take(2 * r.Int("range", 10) + 1))
				: rows.Skip(r.Int("start", 1) - 1).Take(r.Int("end", 10) - r.Int("start", 1) + 1);
			JsonData list = Array();
			foreach (JsonData row in shown) list.Add(row);
			return Reply.Json(Success(Fields("best_score", score.ToString(), "ranking", list)));
		}
	}
}
