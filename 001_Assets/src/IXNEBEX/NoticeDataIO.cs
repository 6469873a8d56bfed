/*
 * Loads store promotion rows into DiscoPandaGamePlatform.promotionList. It keeps only rows that
 * are buyable and whose date window contains the current local time. Dates are read as
 * slash-separated month/day/year text, and a row is dropped if either date fails to parse. The
 * list is cleared first, so each load reflects only the current table and the current clock.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using WELROFEN;



namespace IXNEBEX
{
	public class NoticeDataIO
	{
		public const string SHEETNAME_STOREPROMOTION		= "Promotion";
		
		/// <summary>
		/// The constructor is private, so the class is used only through its static members.
		/// </summary>
		NoticeDataIO()
		{}
		
		public static bool LoadBaseStorePromotionFromTable(List<Hashtable> tableList)
		{
			BaseStorePromotionKeyVer1 key = new BaseStorePromotionKeyVer1();
			
			// These targets are reused across rows through ref. All of them are overwritten for
			// every row before use.
			string id = string.Empty;
			string pandaId = string.Empty;
			string skinId = string.Empty;
			string link = string.Empty;
			int orderNumber = 0;
			int delay = 0;
			bool buyable = false;
			string _startDate = string.Empty;
			string _endDate = string.Empty;
			
			DiscoPandaGamePlatform.promotionList.Clear ();
			
			foreach(Hashtable tableData in tableList)
			{
				PROMOTIONINFO promotion = new PROMOTIONINFO();
				
				LCStringParser.ParseToString(ref id, tableData[key.id]);
				LCStringParser.ParseToString(ref pandaId, tableData[key.pandaID]);
				LCStringParser.ParseToString(ref skinId, tableData[key.skinID]);
				LCStringParser.ParseToString(ref link, tableData[key.link]);
				LCStringParser.ParseToInt(ref orderNumber, tableData[key.orderNumber]);
				LCStringParser.ParseToInt(ref delay, tableData[key.delay]);
				LCStringParser.ParseToBool(ref buyable, tableData[key.buyable]);
				LCStringParser.ParseToString(ref _startDate, tableData[key.startDate]);
				LCStringParser.ParseToString(ref _endDate, tableData[key.endDate]);

				promotion.pandaID = pandaId;
				promotion.skinId = skinId;
				promotion.imageLink = link;
				promotion.orderNumber = orderNumber;
				promotion.delay = delay;
				promotion.buyable = buyable;
				
				// Any exception from indexing the split parts, from int.Parse or from an
				// out-of-range DateTime is caught and ignored, so a malformed date skips that row
				// and the loop continues.
				try{
					string[] tempParser = _startDate.Split('/');
					// The parts are read as [0] month, [1] day and [2] year, so a day-first cell
					// parses wrongly or throws.
					promotion.startDate = new DateTime (int.Parse(tempParser[2]), int.Parse(tempParser[0]), int.Parse(tempParser[1]));
					
					tempParser = _endDate.ToString().Split('/');
					promotion.endDate = new DateTime (int.Parse(tempParser[2]), int.Parse(tempParser[0]), int.Parse(tempParser[1]));
					

					// The end date counts as a full day: AddDays(1) moves the cutoff to midnight
					// after it. DateTime.Now is local time, so the filter is applied only at load
					// time and against the device clock.
					if (promotion.buyable && DateTime.Now >= promotion.startDate && DateTime.Now < promotion.endDate.AddDays(1))
						DiscoPandaGamePlatform.promotionList.Add(promotion);
				}catch{
				}
			}
			
			return true;
		}
		public static string baseStorePromotionFirstKey
		{
			get{ return (new BaseStorePromotionKeyVer1()).id;}
		}
		
		/// <summary>
		/// The headers must match the Promotion sheet's column text exactly, because they are used
		/// as Hashtable keys.
		/// </summary>
		class BaseStorePromotionKeyVer1
		{
			public string id = "ID";
			public string pandaID = "PandaID";
			public string skinID = "SkinID";
			public string link = "Link";
			public string orderNumber = "OrderNumber";
			public string delay = "Delay";
			public string buyable = "Buyable";
			public string startDate = "StartDate";
			public string endDate = "EndDate";
		}	
	}
}
