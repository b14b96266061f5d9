/*
 * Feeds literal server replies to static parsers and checks the result: error texts become error
 * codes, and JSON bodies become a user, mail, a login bonus and topics. Each test runs on its own
 * reset engine loop and PlayerPrefs file from LoopTest.
 */
using UnityEngine;
using Xunit;

public class ParsingTests : LoopTest
{
	[Theory]
	[InlineData("Could not resolve host: nativesp.gamesite.example", "Error_Offline")]
	[InlineData("A server with the specified hostname could not be found.", "Error_ServerNotFound")]
	[InlineData("404 Not Found", "Error_FileNotFound")]
	[InlineData("java.net.ConnectException: refused", "Error_NetworkError")]
	[InlineData("500 Internal Server Error", "Error_Unknown")]
	public void NetworkErrorsAreNamedByTheirText(string error, string code)
	{
		Assert.Equal(code, NxWWW.GetErrorCode(error));
	}

	[Fact]
	public void AProfileIsReadFromTheServersNumbersAndALevelOfZeroBecomesOne()
	{
		// money comes as a JSON string and submoney as a JSON number, yet both are expected back
		// as ints.
		BaseUser user = BaseUser.JsonToObject("{\"result\":true,\"entry\":{\"plv\":0,\"money\":\"120\",\"submoney\":35,\"sta_end_time\":\"2026-12-14 10:00:00\"}}");

		Assert.Equal(1, user.plv);
		Assert.Equal(120, user.money);
		Assert.Equal(35, user.submoney);
		Assert.Equal("2026-12-14 10:00:00", user.sta_end_time);
		// A false result gives null, not an empty user.
		Assert.Null(BaseUser.JsonToObject("{\"result\":false}"));
	}

	[Fact]
	public void MailIsListedFromTheEntryArrayWithItsDatesAndFlags()
	{
		// The second mail leaves out type, title and attach_count and carries a date that cannot
		// be read.
		var mails = BaseMail.JsonToList("{\"result\":true,\"entry\":[" +
			"{\"message_id\":\"7\",\"type\":\"1\",\"title\":\"Gift\",\"read\":\"0\",\"date\":\"2026-12-01 09:30:00\",\"attach_count\":\"3\"}," +
			"{\"message_id\":\"8\",\"read\":\"1\",\"date\":\"not a date\"}]}");

		Assert.Equal(2, mails.Count);
		Assert.Equal(7, mails[0].message_id);
		Assert.Equal(3, mails[0].attach_count);
		Assert.Equal(new System.DateTime(2026, 12, 1, 9, 30, 0), mails[0].Date);
		Assert.Equal(1, mails[1].readFlag);
		// An unreadable date is expected as DateTime.MinValue rather than an exception.
		Assert.Equal(System.DateTime.MinValue, mails[1].Date);
	}

	[Fact]
	public void ALoginBonusThatGivesACardHasItsText()
	{
		// The days go as JSON texts, as the server sends them.
		string day = "\"{\\\"day\\\":1,\\\"item_id\\\":\\\"cr_000001\\\",\\\"count\\\":1}\"";
		BaseLoginBonus bonus = BaseLoginBonus.JsonToObject("{\"result\":true,\"entry\":{\"sheet_today\":1,\"sheet\":[" + day + "],\"sum\":[" + day + "]}}");

		Assert.Equal("LoginBonus_string", bonus.sum[0].ToString());
	}

	[Fact]
	public void TopicsThatAreNotJsonGiveNoList()
	{
		Assert.Null(BaseTopic.JsonToObject("<html>502</html>"));
		// A body with no result key and an empty entry array still gives an empty list, unlike the
		// null for a body that is not JSON.
		Assert.Empty(BaseTopic.JsonToObject("{\"entry\":[]}"));
	}

}
