/*
 * Pairs a fixed session id with a player count that can change.
 */
using UnityEngine;

public class SessionInfo
{
	public readonly int	id;
	public int			playerCount;
	
	public SessionInfo( int id, int playerCount)
	{
		this.id				= id;
		this.playerCount	= playerCount;
	}
}
