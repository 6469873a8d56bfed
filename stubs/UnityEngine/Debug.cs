// Stand-in for the Unity engine (UnityEngine): Debug, log lines to the console and to Host.Logs.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		public static void Log(object message)
		{
			Host.WriteLog(Text(message));
		}

		/// <summary>
		/// The context is ignored here, whereas Unity keeps it with the log entry so the editor can
		/// highlight that object.
		/// </summary>
		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogWarning(object message)
		{
			Host.WriteLog("Warning: " + Text(message));
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogError(object message)
		{
			Host.WriteLog("Error: " + Text(message));
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogException(Exception exception)
		{
			Host.WriteLog("Exception: " + (exception == null ? "Null" : exception.ToString()));
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}

		private static string Text(object message)
		{
			if (message == null)
				return "Null";
			Object o = message as Object;
			if (!ReferenceEquals(o, null) && o == null)
				return "null";
			return message.ToString();
		}
	}
}
