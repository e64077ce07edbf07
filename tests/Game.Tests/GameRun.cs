using System;
using System.IO;
using Engine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the driver as the host does; with no save folder given, a fresh one (a first-time user).
static class GameRun
{
	static string Data()
	{
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "001_InAppPurchase", "Scenes"))) dir = Path.GetDirectoryName(dir);
		return Path.Combine(dir, "001_InAppPurchase");
	}

	public static string Start(string save = null)
	{
		save = save ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Driver.Start(Data(), save, "Launch");
		return save;
	}
}
