namespace IXNEBEX
{
	// Which server Server talks to (Server.type).
	public enum ServerType
	{
		/// <summary>
		/// This is the only value, and Server.type starts with it.
		/// </summary>
		Development
	}
}
