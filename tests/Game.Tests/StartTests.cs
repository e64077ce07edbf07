using Engine;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstSceneLoadsStartup()
	{
		GameRun.Start();
		Driver.Run("frames 10");
		Assert.Equal("Startup", Application.loadedLevelName);
	}
}
