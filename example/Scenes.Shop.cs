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
		ErrorNotice notice = ShopModal<ErrorNotice>("BuyCashNotice");
		CashStore store = Prefab<CashStore>("CashStore");
		store.cashBuys = new CashBuy[6];
		for (int i = 0; i < store.cashBuys.Length; i++)
		{
			CashBuy slot = ShopChild<CashBuy>(store, "CashBuy" + i);
			slot.price = ShopText("Price", slot);
			slot.cashs = ShopText("Cashs", slot);
			slot.chocoBonus = ShopText("ChocoBonus", slot);
			slot.bonusRate = ShopText("BonusRate", slot);
			slot.bonusRateBG = ShopChild<MeshRenderer>(slot, "BonusRateBG").gameObject;
			slot.button = ShopCashButton(slot, notice);
			store.cashBuys[i] = slot;
		}
		store.buttonClose = ShopChild<PandaUIButtonDeleteModal>(store, "Close");
		store.buttonClose.modalWindow = store.gameObject;
		UnityEngine.Object.Instantiate(store).name = "CashStore";

		PandaUIButtonCoupon coupon = Add<PandaUIButtonCoupon>("PandaUIButtonCoupon");
		coupon.m_CallBackConfirmModal = notice;
		coupon.failModalPrefab = notice;
		CouponRewardModal reward = Prefab<CouponRewardModal>("CouponRewardModal");
		reward.textTitle = ShopText("Title", reward);
		reward.textBody = ShopText("Body", reward);
		reward.rewardCountText = ShopText("RewardCount", reward);
		coupon.successModalPrefab = reward;

		ShopTop();
	}

	// The cash store's sale version: the sale packs beside their usual amounts.
	static void CashStoreDiscount()
	{
		ErrorNotice notice = ShopModal<ErrorNotice>("BuyCashNotice");
		CashStoreDiscount store = Prefab<CashStoreDiscount>("CashStoreDiscount");
		store.cashBuys = new CashDiscount[6];
		for (int i = 0; i < store.cashBuys.Length; i++)
		{
			CashDiscount slot = ShopChild<CashDiscount>(store, "CashDiscount" + i);
			slot.price = ShopText("Price", slot);
			slot.cashs = ShopText("Cashs", slot);
			slot.originalCashs = ShopText("OriginalCashs", slot);
			slot.chocoBonus = ShopText("ChocoBonus", slot);
			slot.bonusRate = ShopText("BonusRate", slot);
			slot.bonusRateBG = ShopChild<MeshRenderer>(slot, "BonusRateBG").gameObject;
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
		Add<MiniNoticeMgr>("MiniNoticeMgr");
		CoinStore store = Prefab<CoinStore>("CoinStore");
		store.coinBuys = new CoinBuy[5];
		for (int i = 0; i < store.coinBuys.Length; i++)
		{
			CoinBuy slot = ShopChild<CoinBuy>(store, "CoinBuy" + i);
			slot.price = ShopText("Price", slot);
			slot.coins = ShopText("Coins", slot);
			slot.bonusRate = ShopText("BonusRate", slot);
			slot.bonusRateBG = ShopChild<MeshRenderer>(slot, "BonusRateBG").gameObject;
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
			CoinDiscount slot = ShopChild<CoinDiscount>(store, "CoinDiscount" + i);
			slot.price = ShopText("Price", slot);
			slot.originalPrice = ShopText("OriginalPrice", slot);
			slot.coins = ShopText("Coins", slot);
			slot.bonusRate = ShopText("BonusRate", slot);
			slot.bonusRateBG = ShopChild<MeshRenderer>(slot, "BonusRateBG").gameObject;
			slot.button = ShopCoinButton(slot);
			store.coinBuys[i] = slot;
		}
		UnityEngine.Object.Instantiate(store).name = "CoinStoreDiscount";
		ShopSaleTimer(GameManager.SaleTimerType.coin);
		ShopTop();
	}

	// Energy for cash: three packs, each asking to confirm, then saying what was bought.
	static void EnergyStore()
	{
		ConfirmModal_BuyEnergy confirm = ShopModal<ConfirmModal_BuyEnergy>("ConfirmModal_BuyEnergy");
		ConfirmModal_BuyEnergy confirmed = ShopModal<ConfirmModal_BuyEnergy>("ConfirmedModal_BuyEnergy");
		EnergyStore store = Prefab<EnergyStore>("EnergyStore");
		store.energyBuys = new EnergyBuy[3];
		for (int i = 0; i < store.energyBuys.Length; i++)
		{
			EnergyBuy slot = ShopChild<EnergyBuy>(store, "EnergyBuy" + i);
			slot.price = ShopText("Price", slot);
			slot.energies = ShopText("Energies", slot);
			PandaUIButtonBuyEnergy button = ShopChild<PandaUIButtonBuyEnergy>(slot, "PandaUIButtonBuyEnergy");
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
		energy.tmesh = ShopText("Text", energy);
		UnityEngine.Object.Instantiate(energy).name = "Energy";
		// The friends page: the invite / nudge list and the brag list.
		MailInviteObjects(null);
		MailRankShareObjects(null);
	}

	// What every store has on top: cash and coins on screen, the purchase tracker and the back button.
	static void ShopTop()
	{
		SetCash cash = Add<SetCash>("Cash");
		cash.tmesh = ShopText("Text", cash);
		SetCoin coin = Add<SetCoin>("Coin");
		coin.tmesh = ShopText("Text", coin);
		Add<StoreTimeTracker>("StoreTimeTracker");
		Add<PandaUIButtonPopWindow>("Back");
	}

	// The sale's time left; at its end it goes back to the lobby.
	static void ShopSaleTimer(GameManager.SaleTimerType type)
	{
		MoveToRankTimer timer = Add<MoveToRankTimer>("MoveToRankTimer");
		timer.timerType = type;
		timer.tmesh = ShopText("Text", timer);
	}

	// The "not enough cash / coins / energy" window (the enoughCash, enoughCoin, enoughEnergy prefab fields of the
	// loading screen, the ready screen and the gamble buttons): its button goes to the store (storeScene: CashStore,
	// CoinStore or EnergyStore) through EmptyLoading, its close button shuts it.
	static GameObject ShopNotEnough(string storeScene)
	{
		GameObject window = Host.CreatePrefab("Enough" + storeScene);
		ShopText("Title", window.transform);
		ShopText("Body", window.transform);
		ShopChild<PandaUIButtonEnoughCash>(window.transform, "PandaUIButtonEnoughCash").sceneName = storeScene;
		ShopChild<PandaUIButtonDeleteModal>(window.transform, "Close").modalWindow = window;
		return window;
	}

	static PandaUIButtonBuyCash ShopCashButton(Component slot, ErrorNotice notice)
	{
		PandaUIButtonBuyCash button = ShopChild<PandaUIButtonBuyCash>(slot, "PandaUIButtonBuyCash");
		button.m_CallBackConfirmModal = notice;
		button.buycashnoticeprefab = notice;
		return button;
	}

	static PandaUIButtonBuyCoin ShopCoinButton(Component slot)
	{
		PandaUIButtonBuyCoin button = ShopChild<PandaUIButtonBuyCoin>(slot, "PandaUIButtonBuyCoin");
		button.confirmModalPrefab = ShopModal<ConfirmModal_BuyCoin>("ConfirmModal_BuyCoin");
		button.textTitle = "Coins";
		button.textBody = "Buy {0} coins for {1} cash?";
		button.confirmedModalPrefab = ShopModal<ConfirmModal_BuyCoin>("ConfirmedModal_BuyCoin");
		button.confirmedTextTitle = "Coins";
		button.confirmedTextBody = "You got {0} coins.";
		return button;
	}

	// A modal window prefab: title, body, a cancel (back) button and an OK button that confirms it.
	static T ShopModal<T>(string name) where T : ConfirmModal
	{
		T modal = Prefab<T>(name);
		modal.textTitle = ShopText("Title", modal);
		modal.textBody = ShopText("Body", modal);
		modal.backButton = ShopChild<PandaUIButtonDeleteModal>(modal, "Cancel");
		ShopChild<PandaUIButtonOKModal>(modal, "OK");
		if (modal is ErrorNotice)
			Set(modal, "errorCodeText", ShopText("ErrorCode", modal));
		return modal;
	}

	// A child object carrying the component (added after parenting, so a prefab's child gets no messages).
	static T ShopChild<T>(Component parent, string name) where T : Component
	{
		return ShopChild<T>(parent.transform, name);
	}

	static T ShopChild<T>(Transform parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	// A text with its renderer, as a TextMesh is in a scene.
	static TextMesh ShopText(string name, Component parent)
	{
		return ShopText(name, parent.transform);
	}

	static TextMesh ShopText(string name, Transform parent)
	{
		return ShopChild<MeshRenderer>(parent, name).gameObject.AddComponent<TextMesh>();
	}
}
