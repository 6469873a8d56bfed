/*
 * Reads spreadsheet rows, each a Hashtable keyed by column header, into the static score settings
 * on DiscoPandaGamePlatform, and for the point rule also writes those settings back out as a row.
 * Each Load method creates a key object whose fields hold the header strings, passes each cell
 * through LCStringParser, and then does one of two things. List loaders clear the target list and
 * append one record per row. Scalar loaders assign globals directly. Operators are stored as the
 * text signs + - * / and are converted to and from OPERATOR by two private helpers that mirror
 * each other.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using WELROFEN;


namespace IXNEBEX
{
	public class GameScoreDataIO
	{
		public const string SHEETNAME_CHAINSCORE		= "ChainScore";
		public const string SHEETNAME_PERFECTBONUS		= "PerfectBonus";
		public const string SHEETNAME_NS_POINTRULE		= "NSPointRule";
		public const string SHEETNAME_FEVERMODE			= "FeverMode";
		public const string SHEETNAME_FEVERPATTERNPERFECTSCORE			= "FeverPatternPerfectScore";
		public const string SHEETNAME_INGAMECONDITION			= "InGameCondition";
		
		/// <summary>
		/// The constructor has no access modifier, so it is private and the class cannot be
		/// instantiated; every member is static.
		/// </summary>
		GameScoreDataIO()
		{}

		#region - LOAD -
		/// <summary>
		/// Clears chainScoreData before the loop, so a reload replaces the old records instead of
		/// adding to them, and an empty list leaves the data empty. Appends one CHAINSCOREINFO per
		/// row and returns true in every case.
		/// </summary>
		public static bool LoadBaseChainScoreFromTable(List<Hashtable> tableList)
		{
			BaseChainScoreKeyVer1 key = new BaseChainScoreKeyVer1();
			
			// These are declared once outside the loop and passed by ref, so each row's parse
			// writes into the same two variables before they are copied into a new record.
			int numOfChain = -1;
			int basicScore = -1;
			
			DiscoPandaGamePlatform.chainScoreData.Clear();
			
			foreach(Hashtable elem in tableList)
			{
				CHAINSCOREINFO data = new CHAINSCOREINFO();
				
				LCStringParser.ParseToInt(ref numOfChain, elem[key.chain]);
				LCStringParser.ParseToInt(ref basicScore, elem[key.basicScore]);
				
				data.numOfChain = numOfChain;
				data.basicScore = basicScore;
				
				DiscoPandaGamePlatform.chainScoreData.Add(data);
			}
			
			return true;
		}
		/// <summary>
		/// Returns the chain column header, read from a fresh key instance.
		/// </summary>
		public static string baseChainScoreFirstKey
		{
			get{ return (new BaseChainScoreKeyVer1()).chain; }
		}
		/// <summary>
		/// Uses the same clear-then-append pattern as the chain score loader, into
		/// perfectBonusData: the perfect-count column fills numOfPerfect and the Score column fills
		/// bonusScore.
		/// </summary>
		public static bool LoadBasePerfectBonusFromTable(List<Hashtable> tableList)
		{
			BasePerfectBonusKeyVer1 key = new BasePerfectBonusKeyVer1();
			
			int perfect = 0;
			int score = 0;
			
			DiscoPandaGamePlatform.perfectBonusData.Clear();
			
			foreach(Hashtable elem in tableList)
			{
				PERFECTBONUSINFO data = new PERFECTBONUSINFO();
				
				LCStringParser.ParseToInt(ref perfect, elem[key.perfect]);
				LCStringParser.ParseToInt(ref score, elem[key.score]);
				
				data.numOfPerfect = perfect;
				data.bonusScore = score;
				
				DiscoPandaGamePlatform.perfectBonusData.Add(data);
			}
			
			return true;
		}
		public static string basePerfectBonusFirstKey
		{
			get{ return (new BasePerfectBonusKeyVer1()).perfect; }
		}
		/// <summary>
		/// Clears nothing. Every row overwrites the same six globals, so with several rows the last
		/// row's values are kept, and with an empty list the globals keep whatever they held
		/// before.
		/// </summary>
		public static bool LoadBasePointRuleFromTable(List<Hashtable> tableList)
		{
			BasePointRuleKeyVer1 key = new BasePointRuleKeyVer1();
			
			string normalPerfectSign = string.Empty;
			float normalPerfectBonus = 0.0f;
			
			string feverPerfectSign = string.Empty;
			float feverPerfectBonus = 0.0f;
			
			string perfectComboSign = string.Empty;
			float perfectComboBonus = 0.0f;
			
			foreach(Hashtable elem in tableList)
			{
				LCStringParser.ParseToString(ref normalPerfectSign, elem[key.normalPerfectSymbol]);
				LCStringParser.ParseToFloat(ref normalPerfectBonus, elem[key.normalPerfectBounus]);
				
				LCStringParser.ParseToString(ref feverPerfectSign, elem[key.feverPerfectSymbol]);
				LCStringParser.ParseToFloat(ref feverPerfectBonus, elem[key.feverPerfectBonus]);
				
				LCStringParser.ParseToString(ref perfectComboSign, elem[key.perfectComboSymbol]);
				LCStringParser.ParseToFloat(ref perfectComboBonus, elem[key.perfectCombo]);
				
				DiscoPandaGamePlatform.NomalMode_PerfectScoreBonus = normalPerfectBonus;
				// Any sign other than + - * /, including an empty cell, becomes OPERATOR.None.
				DiscoPandaGamePlatform.NomalMode_PerfectOperator = ParseOperatorFromString(normalPerfectSign);
				
				DiscoPandaGamePlatform.FeverMode_PerfectScoreBonus = feverPerfectBonus;
				DiscoPandaGamePlatform.FeverMode_PerfectOperator = ParseOperatorFromString(feverPerfectSign);
				
				DiscoPandaGamePlatform.PerfectCombo_ScoreBonus = perfectComboBonus;
				DiscoPandaGamePlatform.PerfectCombo_Operator = ParseOperatorFromString(perfectComboSign);
			}
			
			return true;
		}
		/// <summary>
		/// Inverse of LoadBasePointRuleFromTable: packs the current globals into a single row. The
		/// bonuses are stored as float values, not strings, and the signs are rebuilt as text.
		/// </summary>
		public static bool ParseBasePointRuleToTable(out List<Hashtable> baseTableList, out List<string> sortOrderList)
		{
			baseTableList = new List<Hashtable>();
			sortOrderList = new List<string>();
			
			BasePointRuleKeyVer1 key = new BasePointRuleKeyVer1();
			Hashtable table = new Hashtable();
			
			table[key.normalPerfectSymbol] = ParseOperatorToString(DiscoPandaGamePlatform.NomalMode_PerfectOperator);
			table[key.normalPerfectBounus] = DiscoPandaGamePlatform.NomalMode_PerfectScoreBonus;
			
			table[key.feverPerfectSymbol] = ParseOperatorToString(DiscoPandaGamePlatform.FeverMode_PerfectOperator);
			table[key.feverPerfectBonus] = DiscoPandaGamePlatform.FeverMode_PerfectScoreBonus;
			
			table[key.perfectComboSymbol] = ParseOperatorToString(DiscoPandaGamePlatform.PerfectCombo_Operator);
			table[key.perfectCombo] = DiscoPandaGamePlatform.PerfectCombo_ScoreBonus;
			
			baseTableList.Add(table);
			
			// sortOrderList fixes the column order of the output, because a Hashtable has no
			// defined key order.
			sortOrderList.Add(key.normalPerfectSymbol);
			sortOrderList.Add(key.normalPerfectBounus);
			
			sortOrderList.Add(key.feverPerfectSymbol);
			sortOrderList.Add(key.feverPerfectBonus);
			
			sortOrderList.Add(key.perfectComboSymbol);
			sortOrderList.Add(key.perfectCombo);
			
			return true;
		}
		public static string basePointRuleFirstKey
		{
			get{ return (new BasePointRuleKeyVer1()).normalPerfectSymbol; }
		}
		/// <summary>
		/// Only exact matches count, so " +" with a space maps to None.
		/// </summary>
		private static OPERATOR ParseOperatorFromString(string sign)
		{
			if(sign == "+")		return OPERATOR.Plus;
			if(sign == "-")		return OPERATOR.Minus;
			if(sign == "*")		return OPERATOR.Multiply;
			if(sign == "/")		return OPERATOR.Divide;
			
			return OPERATOR.None;
		}
		/// <summary>
		/// Mirrors ParseOperatorFromString. None and the comparison values such as Abobe or Lager
		/// become an empty string, which reads back as None.
		/// </summary>
		private static string ParseOperatorToString(OPERATOR sign)
		{
			if(sign == OPERATOR.Plus)		return "+";
			if(sign == OPERATOR.Minus)		return "-";
			if(sign == OPERATOR.Multiply)	return "*";
			if(sign == OPERATOR.Divide)		return "/";
			
			return string.Empty;
		}
		/// <summary>
		/// Overwrites globals once per row with no clearing, so the last row wins. Each parsed
		/// value is written twice, to the normal setting and to its matching Mini setting, so both
		/// sets start from the same row.
		/// </summary>
		public static bool LoadBaseFeverModeFromTable(List<Hashtable> tableList)
		{
			BaseFeverModeKeyVer1 key = new BaseFeverModeKeyVer1();
			
			float totalPT = 0.0f;
			float normalIncrease = 0.0f;
			float normalDecrease = 0.0f;
			float normalPerfectIncrease = 0.0f;
			
			float feverIncrease = 0.0f;
			float feverDecrease = 0.0f;
			float feverPerfectIncrease = 0.0f;
			
			foreach(Hashtable elem in tableList)
			{
				LCStringParser.ParseToFloat(ref totalPT, elem[key.totalPt]);
				LCStringParser.ParseToFloat(ref normalIncrease, elem[key.normalIncrease]);
				LCStringParser.ParseToFloat(ref normalPerfectIncrease, elem[key.normalPerfectIncrease]);
				LCStringParser.ParseToFloat(ref feverIncrease, elem[key.feverIncrease]);
				LCStringParser.ParseToFloat(ref feverPerfectIncrease, elem[key.feverPerfectIncrease]);
				
				LCStringParser.ParseToFloat(ref normalDecrease, elem[key.normalDecrease]);
				LCStringParser.ParseToFloat(ref feverDecrease, elem[key.feverDecrease]);
				
				DiscoPandaGamePlatform.FeverGage_TotalAmount = totalPT;
				
				DiscoPandaGamePlatform.NomalMode_GageIncreaseAmount = normalIncrease;
				DiscoPandaGamePlatform.NomalMode_GageDecreaseSpeed = normalDecrease;
				
				DiscoPandaGamePlatform.NomalMode_PerfectGageIncreaseAmount = normalPerfectIncrease;
				
				DiscoPandaGamePlatform.FeverMode_GageIncreaseAmount = feverIncrease;
				DiscoPandaGamePlatform.FeverMode_GageDecreaseSpeed = feverDecrease;
				
				DiscoPandaGamePlatform.FeverMode_PerfectGageIncreaseAmount = feverPerfectIncrease;
				DiscoPandaGamePlatform.FeverGage_Mini_TotalAmount = totalPT;
				DiscoPandaGamePlatform.NomalMode_Mini_GageIncreaseAmount = normalIncrease;
				DiscoPandaGamePlatform.NomalMode_Mini_GageDecreaseSpeed = normalDecrease;
				DiscoPandaGamePlatform.NomalMode_Mini_PerfectGageIncreaseAmount = normalPerfectIncrease;
				DiscoPandaGamePlatform.FeverMode_Mini_GageIncreaseAmount = feverIncrease;
				DiscoPandaGamePlatform.FeverMode_Mini_GageDecreaseSpeed = feverDecrease;
				DiscoPandaGamePlatform.FeverMode_Mini_PerfectGageIncreaseAmount = feverPerfectIncrease;
			}
			
			return true;
		}
		public static string baseFeverModeFirstKey
		{
			get{ return (new BaseFeverModeKeyVer1()).totalPt; }
		}
		/// <summary>
		/// Clears feverPerfectScoreData, then appends one FEVERPERFECTSCOREINFO per row from the ID
		/// and PerfectScore columns.
		/// </summary>
		public static bool LoadBaseFeverPatternPerfectScoreFromTable(List<Hashtable> tableList)
		{
			BaseFeverPatternPerfectScoreKeyVer1 key = new BaseFeverPatternPerfectScoreKeyVer1();
			
			int _id = -1;
			int _perfectScore = -1;
			
			DiscoPandaGamePlatform.feverPerfectScoreData.Clear();
			
			foreach(Hashtable elem in tableList)
			{
				FEVERPERFECTSCOREINFO data = new FEVERPERFECTSCOREINFO();
				
				LCStringParser.ParseToInt(ref _id, elem[key.id]);
				LCStringParser.ParseToInt(ref _perfectScore, elem[key.perfectScore]);
				
				data.id = _id;
				data.perfectScore = _perfectScore;
				
				DiscoPandaGamePlatform.feverPerfectScoreData.Add(data);
			}
			
			return true;
		}
		public static string baseFeverPatternPerfectScoreFirstKey
		{
			get{ return (new BaseFeverPatternPerfectScoreKeyVer1()).id; }
		}
		/// <summary>
		/// Clears inGameConditionInfoList and appends one INGAMECONTIDITIONINFO per row. The Value
		/// cell is split into a comparison operator and a number.
		/// </summary>
		public static bool LoadBaseInGameConditionFromTable(List<Hashtable> tableList)
		{
			BaseInGameConditionKeyVer1 key = new BaseInGameConditionKeyVer1();
			
			DiscoPandaGamePlatform.inGameConditionInfoList.Clear();
			
			foreach(Hashtable elem in tableList)
			{
				INGAMECONTIDITIONINFO data = new INGAMECONTIDITIONINFO();
				
				// These locals are declared inside the loop, so every row starts from -1 or an
				// empty string before parsing, unlike the loaders above.
				int _id = -1;
				string _itemId = string.Empty;
				string _conditionType = string.Empty;
				string _conditionValue = string.Empty;
				int _count = -1;
				int lastDanceScore = -1;
				
				LCStringParser.ParseToInt(ref _id, elem[key.id]);
				LCStringParser.ParseToString(ref _itemId, elem[key.itemID]);
				LCStringParser.ParseToString(ref _conditionType, elem[key.conditionType]);
				LCStringParser.ParseToString(ref _conditionValue, elem[key.value]);
				LCStringParser.ParseToInt(ref _count, elem[key.count]);
				LCStringParser.ParseToInt(ref lastDanceScore, elem[key.lastDanceScore]);
				
				data.id = _id;
				data.itemId = _itemId;
				
				data.conditionType = _conditionType;
				
				// The two-character operators are tested first because IndexOf(">") also matches
				// ">=". For example, ">=10" gives Abobe; if ">" were tested first it would give
				// Lager.
				if(_conditionValue.IndexOf(">=") != -1)
					data.conditionOperator = OPERATOR.Abobe;
				else if(_conditionValue.IndexOf("<=") != -1)
					data.conditionOperator = OPERATOR.Below;
				else if(_conditionValue.IndexOf(">") != -1)
					data.conditionOperator = OPERATOR.Lager;
				else if(_conditionValue.IndexOf("<") != -1)
					data.conditionOperator = OPERATOR.Smaller;
				else if(_conditionValue.IndexOf("=") != -1)
					data.conditionOperator = OPERATOR.Equal;
				else
					data.conditionOperator = OPERATOR.None;
				
				// Only the first run of digits is taken, and any sign or decimal point is ignored.
				// For example, ">=10" gives 10, "<2.5" gives 2, and a cell with no digits gives 0.
				System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(_conditionValue, @"\d+");
				if(match.Success)
				{
					data.conditionValue = int.Parse(match.Value);
				}
				else
				{
					data.conditionValue = 0;
				}
				
				data.count = _count;
				data.lastDanceScore = lastDanceScore;
				
				DiscoPandaGamePlatform.inGameConditionInfoList.Add(data);
			}
			
			return true;
		}
		public static string baseInGameConditionFirstKey
		{
			get{ return (new BaseInGameConditionKeyVer1()).id; }
		}
		#endregion
		
		#region - KEY -
		/// <summary>
		/// The key classes hold only the column header strings used as Hashtable keys, and each
		/// string must match its sheet's header text exactly.
		/// </summary>
		class BaseChainScoreKeyVer1
		{
			public string chain = "Chain";
			public string basicScore = "BasicScore";
		}
		class BasePerfectBonusKeyVer1
		{
			/// <summary>
			/// This header stays in its sheet language because lookups compare the exact string.
			/// </summary>
			public string perfect = "퍼펙트 개수";
			public string score = "Score";
		}
		class BasePointRuleKeyVer1
		{
			public string normalPerfectSymbol = "NormalPerfectSymbol";
			public string normalPerfectBounus = "NormalPerfectBounus";
			
			public string feverPerfectSymbol = "FeverPerfectSymbol";
			public string feverPerfectBonus = "FeverPerfectBonus";
			
			public string perfectComboSymbol = "PerfectComboSymbol";
			public string perfectCombo = "PerfectCombo";
		}
		
		class BaseFeverModeKeyVer1
		{
			public string totalPt = "TotalPt";
			public string normalIncrease = "NormalIncrease";
			public string normalDecrease = "NormalDecrease";
			public string normalPerfectIncrease = "NormalPerfectIncrease";
			public string feverIncrease = "FeverIncrease";
			public string feverDecrease = "FeverDecrease";
			public string feverPerfectIncrease = "FeverPerfectIncrease";
		}
		class BaseFeverPatternPerfectScoreKeyVer1
		{
			public string id = "ID";
			public string perfectScore = "PerfectScore";
		}
		class BaseInGameConditionKeyVer1
		{
			public string id = "ID";
			public string itemID = "ItemID";
			public string conditionType = "ConditionType";
			public string value = "Value";
			public string count = "Count";
			public string lastDanceScore = "LastDanceScore";
		}
		#endregion
	}
}
