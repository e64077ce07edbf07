/*
 * Checks the news list, app-pause reminders, the ad settings and the loading overlays, each from a
 * new save. The tests open screens through driver commands and compare the driver's text dump of
 * the screen, its log and game singletons with the expected values. One ad check reads a private
 * field through reflection, so renaming that field breaks the test.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Engine;
using UnityEngine;
using Xunit;

// News, notifications and ads; the level loading screen and the leak overlay.
public class NewsTests
{
	[Fact]
	public void NewsFromTheParentsPageListsTheServerMessagesAndOneOpensAndCloses()
	{
		GameRun.Start();
		Driver.Run("wait 5");
		// Holding the button for three seconds opens the parents' page; a plain click does not.
		Driver.Run("hold BtnParents 3");
		Driver.Run("click BtnNews");
		Driver.Run("frames 2");
		string screen = Driver.Run("screen");
		// Carriage returns are removed so the multi-line match does not depend on the platform's
		// line endings.
		Assert.Contains("news_0\n      TxtMessage \"New chapter coming soon\"", screen.Replace("\r", ""));
		Assert.Contains("TxtMessage \"Two new levels in the forest\"", screen);
		Driver.Run("click news_1");
		Assert.Contains("TxtDescription \"The forest has two new forts to knock down.\"", Driver.Run("screen"));
		Driver.Run("click BtnOK");
		Assert.Null(Driver.Find("PfUiNotificationDescription(Clone)"));
		Driver.Run("click BtnClose");
		Assert.Null(Driver.Find("PfUiNotificationNews(Clone)"));

		// Once the network is off, the news panel does not open and only an alert is written to
		// the log.
		Driver.Run("net off");
		Driver.Run("click BtnNews");
		Assert.Null(Driver.Find("PfUiNotificationNews(Clone)"));
		Assert.Contains("Alert: Connection Error!: You need to be online to view the news", Driver.LogLines);
	}

	[Fact]
	public void PauseSchedulesTheRemindersAndResumeCancelsThem()
	{
		GameRun.Start();
		Driver.Run("wait 5");
		Driver.Run("background");
		// Going to the background schedules one reminder, three days ahead: 3 × 24 × 3600 = 259200
		// seconds.
		Assert.Equal(new[] { new KeyValuePair<int, string>(3 * 24 * 3600, "Come back and play!") }, NtNotificationManager.pScheduled);
		Driver.Run("foreground");
		Assert.Empty(NtNotificationManager.pScheduled);
	}

	[Fact]
	public void AdDistributionAndIntervalsComeFromTheSettingsFile()
	{
		GameRun.Start();
		Driver.Run("wait 5");
		var distribution = (ProportionValue<AdType>[])typeof(AdManager).GetField("mAdsDistribution", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AdManager.pInstance);
		// The invariant culture and the "0.##" format print 0.7 as "0.7" whatever the machine's
		// locale.
		Assert.Equal(new[] { "CHARTBOOST 0.7", "PLAYHAVEN 0.3" }, distribution.Select(p => p._Value + " " + p._Proportion.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)));
		Assert.Equal(new[] { 3, 5 }, AdManager.pInstance._ShowAdIntervals);
	}

	[Fact]
	public void LoadingScreenStaysUntilTheTitleIsInAndTheLeakOverlayCountsChangeWithALevel()
	{
		GameRun.Start();
		// Three frames in, the loading text is still showing; it is gone once the title has
		// loaded.
		Driver.Run("frames 3");
		Assert.Contains("TxtLoading \"Loading...\"", Driver.Run("screen"));
		Driver.Run("wait 5");
		Assert.Null(Driver.Find("PfUiLoading(Clone)"));

		Driver.Run("click Update");
		// The overlay's counts are whatever follows "OnGUI" in the screen dump.
		string counts = Driver.Run("screen").Split("OnGUI")[1];
		Assert.Contains("Obj " + Resources.FindObjectsOfTypeAll(typeof(GameObject)).Length, counts);
		GameSettings.pInstance.pChapterSelected = 0;
		GameSettings.pInstance.pLevelNumber = 2;
		GameSettings.pInstance.OnLevelSelected();
		Driver.Run("wait 4");
		Assert.Null(Driver.Find("PfUiLoading(Clone)"));
		Driver.Run("click Update");
		// Loading a level changes the counts, so the overlay must differ after a fresh Update.
		Assert.NotEqual(counts, Driver.Run("screen").Split("OnGUI")[1]);
	}
}
