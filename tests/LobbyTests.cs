using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using WELROFEN;
using Xunit;

// The lobby: loading and syncing the ranking list, the rank tabs and sort, a player's profile, energy
// regeneration and the local notifications.
public class LobbyTests
{
	// A fresh guest in the lobby, its list built.
	static string LobbyGuest()
	{
		// The sort and the lists the lobby remembers in memory (a PvP result sets the sort) start as in a fresh app.
		PandaUIButtonToggleRank.SortBySingle = true;
		// Clears the social lists kept in memory, so rows or friends left by an earlier test do
		// not show in this lobby.
		LCSocialPlatform.AllSocialInfoClear();
		Assert.True(StartFlow.GuestToLobby(), "a fresh guest reaches the lobby");
		LobbyWait();
		return LCSocialPlatform.myUserInfo.userId;
	}

	// Runs until the lobby has built its list and the loading screen is gone (the Home answer came).
	static void LobbyWait()
	{
		// Two frames let the lobby scene start before the wait; RunUntil's limit fails the test
		// instead of letting it hang.
		Host.RunFrames(2);
		Assert.True(Host.RunUntil(() => LobbyListBuilt() && !GameManager.loadingScreen.m_BG.enabled, 3000), "the lobby's list is built");
		// A few more frames pass before the tests read the rows.
		Host.RunFrames(10);
	}

	/// <summary>
	/// Either flag counts as built, whichever of the two lists the current tab makes.
	/// </summary>
	static bool LobbyListBuilt()
	{
		RankingScroll scroll = UnityEngine.Object.FindObjectOfType<RankingScroll>();
		return scroll != null && (LobbyFlag(scroll, "m_IsCreateClanUserList") || LobbyFlag(scroll, "m_IsCreateTopUserList"));
	}

	static bool LobbyFlag(RankingScroll scroll, string name)
	{
		// The flags are private, so they are read by reflection; if the field is renamed, GetField
		// returns null and this line throws.
		return (bool)typeof(RankingScroll).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(scroll);
	}

	static RankingUserInfo TopMe()
	{
		// The player's own bar is told apart from the ranking rows only by its object name prefix;
		// null when there is none.
		return UnityEngine.Object.FindObjectsOfType<RankingUserInfo>().FirstOrDefault(r => r.name.StartsWith("RankingTopMe"));
	}

	static RankingUserInfo[] Rows()
	{
		// Only objects named with the "RankingUserInfo" prefix count as rows, so the own bar is
		// never counted.
		return UnityEngine.Object.FindObjectsOfType<RankingUserInfo>().Where(r => r.name.StartsWith("RankingUserInfo")).ToArray();
	}

	static void Click<T>(Func<T, bool> which) where T : Component
	{
		// First throws when nothing matches, so a missing button fails here; three frames let the
		// click take effect.
		Host.Click(UnityEngine.Object.FindObjectsOfType<T>().First(which).gameObject);
		Host.RunFrames(3);
	}

	// The first lobby of a fresh guest syncs the local data to the server, shows the server's new-message count
	// on the badge, the player's own bar and row from the Home answer, and the first-login curtain (level 1).
	[Fact]
	public void LobbySyncsTheGuestAndShowsMessageBadgeAndFirstLoginCurtain()
	{
		string pid = LobbyGuest();
		GameServer.PlayerState player = Game.Server.Player(pid);
		// A fresh guest is the only ranked player, so there is exactly one row, its own.
		Assert.Equal(pid, Assert.Single(Rows()).id);

		Assert.NotNull(player);
		Assert.Equal(LCSocialPlatform.myUserInfo.userName, player.Nickname);
		RankingScroll scroll = UnityEngine.Object.FindObjectOfType<RankingScroll>();
		Assert.True(scroll.m_MessageBadge.activeSelf);
		Assert.Equal(player.Messages.Count.ToString(), scroll.m_TextMessageNum.text);
		Assert.True(scroll.FirstLoginCurtain.activeSelf);
		// The bar shortens the guest name to 9 characters plus "...": an id "D123456789" gives
		// "GUEST1234...". Substring throws for ids shorter than 5 characters.
		Assert.Equal(("GUEST" + pid.Substring(1)).Substring(0, 9) + "...", TopMe().username.text);
	}

	// The single/PvP toggle reloads the lobby; the PvP sort lists the clan's contribution ranking (asked of the
	// server), the single sort lists the players of the Home answer (here the guest alone, first).
	[Fact]
	public void SortToggleReloadsTheLobbyWithContributionThenScoreRanking()
	{
		LobbyGuest();
		// Counted before the click, so requests from earlier lobbies do not matter.
		int contrank = Game.Server.Requests.Count(r => r == "/contrank/");

		Click<PandaUIButtonToggleRank>(t => true);
		LobbyWait();
		// SortBySingle is static, which is why LobbyGuest resets it at the start of each test.
		Assert.False(PandaUIButtonToggleRank.SortBySingle);
		Assert.Equal(contrank + 1, Game.Server.Requests.Count(r => r == "/contrank/"));
		Assert.Empty(Rows());

		Click<PandaUIButtonToggleRank>(t => true);
		LobbyWait();
		Assert.True(PandaUIButtonToggleRank.SortBySingle);
		RankingUserInfo row = Assert.Single(Rows());
		Assert.Equal(LCSocialPlatform.myUserInfo.userId, row.id);
		Assert.StartsWith("Rank1", row.rankingPicture.renderer.sharedMaterial.name);
	}

	// At level 2 the rank tabs switch the lobby's list: the top-clan tab (no clan ranked yet: its notice, no
	// player rows, no single/PvP toggle), the total tab, and back to the in-clan tab with the players' rows.
	[Fact]
	public void RankTabsSwitchTheLobbysList()
	{
		LobbyGuest();
		// Each pass starts and finishes an original game of 1000 points; the assert below checks
		// that ten reach level 2.
		for (int i = 0; i < 10; i++)
		{
			IXNEBEX.Server.Offline.Puzzle.StartOriginalMode(null, null);
			IXNEBEX.Server.Offline.Puzzle.CompleteOriginalMode(null, 1000, 0);
		}
		Assert.Equal(2, LCSocialPlatform.myUserInfo.level);

		Click<ClanRankTap>(t => t.m_ClanRankTab == ERANK_TYPE.ClanRank);
		LobbyWait();
		Assert.Equal(ERANK_TYPE.ClanRank, RankingScroll.m_IsClanRankTab);
		RankingScroll scroll = UnityEngine.Object.FindObjectOfType<RankingScroll>();
		// A private field, read by reflection.
		TextMesh noClan = (TextMesh)typeof(RankingScroll).GetField("StillNotTopLankClanText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(scroll);
		Assert.True(noClan.renderer.enabled);
		Assert.Empty(Rows());
		// The top-clan tab has no single/PvP toggle at all.
		Assert.Null(UnityEngine.Object.FindObjectOfType<PandaUIButtonToggleRank>());

		Click<ClanRankTap>(t => t.m_ClanRankTab == ERANK_TYPE.RankInTotal);
		LobbyWait();
		Assert.Equal(ERANK_TYPE.RankInTotal, RankingScroll.m_IsClanRankTab);
		// With a comma group separator, 1234567 shows as "1,234,567", and 0 shows as "0" because
		// of the last 0 placeholder.
		Assert.Equal(string.Format("{0:###,###,##0}", LCSocialPlatform.myUserInfo.highScore), TopMe().score.text);

		Click<ClanRankTap>(t => t.m_ClanRankTab == ERANK_TYPE.RankInClan);
		LobbyWait();
		Assert.Equal(ERANK_TYPE.RankInClan, RankingScroll.m_IsClanRankTab);
		Assert.Equal(2, Game.Server.Player(LCSocialPlatform.myUserInfo.userId).Level);
		Assert.Single(Rows());
	}

	// Below level 2 the lobby keeps to the in-clan tab: a tab click reloads it, in the in-clan tab still.
	[Fact]
	public void BelowLevelTwoTheLobbyKeepsToTheInClanTab()
	{
		LobbyGuest();
		// Counted first: the tab click must send exactly one more Home request even though the tab
		// does not change.
		int homes = Game.Server.Requests.Count(r => r == "/home/");

		Click<ClanRankTap>(t => t.m_ClanRankTab == ERANK_TYPE.ClanRank);
		LobbyWait();
		Assert.Equal(homes + 1, Game.Server.Requests.Count(r => r == "/home/"));
		Assert.Equal(ERANK_TYPE.RankInClan, RankingScroll.m_IsClanRankTab);
		Assert.Single(Rows());
	}

	// Tapping a ranking row's picture opens that player's profile: name (a guest's as the rows name it), level,
	// best score and the badge of the title the server gives for that score.
	[Fact]
	public void TappingARankingRowOpensThatPlayersProfile()
	{
		string pid = LobbyGuest();
		RankingUserInfo row = Assert.Single(Rows());

		Host.Click(row.picture.gameObject);
		Host.RunFrames(3);
		UserInfoModal modal = UnityEngine.Object.FindObjectOfType<UserInfoModal>();
		Assert.NotNull(modal);
		Assert.Equal("GUEST" + pid.Substring(1), modal.username.text);
		Assert.Equal(Game.Server.Player(pid).Level.ToString(), modal.level.text);
		// A new guest has no best score yet.
		Assert.Equal("0", modal.highscore.text);
		Assert.True(modal.badge.renderer.enabled);
		// The badge for a best score of 0, checked by the material's name.
		Assert.Equal("BadgeBig01", modal.badge.renderer.sharedMaterial.name);
	}

	// Energy spent on two games comes back one point per regen interval while the app is away, up to the
	// maximum and no further; going to the background schedules the "energy full" push, with its text, for when it is full.
	[Fact]
	public void EnergyRefillsToItsMaxWithTimeAndTheFullPushIsScheduled()
	{
		LobbyGuest();
		UserInfo me = LCSocialPlatform.myUserInfo;
		IXNEBEX.Server.Offline.Puzzle.StartOriginalMode(null, null);
		IXNEBEX.Server.Offline.Puzzle.StartOriginalMode(null, null);
		Host.RunFrames(2);
		// Each start of an original game costs one energy point.
		Assert.Equal(me.maxEnergy - 2, me.currentEnergy);
		SetEnergyBarEnergyTime bar = UnityEngine.Object.FindObjectOfType<SetEnergyBarEnergyTime>();
		// While energy is below max, the bar shows a minutes:seconds timer.
		Assert.Matches(@"^\d+:\d\d$", bar.tmesh.text);
		// The last icon is off with one point or more missing.
		Assert.False(bar.energyIcons[me.maxEnergy - 1].renderer.enabled);

		Host.SetApplicationPaused(true);
		// The due time is saved as text; parsing it with the invariant culture keeps a
		// comma-decimal device culture from breaking the parse.
		double due = double.Parse(PlayerPrefs.GetString(LCNotification.KEY_LOCAL_TIME + LOCALPUSHTYPE.EnergyFull), CultureInfo.InvariantCulture);
		// Two missing points are due within two intervals, with 5 of slack for time already
		// passed: an interval of 300 puts the due time 595 to 600 ahead.
		Assert.InRange(due - LCTimeHelper.currentTimestamp, 2 * me.EnergyRegenInterval - 5, 2 * me.EnergyRegenInterval);
		Assert.Equal("Your dumplings are full! Come back and dance.", PlayerPrefs.GetString(LCNotification.KEY_LOCAL_MESSAGE + LOCALPUSHTYPE.EnergyFull));

		TimeSpan away = TimeSpan.FromHours(1);
		// Moves the server clock forward; the finally below moves it back so later tests see the
		// usual time.
		Game.Server.AdvanceTime(away);
		try
		{
			Host.SetApplicationPaused(false);
			Assert.True(Host.RunUntil(() => bar.tmesh.text == "FULL", 600), "the bar shows full");
			Host.RunFrames(10);
			Assert.Equal(me.maxEnergy, me.currentEnergy);
			Assert.Equal(me.maxEnergy.ToString(), UnityEngine.Object.FindObjectOfType<SetEnergy>().tmesh.text);
			Assert.All(bar.energyIcons, icon => Assert.True(icon.renderer.enabled));
		}
		finally
		{
			// Runs even when an assert above failed.
			Game.Server.AdvanceTime(-away);
		}
	}

	// With full energy there is nothing to wait for: going to the background schedules no "energy full" push.
	[Fact]
	public void NoEnergyFullPushWhenEnergyIsFull()
	{
		LobbyGuest();
		// A fresh guest starts with full energy.
		Assert.Equal(LCSocialPlatform.myUserInfo.maxEnergy, LCSocialPlatform.myUserInfo.currentEnergy);

		Host.SetApplicationPaused(true);
		Assert.False(PlayerPrefs.HasKey(LCNotification.KEY_LOCAL_TIME + LOCALPUSHTYPE.EnergyFull));
		// Resumes so the next test does not start paused.
		Host.SetApplicationPaused(false);
	}
}
