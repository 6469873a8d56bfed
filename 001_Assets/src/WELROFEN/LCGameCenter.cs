/*
 * Holds one leaderboard ID and six achievement IDs, paired by index with six scores, and wraps
 * Unity's Social API. It covers the sign-in check and opening the achievement and leaderboard
 * screens. Every member is static, and the private constructor keeps the class from being
 * instantiated. The shorter SignIn, ReportScore and ReportProgressAchievement overloads forward to
 * the full overload with a null callback. The one-argument ReportScore also passes the stored
 * leaderboard ID. LoadScores and LoadAchievements only write what they receive to the log.
 */
namespace WELROFEN
{
	using UnityEngine;
	using UnityEngine.SocialPlatforms;

	public class LCGameCenter
	{
		private LCGameCenter()
		{
			
		}

		static string gamecenterLeaderboardID = "com.seldetro.panda.DiscoGlobalRanking";

		/// <summary>
		/// Entry i pairs with entry i of gamecenterAchievementScores, so the first ID goes with
		/// 10000 and the last with 2000000.
		/// </summary>
		static string[] gamecenterAchievementIDs = new string[6]{
				"com.seldetro.panda.CanBeBetter",
				"com.seldetro.panda.Trainee",
				"com.seldetro.panda.Amateur",
				"com.seldetro.panda.ProDancer",
				"com.seldetro.panda.StarDancer",
				"com.seldetro.panda.SuperStar"
		};

		/// <summary>
		/// Ascending scores, index-matched to gamecenterAchievementIDs; for example, index 3 holds
		/// 1000000.
		/// </summary>
		static int[] gamecenterAchievementScores = new int[6]{10000,
				300000,
				700000,
				1000000,
				1500000,
				2000000
		};

		/// <summary>
		/// GameCenter 로그인 여부
		/// </summary>
		/// <returns></returns>
		public static bool isLoggedIn ()
		{
			// Reads the authenticated flag of Social.localUser on whichever Unity social platform
			// is active.
			return Social.localUser.authenticated;
		}

		public static void SignIn ()
		{
			SignIn (null);
		}

		public static string[] GetAchievementIDArray () {
			// Returns the stored array itself, not a copy, so a caller that writes into it changes
			// the table for all later callers.
			return gamecenterAchievementIDs;
		}

		public static int[] GetAchievementScoreArray () {
			// Also returns the shared array, so its order must stay matched to the ID array.
			return gamecenterAchievementScores;
		}

		public static string GetLeaderboardID () {
			return gamecenterLeaderboardID;
		}

		public static void SignIn (LCGameCenterCallback callback) {
	    }

		public static void ShowAchievementUI ()
		{
			Debug.Log("LCGameCenter.ShowAchievementUI()");
			Social.ShowAchievementsUI();

		}

		public static void ShowLeaderboardUI ()
		{
			Debug.Log("LCGameCenter.ShowLeaderboardUI()");
			Social.ShowLeaderboardUI();
		}

		public static void ReportScore (long score) {
			// Uses the stored leaderboard ID and no callback.
			ReportScore (score, gamecenterLeaderboardID, null);
		}

		public static void ReportScore (long score, string leaderboardID) {
			ReportScore (score, leaderboardID, null);
		}

		public static void ReportScore (long score, string leaderboardID, LCGameCenterCallback callback) {

	    }

		static void LoadScores (IScore[] scores)
		{
			// Empty input writes an error line. Otherwise each score is logged with a 1-based rank
			// taken from its position, so scores[0] prints as Rank 1.
			if(scores.Length == 0) {
				Debug.Log("LCGameCenter.Error : no scores found");
			} else {
				for(int i=0; i<scores.Length; i++) {
					Debug.Log("LCGameCenter : Got Rank " + (i+1).ToString() + " " + scores[i].value.ToString());
				}
			}
		}

		public static void ReportProgressAchievement (string id, float percent) {
			ReportProgressAchievement (id, percent, null);
		}

		public static void ReportProgressAchievement (string id, float percent, LCGameCenterCallback callback) {

	    }

		static void LoadAchievements (IAchievement[] achievements)
		{
			// An empty array is logged as an error; otherwise only the count is printed, not the
			// individual entries.
			if(achievements.Length == 0) {
				Debug.Log("LCGameCenter.Error : no achievement found");
			} else {
				Debug.Log("LCGameCenter : Got " + achievements.Length + " achievements");
			}
		}
	}
}
