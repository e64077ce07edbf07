using System.Linq;
using Engine;
using UnityEngine;
using Xunit;

// Playing a level, pausing it and its end screen, from the start as the host runs them.
public class LevelTests
{
	const string Ammo = "PfAmmoFish(Clone)";

	// A first-time player in level 2 of the first chapter (one enemy, three fish), the first help closed.
	static string StartLevel2()
	{
		string save = GameRun.Title();
		GameRun.PlayLevel(0, 2);
		return save;
	}

	static void Shoot()
	{
		Driver.Run("drag " + Ammo + " -60 -20 10");
		Driver.Run("wait 0.7");
	}

	[Fact]
	public void HitsDestroyTheEnemyAndClearingTheLevelSavesItsStars()
	{
		string save = StartLevel2();
		Assert.Equal(new[] { 0, 1, 2, 3 }, new[] { 999, 1000, 2999, 3000 }.Select(BeaversManager.pInstance.GetStarsForScore));
		Vector3 before = Driver.Find(Ammo).transform.position;
		Shoot();
		Assert.True(Driver.Find(Ammo).transform.position.x > before.x + 2f);

		Driver.Run("hit " + Ammo + " Enemy1 10");
		Assert.Equal(0, BeaversManager.pInstance.pScore);
		Driver.Run("hit " + Ammo + " Enemy1 60");
		Assert.NotNull(Driver.Find("Enemy1"));
		Assert.Equal(200, BeaversManager.pInstance.pScore);
		Driver.Run("hit " + Ammo + " Enemy1 60");
		Assert.Null(Driver.Find("Enemy1"));

		// Two fish left over score 1000 each: 2700 is two stars, counted up on the end screen.
		EquationatorTests.FailFirstRound();
		Assert.Contains("TxtLevelEnd \"Level Completed!\"", Driver.Run("screen"));
		Assert.DoesNotContain("Score 2700", Driver.Run("screen"));
		// A count slower than a point a frame still counts up.
		UiLevelEnd end = Driver.Find("PfUiLevelEnd(Clone)").GetComponent<UiLevelEnd>();
		end._ScoreCountRate = 15;
		string counted = GameRun.Text("TxtFinalScore");
		Driver.Run("wait 0.5");
		Assert.NotEqual(counted, GameRun.Text("TxtFinalScore"));
		end._ScoreCountRate = 3000;
		Driver.Run("wait 2");
		string screen = Driver.Run("screen");
		Assert.Contains("TxtFinalScore \"Score 2700\"", screen);
		Assert.Contains("AniStar2", screen);
		Assert.DoesNotContain("AniStar3", screen);

		Driver.Run("click BtnNextLevel");
		Driver.Run("wait 1");
		Assert.Equal(3, GameSettings.pInstance.pLevelNumber);
		Assert.Null(Driver.Find("TxtLevelEnd"));

		GameRun.Title(save);
		Assert.Equal(2, GameSettings.pInstance.GetStars(0, 1));
		Assert.Equal(0, GameSettings.pInstance.GetStars(0, 2));
		Assert.Equal(GameSettings.pInstance._CoinsForStars[0] + GameSettings.pInstance._CoinsForStars[1], GameSettings.pInstance.pGoldCoinsCount);
	}

	[Fact]
	public void UsingUpTheAmmoLosesAndALockedNextLevelIsBoughtWithGold()
	{
		StartLevel2();
		for (int shot = 0; shot < 3; shot++)
		{
			Assert.False(BeaversManager.pInstance.pIsLevelEnd);
			Shoot();
			Driver.Run("wait 4");
		}
		EquationatorTests.FailFirstRound();
		Assert.True(BeaversManager.pInstance.IsLevelLost());
		string screen = Driver.Run("screen");
		Assert.Contains("TxtLevelEnd \"Level Failed\"", screen);
		Assert.DoesNotContain("AniStar1", screen);
		Assert.Equal(-1, GameSettings.pInstance.GetStars(0, 2));

		Driver.Run("click BtnReset");
		Driver.Run("wait 4");
		Assert.Null(Driver.Find("TxtLevelEnd"));
		Assert.Equal(3, BeaversManager.pInstance.pAmmoRemaining);

		// The next level is locked: with too little gold the buy is refused, with enough it is bought.
		Driver.Run("click PauseBtn");
		Driver.Run("click BtnNextLevel");
		Assert.Contains("You need 3 gold", Driver.Run("screen"));
		Driver.Run("click CloseBtn");
		Assert.Equal(0, GameSettings.pInstance.pGoldCoinsCount);
		GameSettings.pInstance.AddGoldCoins(5);
		Driver.Run("click BtnNextLevel");
		Driver.Run("click YesBtn");
		Driver.Run("wait 1");
		Assert.Equal(2, GameSettings.pInstance.pGoldCoinsCount);
		Assert.Equal(3, GameSettings.pInstance.pLevelNumber);
		Assert.Equal(0, GameSettings.pInstance.GetStars(0, 2));
	}

	[Fact]
	public void PauseStopsTheLevelAndItsMenuResumesRestartsAndToggles()
	{
		StartLevel2();
		Shoot();
		Driver.Run("click PauseBtn");
		Vector3 paused = Driver.Find(Ammo).transform.position;
		Driver.Run("wait 1");
		Assert.Equal(paused, Driver.Find(Ammo).transform.position);

		bool music = GameSettings.pInstance.pIsMusicOn;
		Driver.Run("click BtnMusic");
		Assert.Equal(!music, GameSettings.pInstance.pIsMusicOn);
		Driver.Run("click BtnHelp");
		Assert.NotNull(Driver.Find("CloseHelpBtn"));
		Driver.Run("click CloseHelpBtn");
		// The upgrade pop-up closed over the pause menu leaves the level paused.
		Driver.Run("hold BtnUpgrade 3.2");
		Driver.Run("click PfUiUpgrade/BtnClose");
		Driver.Run("wait 1");
		Assert.Equal(paused, Driver.Find(Ammo).transform.position);

		Driver.Run("click BtnClose");
		Driver.Run("wait 0.2");
		Assert.NotEqual(paused, Driver.Find(Ammo).transform.position);
		// The app sent away and back keeps the ammo in flight tracked.
		Driver.Run("background");
		Driver.Run("foreground");
		Assert.NotNull(BeaversManager.pInstance._AmmoInFlight);

		Driver.Run("hit " + Ammo + " Enemy1 60");
		Driver.Run("click PauseBtn");
		Driver.Run("click BtnReset");
		Driver.Run("wait 4");
		Assert.Equal(0, BeaversManager.pInstance.pScore);
		Assert.NotNull(Driver.Find("PauseBtn"));

		Driver.Run("click PauseBtn");
		Driver.Run("click BtnLevelSelection");
		Driver.Run("frames 5");
		Assert.Equal("MPTitle", Application.loadedLevelName);
		Assert.False(BeaversManager.pInstance != null);
	}
}
