/*
 * Drives the game's pet and panda screens end to end against the test server Game.Server, and
 * after each step checks that the server's player state and the client's user data agree. Each
 * test starts from Guest. Guest reaches the lobby and sets coins and cash on both sides. It clears
 * owned pandas and pets from the game's static lists and records where the request log starts, so
 * Sent counts only that test's requests. OwnPet and OwnPanda then seed ownership on both sides.
 * Open, Click and Confirm drive scenes and buttons a few frames at a time, and Wait polls until
 * the game's asynchronous answers arrive.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Gacha, pets and pandas: the pet and panda gachas, the collection rewards, the pet shop (unlock, feed,
// hidden level), the panda list (select), buying and levelling up a panda, and the price, balance and level rules.
public class PetsTests
{
	/// <summary>
	/// The client's own user data, which every test compares with the server's PlayerState.
	/// </summary>
	static UserInfo Me { get { return LCSocialPlatform.myUserInfo; } }

	// A fresh guest in the lobby with the given coins and cash. The server and the user data agree: no pet, no panda.
	static GameServer.PlayerState Guest(int coin, int cash)
	{
		Assert.True(StartFlow.GuestToLobby(), "a fresh guest reaches the lobby");
		// The new server player must start with the same coin and cash as the client's user data
		// before both are overwritten, so a mismatch fails here rather than showing up later as a
		// wrong balance.
		GameServer.PlayerState player = Game.Server.CreatePlayer(Me.userId);
		Assert.Equal((Me.coin, Me.cash), (player.Coin, player.Cash));
		Assert.Empty(player.Pets);
		Assert.Empty(player.Pandas);
		// Chained assignments keep both sides equal; for example, Guest(5000, 10) leaves 5000
		// coins and 10 cash in both Me and player.
		Me.coin = player.Coin = coin;
		Me.cash = player.Cash = cash;
		// The game's static lists outlive a boot in this process; a fresh install owns none of them.
		foreach (PANDAINFO panda in DiscoPandaGamePlatform.PandaList)
		{
			panda.level = 0;
			panda.activated = false;
		}
		foreach (PETINFO pet in DiscoPandaGamePlatform.petList)
			pet.isUnlocked = false;
		// Baseline for Sent: requests logged before this point, such as those of the boot and the
		// lobby, are skipped.
		s_RequestsBefore = Game.Server.Requests.Count;
		return player;
	}

	// The player owns the panda at that level, in the user data and at the server.
	internal static void OwnPanda(GameServer.PlayerState player, string id, int level)
	{
		// The client side is set first: the level goes on the panda's info, and
		// ArrangePandaFromLevel runs with the player's level. Then the server record is written
		// under the same string id, replacing any earlier one.
		PANDAINFO panda = PandaChecker.GetPandainfoFromID(int.Parse(id));
		panda.level = level;
		IXNEBEX.PandaManager.ArrangePandaFromLevel(panda, Me.level);
		player.Pandas[id] = new GameServer.PlayerState.Panda { Id = id, Level = level };
	}

	internal static void OwnPet(GameServer.PlayerState player, string id, int level)
	{
		// First throws if the id is not in petList. The server's Exp is copied from the pet after
		// ArrangePetFromLevel has run, so both sides hold the same exp for that level.
		PETINFO pet = DiscoPandaGamePlatform.petList.First(p => p.id == id);
		pet.isUnlocked = true;
		pet.level = level;
		IXNEBEX.PetManager.ArrangePetFromLevel(pet);
		player.Pets[id] = new GameServer.PlayerState.Pet { Id = id, Level = level, Exp = pet.exp };
	}

	static void Open(string scene)
	{
		Game.LoadScene(scene);
		// Gives the new scene a few frames to start up before its buttons are looked up.
		Host.RunFrames(5);
	}

	static T Find<T>(string name) where T : Component
	{
		// Matches the exact GameObject name among active objects. First throws when none matches,
		// so a missing button fails the test at the lookup.
		return Object.FindObjectsOfType<T>().First(c => c.name == name);
	}

	static void Click(Component button)
	{
		Host.Click(button.gameObject);
		// The frames after the click let the handler run and any window it opens appear.
		Host.RunFrames(3);
	}

	// Clicks OK on the newest open window of that kind.
	static void Confirm<T>() where T : ConfirmModal
	{
		// Last throws when no such window is open. The OK button is searched for among the
		// window's children.
		Click(Object.FindObjectsOfType<T>().Last().GetComponentInChildren<PandaUIButtonOKModal>());
	}

	static bool Wait(System.Func<bool> condition)
	{
		// Returns whether the condition came true within the limit. Callers assert the result, so
		// a timeout fails with their message.
		return Host.RunUntil(condition, 900);
	}

	static int s_RequestsBefore;

	// Requests of the path that the game sent since the guest was made.
	static int Sent(string path)
	{
		// Counts exact path matches only, after the offset Guest stored. Called before any Guest
		// in a test, it counts from the previous test's guest.
		return Game.Server.Requests.Skip(s_RequestsBefore).Count(r => r == path);
	}

	static bool Shown(string windowName)
	{
		// Only root objects named as the window plus Unity's "(Clone)" suffix count, so an
		// instantiated window is found but a nested child with that name is not.
		return Object.FindObjectsOfType<Transform>().Any(t => t.parent == null && t.name == windowName + "(Clone)");
	}

	// The pet gacha window; the coin and cash draws show once the day's free draw is used.
	static void OpenPetGacha(bool freeDrawUsed)
	{
		// Today's date marks the free draw as used. DateTime.MinValue marks it as never used, so
		// the free button is offered.
		DiscoPandaGamePlatform.lastGambleDate = freeDrawUsed ? WELROFEN.LCTimeHelper.currentDateTime.Date : System.DateTime.MinValue;
		Open("PetStore");
		Click(Object.FindObjectOfType<PandaUIButtonGotcha>());
	}

	// The status the server answers to a draw of that type, sent through the game's own request.
	static string Draw(bool panda, string gambleType)
	{
		System.Collections.Hashtable answer = null;
		// A null table is replaced by an empty one so the wait still ends. The status lookup then
		// yields null rather than throwing, since a Hashtable returns null for a missing key.
		WELROFEN.LCRestAPIResultCallback callback = (type, www, text, table) => answer = table ?? new System.Collections.Hashtable();
		if (panda)
			IXNEBEX.Server.Request.Panda.Gamble(callback, gambleType);
		else
			IXNEBEX.Server.Request.Pet.Gamble(callback, gambleType);
		Assert.True(Wait(() => answer != null), "the server answers");
		return (string)answer["status"];
	}

	static int ChickItemsHeld()
	{
		// Sums item counts over every set of pet 101's collection, so a draw's gain is the
		// difference between two calls.
		return DiscoPandaGamePlatform.petGambleCollectionInfo["101"].SelectMany(set => set.itemList).Sum(item => item.count);
	}

	[Fact]
	public void PetGachaForCoinsPaysAndGivesTheDrawnItem()
	{
		GameServer.PlayerState player = Guest(5000, 10);
		OpenPetGacha(true);
		int held = ChickItemsHeld();

		Click(Find<PandaUIButtonGotchaStart>("ButtonGotcha_gamble_type1"));

		Assert.True(Wait(() => Object.FindObjectOfType<GotchaDone>() != null), "the result window opens");
		Host.RunFrames(2);
		GAMBLERESULT won = DiscoPandaGamePlatform.gambleResult;
		// A prize with petId 0 is counted as coins. With 300 coins won, the expected balance is
		// 5000 - 2000 + 300 = 3300; any other prize leaves 3000.
		int coinsWon = won.petId == 0 ? won.amount : 0;
		Assert.Equal(5000 - 2000 + coinsWon, player.Coin);
		Assert.Equal(player.Coin, Me.coin);
		// The guest started with no collection items, so the server's items keyed "101:" must add
		// up to exactly what the client gained.
		Assert.Equal(player.CollectionItems.Where(i => i.Key.StartsWith("101:")).Sum(i => i.Value), ChickItemsHeld() - held);
	}

	// A pet prize (the only prize here): the pet the player does not have is unlocked and shown as new; drawn again, it
	// goes up a level and the result window's button opens the pet level-up scene.
	[Fact]
	public void PetPrizeUnlocksANewPetThenLevelsItUp()
	{
		GameServer.PlayerState player = Guest(10000, 10);
		System.Collections.Generic.List<GameServer.BaseData.GambleItem> prizes = Game.Server.Data.GambleItems;
		int[] weights = prizes.Select(g => g.Weight).ToArray();
		// The weights live in the server's shared data. They are saved by index first, then set so
		// that pet 101 is the only prize with any weight.
		prizes.ForEach(g => g.Weight = g.ItemType == "pet" && g.PetId == 101 ? 1 : 0);
		try
		{
			OpenPetGacha(true);
			Click(Find<PandaUIButtonGotchaStart>("ButtonGotcha_gamble_type1"));
			Assert.True(Wait(() => Object.FindObjectOfType<GotchaDone>() != null), "the result window opens");
			Host.RunFrames(2);
			GotchaDone done = Object.FindObjectOfType<GotchaDone>();
			Assert.True(done.newPetSign.renderer.enabled, "the new pet is shown");
			Assert.Equal(1, player.Pets["101"].Level);
			PETINFO chick = DiscoPandaGamePlatform.petList.First(p => p.id == "101");
			Assert.True(chick.isUnlocked);
			Assert.Equal(1, chick.level);

			// The first result window is closed so the next click reaches the gacha button again.
			Click(done.ButtonClose.GetComponent<PandaUIButtonDeleteModal>());
			Assert.True(Wait(() => Object.FindObjectOfType<GotchaDone>() == null), "the result window closes");
			Click(Find<PandaUIButtonGotchaStart>("ButtonGotcha_gamble_type1"));
			Assert.True(Wait(() => Object.FindObjectOfType<GotchaDone>() != null), "the second result window opens");
			Host.RunFrames(2);
			Assert.Equal(2, player.Pets["101"].Level);
			Click(Object.FindObjectOfType<GotchaDone>().ButtonNewPet);

			Assert.True(Game.RunUntilScene("PetLevelUp"), "the pet level-up scene follows");
			Assert.Equal("Chick", Object.FindObjectOfType<PetLevelUp>().petName.text);
			Assert.Equal(2, DiscoPandaGamePlatform.petList.First(p => p.id == "101").level);
			// Two draws at 2000 coins each: 10000 - 4000 = 6000.
			Assert.Equal(10000 - 2 * 2000, player.Coin);
		}
		finally
		{
			// Restored by index so later tests draw from the usual prizes, even when an assertion
			// above failed.
			for (int i = 0; i < prizes.Count; i++)
				prizes[i].Weight = weights[i];
		}
	}

	[Fact]
	public void PetGachaChecksItsPriceInItsOwnCurrencyBeforeSending()
	{
		// 1999 coins is one short of the 2000 coin price while cash is ample, so only the currency
		// check can refuse the draw.
		Guest(1999, 100);
		OpenPetGacha(true);
		Assert.Equal("2000", Find<SetGotchaPrice>("Price").tmesh.text);

		Click(Find<PandaUIButtonGotchaStart>("ButtonGotcha_gamble_type1"));
		Assert.True(Shown("EnoughCoinStore"), "the coin button asks for coins, cash does not count");
		Assert.Contains(Object.FindObjectsOfType<TextMesh>(), t => t.transform.parent.name == "EnoughCoinStore(Clone)" && t.text == PandaUITextMesh.GetText(2055));

		// Client-only change: 4 cash with 100000 coins tests the cash button the same way from the
		// other side.
		Me.cash = 4;
		Me.coin = 100000;
		Click(Find<PandaUIButtonGotchaStart>("ButtonGotcha_gamble_type2"));
		Assert.True(Shown("EnoughCashStore"), "the cash button asks for cash, coins do not count");
		// Neither refusal reached the server.
		Assert.Equal(0, Sent("/petgamble/buy/"));

		// The window's button leads to the ruby store.
		Click(Object.FindObjectsOfType<PandaUIButtonEnoughCash>().Single(b => b.transform.parent.name == "EnoughCashStore(Clone)"));
		Assert.True(Game.RunUntilScene("CashStore", 120), "the ruby store opens");
	}

	// Only the pet gacha's free button's own type is free: another type, or the panda gacha, gives nothing for free.
	[Fact]
	public void FreeGachaIsFreeAndOnceADay()
	{
		GameServer.PlayerState player = Guest(0, 0);
		OpenPetGacha(false);
		PandaUIButtonGotchaStart free = Find<PandaUIButtonGotchaStart>("ButtonGotcha_gamble_free");
		// With 0 coins and 0 cash, a failed_no_item answer to each of these draws shows that no
		// free draw was granted for them, as the checks below confirm.
		Assert.Equal("failed_no_item", Draw(true, "gamble_free"));
		Assert.Equal("failed_no_item", Draw(false, "gamble_type3"));
		Assert.Empty(player.Pandas);
		Assert.Empty(player.CollectionItems);
		Assert.Equal(0, player.Coin);
		// Read after the two direct draws above, so that only the free button's request is counted
		// from here.
		int sent = Sent("/petgamble/buy/");

		Click(free);
		Assert.True(Wait(() => Object.FindObjectOfType<GotchaDone>() != null), "the free draw gives its result");
		Assert.Equal(sent + 1, Sent("/petgamble/buy/"));
		Assert.Equal(0, player.Cash);

		Host.RunFrames(2);
		// The two extra frames let the button update after the result. The second click below must
		// send nothing.
		Assert.False(free.collider.enabled, "the free button is off for the rest of the day");
		Click(free);
		Assert.Equal(sent + 1, Sent("/petgamble/buy/"));
	}

	[Fact]
	public void PandaGachaForCoinsPaysAndGivesAPanda()
	{
		GameServer.PlayerState player = Guest(6000, 10);
		Open("BuffPanda");
		Click(Find<PandaUIButtonOpenPrefab>("ButtonPandaGotcha"));

		Click(Find<PandaUIButtonGotchaPandaStart>("ButtonGotchaPanda_gamble_type1"));

		Assert.True(Wait(() => Object.FindObjectOfType<GotchaPandaDone>() != null), "the result window opens");
		Host.RunFrames(2);
		// 6000 coins less the 5000 coin price leaves 1000.
		Assert.Equal(1000, player.Coin);
		Assert.Equal(player.Coin, Me.coin);
		string won = DiscoPandaGamePlatform.gamblePandaResult.resultPandaID.ToString();
		Assert.True(player.Pandas[won].Level >= 1);
		// The drawn panda's level must match on the server and in the client's panda info.
		Assert.Equal(player.Pandas[won].Level, PandaChecker.GetPandainfoFromID(int.Parse(won)).level);
		GotchaPandaDone done = Object.FindObjectOfType<GotchaPandaDone>();
		Assert.Equal(PandaChecker.GetPandainfoFromID(int.Parse(won)).name, done.transform.Find("title").GetComponent<TextMesh>().text);
		Assert.NotNull(done.GetComponentInChildren<HeroPandaNormal>());
	}

	// A complete set's reward button gives the set's reward; the pet's whole collection held shows its board's
	// complete sign.
	[Fact]
	public void CompleteCollectionSetGivesItsReward()
	{
		GameServer.PlayerState player = Guest(0, 10);
		// Only set 0 of pet 101 is filled, on both sides, so that set's reward is due but the
		// collection is not whole.
		foreach (PETGAMBLEITEMINFO item in DiscoPandaGamePlatform.petGambleCollectionInfo["101"][0].itemList)
		{
			item.count = 1;
			player.CollectionItems["101:" + item.itemId] = 1;
		}
		Open("ItemCollection");
		Assert.False(Board(PetServerID.Chick).completeSign.renderer.enabled, "one set is not the whole collection");

		Click(Object.FindObjectsOfType<ButtonItemCollectionReward>().First(b => b.petID == PetServerID.Chick && b.collectionNum == 0));

		Assert.True(Wait(() => Object.FindObjectOfType<CollectionRewardNotice>() != null), "the reward is shown");
		// 10 cash plus the set's reward of 5 gives 15, matching the notice's X5.
		Assert.Equal(15, player.Cash);
		Assert.Equal(player.Cash, Me.cash);
		Assert.Equal("X5", Object.FindObjectOfType<CollectionRewardNotice>().rewardAmount.text);

		// Every set is filled on both sides, and the scene is reopened below so the boards are
		// rebuilt from the new counts.
		foreach (PETGAMBELSETINFO set in DiscoPandaGamePlatform.petGambleCollectionInfo["101"])
			foreach (PETGAMBLEITEMINFO item in set.itemList)
			{
				item.count = 1;
				player.CollectionItems["101:" + item.itemId] = 1;
			}
		Open("ItemCollection");
		Assert.True(Board(PetServerID.Chick).completeSign.renderer.enabled, "the Chick's complete sign shows");
	}

	static ItemBoard Board(PetServerID pet)
	{
		return Object.FindObjectsOfType<ItemBoard>().First(b => b.petID == pet);
	}

	[Fact]
	public void OneItemCollectionSetIsCompleteWithItsOneItem()
	{
		GameServer.PlayerState player = Guest(0, 10);
		// Set 2 of pet 101 is checked with only its first item held.
		PETGAMBLEITEMINFO item = DiscoPandaGamePlatform.petGambleCollectionInfo["101"][2].itemList[0];
		item.count = 1;
		player.CollectionItems["101:" + item.itemId] = 1;
		Open("ItemCollection");

		Click(Object.FindObjectsOfType<ButtonItemCollectionReward>().First(b => b.petID == PetServerID.Chick && b.collectionNum == 2));

		Assert.True(Wait(() => Object.FindObjectOfType<CollectionRewardNotice>() != null), "the reward is shown");
		// 10 cash plus a reward of 10 gives 20. The server's count for the item drops to 0 once
		// the reward is given.
		Assert.Equal(20, player.Cash);
		Assert.Equal(0, player.CollectionItems["101:" + item.itemId]);
	}

	// The lobby's button for a player of that level who has seen neither the character nor the pet tutorial (set
	// before the lobby the guest reached starts).
	static T LobbyButtonAtLevel<T>(int level) where T : Component
	{
		// The chained assignment sets the level on the server and in the user data. The frames
		// below let the running lobby act on it.
		Guest(0, 10).Level = Me.level = level;
		Me.isPetTutorialDone = Me.isCharacterTutorialDone = false;
		Host.RunFrames(5);
		return Object.FindObjectOfType<T>();
	}

	[Fact]
	public void FirstVisitFromLevel4ShowsThePetTutorialThenTheShopOpens()
	{
		// Level 4 opens the shop, while the level 3 test below shows the level under it does not.
		PandaUIButtonPetShop button = LobbyButtonAtLevel<PandaUIButtonPetShop>(4);
		Assert.True(Shown("petTutorialPrefab"), "the pet tutorial is shown");
		// The flag is already set while the tutorial is still on screen, before its OK is pressed.
		Assert.True(Me.isPetTutorialDone);

		Click(Find<Notice>("petTutorialPrefab(Clone)").ConfirmButton);
		Click(button);

		Assert.True(Game.RunUntilScene("PetStore"), "the pet shop opens");
	}

	[Fact]
	public void PetShopIsLockedBelowLevel4()
	{
		PandaUIButtonPetShop button = LobbyButtonAtLevel<PandaUIButtonPetShop>(3);
		Assert.False(Shown("petTutorialPrefab"));

		Click(button);
		// Thirty frames give any scene change time to happen, so still being in RankingList shows
		// none did.
		Host.RunFrames(30);

		Assert.Contains(Object.FindObjectsOfType<ErrorNotice>(), n => n.textTitle.text == PandaUITextMesh.GetText(10114));
		Assert.Equal("RankingList", Application.loadedLevelName);
		Assert.False(Me.isPetTutorialDone);
	}

	[Fact]
	public void UnlockingAPetInTheShopPaysAndUnlocksIt()
	{
		GameServer.PlayerState player = Guest(1500, 10);
		Open("PetStore");
		// The shop item is matched by its server id rather than by name.
		Item chick = Object.FindObjectsOfType<Item>().First(i => i.serverID == PetServerID.Chick);

		Click(chick.lockedSign);
		PetUnlockConfirmModal confirm = Object.FindObjectOfType<PetUnlockConfirmModal>();
		Assert.Equal(("Unlock Now", "Chick", PandaUITextMesh.GetText(2300)), (confirm.textTitle.text, confirm.petNameText.text, confirm.textBody.text));
		Confirm<PetUnlockConfirmModal>();

		Assert.True(Wait(() => player.Pets.ContainsKey("101")), "the server unlocks the pet");
		Assert.True(Wait(() => Object.FindObjectOfType<PetUnlockModal>() != null), "the unlock is shown");
		Assert.Equal("Pet Unlocked", Object.FindObjectOfType<PetUnlockModal>().textTitle.text);
		// 1500 coins less the 1000 coin unlock leaves 500.
		Assert.Equal(500, player.Coin);
		Assert.Equal(500, Me.coin);
		Assert.True(DiscoPandaGamePlatform.petList.First(p => p.id == "101").isUnlocked);
		Assert.False(chick.lockedSign.gameObject.activeSelf, "the lock sign is gone");
	}

	[Fact]
	public void UnlockingAPetWithoutEnoughCoinsUnlocksNothing()
	{
		// 999 coins is one short of the 1000 coin unlock.
		GameServer.PlayerState player = Guest(999, 10);
		Open("PetStore");

		Click(Object.FindObjectsOfType<Item>().First(i => i.serverID == PetServerID.Chick).lockedSign);
		Confirm<PetUnlockConfirmModal>();

		// The wait ends only once the single unlock request has gone out, no unlock window is open
		// and the loading screen is gone. The extra frames then let any late change appear before
		// the checks.
		Assert.True(Wait(() => Sent("/game/item/unlock/") == 1 && Object.FindObjectOfType<PetUnlockModal>() == null && !GameManager.loadingScreen.actived), "the answer came");
		Host.RunFrames(10);
		Assert.False(player.Pets.ContainsKey("101"));
		Assert.False(DiscoPandaGamePlatform.petList.First(p => p.id == "101").isUnlocked);
		Assert.Equal(999, player.Coin);
		Assert.Null(Object.FindObjectOfType<PetUnlockModal>());
	}

	[Fact]
	public void FeedingAPetPaysItsLevelCostAndGivesExp()
	{
		GameServer.PlayerState player = Guest(1000, 10);
		OwnPet(player, "101", 1);
		// The feed button acts on the selected pets, so the selection is reduced to pet 101 alone.
		GameManager.SelectedPets.Clear();
		GameManager.SelectedPets.Add("101");
		Open("PetStore");

		Click(Object.FindObjectOfType<PandaUIButtonFeedPet>());
		Confirm<ConfirmModal>();

		// Feeding at level 1 gives 25 exp and costs 100 coins, so 1000 - 100 = 900. Both are
		// waited for because they change only when the server answers.
		Assert.True(Wait(() => player.Pets["101"].Exp == 25), "the pet gets its level's exp");
		Assert.True(Wait(() => Me.coin == 900), "the level's cost is paid");
		Assert.Equal(900, player.Coin);
		Assert.Equal(25, DiscoPandaGamePlatform.petList.First(p => p.id == "101").exp);
	}

	[Fact]
	public void HiddenLevelOpensForAMaxLevelPetWithItsCollectionDone()
	{
		GameServer.PlayerState player = Guest(0, 10);
		// Level 10, with rewards for all three sets recorded at the server, meets both conditions
		// for the hidden level.
		OwnPet(player, "101", 10);
		foreach (string set in new[] { "Aset", "Bset", "Cset" })
			player.CollectionRewards["101|" + set] = 1;
		Open("PetStore");

		Click(Object.FindObjectsOfType<PandaUIButtonHiddenLevelUp>().First(b => b.petID == PetServerID.Chick));

		Assert.True(Game.RunUntilScene("PetLevelUp"), "the pet level-up scene follows");
		Assert.True(player.Pets["101"].HiddenLevelUnlocked);
		Assert.True(DiscoPandaGamePlatform.petList.First(p => p.id == "101").isUnlockHiddenLevel);
	}

	[Fact]
	public void SelectingAnOwnedPandaMakesItTheActiveOne()
	{
		GameServer.PlayerState player = Guest(0, 10);
		OwnPanda(player, "1101", 1);
		OwnPanda(player, "1102", 1);
		// 1101 is made active first, so choosing 1102 is a real change.
		IXNEBEX.PandaManager.SelectPanda("1101");
		Open("BuffPanda");

		Click(Object.FindObjectsOfType<PandaBoxSmall>().First(b => DiscoPandaGamePlatform.PandaList[b.pandaNum].id == "1102"));
		Assert.Equal("Longer play", Object.FindObjectOfType<PandaBox>().textChallenge.text);
		Click(Object.FindObjectOfType<PandaUIButtonSelectPanda>());

		Assert.True(Wait(() => PandaChecker.GetActivePandaID() == 1102), "the panda is the active one");
		Assert.Equal("1102", PlayerPrefs.GetString("CurrentPanda"));
		// The server is checked only after the lobby loads, because its sync is what carries the
		// choice there.
		Game.LoadScene("RankingList");
		Assert.True(Wait(() => player.ActivePandaId == "1102"), "the server learns it at the lobby's sync");
	}

	[Fact]
	public void PandaListOpensFromTheLobbyAfterTheCharacterTutorial()
	{
		PandaUIButtonPandaList button = LobbyButtonAtLevel<PandaUIButtonPandaList>(2);
		// The list button's collider stays off until the tutorial's OK is pressed.
		Assert.False(button.collider.enabled, "the panda list is locked until the tutorial is seen");

		Click(Find<Notice>("CharacterTutorial(Clone)").ConfirmButton);
		Assert.True(Wait(() => button.collider.enabled), "the panda list unlocks");
		Click(button);

		Assert.True(Game.RunUntilScene("BuffPanda"), "the panda list opens");
		Assert.True(Me.isCharacterTutorialDone);
	}

	[Fact]
	public void FastUnlockingAPandaForCashUnlocksIt()
	{
		GameServer.PlayerState player = Guest(0, 30);
		Open("BuffPanda");

		Click(Object.FindObjectsOfType<PandaBoxSmall>().First(b => DiscoPandaGamePlatform.PandaList[b.pandaNum].id == "1102"));
		// The price is read from the box, so the expected cash of 30 minus the price follows
		// whatever is shown.
		int shownPrice = int.Parse(Object.FindObjectOfType<PandaBox>().textPrice.text);
		Click(Object.FindObjectOfType<PandaUIButtonBuyPanda>());
		// The buy confirmation is an ErrorNotice window, so Confirm is typed to it.
		Confirm<ErrorNotice>();

		Assert.True(Wait(() => player.Pandas.ContainsKey("1102")), "the server unlocks the panda");
		Assert.True(Wait(() => PandaChecker.GetPandainfoFromID(1102).level == 1), "the user data has it");
		Assert.Equal(30 - shownPrice, player.Cash);
		Assert.Equal(player.Cash, Me.cash);
	}

	// A best score that meets panda 1102's mission (past both tutorials): the next lobby shows the unlock window with
	// the panda's name, the lobby's Home still goes out, and OK opens the panda list.
	[Fact]
	public void AMetMissionShowsTheLobbysUnlockWindowWhoseOKOpensThePandaList()
	{
		GameServer.PlayerState player = Guest(0, 0);
		Host.RunFrames(5);
		PANDAINFO panda = PandaChecker.GetPandainfoFromID(1102);
		// The best score equals the mission count exactly, on both sides, so a score that only
		// just meets the mission must still unlock the panda.
		Me.allBestScore = player.AllBestPoint = panda.missionCount;
		Me.isPetTutorialDone = Me.isCharacterTutorialDone = true;
		// Home requests are counted before the lobby opens, so the wait below sees the new one.
		int homes = Sent("/home/");
		Open("RankingList");
		PandaUnlockModal window = Object.FindObjectOfType<PandaUnlockModal>();
		Assert.Equal(panda.name, window.textBody.text);
		Assert.True(Wait(() => Sent("/home/") > homes), "the lobby's Home goes out");
		Confirm<PandaUnlockModal>();
		Assert.True(Game.RunUntilScene("BuffPanda"), "the panda list opens");
	}

	[Fact]
	public void PandaNotForSaleShowsItsNoticeInsteadOfAPrice()
	{
		Guest(0, 100);
		Open("BuffPanda");

		Click(Object.FindObjectsOfType<PandaBoxSmall>().First(b => DiscoPandaGamePlatform.PandaList[b.pandaNum].id == "1101"));

		// A panda that is not for sale has no buy button at all.
		Assert.Null(Object.FindObjectOfType<PandaUIButtonBuyPanda>());
		Click(Object.FindObjectOfType<PandaUIButtonPandaNotSale>());
		string name = PandaChecker.GetPandainfoFromID(1101).name;
		Assert.Contains(Object.FindObjectsOfType<ConfirmModal>(), m => m.textBody.text == string.Format(PandaUITextMesh.GetText(2228), name));
		Assert.Equal(0, Sent("/panda/unlock/"));
	}

	[Fact]
	public void MoneyPurchaseTheStoreDidNotConfirmUnlocksNothing()
	{
		GameServer.PlayerState player = Guest(0, 10);
		PANDAINFO panda = PandaChecker.GetPandainfoFromID(1103);
		// Only the client's panda info is switched to a money purchase, and no purchase is marked
		// paid, so the store reports failure.
		panda.fastUnlockCostType = COSTTYPE.MONEY;
		panda.cashItemID = "1";
		Open("BuffPanda");

		Click(Object.FindObjectsOfType<PandaBoxSmall>().First(b => DiscoPandaGamePlatform.PandaList[b.pandaNum].id == "1103"));
		Click(Object.FindObjectOfType<PandaUIButtonBuyPandaMoney>());
		Click(Object.FindObjectOfType<PandaUIButtonCredit>());

		Assert.True(Wait(() => Object.FindObjectsOfType<ConfirmModal>().Any(m => m.textTitle.text == PandaUITextMesh.GetText(2042))), "the purchase is said to have failed");
		Assert.False(player.Pandas.ContainsKey("1103"));
		Assert.Equal(0, PandaChecker.GetPandainfoFromID(1103).level);
		Assert.Equal(10, player.Cash);
		// Nothing reached the panda unlock path, and cash stays at 10.
		Assert.Equal(0, Sent("/panda/unlock/"));
	}

	[Fact]
	public void PaidMoneyPurchaseUnlocksThePandaOnce()
	{
		GameServer.PlayerState player = Guest(0, 10);
		GameServer.BaseData.Panda def = Game.Server.Data.FindPanda("1103");
		PANDAINFO panda = PandaChecker.GetPandainfoFromID(1103);
		// The server definition's values are saved so the finally block can put them back.
		string type = def.FastUnlockType, item = def.CashItemId;
		def.FastUnlockType = "money";
		def.CashItemId = panda.cashItemID = "1";
		panda.fastUnlockCostType = COSTTYPE.MONEY;
		try
		{
			Open("BuffPanda");
			Click(Object.FindObjectsOfType<PandaBoxSmall>().First(b => DiscoPandaGamePlatform.PandaList[b.pandaNum].id == "1103"));
			// The next purchase is paid under this order id, and the server is told the same order
			// was paid, before the buy button is pressed.
			GoogleIAB.StandInPayNextPurchase("order.panda.1");
			Game.Server.MarkPurchasePaid("order.panda.1", "com.seldetro.discopanda.cash.1");
			Click(Object.FindObjectOfType<PandaUIButtonBuyPandaMoney>());
			Click(Object.FindObjectOfType<PandaUIButtonCredit>());

			Assert.True(Wait(() => Object.FindObjectsOfType<ConfirmModal>().Any(m => m.textTitle.text == PandaUITextMesh.GetText(2040))), "the purchase is said to be done");
			Confirm<ConfirmModal>();
			Assert.True(Wait(() => PandaChecker.GetPandainfoFromID(1103).level == 1), "the user data has the panda");
			Assert.Equal(1, player.Pandas["1103"].Level);
			Assert.Equal(10, player.Cash);
			// The paid item list is empty again and exactly one unlock request was sent, so the
			// purchase was used once; cash stays at 10.
			Assert.Empty(player.PaidPandaItems);
			Assert.Equal(1, Sent("/panda/unlock/"));
		}
		finally
		{
			// The server's panda definition is restored for later tests, even after a failed
			// assertion.
			def.FastUnlockType = type;
			def.CashItemId = item;
		}
	}

	[Fact]
	public void LevellingUpAPandaPaysItsLevelCost()
	{
		GameServer.PlayerState player = Guest(1500, 10);
		OwnPanda(player, "1101", 1);
		IXNEBEX.PandaManager.SelectPanda("1101");
		Open("BuffPanda");

		Click(Object.FindObjectOfType<PandaUIButtonLevelUpPanda>());
		Confirm<ConfirmModal_PandaLevelUp>();

		Assert.True(Wait(() => player.Pandas["1101"].Level == 2), "the server levels the panda up");
		Assert.True(Wait(() => PandaChecker.GetPandainfoFromID(1101).level == 2), "the user data has the new level");
		// 1500 coins less the 1000 coin level-up leaves 500.
		Assert.Equal(500, player.Coin);
		Assert.Equal(500, Me.coin);
	}

	[Fact]
	public void LevelUpTicketIsUsedInsteadOfCoins()
	{
		GameServer.PlayerState player = Guest(0, 10);
		OwnPanda(player, "1101", 1);
		IXNEBEX.PandaManager.SelectPanda("1101");
		// One ticket on both sides and 0 coins, so only the ticket can pay for the level.
		player.LevelUpTickets = Me.levelUpTicket = 1;
		Open("BuffPanda");

		Click(Object.FindObjectOfType<PandaUIButtonLevelUpPanda>());
		Click(Object.FindObjectOfType<ConfirmModal_PandaLevelUp>().buttonLevelUpTicket);

		Assert.True(Wait(() => PandaChecker.GetPandainfoFromID(1101).level == 2), "the ticket levels the panda up");
		Assert.Equal(2, player.Pandas["1101"].Level);
		Assert.Equal(0, player.LevelUpTickets);
		Assert.Equal(0, player.Coin);
	}

	[Fact]
	public void PandaAtMaxLevelCannotBeLevelledUp()
	{
		GameServer.PlayerState player = Guest(100000, 10);
		// Level 3 is the last level of panda 1101.
		OwnPanda(player, "1101", 3);
		IXNEBEX.PandaManager.SelectPanda("1101");
		Open("BuffPanda");
		PandaUIButtonLevelUpPanda button = Object.FindObjectOfType<PandaUIButtonLevelUpPanda>();
		Assert.False(button.collider.enabled, "the level-up button is off at the last level");

		// The handler is called directly, past the disabled collider, so the checks below show the
		// handler's own guard holds the level.
		button.ExecButtonClicked();
		Host.RunFrames(60);

		Assert.Null(Object.FindObjectOfType<ConfirmModal_PandaLevelUp>());
		Assert.Equal(0, Sent("/panda/levelup/"));
		Assert.Equal(3, PandaChecker.GetPandainfoFromID(1101).level);
		Assert.Equal(100000, player.Coin);
	}
}
