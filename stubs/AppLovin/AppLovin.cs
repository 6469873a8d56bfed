// Stand-in for the AppLovin Unity plugin (AppLovin): calls are recorded, no ad is loaded or shown.
using System.Collections.Generic;

public class AppLovin
{
	// Every call, as "Name()", in order.
	public static readonly List<string> Calls = new List<string>();

	public static void InitializeSdk()
	{
		Calls.Add("InitializeSdk()");
	}

	public static void LoadRewardedInterstitial()
	{
		Calls.Add("LoadRewardedInterstitial()");
	}

	public static void PreloadInterstitial()
	{
		Calls.Add("PreloadInterstitial()");
	}

	public static void ShowInterstitial()
	{
		Calls.Add("ShowInterstitial()");
	}
}
