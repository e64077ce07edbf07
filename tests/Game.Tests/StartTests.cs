/*
 * Checks start-up, where a normal start reaches the title with the store data and version check
 * done. When the server settings ask for a newer minimum version, the start stays on the Startup
 * scene and its OK asks the app to quit.
 */
using System;
using System.IO;
using Engine;
using UnityEngine;
using Xunit;

// The start, from the first scene to the title.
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
		// A temporary settings file whose minimum version forces the must-update answer.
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
			// Reset in finally so that later tests read the default settings, even when an assert
			// here fails.
			WsWebService.pSettingsFile = null;
		}
	}
}
