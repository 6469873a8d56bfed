using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Single play from the lobby: start a game, its result and what follows, the mini-game, the tutorial, the help pages.
public class SingleTests
{
	// Play in the lobby opens the ready page; a pet picked there brings its own effect into the game (the
	// Chipmunk's easy fever); Start spends an energy and loads the game.
	[Fact]
	public void PlayGoesThroughTheReadyPageToTheGameAndSpendsAnEnergy()
	{
		SingleFlow.LobbyWithExp(1000);
		// Pet 201 at level 1 is owned, so the ready page can show the pet picked below.
		PetsTests.OwnPet(Game.Server.CreatePlayer(LCSocialPlatform.myUserInfo.userId), "201", 1);
		int energy = LCSocialPlatform.myUserInfo.currentEnergy;
		SingleFlow.ToReadyPage();
		SingleFlow.ClickObject(GameObject.Find("ItemChipmunk"));
		Assert.True(Game.Click("PandaUIButtonStartGame"));
		Assert.True(Game.RunUntilScene("GameScene", 600));
		Assert.Equal(energy - 1, LCSocialPlatform.myUserInfo.currentEnergy);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<StageManager>());
		Assert.True(GameManager.cashItemEasyFever > 0, "the Chipmunk's easy fever");
		// No special block is set, so only the picked pet's effect reaches the game.
		Assert.Equal(0, GameManager.cashItemSpecialBlock);
	}

	// With three pets: a third pick shows text 2122; Start with two offers the third at the PetChancePrice
	// sheet's first price, and taking it is charged in cash with the game's start.
	[Fact]
	public void TwoOfThreePetsStartWithTheThirdPetOffer()
	{
		SingleFlow.LobbyWithExp(1000);
		GameServer.PlayerState player = Game.Server.CreatePlayer(LCSocialPlatform.myUserInfo.userId);
		foreach (string id in new[] { "101", "201", "301" })
			PetsTests.OwnPet(player, id, 1);
		// Server and client both hold 10 cash, so the 1-cash offer leaves 9.
		LCSocialPlatform.myUserInfo.cash = player.Cash = 10;
		int energy = LCSocialPlatform.myUserInfo.currentEnergy;
		SingleFlow.ToReadyPage();
		SingleFlow.ClickObject(GameObject.Find("ItemChick"));
		SingleFlow.ClickObject(GameObject.Find("ItemRabbit"));
		SingleFlow.ClickObject(GameObject.Find("ItemChipmunk"));
		Assert.Equal(PandaUITextMesh.GetText(2122), UnityEngine.Object.FindObjectOfType<PandaUIShotNotice>().m_Text.text);
		Assert.True(Game.Click("PandaUIButtonStartGame"));
		Host.RunFrames(10);
		MoreItemChance offer = UnityEngine.Object.FindObjectOfType<MoreItemChance>();
		Assert.Equal("1", offer.petPrice.text);
		SingleFlow.ClickObject(offer.button1.gameObject);
		Assert.True(Game.RunUntilScene("GameScene", 600));
		Assert.Equal(energy - 1, LCSocialPlatform.myUserInfo.currentEnergy);
		Assert.Equal(9, player.Cash);
		// The pet bought through the offer is the last item id the start list holds.
		Assert.Equal((int)offer.button1.itemID, PandaUIButtonStartGame.al[PandaUIButtonStartGame.al.Count - 1]);
	}

	// Without energy: the ready page shows the way to the energy store and no game starts; once the notice is
	// closed and the energy is back, Start can be pressed again and starts the game.
	[Fact]
	public void WithoutEnergyStartShowsTheEnergyStoreWay()
	{
		SingleFlow.LobbyWithExp(1000);
		SingleFlow.ToReadyPage();
		int energy = LCSocialPlatform.myUserInfo.currentEnergy;
		LCSocialPlatform.myUserInfo.currentEnergy = 0;
		Assert.True(Game.Click("PandaUIButtonStartGame"));
		Host.RunFrames(30);
		// No game scene loads: the player stays on the ready page.
		Assert.Equal("ItemStore", Application.loadedLevelName);
		PandaUIButtonEnoughCash toStore = UnityEngine.Object.FindObjectOfType<PandaUIButtonEnoughCash>();
		Assert.NotNull(toStore);
		Assert.Equal("EnergyStore", toStore.sceneName);

		// The notice's Close is a sibling of the way-to-store button.
		SingleFlow.ClickObject(toStore.transform.parent.Find("Close").gameObject);
		LCSocialPlatform.myUserInfo.currentEnergy = energy;
		Assert.True(Game.Click("PandaUIButtonStartGame"));
		Assert.True(Game.RunUntilScene("GameScene", 600));
		Assert.Equal(energy - 1, LCSocialPlatform.myUserInfo.currentEnergy);
	}

	// When the time is up the score is counted locally and sent with the user's data; the server keeps the
	// game, and the result comes through EmptyLoading, with the pet taken into the game.
	[Fact]
	public void TimeUpSendsTheGameAndShowsTheResult()
	{
		SingleFlow.LobbyWithExp(1000);
		PetsTests.OwnPet(Game.Server.CreatePlayer(LCSocialPlatform.myUserInfo.userId), "201", 1);
		int exp = LCSocialPlatform.myUserInfo.exp;
		SingleFlow.PlayOneChainUntil("EmptyLoading", "ItemChipmunk");
		Assert.True(Game.RunUntilScene("GameResult", 300));
		Assert.True(UnityEngine.Object.FindObjectOfType<GameResult>().petResult[0].gameObject.activeSelf, "the pet's result is shown");
		GameServer.PlayerState player = Game.Server.Player(LCSocialPlatform.myUserInfo.userId);
		Assert.Equal(1, player.NumGameComplete);
		Assert.True(player.Exp > exp, "the game's exp reached the server");
		// The server keeps the point plus its score bonus in percent, with integer division. For
		// example, 1234 points at a 10 bonus give 1234 + 123 = 1357.
		Assert.Equal(GameManager.lastPlayPoint + GameManager.lastPlayPoint * LCSocialPlatform.myUserInfo.score_bonus / 100, player.AllBestPoint);
	}

	// The result shows the rewards and reports the best score to the leaderboard; the level the game reached
	// sends close to the level-up page, and its close returns to the lobby.
	[Fact]
	public void TheResultReportsTheBestAndGoesOnToTheLevelUp()
	{
		// 2950 exp is set so one game's exp reaches level 3.
		SingleFlow.LobbyWithExp(2950);
		// Only the calls made after this count are searched, so an earlier submitScore cannot
		// match.
		int calls = PlayGameServices.Calls.Count;
		SingleFlow.PlayOneChainUntil("GameResult");
		Assert.Equal(3, LCSocialPlatform.myUserInfo.level);
		GameResult result = UnityEngine.Object.FindObjectOfType<GameResult>();
		Assert.Equal(LCSocialPlatform.myUserInfo.coinReward.ToString(), result.coinReward.text);
		Assert.Equal(LCSocialPlatform.myUserInfo.expReward.ToString(), result.expReward.text);
		Assert.Equal("submitScore(LEADERBOARD_ID_PLACEHOLDER, " + LCSocialPlatform.myUserInfo.allBestScore + ")", PlayGameServices.Calls.GetRange(calls, PlayGameServices.Calls.Count - calls).Find(c => c.StartsWith("submitScore")));

		SingleFlow.ClickObject(result.buttonClose.gameObject);
		Assert.True(Game.RunUntilScene("LevelUp", 300));
		SingleFlow.ClickObject(UnityEngine.Object.FindObjectOfType<LevelUp>().buttonClose.gameObject);
		Assert.True(Game.RunUntilScene("RankingList", 300));
	}

	// The challenge button of a locked mission panda (in the panda list) asks, and its OK pays the challenge at the
	// server (the panda's fast-unlock price, in cash) and plays the mini-game in fever; perfects up to the panda's
	// mission end it, the server unlocks the panda and the result makes it the active one, showing its success part
	// only. The result's close goes to the lobby, with the whole pet list that the game's answer rebuilt.
	[Fact]
	public void AWonPandaChallengeUnlocksThePanda()
	{
		GameServer.PlayerState player;
		PANDAINFO panda = ToPandaChallenge(out player);
		// The challenge charges the panda's fast-unlock price from the 30 cash set in
		// ToPandaChallenge.
		Assert.Equal(30 - panda.fastUnlockCost, player.Cash);
		Assert.Equal(player.Cash, LCSocialPlatform.myUserInfo.cash);
		// Each chain counts toward the mission. The board is not settled after the last chain
		// because that chain ends the mini-game.
		for (int i = 0; i < panda.missionCount; i++)
		{
			SinglePlay.WholeBoardChain();
			if (i < panda.missionCount - 1)
				SinglePlay.Settle();
		}
		Assert.True(Game.RunUntilScene("MiniGameResult", 600));
		Assert.True(player.Pandas.ContainsKey(panda.id), "the server unlocked the panda");
		// The active panda is set after the result opens, so this waits for it.
		Assert.True(Host.RunUntil(() => player.ActivePandaId == panda.id, 300), "the won panda is the active one");
		// The game's answer rebuilt the pet list with every pet the server's data holds.
		Assert.Equal(Game.Server.Data.Pets.Count, DiscoPandaGamePlatform.petList.Count);
		Assert.Equal((true, false), ResultParts());
		SingleFlow.ClickObject(GameObject.Find("ButtonClose"));
		Assert.True(Game.RunUntilScene("RankingList", 300));
		Assert.Equal(int.Parse(panda.id), PandaChecker.GetActivePandaID());
	}

	// Lost: time runs out short of the mission; the result shows its failure part only and makes the panda that was
	// active before the challenge active again, in the game and at the server, with no error, and its close goes to the
	// lobby.
	[Fact]
	public void ALostPandaChallengeKeepsThePandaThatWasActive()
	{
		GameServer.PlayerState player;
		// Panda 1102 is active before the challenge, and no chain is played, so the mission is
		// missed.
		ToPandaChallenge(out player, "1102");
		// 90 * 60 frames give the mini-game's time room to run out.
		Assert.True(Game.RunUntilScene("MiniGameResult", 90 * 60));
		Host.RunFrames(60);
		// Restoring the panda that was active must not raise an error window.
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<ErrorNotice>());
		Assert.Equal(1102, PandaChecker.GetActivePandaID());
		Assert.Equal("1102", player.ActivePandaId);
		Assert.Equal((false, true), ResultParts());
		SingleFlow.ClickObject(GameObject.Find("ButtonClose"));
		Assert.True(Game.RunUntilScene("RankingList", 300));
	}

	// Whether the mini-game result's success part and its failure part show.
	static (bool success, bool failed) ResultParts()
	{
		Transform result = UnityEngine.Object.FindObjectOfType<MiniGameResult>().transform;
		return (result.Find("successObject").gameObject.activeSelf, result.Find("failedObject").gameObject.activeSelf);
	}

	// From the lobby (past the first-play tutorial, with 30 rubies and, if given, an owned active panda): the panda
	// list's challenge of the mission panda, asked and confirmed, up to the mini-game in fever.
	static PANDAINFO ToPandaChallenge(out GameServer.PlayerState player, string activePanda = null)
	{
		SingleFlow.LobbyWithExp(1000);
		// The lobby again, seen with the exp (past the first-play tutorial), once the first one has sent it (Home or Sync).
		Assert.True(Host.RunUntil(() => Game.Server.Requests.Contains("/user/sync/") || Game.Server.Requests.Contains("/home/"), 600));
		Host.RunFrames(10);
		// The lobby is reloaded so it shows the exp that was set.
		Game.LoadScene("RankingList");
		Host.RunFrames(60);
		// The challenge under test is the panda whose mission is mini-game perfects.
		PANDAINFO panda = DiscoPandaGamePlatform.PandaList.Find(p => p.missionType == "minigame_perfect");
		player = Game.Server.CreatePlayer(LCSocialPlatform.myUserInfo.userId);
		player.Cash = LCSocialPlatform.myUserInfo.cash = 30;
		if (activePanda != null)
		{
			// The panda is owned at the server, selected in the game and set active at the server,
			// so both sides agree before the challenge.
			PetsTests.OwnPanda(player, activePanda, 1);
			IXNEBEX.PandaManager.SelectPanda(activePanda);
			player.ActivePandaId = activePanda;
		}
		Game.LoadScene("BuffPanda");
		Host.RunFrames(10);
		// Challenge boxes are matched by their list index, not by the panda id.
		SingleFlow.ClickObject(Array.Find(UnityEngine.Object.FindObjectsOfType<PandaBoxChallenge>(), b => b.pandaNum == PandaChecker.GetPandaListIndex(int.Parse(panda.id))).gameObject);
		SingleFlow.ClickObject(UnityEngine.Object.FindObjectOfType<PandaUIButtonBuyPandaChallenge>().gameObject);
		ConfirmModal_Challenge ask = UnityEngine.Object.FindObjectOfType<ConfirmModal_Challenge>();
		// The ask's body must end with the same price its price field shows.
		Assert.EndsWith("Price: " + ask.challangePriceText.text + " Ruby", ask.textBody.text);
		SingleFlow.ClickObject(ask.GetComponentInChildren<PandaUIButtonOKModal>().gameObject);
		Assert.True(Game.RunUntilScene("GameSceneMinigame", 300));
		// Chains only work once the board is idle, no tile is falling and the fever is on.
		Assert.True(Host.RunUntil(() => SinglePlay.Status == StageStatus.Idle && !SinglePlay.Tiles.falling && FeverGage.GetInstance().IsInFeverMode(), 600), "the mini-game starts in fever");
		return panda;
	}

	// A new player's first Start goes to the guided game; each step's chain (the finger's tiles) moves it on,
	// the fourth starts the fever; the last panels lead to the "done" window, whose OK lets the stage play on to its
	// end: the game is sent (the player's first exp, enough for level 2) and the tutorial's result tells the server the
	// tutorial is finished.
	[Fact]
	public void TheFirstGameIsTheTutorialAndItsEndIsReported()
	{
		Assert.True(StartFlow.GuestToLobby());
		SingleFlow.ToReadyPage();
		Assert.True(Game.Click("PandaUIButtonStartGame"));
		Assert.True(Game.RunUntilScene("GameSceneTutorial", 600));
		Host.RunFrames(30);
		Assert.True(Game.Click("TutorialStartPanel"));
		TutorialFinger finger = UnityEngine.Object.FindObjectOfType<TutorialFinger>();
		for (int step = 1; step <= 4; step++)
		{
			SinglePlay.Settle();
			// This reads the finger's private field by name, so renaming tutorialTiles breaks this
			// test.
			List<int> shown = (List<int>)typeof(TutorialFinger).GetField("tutorialTiles", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(finger);
			List<int> xy = new List<int>();
			foreach (int i in shown)
			{
				// The tutorial board is five columns wide: tile index 7 is x = 2, y = 1.
				xy.Add(i % 5);
				xy.Add(i / 5);
			}
			SinglePlay.Chain(xy.ToArray());
		}
		Assert.True(FeverGage.GetInstance().IsInFeverMode(), "the fourth step's chain starts the fever");
		TutorialPanelAnim panel = (TutorialPanelAnim)typeof(StageManagerTutorial).GetField("tutorialMSG", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(SinglePlay.Stage);
		// Each of the three panels is given 40 frames to appear before it is clicked.
		for (int i = 0; i < 3; i++)
		{
			Host.RunFrames(40);
			SingleFlow.ClickObject(panel.gameObject);
		}
		Host.RunFrames(60);
		// The "done" window pauses the game until its OK is clicked.
		Assert.Equal(0f, Time.timeScale);
		SingleFlow.ClickObject(GameObject.Find("OK"));
		Assert.True(Game.RunUntilScene("Tutorial_GameResult", 90 * 60));
		GameServer.PlayerState player = Game.Server.Player(LCSocialPlatform.myUserInfo.userId);
		Assert.True(Host.RunUntil(() => player.TutorialFinished, 300), "the server knows the tutorial is done");
		Assert.Equal(1, player.NumGameComplete);
		Assert.True(Host.RunUntil(() => LCSocialPlatform.myUserInfo.level == 2, 300), "the first game's exp ends level 1");
		Assert.Equal(2, player.Level);
	}

	// The help window (here the ready page's first-visit help) pages forward and back: no back arrow on the
	// first page, no next arrow on the last, the page number follows; close shuts it.
	[Fact]
	public void TheHelpWindowPagesForwardAndBack()
	{
		SingleFlow.LobbyWithExp(1000);
		SingleFlow.ToReadyPage();
		PandaUIHelpWindow help = UnityEngine.Object.FindObjectOfType<PandaUIHelpWindow>();
		Assert.NotNull(help);
		// The same arrow objects are kept, because paging shows and hides them rather than
		// replacing them.
		GameObject next = help.m_BtnNext, prev = help.m_BtnPrev;
		Assert.Equal("1 / 3", help.m_TxtPageInfo.text);
		Assert.False(prev.activeSelf);
		SingleFlow.ClickObject(next);
		SingleFlow.ClickObject(next);
		Assert.Equal("3 / 3", help.m_TxtPageInfo.text);
		Assert.False(next.activeSelf);
		// Unity appends " (Instance)" to the name of a material copied for a renderer, so the
		// suffix is stripped before comparing.
		Assert.Equal(help.m_ListHelpMaterial[2].name, help.m_RenderHelp.sharedMaterial.name.Replace(" (Instance)", ""));
		SingleFlow.ClickObject(prev);
		Assert.Equal("2 / 3", help.m_TxtPageInfo.text);
		Assert.True(next.activeSelf && prev.activeSelf);
		SingleFlow.ClickObject(help.backButton.gameObject);
		Host.RunFrames(2);
		// The help window is compared with == null, because Unity's equality reports a destroyed
		// object as null.
		Assert.True(help == null, "closed");
	}
}

// The way into single play for the tests.
static class SingleFlow
{
	// The lobby as a player who has played before: a new guest with the exp given (the game's own exp rule),
	// past the first-play tutorial (level 2 or more).
	public static void LobbyWithExp(int exp)
	{
		Assert.True(StartFlow.GuestToLobby());
		IXNEBEX.UserManager.SetUserEXP(exp);
		// Level 2 or more means the first-play tutorial is skipped at Start.
		Assert.True(LCSocialPlatform.myUserInfo.level >= 2);
	}

	// From the lobby: the ready page (with the pet named picked), Start, one chain in the game (a pair, or the whole
	// board's longest), then frames until the scene named.
	public static void PlayOneChainUntil(string scene, string pet = null, bool wholeBoard = false)
	{
		ToReadyPage();
		if (pet != null)
			ClickObject(GameObject.Find(pet));
		Assert.True(Game.Click("PandaUIButtonStartGame"));
		Assert.True(Game.RunUntilScene("GameScene", 600));
		SinglePlay.Settle();
		if (wholeBoard)
			SinglePlay.WholeBoardChain();
		else
			SinglePlay.Chain(SinglePlay.SameColourPair());
		// 80 * 60 frames leave room for the whole game time to run out.
		Assert.True(Game.RunUntilScene(scene, 80 * 60), "reached " + scene);
	}

	public static void ClickObject(GameObject target)
	{
		Host.Click(target);
		Host.RunFrames(3);
	}

	// The lobby's Play: the ready page (ItemStore).
	public static void ToReadyPage()
	{
		// The lobby's Play is the skip-shop start button.
		Assert.True(Game.Click("PandaUIButtonSkipShopStart"));
		Assert.True(Game.RunUntilScene("ItemStore", 300));
		Host.RunFrames(30);
	}
}
