/*
 * Each test drives real calls and then checks their results. The flow tests bring a guest to the
 * lobby and start a request with a callback that stores the answer table. They then pump frames
 * with Host.RunUntil until that answer arrives or a frame limit passes. Afterwards they compare
 * the server's player record (Game.Server) with the client's copy in LCSocialPlatform.myUserInfo.
 * The status theory skips the lobby and parses a hand-made table on a bare RestAPI component.
 */
using System.Collections;
using IXNEBEX;
using UnityEngine;
using WELROFEN;
using Xunit;

// The two server layers (RestAPI and IXNEBEX.Server) and the player's data they rest on, run from the lobby.
public class ServerLayerTests
{
	[Fact]
	public void RestApiCallReachesTheServerAndIsParsedForTheCaller()
	{
		Assert.True(StartFlow.GuestToLobby());
		Hashtable answer = null;
		RestAPI.singleton.GetCoinItemList(r => answer = r);
		// RunUntil returns false if the callback has not fired within 600 frames, so a lost answer
		// fails here instead of hanging the test.
		Assert.True(Host.RunUntil(() => answer != null, 600));

		Assert.Equal(STATUS.Success, answer["status"]);
		// The server's request log must hold a /cashcoinitems/ path, which shows the answer came
		// from the server and not from local data.
		Assert.Contains(Game.Server.Requests, p => p.StartsWith("/cashcoinitems/"));
		// Parsing also fills LCPlatform.coinItemList, where item "2" is expected to give 3000
		// coins.
		Assert.Equal(3000, LCPlatform.coinItemList.Find(i => i.itemId == "2").num_coin);
	}

	[Fact]
	public void IxRequestAppliesTheServersAnswerToThePlayer()
	{
		Assert.True(StartFlow.GuestToLobby());
		// Reuses the record if the lobby already made one and creates it otherwise, so the cash
		// can be set directly on the server side.
		GameServer.PlayerState player = Game.Server.Player(LCSocialPlatform.myUserInfo.userId) ?? Game.Server.CreatePlayer(LCSocialPlatform.myUserInfo.userId);
		player.Cash = 20;
		Host.RunFrames(60);
		int coin = LCSocialPlatform.myUserInfo.coin;
		Hashtable answer = null;
		Server.Request.Purchase.BuyCoin((type, www, text, table) => answer = table, "1");
		Assert.True(Host.RunUntil(() => answer != null, 600));

		Assert.Equal("success_cashcoinitems_buy", answer["status"]);
		// Pack "1" costs 5 cash and gives 1000 coins: 20 - 5 leaves 15 on the server, and the
		// client copy must match both numbers.
		Assert.Equal(15, player.Cash);
		Assert.Equal(coin + 1000, LCSocialPlatform.myUserInfo.coin);
		Assert.Equal(15, LCSocialPlatform.myUserInfo.cash);
	}

	// Each failed status reaches the caller as its STATUS, with the short error code shown to the player.
	[Theory]
	[InlineData("failed_coin", STATUS.NotEnoughCoin, false)]
	[InlineData("failed_cash", STATUS.NotEnoughCash, false)]
	[InlineData("failed_auth", STATUS.FailedAuth, true)]
	[InlineData("on_maintenance", STATUS.ServerMaintenance, true)]
	[InlineData("failed_something_else", STATUS.Fail, true)]
	public void FailedStatusesReachTheCallerAsTheirStatus(string status, STATUS expected, bool hasErrorCode)
	{
		// Clears earlier state so the component is built outside any lobby flow.
		Host.Reset();
		RestAPI api = new GameObject("RestAPI").AddComponent<RestAPI>();
		Hashtable answer = new Hashtable { { "status", status } };

		// Only the status field is set, so this checks the status mapping on its own.
		Hashtable result = api.ParsingPetFastUnlock(ref answer);

		Assert.Equal(expected, result["status"]);
		Assert.Equal(hasErrorCode, result["errorCode"] != null);
	}

	[Fact]
	public void CheckCommonErrorTellsFailedAnswersFromSuccess()
	{
		Assert.True(Server.CheckCommonError(new Hashtable { { "status", "failed_cash" } }, false));
		// A missing answer counts as an error.
		Assert.True(Server.CheckCommonError(null, false));
		Assert.False(Server.CheckCommonError(new Hashtable { { "status", "success_home" } }, false));
	}

	[Fact]
	public void UserDataSurvivesSaveAndLoad()
	{
		Assert.True(StartFlow.GuestToLobby());
		UserInfo me = LCSocialPlatform.myUserInfo;
		me.coin = 4321;
		me.allBestScore = 98765;
		bool saved = false, loaded = false;
		DataIOManager.SaveUserAll(ok => saved = ok);
		Assert.True(Host.RunUntil(() => saved, 300));

		// Zeroing before the load shows the values come back from saved data and not from memory.
		me.coin = 0;
		me.allBestScore = 0;
		DataIOManager.LoadUserAll(ok => loaded = ok);
		Assert.True(Host.RunUntil(() => loaded, 300));

		Assert.Equal(4321, LCSocialPlatform.myUserInfo.coin);
		Assert.Equal(98765, LCSocialPlatform.myUserInfo.allBestScore);
		Assert.StartsWith("D_", LCSocialPlatform.myUserInfo.userId);
	}

	[Fact]
	public void OfflineGameCompletionRaisesBestScoreExpAndCoins()
	{
		Assert.True(StartFlow.GuestToLobby());
		UserInfo me = LCSocialPlatform.myUserInfo;
		int coin = me.coin, exp = me.exp, level = me.level;
		Hashtable answer = null;
		// Adding 50000 to the current best guarantees a new record.
		Server.Offline.Puzzle.CompleteOriginalMode((type, www, text, table) => answer = table, me.allBestScore + 50000, 3);
		Assert.True(Host.RunUntil(() => answer != null, 60));

		Assert.True(LCSocialPlatform.myUserInfo.newRecord);
		Assert.True(LCSocialPlatform.myUserInfo.allBestScore >= 50000);
		Assert.True(LCSocialPlatform.myUserInfo.coin > coin);
		Assert.True(LCSocialPlatform.myUserInfo.exp > exp || LCSocialPlatform.myUserInfo.level > level);
	}
}
