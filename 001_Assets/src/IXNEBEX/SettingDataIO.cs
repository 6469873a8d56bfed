/*
 * Turns rows of named columns (one Hashtable per row) into game settings, and turns two sets of
 * gamble settings back into rows. Recharge and title rows are each built into a new entity and
 * passed to SettingManager after its store is cleared. Pet and panda gamble rows instead write
 * straight into the static cost fields of DiscoPandaGamePlatform, mapping the text "cash" or
 * "coin" to COSTTYPE values. The matching Parse methods read those same fields back out as one row
 * plus a column order list. Each table's column names live in a small private key class, which the
 * loaders, the parsers and the first-key properties all share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace IXNEBEX
{
	/// <summary>
	/// 设置数据IO
	/// </summary>
	public class SettingDataIO
	{
		
		public const string SHEETNAME_RECHARGESETTING = "RechargeSetting";
		
		public const string SHEETNAME_TITLEDATA = "TitleData";

		public const string SHEETNAME_NS_PETGAMBLE = "NSPetGamble";
		public const string SHEETNAME_NS_PANDAGAMBLE = "NSPandaGamble";
		
		/// <summary>
		/// Every member is static, and the private constructor keeps code outside the class from
		/// creating instances.
		/// </summary>
		private SettingDataIO()
		{
			
		}
		#region
		//====================================================================
		//Recharge Setting Data
		/// <summary>
		/// 从数据库表格中读取初始化数据
		/// </summary>
		/// <param name="tableList"></param>
		/// <returns></returns>
		static public bool LoadBaseRechargeSettingFromTable(List<Hashtable> tableList)
		{
			
		
			// Holds the column header names that each row is indexed by. A Hashtable lookup on an
			// absent key returns null, and the parser is handed that null.
			BaseRechargeSettingKeyVer1 key = new BaseRechargeSettingKeyVer1();
	
			
			// The store is cleared before the loop, so loading a second time replaces the earlier
			// data instead of adding to it. An empty tableList therefore leaves no recharge
			// entries at all.
			SettingManager.ClearRechargeInfo();
			
			foreach(Hashtable rowData in tableList)
			{
				// Each row gets its own entity, so the number of SetRechargeInfo calls equals the
				// number of rows.
				SettingRechargeInfo newEntity = new SettingRechargeInfo();
			
				WELROFEN.LCStringParser.ParseToInt(ref newEntity.id, rowData[key.id]);
				WELROFEN.LCStringParser.ParseToString(ref newEntity.type, rowData[key.type]);
				WELROFEN.LCStringParser.ParseToInt(ref newEntity.coolTime, rowData[key.coolTime]);
				WELROFEN.LCStringParser.ParseToString(ref newEntity.rewardType, rowData[key.rewardType]);
				WELROFEN.LCStringParser.ParseToInt(ref newEntity.rewardAmount, rowData[key.rewardAmount]);
				WELROFEN.LCStringParser.ParseToInt(ref newEntity.limit, rowData[key.limit]);
				

				SettingManager.SetRechargeInfo(newEntity);
			}
			
			// Returns true on every path, including an empty list, so the result tells the caller
			// nothing about whether parsing succeeded.
			return true;
		}

		/// <summary>
		/// 第一栏相应数据的key值
		/// </summary>
		static public string baseRechargeSettingFirstKey
		{
			get
			{
				// Builds a fresh key object on each call and returns the header of the first
				// column, "ID".
				return (new BaseRechargeSettingKeyVer1()).id;
			}
		}


		/// <summary>
		/// Column header names for the recharge table. The field names map the headers onto
		/// SettingRechargeInfo members.
		/// </summary>
		private class BaseRechargeSettingKeyVer1
		{
			public string id = "ID";
			public string type = "Type";
			public string coolTime = "CoolTime";
			public string rewardType = "RewardType";
			public string rewardAmount = "RewardAmount";
			public string limit = "Limit";
		}

		#endregion

		#region
		//====================================================================
		//TitleDataTable
		/// <summary>
		/// 从数据库表格中读取初始化数据
		/// </summary>
		/// <param name="tableList"></param>
		/// <returns></returns>
		static public bool LoadBaseTitleDataFromTable(List<Hashtable> tableList)
		{
			BaseTitleDataKeyVer1 key = new BaseTitleDataKeyVer1();
			
			// The same clear-then-add pattern as the recharge loader: a reload replaces the title
			// data, and an empty list clears it.
			SettingManager.ClearTitleDataInfo();
			foreach (Hashtable rowData in tableList)
			{
				SettingTitleDataInfo newEntity = new SettingTitleDataInfo();
				
				// textID is read from the "ID" column, the same header the recharge table uses for
				// its id.
				WELROFEN.LCStringParser.ParseToInt(ref newEntity.textID,   rowData[key.textID]);
				WELROFEN.LCStringParser.ParseToInt(ref newEntity.minWin,   rowData[key.minWin]);
				WELROFEN.LCStringParser.ParseToInt(ref newEntity.maxWin, rowData[key.maxWin]);
				WELROFEN.LCStringParser.ParseToString(ref newEntity.assetName, rowData[key.assetName]);
				WELROFEN.LCStringParser.ParseToString(ref newEntity.rewardType, rowData[key.rewardType]);
				WELROFEN.LCStringParser.ParseToInt(ref newEntity.rewardValue, rowData[key.rewardValue]);
				WELROFEN.LCStringParser.ParseToString(ref newEntity.titleName, rowData[key.titleName]);
				WELROFEN.LCStringParser.ParseToInt(ref newEntity.minScore, rowData[key.minScore]);
				WELROFEN.LCStringParser.ParseToInt(ref newEntity.maxScore, rowData[key.maxScore]);
				
				SettingManager.SetTitleDataInfo(newEntity);
			}
			
			return true;
		}
		/// <summary>
		/// 第一栏相应数据的key值
		/// </summary>
		static public string baseTitleDataFirstKey
		{
			get
			{
				// Returns "ID", which makes the title table's first column the same as the
				// recharge table's.
				return (new BaseTitleDataKeyVer1()).textID;
			}
		}
		private class BaseTitleDataKeyVer1
		{
			public string textID = "ID";
			public string minWin = "MinWin";
			public string maxWin = "MaxWin";
			public string assetName = "AssetName";
			public string rewardType = "RewardType";
			public string rewardValue = "RewardValue";
			public string titleName = "TitleName";
			public string minScore = "MinScore";
			public string maxScore = "MaxScore";
		}
		#endregion
		#region
		//====================================================================
		//NSPetGamble
		/// <summary>
		/// 宠物赌博从数据库表格中读取初始化数据
		/// </summary>
		/// <param name="tableList"></param>
		/// <returns></returns>
		static public bool LoadBasePetGambleDataFromTable(List<Hashtable> tableList)
		{
			// Unlike the recharge and title loaders, nothing is cleared and no list is built.
			// Every row parses into the same two static gamble records, so the table is treated as
			// holding one set of values.
			BasePetGambleDataKeyVer1 key = new BasePetGambleDataKeyVer1();

			foreach (Hashtable rowData in tableList)
			{
				// Reset to empty on every row, so a cost type string from an earlier row is never
				// tested against this row's cash and coin checks.
				string costType = string.Empty;
				string costType2 = string.Empty;
				WELROFEN.LCStringParser.ParseToString(ref costType, rowData[key.gamble01_CostType]);
				WELROFEN.LCStringParser.ParseToInt(ref DiscoPandaGamePlatform.PetGambleInfo.cost, rowData[key.gamble01_Cost]);
				WELROFEN.LCStringParser.ParseToBool(ref DiscoPandaGamePlatform.PetGambleInfo.isDiscount, rowData[key.gamble01_IsDiscount]);
				WELROFEN.LCStringParser.ParseToInt(ref DiscoPandaGamePlatform.PetGambleInfo.cost_discount, rowData[key.gamble01_DiscountCost]);

				WELROFEN.LCStringParser.ParseToString(ref costType2, rowData[key.gamble02_CostType]);
				WELROFEN.LCStringParser.ParseToInt(ref DiscoPandaGamePlatform.PetGambleInfo2.cost, rowData[key.gamble02_Cost]);
				WELROFEN.LCStringParser.ParseToBool(ref DiscoPandaGamePlatform.PetGambleInfo2.isDiscount, rowData[key.gamble02_IsDiscount]);
				WELROFEN.LCStringParser.ParseToInt(ref DiscoPandaGamePlatform.PetGambleInfo2.cost_discount, rowData[key.gamble02_DiscountCost]);

				// These are exact, case-sensitive comparisons. A cell such as "Cash", or an empty
				// one, matches neither branch and leaves costType as it was before the load.
				if(costType == "cash")
				{
					DiscoPandaGamePlatform.PetGambleInfo.costType = COSTTYPE.CASH;
				}
				else if(costType == "coin")
				{
					DiscoPandaGamePlatform.PetGambleInfo.costType = COSTTYPE.COIN;
				}

				if(costType2 == "cash")
				{
					DiscoPandaGamePlatform.PetGambleInfo2.costType = COSTTYPE.CASH;
				}
				else if(costType2 == "coin")
				{
					DiscoPandaGamePlatform.PetGambleInfo2.costType = COSTTYPE.COIN;
				}
			}
			
			// Always returns true, whatever the rows contained.
			return true;
		}

		/// <summary>
		/// 解析宠物赌博数据转换成辅助表格数据，用于生成文件或传数据库等
		/// </summary>
		/// <param name="baseTableList">out基础数据信息</param>
		/// <param name="sortOrderList">out基础表格顺序</param>
		/// <returns></returns>
		static public bool ParseBasePetGambleDataToTable(out List<Hashtable> baseTableList, out List<string> sortOrderList)
		{
			// New lists are created on every call, so the caller gets its own output without any
			// earlier results in it.
			baseTableList = new List<Hashtable>();
			sortOrderList = new List<string>();
			BasePetGambleDataKeyVer1 key = new BasePetGambleDataKeyVer1();
			string costType = string.Empty;
			string costType2 = string.Empty;
			// The reverse of the loader's mapping. A COSTTYPE that is neither CASH nor COIN leaves
			// the string empty, and an empty string does not map back to anything on the next
			// load.
			if (DiscoPandaGamePlatform.PetGambleInfo.costType == COSTTYPE.CASH)
			{
				costType = "cash";
			}
			else if (DiscoPandaGamePlatform.PetGambleInfo.costType == COSTTYPE.COIN)
			{
				costType = "coin";
			}

			if (DiscoPandaGamePlatform.PetGambleInfo2.costType == COSTTYPE.CASH)
			{
				costType2 = "cash";
			}
			else if (DiscoPandaGamePlatform.PetGambleInfo2.costType == COSTTYPE.COIN)
			{
				costType2 = "coin";
			}

			// A single Hashtable holds both gamble slots. For example, CASH, cost 100, isDiscount
			// true and cost_discount 80 produce {"Gamble01_CostType":"cash", "Gamble01_Cost":100,
			// "Gamble01_IsDiscount":true, "Gamble01_DiscountCost":80}, with the numbers and flags
			// stored as int and bool rather than text.
			Hashtable newEntity = new Hashtable();
			newEntity[key.gamble01_CostType] = costType;
			newEntity[key.gamble01_Cost] = DiscoPandaGamePlatform.PetGambleInfo.cost;
			newEntity[key.gamble01_IsDiscount] = DiscoPandaGamePlatform.PetGambleInfo.isDiscount;
			newEntity[key.gamble01_DiscountCost] = DiscoPandaGamePlatform.PetGambleInfo.cost_discount;

			newEntity[key.gamble02_CostType] = costType2;
			newEntity[key.gamble02_Cost] = DiscoPandaGamePlatform.PetGambleInfo2.cost;
			newEntity[key.gamble02_IsDiscount] = DiscoPandaGamePlatform.PetGambleInfo2.isDiscount;
			newEntity[key.gamble02_DiscountCost] = DiscoPandaGamePlatform.PetGambleInfo2.cost_discount;
			
			baseTableList.Add(newEntity);
			
			// Lists the eight column headers in their output order, one for each key put into the
			// row above, so slot 1's four columns come before slot 2's.
			sortOrderList.Add(key.gamble01_CostType);
			sortOrderList.Add(key.gamble01_Cost);
			sortOrderList.Add(key.gamble01_IsDiscount);
			sortOrderList.Add(key.gamble01_DiscountCost);

			sortOrderList.Add(key.gamble02_CostType);
			sortOrderList.Add(key.gamble02_Cost);
			sortOrderList.Add(key.gamble02_IsDiscount);
			sortOrderList.Add(key.gamble02_DiscountCost);
			return true;
		}



		/// <summary>
		/// 第一栏相应数据的key值
		/// </summary>
		static public string basePetGambleDataFirstKey
		{
			get
			{
				// Returns "Gamble01_CostType", the first name in the sortOrderList built above.
				return (new BasePetGambleDataKeyVer1()).gamble01_CostType;
			}
		}


	
		#endregion
		
		/// <summary>
		/// The loader and the parser both use this class, so the column names they read and write
		/// always match.
		/// </summary>
		private class BasePetGambleDataKeyVer1
		{
			public string gamble01_CostType = "Gamble01_CostType";
			public string gamble01_Cost = "Gamble01_Cost";
			public string gamble01_IsDiscount = "Gamble01_IsDiscount";
			public string gamble01_DiscountCost = "Gamble01_DiscountCost";

			public string gamble02_CostType = "Gamble02_CostType";
			public string gamble02_Cost = "Gamble02_Cost";
			public string gamble02_IsDiscount = "Gamble02_IsDiscount";
			public string gamble02_DiscountCost = "Gamble02_DiscountCost";
		}
		#region
		//====================================================================
		//NSPandaGamble
		/// <summary>
		/// 熊猫赌博从数据库表格中读取初始化数据
		/// </summary>
		/// <param name="tableList"></param>
		/// <returns></returns>
		static public bool LoadBasePandaGambleDataFromTable(List<Hashtable> tableList)
		{
			// Repeats the pet gamble loader step for step but writes the PandaGambleInfo and
			// PandaGambleInfo2 fields. Nothing is cleared first, and every row writes into the
			// same two records.
			BasePandaGambleDataKeyVer1 key = new BasePandaGambleDataKeyVer1();
			
			foreach (Hashtable rowData in tableList)
			{
				// Reset on every row for the same reason as in the pet loader, so values from an
				// earlier row do not carry over into the string checks.
				string costType = string.Empty;
				string costType2 = string.Empty;
				WELROFEN.LCStringParser.ParseToString(ref costType, rowData[key.gamble01_CostType]);
				WELROFEN.LCStringParser.ParseToInt(ref DiscoPandaGamePlatform.PandaGambleInfo.cost, rowData[key.gamble01_Cost]);
				WELROFEN.LCStringParser.ParseToBool(ref DiscoPandaGamePlatform.PandaGambleInfo.isDiscount, rowData[key.gamble01_IsDiscount]);
				WELROFEN.LCStringParser.ParseToInt(ref DiscoPandaGamePlatform.PandaGambleInfo.cost_discount, rowData[key.gamble01_DiscountCost]);
				
				WELROFEN.LCStringParser.ParseToString(ref costType2, rowData[key.gamble02_CostType]);
				WELROFEN.LCStringParser.ParseToInt(ref DiscoPandaGamePlatform.PandaGambleInfo2.cost, rowData[key.gamble02_Cost]);
				WELROFEN.LCStringParser.ParseToBool(ref DiscoPandaGamePlatform.PandaGambleInfo2.isDiscount, rowData[key.gamble02_IsDiscount]);
				WELROFEN.LCStringParser.ParseToInt(ref DiscoPandaGamePlatform.PandaGambleInfo2.cost_discount, rowData[key.gamble02_DiscountCost]);
				
				// Only the exact strings "cash" and "coin" change the cost type. Any other text
				// keeps the value the panda record already had.
				if(costType == "cash")
				{
					DiscoPandaGamePlatform.PandaGambleInfo.costType = COSTTYPE.CASH;
				}
				else if(costType == "coin")
				{
					DiscoPandaGamePlatform.PandaGambleInfo.costType = COSTTYPE.COIN;
				}
				
				if(costType2 == "cash")
				{
					DiscoPandaGamePlatform.PandaGambleInfo2.costType = COSTTYPE.CASH;
				}
				else if(costType2 == "coin")
				{
					DiscoPandaGamePlatform.PandaGambleInfo2.costType = COSTTYPE.COIN;
				}
				
			}
			
			// Always returns true, whatever the rows contained.
			return true;
		}
		
		/// <summary>
		/// 解析熊猫赌博数据转换成辅助表格数据，用于生成文件或传数据库等
		/// </summary>
		/// <param name="baseTableList">out基础数据信息</param>
		/// <param name="sortOrderList">out基础表格顺序</param>
		/// <returns></returns>
		static public bool ParseBasePandaGambleDataToTable(out List<Hashtable> baseTableList, out List<string> sortOrderList)
		{
			// Mirrors the pet gamble parser, using fresh output lists on every call.
			baseTableList = new List<Hashtable>();
			sortOrderList = new List<string>();
			BasePandaGambleDataKeyVer1 key = new BasePandaGambleDataKeyVer1();
			string costType = string.Empty;
			string costType2 = string.Empty;
			// CASH becomes "cash" and COIN becomes "coin". Any other COSTTYPE value is written as
			// an empty string.
			if (DiscoPandaGamePlatform.PandaGambleInfo.costType == COSTTYPE.CASH)
			{
				costType = "cash";
			}
			else if (DiscoPandaGamePlatform.PandaGambleInfo.costType == COSTTYPE.COIN)
			{
				costType = "coin";
			}
			
			if (DiscoPandaGamePlatform.PandaGambleInfo2.costType == COSTTYPE.CASH)
			{
				costType2 = "cash";
			}
			else if (DiscoPandaGamePlatform.PandaGambleInfo2.costType == COSTTYPE.COIN)
			{
				costType2 = "coin";
			}
			
			// Builds the single output row from both panda gamble records, with cost and flag
			// values kept as their int and bool types.
			Hashtable newEntity = new Hashtable();
			newEntity[key.gamble01_CostType] = costType;
			newEntity[key.gamble01_Cost] = DiscoPandaGamePlatform.PandaGambleInfo.cost;
			newEntity[key.gamble01_IsDiscount] = DiscoPandaGamePlatform.PandaGambleInfo.isDiscount;
			newEntity[key.gamble01_DiscountCost] = DiscoPandaGamePlatform.PandaGambleInfo.cost_discount;
			
			newEntity[key.gamble02_CostType] = costType2;
			newEntity[key.gamble02_Cost] = DiscoPandaGamePlatform.PandaGambleInfo2.cost;
			newEntity[key.gamble02_IsDiscount] = DiscoPandaGamePlatform.PandaGambleInfo2.isDiscount;
			newEntity[key.gamble02_DiscountCost] = DiscoPandaGamePlatform.PandaGambleInfo2.cost_discount;
			
			baseTableList.Add(newEntity);
			
			// Gives the column order for the one row above, with slot 1's four headers first and
			// then slot 2's.
			sortOrderList.Add(key.gamble01_CostType);
			sortOrderList.Add(key.gamble01_Cost);
			sortOrderList.Add(key.gamble01_IsDiscount);
			sortOrderList.Add(key.gamble01_DiscountCost);
			
			sortOrderList.Add(key.gamble02_CostType);
			sortOrderList.Add(key.gamble02_Cost);
			sortOrderList.Add(key.gamble02_IsDiscount);
			sortOrderList.Add(key.gamble02_DiscountCost);
			return true;
		}
		
		
		
		/// <summary>
		/// 第一栏相应数据的key值
		/// </summary>
		static public string basePandaGambleDataFirstKey
		{
			get
			{
				// Returns "Gamble01_CostType", the same header the pet gamble table uses for its
				// first column.
				return (new BasePandaGambleDataKeyVer1()).gamble01_CostType;
			}
		}
		
		#endregion
		/// <summary>
		/// Its header names are identical to the pet gamble key class, so a pet gamble table and a
		/// panda gamble table have the same column layout.
		/// </summary>
		private class BasePandaGambleDataKeyVer1
		{
			public string gamble01_CostType = "Gamble01_CostType";
			public string gamble01_Cost = "Gamble01_Cost";
			public string gamble01_IsDiscount = "Gamble01_IsDiscount";
			public string gamble01_DiscountCost = "Gamble01_DiscountCost";
			
			public string gamble02_CostType = "Gamble02_CostType";
			public string gamble02_Cost = "Gamble02_Cost";
			public string gamble02_IsDiscount = "Gamble02_IsDiscount";
			public string gamble02_DiscountCost = "Gamble02_DiscountCost";
		}
	}
}
