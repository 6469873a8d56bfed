// Stand-in for the Disco Panda game server: pets (list, unlock, feeding, hidden level) and the pet gamble with its collection sets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public sealed partial class Server
	{
		private void AddPetRoutes()
		{
			Add("/game/ready/", c => J("status", "success_game_ready", "items", Data.Pets.Select(d => (object)PetJson(c.Player, d)).ToList()));
			Add("/pvp/game/ready/", c => J("status", "success_game_ready", "items", Data.Pets.Select(d => (object)PetJson(c.Player, d)).ToList()));
			Add("/game/item/unlock/", UnlockPet);
			Add("/game/item/feed/", FeedPet);
			Add("/petgamble/", PetGambleInfo);
			Add("/petgamble/buy/", PetGamble);
			Add("/petgamble/collection/", PetCollection);
			Add("/petgamble/collection/reward/", PetCollectionReward);
			Add("/petgamble/unlock/hiddenlevel/", UnlockHiddenLevel);
			Add("/petgamble/use/expstraight/", UsePetExpItem);
		}

		private static PlayerState.Pet GetPet(PlayerState p, string id)
		{
			PlayerState.Pet pet;
			if (!p.Pets.TryGetValue(id, out pet))
				p.Pets[id] = pet = new PlayerState.Pet { Id = id, Level = 1 };
			return pet;
		}

		private static int PetCap(BaseData.Pet def, PlayerState.Pet pet)
		{
			return pet.HiddenLevelUnlocked && def.HiddenLevel > def.MaxLevel ? def.HiddenLevel : def.MaxLevel;
		}

		// Adds exp; the pet levels up while it has its level's maximum exp and a next level exists under its cap.
		private static bool GainPetExp(PlayerState p, BaseData.Pet def, PlayerState.Pet pet, int amount)
		{
			bool levelUp = false;
			pet.Exp += amount;
			while (pet.Level < PetCap(def, pet) && pet.Exp >= def.At(pet.Level).ExpMax && def.Levels.Any(l => l.Level == pet.Level + 1))
			{
				pet.Level++;
				levelUp = true;
			}
			return levelUp;
		}

		// The pet keys that SubParsingPetInfo reads; a pet the player does not have is level 0, locked.
		private Dictionary<string, object> PetJson(PlayerState p, BaseData.Pet def)
		{
			PlayerState.Pet pet;
			bool owned = p.Pets.TryGetValue(def.Id, out pet);
			int level = owned ? pet.Level : 0;
			BaseData.PetLevel row = def.At(level);
			Dictionary<string, object> j = J(
				"id", def.Id, "name", def.Name, "level", level, "max_level", owned ? PetCap(def, pet) : def.MaxLevel,
				"exp", owned ? pet.Exp : 0, "exp_min", row.ExpMin, "exp_max", row.ExpMax, "isunlock", owned, "unlock_level", 0,
				"param", row.Param, "param_pvp", row.PvpParam, "cost_pvp", row.PvpCost,
				"hidden_level", def.HiddenLevel, "unlock_hidden_level", owned && pet.HiddenLevelUnlocked,
				"marketing_sale", def.MarketingSale, "free", false, "max_free", false);
			j[row.CostType == "cash" ? "cash" : "coin"] = row.Cost;
			j[def.UnlockType == "cash" ? "unlock_cash" : "unlock_coin"] = def.UnlockAmount;
			foreach (string[] r in Data.Rows("PetChancePrice"))
			{
				if (r[0] != def.Id)
					continue;
				j["chance_prices"] = new List<object> { BaseData.Int(r, 1), BaseData.Int(r, 2), BaseData.Int(r, 3) };
				j["chance_prices_mame"] = new List<object> { BaseData.Int(r, 4), BaseData.Int(r, 5), BaseData.Int(r, 6) };
				j["chance_price_type"] = "cash";
				j["chance_price_type_mame"] = "cash";
				j["chance_used_count"] = 0;
			}
			return j;
		}

		private object UnlockPet(Call c)
		{
			PlayerState p = c.Player;
			BaseData.Pet def = Data.FindPet(c.Get("iid"));
			if (def == null)
				return Status("failed_no_item");
			if (p.Pets.ContainsKey(def.Id))
				return Status("failed_already_unlocked");
			int price = c.Flag("marketing_sale") && def.MarketingSale > 0 ? def.MarketingSale : def.UnlockAmount;
			string shortOf = Short(p, def.UnlockType, price);
			if (shortOf != null)
				return Status(shortOf);
			p.AddCurrency(def.UnlockType, -price);
			GetPet(p, def.Id);
			return J("status", "success_game_item_unlock", "item", PetJson(p, def), "player", PlayerJson(p, c.Now));
		}

		// Feeding pays the pet's level cost and gives it that level's exp.
		private object FeedPet(Call c)
		{
			PlayerState p = c.Player;
			BaseData.Pet def = Data.FindPet(c.Get("iid"));
			PlayerState.Pet pet;
			if (def == null || !p.Pets.TryGetValue(def.Id, out pet))
				return Status("failed_locked_item");
			if (pet.Level >= PetCap(def, pet))
				return Status("failed_max_level");
			BaseData.PetLevel row = def.At(pet.Level);
			string shortOf = Short(p, row.CostType, row.Cost);
			if (shortOf != null)
				return Status(shortOf);
			p.AddCurrency(row.CostType, -row.Cost);
			int preLevel = pet.Level;
			bool levelUp = GainPetExp(p, def, pet, row.ExpValue);
			Dictionary<string, object> item = PetJson(p, def);
			item["levelup"] = levelUp;
			item["prelevel"] = preLevel;
			item["exp_value"] = row.ExpValue;
			return J("status", "success_game_item_feed", "item", item, "player", PlayerJson(p, c.Now));
		}

		private static Dictionary<string, object> GambleJson(BaseData.GambleCost[] costs)
		{
			return J("cost_type", costs[0].CostType, "cost", costs[0].Cost, "discount", costs[0].Discount, "cost_discount", costs[0].DiscountCost,
				"cost_type2", costs[1].CostType, "cost2", costs[1].Cost, "discount2", costs[1].Discount, "cost_discount2", costs[1].DiscountCost);
		}

		private object PetGambleInfo(Call c)
		{
			Dictionary<string, object> answer = J("status", "success_petgamble", "gamble", GambleJson(Data.PetGamble));
			if (c.Player.LastFreeGamble > 0)
				answer["date_last_gamble"] = DateText(c.Player.LastFreeGamble);
			return answer;
		}

		// gamble_type1 and gamble_type2 pay the sheet's first and second price; freeType (the pet gacha's free button's
		// type; the panda gacha has none) is the free gamble, once a day; any other type is refused.
		private string PayGamble(PlayerState p, string gambleType, BaseData.GambleCost[] costs, long now, string freeType, out int kind)
		{
			kind = gambleType == "gamble_type1" ? 1 : gambleType == "gamble_type2" ? 2 : 0;
			if (kind == 0)
			{
				if (freeType == null || gambleType != freeType)
					return "failed_no_item";
				if (p.LastFreeGamble > 0 && p.LastFreeGamble / 86400 == now / 86400)
					return "failed_time_limit";
				p.LastFreeGamble = now;
				return null;
			}
			BaseData.GambleCost cost = costs[kind - 1];
			string shortOf = Short(p, cost.CostType, cost.Price);
			if (shortOf != null)
				return shortOf;
			p.AddCurrency(cost.CostType, -cost.Price);
			return null;
		}

		// Draws one of the prize sheet's rows by its weight. A pet prize unlocks a pet the player does not have (at the row's
		// level) or raises one it has by a level, answered as new_item; a pet at its cap is not drawn.
		private object PetGamble(Call c)
		{
			PlayerState p = c.Player;
			List<BaseData.GambleItem> prizes = Data.GambleItems.Where(g => g.Weight > 0 && (g.ItemType != "pet" || CanGivePet(p, g.PetId.ToString()))).ToList();
			if (prizes.Count == 0)
				return Status("failed_no_item");
			int kind;
			string failed = PayGamble(p, c.Get("gamble_type"), Data.PetGamble, c.Now, "gamble_free", out kind);
			if (failed != null)
				return Status(failed);
			if (kind == 1) p.NumGamble1++;
			if (kind == 2) p.NumGamble2++;
			int roll = m_Random.Next(prizes.Sum(g => g.Weight));
			BaseData.GambleItem item = prizes.First(g => (roll -= g.Weight) < 0);
			int amount = item.Amount;
			Dictionary<string, object> newItem = null;
			if (item.ItemType == "pet")
			{
				BaseData.Pet def = Data.FindPet(item.PetId.ToString());
				bool owned = p.Pets.ContainsKey(def.Id);
				PlayerState.Pet pet = GetPet(p, def.Id);
				int preLevel = owned ? pet.Level : 0;
				pet.Level = owned ? pet.Level + 1 : Math.Max(1, item.Amount);
				pet.Exp = def.At(pet.Level).ExpMin;
				amount = pet.Level;
				newItem = PetJson(p, def);
				newItem["levelup"] = owned;
				newItem["prelevel"] = preLevel;
			}
			else if (item.ItemType == "collection" || item.ItemType == "exp")
				p.CollectionItems[ItemKey(item.PetId.ToString(), item.ItemId)] = p.CollectionItems.GetValueOrDefault(ItemKey(item.PetId.ToString(), item.ItemId)) + 1;
			else
				p.AddCurrency(item.ItemType, item.Amount);
			Dictionary<string, object> result = J(
				"reward_id", item.Id.ToString(), "id", item.ItemId, "pet_id", item.PetId, "type", item.SetType, "limit", item.Limit,
				"amount", amount, "name", item.ItemName, "description", item.ItemDesc, "asset_name", item.AssetName, "luckpoint", 0);
			Dictionary<string, object> answer = J("status", "success_petgamble_buy", "result", result, "player", PlayerJson(p, c.Now));
			if (newItem != null)
				answer["new_item"] = newItem;
			return answer;
		}

		// A pet of the base data that the player does not have, or has below its cap.
		private bool CanGivePet(PlayerState p, string id)
		{
			BaseData.Pet def = Data.FindPet(id);
			PlayerState.Pet pet;
			return def != null && (!p.Pets.TryGetValue(id, out pet) || pet.Level < PetCap(def, pet));
		}

		private static string ItemKey(string petId, int itemId)
		{
			return petId + ":" + itemId;
		}

		private static bool SetComplete(PlayerState p, BaseData.CollectionSet set)
		{
			return set.ItemIds.All(id => p.CollectionItems.GetValueOrDefault(ItemKey(set.PetId, id)) > 0);
		}

		// Top-level keys are pet ids, each holding its sets by set type.
		private object PetCollection(Call c)
		{
			PlayerState p = c.Player;
			Dictionary<string, object> answer = Status("success_petgamble_collection");
			foreach (BaseData.CollectionSet set in Data.CollectionSets)
			{
				Dictionary<string, object> sets = answer.ContainsKey(set.PetId) ? (Dictionary<string, object>)answer[set.PetId] : (Dictionary<string, object>)(answer[set.PetId] = J());
				bool complete = SetComplete(p, set);
				Dictionary<string, object> j = J(
					"set_name", set.SetName, "reward_type", set.RewardType, "reward_amount", set.RewardAmount,
					"again_reward_type", set.AgainRewardType, "again_reward_amount", set.AgainRewardAmount,
					"can_rewarded", complete, "can_rewarded_count", complete ? set.ItemIds.Min(id => p.CollectionItems.GetValueOrDefault(ItemKey(set.PetId, id))) : 0);
				for (int i = 0; i < set.ItemIds.Length; i++)
				{
					BaseData.GambleItem item = Data.GambleItems.FirstOrDefault(g => g.ItemId == set.ItemIds[i] && g.PetId.ToString() == set.PetId);
					if (item == null)
						continue;
					j["item" + (i + 1)] = J("item_id", item.ItemId, "name", item.ItemName, "asset_name", item.AssetName, "item_desc", item.ItemDesc,
						"count", p.CollectionItems.GetValueOrDefault(ItemKey(set.PetId, item.ItemId)), "level_id", item.Id, "set_type", item.SetType);
				}
				if (j.ContainsKey("item1"))
					sets[set.SetType] = j;
			}
			return answer;
		}

		// A complete set gives its reward (the second reward after the first time) and uses one of each item.
		private object PetCollectionReward(Call c)
		{
			PlayerState p = c.Player;
			BaseData.CollectionSet set = Data.CollectionSets.FirstOrDefault(s => s.PetId == c.Get("iid") && s.SetType == c.Get("set_type"));
			if (set == null)
				return Status("failed_no_item");
			if (!SetComplete(p, set))
				return Status("failed_no_item");
			foreach (int id in set.ItemIds)
				p.CollectionItems[ItemKey(set.PetId, id)]--;
			string key = set.PetId + "|" + set.SetType;
			int times = p.CollectionRewards.GetValueOrDefault(key);
			string type = times == 0 ? set.RewardType : set.AgainRewardType;
			int amount = times == 0 ? set.RewardAmount : set.AgainRewardAmount;
			p.CollectionRewards[key] = times + 1;
			p.AddCurrency(type, amount);
			Dictionary<string, object> player = PlayerJson(p, c.Now);
			player["more_petgamble"] = SetComplete(p, set);
			return J("status", "success_petgamble_collection_reward", "player", player, "result", J("reward_type", type, "reward_amount", amount));
		}

		// Needs the pet at its max level and each of its collection sets rewarded once.
		private object UnlockHiddenLevel(Call c)
		{
			PlayerState p = c.Player;
			BaseData.Pet def = Data.FindPet(c.Get("iid"));
			PlayerState.Pet pet;
			if (def == null || !p.Pets.TryGetValue(def.Id, out pet))
				return Status("failed_locked_item");
			if (pet.HiddenLevelUnlocked)
				return Status("failed_already_unlocked");
			List<BaseData.CollectionSet> sets = Data.CollectionSets.Where(s => s.PetId == def.Id).ToList();
			bool collected = sets.Count > 0 && sets.All(s => p.CollectionRewards.GetValueOrDefault(s.PetId + "|" + s.SetType) > 0);
			bool maxLevel = pet.Level >= def.MaxLevel;
			if (!collected && !maxLevel)
				return Status("failed_no_hidden_unlocked_and_low_level");
			if (!collected)
				return Status("failed_no_hidden_unlocked");
			if (!maxLevel)
				return Status("failed_no_hidden_low_level");
			pet.HiddenLevelUnlocked = true;
			return J("status", "success_unlock_hidden_level", "item", PetJson(p, def), "player", PlayerJson(p, c.Now));
		}

		// rid names a gamble item of type "exp" that the player holds; its amount goes to the pet.
		private object UsePetExpItem(Call c)
		{
			PlayerState p = c.Player;
			BaseData.Pet def = Data.FindPet(c.Get("iid"));
			PlayerState.Pet pet;
			if (def == null || !p.Pets.TryGetValue(def.Id, out pet))
				return Status("failed_locked_item");
			BaseData.GambleItem item = Data.GambleItems.FirstOrDefault(g => g.Id.ToString() == c.Get("rid") && g.ItemType == "exp");
			string key = item == null ? null : ItemKey(item.PetId.ToString(), item.ItemId);
			if (key == null || p.CollectionItems.GetValueOrDefault(key) <= 0)
				return Status("failed_no_item");
			p.CollectionItems[key]--;
			GainPetExp(p, def, pet, item.Amount);
			return J("status", "success_petgamble_use_expstraight", "item", PetJson(p, def));
		}
	}
}
