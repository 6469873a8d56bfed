using System.Linq;
using UnityEngine;
using Xunit;

// The shop: cash for real money (paid only when the billing store says so, credited once, recovered when owned
// but not credited), coins and energy for cash, the "not enough" windows and the way back, the coupon button.
public class ShopTests
{
	// A fresh guest in the lobby, the billing store with nothing owned or paid; returns the server's player.
	static GameServer.PlayerState Guest()
	{
		GoogleIAB.StandInReset();
		Assert.True(StartFlow.GuestToLobby(), "a fresh guest reaches the lobby");
		Host.RunFrames(2);
		Assert.True(Wait(() => !GameManager.loadingScreen.actived), "the lobby's sync with the server is done");
		return Game.Server.Player(LCSocialPlatform.myUserInfo.userId);
	}

	static void Open(string store)
	{
		Game.LoadScene(store);
		Host.RunFrames(5);
	}

	// Clicks the button of the store's first (or given) slot.
	static void ClickSlot<T>(int slot = 0) where T : Component
	{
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

	static bool Wait(System.Func<bool> condition)
	{
		return Host.RunUntil(condition, 600);
	}

	static string Shown<T>(string child) where T : Component
	{
		return Object.FindObjectOfType<T>().transform.Find(child).GetComponent<TextMesh>().text;
	}

	static int Sent(string path)
	{
		return Game.Server.Requests.Count(r => r == path);
	}

	static bool Notice(STORETEXT title)
	{
		return Object.FindObjectsOfType<ErrorNotice>().Any(n => n.textTitle.text == PandaUITextMesh.GetText(title));
	}

	[Fact]
	public void J26_PaidCashPackIsCreditedOnceAndShown()
	{
		GameServer.PlayerState player = Guest();
		int cash = player.Cash;
		Open("CashStore");
		GoogleIAB.StandInPayNextPurchase("order.shop.1");
		Game.Server.MarkPurchasePaid("order.shop.1");

		ClickSlot<PandaUIButtonBuyCash>();

		Assert.True(Wait(() => Notice(STORETEXT.PURCHASE_COMPLETE_TITLE)), "the purchase is said to be complete");
		Host.RunFrames(2);
		Assert.Equal(cash + 10, player.Cash);
		Assert.Equal(player.Cash, LCSocialPlatform.myUserInfo.cash);
		Assert.Equal(player.Cash.ToString(), Shown<SetCash>("Text"));
		Assert.Contains("consumeProduct(com.seldetro.discopanda.cash.1)", GoogleIAB.Calls);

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
		Assert.False(GameManager.isPurchasing);
	}

	[Fact]
	public void PurchasePaidAtTheStoreButNotCreditedIsSentAgainOnTheNextVisitAndCreditedOnce()
	{
		GameServer.PlayerState player = Guest();
		int cash = player.Cash;
		Open("CashStore");
		GoogleIAB.StandInPayNextPurchase("order.shop.2");

		ClickSlot<PandaUIButtonBuyCash>(1);

		Assert.True(Wait(() => Notice(STORETEXT.PURCHASE_FAILURE_TITLE)), "the server did not credit it");
		Assert.Equal(cash, player.Cash);
		Assert.Equal("true", PlayerPrefs.GetString("IsThereOwnedItem"));
		Assert.Contains("order.shop.2", PlayerPrefs.GetString("purchaseJSONString"));

		Game.Server.MarkPurchasePaid("order.shop.2");
		Open("CashStore");

		Assert.True(Wait(() => player.Cash == cash + 60), "the owned purchase is credited (55 + 5 bonus)");
		Assert.True(Wait(() => Notice(STORETEXT.BUYSC_ERROR_TITLE)), "the player is told");
		Assert.Equal("false", PlayerPrefs.GetString("IsThereOwnedItem"));
		Assert.Contains("consumeProduct(com.seldetro.discopanda.cash.2)", GoogleIAB.Calls);

		Open("CashStore");
		Host.RunFrames(60);
		Assert.Equal(cash + 60, player.Cash);
	}

	[Fact]
	public void J27_CoinPackBoughtWithCash()
	{
		GameServer.PlayerState player = Guest();
		int cash = player.Cash, coin = player.Coin;
		Open("CoinStore");

		ClickSlot<PandaUIButtonBuyCoin>();
		Confirm<ConfirmModal_BuyCoin>();

		Assert.True(Wait(() => player.Coin == coin + 1000), "coins up");
		Assert.Equal(cash - 5, player.Cash);
		Host.RunFrames(60);
		Assert.Equal(player.Coin.ToString(), Shown<SetCoin>("Text"));
		Assert.Equal(player.Cash.ToString(), Shown<SetCash>("Text"));
		Assert.Contains(Object.FindObjectsOfType<ConfirmModal_BuyCoin>(), m => m.textBody.text == "You got 1000 coins.");
	}

	[Fact]
	public void J29_CoinPackDearerThanTheCashHeldLeadsToTheCashStoreAndBackThroughTheWindowQueue()
	{
		GameServer.PlayerState player = Guest();
		int cash = player.Cash, coin = player.Coin;
		Open("CoinStore");

		ClickSlot<PandaUIButtonBuyCoin>(2);
		Confirm<ConfirmModal_BuyCoin>();

		Assert.True(Wait(() => Object.FindObjectOfType<ErrorNotice>() != null), "the not-enough-cash window");
		Assert.Equal(cash, player.Cash);
		Assert.Equal(coin, player.Coin);
		Confirm<ErrorNotice>();
		Assert.True(Game.RunUntilScene("CashStore", 60));
		Assert.True(Game.Click("PandaUIButtonPopWindow"));
		Assert.True(Game.RunUntilScene("CoinStore", 60));
	}

	[Fact]
	public void J28_EnergyPackBoughtWithCash()
	{
		GameServer.PlayerState player = Guest();
		int cash = player.Cash, energy = player.Energy;
		Open("EnergyStore");

		ClickSlot<PandaUIButtonBuyEnergy>();
		Confirm<ConfirmModal_BuyEnergy>();

		Assert.True(Wait(() => player.Energy == energy + 5), "energy up");
		Assert.Equal(cash - 3, player.Cash);
		Host.RunFrames(3);
		Assert.Equal(player.Energy.ToString(), Shown<SetEnergy>("Text"));
	}

	[Fact]
	public void J30_CouponButtonOnlyClearsTheWaitingFlag()
	{
		Guest();
		Open("CashStore");
		int sent = Sent("/cashitems/buy/android/ttp/");
		PandaUIButtonCoupon.CallRestAPI = true;

		Assert.True(Game.Click("PandaUIButtonCoupon"));

		Assert.False(PandaUIButtonCoupon.CallRestAPI);
		Assert.Null(Object.FindObjectOfType<CouponRewardModal>());
		Assert.Equal(sent, Sent("/cashitems/buy/android/ttp/"));
	}
}
