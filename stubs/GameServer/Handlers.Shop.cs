// Stand-in for the Disco Panda game server: the shops (cash for real money, coins and energy for cash, PvP items) and the weekly roulette.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
	public sealed partial class Server
	{
		private void AddShopRoutes()
		{
			Add("/cashitems/", c => J("status", "success_cashitems", "items", Data.CashItems.Select(i => (object)Listed(J("id", i.Id, "num_cash", i.Amount, "cost", i.Cost, "bonus_rate", i.Bonus, "choco_count", 0), i, "cost_discount")).ToList()));
			Add("/cashcoinitems/", c => J("status", "success_cashcoinitems", "items", Data.CoinItems.Select(i => (object)Listed(J("id", i.Id, "num_coin", i.Amount, "num_cash", i.Cost, "bonus_rate", i.Bonus), i, "num_cash_discount")).ToList()));
			Add("/cashenergyitems/", c => J("status", "success_cashenergyitems", "items", Data.EnergyItems.Select(i => (object)Listed(J("id", i.Id, "num_energy", i.Amount, "num_cash", i.Cost), i, "num_cash_discount")).ToList()));
			Add("/cashcoinitems/buy/", c => BuyWithCash(c, Data.CoinItems, c.Get("ccid"), "coin", "success_cashcoinitems_buy"));
			Add("/cashenergyitems/buy/", c => BuyWithCash(c, Data.EnergyItems, c.Get("ceid"), "energy", "success_cashenergyitems_buy"));
			Add("/cashitems/buy/android/", c => Purchase(c, "success_cashitems_buy_android", AndroidPurchaseKeys(c.Get("result")), JsonField(c.Get("result"), "productId") ?? string.Empty));
			Add("/cashitems/buy/android/samsung/", c => Purchase(c, "success_cashitems_buy_android_samsung", new[] { c.Get("purchaseid") }));
			Add("/cashitems/buy/android/ttp/", c => Purchase(c, "success_cashitems_buy_android_ttp", new[] { c.Get("orderno") }));
			Add("/cashitems/buy/ios/", c => Purchase(c, "success_cashitems_buy_ios", new[] { JsonField(c.Get("result"), "receipt-data") }));
			Add("/weeklygamblebuy/", WeeklyGamble);
			Add("/pvp/item/shop/", c => J("status", "success_pvp_item_shop", "items", PvpItems().Cast<object>().ToList()));
		}

		private static Dictionary<string, object> Listed(Dictionary<string, object> item, BaseData.ShopItem row, string discountKey)
		{
			if (row.Sale)
				item[discountKey] = row.SaleCost;
			return item;
		}

		private object BuyWithCash(Call c, List<BaseData.ShopItem> items, string id, string currency, string status)
		{
			BaseData.ShopItem item = items.FirstOrDefault(i => i.Id == id);
			if (item == null)
				return Status("failed_no_item");
			string shortOf = Short(c.Player, "cash", item.Price);
			if (shortOf != null)
				return Status(shortOf);
			c.Player.Cash -= item.Price;
			c.Player.AddCurrency(currency, item.Amount);
			return J("status", status, "player", PlayerJson(c.Player, c.Now));
		}

		// The store's product id of a cash item: this prefix and the item's id.
		private const string CashProductPrefix = "com.seldetro.discopanda.cash.";

		// Real-money cash: credited only when a test marked one of the purchase's keys paid, and only once; unpaid purchases fail.
		// The pack credited is the one the purchase was paid for: a request naming another pack (csid), or a receipt naming
		// another product (the Android receipt's productId), is refused.
		// A panda's cash item is credited as that panda's unlock (spent by /panda/unlock/ with fast=1), not as cash.
		private object Purchase(Call c, string status, string[] keys, string receiptProduct = null)
		{
			BaseData.ShopItem item = Data.CashItems.FirstOrDefault(i => i.Id == c.Get("csid"));
			if (item == null)
				return Status("failed_no_item");
			string paid = keys.FirstOrDefault(k => !string.IsNullOrEmpty(k) && m_PaidPurchases.ContainsKey(k));
			if (paid == null)
				return Status("failed_purchase_not_paid");
			string product = m_PaidPurchases[paid];
			if (product != CashProductPrefix + item.Id || (receiptProduct != null && receiptProduct != product))
				return Status("failed_purchase_mismatch");
			if (m_CreditedPurchases.Add(paid))
			{
				PlayerState p = c.Player;
				if (Data.Pandas.Any(d => d.FastUnlockType == "money" && d.CashItemId == item.Id))
					p.PaidPandaItems.Add(item.Id);
				else
					p.Cash += item.Amount + item.Bonus;
				if (p.NumPurchased == 0)
					p.LevelFirstPurchased = p.Level;
				p.NumPurchased++;
			}
			return J("status", status, "player", PlayerJson(c.Player, c.Now), "choco_count", 0);
		}

		// The Google purchase JSON's orderId and purchaseToken.
		private static string[] AndroidPurchaseKeys(string purchaseJson)
		{
			return new[] { JsonField(purchaseJson, "orderId"), JsonField(purchaseJson, "purchaseToken") };
		}

		private static string JsonField(string json, string name)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					JsonElement value;
					if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty(name, out value))
						return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
				}
			}
			catch (JsonException)
			{
			}
			return null;
		}

		// The roulette boxes (type 1 and 2) come from the weekly rank; each spin takes one and draws a coin, cash or energy prize.
		private object WeeklyGamble(Call c)
		{
			PlayerState p = c.Player;
			int type = c.Int("type");
			if (type != 1 && type != 2)
				return Status("failed_no_item");
			if ((type == 1 ? p.WeeklyGamble1 : p.WeeklyGamble2) <= 0)
				return Status("failed_count_limit");
			if (type == 1) p.WeeklyGamble1--; else p.WeeklyGamble2--;
			object[][] prizes = type == 1
				? new[] { new object[] { "coin", 300 }, new object[] { "coin", 500 }, new object[] { "energy", 1 }, new object[] { "cash", 1 } }
				: new[] { new object[] { "coin", 1000 }, new object[] { "energy", 3 }, new object[] { "cash", 3 }, new object[] { "cash", 5 } };
			object[] prize = prizes[m_Random.Next(prizes.Length)];
			string rewardType = (string)prize[0];
			int amount = (int)prize[1];
			p.AddCurrency(rewardType, amount);
			string asset = rewardType == "coin" ? "UI_Coin_Small" : rewardType == "cash" ? "UI_Cash_Small" : "UI_Energy_On";
			return J("status", "success_weeklygamble_buy", "player", PlayerJson(p, c.Now),
				"result", J("reward_type", rewardType, "reward_amount", amount, "asset_name", asset, "item_name", rewardType));
		}

		// The PvP items, one per PvP item kind (ids 1-5: HPUp, AttackUp, FeverUp, Stone, Smoke), paid in coins when the match starts.
		private static List<Dictionary<string, object>> PvpItems()
		{
			string[] effects = { "hp", "attack", "fever", "stone", "smoke" };
			int[] prices = { 300, 300, 300, 500, 500 };
			List<Dictionary<string, object>> items = new List<Dictionary<string, object>>();
			for (int i = 0; i < effects.Length; i++)
			{
				items.Add(J("id", (i + 1).ToString(), "name", effects[i], "description", effects[i], "purchase_type", "coin", "purchase_value", prices[i],
					"order_num", i + 1, "buyable", true, "effect_type", effects[i], "effect_param", 10, "asset", "PVPItem" + i));
			}
			return items;
		}
	}
}
