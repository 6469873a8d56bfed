/*
 * Converts between row tables, which are lists of Hashtables keyed by column header, and the pet
 * data held by PetManager. The Load methods read game-definition sheets: each parses every row
 * through LCStringParser, fills an info object and hands it to PetManager, clearing that manager
 * list first for most sheets. Private key classes hold each sheet's column header strings, and the
 * FirstKey properties expose each sheet's first column header. User pet and collection progress
 * goes both ways: the Parse methods flatten PetManager state into rows plus a column order list,
 * and the Apply methods write such rows back into objects PetManager already holds. The level info
 * and chance price loads write into objects returned by PetManager.GetPetMoreInfo, and the gamble
 * item and collection loads each end with ArrangePetCollection.
 */
namespace IXNEBEX
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using WELROFEN;
	
	/// <summary>
	/// Only static members are used; the private constructor keeps callers from creating instances.
	/// </summary>
	public class PetDataIO
	{
		/// <summary>
		/// Sheet names callers can use to select each table; the first two constants name sheets
		/// whose text differs from the constant names.
		/// </summary>
		public const string SHEETNAME_PET = "GameItem";
		public const string SHEETNAME_PETLEVELINFO = "GameItemLevel";
		public const string SHEETNAME_PETCHANCEPRICE = "PetChancePrice";
		public const string SHEETNAME_PETCHANCEPROB = "PetChanceProb";
		public const string SHEETNAME_PETGAMBLEITEM = "PetGambleItem";
		public const string SHEETNAME_PETGAMBLECOLLECTION = "PetGambleCollection";
		public const string SHEETNAME_USER_PET = "UserPet";
		public const string SHEETNAME_USER_PETCOLLECTION = "UserPetCollection";
		
		private PetDataIO()
		{
		}
	
		//---------------------------- GameInfo ----------------------------
		
		private class BasePetKeyVer1
		{
			/// <summary>
			/// Column header strings used to look up each GameItem row's values; a fresh key object
			/// is created on each call.
			/// </summary>
			public string petID = "펫 id";
			public string name = "Name";
			public string maxLevel = "max level";
			public string unlockType = "unlockType";
			public string amount = "Amount";
			public string hiddenLevel = "hiddenLevel";
			public string marketingSale = "MarketingSale";
		}
		
		public static bool LoadBasePetFromTable(List<Hashtable> tableList)
		{
			BasePetKeyVer1 key = new BasePetKeyVer1();
			
			// Declared once outside the loop and reused for every row, so each row's parse starts
			// from whatever the previous row left in these variables rather than from these
			// initial values.
			string id = string.Empty;
			string name = string.Empty;
			int maxLevel = -1;
			string unlockType = string.Empty;
			int unlockAmount = -1;
			int hiddenLevel = -1;
			int unlockDiscountPer = -1;
			
			// Runs before the loop, so every SetPet below follows the clear, and a reload does not
			// mix with earlier rows.
			PetManager.ClearAllPet();
			
			foreach (Hashtable hash in tableList)
			{
				PETINFO petInfo = new PETINFO();
				
				LCStringParser.ParseToString(ref id, hash[key.petID]);
				LCStringParser.ParseToString(ref name, hash[key.name]);
				LCStringParser.ParseToInt(ref maxLevel, hash[key.maxLevel]);
				LCStringParser.ParseToString(ref unlockType, hash[key.unlockType]);
				LCStringParser.ParseToInt(ref unlockAmount, hash[key.amount]);
				LCStringParser.ParseToInt(ref hiddenLevel, hash[key.hiddenLevel]);
				LCStringParser.ParseToInt(ref unlockDiscountPer, hash[key.marketingSale]);
	
				petInfo.id = id;
				petInfo.name = name;
				petInfo.maxLevel = maxLevel;
				
				// The Amount column goes to only one cost field, chosen by the unlock type text:
				// "cash" sets unlockCash, "coin" sets unlockCoin, and any other value, empty
				// included, sets neither and leaves the PETINFO default. Example: unlockType
				// "coin" with Amount 300 gives unlockCoin 300.
				if (unlockType == "cash")
				{
					petInfo.unlockCash = unlockAmount;
				}
				else if (unlockType == "coin")
				{
					petInfo.unlockCoin = unlockAmount;
				}
				
				petInfo.hiddenLevel = hiddenLevel;
				
				// The MarketingSale column becomes the event discount on the unlock cost.
				petInfo.unlockCostEventDiscount = unlockDiscountPer;
				
				// Each row yields a new PETINFO handed to PetManager; the method returns true
				// whatever the rows contain.
				PetManager.SetPet(petInfo);
			}
			
			return true;
		}
		
		/// <summary>
		/// Returns the sheet's first column header, read from a new key object on each access.
		/// </summary>
		public static string basePetFirstKey
		{
			get {
				BasePetKeyVer1 key = new BasePetKeyVer1();
				return key.petID;
			}
		}
		
		//---------------------------- GameInfoLevel ----------------------------
		
		private class BasePetLevelInfoKeyVer1
		{
			public string id = "ID";
			public string resourceType = "ResourceType";
			public string resourceCost = "Cost";
			public string petLv = "PetLv";
			public string petParam = "PetParam";
			public string expMin = "ExpMin";
			public string expMax = "ExpMax";
			public string expValue = "ExpValue";
			public string rewardType = "RewardType";
			public string rewardAmount = "RewardAmount";
			public string loseRewardType = "LoseRewardType";
			public string loseRewardAmount = "LoseRewardAmount";
			public string pvpPetParam = "PvPPetParam";
			public string pvpCost = "PvPCost";
		}
		
		public static bool LoadBasePetLevelInfoFromTable(List<Hashtable> tableList)
		{
			BasePetLevelInfoKeyVer1 key = new BasePetLevelInfoKeyVer1();
			
			foreach (Hashtable hash in tableList)
			{
				// A new level object per row, with each column parsed straight into its fields by
				// ref.
				PetMoreLevelInfo levelInfo = new PetMoreLevelInfo();
				
				LCStringParser.ParseToString(ref levelInfo.id, hash[key.id]);
				LCStringParser.ParseToString(ref levelInfo.resourceType, hash[key.resourceType]);
				LCStringParser.ParseToInt(ref levelInfo.cost, hash[key.resourceCost]);
				LCStringParser.ParseToInt(ref levelInfo.petLv, hash[key.petLv]);
				LCStringParser.ParseToInt(ref levelInfo.petParam, hash[key.petParam]);
				LCStringParser.ParseToInt(ref levelInfo.expMin, hash[key.expMin]);
				LCStringParser.ParseToInt(ref levelInfo.expMax, hash[key.expMax]);
				LCStringParser.ParseToInt(ref levelInfo.expValue, hash[key.expValue]);
				LCStringParser.ParseToString(ref levelInfo.rewardType, hash[key.rewardType]);
				LCStringParser.ParseToInt(ref levelInfo.rewardAmount, hash[key.rewardAmount]);
				LCStringParser.ParseToString(ref levelInfo.loseRewardType, hash[key.loseRewardType]);
				LCStringParser.ParseToInt(ref levelInfo.loseRewardAmount, hash[key.loseRewardAmount]);
				LCStringParser.ParseToInt(ref levelInfo.pvpPetParam, hash[key.pvpPetParam]);
				LCStringParser.ParseToInt(ref levelInfo.pvpCost, hash[key.pvpCost]);
				
				// Writes each row's petParam to the Unity console while loading.
				UnityEngine.Debug.Log("PetDataIO.LoadBasePetLevelInfoFromtatble : levelInfo.petParam = " + levelInfo.petParam);
				// The row's ID selects the pet whose extra info receives this level object,
				// indexed by PetLv; nothing in this method clears earlier level entries first.
				PetMoreInfo petInfo = PetManager.GetPetMoreInfo(levelInfo.id);
				petInfo[levelInfo.petLv] = levelInfo;
			}
			
			return true;
		}
		
		public static string basePetLevelInfoFirstKey
		{
			get {
				BasePetLevelInfoKeyVer1 key = new BasePetLevelInfoKeyVer1();
				return key.id;
			}
		}
		
		//---------------------------- GameInfoChancePrice ----------------------------
		
		private class BasePetChancePriceKeyVer1
		{
			public string petID = "PetID";
			public string price1st = "1stPrice";
			public string price2nd = "2ndPrice";
			public string price3rd = "3rdPrice";
			public string pandaPrice1st = "Panda1stPrice";
			public string pandaPrice2nd = "Panda2ndPrice";
			public string pandaPrice3rd = "Panda3rdPrice";
		}
		
		public static bool LoadBasePetChancePriceFromTable(List<Hashtable> tableList)
		{
			BasePetChancePriceKeyVer1 key = new BasePetChancePriceKeyVer1();
			
			foreach (Hashtable hash in tableList)
			{
				// Unlike the pet sheet, these locals are reset to -1 for every row.
				string petID = string.Empty;
				int price1st = -1;
				int price2nd = -1;
				int price3rd = -1;
				int price1stPanda = -1;
				int price2ndPanda = -1;
				int price3rdPanda = -1;
				
				LCStringParser.ParseToString(ref petID, hash[key.petID]);
				LCStringParser.ParseToInt(ref price1st, hash[key.price1st]);
				LCStringParser.ParseToInt(ref price2nd, hash[key.price2nd]);
				LCStringParser.ParseToInt(ref price3rd, hash[key.price3rd]);
				LCStringParser.ParseToInt(ref price1stPanda, hash[key.pandaPrice1st]);
				LCStringParser.ParseToInt(ref price2ndPanda, hash[key.pandaPrice2nd]);
				LCStringParser.ParseToInt(ref price3rdPanda, hash[key.pandaPrice3rd]);
				
				// Writes the three chance prices and the three Panda-variant prices onto the pet's
				// extra info; no clear step runs here, so only pets named in the rows are written.
				PetMoreInfo petInfo = PetManager.GetPetMoreInfo(petID);
				petInfo.chance1stPrice = price1st;
				petInfo.chance2ndPrice = price2nd;
				petInfo.chance3rdPrice = price3rd;
				petInfo.chance1stPriceWithPanda = price1stPanda;
				petInfo.chance2ndPriceWithPanda = price2ndPanda;
				petInfo.chance3rdPriceWithPanda = price3rdPanda;
			}
			
			return true;
		}
		
		public static string basePetChancePriceFirstKey
		{
			get {
				BasePetChancePriceKeyVer1 key = new BasePetChancePriceKeyVer1();
				return key.petID;
			}
		}
		
		//---------------------------- GameInfoChanceProb ----------------------------
		
		private class BasePetChanceProbKeyVer1
		{
			public string id = "ID";
			public string minMoney = "MinMoney";
			public string maxMoney = "MaxMoney";
			public string probability = "Probability";
		}
		
		public static bool LoadBasePetChanceProbFromTable(List<Hashtable> tableList)
		{
			BasePetChanceProbKeyVer1 key = new BasePetChanceProbKeyVer1();
			
			// The list is cleared first, then refilled from the rows in table order.
			PetManager.ClearThirdChanceProb();
	
			foreach (Hashtable hash in tableList)
			{
				int id = -1;
				int minCost = -1;
				int maxCost = -1;
				int probability = -1;
				
				LCStringParser.ParseToInt(ref id, hash[key.id]);
				LCStringParser.ParseToInt(ref minCost, hash[key.minMoney]);
				LCStringParser.ParseToInt(ref maxCost, hash[key.maxMoney]);
				LCStringParser.ParseToInt(ref probability, hash[key.probability]);
	
				// Each row passes only its MaxMoney value and its Probability to
				// SetThirdChanceProb, in row order.
				PetManager.SetThirdChanceProb(maxCost, probability);
			}
			
			return true;
		}
		
		public static string basePetChanceProbFirstKey
		{
			get {
				BasePetChanceProbKeyVer1 key = new BasePetChanceProbKeyVer1();
				return key.id;
			}
		}
		
		//---------------------------- GameInfoGambleItem ----------------------------
		
		private class BasePetGambleItemKeyVer1
		{
			public string id = "ID";
			public string petID = "PetID";
			public string type = "Type";
			public string itemID = "ItemID";
			public string limit = "limit";
			public string amount = "Amount";
			public string itemName = "ItemName";
			public string itemDesc = "ItemDesc";
			public string assetName = "AssetName";
			public string itemType = "ItemType";
		}
		
		public static bool LoadBasePetGambleItemFromTable(List<Hashtable> tableList)
		{
			BasePetGambleItemKeyVer1 key = new BasePetGambleItemKeyVer1();
			
			PetManager.ClearPetGambleItemList();
			
			foreach (Hashtable hash in tableList)
			{
				PetGambleItemInfo itemInfo = new PetGambleItemInfo();
				// The ItemName and ItemDesc columns hold numeric text ids; they are parsed as ints
				// and turned into display strings through PandaUITextMesh.GetText below.
				int itemName = 0;
				int itemDesc = 0;
	
				LCStringParser.ParseToInt(ref itemInfo.id, hash[key.id]);
				LCStringParser.ParseToString(ref itemInfo.petID, hash[key.petID]);
				LCStringParser.ParseToString(ref itemInfo.type, hash[key.type]);
				LCStringParser.ParseToInt(ref itemInfo.itemID, hash[key.itemID]);
				LCStringParser.ParseToInt(ref itemInfo.limit, hash[key.limit]);
				LCStringParser.ParseToInt(ref itemInfo.amount, hash[key.amount]);
				LCStringParser.ParseToInt(ref itemName, hash[key.itemName]);
				LCStringParser.ParseToInt(ref itemDesc, hash[key.itemDesc]);
				LCStringParser.ParseToString(ref itemInfo.assetName, hash[key.assetName]);
				LCStringParser.ParseToString(ref itemInfo.itemType, hash[key.itemType]);
				
				itemInfo.itemName = PandaUITextMesh.GetText(itemName);
				itemInfo.itemDesc = PandaUITextMesh.GetText(itemDesc);
	
				PetManager.SetPetGambleItem(itemInfo);
			}
			
			// Runs once after every item has been set. The collection load ends with the same
			// call, so whichever of the two sheets loads last is arranged with both present.
			PetManager.ArrangePetCollection();
			
			return true;
		}
		
		public static string basePetGambleItemFirstKey
		{
			get {
				BasePetGambleItemKeyVer1 key = new BasePetGambleItemKeyVer1();
				return key.id;
			}
		}
		
		//---------------------------- GameInfoGambleCollection ----------------------------
		
		private class BasePetGambleCollectionKeyVer1
		{
			/// <summary>
			/// This sheet's id column header is "Key", not "ID" as in the other sheets.
			/// </summary>
			public string id = "Key";
			public string petID = "PetID";
			public string setName = "SetName";
			public string setType = "set_type";
			public string item1stID = "1stItem";
			public string item2ndID = "2ndItem";
			public string item3rdID = "3rdItem";
			public string rewardType = "RewardType";
			public string rewardValue = "Value";
			public string rewardAgainType = "2ndRewardType";
			public string rewardAgainValue = "2ndValue";
		}
		
		public static bool LoadBasePetGambleCollectionFromTable(List<Hashtable> tableList)
		{
			BasePetGambleCollectionKeyVer1 key = new BasePetGambleCollectionKeyVer1();
			
			PetManager.ClearPetGambleCollectionList();
			
			foreach (Hashtable hash in tableList)
			{
				// SetName, like the item names, is a numeric text id resolved through
				// PandaUITextMesh.GetText.
				int setName = 0;
				
				PetGambleCollectionInfo collectionInfo = new PetGambleCollectionInfo();
	
				LCStringParser.ParseToInt(ref collectionInfo.id, hash[key.id]);
				LCStringParser.ParseToString(ref collectionInfo.petID, hash[key.petID]);
				LCStringParser.ParseToInt(ref setName, hash[key.setName]);
				LCStringParser.ParseToString(ref collectionInfo.setType, hash[key.setType]);
				LCStringParser.ParseToInt(ref collectionInfo.item1stID, hash[key.item1stID]);
				LCStringParser.ParseToInt(ref collectionInfo.item2ndID, hash[key.item2ndID]);
				LCStringParser.ParseToInt(ref collectionInfo.item3rdID, hash[key.item3rdID]);
				LCStringParser.ParseToString(ref collectionInfo.rewardType, hash[key.rewardType]);
				LCStringParser.ParseToInt(ref collectionInfo.rewardValue, hash[key.rewardValue]);
				LCStringParser.ParseToString(ref collectionInfo.rewardAgainType, hash[key.rewardAgainType]);
				LCStringParser.ParseToInt(ref collectionInfo.rewardAgainValue, hash[key.rewardAgainValue]);
	
				collectionInfo.setName = PandaUITextMesh.GetText(setName);
				
				PetManager.SetPetGambleCollection(collectionInfo);
			}
			
			PetManager.ArrangePetCollection();
			
			return true;
		}
		
		public static string basePetGambleCollectionFirstKey
		{
			get {
				BasePetGambleCollectionKeyVer1 key = new BasePetGambleCollectionKeyVer1();
				return key.id;
			}
		}
		
		//---------------------------- UserPet ----------------------------
		
		private class UserPetKeyVer1
		{
			public string id = "ID";
			public string isUnlocked = "IsUnlocked";
			public string level = "Level";
			public string exp = "EXP";
			public string useCount = "UseCount";
			public string isFree = "IsFree";
			public string freeUseCount = "FreeUseCount";
		}
		
		/// <summary>
		/// Builds one row per pet from PetManager's current list, plus sortOrderList giving the
		/// column order for writing the rows out. Both out lists are created before any check, so
		/// on failure the caller still receives empty lists.
		/// </summary>
		public static bool ParseUserPetDataToTable(out List<Hashtable> userPetTableList, out List<string> sortOrderList)
		{
			userPetTableList = new List<Hashtable>();
			
			sortOrderList = new List<string>();
			
			List<PETINFO> allPetList = PetManager.GetAllPetList();
			
			UserPetKeyVer1 key = new UserPetKeyVer1();
			
			// A null pet list gives a warning and false, with both out lists left empty.
			if (allPetList == null)
			{
				LCDebug.LogWarning("PetDataIO.ParseUserDataToTable : Cant' take All List !!!");
				return false;
			}
			
			foreach (PETINFO petInfo in allPetList)
			{
				Hashtable hash = new Hashtable();
				
				// Values are stored as their typed values (string, bool, int), not as text;
				// ApplyUserPetDataFromTable reads them back through LCStringParser.
				hash[key.id] = petInfo.id;
				hash[key.isUnlocked] = petInfo.isUnlocked;
				hash[key.level] = petInfo.level;
				hash[key.exp] = petInfo.exp;
				hash[key.useCount] = petInfo.useCount;
				hash[key.isFree] = petInfo.isFree;
				hash[key.freeUseCount] = petInfo.freeUseCount;
				
				userPetTableList.Add(hash);
			}
			
			// The order follows the key class fields; when adding a column, add it both to the
			// hash above and here.
			sortOrderList.Add(key.id);
			sortOrderList.Add(key.isUnlocked);
			sortOrderList.Add(key.level);
			sortOrderList.Add(key.exp);
			sortOrderList.Add(key.useCount);
			sortOrderList.Add(key.isFree);
			sortOrderList.Add(key.freeUseCount);
			
			return true;
		}
		
		/// <summary>
		/// Updates existing PETINFO objects from saved rows and never creates pets from rows. Rows
		/// whose ID matches no pet are skipped, and synced is never set to false, so the result is
		/// always true.
		/// </summary>
		public static bool ApplyUserPetDataFromTable(List<Hashtable> userPetTableList)
		{
			bool synced = true;
			
			UserPetKeyVer1 key = new UserPetKeyVer1();
			
			List<PETINFO> allPetList = PetManager.GetAllPetList();
			
			foreach (Hashtable hash in userPetTableList)
			{
				string id = string.Empty;
				
				LCStringParser.ParseToString(ref id, hash[key.id]);
				
				// A linear search for each row, up to rows × pets comparisons; break stops at the
				// first pet with a matching id, so a later pet with the same id is never updated.
				foreach (PETINFO petInfo in allPetList)
				{
					if (petInfo.id != id)
					{
						continue;
					}
					
					// Rewrites the id with the same value that just matched.
					LCStringParser.ParseToString(ref petInfo.id, hash[key.id]);
					LCStringParser.ParseToBool(ref petInfo.isUnlocked, hash[key.isUnlocked]);
					LCStringParser.ParseToInt(ref petInfo.level, hash[key.level]);
					LCStringParser.ParseToInt(ref petInfo.exp, hash[key.exp]);
					LCStringParser.ParseToInt(ref petInfo.useCount, hash[key.useCount]);
					LCStringParser.ParseToBool(ref petInfo.isFree, hash[key.isFree]);
					LCStringParser.ParseToInt(ref petInfo.freeUseCount, hash[key.freeUseCount]);
					
					// Called only after all of the pet's fields are set, so it sees the loaded
					// level and exp.
					PetManager.ArrangePetFromLevel(petInfo);
					
					break;
				}
			}
			
			return synced;
		}
		
		//---------------------------- UserPetCollection ----------------------------
		
		private class UserPetCollectionKeyVer1
		{
			public string petID = "PetID";
			public string setType = "SetType";
			public string item1stID = "Item1stID";
			public string item2ndID = "Item2ndID";
			public string item3rdID = "Item3rdID";
			public string item1stAmount = "Item1stAmount";
			public string item2ndAmount = "Item2ndAmount";
			public string item3rdAmount = "Item3rdAmount";
			public string takedRewardCount = "TakedRewardCount";
		}
		
		/// <summary>
		/// Flattens every collection set of every pet into one row each, storing up to three item
		/// ids and counts and the number of rewards already taken.
		/// </summary>
		public static bool ParseUserPetCollectionDataToTable(out List<Hashtable> userPetGambleItemTableList, out List<string> sortOrderList)
		{
			userPetGambleItemTableList = new List<Hashtable>();
			
			sortOrderList = new List<string>();
			
			UserPetCollectionKeyVer1 key = new UserPetCollectionKeyVer1();
			
			string petID = string.Empty;
			string setType = string.Empty;
			int id1st = 0;
			int id2nd = 0;
			int id3rd = 0;
			int amount1st = 0;
			int amount2nd = 0;
			int amount3rd = 0;
			int takedRewardCount = 0;
			
			Dictionary<string, List<PETGAMBELSETINFO>> allPetCollectionList = PetManager.GetAllPetCollection();
			
			foreach (KeyValuePair<string, List<PETGAMBELSETINFO>> itKeyValue in allPetCollectionList)
			{
				petID = itKeyValue.Key;
				
				foreach (PETGAMBELSETINFO gambleSet in itKeyValue.Value)
				{
					// Reset for each set so one set's values do not leak into the next row; -1
					// marks an item slot the set does not fill.
					setType = string.Empty;
					id1st = -1;
					id2nd = -1;
					id3rd = -1;
					amount1st = -1;
					amount2nd = -1;
					amount3rd = -1;
					takedRewardCount = 0;
					
					// Only indexes 0, 1 and 2 are written, so items past the third are ignored.
					// setType is overwritten on each item, so the row carries the last item's
					// setType, and a set with no items keeps an empty setType and all slots at -1.
					// Example: a set with two items fills the first two slots and leaves id3rd and
					// amount3rd at -1.
					for (int i=0; i<gambleSet.itemList.Count; ++i)
					{
						PETGAMBLEITEMINFO item = gambleSet.itemList[i];
						
						setType = item.setType;
						
						switch (i)
						{
						case 0:
							id1st = item.itemId;
							amount1st = item.count;
							break;
							
						case 1:
							id2nd = item.itemId;
							amount2nd = item.count;
							break;
							
						case 2:
							id3rd = item.itemId;
							amount3rd = item.count;
							break;
						}
					}
					
					// The taken count comes from PetManager rather than from the items, and is
					// saved so the Apply method can subtract it again.
					takedRewardCount = PetManager.GetTakedRewardCountFromCollectionSet (gambleSet);
					
					Hashtable hash = new Hashtable();
					
					hash[key.petID] = petID;
					hash[key.setType] = setType;
					hash[key.item1stID] = id1st;
					hash[key.item2ndID] = id2nd;
					hash[key.item3rdID] = id3rd;
					hash[key.item1stAmount] = amount1st;
					hash[key.item2ndAmount] = amount2nd;
					hash[key.item3rdAmount] = amount3rd;
					hash[key.takedRewardCount] = takedRewardCount;
					
					userPetGambleItemTableList.Add(hash);
				}
			}
			
			sortOrderList.Add(key.petID);
			sortOrderList.Add(key.setType);
			sortOrderList.Add(key.item1stID);
			sortOrderList.Add(key.item2ndID);
			sortOrderList.Add(key.item3rdID);
			sortOrderList.Add(key.item1stAmount);
			sortOrderList.Add(key.item2ndAmount);
			sortOrderList.Add(key.item3rdAmount);
			sortOrderList.Add(key.takedRewardCount);
			
			return true;
		}
		
		/// <summary>
		/// Restores item counts and each set's remaining reward count from saved rows; rows whose
		/// set is not found are skipped. synced is never set to false, so the result is always
		/// true.
		/// </summary>
		public static bool ApplyUserPetCollectionDataFromTable(List<Hashtable> userPetGambleItemTableList)
		{
			bool synced = true;
			
			UserPetCollectionKeyVer1 key = new UserPetCollectionKeyVer1();
			
			string petID = string.Empty;
			string setType = string.Empty;
			int id1st = 0;
			int id2nd = 0;
			int id3rd = 0;
			int amount1st = 0;
			int amount2nd = 0;
			int amount3rd = 0;
			int takedRewardCount = 0;
			
			foreach (Hashtable hash in userPetGambleItemTableList)
			{
				// Reset to 0 (not -1 as in the writer) before each row, so a row's parse does not
				// start from the previous row's values.
				petID = string.Empty;
				setType = string.Empty;
				id1st = 0;
				id2nd = 0;
				id3rd = 0;
				amount1st = 0;
				amount2nd = 0;
				amount3rd = 0;
				takedRewardCount = 0;
				
				LCStringParser.ParseToString(ref petID, hash[key.petID]);
				LCStringParser.ParseToString(ref setType, hash[key.setType]);
				LCStringParser.ParseToInt(ref id1st, hash[key.item1stID]);
				LCStringParser.ParseToInt(ref id2nd, hash[key.item2ndID]);
				LCStringParser.ParseToInt(ref id3rd, hash[key.item3rdID]);
				LCStringParser.ParseToInt(ref amount1st, hash[key.item1stAmount]);
				LCStringParser.ParseToInt(ref amount2nd, hash[key.item2ndAmount]);
				LCStringParser.ParseToInt(ref amount3rd, hash[key.item3rdAmount]);
				LCStringParser.ParseToInt(ref takedRewardCount, hash[key.takedRewardCount]);
				
				// The set is looked up by pet id and set type, while each item is looked up by its
				// id alone, not through the set.
				PETGAMBELSETINFO gambleSet = PetManager.GetPetCollectionSet(petID, setType);
				
				PETGAMBLEITEMINFO item1st = PetManager.GetPetCollectionItem(id1st);
				PETGAMBLEITEMINFO item2nd = PetManager.GetPetCollectionItem(id2nd);
				PETGAMBLEITEMINFO item3rd = PetManager.GetPetCollectionItem(id3rd);
				
				if(gambleSet != null)
				{
					// Single-item path: taken when the first item exists and either the set type
					// is "Cset" or one of the other two items was not found. Only the first count
					// is restored, and the reward count is amount1st minus takedRewardCount.
					// Example: amount1st 2 and takedRewardCount 2 give rewardCount 0.
					if( item1st != null && 
					    (setType == "Cset" || item2nd == null || item3rd == null) )
					{
						item1st.count = amount1st;
						gambleSet.rewardCount = amount1st - takedRewardCount;
					}
					else if(item1st != null && item2nd != null && item3rd != null)
					{
						// Three-item path: all three counts are restored, and the number of
						// rewards is set by the scarcest item. Example: amounts 5, 3 and 4 with 1
						// taken give Min 3 minus 1, so rewardCount is 2.
						item1st.count = amount1st;
                        item2nd.count = amount2nd;
                        item3rd.count = amount3rd;
						
						gambleSet.rewardCount = UnityEngine.Mathf.Min(amount1st, amount2nd, amount3rd) - takedRewardCount;
					}
					
					// Recomputed even when neither branch ran because the first item was not
					// found; canReward then follows the set's existing rewardCount. A zero or
					// negative count makes canReward false.
					gambleSet.canReward = gambleSet.rewardCount > 0;
				}
			}
			
			return synced;
		}
	}
}
