// Stand-in for the uLink networking library: NetworkView, sends RPCs by method name to the other copies of its network object (delivered on a later frame).
namespace uLink
{
	public class NetworkView : NetworkViewBase
	{
		public void RPC(string rpcName, RPCMode mode, params object[] args)
		{
			if (!CanSend(rpcName))
				return;
			foreach (NetworkViewBase copy in m_Copies.ToArray())
			{
				bool target = mode == RPCMode.All
					|| (mode == RPCMode.Server && copy.m_Peer == NetworkPlayer.server)
					|| (mode == RPCMode.Others && copy != this);
				if (target)
					Network.QueueRPC(copy, rpcName, args, m_Peer);
			}
		}

		public void RPC(string rpcName, NetworkPlayer target, params object[] args)
		{
			if (!CanSend(rpcName))
				return;
			foreach (NetworkViewBase copy in m_Copies.ToArray())
			{
				if (copy.m_Peer == target)
					Network.QueueRPC(copy, rpcName, args, m_Peer);
			}
		}

		private bool CanSend(string rpcName)
		{
			if (m_Copies == null)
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
