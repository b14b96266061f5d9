using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using LitJson;
using Xunit;

/// <summary>
/// One player's device and server: runs the start (Player.exe) in its own process, as a person
/// pipes commands into it, with this player's PlayerPrefs file and server state file, so a second
/// run is the same device starting again.
/// </summary>
public sealed class Start : IDisposable
{
	readonly string folder = Path.Combine(Path.GetTempPath(), "game-start-" + Guid.NewGuid().ToString("N"));

	public Start() { Directory.CreateDirectory(folder); }

	/// <summary>Which of the player's devices runs: each keeps its own PlayerPrefs file.</summary>
	public string Device = "phone";
	public string Prefs { get { return Path.Combine(folder, Device + ".prefs.txt"); } }
	public string ServerStateFile { get { return Path.Combine(folder, "server.json"); } }

	/// <summary>Runs the commands (one a line) from a fresh process, on the server's day when given,
	/// and gives back all it printed.</summary>
	public string Run(string commands, string serverDay = null)
	{
		string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Player.exe");
		var info = new ProcessStartInfo("mono", "--debug \"" + exe + "\"")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		info.EnvironmentVariables["PLAYERPREFS_FILE"] = Prefs;
		info.EnvironmentVariables["GAMESERVER_STATE_FILE"] = ServerStateFile;
		info.EnvironmentVariables["GAMESERVER_DATE"] = serverDay ?? string.Empty;
		using (Process process = Process.Start(info))
		{
			var output = process.StandardOutput.ReadToEndAsync();
			var error = process.StandardError.ReadToEndAsync();
			process.StandardInput.Write(commands.Replace("\r", string.Empty) + "\nquit\n");
			process.StandardInput.Close();
			if (!process.WaitForExit(120000))
			{
				process.Kill();
				Assert.Fail("the start did not end: " + output.Result);
			}
			return output.Result + error.Result;
		}
	}

	/// <summary>The one account the server keeps for this player.</summary>
	public JsonData Account
	{
		get { return JsonMapper.ToObject(File.ReadAllText(ServerStateFile))["accounts"][0]; }
	}

	public void Dispose() { Directory.Delete(folder, true); }

	/// <summary>The commands of a first start that signs up with the nickname and reaches my page.</summary>
	public static string SignUp(string nickname)
	{
		return string.Join("\n", "wait 1", "call TitlePanel.TapToStart", "wait 0.5", "tap AgreeButton", "wait 0.5",
			"call TitlePanel.FirstTime", "wait 0.5", "type TextInput " + nickname, "call InputDialog.OKClicked", "wait 0.5",
			"call HYConfirmDialog.ConfirmClicked", "wait 6");
	}

	/// <summary>The commands of a returning player's start, up to my page.</summary>
	public const string Again = "wait 1\ncall TitlePanel.TapToStart\nwait 6\n";

	/// <summary>A returning player's start up to my page, past the two news pages it opens on.</summary>
	public const string ToMyPage = Again + "call NewsDetails.CloseButtonClick\nwait 2\ncall NewsDetails.CloseButtonClick\nwait 2\n";

	/// <summary>
	/// A player who signed up as Hanako on the test day and has read the first round's and my page's
	/// how-to pages (tutorial steps 1 and 0x40), so my page opens as usual.
	/// </summary>
	public static Start SignedUp()
	{
		var start = new Start();
		start.Run(SignUp("Hanako"), "2026-12-14");
		start.SetProfile("tutorial", 0x41);
		return start;
	}

	/// <summary>Changes the player's data on the server, between two starts.</summary>
	public void Change(Action<JsonData> data)
	{
		JsonData state = JsonMapper.ToObject(File.ReadAllText(ServerStateFile));
		data(state["accounts"][0]["data"]);
		File.WriteAllText(ServerStateFile, state.ToJson());
	}

	/// <summary>Sets a number in the player's profile on the server, between two starts.</summary>
	public void SetProfile(string field, int value) { Change(data => data["user"][field] = value); }

	/// <summary>How many times the text was printed.</summary>
	public static int Count(string output, string text)
	{
		return output.Split(new[] { text }, StringSplitOptions.None).Length - 1;
	}

	/// <summary>What the nth screen command (from 0) printed.</summary>
	public static string Screen(string output, int n)
	{
		string[] parts = output.Split(new[] { "\n> screen\n" }, StringSplitOptions.None);
		Assert.True(parts.Length > n + 1, "fewer than " + (n + 1) + " screens printed");
		string rest = parts[n + 1];
		int next = rest.IndexOf("\n> ", StringComparison.Ordinal);
		return next < 0 ? rest : rest.Substring(0, next);
	}
}
