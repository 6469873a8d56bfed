using UnityEngine;

// The start as a player takes it, for the tests of every area: a fresh install, the title, the first login as a
// guest, and the lobby; and the next start of the same install.
public static class StartFlow
{
	// Boots a fresh install (new data folder, Facebook not logged in) at the title (AppStart), goes on to the first
	// login, clicks guest login and runs until the lobby (RankingList). False if a step did not come.
	public static bool GuestToLobby()
	{
		Game.Boot();
		Game.LoadScene("AppStart");
		return Game.RunUntilScene("FirstLogin") && Game.Click("PandaUIButtonGuestLogin") && Game.RunUntilScene("RankingList");
	}

	// The next start of the same install (a new run of the app: nothing kept but the data folder) at the title,
	// where the saved user logs in through the login's server chain; runs until the scene named. The device's own state
	// (a Facebook login and its friends) is set by atBoot, after the boot has reset it.
	public static bool Returning(string until = "RankingList", System.Action atBoot = null)
	{
		LCSocialPlatform.AllSocialInfoClear();
		Game.Boot(Game.DataPath);
		atBoot?.Invoke();
		Game.LoadScene("AppStart");
		return Game.RunUntilScene(until);
	}
}
