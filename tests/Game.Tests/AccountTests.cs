/*
 * Drives the title menu and account flows through Driver text commands, then checks the screen
 * dump, the dialog text, the singletons' state and the JSON files written to the run's save
 * folder. Title returns that folder, and passing it back to Title restarts on the same save, which
 * is how these tests check what lasts to the next start. ServerAccount creates accounts through
 * WsWebService calls before the UI logs in, and ServerChild reads children back from
 * WsWebService.json. Running "net off" for a frame or two and then "net on" makes the request sent
 * in between fail.
 */
using System;
using System.IO;
using System.Linq;
using Engine;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using static GameRun;

// The title menu and the accounts (register, log in and out, remember me, recovery, children, guest play).
public class AccountTests
{
	/// <summary>
	/// ServerAccount registers these and LogIn types them, so the UI login matches the server
	/// account; the seven-character password clears the six-character minimum that the register
	/// test checks.
	/// </summary>
	const string Email = "ann@example.com", Password = "secret1";

	static string Screen() { return Driver.Run("screen"); }

	/// <summary>
	/// Driver.Find returns null when the object is absent, so call this only while a dialog is
	/// shown.
	/// </summary>
	static string Message() { return Driver.Find("TxtDialog").GetComponent<KAWidget>().GetText(); }

	static bool TitleMusicMuted()
	{
		// FindObjectsOfTypeAll also returns inactive objects, and Single throws unless exactly one
		// playing source has the MenuMusic clip, so stopped or doubled music fails the test
		// instead of passing.
		return Resources.FindObjectsOfTypeAll(typeof(AudioSource)).Cast<AudioSource>().Single(s => s.isPlaying && s.clip.name == "MenuMusic").mute;
	}

	static void Register(string email, string password, string playerName)
	{
		Type("TxtEmail", email);
		Type("TxtPassword", password);
		Type("TxtPlayerName", playerName);
		Driver.Run("click BtnRegister");
		// Three frames let the click's result appear before the caller asserts on it.
		Driver.Run("frames 3");
	}

	// An account on the server stand-in with children Kid1..KidN, made as another device would.
	static void ServerAccount(int children)
	{
		// The parent login callback fills this from the ApiToken of its fourth argument, cast to
		// ParentLoginInfo.
		string token = null;
		// Kid1 is made along with the parent; with zero children a null name is passed.
		WsWebService.RegisterParent("Math Game", Email, Password, children > 0 ? "Kid1" : null, "en-US", null, null);
		WsWebService.LoginParent(Email, Password, "", "en-US", (t, e, p, o, u) => token = ((ParentLoginInfo)o).ApiToken, null);
		// The two frames let the login callback set token before the loop passes it on.
		Driver.Run("frames 2");
		// Starts at 2 because Kid1 already exists: ServerAccount(6) gives Kid1 to Kid6, while 0 or
		// 1 add nothing here.
		for (int i = 2; i <= children; i++)
			WsWebService.RegisterChild("Math Game", token, "Kid" + i, 1, 1, 2015, "Boy", null, null);
		Driver.Run("frames 2");
	}

	static JToken ServerChild(string save, string name)
	{
		// The recursive filter finds the child in any Children array by UserName; SelectToken
		// returns null when none matches.
		return JObject.Parse(File.ReadAllText(Path.Combine(save, "WsWebService.json"))).SelectToken("$..Children[?(@.UserName == '" + name + "')]");
	}

	static void LogIn(string password)
	{
		Driver.Run("click BtnLoginTab");
		Type("TxtEmail", Email);
		Type("TxtPassword", password);
		Driver.Run("click BtnLogin");
		Driver.Run("frames 3");
	}

	// Picks the child while the server fails its login, then picks it again (reopening the drop-down list) and it logs in.
	static void PickAgainAfterAFailedLogin(string child, bool reopen)
	{
		Driver.Run("click ChildItem_" + child);
		Driver.Run("net off");
		// The pick made while the network is off fails; the same child is then picked again once
		// it is back on.
		Driver.Run("frames 2");
		Driver.Run("net on");
		if (reopen) Driver.Run("click BtnChildDrop");
		Driver.Run("click ChildItem_" + child);
		// Six frames let the second login finish before UserInfo.pIsReady is checked.
		Driver.Run("frames 6");
		Assert.True(UserInfo.pIsReady);
	}

	[Fact]
	public void TitleRollsCreditsSavesSoundTogglesAsksBeforeQuittingAndOpensTheStoreOnlyOnAHold()
	{
		string save = Title();
		Assert.False(TitleMusicMuted());
		Driver.Run("click BtnSettings");
		Driver.Run("click BtnMusic");
		Driver.Run("click BtnSound");
		Assert.False(GameSettings.pInstance.pIsMusicOn || GameSettings.pInstance.pIsSFXOn);
		Assert.True(TitleMusicMuted());
		// Restarting on the same save shows that both toggles, and the muted music, were saved.
		Title(save);
		Assert.False(GameSettings.pInstance.pIsMusicOn || GameSettings.pInstance.pIsSFXOn);
		Assert.True(TitleMusicMuted());

		Driver.Run("click BtnSettings");
		Driver.Run("click BtnCredits");
		Assert.Contains("TxtCredits", Screen());
		// Eleven seconds lets the credits run out, after which the title with BtnPlay is back.
		Driver.Run("wait 11");
		Assert.DoesNotContain("TxtCredits", Screen());
		Assert.Contains("BtnPlay", Screen());

		Driver.Run("key escape");
		Driver.Run("frames 1");
		Assert.Contains("Do you want to quit", Message());
		Driver.Run("click NoBtn");
		Assert.False(Driver.QuitRequested);

		Driver.Run("click BtnStore");
		Assert.False(KAUiIAP.pInstance.GetVisibility());
		// A plain click left the store closed; a 3.1 second hold opens it.
		Driver.Run("hold BtnStore 3.1");
		Assert.True(KAUiIAP.pInstance.GetVisibility());

		Title(save);
		Driver.Run("key escape");
		Driver.Run("frames 1");
		Driver.Run("click YesBtn");
		Assert.True(Driver.QuitRequested);
	}

	[Fact]
	public void RegisterChecksEachFieldThenMakesTheAccountAndLogsIn()
	{
		string save = Title();
		Driver.Run("click BtnPlay");
		// Each case is an email, a password, a player name and a fragment of the expected error:
		// an empty email, one without a domain suffix, an empty password, an empty name and a name
		// with a space.
		foreach (var c in new[] { new[] { "", "secret1", "Ben", "Invalid Email" }, new[] { "ann@example", "secret1", "Ben", "Invalid Email" },
			new[] { Email, "", "Ben", "at least six" }, new[] { Email, "secret1", "", "Player Name" }, new[] { Email, "secret1", "Ben Z", "Player Name" } })
		{
			Register(c[0], c[1], c[2]);
			Assert.Contains(c[3], Message());
			Driver.Run("click OKBtn");
		}
		// None of the rejected forms may have written the server file.
		Assert.False(File.Exists(Path.Combine(save, "WsWebService.json")));

		Register(Email, Password, "Ben");
		Assert.Contains("\"ann@example.com\"", File.ReadAllText(Path.Combine(save, "WsWebService.json")));
		Assert.True(LoginManager.pInstance.pIsParentLoggedIn);
		Assert.Contains("TxtChildName \"Ben\"", Screen());
	}

	[Fact]
	public void TakenEmailLogsInWithItsPasswordAndIsRefusedWithAnother()
	{
		Title();
		ServerAccount(1);
		Driver.Run("click BtnPlay");
		Register(Email, "other12", "Ben");
		Assert.Contains("Email is already in use", Message());
		Assert.False(LoginManager.pInstance.pIsParentLoggedIn);
		Driver.Run("click OKBtn");

		// The taken email with its own password logs into the existing account, so its child Kid1
		// is shown rather than the typed name Ben.
		Register(Email, Password, "Ben");
		Assert.True(LoginManager.pInstance.pIsParentLoggedIn);
		Assert.Contains("TxtChildName \"Kid1\"", Screen());
	}

	[Fact]
	public void LogInRemembersTheParentForTheNextStartUntilLogOut()
	{
		string save = Title();
		ServerAccount(1);
		Driver.Run("click BtnPlay");
		LogIn("wrong12");
		Assert.Contains("do not match", Message());
		Driver.Run("click OKBtn");
		LogIn(Password);
		Assert.True(LoginManager.pInstance.pIsParentLoggedIn);
		Assert.Contains("ChildItem_Kid1", Screen());
		// Logging in must not have stored the email in PlayerPrefs.json.
		Assert.DoesNotContain("ann", File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));

		Title(save);
		Driver.Run("click BtnPlay");
		Driver.Run("frames 2");
		Assert.True(LoginManager.pInstance.pIsParentLoggedIn);
		Driver.Run("click BtnBack");
		// The 3.1 second hold on BtnParents reaches the parent screen, where the child list and
		// BtnLogout are.
		Driver.Run("hold BtnParents 3.1");
		Driver.Run("click BtnChildDrop");
		PickAgainAfterAFailedLogin("Kid1", true);
		Driver.Run("click BtnLogout");
		Driver.Run("click YesBtn");

		Title(save);
		Driver.Run("click BtnPlay");
		Driver.Run("frames 2");
		// After logging out, a restart falls back to the logged-out screen with guest play
		// offered.
		Assert.False(LoginManager.pInstance.pIsParentLoggedIn);
		Assert.Contains("BtnPlayasGuest", Screen());
	}

	[Fact]
	public void UncheckedRememberMeLeavesTheNextStartLoggedOut()
	{
		string save = Title();
		ServerAccount(1);
		Driver.Run("click BtnPlay");
		Driver.Run("click BtnLoginTab");
		// This click unchecks remember me before logging in, so the next start is logged out.
		Driver.Run("click BtnRememberMe");
		LogIn(Password);
		Assert.True(LoginManager.pInstance.pIsParentLoggedIn);

		Title(save);
		Driver.Run("click BtnPlay");
		Driver.Run("frames 2");
		Assert.False(LoginManager.pInstance.pIsParentLoggedIn);
	}

	[Fact]
	public void PasswordRecoveryAnswersForAKnownAndAnUnknownEmail()
	{
		Title();
		ServerAccount(1);
		Driver.Run("click BtnPlay");
		Driver.Run("click BtnLoginTab");
		Driver.Run("click BtnForgotPassword");
		Type("TxtEmail", Email);
		Driver.Run("click BtnSubmit");
		Driver.Run("frames 1");
		Assert.Contains("password has been sent", Message());
		Driver.Run("click OKBtn");
		Type("TxtEmail", "bob@example.com");
		Driver.Run("click BtnSubmit");
		Driver.Run("frames 1");
		Assert.Contains("email provided is not valid", Message());

		// a request that fails is answered too, and the screen takes the next one
		Driver.Run("click OKBtn");
		Type("TxtEmail", Email);
		Driver.Run("click BtnSubmit");
		Driver.Run("net off");
		Driver.Run("frames 1");
		Driver.Run("net on");
		// The typed email stays in the field, so Submit is pressed again without retyping it.
		Driver.Run("click OKBtn");
		Driver.Run("click BtnSubmit");
		Driver.Run("frames 1");
		Assert.Contains("password has been sent", Message());
	}

	[Fact]
	public void ParentWithNoChildIsAskedToAddOne()
	{
		Title();
		ServerAccount(0);
		Driver.Run("click BtnPlay");
		Register(Email, Password, "Ben");
		Assert.Contains("add at least one child", Message());
		Driver.Run("click OKBtn");
		Assert.Contains("BtnAddPlayer", Screen());

		// A fresh run without the save, reaching login through the parents hold instead of Play.
		Title();
		ServerAccount(0);
		Driver.Run("hold BtnParents 3.1");
		Driver.Run("click BtnLogin");
		LogIn(Password);
		Assert.Contains("add at least one child", Message());
	}

	[Fact]
	public void ChildIsAddedAfterTheParentPasswordWithNameBirthDateAndGender()
	{
		string save = Title();
		Driver.Run("click BtnPlay");
		Register(Email, Password, "Ben");
		Driver.Run("click BtnAddNewPlayer");
		Type("TxtPassword", "wrong12");
		Driver.Run("click BtnSubmit");
		Driver.Run("frames 1");
		Assert.Contains("Password is not valid", Message());
		Driver.Run("click OKBtn");
		Type("TxtPassword", Password);
		Driver.Run("click BtnSubmit");
		Driver.Run("frames 1");

		Driver.Run("click BtnAddPlayer");
		Assert.Contains("User Name is not valid", Message());
		Driver.Run("click OKBtn");
		Type("TxtChildName", "Cy");
		int year = DateTime.Now.Year - 3;
		Driver.Run("click BtnDayDrop");
		// Day 31 is picked before month and year; with month 4, which has 30 days, the day drops
		// to 30.
		Driver.Run("click TemplateName#31");
		Driver.Run("click BtnYearDrop");
		// The fourth year in the list is three years before the current one, as the stored Year
		// confirms.
		Driver.Run("click TemplateName#4");
		Driver.Run("click BtnMonthDrop");
		Driver.Run("click TemplateName#4");
		Assert.Contains("TxtDay \"30\"", Screen());
		Driver.Run("click BtnGirl");
		Driver.Run("click BtnAddPlayer");
		Driver.Run("frames 4");

		JToken cy = ServerChild(save, "Cy");
		Assert.Equal("Girl 30 4 " + year, cy["Gender"] + " " + cy["Day"] + " " + cy["Month"] + " " + cy["Year"]);
		Driver.Run("click BtnChildDrop");
		Assert.Contains("ChildItem_Cy", Screen());
		PickAgainAfterAFailedLogin("Cy", true);
	}

	[Fact]
	public void SeventhChildIsRefused()
	{
		Title();
		ServerAccount(6);
		Driver.Run("click BtnPlay");
		Register(Email, Password, "Ben");
		Driver.Run("click BtnChildDrop");
		Assert.Contains("ChildItem_Kid6", Screen());
		Driver.Run("click BtnAddNewPlayer");
		// With six children already present, adding one more does not open the parent password
		// dialog.
		Assert.False(ObjRefManager.pInstance._UiAuthorize.GetVisibility());
	}

	[Fact]
	public void PickedChildLogsInWithADefaultAvatarAndIsOfferedFirstAtTheNextStart()
	{
		string save = Title();
		ServerAccount(2);
		Driver.Run("click BtnPlay");
		LogIn(Password);
		// No reopen is needed here because the list is already shown after login.
		PickAgainAfterAFailedLogin("Kid2", false);
		Assert.Equal("Kid2", (string)ServerChild(save, "Kid2")["Avatar"]["DisplayName"]);
		Assert.Contains("BtnPlay \"Play\"", Screen());

		Title(save);
		Driver.Run("click BtnPlay");
		Driver.Run("frames 2");
		// The next start puts the last picked child first.
		Assert.Equal("Kid2", ObjRefManager.pInstance._UiChildSelection.pCurrentChildData._Info.UserName);
	}

	[Fact]
	public void GuestPlaysUpToTheLimitThenMustLogInOrRegister()
	{
		Title();
		Driver.Run("click BtnPlay");
		Driver.Run("click BtnPlayasGuest");
		// Each pass checks the count for the play just begun, returns to the title and presses
		// Play again; the press after the last allowed play shows the login and register form
		// instead.
		for (int played = 1; played <= LoginManager.pInstance._MaxPlayerCanPlayAsGuest; played++)
		{
			Assert.Equal(played, LoginManager.pInstance._PlayAsGuestCount);
			Assert.DoesNotContain("BtnPlayasGuest", Screen());
			// back on the title, as the grade screen's back button brings the player
			UiTitle.pInstance.ShowMainPage(true);
			Driver.Run("click BtnPlay");
		}
		Assert.False(LoginManager.pInstance._IsPlayAsGuestChecked);
		Assert.Contains("BtnPlayasGuest", Screen());
		Assert.Contains("TxtPlayerName", Screen());
	}
}
