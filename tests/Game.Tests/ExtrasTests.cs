/*
 * Checks the in-level extras by sending text commands to the game through Driver and then reading
 * the game's own singletons. Each test begins from GameRun.Title, which starts on a new temporary
 * save folder, so every test starts with zero gold. Some tests keep the returned folder and
 * restart on it to check what was saved. Shoot fires the fish, reads the force given to the ammo
 * in flight and waits for the flight to end, and most checks follow one of its shots.
 */
using System;
using System.Linq;
using Engine;
using UnityEngine;
using Xunit;
using static GameRun;

// In-level extras: power-ups bought with gold, special ammo and the harbour boss, from the start as the host runs them.
public class ExtrasTests
{
	/// <summary>
	/// The game gives each spawned copy of a prefab this "(Clone)" name, and the drag and hit
	/// commands find objects by that name.
	/// </summary>
	const string Fish = "PfAmmoFish(Clone)";

	/// <summary>
	/// The default pull is a short one; a pull of "-600 0" is far enough to reach the launcher's
	/// full stretch.
	/// </summary>
	static float Shoot(string pull = "-60 -20")
	{
		Driver.Run("drag " + Fish + " " + pull + " 10");
		// Read right after the drag, while _AmmoInFlight still refers to the fish that was just
		// launched.
		float force = BeaversManager.pInstance._AmmoInFlight.pAppliedForce.magnitude;
		Driver.Run("wait 0.7");
		return force;
	}

	[Fact]
	public void SpeedPowerupCostsGoldSpeedsTheNextShotAndTooLittleGoldIsRefused()
	{
		string save = Title();
		PlayLevel(0, 2);
		Driver.Run("click BtnSpeedPowerup");
		// The save is new and holds no gold, so the first click only brings up the refusal dialog.
		Assert.Contains("TxtDialog \"You need 3 gold for this power-up.\"", Driver.Run("screen"));
		Driver.Run("click CloseBtn");
		Assert.False(PowerupManager.pInstance.pIsSpeedIncreased);

		// Seven gold less the cost of three leaves the four that is checked below.
		GameSettings.pInstance.AddGoldCoins(7);
		Driver.Run("click BtnSpeedPowerup");
		// Ticking this before YesBtn is what stores DONT_ASK_SPEED_PU, which is checked after the
		// restart at the end of the test.
		Driver.Run("click BtnDontAsk");
		Driver.Run("click YesBtn");
		Assert.Equal(4, GameSettings.pInstance.pGoldCoinsCount);
		Driver.Run("wait 1");
		Assert.Equal(1.5f, BeaversManager.pInstance.pCurrLauncher._BoardGO.transform.localScale.x, 3);
		// Pulled to the launcher's full stretch, the grown board gives the same pull as the plain one.
		float fast = Shoot("-600 0");
		// This shot gets no powerup, so it gives the plain force. The 1.1 ratio checked below
		// therefore applies only to the shot taken just after buying.
		Driver.Run("wait 4");
		float plain = Shoot("-600 0");
		Assert.Equal(plain * 1.1f, fast, 3);

		// Not asked again: the next buy is at once, and the choice is saved.
		Driver.Run("wait 4");
		// No confirmation comes this time. Four gold less three leaves one.
		Driver.Run("click BtnSpeedPowerup");
		Assert.DoesNotContain("BtnDontAsk", Driver.Run("screen"));
		Assert.Equal(1, GameSettings.pInstance.pGoldCoinsCount);
		// Restarting on the same folder means the flag is read back from the save and not from
		// memory.
		Title(save);
		Assert.True(GameSettings.pInstance.pPairData.GetBoolValue("DONT_ASK_SPEED_PU", false));
	}

	[Fact]
	public void DamagePowerupAddsItsShareToTheHitAndTooLittleGoldIsRefused()
	{
		Title();
		PlayLevel(0, 2);
		// Exactly one gold, the powerup's cost, which leaves zero.
		GameSettings.pInstance.AddGoldCoins(1);
		Driver.Run("click BtnDamagePowerup");
		Driver.Run("click YesBtn");
		Assert.Equal(0, GameSettings.pInstance.pGoldCoinsCount);
		Shoot();
		Driver.Run("hit " + Fish + " Enemy1 30");
		// A 30-point hit counts as 37.5, which is 30 plus a quarter of 30 (7.5).
		Assert.Equal(37.5f, Driver.Find("Enemy1").GetComponent<ObImpact>().pCurrentDamage, 3);

		Driver.Run("wait 4");
		Driver.Run("click BtnDamagePowerup");
		// The gold is now zero, so the second buy is refused.
		Assert.Contains("You need 1 gold", Driver.Run("screen"));
		Driver.Run("click CloseBtn");
		Shoot();
		Driver.Run("hit " + Fish + " Enemy1 30");
		// Damage builds up on Enemy1: 37.5 from before plus a plain 30 gives 67.5.
		Assert.Equal(67.5f, Driver.Find("Enemy1").GetComponent<ObImpact>().pCurrentDamage, 3);
	}

	[Fact]
	public void BeehiveTappedInFlightDamagesWhatIsNearOnlyAndItsHelpShowsOnce()
	{
		string save = Title();
		// The level is selected by hand here because PlayLevel would close the help that this test
		// needs to read.
		GameSettings.pInstance.pChapterSelected = 0;
		GameSettings.pInstance.pLevelNumber = 3;
		GameSettings.pInstance.OnLevelSelected();
		Driver.Run("wait 4");
		Assert.Contains("TxtHelp \"Tap the beehive in flight and it blows up what is near.\"", Driver.Run("screen"));
		Driver.Run("click NextInstructionBtn");
		// Going to the next page and back again must show the first page once more.
		Driver.Run("click PrevInstructionBtn");
		Assert.Contains("Tap the beehive", Driver.Run("screen"));
		Driver.Run("click CloseHelpBtn");
		Assert.DoesNotContain("InstructionBtn", Driver.Run("screen"));
		Driver.Run("wait 1");

		Driver.Run("drag PfAmmoBeeHive(Clone) -60 -20 10");
		Driver.Run("wait 0.7");
		// A touch while the hive is in flight sets it off. Enemy1 is destroyed, Block1 takes part
		// damage and Enemy2 is out of reach, so it takes none.
		Driver.Run("touch 800 400");
		Assert.Null(Driver.Find("Enemy1"));
		float block = Driver.Find("Block1").GetComponent<ObImpact>().pCurrentDamage;
		Assert.InRange(block, 10f, 99f);
		Assert.Equal(0f, Driver.Find("Enemy2").GetComponent<ObImpact>().pCurrentDamage);

		Title(save);
		// GameRun.Start clears the in-memory flags for which help was shown, so the help staying
		// away here means its once-only state came from the save.
		PlayLevel(0, 3);
		Assert.DoesNotContain("TxtHelp", Driver.Run("screen"));

		// Tapping waiting ammo now and then has it say its help; the first of its voices too.
		string heard = "";
		// At most 40 taps, switching between two kinds of waiting ammo. The loop stops as soon as
		// any collected clip name contains "1".
		for (int tap = 0; tap < 40 && !heard.Contains("1"); tap++)
		{
			Driver.Run("drag " + (tap % 2 == 0 ? "PfAmmoSkunk(Clone)" : "PfAmmoRabbit(Clone)") + " 0 0 1");
			// Collects the names of clips from the two voice sets that are playing on the sound
			// channels right after the tap.
			heard += string.Concat(Driver.Find("PfSnChannels").GetComponentsInChildren<AudioSource>()
				.Where(s => s.isPlaying && (s.clip.name.StartsWith("VoMort") || s.clip.name.StartsWith("VoJulian"))).Select(s => s.clip.name));
			Driver.Run("wait 1.2");
		}
		Assert.Contains("1", heard);
	}

	[Fact]
	public void HarbourShipSinksWhenTheChainIsHitOnlyAfterEnoughLogsDropTheAnchor()
	{
		Title();
		// The harbour is played as chapter index 2, after the full version has been bought.
		BuyFullVersionPaid();
		PlayLevel(2, 1);
		Animation ship = Driver.Find("Ship").GetComponent<Animation>();

		// The chain before the anchor is down only shakes the crane.
		Shoot();
		Driver.Run("hit " + Fish + " ChainCollision 5");
		// The anchor is not down yet, so a chain hit does not start the sinking.
		Assert.False(ship.IsPlaying("Sink"));

		// Each log the crane drops into the back tilts the ship; the second drops the anchor.
		for (int log = 1; log <= 2; log++)
		{
			Driver.Run("wait 4");
			// The claw picks up a log and a shot at the claw lets it go. The log then lands in
			// Back and on the Ship; the "#n" suffix tells the first log's clone from the second's.
			Driver.Run("hit PfClaw LogPicker 1");
			Shoot();
			Driver.Run("hit " + Fish + " PfClaw 5");
			Driver.Run("hit PfWoodLog(Clone)#" + log + " Back 1");
			Driver.Run("hit PfWoodLog(Clone)#" + log + " Ship 1");
			// The anchor flag stays false after the first log and turns true only with the second.
			Assert.Equal(log == 2, HarborBossManager.pIsAnchorDropped);
		}

		// Lets the earlier shot settle before the next fish is fired.
		Driver.Run("wait 4");
		Shoot();
		Driver.Run("hit " + Fish + " ChainCollision 5");
		Assert.True(ship.IsPlaying("Sink"));
		Driver.Run("wait 1.5");
		// Once the ship has sunk, the crane is gone and the level counts its enemies as cleared.
		Assert.Null(Driver.Find("Crane"));
		Assert.True(BeaversManager.pInstance.pIsEnemiesCleared);
	}

	[Fact]
	public void TntHitGoesOffDamagesWhatIsNearAndItsWireBurnsToTheBlimp()
	{
		Title();
		PlayLevel(1, 1);
		Shoot();
		Driver.Run("hit " + Fish + " TNT 30");
		// A 30-point hit sets off the TNT, which is destroyed, adds 100 points and damages only
		// the objects near it.
		Assert.Null(Driver.Find("TNT"));
		Assert.Equal(100, BeaversManager.pInstance.pScore);
		Assert.True(Driver.Find("Enemy1").GetComponent<ObImpact>().pCurrentDamage > 0f);
		Assert.True(Driver.Find("Block1").GetComponent<ObImpact>().pCurrentDamage > 0f);
		Assert.Equal(0f, Driver.Find("Enemy2").GetComponent<ObImpact>().pCurrentDamage);
		Driver.Run("wait 3");
		// The burning wire takes a few seconds to reach the blimp and remove it.
		Assert.Null(Driver.Find("Blimp"));
	}
}
