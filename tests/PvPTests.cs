using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PvPTests
{
	[Fact]
	public void Explore()
	{
		Host.EchoLogs = false;
		Assert.True(StartFlow.GuestToLobby(), "lobby");
		Console.WriteLine("USER " + LCSocialPlatform.myUserInfo.userId + " level " + LCSocialPlatform.myUserInfo.level + " coin " + LCSocialPlatform.myUserInfo.coin);
		int n = Host.Logs.Count;
		Game.LoadScene("MultiItemStore");
		Host.RunFrames(120);
		Host.RunFrames(600);
		n = Host.Logs.Count;
		PvPServerHost.Inst.Send("PlayerReady");
		Host.RunFrames(3);
		foreach (string line in Host.Logs.Skip(n)) Console.WriteLine("LOG2 " + line);
		Console.WriteLine("LOG opp " + (PvPServerHost.Inst.Opponent != null) + " session " + PvPServerHost.SessionId + " players " + string.Join(",", PvPServerHost.Inst.Data.Players) + " ready " + PvPServerHost.Inst.Data.ReadyToPlay.Count);
		foreach (string line in Host.Logs.Skip(n).Where(l => !l.Contains("LCStorage") && !l.Contains(" / 4 = ") && !l.Contains("Co_SendByHTTP : Response >>")))
			Console.WriteLine("LOG " + (line.Length > 300 ? line.Substring(0, 300) : line));
	}
}
