using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Collections;

namespace WELROFEN
{
	/// <summary>
	/// WELROFEN string parser.
	/// </summary>
	public class LCStringParser 
	{
		public LCStringParser(){}
		
		/// <summary>
		/// 由CSV字串轉Hashtable列表.
		/// </summary>
		/// <returns><c>true</c>, if CSV to hashtable list was parsed, <c>false</c> otherwise.</returns>
		/// <param name="csvText">Csv text.</param>
		/// <param name="csvTableList">Csv table list.</param>	
		public static bool ParseCSVToTableList(string csvText, out List<Hashtable> csvTableList)
		{
			return ParseCSVToTableList(csvText, out csvTableList, null);
		}
		
		/// <summary>
		/// 由CSV字串轉Hashtable列表，自開頭為指定字串的行起始
		/// </summary>
		/// <returns><c>true</c>, if CSV to hashtable list was parsed, <c>false</c> otherwise.</returns>
		/// <param name="csvText">Csv text.</param>
		/// <param name="csvTableList">Csv table list.</param>	
		/// <param name="firstColumnKey">First column key.</param>
		public static bool ParseCSVToTableList(string csvText, out List<Hashtable> csvTableList, string firstColumnKey)
		{
			bool isFound = true;
			
			       csvTableList = new List<Hashtable>();
			List<string> columnList = new List<string>();
			
			// With no firstColumnKey, parsing starts at the first line. Otherwise lines are
			// skipped until one starts with that key, which is read as a regex, and that line
			// becomes the header.
			bool isStarted = (string.IsNullOrEmpty(firstColumnKey) == isFound);
			
	        // Each match is a non-empty run without '\n', so "a\tb\r\n1\t2\r\n" gives one row
	        // {a:"1", b:"2"} once '\r' is stripped below. A CRLF blank line still yields a row of
	        // empty cells.
	        MatchCollection matches = Regex.Matches(csvText, @"(.+)");  
			
			int index = 0;
	        if( (matches != null) && (matches.Count >= 1) )
	        {
	            for (int i = 0; i < matches.Count; i++)
	            {        					
					if(!isStarted)
					{
						if(Regex.IsMatch(matches[i].Value, "^"+firstColumnKey))
							isStarted = true;
						else
							continue;
					}
					       Hashtable table = new Hashtable();
	                string[] columns = matches[i].Value.Split('\t');
					
					if( (columns != null) && (columns.Length >= 1))
					{
		                for (int j = 0; j < columns.Length; j++)
		                {
		                    string columnText = Regex.Replace(columns[j], @"[\r\n]", string.Empty); // Replace Enter Tag			
		                                            
		                    if(index == 0)
							{
		                        columnList.Add(columnText);
							}
		                    else
							{
								try{
										// A cell beyond the header width throws, is logged and is
										// dropped. A repeated header name keeps its first column,
										// and short rows simply lack the later keys.
										table.Add(columnList[j], columnText);
									}
									catch(Exception e)
									{
										UnityEngine.Debug.LogError(e);
									}
							}
	                    }
					}
					
	                if(index > 0)
					{
						  csvTableList.Add(table);
					}
						
	                index++;
	            }	
				
				// Returns true whenever the text has a non-empty line, even if the start key never
				// matched or only the header exists. The list is then empty.
				return true;
	        }
	        else
			{
				if(!isStarted)
					LCDebug.CoreLogWarning("LCStringParser.ParseCSVToHashtable : 沒有起始字串.");
				else
				if( (matches != null) && (matches.Count == 1) )
					LCDebug.CoreLogWarning("LCStringParser.ParseCSVToHashtable : csvText is less 2.");
				else
					LCDebug.CoreLogWarning("LCStringParser.ParseCSVToHashtable : csvText is null.");
				
				// Reached only when there is no non-empty line. A null csvText throws from
				// Regex.Matches instead.
				return false;
			}
		}
		
		/// <summary>
		/// 由Hashtable列表轉CSV字串.
		/// </summary>
		/// <returns><c>true</c>, if hashtable list to CSV was parsed, <c>false</c> otherwise.</returns>
		/// <param name="csvTableList">Csv table list.</param>
		/// <param name="csvText">Csv text.</param>
		public static bool ParseTableListToCSV(List<Hashtable> csvTableList, out string csvText)
		{
			List<string> sortOrderList = null;
			return ParseTableListToCSV(csvTableList, out csvText, sortOrderList);
		}
		
		/// <summary>
		/// 以指定該Key的順序由Hashtable列表轉CSV字串.
		/// </summary>
		/// <returns><c>true</c>, if hashtable list to CS vwith sort order was parsed, <c>false</c> otherwise.</returns>
		/// <param name="csvTableList">Csv table list.</param>
		/// <param name="csvText">Csv text.</param>
		/// <param name="sortOrderList">該Key的順序</param>
		public static bool ParseTableListToCSV(List<Hashtable> csvTableList, out string csvText, List<string> sortOrderList)
		{
			csvText = string.Empty;
			
			List<string> columnKeyList = new List<string>();
			
			int index = 0;
			// sortOrderList fixes the column order and may name keys no table has, which gives
			// empty cells. Without it, columns come from the first table in Hashtable order, and
			// keys that only later tables have are dropped.
			if(sortOrderList != null)
			{
				foreach (string key in sortOrderList)
				{
					columnKeyList.Add(key);
					
                    if(index >= 1)
                        csvText += "\t";

                    csvText += key;

                    index++;
				}	
			}
			else
			{
		        // Checked only without sortOrderList. With one, an empty list yields just the
		        // header and a null list throws in the row loop.
		        if( (csvTableList == null) || (csvTableList.Count <= 0) )
				{
					LCDebug.CoreLogWarning("LCStringParser.ParseTableListToCSV : csvTableList is null or 0.");
					return false;
				}

		        Hashtable firstTable = csvTableList[0];
		
		        foreach (string key in firstTable.Keys)
		        {
					columnKeyList.Add(key);
					
                    if(index >= 1)
                        csvText += "\t";

                    csvText += key;

                    index++;
		        }
			}
			
	        foreach (Hashtable table in csvTableList)
	        {
	            // Rows start with '\n', so there is no trailing newline: [{a:1,b:2}] ordered [a,b]
	            // gives "a\tb\n1\t2". Tabs or newlines inside values are written as they are;
	            // ParseEncryptSpecialCharacters escapes them.
	            csvText += "\n";
				index = 0;
				
				foreach (string key in columnKeyList)
				{
                    if(index >= 1)
                        csvText += "\t";
	
					if(table[key] != null)
	                    csvText += table[key].ToString();
					
					index++;
				}
	        }
			
			return true;
		}
		
		/// <summary>
		/// 嘗試整數轉換
		/// </summary>
		/// <returns><c>true</c>, if the try to int was converted, <c>false</c> otherwise.</returns>
		/// <param name="outValue">Out value.</param>
		/// <param name="inValue">In value.</param>
		public static bool ParseToInt(ref int outValue, object inValue)
		{
			// Everything but digits, '.', '-' and '+' is stripped first, so "1,234 pts" parses as
			// 1234 while "1.5" and "1-2" fail. On failure outValue is left unchanged.
			if(inValue != null && !string.IsNullOrEmpty(inValue.ToString()))
			{
				string operand = Regex.Replace(inValue.ToString(), @"[^\d\.\-\+]", string.Empty);
				
				bool isOK = false;
				
				int value;
					  isOK = Int32.TryParse(operand, out value);
				
				if(isOK)
				{
                    outValue = value;
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// 嘗試整數轉換
		/// </summary>
		/// <returns><c>true</c>, if the try to int was converted, <c>false</c> otherwise.</returns>
		/// <param name="outValue">Out value.</param>
		/// <param name="inValue">In value.</param>
		public static bool ParseToInt(ref LCInt outValue, object inValue)
		{
			// Same filtering and failure rules as the int overload.
			if(inValue != null && !string.IsNullOrEmpty(inValue.ToString()))
			{
				string operand = Regex.Replace(inValue.ToString(), @"[^\d\.\-\+]", string.Empty);
				
				bool isOK = false;
				
				int value;
					  isOK = Int32.TryParse(operand, out value);
				
				if(isOK)
				{
                    outValue = value;
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// 嘗試浮點數轉換
		/// </summary>
		/// <returns><c>true</c>, if try to float was converted, <c>false</c> otherwise.</returns>
		/// <param name="outValue">Out value.</param>
		/// <param name="inValue">In value.</param>
		public static bool ParseToFloat(ref float outValue, object inValue)
		{
			if(inValue != null && !string.IsNullOrEmpty(inValue.ToString()))
			{
				// The filter removes ',' and 'e' before parsing, so "1,5" reads as 15 and "1e3" as
				// 13. Under the invariant culture, '.' is the only decimal point.
				string operand = Regex.Replace(inValue.ToString(), @"[^\d\.\-\+]", string.Empty);
				
				bool isOK = false;
				
				float value;
					  isOK = float.TryParse(operand, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out value);
				
				if(isOK)
				{
                    outValue = value;
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// 嘗試浮點數轉換
		/// </summary>
		/// <returns><c>true</c>, if try to float was converted, <c>false</c> otherwise.</returns>
		/// <param name="outValue">Out value.</param>
		/// <param name="inValue">In value.</param>
		public static bool ParseToFloat(ref LCFloat outValue, object inValue)
		{
			if(inValue != null && !string.IsNullOrEmpty(inValue.ToString()))
			{
				// Same filtering and failure rules as the float overload.
				string operand = Regex.Replace(inValue.ToString(), @"[^\d\.\-\+]", string.Empty);
				
				bool isOK = false;
				
				float value;
					  isOK = float.TryParse(operand, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out value);
				
				if(isOK)
				{
                    outValue = value;
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// 嘗試浮點數轉換
		/// </summary>
		/// <returns><c>true</c>, if the try to double was converted, <c>false</c> otherwise.</returns>
		/// <param name="outValue">Out value.</param>
		/// <param name="inValue">In value.</param>
		public static bool ParseToDouble(ref double outValue, object inValue)
		{
			if(inValue != null && !string.IsNullOrEmpty(inValue.ToString()))
			{
				// Same filtering as ParseToFloat, so "1e3" reads as 13.
				string operand = Regex.Replace(inValue.ToString(), @"[^\d\.\-\+]", string.Empty);
				
				bool isOK = false;
				
				double value;
					  isOK = double.TryParse(operand, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out value);
				
				if(isOK)
				{
                    outValue = value;
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// 嘗試浮點數轉換
		/// </summary>
		/// <returns><c>true</c>, if the try to double was converted, <c>false</c> otherwise.</returns>
		/// <param name="outValue">Out value.</param>
		/// <param name="inValue">In value.</param>
		public static bool ParseToDouble(ref LCDouble outValue, object inValue)
		{
			if(inValue != null && !string.IsNullOrEmpty(inValue.ToString()))
			{
				// Same filtering and failure rules as the double overload.
				string operand = Regex.Replace(inValue.ToString(), @"[^\d\.\-\+]", string.Empty);
				
				bool isOK = false;
				
				double value;
					  isOK = double.TryParse(operand, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out value);
				
				if(isOK)
				{
                    outValue = value;
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// 嘗試字串轉換
		/// </summary>
		/// <returns><c>true</c>, if the try to string was converted, <c>false</c> otherwise.</returns>
		/// <param name="outValue">Out value.</param>
		/// <param name="inValue">In value.</param>
		public static bool ParseToString(ref string outValue, object inValue)
		{
			// An empty string counts as failure and leaves outValue unchanged.
			if(inValue != null && !string.IsNullOrEmpty(inValue.ToString()))
			{
				outValue = inValue.ToString();
				return true;
			}
			else
				return false;
		}		
		/// <summary>
		/// 嘗試布林轉換（字首為T則True,反為False）
		/// </summary>
		/// <returns><c>true</c>, if the try to bool was converted, <c>false</c> otherwise.</returns>
		/// <param name="inValue">In value.</param>
		/// <param name="outValue">Out value.</param>
		public static bool ParseToBool(ref bool outValue, object inValue)
		{
			if(inValue != null && !string.IsNullOrEmpty(inValue.ToString()))
			{
				// Only the first character counts, case-insensitively. "True" and "t" give true,
				// "1" and "yes" give false, and both still return true.
				outValue = (inValue.ToString().ToLower()[0] == 't');
				return true;
			}
			else
				return false;
		}		
		/// <summary>
		/// 測試是否為指定字串
		/// </summary>
		/// <returns><c>true</c>, if compare string was ised, <c>false</c> otherwise.</returns>
		/// <param name="inValue">In value.</param>
		/// <param name="checkString">Check string.</param>
		public static bool IsCompareString(object inValue, string checkString)
		{
			string outValue = string.Empty;
			return IsCompareString(inValue, checkString, ref outValue);
		}
		
		/// <summary>
		/// 測試是否為指定字串，並以out取出
		/// </summary>
		/// <returns><c>true</c>, if compare string was ised, <c>false</c> otherwise.</returns>
		/// <param name="inValue">In value.</param>
		/// <param name="checkString">Check string.</param>
		/// <param name="outValue">Out value.</param>
		public static bool IsCompareString(object inValue, string checkString, ref string outValue)
		{
			// Null or empty input returns false even when checkString is empty. outValue is set
			// whenever the input is non-empty, match or not. The comparison is culture- and
			// case-sensitive.
			if(inValue != null && !string.IsNullOrEmpty(inValue.ToString()))
			{
				outValue = inValue.ToString();
				return (string.Compare(outValue, checkString) == 0);
			}
			else
				return false;
		}
		/// <summary>
		/// 將字串中的TAB及換行跳脫
		/// </summary>
		/// <returns>The encrypt special characters.</returns>
		/// <param name="text">Text.</param>
	    public static string ParseEncryptSpecialCharacters(string text)
	    {
			// Empty input returns null, not "". Backslashes are not escaped, so a literal "\t"
			// already in the text decodes to a tab.
			if(string.IsNullOrEmpty(text))
				return null;
			
			text = text.Replace("\t", "\\t");
			text = text.Replace("\n", "\\n");
			
			return text;
	    }
		/// <summary>
		/// 將字串中已跳脫還原為TAB及換行
		/// </summary>
		/// <returns>The decrypt special characters.</returns>
		/// <param name="text">Text.</param>
	    public static string ParseDecryptSpecialCharacters(string text)
	    {
			// Empty input returns null.
			if(string.IsNullOrEmpty(text))
				return null;
			
            text = text.Replace("\\t", "\t");
			text = text.Replace("\\n", "\n");

			return text;
	    }
	}
}
