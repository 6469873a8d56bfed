/*
 * Sends requests to the server over uLink RPCs, either through the generic
 * ReceiveRPCWithMethod/ReceiveRPCWithMethodAndArg pair or by an explicit RPC name. Incoming
 * generic RPCs are passed on with SendMessage to the named method on this GameObject's components.
 */
using UnityEngine;

[RequireComponent(typeof(uLink.NetworkView))]
public class PvPMgrBaseClient : uLink.MonoBehaviour
{
	public void SendRPC(string methodName)
	{
		// The method name travels as data, so no RPC is needed for each target.
		base.networkView.RPC("ReceiveRPCWithMethod", uLink.RPCMode.Server, methodName);
	}

	public void SendRPCWithArg(string methodName, string arg)
	{
		base.networkView.RPC("ReceiveRPCWithMethodAndArg", uLink.RPCMode.Server, methodName, arg);
	}

	public void ExplicitSendRPC(string rpcName)
	{
		base.networkView.RPC(rpcName, uLink.RPCMode.Server);
	}

	public void ExplicitSendRPCWithArg(string rpcName, string arg)
	{
		base.networkView.RPC(rpcName, uLink.RPCMode.Server, arg);
	}

	[RPC]
	protected void ReceiveRPCWithMethod(string targetMethod)
	{
		// With default options, SendMessage logs an error when no component on this GameObject has
		// targetMethod.
		SendMessage(targetMethod);
	}

	[RPC]
	protected void ReceiveRPCWithMethodAndArg(string targetMethod, string arg)
	{
		if (DiscoPandaGamePlatform.developMode)
		{
			// Logs each routed call only in develop mode.
			Debug.Log(string.Format(base.name + "> ReceiveRPCWithMethodAndArg :{0}({1})", targetMethod, arg));
		}
		SendMessage(targetMethod, arg);
	}
}
