using System;
using System.IO;
using System.Reflection;
using Engine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the driver as the host does; with no save folder given, a fresh one (a first-time user).
static class GameRun
{
	static string Data()
	{
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "Assets", "Scenes"))) dir = Path.GetDirectoryName(dir);
		return Path.Combine(dir, "Assets");
	}

	// As a new process: the game's statics that one start leaves behind are cleared first.
	public static string Start(string save = null)
	{
		typeof(PenguinsStoreData).GetField("mStoreData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		PenguinsStoreData.pIsReady = false;
		BeaversManager._IsAmmoHelpShown = new bool[Enum.GetValues(typeof(AmmoType)).Length];
		UiChildSelection._IsChildSelectedFirstTime = false;
		UiParents._IsInParentsPage = false;
		UserInfo.Destroy();
		save = save ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Driver.Start(Data(), save, "Launch");
		return save;
	}

	// The game started and on its title.
	public static string Title(string save = null)
	{
		save = Start(save);
		Driver.Run("wait 5");
		return save;
	}

	// What the level menu does for this chapter and level; then the level's first help is closed.
	public static void PlayLevel(int chapter, int level)
	{
		GameSettings.pInstance.pChapterSelected = chapter;
		GameSettings.pInstance.pLevelNumber = level;
		GameSettings.pInstance.OnLevelSelected();
		Driver.Run("wait 4");
		Driver.Run("click CloseHelpBtn");
		Driver.Run("wait 1");
	}

	// From the title: the upgrade pop-up's Buy, answered paid by the billing stand-in (set so by this test code alone).
	public static void BuyFullVersionPaid()
	{
		InAppPurchase.Billing.pPaid = true;
		try
		{
			Driver.Run("hold BtnUpgrade 3.2");
			Driver.Run("click PfUiUpgrade/BtnBuyNow");
			Driver.Run("frames 2");
		}
		finally
		{
			InAppPurchase.Billing.pPaid = false;
		}
	}

	public static void Type(string field, string text)
	{
		Driver.Run("click " + field);
		Driver.Run("type " + text);
	}

	public static string Text(string name) { return Driver.Find(name).GetComponent<KAWidget>().GetText(); }
}
