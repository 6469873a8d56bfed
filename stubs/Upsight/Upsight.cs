// Stand-in for the Upsight (PlayHaven) Unity plugin (Upsight): calls are recorded, no content is shown.
using System.Collections.Generic;
using System.Linq;

public class Upsight
{
	// Every call, as "Name(arg, ...)", in order.
	public static readonly List<string> Calls = new List<string>();

	public static void sendContentRequest(string placementID, bool showsOverlayImmediately, bool shouldAnimate, Dictionary<string, object> dimensions)
	{
		string dimensionText = dimensions == null ? "null" : "{" + string.Join(", ", dimensions.Select(pair => pair.Key + "=" + pair.Value)) + "}";
		Calls.Add("sendContentRequest(" + placementID + ", " + showsOverlayImmediately + ", " + shouldAnimate + ", " + dimensionText + ")");
	}
}
