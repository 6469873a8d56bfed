using UnityEngine;

// The start as a player takes it, for the tests of every area: a fresh install, the title, the first login as a
// guest, and the lobby.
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
}
