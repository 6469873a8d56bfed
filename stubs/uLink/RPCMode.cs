// Stand-in for the uLink networking library: RPCMode, which copies of a network object an RPC goes to.
namespace uLink
{
	public enum RPCMode
	{
		// The server's copy.
		Server,
		// Every copy but the sender's.
		Others,
		// Every copy, the sender's too.
		All
	}
}
