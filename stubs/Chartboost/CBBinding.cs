// Stand-in for the Chartboost Unity plugin (Chartboost.CBBinding): calls are recorded, no ad is shown.
using System.Collections.Generic;

namespace Chartboost
{
	public class CBBinding
	{
		// Every call, as "Name(arg)", in order.
		public static readonly List<string> Calls = new List<string>();

		public static void showInterstitial(string location)
		{
			Calls.Add("showInterstitial(" + location + ")");
		}
	}
}
