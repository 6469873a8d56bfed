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
		IXNEBEX.UserManager.SetUserEXP(1000);
		Host.RunFrames(60);
		Console.WriteLine("energy " + LCSocialPlatform.myUserInfo.currentEnergy + " level " + LCSocialPlatform.myUserInfo.level);
		Assert.True(Game.Click("PandaUIButtonSkipShopStart"));
		Assert.True(Game.RunUntilScene("ItemStore"));
		Host.RunFrames(60);
		Assert.True(Game.Click("PandaUIButtonStartGame"));
		Game.RunUntilScene("GameScene", 600);
		Console.WriteLine("scene " + Application.loadedLevelName);
		Game.RunUntilScene("GameResult", 6000);
		string pid = LCSocialPlatform.myUserInfo.userId;
		Console.WriteLine("server point " + Game.Server.Player(pid).Point + " complete " + Game.Server.Player(pid).NumGameComplete + " exp " + Game.Server.Player(pid).Exp + " client score " + LCSocialPlatform.myUserInfo.score);
		Host.RunFrames(120);
		Console.WriteLine("scene " + Application.loadedLevelName + " energy " + LCSocialPlatform.myUserInfo.currentEnergy);
		foreach (string l in Host.Logs) if (l.Contains("xception") || l.StartsWith("Loaded")) Console.WriteLine("LOG " + l.Substring(0, Math.Min(l.Length, 1500)));
	}
}
