// Stand-in for the uLink networking library: NetworkDisconnection, why a client left its server.
namespace uLink
{
	public enum NetworkDisconnection
	{
		Disconnected,
		LostConnection
	}
}
