using System;
using UnityEngine;

// The shop's scenes: the cash store (real money), the coin and energy stores (paid in cash) and their discount
// versions. Each store reads its slots in Awake, so it is made as a prefab and placed as a copy, as a scene object
// is loaded with its fields set. Every store has the player's balances on screen and a back button (window queue).
public static partial class Scenes
{
	// Cash for real money: six packs, the coupon (carrier) button, the close button used when shown over a game.
	static void CashStore()
	{
		ErrorNotice notice = StartModal<ErrorNotice>("BuyCashNotice");
		CashStore store = Prefab<CashStore>("CashStore");
		store.cashBuys = new CashBuy[6];
		for (int i = 0; i < store.cashBuys.Length; i++)
		{
			CashBuy slot = AddChild<CashBuy>("CashBuy" + i, store);
			slot.price = ShownText("Price", slot);
			slot.cashs = ShownText("Cashs", slot);
			slot.chocoBonus = ShownText("ChocoBonus", slot);
			slot.bonusRate = ShownText("BonusRate", slot);
			slot.bonusRateBG = ShownPart("BonusRateBG", slot);
			slot.button = ShopCashButton(slot, notice);
			store.cashBuys[i] = slot;
		}
		store.buttonClose = AddChild<PandaUIButtonDeleteModal>("Close", store);
		store.buttonClose.modalWindow = store.gameObject;
		UnityEngine.Object.Instantiate(store).name = "CashStore";

		PandaUIButtonCoupon coupon = Add<PandaUIButtonCoupon>("PandaUIButtonCoupon");
		coupon.m_CallBackConfirmModal = notice;
		coupon.failModalPrefab = notice;
		CouponRewardModal reward = Prefab<CouponRewardModal>("CouponRewardModal");
		reward.textTitle = ShownText("Title", reward);
		reward.textBody = ShownText("Body", reward);
		reward.rewardCountText = ShownText("RewardCount", reward);
		coupon.successModalPrefab = reward;

		ShopTop();
	}

	// The cash store's sale version: the sale packs beside their usual amounts.
	static void CashStoreDiscount()
	{
		ErrorNotice notice = StartModal<ErrorNotice>("BuyCashNotice");
		CashStoreDiscount store = Prefab<CashStoreDiscount>("CashStoreDiscount");
		store.cashBuys = new CashDiscount[6];
		for (int i = 0; i < store.cashBuys.Length; i++)
		{
			CashDiscount slot = AddChild<CashDiscount>("CashDiscount" + i, store);
			slot.price = ShownText("Price", slot);
			slot.cashs = ShownText("Cashs", slot);
			slot.originalCashs = ShownText("OriginalCashs", slot);
			slot.chocoBonus = ShownText("ChocoBonus", slot);
			slot.bonusRate = ShownText("BonusRate", slot);
			slot.bonusRateBG = ShownPart("BonusRateBG", slot);
			slot.button = ShopCashButton(slot, notice);
			store.cashBuys[i] = slot;
		}
		UnityEngine.Object.Instantiate(store).name = "CashStoreDiscount";
		ShopSaleTimer(GameManager.SaleTimerType.cash);
		ShopTop();
	}

	// Coins for cash: five packs, each asking to confirm, then saying what was bought.
	static void CoinStore()
	{
		ShopMiniNotices();
		CoinStore store = Prefab<CoinStore>("CoinStore");
		store.coinBuys = new CoinBuy[5];
		for (int i = 0; i < store.coinBuys.Length; i++)
		{
			CoinBuy slot = AddChild<CoinBuy>("CoinBuy" + i, store);
			slot.price = ShownText("Price", slot);
			slot.coins = ShownText("Coins", slot);
			slot.bonusRate = ShownText("BonusRate", slot);
			slot.bonusRateBG = ShownPart("BonusRateBG", slot);
			slot.button = ShopCoinButton(slot);
			store.coinBuys[i] = slot;
		}
		UnityEngine.Object.Instantiate(store).name = "CoinStore";
		ShopTop();
	}

	// The coin store's sale version, shown for five minutes after a sale push.
	static void CoinStoreDiscount()
	{
		CoinStoreDiscount store = Prefab<CoinStoreDiscount>("CoinStoreDiscount");
		store.coinBuys = new CoinDiscount[5];
		for (int i = 0; i < store.coinBuys.Length; i++)
		{
			CoinDiscount slot = AddChild<CoinDiscount>("CoinDiscount" + i, store);
			slot.price = ShownText("Price", slot);
			slot.originalPrice = ShownText("OriginalPrice", slot);
			slot.coins = ShownText("Coins", slot);
			slot.bonusRate = ShownText("BonusRate", slot);
			slot.bonusRateBG = ShownPart("BonusRateBG", slot);
			slot.button = ShopCoinButton(slot);
			store.coinBuys[i] = slot;
		}
		UnityEngine.Object.Instantiate(store).name = "CoinStoreDiscount";
		ShopSaleTimer(GameManager.SaleTimerType.coin);
		ShopTop();
	}

	// Energy for cash: the two packs of the energy sheet, each asking to confirm, then saying what was bought.
	static void EnergyStore()
	{
		ConfirmModal_BuyEnergy confirm = StartModal<ConfirmModal_BuyEnergy>("ConfirmModal_BuyEnergy");
		ConfirmModal_BuyEnergy confirmed = StartModal<ConfirmModal_BuyEnergy>("ConfirmedModal_BuyEnergy");
		EnergyStore store = Prefab<EnergyStore>("EnergyStore");
		store.energyBuys = new EnergyBuy[2];
		for (int i = 0; i < store.energyBuys.Length; i++)
		{
			EnergyBuy slot = AddChild<EnergyBuy>("EnergyBuy" + i, store);
			slot.price = ShownText("Price", slot);
			slot.energies = ShownText("Energies", slot);
			PandaUIButtonBuyEnergy button = AddChild<PandaUIButtonBuyEnergy>("PandaUIButtonBuyEnergy", slot);
			button.confirmModalPrefab = confirm;
			button.textTitle = "Energy";
			button.textBody = "Buy {0} energy for {1} cash?";
			button.confirmedModalPrefab = confirmed;
			button.confirmedTextTitle = "Energy";
			button.confirmedTextBody = "You got {0} energy.";
			slot.button = button;
			store.energyBuys[i] = slot;
		}
		UnityEngine.Object.Instantiate(store).name = "EnergyStore";
		ShopTop();
		SetEnergy energy = Prefab<SetEnergy>("Energy");
		energy.tmesh = ShownText("Text", energy);
		UnityEngine.Object.Instantiate(energy).name = "Energy";
		// The friends page: the invite / nudge list and the brag list.
		MailInviteObjects(null);
		MailRankShareObjects(null);
	}

	// What every store has on top: cash and coins on screen, the purchase tracker and the back button.
	static void ShopTop()
	{
		SetCash cash = Add<SetCash>("Cash");
		cash.tmesh = ShownText("Text", cash);
		SetCoin coin = Add<SetCoin>("Coin");
		coin.tmesh = ShownText("Text", coin);
		Add<StoreTimeTracker>("StoreTimeTracker");
		Add<PandaUIButtonPopWindow>("Back");
	}

	// The mini notices the coin store shows (MiniNoticeMgr loads them from Resources by size): the text and the close
	// button.
	static void ShopMiniNotices()
	{
		foreach (string size in new[] { "Middle", "Big" })
		{
			GameObject prefab = (GameObject)Resources.Load("MiniNotice_" + size);
			if (prefab.GetComponent<MiniNotice>() != null)
				continue;
			MiniNotice notice = prefab.AddComponent<MiniNotice>();
			Set(notice, "_close", AddChild<PandaUIButtonCallback>("Close", notice));
			Set(notice, "_text", ShownText("Text", notice));
		}
	}

	// The sale's time left; at its end it goes back to the lobby.
	static void ShopSaleTimer(GameManager.SaleTimerType type)
	{
		MoveToRankTimer timer = Add<MoveToRankTimer>("MoveToRankTimer");
		timer.timerType = type;
		timer.tmesh = ShownText("Text", timer);
	}

	// The "not enough cash / coins / energy" window (the enoughCash, enoughCoin, enoughEnergy prefab fields of the
	// loading screen, the ready screen and the gamble buttons): its button goes to the store (storeScene: CashStore,
	// CoinStore or EnergyStore) through EmptyLoading, its close button shuts it.
	static GameObject ShopNotEnough(string storeScene)
	{
		GameObject window = Host.CreatePrefab("Enough" + storeScene);
		int title = storeScene == "EnergyStore" ? 2049 : storeScene == "CoinStore" ? 2054 : 2115;
		ShownText("Title", window.transform).text = SheetText(title);
		ShownText("Body", window.transform).text = SheetText(title + 1);
		AddChild<PandaUIButtonEnoughCash>("PandaUIButtonEnoughCash", window.transform).sceneName = storeScene;
		AddChild<PandaUIButtonDeleteModal>("Close", window.transform).modalWindow = window;
		return window;
	}

	static PandaUIButtonBuyCash ShopCashButton(Component slot, ErrorNotice notice)
	{
		PandaUIButtonBuyCash button = AddChild<PandaUIButtonBuyCash>("PandaUIButtonBuyCash", slot);
		button.m_CallBackConfirmModal = notice;
		button.buycashnoticeprefab = notice;
		return button;
	}

	static PandaUIButtonBuyCoin ShopCoinButton(Component slot)
	{
		PandaUIButtonBuyCoin button = AddChild<PandaUIButtonBuyCoin>("PandaUIButtonBuyCoin", slot);
		button.confirmModalPrefab = StartModal<ConfirmModal_BuyCoin>("ConfirmModal_BuyCoin");
		button.textTitle = "Coins";
		button.textBody = "Buy {0} coins for {1} cash?";
		button.confirmedModalPrefab = StartModal<ConfirmModal_BuyCoin>("ConfirmedModal_BuyCoin");
		button.confirmedTextTitle = "Coins";
		button.confirmedTextBody = "You got {0} coins.";
		return button;
	}
}
