// Stand-in for the Flurry analytics Unity plugin (FlurryAgent): calls are recorded, nothing is sent.
using System.Collections.Generic;
using System.Linq;

public class FlurryAgent
{
	// Every call, as "Name(arg, ...)", in order.
	public static readonly List<string> Calls = new List<string>();

	static FlurryAgent instance;

	public static FlurryAgent Instance
	{
		get
		{
			if (instance == null)
				instance = new FlurryAgent();
			return instance;
		}
	}

	public void Initialize(string apiKey)
	{
		Calls.Add("Initialize(" + apiKey + ")");
	}

	public void onStartSession(string apiKey)
	{
		Calls.Add("onStartSession(" + apiKey + ")");
	}

	public void logEvent(string eventName)
	{
		Calls.Add("logEvent(" + eventName + ")");
	}

	public void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		string parameterText = parameters == null ? "" : string.Join(", ", parameters.Select(pair => pair.Key + "=" + pair.Value));
		Calls.Add("logEvent(" + eventName + ", {" + parameterText + "})");
	}
}
