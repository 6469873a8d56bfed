// Stand-in for the AppsFlyer Unity plugin (AppsFlyer): calls are recorded, nothing is sent.
using System.Collections.Generic;

public class AppsFlyer
{
	// Every call, as "Name(arg, ...)", in order.
	public static readonly List<string> Calls = new List<string>();

	public static void trackEvent(string eventName, string eventValue)
	{
		Calls.Add("trackEvent(" + eventName + ", " + eventValue + ")");
	}
}
