// Stand-in for the Disco Panda game server: the base data it answers from (pets, pandas, levels, shop items, gambles), read from the game's base data sheets when a folder is given, else a small built-in set with the same ids.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace GameServer
{
	public sealed class BaseData
	{
		public sealed class PetLevel
		{
			public int Level, Cost, Param, ExpMin, ExpMax, ExpValue, RewardAmount, LoseRewardAmount, PvpParam, PvpCost;
			public string CostType, RewardType, LoseRewardType;
		}

		public sealed class Pet
		{
			public string Id, Name, UnlockType;
			public int MaxLevel, UnlockAmount, HiddenLevel, MarketingSale;
			public List<PetLevel> Levels = new List<PetLevel>();

			public PetLevel At(int level)
			{
				PetLevel best = Levels.FirstOrDefault();
				foreach (PetLevel l in Levels)
				{
					if (l.Level <= level)
						best = l;
				}
				return best ?? new PetLevel { Level = level, CostType = "coin", ExpMax = 100 };
			}
		}

		public sealed class PandaLevel
		{
			public int Level, LvUpValue, EffectParam, AttackDamage, Health, FeverDamage, Grade;
			public string LvUpType, EffectType, Description;
			public string[] ChoiceTypes = new string[3];
			public int[] ChoiceValues = new int[3];
		}

		public sealed class Panda
		{
			public string Id, MissionType, PurchaseType, FastUnlockType, Quality, Name, Description, MissionScript, SkillScript, CashItemId;
			public int MinLevel, MaxLevel, MissionCount, PurchaseValue, FastUnlockValue, FastUnlockSale, OrderNumber, MarketingSale;
			public bool Buyable;
			public List<PandaLevel> Levels = new List<PandaLevel>();

			public PandaLevel At(int level)
			{
				PandaLevel best = Levels.FirstOrDefault();
				foreach (PandaLevel l in Levels)
				{
					if (l.Level <= level)
						best = l;
				}
				return best ?? new PandaLevel { Level = level, LvUpType = "coin" };
			}
		}

		public sealed class ExpLevel
		{
			public int Level, ExpMin, ExpMax, ScoreBonus, RewardAmount, CoinValue, CoinRewardPercent, ExpValue;
			public string RewardType;
		}

		// One shop row: cash items (real money), coin items and energy items (paid in cash).
		public sealed class ShopItem
		{
			public string Id;
			public int Cost, SaleCost, Amount, Bonus;
			public bool Sale;

			public int Price { get { return Sale ? SaleCost : Cost; } }
		}

		public sealed class GambleCost
		{
			public string CostType;
			public int Cost, DiscountCost;
			public bool Discount;

			public int Price { get { return Discount ? DiscountCost : Cost; } }
		}

		public sealed class GambleItem
		{
			public int Id, PetId, ItemId, Limit, Amount, Weight;
			public string SetType, ItemName, ItemDesc, AssetName, ItemType;
		}

		public sealed class CollectionSet
		{
			public string PetId, SetName, SetType, RewardType, AgainRewardType;
			public int[] ItemIds = new int[3]; // the set's items (a set may have fewer than three; empty cells are left out)
			public int RewardAmount, AgainRewardAmount;
		}

		public sealed class Promotion
		{
			public string PandaId, SkinId, Link, StartDate, EndDate;
			public int OrderNumber, Delay;
			public bool Buyable;
		}

		public readonly List<Pet> Pets = new List<Pet>();
		public readonly List<Panda> Pandas = new List<Panda>();
		public readonly List<ExpLevel> Exp = new List<ExpLevel>();
		public readonly List<ShopItem> CashItems = new List<ShopItem>();
		public readonly List<ShopItem> CoinItems = new List<ShopItem>();
		public readonly List<ShopItem> EnergyItems = new List<ShopItem>();
		public readonly GambleCost[] PetGamble = new GambleCost[2];
		public readonly GambleCost[] PandaGamble = new GambleCost[2];
		public readonly List<GambleItem> GambleItems = new List<GambleItem>();
		public readonly List<CollectionSet> CollectionSets = new List<CollectionSet>();
		public readonly List<Promotion> Promotions = new List<Promotion>();
		public int EnergyMax = 5;
		public int EnergyRegenSeconds = 480;

		// Sheet name (file name without .txt) -> file bytes, as the sheet sync serves them.
		public readonly SortedDictionary<string, byte[]> Sheets = new SortedDictionary<string, byte[]>(StringComparer.Ordinal);

		public BaseData(string folder)
		{
			if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
			{
				foreach (string file in Directory.GetFiles(folder, "*.txt"))
					Sheets[Path.GetFileNameWithoutExtension(file)] = File.ReadAllBytes(file);
			}

			foreach (string[] r in Rows("GameItem"))
				Pets.Add(new Pet { Id = r[0], Name = r[1], MaxLevel = Int(r, 2), UnlockType = r[3], UnlockAmount = Int(r, 4), HiddenLevel = Int(r, 5), MarketingSale = Int(r, 6) });
			foreach (string[] r in Rows("GameItemLevel"))
			{
				Pet pet = Pets.FirstOrDefault(p => p.Id == r[0]);
				if (pet != null)
					pet.Levels.Add(new PetLevel { CostType = r[1], Cost = Int(r, 2), Level = Int(r, 3), Param = Int(r, 4), ExpMin = Int(r, 5), ExpMax = Int(r, 6), ExpValue = Int(r, 7), RewardType = r[8], RewardAmount = Int(r, 9), LoseRewardType = r[10], LoseRewardAmount = Int(r, 11), PvpParam = Int(r, 12), PvpCost = Int(r, 13) });
			}
			foreach (string[] r in Rows("Panda"))
				Pandas.Add(new Panda { Id = r[0], MinLevel = Int(r, 1), MaxLevel = Int(r, 2), MissionType = r[3], MissionCount = Int(r, 4), PurchaseType = r[5], PurchaseValue = Int(r, 6), FastUnlockType = r[7], FastUnlockValue = Int(r, 8), FastUnlockSale = Int(r, 9), Quality = r[10], Name = r[11], Description = r[12], MissionScript = r[13], SkillScript = r[14], OrderNumber = Int(r, 15), Buyable = r[16] == "T", CashItemId = r[17], MarketingSale = Int(r, 18) });
			foreach (string[] r in Rows("PandaLevelInfo"))
			{
				Panda panda = Pandas.FirstOrDefault(p => p.Id == r[1]);
				if (panda == null)
					continue;
				PandaLevel level = new PandaLevel { Level = Int(r, 2), LvUpType = r[3], LvUpValue = Int(r, 4), EffectType = r[5], EffectParam = Int(r, 6), AttackDamage = Int(r, 16), Health = Int(r, 17), FeverDamage = Int(r, 18), Description = r[19], Grade = Int(r, 20) };
				for (int i = 0; i < 3; i++)
				{
					level.ChoiceTypes[i] = r[7 + i * 2];
					level.ChoiceValues[i] = Int(r, 8 + i * 2);
				}
				panda.Levels.Add(level);
			}
			foreach (string[] r in Rows("EXP"))
				Exp.Add(new ExpLevel { Level = Int(r, 0), ExpMin = Int(r, 1), ExpMax = Int(r, 2), ScoreBonus = Int(r, 3), RewardType = r[4], RewardAmount = Int(r, 5), CoinValue = Int(r, 6), CoinRewardPercent = Int(r, 7), ExpValue = Int(r, 8) });
			foreach (string[] r in Rows("CashItem"))
				CashItems.Add(new ShopItem { Id = r[0], Cost = Int(r, 1), SaleCost = Int(r, 2), Amount = Int(r, 3), Bonus = Int(r, 4), Sale = r[5] == "T" });
			foreach (string[] r in Rows("CoinItem"))
				CoinItems.Add(new ShopItem { Id = r[0], Amount = Int(r, 1), Cost = Int(r, 2), Sale = r[3] == "T", SaleCost = Int(r, 4), Bonus = Int(r, 5) });
			foreach (string[] r in Rows("EnergyItem"))
				EnergyItems.Add(new ShopItem { Id = r[0], Cost = Int(r, 1), SaleCost = Int(r, 2), Amount = Int(r, 3), Sale = r[4] == "T" });
			ReadGamble("NSPetGamble", PetGamble);
			ReadGamble("NSPandaGamble", PandaGamble);
			foreach (string[] r in Rows("PetGambleItem"))
				GambleItems.Add(new GambleItem { Id = Int(r, 0), PetId = Int(r, 1), SetType = r[2], ItemId = Int(r, 3), Limit = Int(r, 4), Amount = Int(r, 5), ItemName = r[6], ItemDesc = r[7], AssetName = r[8], ItemType = r[9], Weight = Int(r, 10) });
			foreach (string[] r in Rows("PetGambleCollection"))
				CollectionSets.Add(new CollectionSet { PetId = r[1], SetName = r[2], SetType = r[3], ItemIds = new[] { Int(r, 4), Int(r, 5), Int(r, 6) }.Where(id => id > 0).ToArray(), RewardType = r[7], RewardAmount = Int(r, 8), AgainRewardType = r[9], AgainRewardAmount = Int(r, 10) });
			foreach (string[] r in Rows("Promotion"))
				Promotions.Add(new Promotion { PandaId = r[1], SkinId = r[2], Link = r[3], OrderNumber = Int(r, 4), Delay = Int(r, 5), Buyable = r[6] == "T", StartDate = r[7], EndDate = r[8] });
			foreach (string[] r in Rows("RechargeSetting"))
			{
				if (r[1] == "energy")
				{
					EnergyRegenSeconds = Int(r, 2) * 60;
					EnergyMax = Int(r, 5);
				}
			}
		}

		public ExpLevel ExpAt(int level)
		{
			ExpLevel best = Exp[0];
			foreach (ExpLevel e in Exp)
			{
				if (e.Level <= level)
					best = e;
			}
			return best;
		}

		public Pet FindPet(string id) { return Pets.FirstOrDefault(p => p.Id == id); }

		public Panda FindPanda(string id) { return Pandas.FirstOrDefault(p => p.Id == id); }

		// Lower-case hex SHA-1 of the sheet's bytes, as the game computes it for its stored copy.
		public static string Sha1(byte[] bytes)
		{
			return Convert.ToHexString(SHA1.HashData(bytes)).ToLowerInvariant();
		}

		private void ReadGamble(string sheet, GambleCost[] costs)
		{
			string[] r = Rows(sheet).First();
			for (int i = 0; i < 2; i++)
				costs[i] = new GambleCost { CostType = r[i * 4], Cost = Int(r, i * 4 + 1), Discount = r[i * 4 + 2] == "T", DiscountCost = Int(r, i * 4 + 3) };
		}

		// The rows of a tab-separated sheet (header line skipped, at least 24 cells each), from the folder or else the built-in set.
		public IEnumerable<string[]> Rows(string sheet)
		{
			string text;
			byte[] bytes;
			if (Sheets.TryGetValue(sheet, out bytes))
				text = System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
			else
				text = Defaults.ContainsKey(sheet) ? Defaults[sheet] : string.Empty;
			string[] lines = text.Replace("\r", string.Empty).Split('\n');
			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Trim().Length == 0)
					continue;
				string[] cells = lines[i].Split('\t');
				if (cells.Length < 24)
					Array.Resize(ref cells, 24);
				for (int c = 0; c < cells.Length; c++)
					cells[c] = (cells[c] ?? string.Empty).Trim();
				yield return cells;
			}
		}

		public static int Int(string[] r, int i)
		{
			double d;
			return double.TryParse(r[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? (int)d : 0;
		}

		// A small set with the ids of the game's base data, used when no sheet folder is given.
		private static readonly Dictionary<string, string> Defaults = new Dictionary<string, string>
		{
			{ "GameItem", "id\tName\tmax level\tunlockType\tAmount\thiddenLevel\tMarketingSale\n101\tChick\t3\tcoin\t1000\t4\t0\n201\tChipmunk\t3\tcoin\t2000\t4\t0\n401\tCat\t3\tcash\t5\t4\t0" },
			{ "GameItemLevel", "ID\tResourceType\tCost\tPetLv\tPetParam\tExpMin\tExpMax\tExpValue\tRewardType\tRewardAmount\tLoseRewardType\tLoseRewardAmount\tPvPPetParam\tPvPCost\n"
				+ "101\tcoin\t100\t1\t2\t0\t100\t25\texp\t10\tcoin\t50\t2\t1\n101\tcoin\t200\t2\t3\t100\t200\t30\texp\t20\tcoin\t100\t3\t2\n101\tcoin\t300\t3\t4\t200\t300\t35\texp\t30\tcoin\t150\t4\t3\n101\tcoin\t400\t4\t6\t300\t400\t40\texp\t40\tcoin\t200\t6\t4\n"
				+ "201\tcoin\t100\t1\t2\t0\t100\t25\texp\t10\tcoin\t50\t2\t1\n201\tcoin\t200\t2\t3\t100\t200\t30\texp\t20\tcoin\t100\t3\t2\n201\tcoin\t300\t3\t4\t200\t300\t35\texp\t30\tcoin\t150\t4\t3\n"
				+ "401\tcash\t1\t1\t2\t0\t100\t25\texp\t10\tcoin\t50\t2\t1\n401\tcash\t1\t2\t3\t100\t200\t30\texp\t20\tcoin\t100\t3\t2\n401\tcash\t2\t3\t4\t200\t300\t35\texp\t30\tcoin\t150\t4\t3" },
			{ "Panda", "ID\tMinLevel\tMaxLevel\tMissionType\tMissionCount\tPurchaseType\tPurchaseValue\tFastUnlockType\tFastUnlockValue\tFastUnlockSale\tQuality\tPandaName\tPandaDesc\tMissionScript\tSkillScript\tOrderNumber\tBuyable\tCashItemIID\tMarketingSale\tPeriod\n"
				+ "1101\t1\t3\tuserlevel\t2\tcoin\t0\tcash\t5\t4\tnormal\t20001\tThe first dancer.\t20002\tScore up\t1\tF\t\t0\t-1\n1102\t1\t3\tscore\t100000\tcoin\t5000\tcash\t10\t8\trare\t20011\tLoves parties.\t20012\tLonger play\t2\tT\t\t0\t-1" },
			{ "PandaLevelInfo", "ID\tPanda ID\tPandaLv\tLvUpType\tLvUpValue\tEffectType\tEffectParam\tChoiceType1\tChoiceValue1\tChoiceType2\tChoiceValue2\tChoiceType3\tChoiceValue3\tChoiceProb1\tChoiceProb2\tChoiceProb3\tAttackDamage\tHealth\tFeverDamage\tDescription\tGrade\n"
				+ "1\t1101\t1\tcoin\t1000\tscore\t5\t\t-1\t\t-1\t\t-1\t-1\t-1\t-1\t10\t100\t20\t20003\t1\n2\t1101\t2\tcoin\t2000\tscore\t10\t\t-1\t\t-1\t\t-1\t-1\t-1\t-1\t20\t200\t40\t20003\t2\n3\t1101\t3\tcoin\t3000\tscore\t15\t\t-1\t\t-1\t\t-1\t-1\t-1\t-1\t30\t300\t60\t20003\t3\n"
				+ "4\t1102\t1\tcoin\t1000\tplaytime\t2\t\t-1\t\t-1\t\t-1\t-1\t-1\t-1\t10\t100\t20\t20013\t1\n5\t1102\t2\tcoin\t2000\tplaytime\t4\t\t-1\t\t-1\t\t-1\t-1\t-1\t-1\t20\t200\t40\t20013\t2\n6\t1102\t3\tcoin\t3000\tplaytime\t6\t\t-1\t\t-1\t\t-1\t-1\t-1\t-1\t30\t300\t60\t20013\t3" },
			{ "EXP", "Lv\tExpMin\tExpMax\tScoreBonus\tRewardType\tRewardAmount\tCoinValue\tCoinRewardPercent\tExpValue\n1\t0\t1000\t0\tcoin\t100\t60\t1\t100\n2\t1000\t3000\t1\tcoin\t200\t70\t1\t100\n3\t3000\t6000\t2\tcoin\t300\t80\t1\t100\n4\t6000\t10000\t3\tcoin\t400\t90\t1\t100\n5\t10000\t15000\t4\tcash\t5\t100\t1\t100" },
			{ "CashItem", "id\tprice\tsale price\tcash\tbonus\tsale\n1\t1100\t1000\t10\t0\tF\n2\t5500\t5000\t55\t5\tF\n3\t11000\t10000\t120\t10\tF" },
			{ "CoinItem", "id\tcoin\tcash\tsale\tsale price\tbonus rate\n1\t1000\t5\tF\t4\t0\n2\t3000\t14\tF\t12\t5\n3\t10000\t45\tF\t40\t10" },
			{ "EnergyItem", "id\tcash\tsale price\tenergy\tsale\n1\t3\t2\t5\tF\n2\t10\t8\t20\tF" },
			{ "NSPetGamble", "Gamble01_CostType\tGamble01_Cost\tGamble01_IsDiscount\tGamble01_DiscountCost\tGamble02_CostType\tGamble02_Cost\tGamble02_IsDiscount\tGamble02_DiscountCost\ncoin\t2000\tF\t1500\tcash\t5\tF\t4" },
			{ "NSPandaGamble", "Gamble01_CostType\tGamble01_Cost\tGamble01_IsDiscount\tGamble01_DiscountCost\tGamble02_CostType\tGamble02_Cost\tGamble02_IsDiscount\tGamble02_DiscountCost\ncoin\t5000\tF\t4000\tcash\t10\tF\t8" },
			{ "PetGambleItem", "ID\tPetID\tType\tItemID\tlimit\tAmount\tItemName\tItemDesc\tAssetName\tItemType\tWeight\n1\t101\tAset\t1\t0\t1\t20201\t20204\titem_chick_1\tcollection\t10\n2\t101\tAset\t2\t0\t1\t20202\t20204\titem_chick_2\tcollection\t10\n3\t101\tAset\t3\t0\t1\t20203\t20204\titem_chick_3\tcollection\t10\n4\t0\tcoin\t0\t0\t500\t3001\t3001\titem_coin\tcoin\t60\n44\t101\tpet\t0\t0\t1\t2058\t2064\tpet\tpet\t3" },
			{ "PetGambleCollection", "Key\tPetID\tSetName\tset_type\t1stItem\t2ndItem\t3rdItem\tRewardType\tValue\t2ndRewardType\t2ndValue\n1\t101\t20205\tAset\t1\t2\t3\tcash\t5\tcoin\t500" },
			{ "RechargeSetting", "ID\tType\tCoolTime\tRewardType\tRewardAmount\tLimit\n1\tenergy\t8\tenergy\t1\t5" },
		};
	}
}
