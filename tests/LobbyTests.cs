using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The lobby (J9-J12): loading and syncing the ranking list, the rank tabs, a player's profile, energy and notifications.
public class LobbyTests
{
	static void Dump(string tag)
	{
		foreach (RankingUserInfo r in UnityEngine.Object.FindObjectsOfType<RankingUserInfo>())
			Console.WriteLine(tag + " ROW " + r.name + " " + r.username.text + " score=" + r.score.text + " st=" + r.scoreText.text + " rank=" + r.ranking.text + " active=" + r.gameObject.activeSelf + " badge=" + r.badge.renderer.enabled + " " + r.badge.renderer.sharedMaterial?.name);
		RankingScroll s = UnityEngine.Object.FindObjectOfType<RankingScroll>();
		Console.WriteLine(tag + " TAB " + RankingScroll.m_IsClanRankTab + " single=" + PandaUIButtonToggleRank.SortBySingle + " still=" + ((TextMesh)typeof(RankingScroll).GetField("StillNotTopLankClanText", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(s)).renderer.enabled);
		foreach (string line in Host.Logs.Where(l => l.StartsWith("Exception")))
			Console.WriteLine(tag + " LOG " + line.Substring(0, Math.Min(300, line.Length)));
	}

	static void ClickWhere<T>(Func<T, bool> which) where T : Component
	{
		T target = UnityEngine.Object.FindObjectsOfType<T>().First(which);
		Host.Click(target.gameObject);
		Host.RunFrames(3);
	}

	[Fact]
	public void Explore()
	{
		Assert.True(StartFlow.GuestToLobby(), "a fresh guest reaches the lobby");
		Host.RunFrames(120);
		Dump("A");
		Host.SetBuildScenes(Scenes.BuildOrder.Append("RankingList").ToArray());
		Game.LoadScene("RankingList");
		Host.RunFrames(120);
		Dump("A2");
		ClickWhere<ClanRankTap>(t => t.m_ClanRankTab == ERANK_TYPE.ClanRank);
		Host.RunFrames(120);
		Dump("B");
		ClickWhere<ClanRankTap>(t => t.m_ClanRankTab == ERANK_TYPE.RankInTotal);
		Host.RunFrames(120);
		Dump("C");
		ClickWhere<ClanRankTap>(t => t.m_ClanRankTab == ERANK_TYPE.RankInClan);
		Host.RunFrames(120);
		Dump("D");
		ClickWhere<PandaUIButtonOpenUserInfoModal>(p => p.friendNumber == 0);
		Host.RunFrames(10);
		UserInfoModal m = UnityEngine.Object.FindObjectOfType<UserInfoModal>();
		Console.WriteLine("MODAL " + (m == null ? "none" : m.username.text + " lv=" + m.level.text + " hs=" + m.highscore.text + " badge=" + m.badge.renderer.enabled + " " + m.badgeName.text));
		ClickWhere<PandaUIButtonToggleRank>(p => true);
		Host.RunFrames(120);
		Dump("E");
		Console.WriteLine("REQ " + string.Join(" ", Game.Server.Requests));
	}
}
