/*
 * User info modal with three extra text fields for PvP win counts.
 */
using UnityEngine;
public class UserInfoModal_WithBattle : UserInfoModal
{
	public TextMesh pvpWinCountMax;

	public TextMesh pvpWinCountAll;

	public TextMesh pvpWinCountNow;
}
