// Stand-in for the Disco Panda game server: what it keeps for one player (wallet, energy, level, scores, pandas, pets, mailbox, weekly boxes, PvP record).
using System;
using System.Collections.Generic;

namespace GameServer
{
	public sealed class PlayerState
	{
		public sealed class Panda
		{
			public string Id;
			public int Level;
			public List<string> Skins = new List<string>();
		}

		public sealed class Pet
		{
			public string Id;
			public int Level, Exp;
			public bool HiddenLevelUnlocked;
		}

		// A mailbox entry: a gift (coin, cash, energy, exp) with a text, from the game (admin/sys) or a player (user).
		public sealed class Message
		{
			public string Id, SenderType, SenderName, FriendId, ImageUrl, Text, GiftType;
			public int GiftAmount;
			public long Time;
			public bool Mailbox;
		}

		public readonly string Id;
		public string Nickname = string.Empty, ImageUrl = string.Empty, ClanId = string.Empty, ClanName = string.Empty, ClanImage = string.Empty;
		public int Level = 1, Exp, Coin, Cash;

		// Energy regenerates one per EnergyRegenSeconds up to EnergyMax (gifts and purchases may go above it).
		public int Energy, EnergyMax, EnergyRegenSeconds;
		public long EnergyCountedAt;

		// Point is this week's best score; at the week's turn it becomes LastWeekPoint and new roulette boxes are given.
		public int Point, AllBestPoint, BestPerfectNum, LastWeekPoint;
		public long Week;
		// Set at the week's turn; the next Home brings last week's rank (and does not take the game's week best, which is last week's).
		public bool WeekTurned;
		public int NumGamePlay, NumGameComplete;
		public string Tutorial = string.Empty;
		public bool TutorialFinished, SettingPush = true, MinigameChance, HasSeenPvpTut;
		public int NumPurchased, LevelFirstPurchased, NumGamble1, NumGamble2, LevelUpTickets;
		public string ActivePandaId = string.Empty, BestPandaLog = string.Empty;
		public readonly Dictionary<string, Panda> Pandas = new Dictionary<string, Panda>();
		public readonly Dictionary<string, Pet> Pets = new Dictionary<string, Pet>();
		// Paid real-money cash items of pandas sold for money, each waiting for its panda's unlock.
		public readonly List<string> PaidPandaItems = new List<string>();

		// Pet gamble items held: "petId:itemId" -> count; "petId|setType" -> times the set's reward was taken.
		public readonly Dictionary<string, int> CollectionItems = new Dictionary<string, int>();
		public readonly Dictionary<string, int> CollectionRewards = new Dictionary<string, int>();
		public long LastFreeGamble;

		public readonly List<Message> Messages = new List<Message>();
		public int WeeklyGamble1 = 1, WeeklyGamble2 = 1;
		public long LastLoginDay;
		public int LoginStreak;
		public int ClanScore;
		public int PvpWin, PvpLose, PvpWinningStreak, PvpBestStreak;
		public int NumSendEnergy, NumInvite, NumNudge, ContinueCount;
		public readonly List<string> InvitedFriends = new List<string>();
		public readonly Dictionary<string, long> GiftSentAt = new Dictionary<string, long>();
		public readonly HashSet<string> Rewarded = new HashSet<string>();

		// The hidden shop offer made at the last game start: [coin, cash, time] for offers 1 and 2.
		public int[] HiddenShop = new int[6];

		public PlayerState(string id)
		{
			Id = id;
		}

		public int GetCurrency(string type)
		{
			switch (type)
			{
			case "coin": return Coin;
			case "cash": return Cash;
			case "energy": return Energy;
			default: return 0;
			}
		}

		public void AddCurrency(string type, int amount)
		{
			switch (type)
			{
			case "coin": Coin += amount; break;
			case "cash": Cash += amount; break;
			case "energy": Energy += amount; break;
			case "exp": Exp += amount; break;
			case "lv_up_tk": LevelUpTickets += amount; break;
			}
		}

		// Counts the energy regenerated up to now.
		public void RegenEnergy(long now)
		{
			if (Energy >= EnergyMax || EnergyRegenSeconds <= 0)
			{
				EnergyCountedAt = now;
				return;
			}
			long ticks = (now - EnergyCountedAt) / EnergyRegenSeconds;
			if (ticks <= 0)
				return;
			Energy = (int)Math.Min(EnergyMax, Energy + ticks);
			EnergyCountedAt = Energy >= EnergyMax ? now : EnergyCountedAt + ticks * EnergyRegenSeconds;
		}

		// Seconds to the next energy point (0 when full).
		public int EnergyRemainTime(long now)
		{
			if (Energy >= EnergyMax)
				return 0;
			return (int)Math.Max(0, EnergyRegenSeconds - (now - EnergyCountedAt));
		}
	}
}
