using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WELROFEN;
using Xunit;

// The start: boot, title, first login, scene selector, through the example's scene table.
public class StartTests
{
	const string StoreUrl = "market://details?id=com.seldetro.discopanda";

	// The scenes loaded since the last boot, in order.
	static string[] ScenesLoaded()
	{
		// Log lines read "Loaded level…: <scene>", and the scene name is the text after ": ".
		return Host.Logs.Where(l => l.StartsWith("Loaded level")).Select(l => l.Substring(l.IndexOf(": ") + 2)).ToArray();
	}

	static List<string> RequestsSince(int count)
	{
		return Game.Server.Requests.Skip(count).ToList();
	}

	// A fresh install (Facebook not logged in) at the title, run until the first-login screen is loaded.
	static void FreshFirstLogin()
	{
		Game.Boot();
		Game.LoadScene("AppStart");
		Assert.True(Game.RunUntilScene("FirstLogin"));
	}

	static string DeviceAccount()
	{
		// The guest account is "D_" followed by the device id in upper case.
		return "D_" + SystemInfo.deviceUniqueIdentifier.ToUpper();
	}

	// The boot syncs the clock and the base sheets, reads the bundle version, downloads and loads the bundles,
	// then opens the title.
	[Fact]
	public void BootSyncsSheetsDownloadsBundlesAndOpensTitle()
	{
		Game.Boot();
		// Only requests made after this count are checked, so the boot's own requests are the ones
		// under test.
		int before = Game.Server.Requests.Count;
		Game.LoadScene("AssetBundleLoad");
		Assert.True(Game.RunUntilScene("AppStart"));

		List<string> requests = RequestsSince(before);
		Assert.Contains("/server/unixtime/", requests);
		Assert.Contains("/gamedata/sheet/hash/", requests);
		Assert.Contains("/gamedata/sheet/", requests);
		Assert.Contains(requests, r => r.EndsWith("/android_bundlecore.1"));
		Assert.Contains(requests, r => r.EndsWith("/android_common.1"));
		// The saved bundle version is what decides, at the next boot, whether bundles are
		// downloaded again.
		Assert.Equal("1", LCStorage.LoadToString("DPGAssetBundleLog.dpgd"));
		Assert.True(LCStorage.IsExist("android_common.1"));
	}

	// The boot's rule: saved bundles of the server's version are loaded from storage; a new version is downloaded.
	[Fact]
	public void SavedBundlesAreNotDownloadedAgainUntilTheVersionChanges()
	{
		Game.Boot();
		Game.LoadScene("AssetBundleLoad");
		Assert.True(Game.RunUntilScene("AppStart"));
		// Later boots reuse this data folder, so the saved bundles and version stay.
		string data = Game.DataPath;

		Game.Boot(data);
		int before = Game.Server.Requests.Count;
		Game.LoadScene("AssetBundleLoad");
		Assert.True(Game.RunUntilScene("AppStart"));
		Assert.DoesNotContain(RequestsSince(before), r => r.Contains("/android_"));

		// The server's version and the common bundle's version are both raised. The finally
		// restores them for other tests.
		Game.Server.AssetBundleVersion = "2";
		Game.Server.AssetBundles["common"] = "2";
		try
		{
			Game.Boot(data);
			before = Game.Server.Requests.Count;
			Game.LoadScene("AssetBundleLoad");
			Assert.True(Game.RunUntilScene("AppStart"));
			Assert.Contains(RequestsSince(before), r => r.EndsWith("/android_common.2"));
			Assert.Equal("2", LCStorage.LoadToString("DPGAssetBundleLog.dpgd"));
		}
		finally
		{
			Game.Server.AssetBundleVersion = "1";
			Game.Server.AssetBundles["common"] = "1";
		}
	}

	// The returning start (the guest's id is saved and loaded again): a second run over the same data folder loads
	// the saved user through LoginObject, runs the login's server chain (init, the data versions, Home) and goes by
	// the scene selector to the lobby, without the first login.
	[Fact]
	public void ReturningPlayerIsLoadedFromSaveAndGoesToLobby()
	{
		Assert.True(StartFlow.GuestToLobby());
		Host.RunFrames(30);
		string saved = LCSocialPlatform.myUserInfo.userId;
		int before = Game.Server.Requests.Count;

		// The title's login object shows its spinner only once its login starts.
		Assert.True(StartFlow.Returning("AppStart"));
		// Before its login starts, the title's login object must not show its spinner.
		Assert.False(UnityEngine.Object.FindObjectOfType<GameStart>().loginObj.m_ShotLoading.enabled);
		Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<LoginObject>()?.m_ShotLoading.enabled == true, 300));
		Assert.True(Game.RunUntilScene("RankingList"));
		// The exact order proves the first-login screen never loads.
		Assert.Equal(new[] { "AppStart", "GameStartSceneSelector", "RankingList" }, ScenesLoaded());
		Assert.Contains(Host.Logs, l => l.Contains("GameStart.DoCheckSocialLogin : Let's Play Again"));
		List<string> chain = RequestsSince(before).Where(r => r == "/init/" || r.StartsWith("/gamedata/") || r == "/home/").ToList();
		// Only the first six matches must come in this order; later matches are not checked.
		Assert.Equal(new[] { "/init/", "/gamedata/pushkakaomessage/", "/gamedata/chainscore/", "/gamedata/perfectbonus/", "/gamedata/feverpatternperfectscore/", "/home/" }, chain.Take(6));
		Assert.Equal(DeviceAccount(), saved);
		Assert.Equal(saved, LCSocialPlatform.myUserInfo.userId);
	}

	// A server client version above the client's, read by the returning start's login chain, makes the title ask
	// for the update; its OK opens the store and quits.
	[Fact]
	public void ServerClientVersionAboveClientsSendsToStoreAndQuits()
	{
		try
		{
			Assert.True(StartFlow.GuestToLobby());
			// "2.0" is above the client's version, which triggers the update ask.
			Game.Server.ClientVersion = "2.0";
			Assert.True(StartFlow.Returning("AppStart"));
			ConfirmModal popup = null;
			Assert.True(Host.RunUntil(() => (popup = UnityEngine.Object.FindObjectOfType<ConfirmModal>()) != null, 600), "the update is asked for");
			Assert.Equal(PandaUITextMesh.GetText(2109), popup.textTitle.text);
			Assert.True(Game.Click("PandaUIButtonOKModal"));
			Assert.Contains(StoreUrl, Host.OpenedUrls);
			Assert.True(Host.QuitRequested);
			Assert.Equal("AppStart", Application.loadedLevelName);
		}
		finally
		{
			// Statics the update path leaves set are reset so later tests start normally,
			// including the time scale set back to 1.
			Game.Server.ClientVersion = null;
			DiscoPandaGamePlatform.CLIENT_VERSION_FROM_SERVER = 0f;
			LoginObject.IsUpdate = false;
			Time.timeScale = 1f;
		}
	}

	// The version check's rule: with no newer version from the server the title goes on to the first login.
	[Fact]
	public void NoNewerClientVersionGoesOnWithoutUpdate()
	{
		FreshFirstLogin();
		Assert.Empty(Host.OpenedUrls);
		Assert.False(Host.QuitRequested);
	}

	// Facebook login on the first-login screen makes the F_<facebook id> account, syncs it to the server and
	// reaches the lobby.
	[Fact]
	public void FacebookLoginMakesFacebookAccountAndReachesLobby()
	{
		FreshFirstLogin();
		try
		{
			Assert.True(Game.Click("PandaUIButtonLogin"));
			Assert.True(Game.RunUntilScene("RankingList"));
			string account = "F_" + FB.UserId;
			Assert.Equal(account, LCSocialPlatform.myUserInfo.userId);
			Assert.NotNull(Game.Server.Player(account));
		}
		finally
		{
			FB.StandInReset();
			FirstLogin.windowShowed = false;
		}
	}

	// Guest login through its popup makes the device account D_<device id>, saves it, and reaches the lobby,
	// where it is synced to the server.
	[Fact]
	public void GuestLoginThroughPopupMakesDeviceAccountAndReachesLobby()
	{
		FreshFirstLogin();
		Host.RunFrames(2);
		Assert.True(Game.Click("PandaUIButtonGuestLoginPopup"));
		// The popup is found by its root name, because another PandaUIButtonGuestLogin can be in
		// the scene.
		PandaUIButtonGuestLogin confirm = UnityEngine.Object.FindObjectsOfType<PandaUIButtonGuestLogin>()
			.Single(b => b.transform.root.name.StartsWith("GuestLoginPopup"));
		Host.Click(confirm.gameObject);
		Assert.True(Game.RunUntilScene("RankingList"));
		Assert.Equal(DeviceAccount(), LCSocialPlatform.myUserInfo.userId);
		Assert.True(IXNEBEX.DataIOManager.IsExistUserFile());
		Assert.True(Host.RunUntil(() => Game.Server.Player(DeviceAccount()) != null, 300));
	}

	// Google start signs in to Google Play with a device account and goes through the selector to the lobby.
	// The button hides itself at its Start (the game shows it nowhere), so it is pressed by the game's own shortcut.
	[Fact]
	public void GoogleStartSignsInWithDeviceAccountAndReachesLobby()
	{
		FreshFirstLogin();
		PandaUIButtonGooglePlusStart google = UnityEngine.Object.FindObjectOfType<PandaUIButtonGooglePlusStart>();
		// The button hides itself at its Start, so two frames let that happen before the shortcut
		// is called.
		Host.RunFrames(2);
		google.ExecButtonClicked();
		Assert.True(Game.RunUntilScene("RankingList"));
		Assert.True(LCGooglePlayGames.isLoggedIn());
		Assert.Equal(DeviceAccount(), LCSocialPlatform.myUserInfo.userId);
		Assert.Contains("GameStartSceneSelector", ScenesLoaded());
	}

	// The returning start's login chain brings the server's notices and events; the title shows a window for
	// each and goes on only once all are closed. A notice ticked "never" is not shown at the next start.
	[Fact]
	public void LoginNoticesAndEventsShowUntilClosedAndNeverIsKept()
	{
		// The notice and event are added before login so the login chain brings them.
		Game.StartServer().Notices.Add(new GameServer.Server.Notice { Id = "n1", Title = "Maintenance", Description = "Tonight", HasCheckbox = true });
		Game.Server.Events.Add(new GameServer.Server.GameEvent { Id = "e1", Title = "Invite", Description = "Invite friends" });
		try
		{
			Assert.True(StartFlow.GuestToLobby());
			Assert.True(StartFlow.Returning("AppStart"));
			Notice notice = null;
			EventNotice eventNotice = null;
			Assert.True(Host.RunUntil(() => (notice = UnityEngine.Object.FindObjectOfType<Notice>()) != null && (eventNotice = UnityEngine.Object.FindObjectOfType<EventNotice>()) != null, 600), "the windows show");
			Assert.Equal("Tonight", notice.textBody.text);
			Assert.Equal("Invite friends", eventNotice.textBody.text);
			Host.RunFrames(60);
			// With windows still open, the title must not move on.
			Assert.Equal("AppStart", Application.loadedLevelName);

			// "Never" is ticked before the confirm, so the confirm records it.
			Host.Click(notice.checkBoxNever.gameObject);
			Host.Click(notice.ConfirmButton.gameObject);
			Host.Click(eventNotice.GetComponentInChildren<PandaUIButtonDeleteModal>().gameObject);
			Assert.True(Game.RunUntilScene("RankingList"));

			Assert.True(StartFlow.Returning("AppStart"));
			Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<EventNotice>() != null, 600), "the event shows again");
			// Only the notice ticked "never" is skipped; the event shows at every start.
			Assert.Null(UnityEngine.Object.FindObjectOfType<Notice>());
		}
		finally
		{
			Game.Server.Notices.Clear();
			// Only this test's event is removed, while notices are cleared entirely.
			Game.Server.Events.RemoveAll(e => e.Id == "e1");
			LCPlatform.noticeList.Clear();
			LCPlatform.eventList.Clear();
		}
	}

	// A returning player who did not score last week, on the first start after the server's week has turned: the
	// login chain's Home brings last week's ranking with the score 0, and the selector goes straight to the lobby.
	[Fact]
	public void NewRankingWeekWithoutLastWeeksScoreGoesToLobby()
	{
		Assert.True(StartFlow.GuestToLobby());
		Host.RunFrames(30);
		// Moving the server a week ahead turns its ranking week. The finally moves it back and
		// clears the custom timestamp.
		Game.Server.AdvanceTime(TimeSpan.FromDays(7));
		try
		{
			Assert.True(StartFlow.Returning("GameStartSceneSelector"));
			Assert.True(Game.RunUntilScene("RankingList"));
			Assert.Contains(LCSocialPlatform.lastWeekRankingList, u => u.userId == LCSocialPlatform.myUserInfo.userId && u.score == 0);
		}
		finally
		{
			Game.Server.AdvanceTime(TimeSpan.FromDays(-7));
			LCTimeHelper.SetCustomTimestamp(0);
		}
	}
}
