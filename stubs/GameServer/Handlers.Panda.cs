// Stand-in for the Disco Panda game server: pandas (list, unlock, level up, level-up tickets, activation), their skins and the panda gamble.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public sealed partial class Server
	{
		private void AddPandaRoutes()
		{
			Add("/panda/", PandaList);
			Add("/panda/activate/", ActivatePanda);
			Add("/panda/info/maxlevel/", c =>
			{
				BaseData.Panda def = Data.FindPanda(c.Get("pandaid"));
				return def == null ? Status("failed_no_panda") : J("status", "success_panda_info_maxlevel", "panda", PandaJson(c.Player, def, def.MaxLevel));
			});
			Add("/panda/levelup/", LevelUpPanda);
			Add("/panda/unlock/", UnlockPanda);
			Add("/lv_up_tk/use/", UseLevelUpTicket);
			// No skin is defined in the base data, so no player has one.
			Add("/skin/unlock/", c => Status("failed_no_skin"));
			Add("/skin/levelup/", c => Status("failed_no_skin"));
			Add("/skin/activate/", c => Status("failed_no_skin"));
			Add("/pandagamble/", c => J("status", "success_pandagamble", "gamble", GambleJson(Data.PandaGamble)));
			Add("/pandagamble/buy/", PandaGamble);
		}

		private static PlayerState.Panda GetPanda(PlayerState p, string id)
		{
			PlayerState.Panda panda;
			if (!p.Pandas.TryGetValue(id, out panda))
				p.Pandas[id] = panda = new PlayerState.Panda { Id = id, Level = 1 };
			return panda;
		}

		// The panda keys that SubParsingPandaInfo reads (levelup_type and purchase_type always present) at the given level; 0 = not owned.
		private Dictionary<string, object> PandaJson(PlayerState p, BaseData.Panda def, int level)
		{
			BaseData.PandaLevel now = def.At(level), next = def.At(Math.Min(def.MaxLevel, level + 1));
			Dictionary<string, object> j = J(
				"id", def.Id, "name", def.Name, "description", def.Description, "level", level, "min_level", def.MinLevel, "max_level", def.MaxLevel,
				"levelup_type", now.LvUpType, "levelup_value", now.LvUpValue, "activated", p.ActivePandaId == def.Id,
				"quality", def.Quality, "mission_type", def.MissionType, "mission_count", def.MissionCount, "mission_script", def.MissionScript, "skill_script", def.SkillScript,
				"purchase_type", def.PurchaseType, "purchase_value", def.PurchaseValue,
				"fast_unlock_type", def.FastUnlockType, "fast_unlock_value", def.FastUnlockValue, "fast_unlock_sale", def.FastUnlockSale,
				"order_number", def.OrderNumber, "buyable", def.Buyable, "marketing_sale", def.MarketingSale,
				"effect_type", now.EffectType, "effect_param", now.EffectParam, "level_description", now.Description,
				"effect_type_next", next.EffectType, "effect_param_next", next.EffectParam, "level_description_next", next.Description,
				"attack_damage", now.AttackDamage, "health", now.Health, "fever_damage", now.FeverDamage, "grade", now.Grade,
				"attack_damage_next", next.AttackDamage, "health_next", next.Health, "fever_damage_next", next.FeverDamage, "grade_next", next.Grade,
				"skins", new List<object>());
			if (!string.IsNullOrEmpty(def.CashItemId))
				j["cash_item_id"] = def.CashItemId;
			Dictionary<string, object> choice = J();
			for (int i = 0; i < 3; i++)
			{
				if (string.IsNullOrEmpty(now.ChoiceTypes[i]))
					continue;
				choice["choice_type_" + (i + 1)] = now.ChoiceTypes[i];
				choice["choice_value_" + (i + 1)] = now.ChoiceValues[i];
			}
			if (choice.Count > 0)
				j["choice"] = choice;
			return j;
		}

		private Dictionary<string, object> OwnedPandaJson(PlayerState p, BaseData.Panda def)
		{
			PlayerState.Panda owned;
			return PandaJson(p, def, p.Pandas.TryGetValue(def.Id, out owned) ? owned.Level : 0);
		}

		private object PandaList(Call c)
		{
			List<object> promotions = Data.Promotions.Select(r => (object)J(
				"panda_id", r.PandaId, "skin_id", r.SkinId, "link", r.Link, "order_number", r.OrderNumber, "delay", r.Delay,
				"buyable", r.Buyable, "start_date", r.StartDate, "end_date", r.EndDate)).ToList();
			return J("status", "success_panda", "pandas", Data.Pandas.Select(d => (object)OwnedPandaJson(c.Player, d)).ToList(), "promotion", promotions);
		}

		private object ActivatePanda(Call c)
		{
			string id = c.Get("pandaid");
			if (!c.Player.Pandas.ContainsKey(id))
				return Status("failed_no_panda");
			if (c.Flag("deactivate"))
			{
				if (c.Player.ActivePandaId == id)
					c.Player.ActivePandaId = string.Empty;
			}
			else
				c.Player.ActivePandaId = id;
			return Status("success_panda_activate");
		}

		private object LevelUpPanda(Call c)
		{
			PlayerState p = c.Player;
			BaseData.Panda def = Data.FindPanda(c.Get("pandaid"));
			PlayerState.Panda panda;
			if (def == null || !p.Pandas.TryGetValue(def.Id, out panda))
				return Status("failed_no_panda");
			if (panda.Level >= def.MaxLevel)
				return Status("failed_max_level");
			BaseData.PandaLevel row = def.At(panda.Level);
			string shortOf = Short(p, row.LvUpType, row.LvUpValue);
			if (shortOf != null)
				return Status(shortOf);
			p.AddCurrency(row.LvUpType, -row.LvUpValue);
			panda.Level++;
			return J("status", "success_panda_levelup", "panda", PandaJson(p, def, panda.Level), "player", PlayerJson(p, c.Now));
		}

		// fast=1 pays the fast price (its sale price unless -1, the event price with marketing_sale; for money, a paid purchase of the panda's cash item); otherwise the panda's mission must be met and its price paid.
		private object UnlockPanda(Call c)
		{
			PlayerState p = c.Player;
			BaseData.Panda def = Data.FindPanda(c.Get("pandaid"));
			if (def == null)
				return Status("failed_no_panda");
			if (p.Pandas.ContainsKey(def.Id))
				return Status("failed_already_unlocked");
			string type = def.PurchaseType;
			int price = def.PurchaseValue;
			if (c.Flag("fast"))
			{
				type = def.FastUnlockType;
				price = c.Flag("marketing_sale") && def.MarketingSale > 0 ? def.MarketingSale : def.FastUnlockSale != -1 ? def.FastUnlockSale : def.FastUnlockValue;
			}
			else if (def.MissionType == "userlevel" && p.Level < def.MissionCount)
				return Status("failed_level");
			else if (def.MissionType == "score" && p.AllBestPoint < def.MissionCount)
				return Status("failed_panda_locked");
			if (type == "money" && !p.PaidPandaItems.Remove(def.CashItemId))
				return Status("failed_panda_locked");
			string shortOf = Short(p, type, price);
			if (shortOf != null)
				return Status(shortOf);
			p.AddCurrency(type, -price);
			PlayerState.Panda panda = GetPanda(p, def.Id);
			panda.Level = Math.Max(1, def.MinLevel);
			return J("status", "success_panda_unlock", "panda", PandaJson(p, def, panda.Level), "player", PlayerJson(p, c.Now));
		}

		private object UseLevelUpTicket(Call c)
		{
			PlayerState p = c.Player;
			if (c.Get("target_type") == "skin")
				return Status("failed_no_skin");
			if (p.LevelUpTickets <= 0)
				return Status("failed_no_ticket");
			BaseData.Panda def = Data.FindPanda(c.Get("target_id"));
			PlayerState.Panda panda;
			if (def == null || !p.Pandas.TryGetValue(def.Id, out panda))
				return Status("failed_no_panda");
			if (panda.Level >= def.MaxLevel)
				return Status("failed_max_level");
			p.LevelUpTickets--;
			panda.Level++;
			return J("status", "success_lv_up_tk_use", "panda", PandaJson(p, def, panda.Level), "player", PlayerJson(p, c.Now));
		}

		// Draws one of the base data's pandas: a new one is unlocked, an owned one gains a level, one at max level gives a level-up ticket.
		private object PandaGamble(Call c)
		{
			PlayerState p = c.Player;
			if (Data.Pandas.Count == 0)
				return Status("failed_no_panda");
			int kind;
			string failed = PayGamble(p, c.Get("gamble_type"), Data.PandaGamble, c.Now, null, out kind);
			if (failed != null)
				return Status(failed);
			BaseData.Panda def = Data.Pandas[m_Random.Next(Data.Pandas.Count)];
			PlayerState.Panda panda;
			string rewardType = "panda";
			if (!p.Pandas.TryGetValue(def.Id, out panda))
			{
				panda = GetPanda(p, def.Id);
				panda.Level = Math.Max(1, def.MinLevel);
			}
			else if (panda.Level < def.MaxLevel)
				panda.Level++;
			else
			{
				p.LevelUpTickets++;
				rewardType = "LV_UP_TK";
			}
			string reward = def.Id + "," + panda.Level;
			return J("status", "success_pandagamble_buy", "reward_type", rewardType, "reward_raw", reward, "reward_real", rewardType == "panda" ? reward : string.Empty,
				"reward_cash", 0, "reward_coin", 0, "desc", def.Description, "panda", PandaJson(p, def, panda.Level), "player", PlayerJson(p, c.Now));
		}
	}
}
