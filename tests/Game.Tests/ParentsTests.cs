using System.IO;
using Engine;
using UnityEngine;
using Xunit;

// J9 to J11: the parents' page, its options and the report card, opened from the title.
public class ParentsTests
{
	static void OpenParentsPage()
	{
		Driver.Run("wait 5");
		Driver.Run("hold BtnParents 3");
	}

	// A parent with a child Ben, logged in through LoginManager as the account screens do, Ben logged in.
	static void LogInChild()
	{
		LoginManager login = LoginManager.pInstance;
		GameObject inbox = new GameObject("Inbox");
		login.RegisterParent("Math Game", "ann@example.com", "secret1", "Ben", "en-US", null, inbox);
		Driver.Run("frames 2");
		login.LoginParent("ann@example.com", "secret1", string.Empty, "en-US", null, inbox);
		Driver.Run("frames 2");
		string ben = login.pParentInfo.ChildList[0].UserID;
		login.LoginChild(login.pParentInfo.ApiToken, ben, "en-US", ben, inbox);
		Driver.Run("frames 3");
	}

	static string Text(string name) { return Driver.Find(name).GetComponent<KAWidget>().GetText(); }

	[Fact]
	public void CoinSyncMovesEarnedCoinsToTheChildsAccountOrKeepsThemOnError()
	{
		string save = GameRun.Start();
		Driver.Run("wait 5");
		GameSettings.pInstance.AddJSCoins(5);
		Driver.Run("hold BtnParents 3");
		Driver.Run("click BtnSync");
		Assert.Equal("5", Text("TxtCoins"));
		Assert.DoesNotContain(Driver.LogLines, l => l.Contains("SET_GAME_CURRENCY"));

		LogInChild();
		try
		{
			Driver.Run("frames 1");
			Assert.Equal("5", Text("TxtCoins"));
			WsWebService.SetToken("expired");
			Driver.Run("click BtnSync");
			Assert.Contains("Sync Error!", Driver.Run("screen"));
			Driver.Run("click OKBtn");
			Assert.Equal("5", Text("TxtCoins"));

			WsWebService.SetToken(ProductConfig.pToken);
			Driver.Run("click BtnSync");
			Assert.Equal("0", Text("TxtCoins"));
			Assert.Contains("\"Currency\": 5", File.ReadAllText(Path.Combine(save, "WsWebService.json")));
			Assert.Equal(0, GameSettings.pInstance.JSCoinsEarned());
		}
		finally
		{
			UserInfo.Destroy();	// the child's profile is a static that outlives this run
		}
	}

	[Fact]
	public void OptionsSaveMusicAndSoundForTheNextStartAndOpenThePrivacyPageOrTheOfflineMessage()
	{
		string save = GameRun.Start();
		OpenParentsPage();
		Driver.Run("click BtnSettings");
		Assert.DoesNotContain("BtnRestore", Driver.Run("screen"));
		Driver.Run("click BtnMusic");
		Driver.Run("click BtnPrivacyPolicy");
		Assert.Contains("OpenURL: http://www.kidsgames.example/customercare/privacy-policy", Driver.LogLines);
		Driver.Run("net off");
		Driver.Run("click BtnPrivacyPolicy");
		Assert.Contains("lost internet connection", Driver.Run("screen"));
		Driver.Run("click OKBtn");
		Driver.Run("key escape");
		Driver.Run("frames 1");
		Assert.Contains("BtnReportCard", Driver.Run("screen"));

		GameRun.Start(save);
		OpenParentsPage();
		Assert.False(GameSettings.pInstance.pIsMusicOn);
		Assert.True(GameSettings.pInstance.pIsSFXOn);
		Driver.Run("click BtnSettings");
		Assert.True(((KAToggleButton)Driver.Find("BtnMusic").GetComponent<KAWidget>()).IsChecked());
	}

	[Fact]
	public void ReportCardShowsEachSkillsCompletionAndAttemptsFromSavedResults()
	{
		GameRun.Start();
		OpenParentsPage();
		Driver.Run("click BtnReportCard");
		Assert.Contains("TxtSubject \"Numbers\"\n        TxtCompleted \"0\"\n        TxtAtempts \"0\"", Driver.Run("screen").Replace("\r", ""));
		Driver.Run("click BtnClose");

		// Saved as the Equationator saves a round's result: per player and grade.
		PairData data = GameSettings.pInstance.pPairData;
		data.SetValue("GuestCONTENT_ALL_PASS_0", "2");
		data.SetValue("GuestCONTENT_ALL_FAIL_0", "1");
		data.SetValue("GuestCONTENT_ALL_FAIL_2", "4");
		data.SetValue("1001CONTENT_ALL_PASS_1", "9");
		GameSettings.pInstance.SavePairData();
		Driver.Run("click BtnReportCard");
		string report = Driver.Run("screen").Replace("\r", "");
		Assert.Contains("\"Numbers\"\n        TxtCompleted \"66\"\n        TxtAtempts \"3\"", report);
		Assert.Contains("\"Operations\"\n        TxtCompleted \"0\"\n        TxtAtempts \"0\"\n      Skill\n        TxtSubject \"Operations\"\n        TxtCompleted \"0\"\n        TxtAtempts \"4\"", report);
		Driver.Run("click BtnClose");
		Assert.Contains("BtnReportCard", Driver.Run("screen"));
	}
}
