// Game mode chosen on GameModeTapPvPTest's tabs.
public enum DanceMode
{
	/// <summary>
	/// Disco_NormalGameMode is 0, so an unset DanceMode field means it.
	/// </summary>
	Disco_NormalGameMode,
	Hiphop_PvPGameMode
}
