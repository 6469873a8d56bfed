/*
 * Shared REST API types: connection kinds, result kinds and HTTP methods. The delegates receive a
 * request's result with its WWW, text and table, a connection kind, or an error kind.
 */
using System.Collections;
using UnityEngine;

namespace WELROFEN
{
	// Values of LCRestAPIConnectionType are the ones that LCPlatform.AndroidCheckNetworkStatus() reports.
	public enum LCRestAPIConnectionType
	{
		Disconnect = 0,
		Wifi = 1,
		Carrier = 2
	}

	public enum LCRestAPIResultType
	{
		Success,
		Disconnect,
		TimeOver,
		StatusError,
		TryAgain
	}

	public enum LCRestAPIHTTPType
	{
		Get,
		Post
	}

	public delegate void LCRestAPIResultCallback(LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable);

	public delegate void LCRestAPIConnectedCallback(LCRestAPIConnectionType connectionType);

	public delegate void LCRestAPIErrorCallback(LCRestAPIResultType resultType);
}
