// Stand-in for the Google Play Games plugin's social platform (GooglePlayGames.PlayGamesPlatform): nobody signed in, cloud saves kept in memory, nothing is sent or shown.
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		// Every call, as "Name(arg, ...)", in order.
		public static readonly List<string> Calls = new List<string>();

		// The saved states by slot.
		public static readonly Dictionary<int, byte[]> SavedStates = new Dictionary<int, byte[]>();

		readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

		public ILocalUser localUser
		{
			get { return user; }
		}

		public void ShowAchievementsUI()
		{
			Calls.Add("ShowAchievementsUI()");
		}

		public void ShowLeaderboardUI()
		{
			Calls.Add("ShowLeaderboardUI()");
		}

		public void UpdateState(int slot, byte[] data, OnStateLoadedListener listener)
		{
			Calls.Add("UpdateState(" + slot + ", " + (data != null ? data.Length : 0) + " bytes)");
			SavedStates[slot] = data;
			if (listener != null)
				listener.OnStateSaved(true, slot);
		}

		class PlayGamesLocalUser : ILocalUser
		{
			public bool authenticated
			{
				get { return false; }
			}
		}
	}
}
