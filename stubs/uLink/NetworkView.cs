// Stand-in for the uLink networking library: NetworkView, sends RPCs by method name to the other copies of its network object (delivered on a later frame).
namespace uLink
{
	public class NetworkView : NetworkViewBase
	{
		public void RPC(string rpcName, RPCMode mode, params object[] args)
		{
			if (CanSend(rpcName))
				Network.SendRPC(this, rpcName, mode, -1, args);
		}

		public void RPC(string rpcName, NetworkPlayer target, params object[] args)
		{
			if (CanSend(rpcName))
				Network.SendRPC(this, rpcName, RPCMode.Server, target.id, args);
		}

		private bool CanSend(string rpcName)
		{
			if (m_ViewId == 0)
			{
				UnityEngine.Debug.LogError("RPC '" + rpcName + "' from " + name + ": the object was not network-instantiated");
				return false;
			}
			if (!m_Peer.isConnected)
			{
				UnityEngine.Debug.LogWarning("RPC '" + rpcName + "' from " + name + " not sent: not connected");
				return false;
			}
			return true;
		}
	}
}
