/*
 * Loads three text sheets into LocaleTextManager: localized strings with seven language columns,
 * single-language server text, and push messages with three text slots per ID. Each loader first
 * clears its store in LocaleTextManager. It then parses each cell through LCStringParser and
 * passes the values on keyed by the row's integer ID. In the first two loaders, the two characters
 * backslash and n typed in a cell are turned into real line breaks.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using WELROFEN;


namespace IXNEBEX
{
	public class LocaleTextDataIO
	{
		public const string SHEETNAME_LOCALTEXT			= "LocalText";
		public const string SHEETNAME_GAMESETTING		= "GameSetting";
		public const string SHEETNAME_PUSHMESSAGE		= "PushObnenixMessage";
		
		/// <summary>
		/// The constructor is private, so only the static members are usable.
		/// </summary>
		LocaleTextDataIO()
		{}
		
		/// <summary>
		/// Builds a seven-element array per row: index 0 is the Text column, followed by French,
		/// Italian, German, Spanish, Russian and Portuguese. SetLocalText receives the array in
		/// this order, so reordering it changes which language each index holds.
		/// </summary>
		public static bool LoadBaseLocalTextFromTable(List<Hashtable> tableList)
		{
			BaseLocalTextKeyVer1 key = new BaseLocalTextKeyVer1();
			
			LocaleTextManager.ClearLocalText();
			
			// The parse targets are declared once and reused across rows through ref.
			int id = 0;
			
            string txt        = string.Empty; //1
			string strFrench = string.Empty; //2
			string strItalian = string.Empty;//3
			string strGerman = string.Empty; //4
			string strSpanish = string.Empty;//5
			string strRussian = string.Empty;//6
			string strPortuguese = string.Empty;//7

			foreach(Hashtable tableData in tableList)
			{
				 LCStringParser.ParseToInt(ref id, tableData[key.id]);
				 LCStringParser.ParseToString(ref txt, tableData[key.text]); 
				 LCStringParser.ParseToString(ref strFrench, tableData[key.French]);
				 LCStringParser.ParseToString(ref strItalian, tableData[key.Italian]);
				 LCStringParser.ParseToString(ref strGerman, tableData[key.German]);
				 LCStringParser.ParseToString(ref strSpanish, tableData[key.Spanish]);
				 LCStringParser.ParseToString(ref strRussian, tableData[key.Russian]);
				 LCStringParser.ParseToString(ref strPortuguese, tableData[key.Portuguese]);
				 
				// Replace("\\n", "\n") turns a literal backslash followed by n in the cell into a
				// newline character.
				LocaleTextManager.SetLocalText(id, new string[] { 	 txt.Replace("\\n", "\n"),
																	 strFrench.Replace("\\n", "\n"), 
																	 strItalian.Replace("\\n", "\n"),
																	 strGerman.Replace("\\n", "\n"),
																	 strSpanish.Replace("\\n", "\n"),
																	 strRussian.Replace("\\n", "\n"),																	 
																	 strPortuguese.Replace("\\n", "\n")
																	});
			}
			
			return true;
		}
		public static string baseLocalTextFirstKey
		{
			get{ return (new BaseLocalTextKeyVer1()).id; }
		}
		
		
		/// <summary>
		/// Clears the server text, then stores one string per row from the ID and Value columns.
		/// </summary>
		public static bool LoadBaseServerTextFromTable(List<Hashtable> tableList)
		{
			BaseServerTextKeyVer1 key = new BaseServerTextKeyVer1();
			
			LocaleTextManager.ClearServerText();
			
			int id = 0;
			
			string txt        = string.Empty; //1

			foreach(Hashtable tableData in tableList)
			{
				 LCStringParser.ParseToInt(ref id, tableData[key.id]);
				 LCStringParser.ParseToString(ref txt, tableData[key.text]); 
				 
				LocaleTextManager.SetServerText(id, txt.Replace("\\n", "\n"));
			}
			
			return true;
		}
		public static string baseServerTextFirstKey
		{
			get{ return (new BaseServerTextKeyVer1()).id; }
		}
		
		
		/// <summary>
		/// Unlike the other two loaders, push message text keeps any backslash-n sequences
		/// unconverted.
		/// </summary>
		public static bool LoadBasePushMessageFromTable(List<Hashtable> tableList)
		{
			BasePushMessageKeyVer1 key = new BasePushMessageKeyVer1();
			
			LocaleTextManager.ClearPushMessage();
			
			int id = 0;
			string firstText        = string.Empty; //1
			string secondText       = string.Empty; //2
			string thirdText        = string.Empty; //3

			foreach(Hashtable tableData in tableList)
			{
				 LCStringParser.ParseToInt(ref id, tableData[key.id]);
				 LCStringParser.ParseToString(ref firstText, tableData[key.text1]); 
				 LCStringParser.ParseToString(ref secondText, tableData[key.text2]); 
				 LCStringParser.ParseToString(ref thirdText, tableData[key.text3]); 
				
				// The slots are numbered 1, 2 and 3 for Text1 to Text3. idx++ passes the current
				// value and then increments it.
				int idx = 1;
				LocaleTextManager.SetPushMessage(id, idx++, firstText);
				LocaleTextManager.SetPushMessage(id, idx++, secondText);
				LocaleTextManager.SetPushMessage(id, idx++, thirdText);
			}
			
			return true;
		}
		public static string basePushMessageFirstKey
		{
			get{ return (new BasePushMessageKeyVer1()).id; }
		}

		class BaseLocalTextKeyVer1
		{
			/// <summary>
			/// The ID column header is literally "-".
			/// </summary>
			public string id = "-";
			public string text = "Text";
			public string French  = "French";
			public string Italian = "Italian";
			public string German  = "German";
			public string Spanish = "Spanish";
			public string Russian = "Russian";
			public string Portuguese = "Portuguese";

		}
		
		class BaseServerTextKeyVer1
		{
			public string id = "ID";
			public string text = "Value";
		}
		class BasePushMessageKeyVer1
		{
			public string id = "ID";
			public string text1  = "Text1";
			public string text2 = "Text2";
			public string text3  = "Text3";
		}
	}
}
