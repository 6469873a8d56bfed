// Stand-in for the publisher's push notification service client (ZalreLia.PushNotification.RGPushNotification): calls are recorded, nothing is registered.
using System.Collections.Generic;

namespace ZalreLia.PushNotification
{
	public class RGPushNotification
	{
		// Every call, as "Name()", in order.
		public static readonly List<string> Calls = new List<string>();

		public static void RegisterForPushNotification()
		{
			Calls.Add("RegisterForPushNotification()");
		}
	}
}
