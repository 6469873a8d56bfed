/*
 * Turns store sheets into ITEMINFO lists: cash items go into LCPrime31IABManager.itemList, and
 * coin and energy items go into LCPlatform lists. Each loader clears its target list, parses every
 * row into a fresh ITEMINFO, and uses the sale flag to pick either the discounted or the regular
 * price column. Cash items carry their price in cost, while coin and energy items carry it in
 * num_cash.
 */
using System.Collections;
using System.Collections.Generic;

using WELROFEN;



namespace IXNEBEX
{
	public class MainStoreDataIO
	{
		public const string SHEETNAME_CASHITEM			= "CashItem";
		public const string SHEETNAME_COINITEM			= "CoinItem";
		public const string SHEETNAME_ENERGYITEM		= "EnergyItem";
		
		/// <summary>
		/// The constructor is private, so the class is used only through its static loaders.
		/// </summary>
		MainStoreDataIO()
		{}
		
		/// <summary>
		/// Every cash item is marked non-consumable, and the parsed bonus count is stored in
		/// bonusRate.
		/// </summary>
		public static bool LoadBaseCashItemFromTable(List<Hashtable> tableList)
		{
			BaseCashItemKeyVer1 key = new BaseCashItemKeyVer1();
			
			// The parse targets are shared across rows and filled through ref.
			string itemId = string.Empty;
			float cost = 0.0f;
			float costDiscount = 0.0f;
			int cashCount = 0;
			float bonusCount = 0.0f;
			bool isSale = false;
			
			LCPrime31IABManager.itemList.Clear();
			
			foreach(Hashtable tableData in tableList)
			{
                ITEMINFO itemInfo;

				itemInfo = new ITEMINFO();
				
				LCStringParser.ParseToString(ref itemId, tableData[key.id]);
				LCStringParser.ParseToFloat(ref cost, tableData[key.cost]);
				LCStringParser.ParseToFloat(ref costDiscount, tableData[key.costDiscount]);
				LCStringParser.ParseToInt(ref cashCount, tableData[key.count]);
				LCStringParser.ParseToFloat(ref bonusCount, tableData[key.bonusCount]);
				LCStringParser.ParseToBool(ref isSale, tableData[key.isSale]);
				
				
				itemInfo.itemId = itemId;
				itemInfo.num_cash = cashCount;
				itemInfo.bonusRate = bonusCount;
				itemInfo.isConsumable = false;
				
				// Only one price is kept. For example, a regular price of 3.3 with a sale price of
				// 2.2 and isSale true gives cost 2.2; with isSale false it gives 3.3.
				if(isSale) itemInfo.cost = costDiscount;
				else itemInfo.cost = cost;
				
				LCPrime31IABManager.itemList.Add(itemInfo);
			}
			
			return true;
		}
		public static string baseCashItemFirstKey
		{
			get{ return (new BaseCashItemKeyVer1()).id;}
		}
		
		/// <summary>
		/// Here the bonus rate is parsed as an int, whereas the cash loader parses its bonus as a
		/// float.
		/// </summary>
		public static bool LoadBaseCoinItemFromTable(List<Hashtable> tableList)
		{
			BaseCoinItemKeyVer1 key = new BaseCoinItemKeyVer1();
			
			string itemId = string.Empty;
			int coinCount = 0;
			int cashCountBefore = 0;
			int cashCountBeforeDiscount = 0;
			bool isSale = false;
			int bonusRate = 0;
			
			LCPlatform.coinItemList.Clear();
			
			foreach(Hashtable tableData in tableList)
			{
                ITEMINFO itemInfo;

				itemInfo = new ITEMINFO();
				
				LCStringParser.ParseToString(ref itemId, tableData[key.id]);
				LCStringParser.ParseToInt(ref cashCountBefore, tableData[key.cashCount]);
				LCStringParser.ParseToInt(ref cashCountBeforeDiscount, tableData[key.cashCountDiscount]);
				LCStringParser.ParseToInt(ref coinCount, tableData[key.coinCount]);
				LCStringParser.ParseToBool(ref isSale, tableData[key.isSale]);
				LCStringParser.ParseToInt(ref bonusRate, tableData[key.bonusRate]);
				
				
				itemInfo.itemId = itemId;
				itemInfo.num_coin = coinCount;
				itemInfo.bonusRate = bonusRate;
				
				// For example, a regular cash price of 10 with a sale price of 8 gives num_cash 8
				// only while the sale flag is true.
				if(isSale) itemInfo.num_cash = cashCountBeforeDiscount;
				else itemInfo.num_cash = cashCountBefore;
				
				LCPlatform.coinItemList.Add(itemInfo);
			}
			
			return true;
		}
		public static string baseCoinItemFirstKey
		{
			get{ return (new BaseCoinItemKeyVer1()).id;}
		}
		
		/// <summary>
		/// Energy items also use num_cash as their price, and num_energy holds the amount granted.
		/// </summary>
		public static bool LoadBaseEnergyItemFromTable(List<Hashtable> tableList)
		{
			BaseEnergyItemKeyVer1 key = new BaseEnergyItemKeyVer1();
			
			string itemId = string.Empty;
			int cashCount = 0;
			int cashCountDiscount = 0;
			int energyCount = 0;
			bool isSale = false;
			
			LCPlatform.energyItemList.Clear();
			
			foreach(Hashtable tableData in tableList)
			{
                ITEMINFO itemInfo;

				itemInfo = new ITEMINFO();
				
				LCStringParser.ParseToString(ref itemId, tableData[key.id]);
				LCStringParser.ParseToInt(ref cashCount, tableData[key.cost]);
				LCStringParser.ParseToInt(ref cashCountDiscount, tableData[key.costDiscount]);
				LCStringParser.ParseToInt(ref energyCount, tableData[key.count]);
				LCStringParser.ParseToBool(ref isSale, tableData[key.isSale]);
				
				
				itemInfo.itemId = itemId;
				
				if(isSale) itemInfo.num_cash = cashCountDiscount;
				else itemInfo.num_cash = cashCount;
				
				itemInfo.num_energy = energyCount;
				
				LCPlatform.energyItemList.Add(itemInfo);
			}
			
			return true;
		}
		public static string baseEnergyItemFirstKey
		{
			get{ return (new BaseEnergyItemKeyVer1()).id;}
		}
		
		/// <summary>
		/// Several key classes share the same header text for different roles. The cash-count
		/// header is the amount granted in the cash sheet but the price in the coin and energy
		/// sheets.
		/// </summary>
		class BaseCashItemKeyVer1
		{
			public string id = "id";
			public string cost = "가격(원)";
			public string costDiscount = "세일 가격";
			public string count = "캐시 개수";
			public string bonusCount = "보너스개수_BonusCount";
			public string isSale = "세일 여부(T or F)";
		}
		class BaseCoinItemKeyVer1
		{
			public string id = "id";
			public string coinCount = "코인 개수";
			public string cashCount = "캐시 개수";
			public string isSale = "세일 여부(T or F)";
			public string cashCountDiscount = "세일 가격";
			public string bonusRate = "보너스율";
		}
		class BaseEnergyItemKeyVer1
		{
			public string id = "id";
			public string cost = "캐시 개수";
			public string costDiscount = "세일 가격";
			public string count = "에너지 개수";
			public string isSale = "세일 여부(T or F)";
		}
	}
}
