/*
 * Relays calls by name over a uLink network view. The Send methods transmit a method name, with an
 * optional string argument, and the receiving peer's RPC handler passes it to Unity's SendMessage.
 * SendMessage then calls that method on the components of the receiver's own game object.
 * PrintPlayerList logs the current connections in develop mode.
 */
using UnityEngine;

[RequireComponent(typeof(uLink.NetworkView))]
public class PvPMgrBaseServer : uLink.MonoBehaviour
{
	/// <summary>
	/// Defaults to every peer except this one.
	/// </summary>
	public void SendRPC(string methodName, uLink.RPCMode mode = uLink.RPCMode.Others)
	{
		base.networkView.RPC("ReceiveRPCWithMethod", mode, methodName);
	}

	public void SendRPCWithArg(string methodName, string arg, uLink.RPCMode mode = uLink.RPCMode.Others)
	{
		base.networkView.RPC("ReceiveRPCWithMethodAndArg", mode, methodName, arg);
	}

	public void SendRPCWithTarget(string methodName, uLink.NetworkPlayer player)
	{
		base.networkView.RPC("ReceiveRPCWithMethod", player, methodName);
	}

	[RPC]
	protected void ReceiveRPCWithMethod(string targetMethod)
	{
		// When no component has a matching method, SendMessage's default options log an error.
		SendMessage(targetMethod);
	}

	[RPC]
	protected void ReceiveRPCWithMethodAndArg(string targetMethod, string arg)
	{
		SendMessage(targetMethod, arg);
	}

	protected void PrintPlayerList()
	{
		if (DiscoPandaGamePlatform.developMode)
		{
			Debug.Log(" > Max Connections :" + uLink.Network.maxConnections);
			Debug.Log(" > Current Connections :" + uLink.Network.connections.Length);
			Debug.Log("========== Player Info ==========");
		}
		// The loop runs whenever connections exist, but it only logs in develop mode.
		if (uLink.Network.connections.Length > 0)
		{
			uLink.NetworkPlayer[] connections = uLink.Network.connections;
			foreach (uLink.NetworkPlayer networkPlayer in connections)
			{
				if (DiscoPandaGamePlatform.developMode)
				{
					Debug.Log(" > 1.Player ID :" + networkPlayer.id);
					Debug.Log(" > 2.Login Data :" + networkPlayer.localData);
					Debug.Log(" > 3.Network Info :" + networkPlayer.endpoint.Address + ":" + networkPlayer.endpoint.Port);
					Debug.Log(string.Empty);
				}
			}
		}
		if (DiscoPandaGamePlatform.developMode)
		{
			Debug.Log("=====================================================");
		}
	}
}
