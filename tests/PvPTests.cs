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
		GameServer.PlayerState ps = Game.Server.Player(LCSocialPlatform.myUserInfo.userId);
		Console.WriteLine("LOG state " + (ps == null ? "null" : ps.ActivePandaId + " pandas " + string.Join(",", ps.Pandas.Keys)));
		Console.WriteLine("LOG reqs " + string.Join(" ", Game.Server.Requests));
		foreach (string l in Host.Logs.Where(l => l.Contains("pid="))) Console.WriteLine("LOG pid " + System.Text.RegularExpressions.Regex.Match(l, "pid=[^&]*").Value);
		int n = Host.Logs.Count;
		Game.LoadScene("MultiItemStore");
		Host.RunFrames(120);
		Host.RunFrames(600);
		foreach (PvPMgrCreator c in UnityEngine.Object.FindObjectsOfType(typeof(PvPMgrCreator)))
		{
			PvPUserInfo u = (PvPUserInfo)typeof(PvPMgrCreator).GetField("_userData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(c);
			Console.WriteLine("LOG creator " + c.name + " id=" + (u == null ? "null" : u.Id + " nick " + u.NickName + " hp " + u.Health) + " opp " + (c == PvPServerHost.Inst.Opponent));
		}
		n = Host.Logs.Count;
		PvPServerHost.Inst.Send("PlayerReady");
		Host.RunFrames(3);
		foreach (string line in Host.Logs.Skip(n)) Console.WriteLine("LOG2 " + line);
		Console.WriteLine("LOG opp " + (PvPServerHost.Inst.Opponent != null) + " session " + PvPServerHost.SessionId + " players " + string.Join(",", PvPServerHost.Inst.Data.Players) + " ready " + PvPServerHost.Inst.Data.ReadyToPlay.Count);
		foreach (string line in Host.Logs.Skip(n).Where(l => !l.Contains("LCStorage") && !l.Contains(" / 4 = ") && !l.Contains("Co_SendByHTTP : Response >>")))
			Console.WriteLine("LOG " + (line.Length > 300 ? line.Substring(0, 300) : line));
	}
}
