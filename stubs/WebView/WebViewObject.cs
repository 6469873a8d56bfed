// Stand-in for the unity-webview plugin (WebViewObject): a component that records its calls and shows no web page.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	// Every call, as "Name(arg)", in order.
	public static readonly List<string> Calls = new List<string>();

	Action<string> callback;

	public void Init(Action<string> cb)
	{
		callback = cb;
		Calls.Add("Init(" + (cb != null ? cb.Method.Name : "null") + ")");
	}
}
