/*
 * Covers the Other menu by running the game: sound settings kept across starts, serial codes, name
 * change and device transfer, and how-to-play with its way back to the title. Each test continues
 * from the ToTheOtherMenu or ToTheHelp prefix, and screens are picked by index. MaintenanceTests
 * runs in process, writes a maintenance entry into the server state file, restarts the game, and
 * then takes the entry out while the game keeps running.
 */
using System.IO;
using System.Linq;
using LitJson;
using Xunit;

public class OtherMenuTests
{
	const string ToTheOtherMenu = Start.ToMyPage + "call MyPageController.ButtonClick Other\nwait 3\n";
	const string ToTheHelp = ToTheOtherMenu + "call OtherMenu2Controller.HelpButtonClick\nwait 3\n";

	[Fact]
	public void TheSoundSettingsAreKeptForTheNextStart()
	{
		using (Start start = Start.SignedUp())
		{
			// The first run changes the BGM setting. The second run is a new start that screens
			// the menu, so it can only show what was kept.
			start.Run(ToTheOtherMenu + "call OtherMenu2Controller.OnBGMButton\nwait 1", "2026-12-14");
			string output = start.Run(ToTheOtherMenu + "screen", "2026-12-14");

			string menu = Start.Screen(output, 0);
			// The BGM object has moved from index 0 to 1, while SE is still on index 0.
			Assert.DoesNotContain("BGMObj0", menu);
			Assert.Contains("BGMObj1", menu);
			Assert.Contains("SEObj0", menu);
		}
	}

	[Fact]
	public void ASerialCodeIsRefusedEmptyOrUsedAndAKnownOneSendsItsRewardByMail()
	{
		using (Start start = Start.SignedUp())
		{
			// Each send presses OK, screens the dialog that answers it, and confirms that dialog.
			const string send = "call SerialInputController.OKButtonClicked\nwait 1\nscreen\ncall HYConfirmDialog.ConfirmClicked\nwait 2\n";
			// The code is sent three times: first with nothing typed, then with the code, then
			// with the same code again after reopening the menu.
			string output = start.Run(ToTheOtherMenu + "call OtherMenu2Controller.SerialCodeInputButtonClick\nwait 3\n" + send +
				"type LabelInput WINTER2026\n" + send + "call MyPageController.ButtonClick Other\nwait 3\n" +
				"call OtherMenu2Controller.SerialCodeInputButtonClick\nwait 3\ntype LabelInput WINTER2026\n" + send + "screen", "2026-12-14");

			// An empty code gives the first error, a used code gives the second, and in between
			// the reward message appears.
			Assert.Contains("ContentLabel text=\"ErrorCode_Dialog1\"", Start.Screen(output, 0));
			Assert.Contains("ContentLabel text=\"SERIALINPUT_REWARD_MESSAGE\"", Start.Screen(output, 1));
			Assert.Contains("ContentLabel text=\"ErrorCode_Dialog2\"", Start.Screen(output, 2));
			Assert.Contains("MailBatch text=\"4\"", Start.Screen(output, 3));
			JsonData mail = start.Account["data"]["mail"];
			// The newest mail carries the reward item.
			Assert.Equal("it_000001", (string)mail[mail.Count - 1]["attach_id"]);
		}
	}

	[Fact]
	public void ANewNameAndATransferCodeMoveTheAccountToAnotherDevice()
	{
		using (Start start = Start.SignedUp())
		{
			// The name is changed through the input dialog, and then a transfer code is requested.
			// The code the server stored is the one the dialog shows.
			string first = start.Run(ToTheHelp + "call OtherMenuDetailController.NameChangeButtonClick\nwait 1\ntype TextInput Sakura\n" +
				"call InputDialog.OKClicked\nwait 1\ncall HYConfirmDialog.ConfirmClicked\nwait 2\n" +
				"call OtherMenuDetailController.ModelsStrangeCodeButtonClick\nwait 1\ncall TransferCodeDialog.GetTransferCodeButtonClicked\nwait 2\nscreen", "2026-12-14");
			string code = (string)start.Account["data"]["transfer"]["code"];
			Assert.Contains("TransferInput value=\"" + code + "\"", Start.Screen(first, 0));
			Assert.Contains("LabelUserName text=\"Sakura\"", Start.Screen(first, 0));
			Assert.DoesNotContain("NameChangeDialog", Start.Screen(first, 0));

			// A new device name, so the next run has no user until the code is entered.
			start.Device = "tablet";
			const string toTheCode = "wait 1\ncall TitlePanel.TapToStart\nwait 0.5\ntap AgreeButton\nwait 0.5\ncall TitlePanel.UserTranfer\nwait 3\n";
			// The transfer dialog is cancelled once, then a wrong code is entered and its error is
			// confirmed, then the stored code is entered.
			string second = start.Run(toTheCode + "call InputDialog.CancelClicked\nwait 3\n" + toTheCode +
				"type TextInput WRONG\ncall InputDialog.OKClicked\nwait 1\ncall HYConfirmDialog.ConfirmClicked\nwait 2\nscreen\ncall HYConfirmDialog.ConfirmClicked\nwait 2\n" +
				"type TextInput " + code + "\ncall InputDialog.OKClicked\nwait 1\ncall HYConfirmDialog.ConfirmClicked\nwait 10\n" + Start.Again + "screen", "2026-12-14");

			// A cancelled transfer starts the title again with no user on the device.
			Assert.Equal(3, Start.Count(second, "[scene] Title"));
			Assert.Contains("ContentLabel text=\"Error_InvalidTransferCode\"", Start.Screen(second, 0));
			// Each new title takes the sign-in answer once: the titles left behind no longer hear it.
			Assert.Equal(0, Start.Count(second, "Coroutine couldn't be started"));
			Assert.Contains("LabelUserName text=\"Sakura\"", Start.Screen(second, 1));
			JsonData state = JsonMapper.ToObject(File.ReadAllText(start.ServerStateFile));
			// Apart from accounts that have the fixed dummy nickname, only the renamed account is
			// left on the server.
			Assert.Equal(new[] { "Sakura" }, Enumerable.Range(0, state["accounts"].Count).Select(i => (string)state["accounts"][i]["nickname"])
				.Where(n => n != "dummy@#$%"));
		}
	}

	[Fact]
	public void HowToPlayListsItsPagesOpensOneAndTheMenuGoesBackToTheTitle()
	{
		using (Start start = Start.SignedUp())
		{
			// Opens the page list, one page and its tutorial, then closes back to the help menu
			// and goes back to the title.
			string output = start.Run(ToTheHelp + "call OtherMenuDetailController.HowToPlayButtonClick\nwait 3\nscreen\n" +
				"call HowToPlayController.HowToPlayButton2\nwait 3\nscreen\ncall TutorialDetail.CloseButtonClicked\nwait 3\nscreen\n" +
				"call HowToPlayController.CloseButtonClick\nwait 3\nscreen\ncall OtherMenuDetailController.BackToTitleButtonClick\nwait 1\ncall HYConfirmDialog.ConfirmClicked\nwait 3", "2026-12-14");

			// The list has ten entries, one for each cell title.
			Assert.Equal(10, Start.Count(Start.Screen(output, 0), "TitleLabel text=\"Menu_Cell_7_"));
			Assert.Contains("Message text=\"TUTORIAL_TEXT_02\"", Start.Screen(output, 1));
			Assert.Contains("HowToPlayPrefab(Clone)", Start.Screen(output, 2));
			// Back on the help menu, the name dialog stays shut.
			Assert.DoesNotContain("NameChangeDialog", Start.Screen(output, 3));
			// One title at the start and one after going back.
			Assert.Equal(2, Start.Count(output, "[scene] Title"));
		}
	}
}

public class MaintenanceTests : InProcessStart
{
	[Fact]
	public void DuringMaintenanceItsSceneShowsAndWhenItEndsTheTitleComesBack()
	{
		Run(Start.SignUp("Hanako").Split('\n'));
		string file = System.Environment.GetEnvironmentVariable("GAMESERVER_STATE_FILE");
		JsonData state = JsonMapper.ToObject(File.ReadAllText(file));
		// Result false with a code, a title and a message; the maintenance scene shows the title
		// and message.
		state["maintenance"] = JsonMapper.ToObject("{\"result\": false, \"code\": 100, \"title_jp\": \"Maintenance\", \"message_jp\": \"Back at noon.\"}");
		File.WriteAllText(file, state.ToJson());

		// A returning player's start while the server is under maintenance.
		Player.Boot.Stop();
		// A restart in the same process, so the game reads the changed state on its next request.
		UnityEngine.EngineLoop.Reset();
		TELDAZAUser.User = null;
		Player.Boot.Start();
		Run(Start.Again.Split('\n'));
		Run("screen");
		Assert.Contains("[scene] Maintenance", Output.ToString());
		Assert.Contains("MaintenanceTitleLabel text=\"Maintenance\"", Output.ToString());
		Assert.Contains("MaintenanceContentLabel text=\"Back at noon.\"", Output.ToString());

		// The operators take the entry out while the game runs.
		state = JsonMapper.ToObject(File.ReadAllText(file));
		((System.Collections.IDictionary)state).Remove("maintenance");
		File.WriteAllText(file, state.ToJson());
		// The game is given time for its next server check to find the entry gone.
		Run("wait 125");
		// The latest scene line shows the title, and a normal start from there reaches my page.
		Assert.EndsWith("[scene] Title", Output.ToString().TrimEnd().Split('\n').Where(l => l.StartsWith("[scene]")).Last());
		Run(Start.Again.Split('\n'));
		Assert.EndsWith("[scene] MyPage", Output.ToString().TrimEnd().Split('\n').Where(l => l.StartsWith("[scene]")).Last());
	}
}
