/*
 * Wraps Unity's Debug logging with a time prefix and two global switches. Log, LogWarning,
 * LogError and LogException print only while isDebug is true, and the Core versions print only
 * while isCoreDebug is true. Both switches are public static fields, so any code can silence
 * either group at run time. Text messages go through ToString and get the GetFrontText prefix.
 * Exceptions are passed to Unity unchanged, with no prefix.
 */
namespace WELROFEN
{
	using UnityEngine;

	public class LCDebug
	{
		private LCDebug()
		{
			
		}

		/// <summary>
		/// Both switches default to true, so all output is on until something clears them.
		/// </summary>
		public static bool isCoreDebug = true;
		public static bool isDebug = true;

		public static void Log(object message)
		{
			// ToString is called on the argument, so a null message throws NullReferenceException
			// whenever isDebug is true.
			if(isDebug)
				Debug.Log(GetFrontText() + message.ToString());
		}

		public static void Log(object message, Object context)
		{
			if(isDebug)
				Debug.Log(GetFrontText() + message.ToString(), context);
		}

		public static void LogWarning(object message)
		{
			if(isDebug)
				Debug.LogWarning(GetFrontText() + message.ToString());
		}

		public static void LogWarning(object message, Object context)
		{
			if(isDebug)
				Debug.LogWarning(GetFrontText() + message.ToString(), context);
		}

		public static void LogError(object message)
		{
			if(isDebug)
				Debug.LogError(GetFrontText() + message.ToString());
		}

		public static void LogError(object message, Object context)
		{
			if(isDebug)
				Debug.LogError(GetFrontText() + message.ToString(), context);
		}

		public static void LogException(System.Exception exception)
		{
			if(isDebug)
				Debug.LogException(exception);
		}

		public static void LogException(System.Exception exception, Object context)
		{
			if(isDebug)
				Debug.LogException(exception, context);
		}

		public static void CoreLog(object message)
		{
			// Gated only by isCoreDebug, so core output can stay on while isDebug is off, and the
			// reverse.
			if(isCoreDebug)
			Debug.Log(GetFrontText() + message.ToString());
		}

		public static void CoreLog(object message, Object context)
		{
			if(isCoreDebug)
			Debug.Log(GetFrontText() + message.ToString(), context);
		}

		public static void CoreLogWarning(object message)
		{
			if(isCoreDebug)
			Debug.LogWarning(GetFrontText() + message.ToString());
		}

		public static void CoreLogWarning(object message, Object context)
		{
			if(isCoreDebug)
			Debug.LogWarning(GetFrontText() + message.ToString(), context);
		}

		public static void CoreLogError(object message)
		{
			if(isCoreDebug)
			Debug.LogError(GetFrontText() + message.ToString());
		}

		public static void CoreLogError(object message, Object context)
		{
			if(isCoreDebug)
			Debug.LogError(GetFrontText() + message.ToString(), context);
		}

		public static void CoreLogException(System.Exception exception)
		{
			if(isCoreDebug)
			Debug.LogException(exception);
		}

		public static void CoreLogException(System.Exception exception, Object context)
		{
			if(isCoreDebug)
			Debug.LogException(exception, context);
		}

		private static string GetFrontText()
		{
			// Reads LCTimeHelper.currentDateTime twice. The value as given fills the part tagged
			// U, and its ToLocalTime conversion fills the part tagged L.
			System.DateTime timeUTC = LCTimeHelper.currentDateTime.ToLocalTime();
			System.DateTime timeLTZ = LCTimeHelper.currentDateTime;

			// Each field is padded to two digits. For example, readings of 13:05:09 as given and
			// 22:05:09 after conversion give "13:05:09U(22:05:09L) => ".
			return string.Format("{0:00}:{1:00}:{2:00}U({3:00}:{4:00}:{5:00}L) => ", timeLTZ.Hour, timeLTZ.Minute, timeLTZ.Second, timeUTC.Hour, timeUTC.Minute, timeUTC.Second);
		}
	}
}
