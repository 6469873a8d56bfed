using System;
using UnityEngine;

namespace WELROFEN
{
	/// <summary>
	/// WELROFEN time helper.
	/// </summary>
	public partial class LCTimeHelper
	{
		private LCTimeHelper(){}
		
		static double customInterval = 0;
		
		private static DateTime originDateTime
		{
			get
			{	
				return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			}
		}
		
		/// <summary>
		/// 目前時間自Unix纪元（1970年1月1日）起经过的总秒,含伺服器校正
		/// </summary>
		/// <value>The current timestamp.</value>
		public static double currentTimestamp
		{
			get
			{	
				return (DateTime.UtcNow - originDateTime).TotalSeconds+customInterval;
			}
		}
		
		/// <summary>
		/// 目前DateTime,含伺服器校正
		/// </summary>
		/// <value>The current date time.</value>
		public static DateTime currentDateTime
		{
			get
			{	
				return ConvertFromUnixTimestamp(currentTimestamp);
			}
		}		
		
		
		/// <summary>
		/// 將Unix時間轉換為DateTime
		/// </summary>
		/// <returns>The from unix timestamp.</returns>
		/// <param name="timestamp">Timestamp.</param>
		public static DateTime ConvertFromUnixTimestamp(double timestamp)
		{
			return originDateTime.AddSeconds(timestamp);
		}
		
		/// <summary>
		/// 將DateTime轉換為Unix時間
		/// </summary>
		/// <returns>The to unix timestamp.</returns>
		/// <param name="dateTime">Date time.</param>
		public static double ConvertToUnixTimestamp(DateTime dateTime)
		{
			return (dateTime - originDateTime).TotalSeconds;
		}
		
		/// <summary>
		/// 設定自訂時間 (傳入0則清除自訂校正)
		/// </summary>
		/// <param name="customCurrentTimestamp">Custom timestamp.</param>
		public static void SetCustomTimestamp(double customCurrentTimestamp)
		{
			if(customCurrentTimestamp == 0)
			{
				customInterval = 0;
				return;
			}
			
			customInterval = customCurrentTimestamp - (currentTimestamp - customInterval);
			WELROFEN.LCDebug.CoreLog("LCTimeHelper.SetCustomTimestamp : customInterval >> "+customInterval);
		}
		/// <summary>
		/// Converts to date time from string.
		/// </summary>
		/// <returns><c>true</c>, if date time was convertfromed, <c>false</c> otherwise.</returns>
		/// <param name="resultDateTime">Result date time.</param>
		/// <param name="dateTimeText">Date time text.</param>
		public static bool ConvertFromString(ref DateTime resultDateTime, string dateTimeText)
		{
			return ConvertFromString(ref resultDateTime, dateTimeText, DateTimeKind.Utc);
		}
		public static bool ConvertFromString(ref DateTime resultDateTime, string dateTimeText, DateTimeKind dateTimeKind)
		{
			DateTime parsed;
			System.Globalization.DateTimeStyles styles = dateTimeKind == DateTimeKind.Utc ? System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal : System.Globalization.DateTimeStyles.None;
			if (!DateTime.TryParse(dateTimeText, System.Globalization.CultureInfo.InvariantCulture, styles, out parsed)) return false;
			resultDateTime = DateTime.SpecifyKind(parsed, dateTimeKind);
			return true;
		}
	}
}
