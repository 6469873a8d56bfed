using System;
using System.Linq;
using UnityEngine;
using Xunit;

// PvP (J20-J25): the ready room and matchmaking, ready and start, the battle, the result, leaving, and the PvP server
// (the game's PvPMgrCreator, on the host's uLink server) with its damage and game-over rules.
public class PvPTests : IDisposable
{
	// The mode the player chose, and the lobby's PvP ranking that a PvP result turns on, stay for the app's life: a
	// fresh app for the next test starts in single mode with the single ranking.
	public void Dispose()
	{
		PandaUIButtonSkipShopStart.multiMode = false;
		PandaUIButtonSkipShopStart.mulitModeSelectedByUser = false;
		PandaUIButtonToggleRank.SortBySingle = true;
	}

	// --- J20 lobby and matchmaking ---

	[Fact]
	public void PvPModeAndPlayLeadToTheReadyRoomWhereTheAIOpponentIsFound()
	{
		InLobbyAtLevel(5);
		ClickModeButton(true);
		Assert.True(Game.Click("PandaUIButtonSkipShopStart"));
		Assert.True(Game.RunUntilScene("MultiItemStore"));
		Assert.True(Host.RunUntil(OpponentShown, 600), "the opponent (the server's AI) is shown");
		Assert.Equal(5, MultiItemStore.Inst.multiItems.Count(i => i.itemInfo != null && i.itemInfo.buyable));
		Assert.Equal("2000", GameObject.Find("CoinText").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void ServerTextsClosePvPAndKeepLowLevelsInSingleMode()
	{
		InLobbyAtLevel(5);
		using (ServerText(90000, "T"))
		{
			ReloadLobby();
			Assert.Null(GameObject.Find("ButtonModePvP"));
			Assert.Equal(PandaUITextMesh.GetServerText(90001), GameObject.Find("ClosureDescription").GetComponent<TextMesh>().text);
		}

		ReloadLobby();
		Assert.Null(GameObject.Find("PvPTemporaryClosure"));
		ClickModeButton(true);
		LCSocialPlatform.myUserInfo.level = 4;
		ReloadLobby();
		Assert.True(Game.Click("PandaUIButtonSkipShopStart"));
		Assert.True(Game.RunUntilScene("ItemStore"), "below the PvP level (text 90006) Play starts a single game");
	}

	// --- J21 ready and start ---

	[Fact]
	public void BothReadyStartTheMatchAndPayItsEnergyAndItems()
	{
		InReadyRoom();
		string pid = LCSocialPlatform.myUserInfo.userId;
		int energy = Game.Server.Player(pid).Energy, coin = LCSocialPlatform.myUserInfo.coin;
		Host.Click(MultiItemStore.Inst.multiItems[1].gameObject);
		Host.RunFrames(3);
		Assert.True(Game.Click("PandaUIButtonStartGameMulti"));
		Assert.True(Game.RunUntilScene("GameScenePvPTest"));
		Assert.Equal(energy - 1, Game.Server.Player(pid).Energy);
		Assert.Equal(coin - MultiItemStore.Inst.multiItems[1].costPrice, Game.Server.Player(pid).Coin);
		Assert.True(PvPServerHost.Inst.Data.Started);
	}

	// --- J22 the battle ---

	[Fact]
	public void AttacksAreArbitratedByTheServerUntilHPZeroEndsTheMatch()
	{
		InMatch();
		Assert.Equal(100f, PvPMgrProxy.HP.Value);
		PvPMgrOwner.Inst.StartAttackAnim(5f);
		Host.RunFrames(5);
		Assert.Equal(90f, PvPMgrProxy.HP.Value);
		PvPServerHost.Inst.Send("StartAttackAnim", "5");
		Host.RunFrames(5);
		Assert.Equal(90f, PvPMgrOwner.HP.Value);
		for (int i = 0; i < 9; i++)
		{
			PvPMgrOwner.Inst.StartAttackAnim(5f);
			Host.RunFrames(5);
		}
		Assert.Equal("Win", GameResultMulti.WinLose);
		Assert.True(Game.RunUntilScene("GameResultMulti"));
	}

	[Fact]
	public void ItemsTakeEffectOnBothSides()
	{
		InMatch(item: 0);
		PvPItemIcon icon = (PvPItemIcon)UnityEngine.Object.FindObjectOfType(typeof(PvPItemIcon));
		Assert.Equal(EITEM_TYPE.HPUp, icon.eType);
		PvPServerHost.Inst.Send("StartAttackAnim", "5");
		Host.RunFrames(5);
		Assert.Equal(90f, PvPMgrOwner.HP.Value);
		Host.Click(icon.transform.Find("_icon").gameObject);
		Host.RunFrames(5);
		float healed = 90f + 100f * PVPCONST.ITEM_HP_UP;
		Assert.Equal(Mathf.Min(100f, healed), PvPMgrOwner.HP.Value);
		Assert.Equal(healed, PvPServerHost.Inst.Data.HP[OpponentId()]);
		Assert.Contains((int)EITEM_TYPE.HPUp, PvPServerHost.Inst.Data.ConsumedItems[LCSocialPlatform.myUserInfo.userId]);
	}

	// --- J23 result ---

	[Fact]
	public void AWinIsReportedToTheGameServerAndShownWithItsRewards()
	{
		InMatch();
		WinMatch();
		Assert.True(Game.RunUntilScene("GameResultMulti"));
		GameServer.PlayerState me = Game.Server.Player(LCSocialPlatform.myUserInfo.userId);
		Assert.Equal(1, me.PvpWin);
		Assert.Equal(1, me.PvpWinningStreak);
		Assert.Equal(1, LCSocialPlatform.myUserInfo.pvpWinningStreak);
		Assert.True(GameObject.Find("textIWin").renderer.enabled);
		Host.Click(GameObject.Find("ViewButton"));
		Host.RunFrames(180);
		Assert.Equal("100", GameObject.Find("rewardCookieText").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void ALossToTheAIEndsTheStreakAndShowsLose()
	{
		InLobbyAtLevel(5);
		Game.Server.Player(LCSocialPlatform.myUserInfo.userId).PvpWinningStreak = 3;
		StartMatch(aiAttackEvery: 0.25f);
		Assert.True(Game.RunUntilScene("GameResultMulti", 1200));
		Assert.Equal("Lose", GameResultMulti.WinLose);
		GameServer.PlayerState me = Game.Server.Player(LCSocialPlatform.myUserInfo.userId);
		Assert.Equal(1, me.PvpLose);
		Assert.Equal(0, me.PvpWinningStreak);
		Assert.True(GameObject.Find("textILose").renderer.enabled);
	}

	// --- J24 leaving ---

	[Fact]
	public void ExitAndStoreButtonsDisconnectAndLeave()
	{
		InReadyRoom();
		Assert.True(Game.Click("PvPEXITButton"));
		Assert.True(Game.RunUntilScene("RankingList"));
		Assert.Empty(uLink.Network.connections);

		Game.LoadScene("MultiItemStore");
		Assert.True(Host.RunUntil(OpponentShown, 600));
		Assert.True(Game.Click("PandaUIButtonCallStoreInPvP"));
		Assert.True(Game.Click("PandaUIButtonOKModal"));
		Assert.True(Game.RunUntilScene("CoinStore"));
		Assert.Empty(uLink.Network.connections);
	}

	// --- J25 the PvP server ---

	// A second phone: a second copy of the game in this process (SecondClient), meeting this one on the PvP server.
	[Fact]
	public void TwoClientsPlayOneMatchThatTheServerArbitratesAndReportsForBoth()
	{
		InLobbyAtLevel(5);
		string me = LCSocialPlatform.myUserInfo.userId;
		SecondClient second = new SecondClient();
		Assert.True(second.Call("StartFlow", "GuestToLobby"));
		second.Get("LCSocialPlatform", "myUserInfo").level = 5;
		string rival = second.Get("LCSocialPlatform", "myUserInfo").userId;
		second.Call("Game", "LoadScene", "RankingList");
		Assert.True(second.RunUntil(() => Game.Server.Player(rival) != null && Game.Server.Player(rival).ActivePandaId == "1101", 600), "the second's lobby gives it the first panda");
		PvPServerHost.Ensure().PairPlayers = true;
		Game.LoadScene("MultiItemStore");
		second.Call("Game", "LoadScene", "MultiItemStore");
		Assert.True(second.RunUntil(() => PvPMgrProxy.User != null && PvPMgrProxy.User.Id == rival && second.Get("PvPMgrProxy", "User") != null, 600), "each meets the other");
		Assert.Equal(me, second.Get("PvPMgrProxy", "User").Id);
		Assert.Equal(EUSER_TYPE.User, PvPMgrProxy.EUserType);
		int results = Game.Server.Requests.Count(r => r == "/pvp/game/complete/");
		Assert.True(Game.Click("PandaUIButtonStartGameMulti"));
		second.RunFrames(10);
		Assert.False(PvPServerHost.Inst.Data.Started, "waits for the second player");
		Assert.True(second.Call("Game", "Click", "PandaUIButtonStartGameMulti"));
		Assert.True(second.RunUntil(() => Application.loadedLevelName == "GameScenePvPTest" && second.LoadedLevel == "GameScenePvPTest", 3000));
		second.RunFrames(240);
		second.Get("PvPMgrOwner", "Inst").StartAttackAnim(5f, true);
		second.RunFrames(5);
		Assert.Equal(90f, PvPMgrOwner.HP.Value);
		Assert.Equal(90f, second.Get("PvPMgrProxy", "HP").Value);
		for (int i = 0; i < 10; i++)
		{
			PvPMgrOwner.Inst.StartAttackAnim(5f);
			second.RunFrames(5);
		}
		Assert.Equal("Win", GameResultMulti.WinLose);
		Assert.True(second.RunUntil(() => Application.loadedLevelName == "GameResultMulti" && second.LoadedLevel == "GameResultMulti", 3000));
		Assert.Equal("Lose", second.Get("GameResultMulti", "WinLose"));
		Assert.Equal(1, Game.Server.Player(me).PvpWin);
		Assert.Equal(1, Game.Server.Player(rival).PvpLose);
		Assert.Equal(results + 1, Game.Server.Requests.Count(r => r == "/pvp/game/complete/"));
	}

	[Fact]
	public void DamageFollowsAttackTimeAndCriticalHits()
	{
		InLobbyAtLevel(5);
		using (ServerText(21009, "0"))
		{
			StartMatch();
			foreach (float time in new[] { 0.5f, 1.5f, 5f })
			{
				PvPMgrOwner.Inst.StartAttackAnim(time);
				Host.RunFrames(5);
			}
			Assert.Equal(100f - 30f - 20f - 10f, PvPMgrProxy.HP.Value);
		}
		InLobbyAtLevel(5);
		using (ServerText(21009, "100"))
		{
			StartMatch();
			PvPMgrOwner.Inst.StartAttackAnim(5f);
			Host.RunFrames(5);
			Assert.Equal(100f - 15f, PvPMgrProxy.HP.Value);
		}
	}

	[Fact]
	public void BothStartAtTheirOpponentsFullHealthWhoeverReadiesFirst()
	{
		InMatch();
		string me = LCSocialPlatform.myUserInfo.userId;
		Assert.Equal(100f, PvPServerHost.Inst.Data.HP[me]);
		Assert.Equal(100f, PvPServerHost.Inst.Data.HP[OpponentId()]);
		PvPServerHost.Inst.Send("StartAttackAnim", "5");
		Host.RunFrames(5);
		Assert.False(PvPServerHost.Inst.Data.Finished);
		Assert.Equal(90f, PvPMgrOwner.HP.Value);
	}

	[Fact]
	public void GameOverEndsTheMatchOnceWithOneResult()
	{
		InMatch();
		int results = Game.Server.Requests.Count(r => r == "/pvp/game/complete/");
		for (int i = 0; i < 11; i++)
			PvPMgrOwner.Inst.StartAttackAnim(5f);
		PvPServerHost.Inst.Send("StartAttackAnim", "5");
		Host.RunFrames(5);
		Assert.True(PvPServerHost.Inst.Data.Finished);
		Assert.Equal(0f, PvPServerHost.Inst.Data.HP[LCSocialPlatform.myUserInfo.userId]);
		Assert.Equal(100f, PvPServerHost.Inst.Data.HP[OpponentId()]);
		Assert.True(Game.RunUntilScene("GameResultMulti"));
		Assert.Equal(results + 1, Game.Server.Requests.Count(r => r == "/pvp/game/complete/"));
		Assert.Equal(1, Game.Server.Player(LCSocialPlatform.myUserInfo.userId).PvpWin);
	}

	// --- Helpers ---

	// A fresh guest in the lobby at the level given, with 2000 coins (synced by the lobby) and the PvP item list to be
	// fetched (as after a game). The server rolls a critical hit on each attack (text 21009, in percent; the install's
	// settings give 0.1, which the roll of 0..99 meets one time in a hundred): off here, so that each hit does its
	// known damage; a test that checks critical hits turns them on. The lobby, loaded again at that level (2 or more),
	// gives the first panda (1101), whose strength the matches use.
	static void InLobbyAtLevel(int level)
	{
		Host.EchoLogs = false;
		Assert.True(StartFlow.GuestToLobby(), "a fresh guest reaches the lobby");
		IXNEBEX.LocaleTextManager.SetServerText(21009, "0");
		LCSocialPlatform.myUserInfo.level = level;
		LCSocialPlatform.myUserInfo.coin = 2000;
		Game.LoadScene("RankingList");
		string pid = LCSocialPlatform.myUserInfo.userId;
		Assert.True(Host.RunUntil(() => Game.Server.Player(pid) != null && Game.Server.Player(pid).Coin == 2000 && Game.Server.Player(pid).ActivePandaId == "1101", 600), "the lobby syncs the player");
		GameManager.multiItemStoreRefreshNeeded = true;
		Host.RunFrames(2);
	}

	static void ClickModeButton(bool multi)
	{
		Host.Click(GameObject.Find(multi ? "ButtonModePvP" : "ButtonModeSingle"));
		Host.RunFrames(3);
	}

	// The AI opponent and the PvP items are shown.
	static bool OpponentShown()
	{
		return MultiItemStore.Inst != null && MultiItemStore.Inst.enemyUserInfo.profileText.text == "AI" && MultiItemStore.Inst.multiItems[0].itemInfo != null;
	}

	static void ReloadLobby()
	{
		Game.LoadScene("RankingList");
		Host.RunFrames(60);
		Host.RunFrames(2);
	}

	static void InReadyRoom(float aiAttackEvery = 0f)
	{
		InLobbyAtLevel(5);
		EnterReadyRoom(aiAttackEvery);
	}

	static void EnterReadyRoom(float aiAttackEvery = 0f)
	{
		Game.LoadScene("MultiItemStore");
		PvPServerHost.Inst.AiAttackEvery = aiAttackEvery;
		Assert.True(Host.RunUntil(OpponentShown, 600), "the opponent is found");
	}

	// In the match, past its Ready-Go; with a PvP item bought when one is given (its index in the store).
	static void InMatch(int item = -1, float aiAttackEvery = 0f)
	{
		InLobbyAtLevel(5);
		StartMatch(item, aiAttackEvery);
	}

	static void StartMatch(int item = -1, float aiAttackEvery = 0f)
	{
		EnterReadyRoom(aiAttackEvery);
		if (item >= 0)
		{
			Host.Click(MultiItemStore.Inst.multiItems[item].gameObject);
			Host.RunFrames(3);
		}
		Assert.True(Game.Click("PandaUIButtonStartGameMulti"));
		Assert.True(Game.RunUntilScene("GameScenePvPTest"));
		Host.RunFrames(240);
	}

	static void WinMatch()
	{
		for (int i = 0; i < 10; i++)
		{
			PvPMgrOwner.Inst.StartAttackAnim(5f);
			Host.RunFrames(5);
		}
		Assert.Equal("Win", GameResultMulti.WinLose);
	}

	static string OpponentId()
	{
		return PvPMgrProxy.User.Id;
	}

	// A server text (the game's server settings) set for the block, as the server's settings sheet would.
	static IDisposable ServerText(int id, string value)
	{
		string old = IXNEBEX.LocaleTextManager.GetServerText(id);
		IXNEBEX.LocaleTextManager.SetServerText(id, value);
		return new Restore(() => IXNEBEX.LocaleTextManager.SetServerText(id, old));
	}

	sealed class Restore : IDisposable
	{
		private readonly Action m_Undo;
		public Restore(Action undo) { m_Undo = undo; }
		public void Dispose() { m_Undo(); }
	}
}
