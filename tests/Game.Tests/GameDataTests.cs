/*
 * Checks that game data tables are downloaded again only when their version changes, running the
 * game in process after sign-up.
 */
using UnityEngine;
using Xunit;

public class GameDataTests : InProcessStart
{
	[Fact]
	public void OnlyATableWithANewVersionIsDownloadedAgainAndReadAgain()
	{
		Run(Start.SignUp("Hanako").Split('\n'));
		Assert.Equal("1", TELDAZAUser.GetSettingValue("Serial_Input"));
		// At sign-up every table is new, and ConditionalRead clears the update flags.
		Assert.True(DownloadGameData.SettingDataUpdate && DownloadGameData.CardDataUpdate);
		ReadJsonFromFile.ConditionalRead();
		Assert.False(DownloadGameData.SettingDataUpdate || DownloadGameData.StageDataUpdate);

		// The value is changed in memory and the setting version is forgotten, so only the setting
		// table counts as new.
		TELDAZAUser.Settings["Serial_Input"]["value"] = "0";
		PlayerPrefs.DeleteKey("GameData_setting_version");
		MonoSingleton<TELDAZAUser>.instance.StartCoroutine(DownloadGameData.DownloadJsonData());
		Run("wait 1");

		Assert.True(DownloadGameData.SettingDataUpdate);
		Assert.False(DownloadGameData.CardDataUpdate || DownloadGameData.ItemDataUpdate);
		ReadJsonFromFile.ConditionalRead();
		// Reading the table again restores the downloaded value.
		Assert.Equal("1", TELDAZAUser.GetSettingValue("Serial_Input"));
		Assert.False(DownloadGameData.SettingDataUpdate);
	}
}
