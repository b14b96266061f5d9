/*
 * Starts a new player twice on one Start. The first run confirms an empty nickname, is refused,
 * then signs up and reaches my page. The second run, with the same prefs and server state, reaches
 * my page without a nickname request.
 */
using Xunit;

public class TitleTests
{
	[Fact]
	public void ANewPlayerSignsUpAndReachesMyPageThenComesBackWithoutANickname()
	{
		using (var start = new Start())
		{
			string first = start.Run("wait 1\ncall TitlePanel.TapToStart\nwait 0.5\ntap AgreeButton\nwait 0.5\ncall TitlePanel.FirstTime\nwait 0.5\n" +
				"call InputDialog.OKClicked\nwait 0.5\nscreen\ncall HYConfirmDialog.ConfirmClicked\nwait 0.5\n" +
				"type TextInput Hanako\ncall InputDialog.OKClicked\nwait 0.5\ncall HYConfirmDialog.ConfirmClicked\nwait 6\nscreen");

			// Screen 0 follows OK pressed before any nickname was typed.
			Assert.Contains("ContentLabel text=\"Error_InputNickname\"", Start.Screen(first, 0));
			Assert.Contains("[scene] AssetDownLoading", first);
			Assert.Contains("LabelUserName text=\"Hanako\"", Start.Screen(first, 1));
			Assert.Equal("Hanako", (string)start.Account["nickname"]);

			string second = start.Run("wait 1\ncall TitlePanel.TapToStart\nwait 6\nscreen");

			Assert.DoesNotContain("/Title/Nickname", second);
			Assert.Contains("[scene] MyPage", second);
			Assert.Contains("LabelUserName text=\"Hanako\"", Start.Screen(second, 0));
		}
	}
}
