using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// PvP: the ready room and matchmaking, ready and start, the battle, the result, leaving, and the PvP server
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

	// --- lobby and matchmaking ---

	// PvP mode and Play open the ready room, where the server's AI is found and the PvP items are shown. On a phone
	// whose numbers use a decimal comma, the PvP balance values of the server texts (decimal point) read as written.
	[Fact]
	public void PvPModeAndPlayLeadToTheReadyRoomWhereTheAIOpponentIsFound()
	{
		InLobbyAtLevel(5);
		ClickModeButton(true);
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			Assert.True(Game.Click("PandaUIButtonSkipShopStart"));
			Assert.True(Game.RunUntilScene("MultiItemStore"));
			Assert.True(Host.RunUntil(OpponentShown, 600), "the opponent (the server's AI) is shown");
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
		Assert.Equal(float.Parse(PandaUITextMesh.GetServerText(21007), CultureInfo.InvariantCulture), PVPCONST.ATTACK_BALLANCE);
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
		Assert.Null(GameObject.Find("PandaMultiLock"));
		ClickModeButton(true);
		LCSocialPlatform.myUserInfo.level = 4;
		ReloadLobby();
		GameObject levelLock = GameObject.Find("PandaMultiLock");
		Assert.Equal(GameObject.Find("ButtonModePvP").transform.position + Vector3.back, levelLock.transform.position);
		Assert.Equal("5", levelLock.GetComponentInChildren<TextMesh>().text);
		Host.Click(levelLock);
		Host.RunFrames(3);
		Assert.True(Game.Click("PandaUIButtonSkipShopStart"));
		Assert.True(Game.RunUntilScene("ItemStore"), "below the PvP level (text 90006) the lock covers PvP and Play starts a single game");
	}

	// --- ready and start ---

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

	// A pet the player owns whose PvP cost (in coins) the player cannot pay stays unselected, click after click, and
	// nothing is paid or given back.
	[Fact]
	public void AnOwnedPetThePlayerCannotPayForIsNotSelected()
	{
		InLobbyAtLevel(5);
		GameServer.PlayerState player = Game.Server.Player(LCSocialPlatform.myUserInfo.userId);
		PetsTests.OwnPet(player, "101", 1);
		PETINFO pet = DiscoPandaGamePlatform.petList.First(p => p.id == "101");
		pet.costPVP = Game.Server.Data.FindPet("101").At(1).PvpCost;
		LCSocialPlatform.myUserInfo.coin = player.Coin = pet.costPVP - 1;
		EnterReadyRoom();
		MultiPetItem chick = UnityEngine.Object.FindObjectsOfType<MultiPetItem>().First(p => p.PetID == PetServerID.Chick);
		for (int i = 0; i < 2; i++)
		{
			Host.Click(chick.transform.Find("Button").gameObject);
			Host.RunFrames(3);
			Assert.Equal(PetServerID.None, UnityEngine.Object.FindObjectOfType<MultiPetItemWindow>().GetSelectedPetID());
			Assert.Equal(0, SetCoin.GetInstance().CheckedPaid);
		}
	}

	// --- the battle ---

	// Both start at their opponent's full health, whoever readies first (the AI does); the AI's attack shows on the
	// player's gauge. The player's chains fill the attack gauge (points / POW_FACTOR, the server's power too) and,
	// when it passes full, attack: the server takes the damage and both sides show it.
	[Fact]
	public void ChainsFillTheAttackGaugeAndAttackTheOpponent()
	{
		InLobbyAtLevel(5);
		using (ServerText(21009, "0"))
		{
			StartMatch();
			string me = LCSocialPlatform.myUserInfo.userId;
			PvPServerData data = PvPServerHost.Inst.Data;
			Assert.Equal(100f, data.HP[me]);
			Assert.Equal(100f, data.HP[OpponentId()]);
			PvPServerHost.Inst.Send("StartAttackAnim", "5");
			Host.RunFrames(5);
			Assert.Equal(98.9f, PvPMgrOwner.HP.Value, 3);
			// The attack's damage sign grows to its size and goes again.
			Transform damage = (Transform)typeof(PvPAttackEffect).GetField("_damage", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PvPMgrProxy.AttackEffect);
			Vector3 size = (Vector3)typeof(PvPAttackEffect).GetField("_damageInitScale", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PvPMgrProxy.AttackEffect);
			Assert.True(Host.RunUntil(() => damage.localScale == size, 60 * 10), "the damage sign shows");
			Assert.True(Host.RunUntil(() => damage.localScale == Vector3.zero, 60 * 10), "the damage sign goes");

			Assert.True(ChainUntil(() => ScoreBar.score > 0));
			Assert.Equal(ScoreBar.score / PVPCONST.POW_FACTOR, PvPMgrOwner.Power.Value, 3);
			Assert.Equal(PvPMgrOwner.Power.Value, data.Power[me], 3);
			Assert.Equal(1.1f, NextAttack(), 3);
			Assert.Equal(98.9f, PvPMgrProxy.HP.Value, 3);
			Assert.Equal(ScoreBar.score / PVPCONST.POW_FACTOR % PVPCONST.MAX_POWER, data.Power[me], 3);
			Assert.False(data.Finished);
		}
	}

	[Fact]
	public void ItemsTakeEffectOnBothSides()
	{
		InLobbyAtLevel(5);
		using (ServerText(21009, "0"))
		{
			StartMatch(item: 0);
			PvPItemIcon icon = (PvPItemIcon)UnityEngine.Object.FindObjectOfType(typeof(PvPItemIcon));
			Assert.Equal(EITEM_TYPE.HPUp, icon.eType);
			PvPServerHost.Inst.Send("StartAttackAnim", "5");
			Host.RunFrames(5);
			Assert.Equal(98.9f, PvPMgrOwner.HP.Value, 3);
			Host.Click(icon.transform.Find("_icon").gameObject);
			Host.RunFrames(5);
			float healed = 98.9f + (int)(100f * PVPCONST.ITEM_HP_UP);
			Assert.Equal(Mathf.Min(100f, healed), PvPMgrOwner.HP.Value, 3);
			Assert.Equal(healed, PvPServerHost.Inst.Data.HP[OpponentId()], 3);
			Assert.Contains((int)EITEM_TYPE.HPUp, PvPServerHost.Inst.Data.ConsumedItems[LCSocialPlatform.myUserInfo.userId]);
		}
	}

	// FeverUp, bought on the ready page and used in the match, fills the fever gauge: fever starts on the gauge and the
	// player's side; its chains (one of eleven tiles, a perfect one whose score the marks multiply) are each one fever
	// attack that the server takes from the opponent's HP, and the match goes on; when the gauge runs out, the last
	// fever attack ends it, on the server too (the player's Fever back to 0), and chains fill the attack gauge again.
	[Fact]
	public void FeverUpStartsAFeverWhoseChainsAttackUntilItsLastAttack()
	{
		InMatch(item: 2);
		PvPItemIcon icon = (PvPItemIcon)UnityEngine.Object.FindObjectOfType(typeof(PvPItemIcon));
		Assert.Equal(EITEM_TYPE.FeverUp, icon.eType);
		Host.Click(icon.transform.Find("_icon").gameObject);
		Assert.True(Host.RunUntil(() => PvPMgrOwner.IsFeverMode && FeverGage.GetInstance().IsInFeverMode(), 60), "fever starts");
		PvPServerData data = PvPServerHost.Inst.Data;
		string me = LCSocialPlatform.myUserInfo.userId;
		Host.RunFrames(5);
		Assert.Equal(PVPCONST.MAX_FEVER, data.Fever[me]);
		Assert.True(ChainUntil(() => data.HP[me] < 100f, 11), "a fever chain of eleven tiles attacks");
		Assert.InRange(data.HP[me], 1f, 99f);
		Assert.False(data.Finished);

		// A perfect chain (every tile of a colour that is not the fever pattern's) multiplies its score on the score
		// bar's marks and is still one fever attack.
		Host.RunFrames(90);
		int pattern = (int)typeof(TileFactory).GetField("feverPatternColor", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		// Paints the bottom row one colour beside the pattern's and the rest another; the bottom row, left to right.
		GameObject[] PaintedBottomRow()
		{
			List<Tile> tiles = TileFactory.GetInstance().GetTileAsPattern(TilePattern.All);
			tiles.ForEach(t => t.SetType((Tile.Type)((pattern + (t.yPos == 0 ? 1 : 2)) % Tile.tileTypeNum), SpecialType.None, true));
			return tiles.Where(t => t.yPos == 0).OrderBy(t => t.xPos).Select(t => t.gameObject).ToArray();
		}
		GameObject[] row = PaintedBottomRow();
		int fevers = PvPMgrOwner.Inst.NumOfFever, score = ScoreBar.score;
		float hp = data.HP[me];
		Host.Drag(row);
		Host.RunFrames(30);
		Assert.Equal(DiscoPandaGamePlatform.GetChainBasicScore(5) * DiscoPandaGamePlatform.FeverMode_PerfectScoreBonus, ScoreBar.score - score);
		Assert.Equal(fevers + 1, PvPMgrOwner.Inst.NumOfFever);
		Assert.InRange(data.HP[me], 1f, hp - 1f);
		Assert.Equal(0f, data.Power[me]);
		PerfectSign sign = TileFactory.GetInstance().perfectSign;
		Assert.True(sign.perfectChain > 0);
		// A chain that leaves a tile of its colour on the board ends the run of perfect chains.
		Host.RunFrames(90);
		Host.Drag(PaintedBottomRow().Take(4).ToArray());
		Host.RunFrames(30);
		Assert.Equal(0, sign.perfectChain);
		Assert.True(Host.RunUntil(() => FeverGage.GetInstance().fevers <= 0f, 60 * 30), "the fever gauge runs out");
		Assert.True(ChainUntil(() => !PvPMgrOwner.IsFeverMode), "the next chain ends the fever with the last fever attack");
		Host.RunFrames(5);
		Assert.Equal(0f, data.Fever[me]);
		Assert.True(ChainUntil(() => data.Power[me] > 0f), "chains fill the attack gauge again");
	}

	// The attack's time since the last one (the score bar's timer) grades it: within STD_LIMIT 1 + 2 ADV, within
	// DELTA_LIMIT more 1 + ADV, later 1. A critical hit (text 21009, the chance in percent) multiplies by CRITICAL_BONUS.
	[Fact]
	public void DamageFollowsAttackTimeAndCriticalHits()
	{
		InLobbyAtLevel(5);
		using (ServerText(21009, "0"))
		{
			StartMatch();
			Assert.Equal(1.1f, NextAttack(), 3);
			Assert.Equal(1.05f, NextAttack(PVPCONST.STD_LIMIT), 3);
			Assert.Equal(1f, NextAttack(PVPCONST.STD_LIMIT + PVPCONST.DELTA_LIMIT), 3);
		}
		InLobbyAtLevel(5);
		using (ServerText(21009, "100"))
		{
			StartMatch();
			Assert.Equal(137.5f, NextAttack(), 3);
			Assert.True(PvPServerHost.Inst.Data.Finished);
		}
	}

	// --- result ---

	// The player's chains win against the AI: the server ends the match once (a late AI attack changes nothing), reports
	// one result, and the game server records the win, the streak and the coins, which the result screen shows.
	[Fact]
	public void AWinIsReportedToTheGameServerAndShownWithItsRewards()
	{
		InMatch();
		GameServer.PlayerState me = Game.Server.Player(LCSocialPlatform.myUserInfo.userId);
		int results = Game.Server.Requests.Count(r => r == "/pvp/game/complete/"), coin = me.Coin;
		WinMatch();
		PvPServerHost.Inst.Send("StartAttackAnim", "5");
		Assert.True(Game.RunUntilScene("GameResultMulti"));
		Assert.Equal(100f, PvPServerHost.Inst.Data.HP[OpponentId()]);
		Assert.Equal(results + 1, Game.Server.Requests.Count(r => r == "/pvp/game/complete/"));
		Assert.Equal(1, me.PvpWin);
		Assert.Equal(1, me.PvpWinningStreak);
		Assert.Equal(coin + 100, me.Coin);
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
		// Without critical hits the AI's attacks end the match after the start screen's GO, never on its frame.
		using (ServerText(21009, "0"))
		{
			StartMatch(aiAttackEvery: 0.25f);
			Assert.True(Game.RunUntilScene("GameResultMulti", 60 * 60));
		}
		Assert.Equal("Lose", GameResultMulti.WinLose);
		GameServer.PlayerState me = Game.Server.Player(LCSocialPlatform.myUserInfo.userId);
		Assert.Equal(1, me.PvpLose);
		Assert.Equal(0, me.PvpWinningStreak);
		Assert.True(GameObject.Find("textILose").renderer.enabled);
	}

	// --- leaving ---

	[Fact]
	public void ExitAndStoreButtonsDisconnectAndLeave()
	{
		InReadyRoom();
		Assert.True(Game.Click("PvPEXITButton"));
		Assert.True(Game.RunUntilScene("RankingList"));
		Assert.Empty(uLink.Network.connections);

		Host.RunFrame();
		Assert.True(Host.RunUntil(PvPItemsFetched, 600), "the lobby fetches the PvP items again");
		Game.LoadScene("MultiItemStore");
		Assert.True(Host.RunUntil(OpponentShown, 600));
		GameManager.coinDiscountTimer = DateTime.MinValue; // no coin sale running
		Assert.True(Game.Click("PandaUIButtonCallStoreInPvP"));
		Assert.True(Game.Click("PandaUIButtonOKModal"));
		Assert.True(Game.RunUntilScene("CoinStore"));
		Assert.Empty(uLink.Network.connections);
	}

	// --- the PvP server ---

	// A second phone: a second copy of the game in this process (SecondClient), meeting this one on the PvP server.
	// The first's fever (its FeverUp) shows its start, its attacks and its end on the second. Both players chain; each
	// attack shows the same on both phones; the server decides the match and reports it for both: a win (streak, coins)
	// for one and a loss for the other.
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
		Host.Click(MultiItemStore.Inst.multiItems[2].gameObject);
		second.RunFrames(3);
		Assert.True(Game.Click("PandaUIButtonStartGameMulti"));
		second.RunFrames(10);
		Assert.False(PvPServerHost.Inst.Data.Started, "waits for the second player");
		Assert.True(second.Call("Game", "Click", "PandaUIButtonStartGameMulti"));
		Assert.True(second.RunUntil(() => Application.loadedLevelName == "GameScenePvPTest" && second.LoadedLevel == "GameScenePvPTest", 3000));
		second.RunFrames(240);
		GameServer.PlayerState[] players = { Game.Server.Player(me), Game.Server.Player(rival) };
		int[] coins = { players[0].Coin, players[1].Coin };
		PvPServerData data = PvPServerHost.Inst.Data;

		Func<Func<bool>, bool> bothChainUntil = done =>
		{
			for (int i = 0; i < 3000 && !done(); i++)
			{
				Player.Chain();
				second.Call("Player", "Chain");
				second.RunFrames(15);
			}
			return done();
		};
		// The first's FeverUp, while the second waits (a critical hit of the second's would end the match): the second
		// shows the fever's start (the side fever gauge in place of the attack gauge), its attack and its end.
		dynamic sideFever = second.Get("PvPMgrProxy", "SideFever"), attackGauge = second.Get("PvPMgrProxy", "Power").transform.Find("_bar").renderer;
		Host.Click(((PvPItemIcon)UnityEngine.Object.FindObjectOfType(typeof(PvPItemIcon))).transform.Find("_icon").gameObject);
		Assert.True(second.RunUntil(() => sideFever.Enable && !attackGauge.enabled, 60), "the second shows the first's fever");
		Assert.True(ChainUntil(() => data.HP[me] < 100f), "a fever chain attacks");
		second.RunFrames(5);
		Assert.Equal(1, (int)second.Get("PvPMgrProxy", "Inst").NumOfFever);
		Assert.True(second.RunUntil(() => FeverGage.GetInstance().fevers <= 0f, 60 * 30), "the first's fever gauge runs out");
		Assert.True(ChainUntil(() => !PvPMgrOwner.IsFeverMode), "the next chain ends the fever with the last fever attack");
		second.RunFrames(5);
		Assert.False(sideFever.Enable, "the second's side fever gauge is off");
		Assert.True(attackGauge.enabled, "and its attack gauge is back");

		float afterFever = data.HP[me];
		Assert.True(bothChainUntil(() => data.HP[me] < afterFever || data.HP[rival] < 100f), "an attack lands");
		second.RunFrames(5);
		Assert.Equal(PvPMgrOwner.HP.Value, second.Get("PvPMgrProxy", "HP").Value, 3);
		Assert.Equal(PvPMgrProxy.HP.Value, second.Get("PvPMgrOwner", "HP").Value, 3);
		Assert.True(bothChainUntil(() => data.Finished), "the match is decided");

		int winner = data.HP[me] <= 0f ? 0 : 1;
		Assert.True(second.RunUntil(() => Application.loadedLevelName == "GameResultMulti" && second.LoadedLevel == "GameResultMulti", 3000));
		Assert.Equal(winner == 0 ? "Win" : "Lose", GameResultMulti.WinLose);
		Assert.Equal(winner == 1 ? "Win" : "Lose", second.Get("GameResultMulti", "WinLose"));
		Assert.Equal(results + 1, Game.Server.Requests.Count(r => r == "/pvp/game/complete/"));
		Assert.Equal(1, players[winner].PvpWin);
		Assert.Equal(1, players[winner].PvpWinningStreak);
		Assert.Equal(coins[winner] + 100, players[winner].Coin);
		Assert.Equal(1, players[1 - winner].PvpLose);
		Assert.Equal(coins[1 - winner] + 30, players[1 - winner].Coin);
	}

	// --- Helpers ---

	// A fresh guest in the lobby at the level given, with 2000 coins (synced by the lobby) and the PvP items the lobby
	// fetches. The server rolls a critical hit on each attack (text 21009, in percent): a test that counts damage turns
	// it off for its match. The lobby, loaded again at that level (2 or more), gives the first panda (1101), whose
	// strength the matches use.
	static void InLobbyAtLevel(int level)
	{
		Host.EchoLogs = false;
		Assert.True(StartFlow.GuestToLobby(), "a fresh guest reaches the lobby");
		LCSocialPlatform.myUserInfo.level = level;
		LCSocialPlatform.myUserInfo.coin = 2000;
		Game.LoadScene("RankingList");
		string pid = LCSocialPlatform.myUserInfo.userId;
		Assert.True(Host.RunUntil(() => Game.Server.Player(pid) != null && Game.Server.Player(pid).Coin == 2000 && Game.Server.Player(pid).ActivePandaId == "1101", 600), "the lobby syncs the player");
		Assert.True(Host.RunUntil(PvPItemsFetched, 600), "the lobby fetches the PvP items");
	}

	static bool PvPItemsFetched()
	{
		return DiscoPandaGamePlatform.multiItemList.Count > 0;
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

	// The player drags the longest chain of the board (or one of the tiles given), again as the board settles, until
	// the condition holds.
	static bool ChainUntil(Func<bool> done, int tiles = 0)
	{
		for (int i = 0; i < 3000 && !done(); i++)
			Host.RunFrames((tiles > 0 ? Player.ChainOf(tiles) : Player.Chain()) ? 15 : 1);
		return done();
	}

	// Chains until the player's next attack lands at the server (when a time is given, the gauge is first filled
	// short of full and the attack waits until that long after the last one); what it took from the opponent.
	static float NextAttack(float after = 0f)
	{
		if (after > 0f)
		{
			Assert.True(ChainUntil(() => PvPMgrOwner.Power.Value % PVPCONST.MAX_POWER >= 60f));
			Assert.True(Host.RunUntil(() => PvPScoreBar.GetInstance().timer >= after, 60 * 30));
		}
		PvPServerData data = PvPServerHost.Inst.Data;
		float hp = data.HP[LCSocialPlatform.myUserInfo.userId];
		Assert.True(ChainUntil(() => data.HP[LCSocialPlatform.myUserInfo.userId] != hp), "an attack lands");
		Host.RunFrames(5);
		return hp - data.HP[LCSocialPlatform.myUserInfo.userId];
	}

	static void WinMatch()
	{
		Assert.True(ChainUntil(() => PvPServerHost.Inst.Data.Finished), "the match ends");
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
