/*
 * Checks the parents' page, opened from the title by a three-second hold, and the features that
 * hang off it. These are registration, picking a child, syncing the coins the child earned,
 * logging out, the options and the report card. Coins are added through AddJSCoins, and sync
 * results are checked on the page's label, in the web service's JSON file in the save folder and
 * in GameSettings. One test logs in by calling LoginManager directly and then swaps the web
 * service token to make the sync fail.
 */
using System.IO;
using Engine;
using UnityEngine;
using Xunit;
using static GameRun;

// The parents' page, its options and the report card, opened from the title.
public class ParentsTests
{
	[Fact]
	public void ParentsPageOpensOnHoldRegistersSyncsCoinsLogsOutAndGoesBack()
	{
		string save = Title();
		GameSettings.pInstance.AddJSCoins(5);	// as the Equationator gives them
		Driver.Run("click BtnParents");
		// A plain click does not open the page.
		Assert.Null(Driver.Find("BtnReportCard"));
		Driver.Run("hold BtnParents 3");
		// No one is logged in yet, so the sync sends no currency request.
		Driver.Run("click BtnSync");
		Assert.DoesNotContain(Driver.LogLines, l => l.Contains("SET_GAME_CURRENCY"));

		Driver.Run("click BtnRegister");
		Type("TxtEmail", "ann@example.com");
		Type("TxtPassword", "secret1");
		Type("TxtPlayerName", "Ben");
		Driver.Run("click BtnRegister");
		Driver.Run("frames 3");
		// The child chosen from the drop-down shows the five coins earned before registering.
		Driver.Run("click BtnChildDrop");
		Driver.Run("click ChildItem_Ben");
		Driver.Run("frames 3");
		Assert.Equal("5", Text("CoinsEarned/TxtCoins"));
		Driver.Run("click BtnSync");
		Driver.Run("frames 1");
		Assert.Equal("0", Text("CoinsEarned/TxtCoins"));
		// A successful sync clears the shown coins and writes the five to the web service file in
		// the save folder.
		Assert.Contains("\"Currency\": 5", File.ReadAllText(Path.Combine(save, "WsWebService.json")));

		Driver.Run("click BtnLogout");
		// Answering No leaves the parent logged in; answering Yes logs out and brings back the
		// login button.
		Driver.Run("click NoBtn");
		Assert.True(LoginManager.pInstance.pIsParentLoggedIn);
		Driver.Run("click BtnLogout");
		Driver.Run("click YesBtn");
		Assert.False(LoginManager.pInstance.pIsParentLoggedIn);
		Assert.NotNull(Driver.Find("PfUiParents/Page/BtnLogin"));
		Driver.Run("key escape");
		Driver.Run("frames 1");
		Assert.NotNull(Driver.Find("BtnPlay"));
		// Escape returns to the title, and the report card button goes with the closed page.
		Assert.Null(Driver.Find("BtnReportCard"));
	}

	[Fact]
	public void FailedCoinSyncKeepsTheCoinsAndLetsTheParentRetry()
	{
		Title();
		GameSettings.pInstance.AddJSCoins(5);
		LoginManager login = LoginManager.pInstance;
		GameObject inbox = new GameObject("Inbox");
		// Registration, parent login and child login are called in order, each followed by frames
		// for the answer to arrive. The new GameObject receives the replies.
		login.RegisterParent("Math Game", "ann@example.com", "secret1", "Ben", "en-US", null, inbox);
		Driver.Run("frames 2");
		login.LoginParent("ann@example.com", "secret1", string.Empty, "en-US", null, inbox);
		Driver.Run("frames 2");
		// The child registered just now is the first one in the parent's list.
		string ben = login.pParentInfo.ChildList[0].UserID;
		login.LoginChild(login.pParentInfo.ApiToken, ben, "en-US", ben, inbox);
		Driver.Run("frames 3");
		Driver.Run("hold BtnParents 3");

		// A bad token makes the sync fail. The coins stay at five until the real token is restored
		// and the retry clears them.
		WsWebService.SetToken("expired");
		Driver.Run("click BtnSync");
		Driver.Run("frames 1");
		Assert.Contains("Sync Error!", Driver.Run("screen"));
		Driver.Run("click OKBtn");
		Assert.Equal("5", Text("CoinsEarned/TxtCoins"));
		WsWebService.SetToken(ProductConfig.pToken);
		Driver.Run("click BtnSync");
		Driver.Run("frames 1");
		Assert.Equal("0", Text("CoinsEarned/TxtCoins"));
		Assert.Equal(0, GameSettings.pInstance.JSCoinsEarned());
	}

	[Fact]
	public void OptionsSaveMusicAndSoundForTheNextStartAndOpenThePrivacyPageOrTheOfflineMessage()
	{
		string save = Title();
		Driver.Run("hold BtnParents 3");
		Driver.Run("click BtnSettings");
		string options = Driver.Run("screen");
		Assert.DoesNotContain("BtnRestore", options);
		// The options page has no restore or news button.
		Assert.DoesNotContain("BtnNews", options);
		Driver.Run("click BtnMusic");
		Driver.Run("click BtnPrivacyPolicy");
		Assert.Contains("OpenURL: http://www.kidsgames.example/customercare/privacy-policy", Driver.LogLines);
		Driver.Run("net off");
		Driver.Run("click BtnPrivacyPolicy");
		// With the network off, the privacy button shows a message instead of opening the page.
		Assert.Contains("lost internet connection", Driver.Run("screen"));
		Driver.Run("click OKBtn");
		Driver.Run("key escape");
		Driver.Run("frames 1");
		Assert.NotNull(Driver.Find("BtnReportCard"));
		Assert.NotNull(Driver.Find("BtnNews"));

		Title(save);
		// After the restart, music is still off and sound still on. The music toggle now shows as
		// checked, so checked stands for music off.
		Assert.False(GameSettings.pInstance.pIsMusicOn);
		Assert.True(GameSettings.pInstance.pIsSFXOn);
		Driver.Run("hold BtnParents 3");
		Driver.Run("click BtnSettings");
		Assert.True(((KAToggleButton)Driver.Find("PfUiOptions/BtnMusic").GetComponent<KAWidget>()).IsChecked());
	}

	[Fact]
	public void ReportCardShowsEachSkillsCompletionAndAttemptsFromSavedResults()
	{
		Title();
		Driver.Run("hold BtnParents 3");
		Driver.Run("click BtnReportCard");
		// A new save reports zero completed and zero attempts.
		Assert.Contains("TxtSubject \"Numbers\"\n        TxtCompleted \"0\"\n        TxtAtempts \"0\"", Driver.Run("screen").Replace("\r", ""));
		Driver.Run("click BtnClose");

		// Saved as the Equationator saves a round's result: per player and grade.
		PairData data = GameSettings.pInstance.pPairData;
		// In these keys the prefix is the player, "Guest" or a user id, and the trailing number
		// picks the row. Only the Guest entries count for this guest session.
		data.SetValue("GuestCONTENT_ALL_PASS_0", "2");
		data.SetValue("GuestCONTENT_ALL_FAIL_0", "1");
		data.SetValue("GuestCONTENT_ALL_FAIL_2", "4");
		data.SetValue("1001CONTENT_ALL_PASS_1", "9");
		GameSettings.pInstance.SavePairData();
		Driver.Run("click BtnReportCard");
		string report = Driver.Run("screen").Replace("\r", "");
		// For Numbers, 2 passes and 1 fail make 3 attempts, and 2 out of 3 is 66.67 percent, shown
		// as 66.
		Assert.Contains("\"Numbers\"\n        TxtCompleted \"66\"\n        TxtAtempts \"3\"", report);
		// The first Operations row has data only under the other player's key, so it shows zero.
		// The second shows the 4 guest fails with nothing completed.
		Assert.Contains("\"Operations\"\n        TxtCompleted \"0\"\n        TxtAtempts \"0\"\n      Skill\n        TxtSubject \"Operations\"\n        TxtCompleted \"0\"\n        TxtAtempts \"4\"", report);
		Driver.Run("click BtnClose");
		Assert.NotNull(Driver.Find("BtnReportCard"));
	}
}
