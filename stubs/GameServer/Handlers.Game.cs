// Stand-in for the Disco Panda game server: game start and result (single play and PvP), the in-game hidden shop, bragging.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public sealed partial class Server
	{
		private void AddGameRoutes()
		{
			Add("/game/play/", PlayGame);
			Add("/game/complete/", CompleteGame);
			Add("/pvp/game/play/", PlayGameMulti);
			Add("/pvp/game/complete/", CompletePvP, false);
			Add("/game/hiddenshop/buy/", BuyHiddenItem);
			Add("/game/showoff/", c => J("status", "success_game_showoff", "player", PlayerJson(c.Player, c.Now), "reward", J("cash", 0, "coin", 0, "energy", 0)));
		}

		// One energy a game, plus each chosen pet's use cost at its level; a panda challenge (playmode fever) also costs
		// the panda's fast-unlock price, its sale price when it has one (the price its challenge button shows).
		private object PlayGame(Call c)
		{
			PlayerState p = c.Player;
			int coin = 0, cash = 0;
			if (c.Get("playmode") == "fever")
			{
				BaseData.Panda panda = Data.FindPanda(c.Get("target_panda_id"));
				if (panda == null)
					return Status("failed_no_panda");
				int price = panda.FastUnlockSale != -1 ? panda.FastUnlockSale : panda.FastUnlockValue;
				if (panda.FastUnlockType == "cash") cash += price; else coin += price;
			}
			foreach (string id in c.GetAll("iid"))
			{
				PlayerState.Pet pet;
				BaseData.Pet def = Data.FindPet(id);
				if (def == null || !p.Pets.TryGetValue(id, out pet))
					return Status("failed_locked_item");
				BaseData.PetLevel level = def.At(pet.Level);
				if (level.CostType == "cash") cash += level.Cost; else coin += level.Cost;
			}
			string shortOf = Short(p, "energy", 1) ?? Short(p, "coin", coin) ?? Short(p, "cash", cash);
			if (shortOf != null)
				return Status(shortOf);
			p.Energy -= 1;
			p.Coin -= coin;
			p.Cash -= cash;
			p.NumGamePlay++;
			p.HiddenShop = new[] { 100 * p.Level, 0, 5 + m_Random.Next(6), 0, 1 + p.Level / 5, 10 + m_Random.Next(6) };
			Dictionary<string, object> hiddenShop = J(
				"coin1", p.HiddenShop[0], "cash1", p.HiddenShop[1], "time1", p.HiddenShop[2],
				"coin2", p.HiddenShop[3], "cash2", p.HiddenShop[4], "time2", p.HiddenShop[5],
				"x", m_Random.Next(1, 10), "y", m_Random.Next(1, 10), "z", m_Random.Next(1, 10));
			return J("status", "success_game_play", "player", PlayerJson(p, c.Now), "hiddenshop", hiddenShop);
		}

		// Scores the game: exp and coins by the level's table, the chosen pets' exp, best scores and the clan score.
		private object CompleteGame(Call c)
		{
			PlayerState p = c.Player;
			int point = Math.Max(0, c.Int("point"));
			BaseData.ExpLevel row = Data.ExpAt(p.Level);
			int expValue = row.ExpValue + point / 100;
			int coinReward = row.CoinValue + point / 100;
			int coinBonus = 0;
			PlayerState.Panda active;
			if (p.Pandas.TryGetValue(p.ActivePandaId, out active))
			{
				BaseData.Panda panda = Data.FindPanda(active.Id);
				BaseData.PandaLevel pl = panda != null ? panda.At(active.Level) : null;
				if (pl != null && pl.EffectType == "coin")
					coinBonus = coinReward * pl.EffectParam / 100;
			}
			int prePoint = p.Point;
			bool newRecord = point > p.Point;
			if (point > p.AllBestPoint)
				p.BestPandaLog = p.ActivePandaId;
			p.Point = Math.Max(p.Point, point);
			p.AllBestPoint = Math.Max(p.AllBestPoint, point);
			p.BestPerfectNum = Math.Max(p.BestPerfectNum, c.Int("perfect_num"));
			p.NumGameComplete++;
			p.Coin += coinReward + coinBonus;
			if (p.ClanId.Length > 0)
				p.ClanScore += point / 1000;
			bool levelUp = GainExp(p, expValue);

			// Every pet, as the game rebuilds its pet list from them; the ones used carry their gain.
			List<object> items = new List<object>();
			string[] used = c.GetAll("iid").Distinct().ToArray();
			foreach (BaseData.Pet def in Data.Pets)
			{
				PlayerState.Pet pet;
				if (!used.Contains(def.Id) || !p.Pets.TryGetValue(def.Id, out pet))
				{
					items.Add(PetJson(p, def));
					continue;
				}
				int preLevel = pet.Level;
				int gained = def.At(pet.Level).ExpValue;
				bool petLevelUp = GainPetExp(p, def, pet, gained);
				Dictionary<string, object> info = PetJson(p, def);
				info["prelevel"] = preLevel;
				info["exp_value"] = gained;
				info["levelup"] = petLevelUp;
				items.Add(info);
			}

			Dictionary<string, object> player = PlayerJson(p, c.Now);
			player["point"] = point;
			player["pre_point"] = prePoint;
			player["best_point"] = p.Point;
			player["levelup"] = levelUp;
			player["new_record"] = newRecord;
			player["new_title"] = false;
			player["exp_value"] = expValue;
			player["coin_reward"] = coinReward;
			player["coin_bonus"] = coinBonus;
			player["coin_reward_percent"] = row.CoinRewardPercent;
			player["cash_bonus"] = 0;
			player["score_bonus"] = row.ScoreBonus;
			player["panda_cookiebonus"] = coinBonus;
			return J("status", "success_game_complete", "player", player, "items", items, "unlocked_items", new List<object>());
		}

		private object PlayGameMulti(Call c)
		{
			PlayerState p = c.Player;
			int coin = 0, cash = 0;
			foreach (string id in c.GetAll("piid"))
			{
				Dictionary<string, object> item = PvpItems().FirstOrDefault(i => (string)i["id"] == id);
				if (item == null)
					return Status("failed_no_item");
				if ((string)item["purchase_type"] == "cash") cash += (int)item["purchase_value"]; else coin += (int)item["purchase_value"];
			}
			string shortOf = Short(p, "energy", 1) ?? Short(p, "coin", coin) ?? Short(p, "cash", cash);
			if (shortOf != null)
				return Status(shortOf);
			p.Energy -= 1;
			p.Coin -= coin;
			p.Cash -= cash;
			p.NumGamePlay++;
			if (c.Flag("complete_tut"))
				p.HasSeenPvpTut = true;
			return J("status", "success_game_play", "player", PlayerJson(p, c.Now));
		}

		// Sent by the PvP server for the winner (pid) against rid; dummy "rival" means a match with the AI: the side that is
		// not a player (the AI's own id when it won) is not recorded.
		private object CompletePvP(Call c)
		{
			int win = c.Int("win"), lose = c.Int("lose");
			bool rivalIsDummy = c.Get("dummy") == "rival" && IsPlayerId(c.Pid);
			PlayerState me = IsPlayerId(c.Pid) ? GetOrCreate(c.Pid, c.Now) : new PlayerState(c.Pid);
			PlayerState rival = !rivalIsDummy && IsPlayerId(c.Get("rid")) ? GetOrCreate(c.Get("rid"), c.Now) : new PlayerState(c.Get("rid"));
			int robbed = 10 * win;
			Dictionary<string, object> mine = PvpOutcome(me, win > lose, win == lose, robbed, c.Now);
			Dictionary<string, object> theirs = PvpOutcome(rival, lose > win, win == lose, -robbed, c.Now);
			return J("status", "success_game_complete_pvp", "scores_robbed", robbed, "player", mine, "rival", theirs);
		}

		private Dictionary<string, object> PvpOutcome(PlayerState p, bool won, bool draw, int clanScore, long now)
		{
			int coinReward = won ? 100 : 30, expValue = won ? 50 : 20;
			int prePoint = p.Point;
			if (won)
			{
				p.PvpWin++;
				p.PvpWinningStreak++;
				p.PvpBestStreak = Math.Max(p.PvpBestStreak, p.PvpWinningStreak);
			}
			else if (!draw)
			{
				p.PvpLose++;
				p.PvpWinningStreak = 0;
			}
			p.ClanScore = Math.Max(0, p.ClanScore + clanScore);
			p.Coin += coinReward;
			bool levelUp = GainExp(p, expValue);
			Dictionary<string, object> j = PlayerJson(p, now);
			j["clan_score"] = p.ClanScore;
			j["coin_reward"] = coinReward;
			j["exp_value"] = expValue;
			j["levelup"] = levelUp;
			j["pre_point"] = prePoint;
			j["best_point"] = p.Point;
			j["cash_bonus"] = 0;
			j["coin_bonus"] = 0;
			return j;
		}

		// ino 1 is paid in coins, ino 2 in cash, at the prices offered when the game started.
		private object BuyHiddenItem(Call c)
		{
			PlayerState p = c.Player;
			int ino = c.Int("ino");
			if (ino != 1 && ino != 2)
				return Status("failed_no_item");
			int coin = ino == 1 ? p.HiddenShop[0] : 0, cash = ino == 2 ? p.HiddenShop[4] : 0;
			if (coin == 0 && cash == 0)
				return Status("failed_no_item");
			string shortOf = Short(p, "coin", coin) ?? Short(p, "cash", cash);
			if (shortOf != null)
				return Status(shortOf);
			p.Coin -= coin;
			p.Cash -= cash;
			p.HiddenShop[ino == 1 ? 0 : 4] = 0;
			return J("status", "success_hiddenshop_buy", "player", PlayerJson(p, c.Now), "used_coin", coin, "used_cash", cash);
		}
	}
}
