// Stand-in for the Disco Panda game server: time, login (init, home), user sync and spending, settings, profiles, rankings and clans, small rewards.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
	public sealed partial class Server
	{
		// The currency of last week's top-three reward: coin, cash or energy (no game data names it).
		public string WeekRankReward = "coin";

		private void AddUserRoutes()
		{
			Add("/server/unixtime/", c => J("status", "success_server_unixtime", "server_unixtime", c.Now), false);
			Add("/init/", Init, false);
			Add("/home/", Home);
			Add("/user/sync/", c => { ApplySync(c); return J("status", "success_user_sync", "player", PlayerJson(c.Player, c.Now)); });
			Add("/user/consume/", Consume);
			Add("/reset/player/", c => { m_Players.Remove(c.Player.Id); return Status("success_reset_player"); });
			Add("/finish_tutorial/", c => { c.Player.TutorialFinished = true; return J("status", "success_finish_tutorial", "player", PlayerJson(c.Player, c.Now)); });
			Add("/settings/push/", c => { c.Player.SettingPush = c.Get("push") != "0"; return Status("success_settings_push"); });
			Add("/profile/", Profile);
			Add("/profiles/", Profiles);
			Add("/rank/", c => J("status", "success_rank", "friends", RankList(c, p => p.Point)));
			Add("/frieds/", c => J("status", "success_frieds", "friends", RankList(c, p => p.Point)));
			Add("/clanrank/", ClanRank);
			Add("/contrank/", ContributeRank);
			Add("/review/", c => J("status", "success_review", "reviews", c.Player.Rewarded.Where(r => r.StartsWith("review:")).Select(r => (object)r.Substring(7)).ToList()));
			Add("/review/reward/get/", c => Reward(c, "review:" + c.Get("os"), "success_review_reward_get", "cash", 5));
			Add("/marketingreward/get/", c => Reward(c, "marketing:" + c.Get("eid"), "success_marketingevents", "coin", 100));
			Add("/loadfresca/reward/", c => Reward(c, "loadfresca:" + c.Get("eid"), "success_loadfresca_reward", "coin", 100, "failed_already_used"));
			Add("/event/obnenix/reward/", ObnenixEvent);
			Add("/temp/get/coin/", c => { c.Player.Coin += Math.Max(0, c.Int("coin")); return J("status", "success_temp_get_coin", "player", PlayerJson(c.Player, c.Now)); });
			Add("/minigame/chance/consume/", c => { c.Player.MinigameChance = false; return Status("success"); });
			Add("/continuecount/", c => J("status", "success", "player", J("continue_count", c.Player.ContinueCount, "gamble_count", 0, "gamble_data", new List<object>())));
		}

		private object Init(Call c)
		{
			List<object> dataVersions = new List<object>();
			foreach (string[] pair in new[] { new[] { "pushkakaomessage", "PushObnenixMessage" }, new[] { "chainscore", "ChainScore" }, new[] { "perfectbonus", "PerfectBonus" }, new[] { "feverpatternperfectscore", "FeverPatternPerfectScore" } })
			{
				if (Data.Sheets.ContainsKey(pair[1]))
					dataVersions.Add(J("id", pair[0], "version", BaseData.Sha1(Data.Sheets[pair[1]]).Substring(0, 8)));
			}
			Dictionary<string, object> fever = null;
			foreach (string[] r in Data.Rows("FeverMode"))
				fever = J("total_point", Num(r[0]), "normal_increase", Num(r[1]), "normal_decrease", Num(r[2]), "normal_perfect_increase", Num(r[3]), "fever_increase", Num(r[4]), "fever_decrease", Num(r[5]), "fever_perfect_increase", Num(r[6]));
			Dictionary<string, object> pointRule = null;
			foreach (string[] r in Data.Rows("NSPointRule"))
				pointRule = J("normal_perfect_operator", r[0], "normal_perfect_bonus", Num(r[1]), "fever_perfect_operator", r[2], "fever_perfect_bonus", Num(r[3]), "perfect_combo_operator", r[4], "perfect_combo", Num(r[5]));

			PlayerState p = IsPlayerId(c.Pid) ? GetOrCreate(c.Pid, c.Now) : null;
			Dictionary<string, object> answer = J(
				"status", "success_init", "on_maintenance", false, "server_unixtime", c.Now, "daily_invite_limit", 20,
				"notices", NoticesJson(), "events", EventsJson(p, c.Now), "data_versions", dataVersions,
				"game_settings", Data.Rows("GameSetting").Select(r => (object)J("id", Num(r[0]), "value", r[1])).ToList(),
				"in_game_conditions", Data.Rows("InGameCondition").Select(r => (object)J("id", Num(r[0]), "condition_item_id", r[1], "condition_type", r[2], "value", r[3], "count", Num(r[4]), "last_dance_score", r[5])).ToList(),
				"recharge_settings", Data.Rows("RechargeSetting").Select(r => (object)J("id", r[0], "reward_type", r[3], "reward_amount", Num(r[4]))).ToList(),
				"cookieoven_settings", CookieOvenJson(), "client_versions", ClientVersionsJson(), "loadfresca", PromotionsJson(),
				"review_reward", J("cash", 5));
			if (p != null && p.LastFreeGamble > 0)
				answer["date_last_gamble"] = DateText(p.LastFreeGamble);
			if (fever != null)
			{
				answer["fevermode"] = fever;
				answer["minifevermode"] = fever;
			}
			if (pointRule != null)
				answer["pointrule"] = pointRule;
			return answer;
		}

		private object Home(Call c)
		{
			PlayerState p = c.Player;
			if (c.Has("nickname") && c.Get("nickname").Length > 0) p.Nickname = c.Get("nickname");
			if (c.Has("image_url")) p.ImageUrl = c.Get("image_url");
			if (c.Has("clanid")) p.ClanId = c.Get("clanid");
			if (c.Has("clan_name")) p.ClanName = c.Get("clan_name");
			if (c.Has("clan_img")) p.ClanImage = c.Get("clan_img");
			ApplySync(c);

			List<PlayerState> friends = Friends(c);
			friends.ForEach(f => TurnWeek(f, c.Now));
			List<object> friendList = new List<object>();
			foreach (PlayerState f in friends)
			{
				Dictionary<string, object> entry = J("id", f.Id, "all_best_point", f.AllBestPoint, "level", f.Level, "point", f.Point);
				if (f != p)
				{
					int wait = GiftWait(p, f.Id, c.Now);
					entry["remain_time"] = wait;
					entry["can_gift"] = wait == 0;
				}
				if (f.BestPandaLog.Length > 0)
					entry["best_panda_log"] = f.BestPandaLog;
				string[] title = Data.Rows("TitleData").FirstOrDefault(r => f.AllBestPoint >= BaseData.Int(r, 7) && (BaseData.Int(r, 8) < 0 || f.AllBestPoint <= BaseData.Int(r, 8)));
				if (title != null)
					entry["badge_asset_name"] = title[3];
				friendList.Add(entry);
			}
			// The first Home after the player's week has turned brings last week's rank among these friends; a top-three
			// place with a score is paid 3000, 2000 or 1000 in WeekRankReward's currency.
			Dictionary<string, object> weekRank = null;
			if (p.WeekTurned)
			{
				p.WeekTurned = false;
				List<PlayerState> lastWeek = friends.OrderByDescending(f => f.LastWeekPoint).ToList();
				int rank = lastWeek.IndexOf(p) + 1;
				weekRank = J(
					"friends", lastWeek.Select(f => (object)J("id", f.Id, "point", f.LastWeekPoint)).ToList(), "rank", rank,
					"weekly_gamble_box", J("type1", p.WeeklyGamble1, "type2", p.WeeklyGamble2));
				if (p.LastWeekPoint > 0 && rank <= 3)
				{
					int amount = 4000 - 1000 * rank;
					p.AddCurrency(WeekRankReward, amount);
					weekRank["reward"] = J(WeekRankReward, amount);
				}
			}

			Dictionary<string, object> answer = J(
				"status", "success_home", "current_datetime", DateText(c.Now), "time_next_rank", SecondsToNextWeek(c.Now),
				"regen_time", p.EnergyRegenSeconds, "player", PlayerJson(p, c.Now), "friends", friendList,
				"gamble_count", 0, "continue_count", p.ContinueCount, "choco_count", 0, "new_title", false,
				"num_invite_today", p.NumInvite, "bjgift_availability", false, "bjinvite_availability", false);
			if (weekRank != null)
				answer["week_rank"] = weekRank;
			PlayerState.Panda active;
			if (p.Pandas.TryGetValue(p.ActivePandaId, out active))
				answer["panda"] = PandaJson(p, Data.FindPanda(active.Id), active.Level);
			if (p.ClanId.Length > 0)
			{
				answer["week_rank_clan"] = J(
					"rank", 1, "weekly_gamble_box_clan", J("type1", 0, "type2", 0),
					"rank_lastweek", new List<object>(), "contrank_lastweek", new List<object>(),
					"my_clan", J("clan_id", p.ClanId, "clan_name", p.ClanName, "clan_img", p.ClanImage, "score", ClanMembers(p.ClanId).Sum(m => m.ClanScore)));
			}
			Attendance(p, c.Now, answer);
			return answer;
		}

		// The local user data that the game's IXNEBEX layer sends with User.Home and User.Sync.
		private void ApplySync(Call c)
		{
			PlayerState p = c.Player;
			if (c.Has("nickname") && c.Get("nickname").Length > 0) p.Nickname = c.Get("nickname");
			if (c.Has("level")) p.Level = Math.Max(1, c.Int("level"));
			if (c.Has("exp")) p.Exp = c.Int("exp");
			if (c.Has("coin")) p.Coin = c.Int("coin");
			if (c.Has("energy"))
			{
				p.Energy = c.Int("energy");
				p.EnergyCountedAt = c.Now;
			}
			if (c.Has("point") && !p.WeekTurned) p.Point = c.Int("point");
			if (c.Has("all_best_point")) p.AllBestPoint = c.Int("all_best_point");
			if (c.Has("best_perfect_num")) p.BestPerfectNum = c.Int("best_perfect_num");
			if (c.Has("num_game_complete")) p.NumGameComplete = c.Int("num_game_complete");
			if (c.Has("tutorial")) p.Tutorial = c.Get("tutorial");
			foreach (string entry in c.Get("pandas").Split('|'))
			{
				string[] parts = entry.Split(':');
				int level;
				if (parts.Length >= 2 && Data.FindPanda(parts[0]) != null && int.TryParse(parts[1], out level) && level >= 1)
					GetPanda(p, parts[0]).Level = level;
			}
			if (c.Get("panda_id").Length > 0 && p.Pandas.ContainsKey(c.Get("panda_id")))
				p.ActivePandaId = c.Get("panda_id");
			foreach (string entry in c.Get("pets").Split('|'))
			{
				string[] parts = entry.Split(':');
				int level, exp;
				if (parts.Length >= 3 && Data.FindPet(parts[0]) != null && int.TryParse(parts[1], out level) && int.TryParse(parts[2], out exp))
				{
					PlayerState.Pet pet = GetPet(p, parts[0]);
					pet.Level = Math.Max(1, level);
					pet.Exp = exp;
				}
			}
		}

		private object Consume(Call c)
		{
			int cash = Math.Max(0, c.Int("cash")), coin = Math.Max(0, c.Int("coin"));
			string shortOf = Short(c.Player, "cash", cash) ?? Short(c.Player, "coin", coin);
			if (shortOf != null)
				return Status(shortOf);
			c.Player.Cash -= cash;
			c.Player.Coin -= coin;
			return J("status", "success_user_consume", "player", PlayerJson(c.Player, c.Now));
		}

		private object Profile(Call c)
		{
			PlayerState f;
			if (!m_Players.TryGetValue(c.Get("fid"), out f))
				return Status("failed_friend_does_not_exist");
			Dictionary<string, object> player = J(
				"nickname", f.Nickname, "level", f.Level, "point", f.Point, "all_best_point", f.AllBestPoint,
				"pvp_win", f.PvpWin, "pvp_best_streak", f.PvpBestStreak, "pvp_winning_streak", f.PvpWinningStreak,
				"num_rank_1", 0, "num_rank_2", 0, "num_rank_3", 0);
			return J("status", "success_profile", "player", player);
		}

		private object Profiles(Call c)
		{
			List<object> list = new List<object>();
			foreach (PlayerState f in Friends(c))
			{
				if (f == c.Player)
					continue;
				int wait = GiftWait(c.Player, f.Id, c.Now);
				list.Add(J("id", f.Id, "all_best_point", f.AllBestPoint, "level", f.Level, "remain_time", wait, "can_gift", wait == 0));
			}
			return J("status", "success_profiles", "friends", list);
		}

		private List<object> RankList(Call c, Func<PlayerState, int> score)
		{
			return Friends(c).OrderByDescending(score).Select(f => (object)J("id", f.Id, "point", score(f))).ToList();
		}

		private object ClanRank(Call c)
		{
			List<object> ranks = m_Players.Values.Where(m => m.ClanId.Length > 0).GroupBy(m => m.ClanId)
				.Select(g => new { Id = g.Key, First = g.First(), Score = g.Sum(m => m.ClanScore) })
				.OrderByDescending(x => x.Score)
				.Select(x => (object)J("clan_id", x.Id, "clan_name", x.First.ClanName, "clan_img", x.First.ClanImage, "score", x.Score)).ToList();
			string clan = c.Get("clanid").Length > 0 ? c.Get("clanid") : c.Player.ClanId;
			Dictionary<string, object> answer = J("status", "success_clanrank", "clan_rank", ranks, "time_next_rank", SecondsToNextWeek(c.Now));
			if (clan.Length > 0)
				answer["my_clan"] = J("clan_id", clan, "clan_name", c.Player.ClanName, "clan_img", c.Player.ClanImage, "score", ClanMembers(clan).Sum(m => m.ClanScore));
			return answer;
		}

		private object ContributeRank(Call c)
		{
			string clan = c.Get("clanid").Length > 0 ? c.Get("clanid") : c.Player.ClanId;
			List<object> rank = ClanMembers(clan).OrderByDescending(m => m.ClanScore)
				.Select(m => (object)J("id", m.Id, "nickname", m.Nickname, "img_url", m.ImageUrl, "score", m.ClanScore, "point", m.Point, "can_gift", "true")).ToList();
			return J("status", "success_contrank", "rank", rank, "me", J("score", c.Player.ClanScore));
		}

		private object ObnenixEvent(Call c)
		{
			string key = "obnenix:" + c.Get("eventid");
			if (c.Player.Rewarded.Contains(key))
				return Status("failed_already_achieved");
			c.Player.Rewarded.Add(key);
			c.Player.Coin += 100;
			Dictionary<string, object> player = PlayerJson(c.Player, c.Now);
			player["obnenix_event_rewarded"] = c.Get("eventid");
			return J("status", "success", "player", player);
		}

		// A one-time reward: the first call credits it, later calls answer repeatStatus.
		private object Reward(Call c, string key, string status, string type, int amount, string repeatStatus = "failed_already_achieved")
		{
			if (c.Player.Rewarded.Contains(key))
				return Status(repeatStatus);
			c.Player.Rewarded.Add(key);
			c.Player.AddCurrency(type, amount);
			return J("status", status, "player", PlayerJson(c.Player, c.Now), "reward", J(type, amount));
		}

		// The caller and the players it names (fids form field "a|b|c", or repeated fid) that the server has seen.
		private List<PlayerState> Friends(Call c)
		{
			List<PlayerState> list = new List<PlayerState> { c.Player };
			List<string> ids = new List<string>(c.GetAll("fid"));
			ids.AddRange(c.Get("fids").Split(new[] { '|', ',' }, StringSplitOptions.RemoveEmptyEntries));
			foreach (string id in ids)
			{
				PlayerState f;
				if (m_Players.TryGetValue(id, out f) && !list.Contains(f))
					list.Add(f);
			}
			return list;
		}

		private IEnumerable<PlayerState> ClanMembers(string clanId)
		{
			return m_Players.Values.Where(m => clanId.Length > 0 && m.ClanId == clanId);
		}

		private static string DateText(long unix)
		{
			return DateTime.UnixEpoch.AddSeconds(unix).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
		}

		// Weeks turn on Monday 00:00 UTC.
		private static long SecondsToNextWeek(long unix)
		{
			DateTime now = DateTime.UnixEpoch.AddSeconds(unix);
			int days = ((int)DayOfWeek.Monday - (int)now.DayOfWeek + 7) % 7;
			DateTime next = now.Date.AddDays(days == 0 ? 7 : days);
			return (long)(next - now).TotalSeconds;
		}

		private static object Num(string text)
		{
			double d;
			if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				return text;
			return d == Math.Floor(d) && Math.Abs(d) < int.MaxValue ? (object)(int)d : d;
		}
	}
}
