// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): ISocialPlatform, a game service (user, achievements, leaderboards).
namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }

		void ShowAchievementsUI();

		void ShowLeaderboardUI();
	}
}
