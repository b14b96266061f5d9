// Part of the server stand-in: the state it keeps per player (account, profile, owned cards,
// decks, items, mail…), seeded from the small JSON files in data/, with the sign-in tickets and
// sessions that lead to an account.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
	public class Account
	{
		public int UserId;
		public string Password;
		public string Nickname;
		/// <summary>The player's own data by name, each seeded from data/account/NAME.json: "user" (the
		/// profile game/load.php sends), "cards", "decks", "characters", "shop_items", "mail"…</summary>
		public readonly Dictionary<string, JsonData> Data = new Dictionary<string, JsonData>();
		public JsonData Profile { get { return Data["user"]; } }
		/// <summary>The token a round's result is saved with, handed out just before.</summary>
		public string Otp;
		/// <summary>Two-step purchases (spending, lottery draws, exchanges) begun and not ended yet: what was bought and its price.</summary>
		public readonly Dictionary<string, JsonData> Purchases = new Dictionary<string, JsonData>();
		public JsonData this[string name] { get { return Data[name]; } }
	}

	public class State
	{
		readonly string dataDirectory;
		readonly Dictionary<int, Account> accounts = new Dictionary<int, Account>();
		readonly Dictionary<string, int> tickets = new Dictionary<string, int>();
		readonly Dictionary<string, int> sessions = new Dictionary<string, int>();
		readonly Random random = new Random(7);
		int nextUserId = 100001;

		/// <summary>When set, every game-server call answers it (code 100 with its title and message); the
		/// state file's "maintenance" sets it, as the operators would.</summary>
		public JsonData Maintenance;

		/// <summary>Takes the "maintenance" entry from the state file as it stands: there, maintenance is on; gone, it is lifted.</summary>
		public void ReadMaintenance()
		{
			if (!File.Exists(StateFile)) return;
			JsonData saved = JsonMapper.ToObject(File.ReadAllText(StateFile));
			Maintenance = saved.Keys.Contains("maintenance") ? saved["maintenance"] : null;
		}

		/// <summary>The server's day, for the daily login bonus: GAMESERVER_DATE (yyyy-MM-dd) when set, else today.</summary>
		public DateTime Today
		{
			get
			{
				DateTime day;
				return DateTime.TryParse(Environment.GetEnvironmentVariable("GAMESERVER_DATE"), out day) ? day.Date : DateTime.Today;
			}
		}

		/// <summary>Where the accounts are kept between starts: the file GAMESERVER_STATE_FILE names
		/// (default GameServerState.json in the temp folder), as a real server keeps its players.</summary>
		public static string StateFile
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAMESERVER_STATE_FILE");
				return string.IsNullOrEmpty(path) ? Path.Combine(Path.GetTempPath(), "GameServerState.json") : path;
			}
		}

		public State(string dataDirectory)
		{
			this.dataDirectory = dataDirectory;
			if (!File.Exists(StateFile)) return;
			JsonData saved = JsonMapper.ToObject(File.ReadAllText(StateFile));
			nextUserId = (int)saved["next_user_id"];
			foreach (JsonData a in saved["accounts"])
			{
				var account = new Account { UserId = (int)a["user_id"], Password = (string)a["password"], Nickname = (string)a["nickname"] };
				foreach (string name in a["data"].Keys) account.Data[name] = a["data"][name];
				SeedMissing(account);
				accounts[account.UserId] = account;
			}
		}

		/// <summary>Writes the accounts to the state file.</summary>
		public void Save()
		{
			var saved = new JsonData();
			saved["next_user_id"] = nextUserId;
			if (Maintenance != null) saved["maintenance"] = Maintenance;
			saved["accounts"] = new JsonData();
			saved["accounts"].SetJsonType(JsonType.Array);
			foreach (Account account in accounts.Values)
			{
				var a = new JsonData();
				a["user_id"] = account.UserId;
				a["password"] = account.Password;
				a["nickname"] = account.Nickname;
				a["data"] = new JsonData();
				a["data"].SetJsonType(JsonType.Object);
				foreach (var pair in account.Data) a["data"][pair.Key] = pair.Value;
				saved["accounts"].Add(a);
			}
			File.WriteAllText(StateFile, saved.ToJson());
		}

		/// <summary>A seed file of data/, parsed.</summary>
		public JsonData Seed(string name)
		{
			return JsonMapper.ToObject(File.ReadAllText(Path.Combine(dataDirectory, name + ".json")));
		}

		public string DataFile(string relative) { return Path.Combine(dataDirectory, relative); }

		/// <summary>A whole number from 0 up to, not with, the one given.</summary>
		public int Roll(int below) { return random.Next(below); }

		public string NewToken()
		{
			var bytes = new byte[16];
			random.NextBytes(bytes);
			return BitConverter.ToString(bytes).Replace("-", string.Empty).ToLowerInvariant();
		}

		public Account Create(string nickname)
		{
			var account = new Account { UserId = nextUserId++, Password = NewToken(), Nickname = nickname };
			SeedMissing(account);
			accounts[account.UserId] = account;
			return account;
		}

		/// <summary>The seed of each kind of the player's data that the account does not hold yet.</summary>
		void SeedMissing(Account account)
		{
			foreach (string file in Directory.GetFiles(Path.Combine(dataDirectory, "account"), "*.json"))
			{
				string name = Path.GetFileNameWithoutExtension(file);
				if (!account.Data.ContainsKey(name)) account.Data[name] = JsonMapper.ToObject(File.ReadAllText(file));
			}
		}

		public Account Find(int userId)
		{
			Account account;
			return accounts.TryGetValue(userId, out account) ? account : null;
		}

		public void Remove(Account account) { accounts.Remove(account.UserId); }

		public IEnumerable<Account> Accounts { get { return accounts.Values; } }

		public string IssueTicket(Account account)
		{
			string ticket = NewToken();
			tickets[ticket] = account.UserId;
			return ticket;
		}

		public Account ByTicket(string ticket)
		{
			int userId;
			return ticket != null && tickets.TryGetValue(ticket, out userId) ? Find(userId) : null;
		}

		public string OpenSession(Account account)
		{
			string session = NewToken();
			sessions[session] = account.UserId;
			return session;
		}

		public Account BySession(string session)
		{
			int userId;
			return session != null && sessions.TryGetValue(session, out userId) ? Find(userId) : null;
		}
	}
}
