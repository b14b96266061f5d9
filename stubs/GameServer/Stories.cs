// Part of the server stand-in: the stories (chapters) and their quests (stages), with the player's
// progress. A story opens when the one before it is cleared; in a story, the first quest is open
// and each later one opens when the one before it is cleared.
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public partial class Server
	{
		const int Locked = 0, New = 1, Open = 2, MainClear = 3, BonusClear = 4, Clear = 5;

		void AddStoryRoutes()
		{
			Route(Host.Game, "/api/story/getStoryList.php", r =>
			{
				JsonData list = Array();
				bool open = true;
				foreach (JsonData story in Rows(State.Seed("stories")))
				{
					List<JsonData> quests = Quests(r.Account, (string)story["story_id"]);
					bool cleared = quests.All(q => (int)q["status"] >= MainClear);
					JsonData row = Copy(story);
					row["locked"] = open ? 0 : 1;
					row["cleared"] = cleared ? 1 : 0;
					list.Add(row);
					open = open && cleared;
				}
				return Reply.Json(Success(list));
			});
			Route(Host.Game, "/api/story/getStoryDetails.php", r =>
			{
				JsonData list = Array();
				foreach (JsonData quest in Quests(r.Account, r["story_id"])) list.Add(quest);
				return Reply.Json(Success(list));
			});
			Route(Host.Game, "/api/story/getQuestDetails.php", r =>
			{
				JsonData quest = Rows(State.Seed("quests")).FirstOrDefault(q => (string)q["quest_id"] == r["quest_id"]);
				if (quest == null) return Reply.Json(Failure(102));
				return Reply.Json(Success(Quests(r.Account, (string)quest["story_id"]).First(q => (string)q["quest_id"] == r["quest_id"])));
			});
		}

		static IEnumerable<JsonData> Rows(JsonData array)
		{
			for (int i = 0; i < array.Count; i++) yield return array[i];
		}

		static JsonData Copy(JsonData data) { return JsonMapper.ToObject(data.ToJson()); }

		/// <summary>The quests of a story with the player's status and best results.</summary>
		List<JsonData> Quests(Account account, string storyId)
		{
			JsonData progress = account["quests"];
			var list = new List<JsonData>();
			bool open = true;
			foreach (JsonData quest in Rows(State.Seed("quests")).Where(q => (string)q["story_id"] == storyId))
			{
				JsonData row = Copy(quest);
				string id = (string)quest["quest_id"];
				JsonData mine = ((System.Collections.IDictionary)progress).Contains(id) ? progress[id] : null;
				int status = mine != null ? (int)mine["status"] : open ? New : Locked;
				row["status"] = status;
				foreach (string best in new[] { "best_score", "best_combos", "best_piece" })
					row[best] = mine != null ? (int)mine[best] : 0;
				list.Add(row);
				open = status >= MainClear;
			}
			return list;
		}
	}
}
