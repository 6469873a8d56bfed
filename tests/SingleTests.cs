using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Single play from the lobby: start a game, its result, the mini-game, the tutorial and the help pages.
public class SingleTests
{
	[Fact]
	public void Explore()
	{
		Assert.True(StartFlow.GuestToLobby());
		Host.RunFrames(60);
		Console.WriteLine("energy " + LCSocialPlatform.myUserInfo.currentEnergy + " level " + LCSocialPlatform.myUserInfo.level);
		Assert.True(Game.Click("PandaUIButtonSkipShopStart"));
		Assert.True(Game.RunUntilScene("ItemStore"));
		Host.RunFrames(60);
		Assert.True(Game.Click("PandaUIButtonStartGame"));
		Game.RunUntilScene("GameSceneTutorial", 600);
		Console.WriteLine("scene " + Application.loadedLevelName + " energy " + LCSocialPlatform.myUserInfo.currentEnergy);
		foreach (string l in Host.Logs) if (l.Contains("xception") || l.Contains("rror") || l.StartsWith("Loaded")) Console.WriteLine("LOG " + l);
	}
}
