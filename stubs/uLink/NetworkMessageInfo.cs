// Stand-in for the uLink networking library: NetworkMessageInfo, what an RPC or a network instantiate came with.
namespace uLink
{
	public class NetworkMessageInfo
	{
		public NetworkMessageInfo(NetworkView networkView, NetworkPlayer sender)
		{
			this.networkView = networkView;
			this.sender = sender;
		}

		// The copy of the network object that receives the message.
		public NetworkView networkView { get; private set; }

		public NetworkPlayer sender { get; private set; }
	}
}
