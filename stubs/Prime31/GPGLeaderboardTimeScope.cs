// Stand-in for the Prime31 Play Game Services plugin's leaderboard time range (GPGLeaderboardTimeScope).
public enum GPGLeaderboardTimeScope
{
	AllTime,
}
