/*
 * Groups helpers as nested classes that cannot be instantiated. Math is empty, and Time converts
 * between DateTime and Unix-epoch seconds held as a double.
 */
namespace WELROFEN
{
	using UnityEngine;

	public class LCHelper
	{
		private LCHelper ()
		{
			
		}

		public class Math 
		{
			private Math ()
			{
				
			}
		}

		public class Time
		{
			private Time ()
			{
				
			}

			static System.DateTime originDateTime
			{
				get { return new System.DateTime (1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc); }
			}

			public static double currentTimestamp
			{
				get { return (System.DateTime.UtcNow - originDateTime).TotalSeconds; }
			}

			public static System.DateTime ConvertFromUnixTimestamp(double timestamp)
			{
				return originDateTime.AddSeconds (timestamp);
			}

			public static double ConvertToUnixTimestamp(System.DateTime dateTime)
			{
				// The subtraction ignores DateTimeKind, so a local-time argument is not shifted to
				// UTC first.
				return (dateTime - originDateTime).TotalSeconds;
			}
		}
	}
}
