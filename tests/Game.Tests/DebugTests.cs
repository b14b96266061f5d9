/*
 * Exercises debug tools through full game runs: the long-press overlay and its pages, a skill
 * effect chosen from the overlay during a round, and the server test scene whose calls log their
 * responses. RecoveryTests runs the game inside the test process so that it can change the network
 * between steps. That test cuts the connection during a save, restarts the app, and then checks
 * that the save kept in PlayerPrefs reached the server state file.
 */
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
using Xunit;

public class DebugTests
{
	[Fact]
	public void ALongPressShowsTheDebugOverlayWhoseButtonsWalkItsWatchers()
	{
		using (Start start = Start.SignedUp())
		{
			const string next = "call GUI.Click NEXT\nwait 0.1\nscreen\n";
			// "tap UIRoot 1.2" is a press held 1.2 seconds, which opens the overlay. Three NEXT
			// clicks and one PREV click give screens 0 to 4.
			string output = start.Run(Start.ToMyPage + "tap UIRoot 1.2\nwait 0.1\nscreen\n" + next + next + next + "call GUI.Click PREV\nwait 0.1\nscreen", "2026-12-14");

			Assert.Contains("[gui] General\n[gui] Scene: MyPage", Start.Screen(output, 0));
			Assert.Contains("[gui] Textures", Start.Screen(output, 1));
			Assert.Contains("[gui] Values", Start.Screen(output, 2));
			// The console page shows the log, and the scene change to my page is one of its lines.
			Assert.Contains("[gui] Console\n[gui] ", Start.Screen(output, 3));
			Assert.Contains("[gui] [scene] MyPage", Start.Screen(output, 3));
			Assert.Contains("[gui] Values", Start.Screen(output, 4));
		}
	}

	[Fact]
	public void TheDebugSkillMenuRunsItsChosenEffectOnTheBoard()
	{
		using (Start start = Start.SignedUp())
		{
			// Starts in a round, opens the overlay, clicks its button to reach the effect shown on
			// screen 0, and then PLAY runs that effect.
			string output = start.Run(RoundTests.ToTheRound + "tap UIRoot 1.2\nwait 0.1\ncall GUI.Click 次\nwait 0.1\nscreen\ncall GUI.Click PLAY\nwait 3\nscreen", "2026-12-14");

			Assert.Contains("[gui] 全色替え Yaya", Start.Screen(output, 0));
			// Every piece takes Yaya's colour.
			var colours = Regex.Matches(Start.Screen(output, 1), "sprite=coin_000[0-9]").Cast<Match>().Select(m => m.Value).Distinct();
			Assert.Equal(new[] { "sprite=coin_0003" }, colours);
		}
	}

	[Fact]
	public void TheServerTestScreenRunsItsCallsAndLogsEach()
	{
		using (Start start = Start.SignedUp())
		{
			// The test scene is loaded by name, and its calls are clicked by their button labels.
			string output = start.Run(Start.ToMyPage + "call Application.LoadLevel GameServerKJTest\nwait 1\nscreen\ncall GUI.Click GetFriendList()\nwait 1\n" +
				"call GUI.Click 2\nwait 0.2\ncall GUI.Click Load()\nwait 1\ncall GUI.Click Save()\nwait 1", "2026-12-14");

			Assert.Contains("[gui] [GetStoryList()]", Start.Screen(output, 0));
			// Each call writes its name, "success :" and the response JSON to the output.
			Assert.Contains("GetFriendList success :{\"result\":true", output);
			Assert.Contains("Load success :{\"result\":true,\"entry\":{\"plv\":1", output);
			// The save's second request takes the first one's one-time code.
			Assert.Contains("Save success :{\"result\":true", output);
		}
	}
}

public class RecoveryTests : InProcessStart
{
	[Fact]
	public void ASaveCutOffByALostConnectionIsSentAgainAtTheNextStart()
	{
		Run(Start.SignUp("Hanako").Split('\n'));
		// The real proxy is kept for later, and every request is sent through a local proxy so
		// that the next save cannot connect.
		IWebProxy server = WebRequest.DefaultWebProxy;
		WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");
		Run("call MyPageController.ButtonClick Chara", "wait 3", "call TutorialDetail.CloseButtonClicked", "wait 2");
		// The save that failed is held in PlayerPrefs under this key.
		Assert.True(PlayerPrefs.HasKey("player_prefs_key_api"));

		// The app is closed on the error dialog and started again.
		WebRequest.DefaultWebProxy = server;
		// The boot is stopped, the loop reset and the user cleared before the boot starts again,
		// so the app starts as new while PlayerPrefs keeps its file.
		Player.Boot.Stop();
		EngineLoop.Reset();
		TELDAZAUser.User = null;
		Player.Boot.Start();
		Run("wait 1", "call TitlePanel.TapToStart", "wait 6");

		// The key is gone because the held save was sent again at this start.
		Assert.False(PlayerPrefs.HasKey("player_prefs_key_api"));
		// The server state file is read directly, and bit 0x80 of the tutorial value is the one
		// the interrupted save set.
		JsonData account = JsonMapper.ToObject(System.IO.File.ReadAllText(System.Environment.GetEnvironmentVariable("GAMESERVER_STATE_FILE")))["accounts"][0];
		Assert.Equal(0x80, (int)account["data"]["user"]["tutorial"] & 0x80);
	}
}
