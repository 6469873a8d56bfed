// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): Local, the platform used when no plugin is active (nobody signed in).
namespace UnityEngine.SocialPlatforms
{
	public class Local : ISocialPlatform
	{
		private readonly LocalUser m_User = new LocalUser();

		public ILocalUser localUser { get { return m_User; } }

		public void ShowAchievementsUI()
		{
			Debug.Log("Social: achievements UI shown");
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("Social: leaderboard UI shown");
		}

		private sealed class LocalUser : ILocalUser
		{
			public bool authenticated { get { return false; } }
		}
	}
}
