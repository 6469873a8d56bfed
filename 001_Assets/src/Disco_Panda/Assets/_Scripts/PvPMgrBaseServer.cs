/*
 * Sends method names to clients through this object's uLink network view, and runs the method
 * names that arrive by RPC on this GameObject with SendMessage, but only if they are in the
 * ClientMethods allowlist. Sends go either to an RPC mode, which defaults to Others, or to one
 * player. Both receivers check names against the same list. PrintPlayerList logs connection counts
 * and per-player details only in develop mode.
 */
using UnityEngine;

[RequireComponent(typeof(uLink.NetworkView))]
public class PvPMgrBaseServer : uLink.MonoBehaviour
{
	// The methods that clients ask the server for (PvPMgrBaseClient.SendRPC, SendRPCWithArg); no other is called.
	static readonly string[] ClientMethods = { "PlayerReady", "AddPower", "FeverAttack", "LastFeverAttack", "StartFeverAnim", "SetFeverValue", "StartAttackAnim", "ConsumeItem", "SetPetInfo", "UnusePet" };

	public void SendRPC(string methodName, uLink.RPCMode mode = uLink.RPCMode.Others)
	{
		// The remote side runs ReceiveRPCWithMethod with this name.
		base.networkView.RPC("ReceiveRPCWithMethod", mode, methodName);
	}

	public void SendRPCWithArg(string methodName, string arg, uLink.RPCMode mode = uLink.RPCMode.Others)
	{
		base.networkView.RPC("ReceiveRPCWithMethodAndArg", mode, methodName, arg);
	}

	public void SendRPCWithTarget(string methodName, uLink.NetworkPlayer player)
	{
		// Uses the same remote receiver as SendRPC but reaches only the given player.
		base.networkView.RPC("ReceiveRPCWithMethod", player, methodName);
	}

	[RPC]
	protected void ReceiveRPCWithMethod(string targetMethod)
	{
		// A name outside the list returns silently, so "UnusePet" is dispatched but any unlisted
		// string does nothing.
		if (System.Array.IndexOf(ClientMethods, targetMethod) < 0) return;
		// SendMessage calls the method of that name on every component of this GameObject.
		SendMessage(targetMethod);
	}

	[RPC]
	protected void ReceiveRPCWithMethodAndArg(string targetMethod, string arg)
	{
		if (System.Array.IndexOf(ClientMethods, targetMethod) < 0) return;
		// The string arg is passed as the called method's single parameter.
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
		// The loop runs only when there are connections, and each player's lines are still gated
		// by developMode.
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
