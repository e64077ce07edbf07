using System.Collections.Generic;
using System.Linq;
using Engine;
using UnityEngine;
using Xunit;

// J21: news, notifications and ads.
public class NewsTests
{
	[Fact]
	public void PauseSchedulesTheRemindersAndResumeCancelsThem()
	{
		GameRun.Start();
		Driver.Run("wait 5");
		Driver.Run("background");
		Assert.Equal(new[] { new KeyValuePair<int, string>(3 * 24 * 3600, "Come back and play!") }, NtNotificationManager.pScheduled);
		Driver.Run("foreground");
		Assert.Empty(NtNotificationManager.pScheduled);
	}

	[Fact]
	public void AdDistributionAndIntervalsComeFromTheSettingsFile()
	{
		GameRun.Start();
		Driver.Run("wait 5");
		var distribution = (ProportionValue<AdType>[])typeof(AdManager).GetField("mAdsDistribution", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(AdManager.pInstance);
		Assert.Equal(new[] { "CHARTBOOST 0.7", "PLAYHAVEN 0.3" }, distribution.Select(p => p._Value + " " + p._Proportion.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)));
		Assert.Equal(new[] { 3, 5 }, AdManager.pInstance._ShowAdIntervals);
	}
}
