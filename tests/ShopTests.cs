using System.Linq;
using UnityEngine;
using Xunit;

// The shop: cash for real money (paid only when the billing store says so, credited once, recovered when owned
// but not credited), coins and energy for cash, the "not enough" windows and the way back, the coupon button.
public class ShopTests
{
	// A fresh guest in the lobby with 10 cash, the billing store with nothing owned or paid; returns the server's player.
	static GameServer.PlayerState Guest()
	{
		// Every shop test starts here, so each one runs against a new account with a known
		// balance.
		Assert.True(StartFlow.GuestToLobby(), "a fresh guest reaches the lobby");
		Host.RunFrames(2);
		// Until the lobby's loading screen is gone its sync can still overwrite the cash set
		// below.
		Assert.True(Wait(() => !GameManager.loadingScreen.actived), "the lobby's sync with the server is done");
		GameServer.PlayerState player = Game.Server.Player(LCSocialPlatform.myUserInfo.userId);
		// Server and client get the same 10 cash, so a charge or credit shows up the same on both
		// sides.
		player.Cash = LCSocialPlatform.myUserInfo.cash = 10;
		return player;
	}

	/// <summary>
	/// Five frames let the store scene's objects start and build their slots before a slot is
	/// clicked.
	/// </summary>
	static void Open(string store)
	{
		Game.LoadScene(store);
		Host.RunFrames(5);
	}

	// Clicks the button of the store's first (or given) slot.
	static void ClickSlot<T>(int slot = 0) where T : Component
	{
		// FindObjectsOfType gives no fixed order, so slots are sorted by their parent's name. The
		// index counts in that order.
		T button = Object.FindObjectsOfType<T>().OrderBy(b => b.transform.parent.name).ElementAt(slot);
		Host.Click(button.gameObject);
		Host.RunFrames(3);
	}

	// Clicks OK on the newest open window of that kind.
	static void Confirm<T>() where T : ConfirmModal
	{
		T modal = Object.FindObjectsOfType<T>().Last();
		Host.Click(modal.GetComponentInChildren<PandaUIButtonOKModal>().gameObject);
		Host.RunFrames(3);
	}

	// The newest error window says which currency is short, and its OK is clicked (the way to that currency's store).
	static void ConfirmNotEnough(string title)
	{
		Assert.Equal(title, Object.FindObjectsOfType<ErrorNotice>().Last().textTitle.text);
		Confirm<ErrorNotice>();
	}

	// The not-enough window the loading screen opened, with its title.
	static void NotEnoughShown(string title)
	{
		Assert.Contains(Object.FindObjectsOfType<TextMesh>(), t => t.name == "Title" && t.transform.parent.name.StartsWith("Enough") && t.text == title);
	}

	static bool Wait(System.Func<bool> condition)
	{
		// Gives up after 600 frames, so a step that never happens fails the assert instead of
		// hanging.
		return Host.RunUntil(condition, 600);
	}

	static string Shown<T>(string child) where T : Component
	{
		return Object.FindObjectOfType<T>().transform.Find(child).GetComponent<TextMesh>().text;
	}

	static int Sent(string path)
	{
		// Counts exact matches only. Tests compare the count before and after a step to see
		// whether a request went out.
		return Game.Server.Requests.Count(r => r == path);
	}

	static bool Notice(STORETEXT title)
	{
		return Object.FindObjectsOfType<ErrorNotice>().Any(n => n.textTitle.text == PandaUITextMesh.GetText(title));
	}

	[Fact]
	public void PaidCashPackIsCreditedOnceAndShown()
	{
		GameServer.PlayerState player = Guest();
		int cash = player.Cash;
		Open("CashStore");
		// Both halves are needed for a credit: the billing store pays this order, and the server
		// holds it as paid for the cash.1 pack.
		GoogleIAB.StandInPayNextPurchase("order.shop.1");
		Game.Server.MarkPurchasePaid("order.shop.1", "com.seldetro.discopanda.cash.1");

		ClickSlot<PandaUIButtonBuyCash>();

		Assert.True(Wait(() => Notice(STORETEXT.PURCHASE_COMPLETE_TITLE)), "the purchase is said to be complete");
		Host.RunFrames(2);
		// Slot 0's pack is worth 10 cash.
		Assert.Equal(cash + 10, player.Cash);
		Assert.Equal(player.Cash, LCSocialPlatform.myUserInfo.cash);
		Assert.Equal(player.Cash.ToString(), Shown<SetCash>("Text"));
		// The pack is consumed so it can be bought again.
		Assert.Contains("consumeProduct(com.seldetro.discopanda.cash.1)", GoogleIAB.Calls);

		// A second visit must not resend the purchase; it was credited and consumed.
		Open("CashStore");
		Host.RunFrames(60);
		Assert.Equal(cash + 10, player.Cash);
	}

	[Fact]
	public void UnpaidCashPackCreditsNothingAndThePlayerIsTold()
	{
		GameServer.PlayerState player = Guest();
		int cash = player.Cash, sent = Sent("/cashitems/buy/android/");
		Open("CashStore");

		ClickSlot<PandaUIButtonBuyCash>(1);

		Assert.True(Wait(() => Notice(STORETEXT.PURCHASE_FAILURE_TITLE)), "the purchase is said to have failed");
		Assert.Equal(cash, player.Cash);
		Assert.Equal(sent, Sent("/cashitems/buy/android/"));
		// The purchasing flag must be cleared, or the next buy click would be blocked.
		Assert.False(GameManager.isPurchasing);
	}

	// The receipt is credited for its own pack only: sent for another one, it is refused.
	[Fact]
	public void PurchasePaidAtTheStoreButNotCreditedIsSentAgainOnTheNextVisitAndCreditedOnce()
	{
		GameServer.PlayerState player = Guest();
		int cash = player.Cash;
		Open("CashStore");
		// The store pays but the server has no paid record yet. The server refuses, and the
		// receipt stays saved as owned.
		GoogleIAB.StandInPayNextPurchase("order.shop.2");

		ClickSlot<PandaUIButtonBuyCash>(1);

		Assert.True(Wait(() => Notice(STORETEXT.PURCHASE_FAILURE_TITLE)), "the server did not credit it");
		Assert.Equal(cash, player.Cash);
		Assert.Equal("true", PlayerPrefs.GetString("IsThereOwnedItem"));
		Assert.Contains("order.shop.2", PlayerPrefs.GetString("purchaseJSONString"));

		// From here on the server accepts this order, but only for the cash.2 pack.
		Game.Server.MarkPurchasePaid("order.shop.2", "com.seldetro.discopanda.cash.2");
		// The paid receipt sent for another pack (1500 cash), as it is or with its product changed, is refused.
		string receipt = PlayerPrefs.GetString("purchaseJSONString");
		// Both receipts are sent for pack "6" with the signature saved for the original receipt,
		// and neither may credit.
		foreach (string sent in new[] { receipt, receipt.Replace("cash.2", "cash.6") })
		{
			System.Collections.Hashtable answer = null;
			IXNEBEX.Server.Request.Purchase.BuyCashForAndroid((type, www, text, table) => answer = table, "6", sent, PlayerPrefs.GetString("googlePurchaseResultSignature"));
			Assert.True(Wait(() => answer != null), "the server answers");
			Assert.Equal("failed_purchase_mismatch", answer["status"]);
		}
		Assert.Equal(cash, player.Cash);
		Open("CashStore");

		// The recovery credits 60: the pack's 55 plus its 5 bonus.
		Assert.True(Wait(() => player.Cash == cash + 60), "the owned purchase is credited (55 + 5 bonus)");
		Assert.True(Wait(() => Notice(STORETEXT.BUYSC_ERROR_TITLE)), "the player is told");
		// The owned flag is cleared so the next visit does not send the receipt again.
		Assert.Equal("false", PlayerPrefs.GetString("IsThereOwnedItem"));
		Assert.Contains("consumeProduct(com.seldetro.discopanda.cash.2)", GoogleIAB.Calls);

		Open("CashStore");
		Host.RunFrames(60);
		Assert.Equal(cash + 60, player.Cash);
	}

	[Fact]
	public void CoinPackBoughtWithCash()
	{
		GameServer.PlayerState player = Guest();
		int cash = player.Cash, coin = player.Coin;
		Open("CoinStore");

		ClickSlot<PandaUIButtonBuyCoin>();
		Confirm<ConfirmModal_BuyCoin>();

		Assert.True(Wait(() => player.Coin == coin + 1000), "coins up");
		// The first coin pack costs 5 cash for 1000 coins.
		Assert.Equal(cash - 5, player.Cash);
		Host.RunFrames(60);
		Assert.Equal(player.Coin.ToString(), Shown<SetCoin>("Text"));
		Assert.Equal(player.Cash.ToString(), Shown<SetCash>("Text"));
		Assert.Contains(Object.FindObjectsOfType<ConfirmModal_BuyCoin>(), m => m.textBody.text == "You got 1000 coins.");
	}

	[Fact]
	public void CoinPackDearerThanTheCashHeldLeadsToTheCashStoreAndBackThroughTheWindowQueue()
	{
		GameServer.PlayerState player = Guest();
		int cash = player.Cash, coin = player.Coin;
		Open("CoinStore");

		// Slot 2 costs more than the 10 cash the guest holds.
		ClickSlot<PandaUIButtonBuyCoin>(2);
		Confirm<ConfirmModal_BuyCoin>();

		Assert.True(Wait(() => Object.FindObjectOfType<ErrorNotice>() != null), "the not-enough-cash window");
		Assert.Equal(cash, player.Cash);
		Assert.Equal(coin, player.Coin);
		ConfirmNotEnough("Not Enough Rubies");
		Assert.True(Game.RunUntilScene("CashStore", 60));
		// The back button follows the window queue back to the coin store.
		Assert.True(Game.Click("PandaUIButtonPopWindow"));
		Assert.True(Game.RunUntilScene("CoinStore", 60));
	}

	// Each "not enough" start (the loading screen's windows, the error notice's OK, the ready page's links) opens
	// its store, and the store's back button returns to where the player was (the window queue).
	[Fact]
	public void EachNotEnoughStartOpensItsStoreAndBackReturns()
	{
		Guest();
		// With the coin sale timer at its minimum, the way to the coin store does not lead to the
		// coin sale store.
		GameManager.coinDiscountTimer = System.DateTime.MinValue; // no coin sale running
		(string from, string store, System.Action start)[] starts =
		{
			("RankingList", "CashStore", () => { GameManager.loadingScreen.EnoughCash(); NotEnoughShown("Not Enough Rubies"); ClickSlot<PandaUIButtonEnoughCash>(); }),
			("RankingList", "CoinStore", () => { GameManager.loadingScreen.EnoughCoin(); NotEnoughShown("Not Enough Coins"); ClickSlot<PandaUIButtonEnoughCash>(); }),
			("RankingList", "EnergyStore", () => { GameManager.loadingScreen.EnoughEnergy(); NotEnoughShown("Not Enough Dumplings"); ClickSlot<PandaUIButtonEnoughCash>(); }),
			("RankingList", "CoinStore", () => { GameManager.loadingScreen.Error(STATUS.NotEnoughCoin); ConfirmNotEnough("Not Enough Coins"); }),
			("RankingList", "EnergyStore", () => { GameManager.loadingScreen.Error(STATUS.NotEnoughEnergy); ConfirmNotEnough("Not Enough Dumplings"); }),
			("ItemStore", "CoinStore", () => Object.FindObjectOfType<ItemStore>().GoToCoinStore()),
			("ItemStore", "CashStore", () => Object.FindObjectOfType<ItemStore>().GoToCashStore()),
		};
		// A start only reloads its page when the previous start's back did not already leave the
		// player there.
		foreach ((string from, string store, System.Action start) in starts)
		{
			if (Application.loadedLevelName != from)
				Open(from);
			start();
			Assert.True(Game.RunUntilScene(store, 120), from + " to " + store);
			// A few frames let the store's back button exist before it is clicked.
			Host.RunFrames(3);
			Assert.True(Game.Click("PandaUIButtonPopWindow"));
			Assert.True(Game.RunUntilScene(from, 120), store + " back to " + from);
		}
	}

	// The coin store shows the server's "Once" notice for it, with its text, when it opens; its close removes it and
	// the next visit does not show it again. An inactive notice does not show.
	[Fact]
	public void CoinStoresOnceNoticeShowsOnceAndAnInactiveOneNever()
	{
		// The notices are added before the guest logs in, so the login brings them. They are
		// cleared in finally so no other test sees them.
		System.Collections.Generic.List<GameServer.Server.MiniNotice> notices = Game.StartServer().MiniNotices;
		notices.Add(new GameServer.Server.MiniNotice { Id = "mini.42", Text = "Coin packs are bigger today", Page = "CoinStore" });
		// The inactive one is also for the coin store, so Single() below proves it is not shown.
		notices.Add(new GameServer.Server.MiniNotice { Id = "mini.42.off", Text = "Not now", Page = "CoinStore", Size = "Big", Active = false });
		try
		{
			Guest();
			GameManager.coinDiscountTimer = System.DateTime.MinValue; // no coin sale running
			GameManager.loadingScreen.EnoughCoin();
			ClickSlot<PandaUIButtonEnoughCash>();
			Assert.True(Game.RunUntilScene("CoinStore", 120));
			Host.RunFrames(3);
			MiniNotice notice = Object.FindObjectsOfType<MiniNotice>().Single();
			Assert.Equal("Coin packs are bigger today", notice.GetComponentInChildren<TextMesh>().text);
			Host.Click(notice.GetComponentInChildren<PandaUIButtonCallback>().gameObject);
			Host.RunFrames(3);
			Assert.Empty(Object.FindObjectsOfType<MiniNotice>());

			// The coin store is reopened without the "not enough" way, to check the closed notice
			// stays gone.
			Open("CoinStore");
			Assert.Empty(Object.FindObjectsOfType<MiniNotice>());
		}
		finally
		{
			notices.Clear();
		}
	}

	// A sale push opens the sale store with each pack at its sale price beside its usual one; for five minutes after
	// the coin sale push, the way to the coin store leads to the coin sale store.
	[Fact]
	public void SalePushShowsEachPackAtItsSalePriceAndTheWayToTheCoinStoreLeadsToTheSale()
	{
		Guest();
		// The push text is pipe-separated: an action, then the page it applies to.
		GameManager.ParseAdfrescaData("action|Discount|page|CashStore");
		Assert.True(Game.RunUntilScene("CashStoreDiscount", 120));
		CashDiscount cash = Object.FindObjectOfType<CashStoreDiscount>().cashBuys[0];
		Assert.Equal(("7", "1000원", "10", "10"), (cash.button.id, cash.price.text, cash.cashs.text, cash.originalCashs.text));

		GameManager.ParseAdfrescaData("action|Discount|page|CoinStore");
		Assert.True(Game.RunUntilScene("CoinStoreDiscount", 120));
		CoinDiscount coin = Object.FindObjectOfType<CoinStoreDiscount>().coinBuys[1];
		Assert.Equal(("7", "12", "14", "3000"), (coin.button.id, coin.price.text, coin.originalPrice.text, coin.coins.text));

		// Back from the coin sale store returns to the cash sale store through the window queue.
		Assert.True(Game.Click("PandaUIButtonPopWindow"));
		Assert.True(Game.RunUntilScene("CashStoreDiscount", 120));
		// The coin sale push was just sent, so this way to the coin store must lead to the coin
		// sale store.
		GameManager.loadingScreen.EnoughCoin();
		ClickSlot<PandaUIButtonEnoughCash>();
		Assert.True(Game.RunUntilScene("CoinStoreDiscount", 120));
	}

	// The sale's time is counted on the wall clock (DateTime), not on the frame time, so only its end is run here:
	// a sale store whose sale is over sends the player to the lobby and forgets the window queue.
	[Fact]
	public void SaleStoreWhoseSaleIsOverGoesToTheLobby()
	{
		Guest();
		// A timer two minutes in the past marks the cash sale as over.
		GameManager.cashDiscountTimer = System.DateTime.UtcNow.AddMinutes(-2);
		// This queue entry must be dropped when the store sends the player to the lobby.
		GameManager.windowQueue.Add("CoinStore");
		Open("CashStoreDiscount");
		Assert.True(Game.RunUntilScene("RankingList", 120));
		Assert.Empty(GameManager.windowQueue);
	}

	[Fact]
	public void EnergyPackBoughtWithCash()
	{
		GameServer.PlayerState player = Guest();
		int cash = player.Cash, energy = player.Energy;
		Open("EnergyStore");
		Assert.All(Object.FindObjectsOfType<EnergyBuy>(), pack => Assert.True(pack.button.buyingEnergyPrice > 0, "each pack shown has a price"));

		ClickSlot<PandaUIButtonBuyEnergy>();
		Confirm<ConfirmModal_BuyEnergy>();

		Assert.True(Wait(() => player.Energy == energy + 5), "energy up");
		// The first energy pack costs 3 cash for 5 energy.
		Assert.Equal(cash - 3, player.Cash);
		Host.RunFrames(3);
		Assert.Equal(player.Energy.ToString(), Shown<SetEnergy>("Text"));
	}

	[Fact]
	public void CouponButtonOnlyClearsTheWaitingFlag()
	{
		Guest();
		Open("CashStore");
		int sent = Sent("/cashitems/buy/android/ttp/");
		// The flag is set by hand. The click must clear it without opening a reward or sending the
		// coupon request.
		PandaUIButtonCoupon.CallRestAPI = true;

		Assert.True(Game.Click("PandaUIButtonCoupon"));

		Assert.False(PandaUIButtonCoupon.CallRestAPI);
		Assert.Null(Object.FindObjectOfType<CouponRewardModal>());
		Assert.Equal(sent, Sent("/cashitems/buy/android/ttp/"));
	}
}
