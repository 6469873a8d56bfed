// Stand-in for the Disco Panda game server: running events (invite missions), mini notices, promotion pictures (LoadFresca), the cookie oven's prizes and the daily attendance lotto.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public sealed partial class Server
	{
		// An event mission: up to three goals (Goals[i] of QuestType counted for the player) each with its reward.
		public sealed class GameEvent
		{
			public string Id, Title, Description = string.Empty, ImageUrl = string.Empty, PageLinkUrl = string.Empty;
			public int QuestType;
			public int[] Goals = new int[0];
			public string[] RewardTypes = new string[0];
			public int[] RewardAmounts = new int[0];
		}

		// A small notice shown on a page (MYWORLD, RESULT, NEXTSTAGE, CoinStore) at x, y: Once, Always or Repeat; Small, Middle or Big.
		public sealed class MiniNotice
		{
			public string Id, Text, Page, Type = "Once", Size = "Middle";
			public float X, Y;
			public bool Active = true;
		}

		// A promotion picture shown on a page with probability Prob (percent); a tap runs Scheme ("action=Reward", "action=Redirect&page=…", a URL).
		public sealed class Promotion
		{
			public int Id, Prob = 100, ShowFrequency, RewardFrequency = 1;
			public string Page, ImageUrl, Scheme;
		}

		// Quest types counted by the server (EventSpecificVariables): invites, nudges, energy sent, games played.
		private const int QuestPlay = 20, QuestInvite = 21, QuestNudge = 22, QuestSendEnergy = 23;

		// The rewards the event answers name: 1 cash, 2 coin, 3 energy, 4 exp.
		private static readonly string[] EventRewardTypes = { null, "cash", "coin", "energy", "exp" };

		// The cookie oven's prizes (coins) and their chance in percent.
		private static readonly int[][] CookieOvenPrizes = { new[] { 100, 60 }, new[] { 300, 30 }, new[] { 1000, 10 } };

		// The attendance lotto's cards: reward type, amount, picture.
		private static readonly object[][] AttendanceCards =
		{
			new object[] { "coin", 100, "UI_Coin_Small" }, new object[] { "coin", 300, "UI_Coin_Small" }, new object[] { "energy", 1, "UI_Energy_On" },
			new object[] { "cash", 1, "UI_Cash_Small" }, new object[] { "coin", 500, "UI_Coin_Small" }
		};

		// The promotion pictures' image (/loadfresca/image/?id=): one white pixel.
		private const string PromotionPicture = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==";

		public readonly List<GameEvent> Events = new List<GameEvent>();
		public readonly List<MiniNotice> MiniNotices = new List<MiniNotice>();
		public readonly List<Promotion> Promotions = new List<Promotion>();

		private void AddEventRoutes()
		{
			Add("/events/achieve/", AchieveEvent);
			Add("/loadfresca/image/", c => Convert.FromBase64String(PromotionPicture), false);
			Add("/mininotice/", c => J("status", "success_mininoti", "mininoti", MiniNotices.Select(n => (object)J(
				"id", n.Id, "text", n.Text, "x", n.X, "y", n.Y, "activation", n.Active ? "T" : "F", "size", n.Size, "type", n.Type, "page", n.Page)).ToList()));
		}

		// The events as init lists them, with the goals the player has been rewarded for.
		private List<object> EventsJson(PlayerState p, long now)
		{
			List<object> list = new List<object>();
			foreach (GameEvent e in Events)
			{
				Dictionary<string, object> j = J("id", e.Id, "title", e.Title, "description", e.Description, "image_url", e.ImageUrl, "pagelink_url", e.PageLinkUrl,
					"datetime_begin", DateText(now - 86400), "datetime_end", DateText(now + 7 * 86400), "quest_type", e.QuestType);
				for (int i = 0; i < e.Goals.Length; i++)
				{
					string n = i == 0 ? string.Empty : (i + 1).ToString();
					j["quest" + n + "_param1"] = e.Goals[i];
					j["reward" + n + "_type"] = Array.IndexOf(EventRewardTypes, e.RewardTypes[i]);
					j["reward" + n + "_amount"] = e.RewardAmounts[i];
					j["received" + n] = p != null && p.Rewarded.Contains("event:" + e.Id + ":" + (i + 1));
				}
				list.Add(j);
			}
			return list;
		}

		// The promotion pictures as init lists them.
		private List<object> PromotionsJson()
		{
			return Promotions.Select(f => (object)J("id", f.Id, "image_URL", f.ImageUrl, "page", f.Page, "prob", f.Prob, "scheme", f.Scheme,
				"show_frequency", f.ShowFrequency, "reward_frequency", f.RewardFrequency)).ToList();
		}

		private static List<object> CookieOvenJson()
		{
			return CookieOvenPrizes.Select(c => (object)J("reward_type", "coin", "reward_amount", c[0], "probability", c[1])).ToList();
		}

		// GET /events/achieve/?eid=&num= : the reward of goal num once the player's count has reached it.
		private object AchieveEvent(Call c)
		{
			PlayerState p = c.Player;
			GameEvent e = Events.FirstOrDefault(x => x.Id == c.Get("eid"));
			int num = c.Int("num");
			if (e == null || num < 1 || num > e.Goals.Length)
				return Status("failed_event_does_not_exist");
			string key = "event:" + e.Id + ":" + num;
			if (p.Rewarded.Contains(key))
				return Status("failed_already_achieved");
			int count = e.QuestType == QuestInvite ? p.NumInvite : e.QuestType == QuestNudge ? p.NumNudge
				: e.QuestType == QuestSendEnergy ? p.NumSendEnergy : e.QuestType == QuestPlay ? p.NumGamePlay : 0;
			if (count < e.Goals[num - 1])
				return Status("failed_not_achieved");
			p.Rewarded.Add(key);
			string type = e.RewardTypes[num - 1];
			int amount = e.RewardAmounts[num - 1];
			if (type == "exp")
				GainExp(p, amount);
			else
				p.AddCurrency(type, amount);
			return J("status", "success_events_achieve", "player", PlayerJson(p, c.Now), "reward", J(type, amount));
		}

		// The first Home of a day counts the days logged in one after another; from the second, the player gets that
		// many lotto chances less one (up to three), the cards are dealt and the chances' cards are credited.
		private void Attendance(PlayerState p, long now, Dictionary<string, object> answer)
		{
			long day = now / 86400;
			if (day == p.LastLoginDay)
				return;
			p.LoginStreak = day == p.LastLoginDay + 1 ? p.LoginStreak + 1 : 1;
			p.LastLoginDay = day;
			int chances = Math.Min(p.LoginStreak - 1, 3);
			if (chances <= 0)
				return;
			List<object[]> cards = AttendanceCards.OrderBy(x => m_Random.Next()).ToList();
			for (int i = 0; i < chances; i++)
				p.AddCurrency((string)cards[i][0], (int)cards[i][1]);
			answer["gamble_count"] = chances;
			answer["gamble_data"] = cards.Select((x, i) => (object)J("type_id", i + 1, "reward_type", x[0], "reward_amount", x[1], "asset_name", x[2])).ToList();
			answer["player"] = PlayerJson(p, now);
		}
	}
}
