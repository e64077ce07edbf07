using System;
using System.Threading;
using Engine;
using UnityEngine;
using Xunit;
using static GameRun;

// The store, free gold and the full-version upgrade, opened from the title after the hold.
public class StoreTests
{
	static string OpenStore(string save = null)
	{
		save = Title(save);
		Driver.Run("hold BtnStore 3.2");
		return save;
	}

	[Fact]
	public void LauncherUnlocksForGoldAfterConfirmationAndTooLittleGoldIsRefused()
	{
		string save = OpenStore();
		Driver.Run("click BtnCharacters");
		Driver.Run("click BtnBuy");
		// A new save has no gold, so buying the launcher is refused and the button leads to the
		// gold offer.
		Assert.Contains("TxtDialog \"You do not have enough gold\"", Driver.Run("screen"));
		Driver.Run("click BtnBuyCoins");
		Assert.Contains("TxtHeader \"Chest of gold\"", Driver.Run("screen"));

		GameSettings.pInstance.AddGoldCoins(120);
		Driver.Run("click BtnCharacters");
		Driver.Run("click BtnBuy");
		Driver.Run("click YesBtn");
		// 120 gold less 100 for the launcher leaves 20, and the bought launcher becomes the
		// selected one.
		Assert.Equal(20, GameSettings.pInstance.pGoldCoinsCount);
		Assert.Equal(1, GameSettings.pInstance.pSelectedBeaver);

		OpenStore(save);
		Assert.Equal(20, GameSettings.pInstance.pGoldCoinsCount);
		Assert.True(GameSettings.pInstance.IsBeaverUnlocked(1));
		Driver.Run("click BtnCharacters");
		// Once bought, the launcher's price label reads Activate.
		Assert.Contains("TxtCoins \"Activate\"", Driver.Run("screen"));
		Driver.Run("click BtnClose");
		Assert.Contains("BtnPlay \"Play\"", Driver.Run("screen"));
	}

	[Fact]
	public void UnpaidAnswerLeavesGoldAndLiteFlagAndRestoreFindsNothing()
	{
		OpenStore();
		GameSettings.pInstance.AddGoldCoins(10);
		Driver.Run("click BtnBuy");
		Driver.Run("frames 2");
		// With the billing answering unpaid, the buy fails and the ten gold added before it is
		// left untouched.
		Assert.Contains("TxtDialog \"Purchase Failed!\"", Driver.Run("screen"));
		Driver.Run("click OKBtn");
		Driver.Run("click BtnClose");

		Driver.Run("hold BtnUpgrade 3.2");
		Driver.Run("click PfUiUpgrade/BtnBuyNow");
		Driver.Run("frames 2");
		string screen = Driver.Run("screen");
		Assert.Contains("TxtDialog \"Purchase Failed\"", screen);
		// A failed upgrade buy leaves no loading gears on the screen.
		Assert.DoesNotContain("PfUiABLoading", screen);
		Driver.Run("click OKBtn");
		Driver.Run("hold BtnUpgrade 3.2");
		Driver.Run("click BtnRestore");
		Driver.Run("frames 3");
		Assert.Contains("TxtDialog \"Restore Failed\"", Driver.Run("screen"));
		Assert.Equal(10, GameSettings.pInstance.pGoldCoinsCount);
		Assert.False(GameSettings.pInstance.pIsFullVersion);
		// Neither the failed buy nor the failed restore sets the full version in memory or in the
		// save.
		Assert.False(GameSettings.pInstance.pPairData.GetBoolValue("UnlockedGame", false));

		Driver.Run("click OKBtn");
		Driver.Run("net off");
		Driver.Run("hold BtnUpgrade 3.2");
		Driver.Run("click PfUiUpgrade/BtnBuyNow");
		Driver.Run("frames 2");
		// With the network off, the buy stops with a no-connection message.
		Assert.Contains("TxtDialog \"No internet connection detected.\"", Driver.Run("screen"));
		Driver.Run("click OKBtn");
		Driver.Run("frames 2");
		Driver.Run("click BtnPlay");
		Assert.Contains("BtnPlayasGuest", Driver.Run("screen"));
	}

	[Fact]
	public void PaidAnswerUnlocksTheFullVersion()
	{
		Title();
		BuyFullVersionPaid();
		Assert.True(GameSettings.pInstance.pIsFullVersion);
		Assert.True(GameSettings.pInstance.pPairData.GetBoolValue("UnlockedGame", false));
	}

	[Fact]
	public void LuckySpinOnceADayAndFollowRewardOnce()
	{
		string save = OpenStore();
		Driver.Run("click BtnFreeGold");
		Driver.Run("click BtnTwitter");
		Driver.Run("click BtnTwitter");
		// The second press of the follow button gives nothing more, so the reward stays at 100.
		Assert.Equal(100, GameSettings.pInstance.pGoldCoinsCount);
		Assert.Contains("OpenURL: https://twitter.com/ExampleGames", Driver.LogLines);

		Driver.Run("click BtnDailySpin");
		Driver.Run("hold DailySpin 1");
		Driver.Run("wait 6");
		Assert.DoesNotContain(Driver.LogLines, l => l.StartsWith("Exception"));
		// Whatever the wheel stops on, the gold gained must be one of its six prizes.
		Assert.Contains(GameSettings.pInstance.pGoldCoinsCount - 100, new[] { 5, 25, 0, 100, 10, 50 });
		Thread.Sleep(2100);
		Driver.Run("frames 2");
		Assert.DoesNotContain("PfUiABLoading", Driver.Run("screen"));
		Driver.Run("click BtnFreeGold");
		Driver.Run("click BtnDailySpin");
		// A second spin on the same day does not open the wheel, and neither does one after a
		// restart.
		Assert.Null(Driver.Find("PfUiLuckySpin(Clone)"));
		OpenStore(save);
		Driver.Run("click BtnFreeGold");
		Driver.Run("click BtnDailySpin");
		Assert.Null(Driver.Find("PfUiLuckySpin(Clone)"));

		// Dating the last spin a day back makes the wheel available again.
		GameSettings.pInstance.pPairData.SetValue("PREV_SPIN_DATE", DateTime.Today.AddDays(-1).ToString());
		GameSettings.pInstance.SavePairData();
		OpenStore(save);
		Driver.Run("click BtnFreeGold");
		Driver.Run("click BtnDailySpin");
		Assert.NotNull(Driver.Find("PfUiLuckySpin(Clone)"));
	}
}
