/*
 * Wraps static PlayGameServices calls for Google Play Games sign-in, achievements and
 * leaderboards, keeping all state in static fields. Init and SignIn both check a stored
 * PlayerPrefs cancel flag before doing anything. Initialization marks the class initialized and
 * runs the init callback at once, before authentication is requested. The boolean-returning
 * sign-in and reporting methods always return false.
 */
using WELROFEN;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Debug = UnityEngine.Debug;
using PlayerPrefs = UnityEngine.PlayerPrefs;
using Social = UnityEngine.Social;
using UserProfile = UnityEngine.SocialPlatforms.IUserProfile;

namespace WELROFEN
{
	public class LCGooglePlayGames
	{
		public static LCGooglePlaySuccessCallback lcGooglePlaySignInSuccessCallback;
		public static LCGooglePlaySuccessCallback lcGooglePlayReportAchievementSuccessCallback;
		public static LCGooglePlaySuccessCallback lcGooglePlayIncrementAchievementSuccessCallback;
		public static LCGooglePlaySuccessCallback lcGooglePlayReportScoreSuccessCallback;
		static bool isLCGooglePlayGamesInit	= false;
		public static bool isButton = false;
		public static LCGooglePlaySuccessCallback	onInitCallback		= null;
		/// <summary>
		/// The private constructor prevents instances, so every member is used statically.
		/// </summary>
		LCGooglePlayGames() { }

		//	Control

		// Init ( Just SceneObject )
		
		public static void Init()
		{
			Init (null);
		}

		public static void Init(LCGooglePlaySuccessCallback callback)
		{

			// A stored "true" stops automatic setup entirely: no initialization, no callback and
			// no sign-in attempt.
			if (PlayerPrefs.GetString("IsGoogleSignedInUserCanceled") == "true")
			{
				return;
			}
			LCGooglePlayGamesObject lcGooglePlayGamesObject = LCGooglePlayGamesObject.instance;

			// Any earlier init callback is replaced, so only the latest caller's callback runs.
			onInitCallback = callback;

			Initialization();

			//FirstTime or SIgnout and Signin
			if (!isLoggedIn())
			{
				SignIn();
			}
		}


		static void OnInit()
		{
			LCDebug.CoreLog("LCGooglePlayGames.OnInit");
			isLCGooglePlayGamesInit = true;
			if (onInitCallback != null) 
				onInitCallback(true);
		}
		//Init
		public static bool isInit
		{
			get { return isLCGooglePlayGamesInit; }
		}

		public static void Initialization()
		{
			Debug.Log("GPGS INIT");
			PlayGameServices.enableDebugLog(true);

			OnInit();
		}


		//Checking SignIn

		public static bool isLoggedIn()
		{
			if (PlayGameServices.isSignedIn()){
				return true;
			}
			else return false;
		}
		
		public static bool SignIn()
		{
			return SignIn (null, false);
		}

		public static bool SignIn(bool isButtonClicked)
		{
			return SignIn (null, isButtonClicked);
		}
		
		public static bool SignIn(LCGooglePlaySuccessCallback callBack)
		{
			return SignIn (callBack, false);
		}

		public static bool SignIn(LCGooglePlaySuccessCallback callBack, bool isButtonClicked)
		{
			// This is recorded before the cancel check, so a rejected call still updates isButton.
			isButton = isButtonClicked;

			// A button click bypasses the cancel flag, letting the user sign in explicitly after
			// cancelling.
			if (PlayerPrefs.GetString("IsGoogleSignedInUserCanceled") == "true" && !isButtonClicked)
			{
				return false;
			}

			if (!isInit)
			{
				Initialization();
			}
			
			bool isOldToken = false;
			
			// The callback replaces any earlier one and is stored before authenticate is
			// requested.
			lcGooglePlaySignInSuccessCallback = callBack;
			
			Debug.Log("Try GPGS Login");
			PlayGameServices.authenticate();
			return isOldToken;

		}
		
		public static void SignOut()
		{
		
				PlayGameServices.signOut();
				// Only "IsGoogleSignedIn" is written, so the cancel flag checked by Init and
				// SignIn is left unchanged.
				PlayerPrefs.SetString("IsGoogleSignedIn" , "false");
				PlayerPrefs.Save();
		
		}

		public static void ShowAchievementUI()
		{ 
			Debug.Log("LCGooglePlayGames.ShowAchievementUI()");
			PlayGameServices.showAchievements();
		}
		
		public static void ShowLeaderboardUI()
		{
			Debug.Log("LCGooglePlayGames.ShowLeaderboardUI()");
			PlayGameServices.showLeaderboards();
		}
		
		public static void ShowLeaderboardUI(string leaderboardID)
		{
			Debug.Log("LCGooglePlayGames.ShowLeaderboardUI(" + leaderboardID + ")");
			// The leaderboard is shown with the all-time scope.
			PlayGameServices.showLeaderboard(leaderboardID, GPGLeaderboardTimeScope.AllTime);
		}

		public static bool ReportProgressAchievement(string id, float percent)
		{
			bool isOldToken = false;
			// Progress is all-or-nothing. Any positive percent, such as 0.5, unlocks the whole
			// achievement, while 0 or a negative value sends nothing.
			if (percent > 0)
			{
				PlayGameServices.unlockAchievement(id, true);
			}
			
			return isOldToken;
		}

		public static bool IncrementAchievement(string id, int steps)
		{
			bool isOldToken = false;

			PlayGameServices.incrementAchievement(id, steps);

			return isOldToken;
		}

		public static bool ReportScore (long score, string id)
		{
			bool isOldToken = false;
			
			// The score and ID are passed in the reverse order of this method's own parameters.
			PlayGameServices.submitScore (id, score);

			return isOldToken;
		}
	}
}
