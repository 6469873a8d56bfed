using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PvPTests
{
	static void Dump(int from, string tag)
	{
		foreach (string line in Host.Logs.Skip(from).Where(l => l.StartsWith("Error") || l.StartsWith("Exception") || l.Contains("Session") || l.Contains("Loaded level") || l.Contains("Warning")))
			Console.WriteLine(tag + " " + (line.Length > 1500 ? line.Substring(0, 1500) : line));
	}

	[Fact]
	public void Explore()
	{
		Host.EchoLogs = false;
		Assert.True(StartFlow.GuestToLobby(), "lobby");
		LCSocialPlatform.myUserInfo.level = 5;
		LCSocialPlatform.myUserInfo.coin = 2000;
		GameManager.multiItemStoreRefreshNeeded = true;
		int n = Host.Logs.Count;
		Game.LoadScene("MultiItemStore");
		bool found = Host.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(PandaUIButtonStartGameMulti)) is PandaUIButtonStartGameMulti b && b.collider.enabled, 600);
		Console.WriteLine("LOG found " + found + " items " + DiscoPandaGamePlatform.multiItemList.Count);
		Dump(n, "A");
		n = Host.Logs.Count;
		Game.Click("MultiItem1");
		Console.WriteLine("LOG click start " + Game.Click("PandaUIButtonStartGameMulti"));
		bool inGame = Game.RunUntilScene("GameScenePvPTest", 600);
		Console.WriteLine("LOG ingame " + inGame);
		Host.RunFrames(300);
		Dump(n, "B");
		n = Host.Logs.Count;
		for (int i = 0; i < 20 && Application.loadedLevelName == "GameScenePvPTest"; i++)
		{
			PvPMgrOwner.Inst.StartAttackAnim(5f);
			Host.RunFrames(30);
		}
		bool result = Game.RunUntilScene("GameResultMulti", 600);
		Console.WriteLine("LOG result " + result + " " + GameResultMulti.WinLose);
		Host.RunFrames(300);
		Dump(n, "C");
	}
}
