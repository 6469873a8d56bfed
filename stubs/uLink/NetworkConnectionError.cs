// Stand-in for the uLink networking library: NetworkConnectionError, the outcome of starting a server or connecting to one.
namespace uLink
{
	public enum NetworkConnectionError
	{
		NoError,
		AlreadyConnectedToServer,
		ConnectionFailed,
		TooManyConnectedPlayers,
		CreateSocketOrThreadFailure
	}
}
