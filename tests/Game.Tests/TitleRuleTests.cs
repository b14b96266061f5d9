/*
 * Runs a first start in process up to the nickname dialog, then checks how a refused nickname and
 * a lost network are reported and retried.
 */
using System.Net;
using Xunit;

public class TitleRuleTests : InProcessStart
{
	void UpToTheNickname(string nickname)
	{
		Run("wait 1", "call TitlePanel.TapToStart", "wait 0.5", "tap AgreeButton", "wait 0.5", "call TitlePanel.FirstTime", "wait 0.5",
			"type TextInput " + nickname, "call InputDialog.OKClicked", "wait 0.5");
	}

	[Fact]
	public void ANicknameTheServerRefusesIsShownWithItsErrorAndAskedAgain()
	{
		UpToTheNickname("<b>");
		Run("call HYConfirmDialog.ConfirmClicked", "wait 1", "screen");
		// The error text is followed by two line breaks and then the nickname as typed.
		Assert.Contains("ContentLabel text=\"Error_InvalidNickname\\n\\n<b>\"", Output.ToString());

		Run("call HYConfirmDialog.ConfirmClicked", "wait 1");
		// The output must name the nickname path twice, once for the refused request and once for
		// the retry, and asset loading is never reached.
		Assert.Equal(2, Output.ToString().Split(new[] { "/Title/Nickname" }, System.StringSplitOptions.None).Length - 1);
		Assert.DoesNotContain("[scene] AssetDownLoading", Output.ToString());
	}

	[Fact]
	public void ALostNetworkShowsItsErrorAndTheRetryAsksForTheTicketAgain()
	{
		UpToTheNickname("Hanako");
		IWebProxy server = WebRequest.DefaultWebProxy;
		// Sends requests through a local port that does not answer, so the confirm's request
		// fails; the old proxy is put back before the retry.
		WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");
		Run("call HYConfirmDialog.ConfirmClicked", "wait 1", "screen");
		Assert.Contains("ContentLabel text=\"Error_Network\"", Output.ToString());

		WebRequest.DefaultWebProxy = server;
		Run("call HYConfirmDialog.ConfirmClicked", "wait 1");
		Assert.Contains("[scene] AssetDownLoading", Output.ToString());
	}
}
