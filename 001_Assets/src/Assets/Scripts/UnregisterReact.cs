// Whom UnregisteredUserReact reacts to.
public enum UnregisterReact
{
	/// <summary>
	/// The only value this enum defines.
	/// </summary>
	UnregisterdPlayerOnly
}
