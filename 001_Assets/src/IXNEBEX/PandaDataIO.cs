/*
 * Turns sheet rows, each a Hashtable keyed by column header, into panda definitions and per-level
 * data, and turns the player's panda state into rows and back again. The base loader builds a
 * PANDAINFO per row and registers it with PandaManager.SetPanda, then fetches that panda's
 * more-info record by the same id to store its period. The level loader uses the same GetMoreInfo
 * lookup, keyed by each row's "Panda ID", to attach level entries. User state is written by
 * ParseUserDataToTable and read back by ApplyUserDataFromTable, which matches rows to
 * PandaChecker's list by id. The key classes hold the column headers, so the reader and writer
 * agree on names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;

namespace IXNEBEX {
	public class PandaDataIO {
		public const string SHEETNAME_PANDA = "Panda";
		public const string SHEETNAME_PANDALEVELINFO = "PandaLevelInfo";
		public const string SHEETNAME_USER_PANDA = "UserPanda";

		/// <summary>
		/// The private constructor leaves only the static members usable; the class is never
		/// instantiated.
		/// </summary>
		private PandaDataIO() {}

		//panda
		private class BasePandaKeyVer1 {
			/// <summary>
			/// Each field's value is the Hashtable key (column header) the base loader reads; the
			/// fields are only ever used as strings.
			/// </summary>
			public string id = "ID";
			public string minLevel = "MinLevel";
			public string maxLevel = "MaxLevel";
			public string missionType = "MissionType";
			public string missionCount = "MissionCount";
			public string purchaseType = "PurchaseType";
			public string purchaseValue = "PurchaseValue";
			public string fastUnlockType = "FastUnlockType";
			public string fastUnlockValue = "FastUnlockValue";
			public string fastUnlockSale = "FastUnlockSale";
			public string quality = "Quality";
			public string pandaName = "PandaName";
			public string pandaDesc = "PandaDesc";
			public string missionScript = "MissionScript";
			public string skillScript = "SkillScript";
			public string orderNumber = "OrderNumber";
			public string buyable = "Buyable";
			public string cashItemIID = "CashItemIID";
			public string marketingSale = "MarketingSale";
			public string period = "Period";
		}

		/// <summary>
		/// Always returns true; bad data surfaces as an exception instead, for example from
		/// int.Parse on the name or mission-script cell, which aborts the rest of the list.
		/// </summary>
		public static bool LoadBasePandaFromTable(List<Hashtable> tableList) {
			BasePandaKeyVer1 keys = new BasePandaKeyVer1();

			// These locals sit outside the loop and are shared by every row, unlike in the level
			// loader; if a parse call leaves one unassigned, the previous row's value carries into
			// this row.
			string id = string.Empty;
			int minLevel = -1;
			int maxLevel = -1;
			string missionType = string.Empty;
			int missionCount = -1;
			string purchaseType = string.Empty;
			int purchaseValue = -1;
			string fastUnlockType = string.Empty;
			int fastUnlockValue = -1;
			int fastUnlockSale = -1;
			string quality = string.Empty;
			string name = string.Empty;
			string desc = string.Empty;
			string missionScript = string.Empty;
			string skillScript = string.Empty;
			int orderNumber = -1;
			bool buyable = false;
			string cashItemID = string.Empty;
			int marketingSale = -1;
			int period = -1;

			foreach(Hashtable hash in tableList) {       
				PANDAINFO panda = new PANDAINFO();

				LCStringParser.ParseToString(ref id, hash[keys.id]);
				LCStringParser.ParseToInt(ref minLevel, hash[keys.minLevel]);
				LCStringParser.ParseToInt(ref maxLevel, hash[keys.maxLevel]);
				LCStringParser.ParseToString(ref missionType, hash[keys.missionType]);
				LCStringParser.ParseToInt(ref missionCount, hash[keys.missionCount]);
				LCStringParser.ParseToString(ref purchaseType, hash[keys.purchaseType]);
				LCStringParser.ParseToInt(ref purchaseValue, hash[keys.purchaseValue]);
				LCStringParser.ParseToString(ref fastUnlockType, hash[keys.fastUnlockType]);
				LCStringParser.ParseToInt(ref fastUnlockValue, hash[keys.fastUnlockValue]);
				LCStringParser.ParseToInt(ref fastUnlockSale, hash[keys.fastUnlockSale]);
				LCStringParser.ParseToString(ref quality, hash[keys.quality]);
				LCStringParser.ParseToString(ref name, hash[keys.pandaName]);
				LCStringParser.ParseToString(ref desc, hash[keys.pandaDesc]);
				LCStringParser.ParseToString(ref missionScript, hash[keys.missionScript]);
				LCStringParser.ParseToString(ref skillScript, hash[keys.skillScript]);
				LCStringParser.ParseToInt(ref orderNumber, hash[keys.orderNumber]);
				LCStringParser.ParseToBool(ref buyable, hash[keys.buyable]);
				LCStringParser.ParseToString(ref cashItemID, hash[keys.cashItemIID]);
                LCStringParser.ParseToInt(ref marketingSale, hash[keys.marketingSale]);
                LCStringParser.ParseToInt(ref period, hash[keys.period]);

				panda.id					= id;
				panda.min_level				= minLevel;
				panda.max_level				= maxLevel;
				panda.missionType			= missionType;
				panda.missionCount			= missionCount;
				// Matching is case-sensitive and exact: "Coin" or "" hits no branch, so
				// purchaseCostType keeps whatever a new PANDAINFO holds.
				if(purchaseType == "coin")
					panda.purchaseCostType	= COSTTYPE.COIN;
				else if(purchaseType == "cash")
					panda.purchaseCostType	= COSTTYPE.CASH;
				else if(purchaseType == "money")
					panda.purchaseCostType	= COSTTYPE.MONEY;
				else if(purchaseType == "energy")
					panda.purchaseCostType	= COSTTYPE.ENERGY;
				panda.purchaseCost			= purchaseValue;
				if(fastUnlockType == "coin")
					panda.fastUnlockCostType = COSTTYPE.COIN;
				else if(fastUnlockType == "cash")
					panda.fastUnlockCostType = COSTTYPE.CASH;
				else if(fastUnlockType == "money")
					panda.fastUnlockCostType = COSTTYPE.MONEY;
				else if(fastUnlockType == "energy")
					panda.fastUnlockCostType = COSTTYPE.ENERGY;
				panda.fastUnlockCost		= fastUnlockValue;
				panda.fastUnlockSaleCost	= fastUnlockSale;
				// Quality is upper-cased, so "rare" is stored as "RARE".
				panda.quality				= quality.ToUpper();
				// The name cell holds a numeric text id. For example, "1203" becomes
				// PandaUITextMesh.GetText(1203). Empty or non-numeric text throws FormatException.
				panda.name					= PandaUITextMesh.GetText(int.Parse(name));
				// The description and the skill script are stored as raw cell text, unlike the
				// name and mission script, which are resolved through PandaUITextMesh.
				panda.description			= desc;
				panda.missionDescription	= PandaUITextMesh.GetText(int.Parse(missionScript));
				panda.skillDescription		= skillScript;
				panda.orderNumber			= orderNumber;
				panda.buyable				= buyable;
				panda.cashItemID			= cashItemID;
				// The MarketingSale column feeds eventDiscountUnlockCost.
				panda.eventDiscountUnlockCost = marketingSale;

				// SetPanda runs before GetMoreInfo for the same id, and the period is stored on
				// the more-info record rather than on PANDAINFO.
				PandaManager.SetPanda(panda);

				PandaMoreInfo pandaMoreInfo = PandaManager.GetMoreInfo(id);
                pandaMoreInfo.expireTime = period;
			}

			return true;
		}

		/// <summary>
		/// Returns the first column header, "ID"; a fresh key object is built on each call.
		/// </summary>
		public static string basePandaFirstKey {
			get {
				BasePandaKeyVer1 keys = new BasePandaKeyVer1();
				return keys.id;
			}
		}

		//panda level
		private class BasePandaLevelInfoKeyVer1 {
			public string id = "ID";
			/// <summary>
			/// This header contains a space ("Panda ID"), unlike the others. The "ID" header is
			/// only exposed through basePandaLevelInfoFirstKey and is not read per row.
			/// </summary>
			public string pandaID = "Panda ID";
			public string pandaLv = "PandaLv";
			public string lvUpType = "LvUpType";
			public string lvUpValue = "LvUpValue";
			public string effectType = "EffectType";
			public string effectParam = "EffectParam";
			public string choiceType1 = "ChoiceType1";
			public string choiceValue1 = "ChoiceValue1";
			public string choiceType2 = "ChoiceType2";
			public string choiceValue2 = "ChoiceValue2";
			public string choiceType3 = "ChoiceType3";
			public string choiceValue3 = "ChoiceValue3";
			public string choiceProb1 = "ChoiceProb1";
			public string choiceProb2 = "ChoiceProb2";
			public string choiceProb3 = "ChoiceProb3";
			public string attackDamage = "AttackDamage";
			public string health = "Health";
			public string feverDamage = "FeverDamage";
			public string description = "Description";
			public string grade = "Grade";
		}

		/// <summary>
		/// Each row becomes one PandaMoreLevelInfo attached to its panda, so one panda can receive
		/// many level entries. Returns true unless an exception escapes.
		/// </summary>
		public static bool LoadBasePandaLevelInfoFromTable(List<Hashtable> tableList) {
			BasePandaLevelInfoKeyVer1 keys = new BasePandaLevelInfoKeyVer1();

			foreach(Hashtable hash in tableList) {
				// These locals are reset on every row, so a value that fails to parse stays -1 or
				// empty instead of leaking from the previous row.
				string pandaID = string.Empty;
				int pandaLevel = -1;
				string lvupType = string.Empty;
				int lvupValue = -1;
				string effectType = string.Empty;
				int effectParam = -1;
				string choiceType1 = string.Empty;
				int choiceValue1 = -1;
				string choiceType2 = string.Empty;
				int choiceValue2 = -1;
				string choiceType3 = string.Empty;
				int choiceValue3 = -1;
				int choiceProb1 = -1;
				int choiceProb2 = -1;
				int choiceProb3 = -1;
				int attackDamage = -1;
				int health = -1;
				int feverDamage = -1;
				string description = string.Empty;
				int grade = -1;

				LCStringParser.ParseToString(ref pandaID, hash[keys.pandaID]);
				LCStringParser.ParseToInt(ref pandaLevel, hash[keys.pandaLv]);
				LCStringParser.ParseToString(ref lvupType, hash[keys.lvUpType]);
				LCStringParser.ParseToInt(ref lvupValue, hash[keys.lvUpValue]);
				LCStringParser.ParseToString(ref effectType, hash[keys.effectType]);
				LCStringParser.ParseToInt(ref effectParam, hash[keys.effectParam]);
				LCStringParser.ParseToString(ref choiceType1, hash[keys.choiceType1]);
				LCStringParser.ParseToInt(ref choiceValue1, hash[keys.choiceValue1]);
				LCStringParser.ParseToString(ref choiceType2, hash[keys.choiceType2]);
				LCStringParser.ParseToInt(ref choiceValue2, hash[keys.choiceValue2]);
				LCStringParser.ParseToString(ref choiceType3, hash[keys.choiceType3]);
				LCStringParser.ParseToInt(ref choiceValue3, hash[keys.choiceValue3]);
				LCStringParser.ParseToInt(ref choiceProb1, hash[keys.choiceProb1]);
				LCStringParser.ParseToInt(ref choiceProb2, hash[keys.choiceProb2]);
				LCStringParser.ParseToInt(ref choiceProb3, hash[keys.choiceProb3]);
				LCStringParser.ParseToInt(ref attackDamage, hash[keys.attackDamage]);
				LCStringParser.ParseToInt(ref health, hash[keys.health]);
				LCStringParser.ParseToInt(ref feverDamage, hash[keys.feverDamage]);
				LCStringParser.ParseToString(ref description, hash[keys.description]);
				LCStringParser.ParseToInt(ref grade, hash[keys.grade]);

				PandaMoreLevelInfo info = new PandaMoreLevelInfo();

				info.pandaID = pandaID;
				info.pandaLv = pandaLevel;
				info.lvUpType = lvupType;
				info.lvUpValue = lvupValue;
				info.effectType = effectType;
				info.effectParam = effectParam;
				info.choiceType1 = choiceType1;
				info.choiceValue1 = choiceValue1;
				info.choiceType2 = choiceType2;
				info.choiceValue2 = choiceValue2;
				info.choiceType3 = choiceType3;
				info.choiceValue3 = choiceValue3;
				info.choiceProb1 = choiceProb1;
				info.choiceProb2 = choiceProb2;
				info.choiceProb3 = choiceProb3;
				info.attackDamage = attackDamage;
				info.health = health;
				info.feverDamage = feverDamage;
				// The description cell is a text id whose template is formatted with different
				// arguments depending on the effect type. For "multiple" it receives choiceValue1
				// and choiceValue2 as {0} and {1}; for any other type it receives effectParam as
				// {0}. For example, "+{0}%" with effectParam 15 gives "+15%".
				if(info.effectType != "multiple")
					info.description = string.Format(PandaUITextMesh.GetText(int.Parse(description)), info.effectParam);
				else
					info.description = string.Format(PandaUITextMesh.GetText(int.Parse(description)), info.choiceValue1, info.choiceValue2);
				info.grade = grade;

				// The record is looked up by the row's Panda ID, not by the row's own ID.
				PandaMoreInfo moreInfo = PandaManager.GetMoreInfo(pandaID);
				moreInfo.SetLevelInfo(info);
			}

			return true;
		}

		public static string basePandaLevelInfoFirstKey {
			get {
				BasePandaLevelInfoKeyVer1 keys = new BasePandaLevelInfoKeyVer1();
				return keys.id;
			}
		}

		//user
		private class UserPandaKeyVer1 {
			/// <summary>
			/// The field name and the header differ: isAlreadyMissionUnlock2 writes and reads the
			/// header "success_panda_noticed". Both the writer and the reader use this class, so
			/// saved rows stay readable.
			/// </summary>
			public string id = "ID";
			public string level = "Level";
			public string activated = "Activated";
			public string expireTime = "ExpireTime";
			public string isAlreadyMissionUnlock2 = "success_panda_noticed";
		}

		//user
		public static bool ParseUserDataToTable(out List<Hashtable> userPandaTableList, out List<string> sortOrderList) {
			// Builds one row of string values per panda in PandaChecker's list; sortOrderList
			// gives the column order for the rows.
			userPandaTableList = new List<Hashtable>();
			sortOrderList = new List<string>();

			List<PANDAINFO> pandaInfoList = PandaChecker.GetPandaInfoList();

            UserPandaKeyVer1 keys = new UserPandaKeyVer1();

			// Both outputs are already assigned here, so on a false return the caller still gets
			// two empty lists.
			if(null == pandaInfoList) {
				LCDebug.LogWarning("PandaDataIO.ParseUserDataToTable : Cant' take All List !!!");
				return false;
			}

			foreach(PANDAINFO panda in pandaInfoList) {
				Hashtable htUserPanda = new Hashtable();

				htUserPanda[keys.id] = panda.id;
				// Every value is stored as text via ToString. ApplyUserDataFromTable parses level
				// as int, activated and the notice flag as bool, and expireTime as double.
				htUserPanda[keys.level] = panda.level.ToString();
				htUserPanda[keys.activated] = panda.activated.ToString();
				htUserPanda[keys.expireTime] = panda.expireTime.ToString();
				htUserPanda[keys.isAlreadyMissionUnlock2] = panda.isAlreadyMissionUnlock.ToString();

				userPandaTableList.Add(htUserPanda);
			}

			// The same five headers in the same order are added on every successful call, even
			// when the panda list is empty.
			sortOrderList.Add(keys.id);
			sortOrderList.Add(keys.level);
			sortOrderList.Add(keys.activated);
			sortOrderList.Add(keys.expireTime);
			sortOrderList.Add(keys.isAlreadyMissionUnlock2);

			return true;
		}


		//user
		public static bool ApplyUserDataFromTable(List<Hashtable> userPandaTableList) {
			// Nothing reassigns _Ret, so the method returns true. Rows whose id matches no panda
			// are skipped. Each row scans the whole panda list, so the cost grows with rows times
			// pandas.
			bool _Ret = true;

            UserPandaKeyVer1 keys = new UserPandaKeyVer1();

			List<PANDAINFO> pandaInfoList = PandaChecker.GetPandaInfoList();
			
			foreach(Hashtable hash in userPandaTableList) {       
				string id = string.Empty;

				LCStringParser.ParseToString(ref id, hash[keys.id]);
		
				foreach(PANDAINFO panda in pandaInfoList) {
					if(panda.id == id) {

						// Passing the loop variable's fields by ref only compiles because
						// PANDAINFO is a reference type. The parsed values therefore land on the
						// objects held in PandaChecker's list.
						LCStringParser.ParseToInt(ref panda.level, hash[keys.level]);
						LCStringParser.ParseToBool(ref panda.activated, hash[keys.activated]);
						LCStringParser.ParseToDouble(ref panda.expireTime, hash[keys.expireTime]);
						LCStringParser.ParseToBool(ref panda.isAlreadyMissionUnlock, hash[keys.isAlreadyMissionUnlock2]);

                        // This runs after all four fields are restored, so it sees the saved
                        // level.
                        PandaManager.ArrangePandaFromLevel(panda);

						// Only the first panda with a matching id is updated; a duplicate id in a
						// later row is applied again, and the later row wins.
						break;
					}
				}
			}

			return _Ret;
		}
	}
}
