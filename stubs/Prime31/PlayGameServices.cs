// Stand-in for the Prime31 Play Game Services plugin (PlayGameServices): signed out until authenticate(); scores and achievements kept in memory, nothing is sent or shown.
using System.Collections.Generic;

public class PlayGameServices
{
	// Every call, as "Name(arg, ...)", in order.
	public static readonly List<string> Calls = new List<string>();

	// Scores submitted while signed in, as (leaderboard id, score), in order.
	public static readonly List<KeyValuePair<string, long>> SubmittedScores = new List<KeyValuePair<string, long>>();

	// Achievements unlocked while signed in.
	public static readonly HashSet<string> UnlockedAchievements = new HashSet<string>();

	// Steps added to incremental achievements while signed in, by achievement id.
	public static readonly Dictionary<string, int> AchievementSteps = new Dictionary<string, int>();

	static bool signedIn;

	public static void enableDebugLog(bool shouldEnable)
	{
		Calls.Add("enableDebugLog(" + shouldEnable + ")");
	}

	public static void authenticate()
	{
		Calls.Add("authenticate()");
		signedIn = true;
	}

	public static bool isSignedIn()
	{
		return signedIn;
	}

	public static void signOut()
	{
		Calls.Add("signOut()");
		signedIn = false;
	}

	public static void submitScore(string leaderboardId, long score)
	{
		Calls.Add("submitScore(" + leaderboardId + ", " + score + ")");
		if (signedIn)
			SubmittedScores.Add(new KeyValuePair<string, long>(leaderboardId, score));
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		Calls.Add("unlockAchievement(" + achievementId + ", " + showsCompletionNotification + ")");
		if (signedIn)
			UnlockedAchievements.Add(achievementId);
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
		Calls.Add("incrementAchievement(" + achievementId + ", " + numSteps + ")");
		if (signedIn)
		{
			int steps;
			AchievementSteps.TryGetValue(achievementId, out steps);
			AchievementSteps[achievementId] = steps + numSteps;
		}
	}

	public static void showAchievements()
	{
		Calls.Add("showAchievements()");
	}

	public static void showLeaderboards()
	{
		Calls.Add("showLeaderboards()");
	}

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope)
	{
		Calls.Add("showLeaderboard(" + leaderboardId + ", " + timeScope + ")");
	}

	// Test-only: back to the first state (signed out, nothing recorded).
	public static void StandInReset()
	{
		signedIn = false;
		Calls.Clear();
		SubmittedScores.Clear();
		UnlockedAchievements.Clear();
		AchievementSteps.Clear();
	}
}
