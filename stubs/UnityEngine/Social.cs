// Stand-in for the Unity engine (UnityEngine): Social, the device's game service (no user signed in; the UI calls are recorded).
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public sealed class Social
	{
		private static ISocialPlatform s_Active;

		// The device's own platform unless a plugin sets another.
		public static ISocialPlatform Active
		{
			get
			{
				if (s_Active == null)
					s_Active = new Local();
				return s_Active;
			}
			set { s_Active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}

		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}

		internal static void ResetAll()
		{
			s_Active = null;
		}
	}
}
