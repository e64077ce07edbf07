using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Engine;
using UnityEngine;
using Xunit;

// J1: the start, from the first scene to the title, and the login answers it sets up.
public class StartTests
{
	[Fact]
	public void StartReachesTheTitle()
	{
		GameRun.Start();
		Driver.Run("wait 5");
		Assert.Equal("MPTitle", Application.loadedLevelName);
		Assert.True(PenguinsStoreData.pIsReady);
		Assert.True(GameSettings.pInstance.pCanLoadTitleScene && GameSettings.pInstance.pIsCheckProductVersionComplete);
		Assert.Contains("BtnPlay \"Play\"", Driver.Run("screen"));
	}

	[Fact]
	public void MustUpgradeAnswerStopsTheStartAndItsOkQuits()
	{
		string settings = Path.Combine(Path.GetTempPath(), "server-" + Guid.NewGuid().ToString("N") + ".json");
		File.WriteAllText(settings, "{ \"MinVersion\": \"2.0.0\", \"LatestVersion\": \"2.0.0\" }");
		WsWebService.pSettingsFile = settings;
		try
		{
			GameRun.Start();
			Driver.Run("wait 5");
			Assert.Equal("Startup", Application.loadedLevelName);
			Assert.Contains("You need to update the game", Driver.Run("screen"));
			Driver.Run("click OKBtn");
			Assert.True(Driver.QuitRequested);
		}
		finally
		{
			WsWebService.pSettingsFile = null;
		}
	}

	[Fact]
	public void RememberedCredentialsRoundTripEncrypted()
	{
		string save = GameRun.Start();
		Driver.Run("wait 5");
		LoginManager.pInstance.pUserName = "ann@example.com";
		LoginManager.pInstance.pPassword = "secret1";
		LoginManager.pInstance.SaveUserCredentials();
		Assert.DoesNotContain("ann", PlayerPrefs.GetString("REM_USER_NAME"));

		GameRun.Start(save);
		Driver.Run("wait 5");
		Assert.True(LoginManager.pInstance.IsUserInfoSaved());
		Assert.Equal("ann@example.com", LoginManager.pInstance.pUserName);
		Assert.Equal("secret1", LoginManager.pInstance.pPassword);
	}

	class Inbox : MonoBehaviour
	{
		public List<KeyValuePair<string, object>> mGot = new List<KeyValuePair<string, object>>();
		void OnServiceEvent_RegisterParent_Complete(object o) { mGot.Add(new KeyValuePair<string, object>("RegisterParent_Complete", o)); }
		void OnServiceEvent_LoginParent_Complete(object o) { mGot.Add(new KeyValuePair<string, object>("LoginParent_Complete", o)); }
		void OnServiceEvent_LoginParent_Error(object o) { mGot.Add(new KeyValuePair<string, object>("LoginParent_Error", o)); }
	}

	[Fact]
	public void ServerRefusesTakenEmailAndWrongPassword()
	{
		GameRun.Start();
		Driver.Run("wait 5");
		Inbox inbox = new GameObject("Inbox").AddComponent<Inbox>();
		LoginManager login = LoginManager.pInstance;

		login.RegisterParent("Math Game", "ann@example.com", "secret1", "Ben", "en-US", null, inbox.gameObject);
		Driver.Run("frames 2");
		login.RegisterParent("Math Game", "ann@example.com", "other12", "Cy", "en-US", null, inbox.gameObject);
		Driver.Run("frames 2");
		Assert.Equal(MembershipUserStatus.Success, ((RegistrationResult)inbox.mGot[0].Value).Status);
		Assert.Equal(MembershipUserStatus.DuplicateEmail, ((RegistrationResult)inbox.mGot[1].Value).Status);

		login.LoginParent("ann@example.com", "wrong", string.Empty, "en-US", null, inbox.gameObject);
		Driver.Run("frames 2");
		Assert.Equal("LoginParent_Error", inbox.mGot[2].Key);
		Assert.Equal(MembershipUserStatus.InvalidPassword, ((ParentLoginInfo)((ArrayList)inbox.mGot[2].Value)[3]).LoginStatus);
		Assert.False(login.pIsParentLoggedIn);

		login.LoginParent("ann@example.com", "secret1", string.Empty, "en-US", null, inbox.gameObject);
		Driver.Run("frames 2");
		Assert.Equal("LoginParent_Complete", inbox.mGot[3].Key);
		Assert.True(login.pIsParentLoggedIn);
		Assert.Equal("Ben", login.pParentInfo.ChildList[0].UserName);
	}
}
