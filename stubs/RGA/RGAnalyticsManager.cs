// Stand-in for the publisher's analytics service client (ZalreLia.RGA.RGAnalyticsManager): events are recorded, nothing is sent.
using System.Collections.Generic;

namespace ZalreLia.RGA
{
	public class RGAnalyticsManager
	{
		// Every event sent, as "category, action[, currency, amount, balance]", in order.
		public static readonly List<string> Calls = new List<string>();

		public static void SendEvent(string category, string action)
		{
			Calls.Add(category + ", " + action);
		}

		public static void SendEvent(string category, string action, string currency, string amount, string balance)
		{
			Calls.Add(category + ", " + action + ", " + currency + ", " + amount + ", " + balance);
		}
	}
}
