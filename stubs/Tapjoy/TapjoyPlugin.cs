// Stand-in for the Tapjoy Unity plugin (TapjoyPlugin): calls are recorded, nothing is sent.
using System.Collections.Generic;
using System.Linq;

public class TapjoyPlugin
{
	// Every call, as "Name(arg, ...)", in order.
	public static readonly List<string> Calls = new List<string>();

	public static string callbackHandler;
	public static string userID;
	public static bool loggingEnabled;

	public static void SetCallbackHandler(string handlerName)
	{
		callbackHandler = handlerName;
		Calls.Add("SetCallbackHandler(" + handlerName + ")");
	}

	public static void RequestTapjoyConnect(string appID, string secretKey, Dictionary<string, object> flags)
	{
		string flagText = flags == null ? "" : string.Join(", ", flags.Select(pair => pair.Key + "=" + pair.Value));
		Calls.Add("RequestTapjoyConnect(" + appID + ", " + secretKey + ", {" + flagText + "})");
	}

	public static void SetUserID(string id)
	{
		userID = id;
		Calls.Add("SetUserID(" + id + ")");
	}

	public static void EnableLogging(bool enable)
	{
		loggingEnabled = enable;
		Calls.Add("EnableLogging(" + enable + ")");
	}
}
