/*
 * Drives the game scene by scene against Game.Server to check mail, social, settings and account
 * flows. Each test starts from a fresh guest (Guest) or a Facebook player with prepared friends
 * (FacebookLobby). It clicks objects through Host and Game, runs frames until a condition holds,
 * then compares the server's PlayerState with what the client shows and keeps. Confirm,
 * GiftButton, InviteScreen and OpenSettings carry the shared steps. Static state outlives a test
 * and tests run one at a time, so the window flag, developer mode and server type are put back in
 * Dispose or finally blocks.
 */
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

// Messages, social, settings and account, from a fresh guest or Facebook player in the lobby.
public class MailTests : System.IDisposable
{
	// The first login's "logged out" window is asked for by the Facebook login button, for the app's life.
	public void Dispose()
	{
		// xUnit calls Dispose after each test of this class, so a flag set by one test's Facebook
		// login does not carry into the next.
		FirstLogin.windowShowed = false;
	}

	// A fresh guest in the lobby (the social lists as a new process has them); the player's id.
	static string Guest()
	{
		// The social lists live in static memory and survive between tests as they would not
		// between app launches.
		LCSocialPlatform.AllSocialInfoClear();
		Assert.True(StartFlow.GuestToLobby(), "the guest reaches the lobby");
		string pid = LCSocialPlatform.myUserInfo.userId;
		// The client's sign-up reaches the server over later frames, so the player is polled for
		// up to 300 frames.
		Assert.True(Host.RunUntil(() => Game.Server.Player(pid) != null, 300), "the server knows the guest");
		// Sixty more frames let the lobby's startup steps run before the test acts.
		Host.RunFrames(60);
		return pid;
	}

	static MessageFrame[] Rows()
	{
		// Every message row of the open MessageBox scene; an empty array when none is listed.
		return Object.FindObjectsOfType<MessageFrame>();
	}

	static void Gift(PlayerState to, string id, int amount)
	{
		// Adds a friend's energy gift straight to the server-side mailbox; sender type "user" sets
		// it apart from the admin welcome gift that accept-all leaves.
		to.Messages.Add(new PlayerState.Message { Id = id, SenderType = "user", SenderName = "Friend", FriendId = "D_friend", ImageUrl = "", Text = "", GiftType = "energy", GiftAmount = amount });
	}

	[Fact]
	public void MailboxGiftIsTakenAndItsRowGoes()
	{
		string pid = Guest();
		PlayerState me = Game.Server.Player(pid);
		int coin = me.Coin;

		// A fresh guest's mailbox holds exactly one message, the welcome gift.
		Assert.True(Game.Click("PandaUIButtonMessage"));
		Assert.True(Game.RunUntilScene("MessageBox"));
		Assert.True(Host.RunUntil(() => Rows().Length == 1, 300), "the welcome gift is listed");
		// Tapping the row takes its gift; the row goes once the server has answered.
		Host.Click(Rows()[0].gameObject);
		Assert.True(Host.RunUntil(() => Rows().Length == 0, 300), "its row goes");

		// The welcome gift is 500 coins, and the client's coin count must match the server's, so
		// the answer was applied on both sides.
		Assert.Equal(coin + 500, me.Coin);
		Assert.Equal(me.Coin, LCSocialPlatform.myUserInfo.coin);
		Assert.Empty(me.Messages);
	}

	[Fact]
	public void AcceptAllSumsEveryFriendsGiftAndLeavesTheMailboxGift()
	{
		string pid = Guest();
		PlayerState me = Game.Server.Player(pid);
		// Gifts of 1 and 2 energy plus the welcome gift make the three rows waited for below.
		Gift(me, "g1", 1);
		Gift(me, "g2", 2);
		int energy = me.Energy;

		Game.LoadScene("MessageBox");
		Assert.True(Host.RunUntil(() => Rows().Length == 3, 300));
		// Accept-all takes only the friends' gifts and shows a done window that must be confirmed.
		Assert.True(Game.Click("PandaUIButtonAcceptAll"));
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<ErrorNotice>() != null, 300), "the done window shows");
		Host.Click(Object.FindObjectOfType<ErrorNotice>().GetComponentInChildren<PandaUIButtonOKModal>().gameObject);
		Assert.True(Host.RunUntil(() => Rows().Length == 1 && Rows()[0].senderType == "admin", 300), "only the mailbox gift is left");

		// Energy rises by 1 + 2 = 3, and the client's count agrees with the server's.
		Assert.Equal(energy + 3, me.Energy);
		Assert.Equal(me.Energy, LCSocialPlatform.myUserInfo.currentEnergy);
	}

	// The lobby row's gift button for the friend.
	static PandaUIButtonSendEnergy GiftButton(string friendId)
	{
		// Null until the lobby row for that friend is built, so callers can poll with it.
		return Object.FindObjectsOfType<PandaUIButtonSendEnergy>().FirstOrDefault(b => b.userInfo != null && b.userInfo.userId == friendId);
	}

	// Confirms the open window (its OK button).
	static void Confirm<T>() where T : ConfirmModal
	{
		T modal = null;
		// The window may come only after a server round trip, hence the 300-frame wait; the
		// failure message names the window type.
		Assert.True(Host.RunUntil(() => (modal = Object.FindObjectOfType<T>()) != null, 300), typeof(T).Name + " shows");
		// Clicks the OK button inside that window rather than any OK button in the scene.
		Host.Click(modal.GetComponentInChildren<PandaUIButtonOKModal>().gameObject);
		Host.RunFrames(3);
	}

	// A fresh install that logs in with Facebook through the first login's button, in the lobby once its list is
	// built. On Facebook the player has two friends who play (players of the server, "F_" + id + "1" and "2", with best
	// scores) and two who do not (id + "3" and "4"); the friends who play.
	static PlayerState[] FacebookLobby(string id)
	{
		LCSocialPlatform.AllSocialInfoClear();
		// Booting again after clearing the social lists makes the run begin as a fresh install.
		Game.Boot();
		// The playing friends get server ids of "F_" plus the id with 1 or 2 appended; for example
		// "20000000000009" gives "F_200000000000091" and "F_200000000000092".
		PlayerState[] playing = { Game.Server.CreatePlayer("F_" + id + "1"), Game.Server.CreatePlayer("F_" + id + "2") };
		playing[0].AllBestPoint = 1200;
		playing[1].AllBestPoint = 3400;
		FB.StandInAddFriend(id + "1", "Ann Lee");
		FB.StandInAddFriend(id + "2", "Bob Kim");
		// The false argument marks friends without the game; the invite tab lists them, and the
		// ranking does not.
		FB.StandInAddFriend(id + "3", "Cid Roe", false);
		FB.StandInAddFriend(id + "4", "Dee Fox", false);
		Game.LoadScene("AppStart");
		Assert.True(Game.RunUntilScene("FirstLogin"));
		Assert.True(Game.Click("PandaUIButtonLogin"));
		Assert.True(Game.RunUntilScene("RankingList"), "the Facebook login reaches the lobby");
		// The account id is "F_" plus the Facebook user id, unlike the "D_" ids of guests.
		Assert.Equal("F_" + FB.UserId, LCSocialPlatform.myUserInfo.userId);
		// Waiting for both friends' gift buttons shows the friend list has been merged into the
		// lobby's rows.
		Assert.True(Host.RunUntil(() => playing.All(f => GiftButton(f.Id) != null), 600), "the friends who play have rows with gift buttons");
		Host.RunFrames(60);
		return playing;
	}

	// With Facebook friends: the friends who play are ranked in the lobby, on its first arrival and on the
	// next, and a friend's profile shows the server's best score; the friends who do not play are not ranked.
	[Fact]
	public void FacebookFriendsWhoPlayAreRankedAndShowTheServersBestScore()
	{
		PlayerState[] playing = FacebookLobby("20000000000009");
		// Row ids are sorted, so the comparison ignores the order the rows are shown in.
		System.Func<string[]> ranked = () => Object.FindObjectsOfType<RankingUserInfo>().Where(r => r.name.StartsWith("RankingUserInfo")).Select(r => r.id).OrderBy(i => i).ToArray();
		// Expected rows: the player and the two playing friends; friends 3 and 4 must be absent.
		string[] expected = new[] { LCSocialPlatform.myUserInfo.userId, playing[0].Id, playing[1].Id }.OrderBy(i => i).ToArray();
		Assert.Equal(expected, ranked());

		RankingUserInfo row = Object.FindObjectsOfType<RankingUserInfo>().Single(r => r.id == playing[1].Id);
		Assert.Equal("Bob Kim", row.username.text);
		Host.Click(row.picture.gameObject);
		Host.RunFrames(3);
		UserInfoModal profile = Object.FindObjectOfType<UserInfoModal>();
		Assert.Equal("Bob Kim", profile.username.text);
		// The profile's best score is the server's AllBestPoint of 3400, shown with a comma.
		Assert.Equal("3,400", profile.highscore.text);

		// Reloading the lobby checks that the friends are ranked again, not only on the arrival
		// right after login.
		Game.LoadScene("RankingList");
		Assert.True(Host.RunUntil(() => ranked().SequenceEqual(expected), 600), "the next visit ranks the friends again");
	}

	[Fact]
	public void EnergyGiftReachesTheFriendsMailbox()
	{
		PlayerState friend = FacebookLobby("20000000000046")[0];
		string pid = LCSocialPlatform.myUserInfo.userId;

		Host.Click(GiftButton(friend.Id).gameObject);
		Confirm<ObnenixConfirmModal>();
		// The gift is found in the friend's server-side mailbox by its FriendId, which is the
		// sender's player id.
		Assert.True(Host.RunUntil(() => friend.Messages.Any(m => m.FriendId == pid), 300), "the gift is in the friend's mailbox");

		PlayerState.Message sent = friend.Messages.Single(m => m.FriendId == pid);
		Assert.Equal("energy", sent.GiftType);
		// Sent.Text must start with "Facebook ", which is taken as the sender's first name.
		Assert.StartsWith("Facebook ", sent.Text); // the sender's first name
	}

	[Fact]
	public void GiftButtonWaitsAfterAGiftAlsoOnTheNextLobbyVisit()
	{
		PlayerState friend = FacebookLobby("20000000000056")[0];
		PandaUIButtonSendEnergy gift = GiftButton(friend.Id);
		Host.Click(gift.gameObject);
		Confirm<ObnenixConfirmModal>();
		// Once the gift has gone, the button's sub-image switches to the cantGiftSub material.
		Assert.True(Host.RunUntil(() => gift.subImage.renderer.sharedMaterial == gift.cantGiftSub, 300), "the button shows the wait");

		// Counts the send requests so far; the second tap must add none.
		int sent = Game.Server.Requests.Count(r => r == "/energygift/send/");
		Host.Click(gift.gameObject);
		Host.RunFrames(3);
		// The second tap opens no confirm window and shows the wait message instead.
		Assert.Null(Object.FindObjectOfType<ObnenixConfirmModal>());
		Assert.True(gift.waitMSG.renderer.enabled, "the wait message shows");
		Assert.Equal(sent, Game.Server.Requests.Count(r => r == "/energygift/send/"));
		// The friend still holds a single energy gift.
		Assert.Single(friend.Messages, m => m.GiftType == "energy");

		Game.LoadScene("RankingList");
		// The reload builds a new button, so the assertion below shows the wait survives the lobby
		// visit.
		Assert.True(Host.RunUntil(() => (gift = GiftButton(friend.Id)) != null, 600), "the friend's row comes again");
		Assert.Same(gift.cantGiftSub, gift.subImage.renderer.sharedMaterial);
	}

	// The level-up post and the new badge's post (it names the badge the player holds) go to the feed.
	[Fact]
	public void LevelUpAndNewBadgePostsGoToTheFacebookFeedWithTheGamesText()
	{
		Guest();
		// Logging in to Facebook after the guest start gives the post buttons a session to post
		// with.
		FB.StandInLogIn("100000000000048", "Poster Panda");
		Game.LoadScene("LevelUp");
		Host.RunFrames(3);

		Assert.True(Game.Click("FBPost"));
		// Each feed entry is the post's argument array: index 1 the link, 2 the title, 3 the text,
		// 5 the picture.
		object[] feed = FB.Feeds.Last();
		Assert.Equal("Level Up!", feed[2]);
		Assert.Equal("I reached level " + LCSocialPlatform.myUserInfo.level + " in Disco Panda!", feed[3]);
		Assert.Equal("http://discopandacdn.fenvora.com/FB_App_Icon.png", feed[5]);
		Assert.StartsWith("https://", (string)feed[1]);

		Game.LoadScene("NewBadge");
		Host.RunFrames(3);
		Assert.Equal("You earned the Bronze Dancer badge!", Object.FindObjectOfType<NewBadge>().m_TxtName.text);
		Assert.True(Game.Click("FBPost"));
		Assert.Equal("I earned the Bronze Dancer badge in Disco Panda!", FB.Feeds.Last()[3]);
	}

	// A game that sets a new best score: the result's post button sends the new-best post, not the ordinary one.
	[Fact]
	public void ANewBestScoresResultPostsTheNewBestScore()
	{
		SingleFlow.LobbyWithExp(1000);
		FB.StandInLogIn("100000000000148", "Poster Panda");
		SingleFlow.PlayOneChainUntil("GameResult", wholeBoard: true);
		// The rest of the test holds only if this game set a new best.
		Assert.True(LCSocialPlatform.myUserInfo.newRecord, "the game set a new best");
		Host.RunFrames(10);

		Assert.True(Game.Click("FBPost"));
		object[] feed = FB.Feeds.Last();
		Assert.Equal("New Best Score!", feed[2]);
		// The text embeds the score recorded in the player's info for this game.
		Assert.Equal("I set a new best score of " + LCSocialPlatform.myUserInfo.score + " points in Disco Panda!", feed[3]);
	}

	// The invite screen (the energy store's invite or nudge tab), once it lists the friends: their buttons.
	static PandaUIButtonInviteUser[] InviteScreen(bool inviteTab, int count)
	{
		PandaUIButtonInviteUser[] buttons = null;
		// The static tab flag is set before the scene loads; the EnergyStore scene is expected to
		// open on the tab it names.
		InviteScroll.showingInviteTab = inviteTab;
		Game.LoadScene("EnergyStore");
		// Waits for exactly count buttons, so a wrong count times out instead of returning a
		// partial list.
		Assert.True(Host.RunUntil(() => (buttons = Object.FindObjectsOfType<PandaUIButtonInviteUser>()).Length == count, 300), "the friends are listed");
		return buttons;
	}

	[Fact]
	public void InviteAndNudgeGoAsFacebookRequestsAndTheServerCountsThem()
	{
		FacebookLobby("20000000000047");
		PlayerState me = Game.Server.Player(LCSocialPlatform.myUserInfo.userId);
		int nudges = me.NumNudge;
		// Server ids of the two friends who do not play: "F_" plus the id with 3 or 4 appended.
		string[] notPlaying = { "F_200000000000473", "F_200000000000474" };

		PandaUIButtonInviteUser[] invites = InviteScreen(true, 2);
		// inviteOrNudge is true on the invite tab's buttons and false on the nudge tab's.
		Assert.All(invites, b => Assert.True(b.inviteOrNudge));
		Host.Click(invites[0].gameObject);
		Confirm<ObnenixConfirmModal>();
		// Exactly one of the two friends is recorded as invited.
		Assert.True(Host.RunUntil(() => me.InvitedFriends.Intersect(notPlaying).Count() == 1, 300), "the server counts the invitation");
		Assert.Single(FB.AppRequests);
		// The request text must have its placeholders filled, with no "$" and no "[SenderName]"
		// left.
		Assert.DoesNotContain("$", (string)FB.AppRequests[0][0]);
		Assert.DoesNotContain("[SenderName]", (string)FB.AppRequests[0][0]);
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<Notice>() != null, 60), "the done notice shows");

		// Switching to the nudge tab clears the static tab flag and lists the two playing friends
		// instead.
		Host.Click(GameObject.Find("NudgeTab"));
		Host.RunFrames(3);
		Assert.False(InviteScroll.showingInviteTab);
		PandaUIButtonInviteUser[] nudge = null;
		Assert.True(Host.RunUntil(() => (nudge = Object.FindObjectsOfType<PandaUIButtonInviteUser>()).Length == 2, 300), "the friends who play are listed to nudge");
		Assert.All(nudge, b => Assert.False(b.inviteOrNudge));
		Host.Click(nudge[0].gameObject);
		Confirm<ObnenixConfirmModal>();
		Assert.True(Host.RunUntil(() => me.NumNudge == nudges + 1, 300), "the server counts the nudge");
		// The nudge goes as a second Facebook request.
		Assert.Equal(2, FB.AppRequests.Count);
	}

	[Fact]
	public void InvitationFacebookDidNotSendIsNotCountedAndSaysSo()
	{
		FacebookLobby("20000000000048");
		PlayerState me = Game.Server.Player(LCSocialPlatform.myUserInfo.userId);
		PandaUIButtonInviteUser invite = InviteScreen(true, 2)[0];
		// Counts requests to "/energyrequest/send/" before the attempt; this count must not
		// change.
		int sent = Game.Server.Requests.Count(r => r == "/energyrequest/send/");

		// Facebook's session ends before the invitation (the player logged out in the Facebook app).
		FB.Logout();
		Host.Click(invite.gameObject);
		Confirm<ObnenixConfirmModal>();
		Notice notice = null;
		Assert.True(Host.RunUntil(() => (notice = Object.FindObjectOfType<Notice>()) != null, 60), "a notice shows");
		// The notice's body is sheet text 5006.
		Assert.Equal(PandaUITextMesh.GetText(5006), notice.textBody.text);
		Assert.Equal(sent, Game.Server.Requests.Count(r => r == "/energyrequest/send/"));
		// No invitation is recorded for this player's friends, and the button still allows another
		// try.
		Assert.DoesNotContain(me.InvitedFriends, f => f.StartsWith("F_20000000000048"));
		Assert.True(invite.m_IsCan, "the friend can still be invited");
	}

	[Fact]
	public void GiftWindowsMessageTapCyclesThroughTheSheetsThreeTexts()
	{
		PlayerState friend = FacebookLobby("20000000000066")[0];
		Host.Click(GiftButton(friend.Id).gameObject);
		Host.RunFrames(3);
		// The message field of the gift's confirm window; each tap replaces its text.
		PandaUIButtonTextRefrash message = Object.FindObjectOfType<PandaUIButtonTextRefrash>();

		System.Collections.Generic.HashSet<string> texts = new System.Collections.Generic.HashSet<string>();
		// Three taps must give three different texts with placeholders filled, so any repeat
		// within three taps fails the count.
		for (int i = 0; i < 3; i++)
		{
			Host.Click(message.gameObject);
			Host.RunFrames(3);
			Assert.DoesNotContain("$", message.messageText.text);
			texts.Add(message.messageText.text);
		}
		Assert.Equal(3, texts.Count);
	}

	[Fact]
	public void BragToAFriendBelowGoesAsAFacebookRequestAndTheServerCountsIt()
	{
		FacebookLobby("20000000000049");
		Game.LoadScene("EnergyStore");
		PandaUIButtonRankShare brag = null;
		// The brag button shows only once a friend ranked below the player is listed.
		Assert.True(Host.RunUntil(() => (brag = Object.FindObjectOfType<PandaUIButtonRankShare>()) != null, 300), "the friend below is listed");
		int bragged = Game.Server.Requests.Count(r => r == "/game/showoff/");

		Host.Click(brag.gameObject);
		Confirm<ObnenixConfirmModal>();
		// m_CanShare turns false after one brag, and exactly one showoff request and one Facebook
		// request follow.
		Assert.True(Host.RunUntil(() => !brag.m_CanShare, 300), "the brag button is used up");
		Assert.Equal(bragged + 1, Game.Server.Requests.Count(r => r == "/game/showoff/"));
		Assert.Single(FB.AppRequests);
	}

	// From the lobby: the option button unfolds the menu, whose settings button opens the settings page.
	static void OpenSettings()
	{
		Assert.True(Game.Click("PandaUIButtonOption"));
		// Forty frames let the option menu unfold before its buttons are searched.
		Host.RunFrames(40);
		// Single fails if no scene button, or more than one, targets Setting.
		Host.Click(Object.FindObjectsOfType<PandaUIButtonLoadScene>().Single(b => b.sceneName == "Setting").gameObject);
		Assert.True(Game.RunUntilScene("Setting"));
		Host.RunFrames(3);
	}

	[Fact]
	public void PushAndMessageTogglesAreSavedAndSent()
	{
		string pid = Guest();
		OpenSettings();

		Assert.True(Game.Click("PandaUIButtonTogglePushNotice"));
		// With a read default of 1 for a missing key, a 0 here proves the off state was written
		// under both keys.
		Assert.Equal(0, PlayerPrefs.GetInt("GameOptionPushNotice", 1));
		Assert.Equal(0, PlayerPrefs.GetInt(LCNotification.KEY_GCM_PUSH, 1));

		Assert.True(Game.Click("PandaUIButtonToggleObnenixMSG"));
		PandaUIButtonToggleObnenixMSG messages = Object.FindObjectOfType<PandaUIButtonToggleObnenixMSG>();
		// The message toggle changes only after the server answers, so it is polled before the
		// server's setting is checked.
		Assert.True(Host.RunUntil(() => !messages.isOn, 300), "the toggle shows off once the server has it");
		Assert.False(Game.Server.Player(pid).SettingPush);
	}

	[Fact]
	public void MusicToggleStopsAndRestartsTheBackgroundMusicAndIsKept()
	{
		Guest();
		OpenSettings();
		AudioPlayer audio = AudioPlayer.GetInstance();
		// The menu music, as the sound asset gives it (the stand-in has no sound files).
		AudioClip[] clips = (AudioClip[])typeof(AudioPlayer).GetField("audios", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(audio);
		// Puts a 60-second clip into the private audios array at BGM_Menu, so PlayBGM has
		// something to play.
		clips[(int)Soundlist.BGM_Menu] = new AudioClip("BGM_Menu", 60f);
		AudioSource music = audio.GetComponent<AudioSource>();
		// Looping keeps the music playing, so the later isPlaying checks reflect the toggle and
		// not the clip's end.
		music.loop = true;
		audio.PlayBGM(Soundlist.BGM_Menu);
		Assert.True(music.isPlaying);

		Assert.True(Game.Click("PandaUIButtonToggleBGMusic"));
		Assert.False(music.isPlaying);
		// Read with default 1, a 0 proves the off state was saved.
		Assert.Equal(0, PlayerPrefs.GetInt("GameOptionBGMPlay", 1));
		Game.LoadScene("RankingList");
		Assert.False(music.isPlaying, "a new scene does not start it while off");

		Game.LoadScene("Setting");
		Assert.True(Game.Click("PandaUIButtonToggleBGMusic"));
		Assert.True(music.isPlaying);
		// Read with default 0 here, a 1 proves the on state was saved.
		Assert.Equal(1, PlayerPrefs.GetInt("GameOptionBGMPlay", 0));
	}

	static bool UserFileExists()
	{
		// Searches the whole data folder, subfolders included, for the saved user file.
		return System.IO.Directory.GetFiles(Game.DataPath, "DPGUser.dpgd", System.IO.SearchOption.AllDirectories).Length > 0;
	}

	[Fact]
	public void DeleteAccountRemovesThePlayerAndStartsAfresh()
	{
		string pid = Guest();
		Assert.True(UserFileExists());
		OpenSettings();

		// Unregistering asks first; once confirmed, the account goes from the server and the
		// device.
		Assert.True(Game.Click("PandaUIButtonGameUnregister"));
		Confirm<ConfirmModal>();
		Assert.True(Game.RunUntilScene("FirstLogin"), "the game starts again as a new install");

		Assert.Null(Game.Server.Player(pid));
		Assert.False(UserFileExists());
	}

	// Log out in the settings logs out of Facebook and forgets the account on the device: the game starts again
	// at the first login, so does a second start, and the next login (a guest's) is a new account.
	[Fact]
	public void LogOutEndsOnTheFirstLoginAndTheNextLoginIsANewAccount()
	{
		FacebookLobby("20000000000050");
		OpenSettings();

		Assert.True(Game.Click("PandaUIButtonLogOut"));
		Confirm<ConfirmModal>();
		Assert.True(Game.RunUntilScene("FirstLogin"), "the game starts again at the first login");
		Assert.False(FB.IsLoggedIn);
		Assert.False(UserFileExists());

		// Booting from the same data folder acts as a second app start on the same device.
		Game.Boot(Game.DataPath);
		Game.LoadScene("AppStart");
		Assert.True(Game.RunUntilScene("FirstLogin"), "a second start comes to the first login too");
		Assert.True(Game.Click("PandaUIButtonGuestLogin"));
		Assert.True(Game.RunUntilScene("RankingList"));
		// "D_" is the guest prefix, so this login is a new guest account rather than the Facebook
		// one.
		Assert.StartsWith("D_", LCSocialPlatform.myUserInfo.userId);
	}

	// Log out's window: after a Facebook first login, disconnecting Facebook in the settings ends on the first login with
	// its "logged out" window (the settings' log out button clears that window's flag first: PandaUIButtonLogOut).
	[Fact]
	public void FacebookDisconnectAfterAFacebookFirstLoginEndsOnTheLoggedOutWindow()
	{
		FacebookLobby("20000000000051");
		OpenSettings();
		// For a player logged in through Facebook, this button disconnects after a confirm window.
		Assert.True(Game.Click("PandaUIButtonFBLogin"));
		Confirm<ConfirmModal>();
		Assert.True(Game.RunUntilScene("FirstLogin"));
		ConfirmModal window = null;
		Assert.True(Host.RunUntil(() => (window = Object.FindObjectOfType<ConfirmModal>()) != null, 60), "the window shows");
		// The window's body is sheet text 5009.
		Assert.Equal(PandaUITextMesh.GetText(5009), window.textBody.text);
	}

	[Fact]
	public void FacebookConnectMovesTheGuestToItsAccountAndDisconnectForgetsIt()
	{
		string pid = Guest();
		OpenSettings();

		Assert.True(Game.Click("PandaUIButtonFBLogin"));
		// For a guest the same button connects to Facebook, and its confirm window is an
		// ErrorNotice rather than a ConfirmModal.
		Confirm<ErrorNotice>();
		Assert.True(Game.RunUntilScene("RankingList"), "the game restarts into the Facebook account");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal("F_" + FB.UserId, LCSocialPlatform.myUserInfo.userId);
		// After the restart, the server holds the "F_" account.
		Assert.NotNull(Game.Server.Player("F_" + FB.UserId));

		// Disconnecting logs out of Facebook, forgets the account on the device and starts afresh.
		OpenSettings();
		Assert.True(Game.Click("PandaUIButtonFBLogin"));
		Confirm<ConfirmModal>();
		Assert.True(Game.RunUntilScene("FirstLogin"));
		Assert.False(FB.IsLoggedIn);
		Assert.False(UserFileExists());
	}

	[Fact]
	public void SupportThemeAndUserIdButtonsOpenTheirLinksOnlyOnceConfirmed()
	{
		string pid = Guest();
		OpenSettings();

		Assert.True(Game.Click("PandaUIButtonCustomerInquiry"));
		// Cancelling through the delete button opens no link.
		Host.Click(Object.FindObjectOfType<ConfirmModal>().GetComponentInChildren<PandaUIButtonDeleteModal>().gameObject);
		Host.RunFrames(3);
		Assert.Empty(Host.OpenedUrls);
		Assert.True(Game.Click("PandaUIButtonCustomerInquiry"));
		Confirm<ConfirmModal>();
		Assert.True(Game.Click("PandaUIButtonGetObneNixTheme"));
		Confirm<ConfirmModal>();
		// Exactly the two confirmed links are opened, in click order.
		Assert.Equal(new[] { "mailto:support@northwind.example", "https://game-server.example/game/kakaotheme" }, Host.OpenedUrls);

		Assert.True(Game.Click("SetUserID"));
		// The user-id button copies the id through a Java call and also shows it in a short
		// notice.
		Assert.Contains(Host.JavaCalls, c => c.Contains("CopyToClipBoard") && c.Contains(pid));
		Assert.Contains(pid, Object.FindObjectOfType<PandaUIShotNotice>().m_Text.text);
	}

	[Fact]
	public void GooglePlayMenuShowsAchievementsAndGameCenterStaysHidden()
	{
		Guest();
		OpenSettings();
		// Starting signed out lets the first click test sign-in.
		WELROFEN.LCGooglePlayGames.SignOut();
		// Game Center's leaderboard and achievement buttons are absent here.
		Assert.Null(Object.FindObjectOfType<PandaUIButtonGameCenterLeaderboard>());
		Assert.Null(Object.FindObjectOfType<PandaUIButtonGamecenterAchievement>());

		// Signed out, the button signs in; signed in, it opens the menu.
		Assert.True(Game.Click("PandaUIButtonGooglePlayGames"));
		Assert.True(PlayGameServices.isSignedIn());
		Assert.Null(Object.FindObjectOfType<PandaUIButtonAchievement>());
		// The second click, now signed in, opens the menu with the achievements button.
		Assert.True(Game.Click("PandaUIButtonGooglePlayGames"));
		Assert.True(Game.Click("PandaUIButtonAchievement"), "the menu is open");
		Assert.Contains("showAchievements()", PlayGameServices.Calls);

		// Signing out closes the menu; the Google button signs in again.
		Assert.True(Game.Click("PandaUIButtonGooglePlusLogin"));
		Assert.False(PlayGameServices.isSignedIn());
		Assert.Null(Object.FindObjectOfType<PandaUIButtonAchievement>());
		Assert.True(Game.Click("PandaUIButtonGooglePlusLogin"));
		Assert.True(PlayGameServices.isSignedIn());
	}

	// Taps the developer's hidden buttons in this order.
	static void SecretTaps(string code)
	{
		foreach (char tap in code)
		{
			// Each character picks the hidden button whose name ends in it, and three frames after
			// each tap let it register.
			Host.Click(GameObject.Find("LCSecretButton" + tap));
			Host.RunFrames(3);
		}
	}

	[Fact]
	public void SecretTapCodeSwitchesToTheLiveServerAndRestarts()
	{
		try
		{
			Guest();
			OpenSettings();
			// Development mode is on when the test starts; the right sequence turns it off.
			Assert.True(DiscoPandaGamePlatform.developMode);

			SecretTaps("01244442");
			// The right sequence restarts the game from the boot scene on the product server.
			Assert.True(Game.RunUntilScene("AssetBundleLoad"), "the game restarts from the boot");
			Assert.True(Game.RunUntilScene("AppStart"), "and goes on to the title");
			Assert.False(DiscoPandaGamePlatform.developMode);
			Assert.Equal(SERVERTYPE.PRODUCT, DiscoPandaGamePlatform.serverType);
		}
		finally
		{
			// These statics outlive the test, so the development defaults are put back even when
			// an assertion fails.
			DiscoPandaGamePlatform.developMode = true;
			DiscoPandaGamePlatform.serverType = SERVERTYPE.BETA;
		}
	}

	[Fact]
	public void SecretCodeCountsOnlyTapsWithoutAFiveSecondPause()
	{
		try
		{
			Guest();
			OpenSettings();
			// A sequence with a wrong last tap, followed at once by the right one: the wrong tap
			// spoils the second try too.
			SecretTaps("01244443");
			SecretTaps("01244442");
			Host.RunFrames(10);
			Assert.Equal("Setting", Application.loadedLevelName);
			Assert.True(DiscoPandaGamePlatform.developMode, "a wrong tap spoils the code until a pause");

			// A pause of 5 × 60 frames counts as the five-second pause, after which a new sequence
			// is accepted.
			Host.RunFrames(5 * 60);
			SecretTaps("01244442");
			Assert.True(Game.RunUntilScene("AssetBundleLoad"));
			Assert.True(Game.RunUntilScene("AppStart"));
			Assert.False(DiscoPandaGamePlatform.developMode);
		}
		finally
		{
			DiscoPandaGamePlatform.developMode = true;
			DiscoPandaGamePlatform.serverType = SERVERTYPE.BETA;
		}
	}

	[Fact]
	public void DeveloperServerButtonIsKeptAcrossTheRestartAndPandaViewGoesBack()
	{
		try
		{
			Guest();
			OpenSettings();
			// The developer GUI's buttons are pressed by their labels.
			Host.PressGUIButton("PandaView");
			Assert.True(Game.RunUntilScene("PandaView"));
			Host.PressGUIButton("Back");
			Assert.True(Game.RunUntilScene("Setting"));

			// The label includes the line break it is drawn with.
			Host.PressGUIButton("PRODUCT\nTEST");
			Assert.True(Game.RunUntilScene("RankingList"), "the game restarts into the lobby");
			Assert.Equal(SERVERTYPE.PRODUCT_TEST, DiscoPandaGamePlatform.serverType);
		}
		finally
		{
			DiscoPandaGamePlatform.serverType = SERVERTYPE.BETA;
		}
	}

	[Fact]
	public void BackKeyClosesTheTopWindowThenGoesBackThenAsksToQuitInTheLobby()
	{
		Guest();
		Assert.True(Game.Click("PandaUIButtonMessage"));
		Assert.True(Game.RunUntilScene("MessageBox"));
		Host.RunFrames(30);
		// An error window over the mailbox gives the first back key a window to close.
		GameManager.loadingScreen.Error(STATUS.Fail);
		Host.RunFrames(2);

		Host.PressKey(KeyCode.Escape);
		// The first back key closes only the window and stays in MessageBox.
		Host.RunFrames(3);
		Assert.Null(Object.FindObjectOfType<ErrorNotice>());
		Assert.Equal("MessageBox", Application.loadedLevelName);

		// The second back key returns to the lobby.
		Host.PressKey(KeyCode.Escape);
		Assert.True(Game.RunUntilScene("RankingList"));
		Host.RunFrames(30);
		Host.PressKey(KeyCode.Escape);
		Host.RunFrames(3);
		// In the lobby, back asks to quit through a Java call and stays in the scene.
		Assert.Contains(Host.JavaCalls, c => c.Contains("alertQuit"));
		Assert.Equal("RankingList", Application.loadedLevelName);
	}

	[Fact]
	public void BackKeyInSettingsClosesTheCreditsFirst()
	{
		Guest();
		OpenSettings();
		Host.Click(GameObject.Find("ButtonCredit"));
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<CreditModal>() != null, 10), "the credits show");
		// Sixty frames let the credits finish opening before back is pressed.
		Host.RunFrames(60);

		Host.PressKey(KeyCode.Escape);
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<CreditModal>() == null, 120), "the credits close");
		Host.RunFrames(3);
		Assert.Equal("Setting", Application.loadedLevelName);
		// isPopedUp false shows no window is left marked as open.
		Assert.False(GameManager.isPopedUp);
	}
}
