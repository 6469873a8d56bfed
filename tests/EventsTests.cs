using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

// Ranking results, clans, attendance, events, notices and marketing.
public class EventsTests : IDisposable
{
	/// <summary>
	/// The total the server's clock was moved in this test. xUnit makes a new instance per test and
	/// disposes it after each one.
	/// </summary>
	TimeSpan m_Advanced;

	// Moves the server's clock forward for this test (put back when it ends).
	void Later(TimeSpan span)
	{
		Game.Server.AdvanceTime(span);
		m_Advanced += span;
	}

	public void Dispose()
	{
		// Rewinds the clock by all that Later moved it and puts back the coin reward that one test
		// changes to cash, so the next test starts from both.
		Game.StartServer().AdvanceTime(-m_Advanced);
		Game.Server.WeekRankReward = "coin";
	}

	// A fresh guest in the lobby, known to the server.
	static void Guest()
	{
		Assert.True(StartFlow.GuestToLobby());
		Assert.True(Host.RunUntil(() => Me() != null, 300), "the server knows the guest");
	}

	static PlayerState Me()
	{
		return Game.Server.Player(LCSocialPlatform.myUserInfo.userId);
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	// The reward type an asset name shows.
	static string TypeOf(string asset)
	{
		// Any asset but the two small coin and cash ones counts as energy.
		return asset == "UI_Coin_Small" ? "coin" : asset == "UI_Cash_Small" ? "cash" : "energy";
	}

	// The start button of the roulette of one kind of chance (1 or 2) in the open roulette window.
	static PandaUIButtonRouletteStart Roulette(int type)
	{
		// First throws if no open roulette sits under a parent named "Type" plus the number.
		return UnityEngine.Object.FindObjectsOfType<PandaUIButtonRouletteStart>().First(b => b.transform.parent.name == "Type" + type);
	}

	// Spins one roulette and waits for its reward window; returns the reward's type and amount the roulette landed on.
	static (string type, int amount) Spin(int type)
	{
		PandaUIButtonRouletteStart start = Roulette(type);
		Host.Click(start.gameObject);
		Assert.True(Host.RunUntil(() => Find<WeeklyRewardModal>() != null, 600), "the reward window comes");
		Transform t = start.transform.parent;
		RouletteSlotItem real = t.Find("RealSlot").GetComponent<RouletteSlotItem>();
		UINumberPrinter number = t.Find("RealNumber").GetComponentInChildren<UINumberPrinter>();
		// The reward window's count must be the number the roulette stopped on, written as "X n".
		Assert.Equal("X " + number.numberToBePrinted, Find<WeeklyRewardModal>().rewardCountText.text);
		return (TypeOf(real.itemName), number.numberToBePrinted);
	}

	// A player who scored last week starts after the server's week has turned: the scene selector shows last week's
	// rank among the Facebook friends with the score, the message with the rank, the friend below in the next row and the
	// server's reward with its sign only; closing it opens the roulette, each spin lands on the reward the server gave
	// (and credited), the reward window goes on to the lobby once both chances are spent, and the next start goes
	// straight to the lobby. A place below the top three shows no message and no celebration.
	[Fact]
	public void LastWeeksRankShowsOnceThenTheRouletteLandsOnTheServersRewardAndGoesToTheLobby()
	{
		Guest();
		PlayerState me = Me();
		me.Point = 4321;
		// Only the first friend has a server player in the first week; the other three are made
		// later with 5000 points.
		string[] friends = { "200000000000038", "300000000000038", "400000000000038", "500000000000038" };
		Game.Server.CreatePlayer("F_" + friends[0]).Point = 1234;
		Action logIn = () =>
		{
			FB.StandInLogIn("100000000000038", "Rank Panda");
			foreach (string id in friends)
				FB.StandInAddFriend(id, id == friends[0] ? "Low Scorer" : "Friend " + id);
		};
		// The week turns after the points are set, so last week holds 4321 against the friend's
		// 1234.
		Later(TimeSpan.FromDays(7));
		// Taken before the start, because the 3000 rank reward is credited during it.
		int coinBefore = me.Coin;
		Assert.True(StartFlow.Returning("LastWeekRank", logIn));
		Host.RunFrames(3);
		LWRankingScroll scroll = Find<LWRankingScroll>();
		Assert.Equal("4,321", scroll.myInfo.score.text);
		// First place: 4321 beats the only scoring friend's 1234.
		Assert.Equal("1", scroll.msg.text);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<RankingUserInfo>(), r => r.username.text == "Low Scorer" && r.score.text == "1,234");
		Assert.Equal("Rank 1", Find<LWCelebration>().rankingText.text);
		Assert.Equal("+3000", Find<LWCelebration>().rewardNumber.text);
		Assert.Equal("RewardCoin", RewardSign());
		Assert.Equal(coinBefore + 3000, me.Coin);
		Assert.True(Game.Click("PandaUIButtonCloseWeekRank"));

		foreach (int type in new[] { 1, 2 })
		{
			// Balances are read again before each spin, since the first spin changes one of them.
			int coin = me.Coin, cash = me.Cash, energy = me.Energy;
			(string reward, int amount) = Spin(type);
			int[] before = { coin, cash, energy };
			int[] after = { me.Coin, me.Cash, me.Energy };
			// The reward type picks the one balance that must have grown by the amount.
			int index = Array.IndexOf(new[] { "coin", "cash", "energy" }, reward);
			Assert.Equal(before[index] + amount, after[index]);
			Assert.True(Game.Click("PandaUIButtonRewardModal"));
		}
		Assert.True(Game.RunUntilScene("RankingList"));
		// Both chances spent: the sum of the two counts is 0.
		Assert.Equal(0, me.WeeklyGamble1 + me.WeeklyGamble2);
		Assert.True(StartFlow.Returning());

		// The week after, three friends scored more: fourth place shows no message and no celebration, and close opens
		// the roulette.
		me.Point = 100;
		foreach (string id in friends.Skip(1))
			Game.Server.CreatePlayer("F_" + id).Point = 5000;
		Later(TimeSpan.FromDays(7));
		Assert.True(StartFlow.Returning("LastWeekRank", logIn));
		Host.RunFrames(3);
		Assert.Null(Find<LWCelebration>());
		// No text still holds the unfilled {0} of the rank message.
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<TextMesh>(), t => t.text == "{0}");
		Assert.True(Game.Click("PandaUIButtonCloseWeekRank"));
		Assert.True(Host.RunUntil(() => Find<PandaUIButtonRouletteStart>() != null, 60), "the roulette opens");

		// A server that pays the place in cash: the celebration shows the cash sign only.
		Game.Server.WeekRankReward = "cash";
		// 6000 beats the friends' 5000, back to first place, so a celebration shows again.
		me.Point = 6000;
		Later(TimeSpan.FromDays(7));
		int cashBefore = me.Cash;
		Assert.True(StartFlow.Returning("LastWeekRank", logIn));
		Host.RunFrames(3);
		Assert.Equal("+3000", Find<LWCelebration>().rewardNumber.text);
		Assert.Equal("RewardCash", RewardSign());
		Assert.Equal(cashBefore + 3000, me.Cash);
	}

	// The celebration's one shown reward sign.
	static string RewardSign()
	{
		LWCelebration c = Find<LWCelebration>();
		// Single throws unless exactly one of the three signs has its renderer enabled.
		return new[] { c.rewardCashImage, c.rewardCoinImage, c.rewardEnergyImage }.Single(s => s.renderer.enabled).name;
	}

	// A spent roulette only says so: no request, no reward window; the other kind still spins.
	[Fact]
	public void SpentRouletteShowsItsInfoAndSendsNothing()
	{
		Guest();
		PlayerState me = Me();
		// Type 1 has no chances left and the week has turned, so the rank screen leads to the
		// roulette.
		me.WeeklyGamble1 = 0;
		me.WeekTurned = true;
		Game.LoadScene("RankingList");
		// Waits for the lobby to read the spent count before the rank screen opens.
		Assert.True(Host.RunUntil(() => DiscoPandaGamePlatform.weekGambleType.type1 == 0, 600));
		Game.LoadScene("LastWeekRank");
		Host.RunFrames(3);
		Game.Click("PandaUIButtonCloseWeekRank");
		// Counted before the click, so only a request sent by the click would change the count.
		int sent = Game.Server.Requests.Count(r => r == "/weeklygamblebuy/");
		Host.Click(Roulette(1).gameObject);
		Host.RunFrames(300);
		Assert.True(Roulette(1).infoText.renderer.enabled);
		Assert.Null(Find<WeeklyRewardModal>());
		Assert.Equal(sent, Game.Server.Requests.Count(r => r == "/weeklygamblebuy/"));
		// Spin asserts on its own that the type 2 roulette still reaches its reward window.
		Spin(2);
	}

	// The clan contribution rank's chance button goes on to the lobby when the clan roulette has no chances.
	[Fact]
	public void ClanRankWithoutRouletteChancesGoesToTheLobby()
	{
		Guest();
		Game.LoadScene("LastWeekContributeRank");
		Host.RunFrames(3);
		// The client has read no clan chances of either type.
		Assert.Equal(0, DiscoPandaGamePlatform.weekGambleClanType.type1 + DiscoPandaGamePlatform.weekGambleClanType.type2);
		Assert.True(Game.Click("PandaUIButtonChanceWeekClanRank"));
		Assert.Null(Find<PandaUIButtonRouletteStart_ClanRank>());
		Assert.True(Game.RunUntilScene("RankingList"));
	}

	// On the second day in a row the returning start's scene selector shows the attendance lotto; the opened card shows the
	// reward the server dealt first (and credited); confirming shows the rest and, the notice closed, the lobby comes.
	[Fact]
	public void AttendanceLottoOpensTheServersCardThenGoesToTheLobby()
	{
		Guest();
		PlayerState me = Me();
		int[] before = { me.Coin, me.Cash, me.Energy };
		// One day on is the second login in a row, which earns the lotto.
		Later(TimeSpan.FromDays(1));
		Assert.True(StartFlow.Returning("GameStartSceneSelector"));
		Host.RunFrames(2);
		AttendanceLotto lotto = Find<AttendanceLotto>();
		Assert.NotNull(lotto);
		Host.RunFrames(2);
		// Confirm stays hidden until a card is opened.
		Assert.False(lotto.confirmButton.activeSelf);

		// The first reward the server dealt is what the first opened card must show.
		CONTINUEGAMBLEDATA won = DiscoPandaGamePlatform.continueGambleData[0];
		Host.Click(lotto.lottoBlocks[0].selectButton);
		Host.RunFrames(3);
		Assert.Equal("+" + won.rewardAmount, lotto.lottoBlocks[0].RewardTextShort.text);
		Assert.Equal(won.assetName, lotto.lottoBlocks[0].items.Single(i => i != null).renderer.material.mainTexture.name);
		Assert.True(lotto.confirmButton.activeSelf, "one chance on the second day");
		int index = Array.IndexOf(new[] { "coin", "cash", "energy" }, TypeOf(won.assetName));
		// Only the balance of the won reward's type is checked against its amount.
		Assert.Equal(before[index] + won.rewardAmount, new[] { me.Coin, me.Cash, me.Energy }[index]);

		Host.Click(lotto.confirmButton);
		Assert.True(Host.RunUntil(() => Find<Notice>() != null, 300));
		// After confirming, every card shows its reward, not only the opened one.
		Assert.All(lotto.lottoBlocks, b => Assert.StartsWith("+", b.RewardTextShort.text));
		Assert.Equal("GameStartSceneSelector", Application.loadedLevelName);
		Host.Click(Find<Notice>().ConfirmButton.gameObject);
		Assert.True(Game.RunUntilScene("RankingList"));
	}

	// The lotto needs days in a row: none on a first login or after a missed day, and the selector goes on.
	[Fact]
	public void AttendanceNeedsDaysInARow()
	{
		Guest();
		// Two days on skips a day, so the streak starts again at 1 and there is no lotto chance.
		Later(TimeSpan.FromDays(2));
		Assert.True(StartFlow.Returning());
		Assert.Equal(1, Me().LoginStreak);
		Assert.Equal(0, LCSocialPlatform.myUserInfo.gambleCount);
	}

	// The returning start's login chain reads the server's invite event (its Home turns it on); on the invite screen the invite
	// that brings the count to the first goal asks the server for its reward, which is given and shown.
	[Fact]
	public void InviteReachingTheEventsGoalGivesItsReward()
	{
		// One goal of a single invite paying 500 coin. The finally block clears the server's
		// event, the client's list and the flag, so later tests see no invite event.
		Game.StartServer().Events.Add(new Server.GameEvent { Id = "e41", Title = "Invite", QuestType = EventSpecificVariables.EventType_Invite, Goals = new[] { 1 }, RewardTypes = new[] { "coin" }, RewardAmounts = new[] { 500 } });
		try
		{
			Guest();
			Assert.True(StartFlow.Returning("GameStartSceneSelector"));
			Assert.True(EventSpecificVariables.EventInviteOn, "Home turns the invite event on");
			Assert.True(Game.RunUntilScene("RankingList"));

			// Facebook logged in, with a friend who does not play: the lobby's next Home asks Facebook for the friends.
			FB.StandInLogIn("100000000000041", "Event Panda");
			FB.StandInAddFriend("200000000000041", "Not Yet", false);
			Game.LoadScene("RankingList");
			Assert.True(Host.RunUntil(() => LCSocialPlatform.noAppFriendList.Count == 1, 300), "the friend to invite is known");
			// Set before the scene loads, so the store opens on the invite tab.
			InviteScroll.showingInviteTab = true;
			Game.LoadScene("EnergyStore");
			PandaUIButtonInviteUser invite = null;
			Assert.True(Host.RunUntil(() => (invite = Find<PandaUIButtonInviteUser>()) != null, 300), "the friend to invite is listed");
			Assert.NotNull(Find<InviteEventNotice>());
			int coin = Me().Coin;
			Host.Click(invite.gameObject);
			Host.RunFrames(3);
			Assert.True(Game.Click("PandaUIButtonOKModal"));
			EventRewardWindow window = null;
			Assert.True(Host.RunUntil(() => (window = Find<EventRewardWindow>()) != null, 600), "the reward window shows");
			Assert.Equal(string.Format(PandaUITextMesh.GetText(2118), PandaUITextMesh.GetText(3001), 500), window.textBody.text);
			Assert.Equal(coin + 500, Me().Coin);
			// The invitation's own reward, from the recharge settings the login chain read.
			Assert.Equal(string.Format(PandaUITextMesh.GetText(2019), PandaUITextMesh.GetText(3002), 1), Find<Notice>().textBody.text);
		}
		finally
		{
			Game.Server.Events.Clear();
			LCPlatform.eventList.Clear();
			EventSpecificVariables.EventInviteOn = false;
		}
	}

	// The oven starts baking (timer kept, local notification set) and shows the time left while baking; the next
	// start goes on with the same timer, by the server's clock that the login chain sets; once the time has passed a
	// tap hands out the cookies' coins through the server and clears the timer. The bake time is the server's setting
	// 40000, made a minute here.
	[Fact]
	public void CookieOvenBakesThenGivesItsCoins()
	{
		Guest();
		Assert.True(StartFlow.Returning());
		// Kept to be put back in the finally block; "60" makes the bake take a minute.
		string bakeTime = IXNEBEX.LocaleTextManager.GetServerText(40000);
		IXNEBEX.LocaleTextManager.SetServerText(40000, "60");
		try
		{
			Assert.True(Game.Click("PandaUIButtonCookieOven"));
			Assert.True(PlayerPrefs.HasKey("cookieDoneDateYear"));
			Assert.True(PlayerPrefs.HasKey(LCNotification.KEY_LOCAL_TIME + LOCALPUSHTYPE.FinishCookieOven));

			// Half the bake time passes on the server's clock between the two starts.
			Later(TimeSpan.FromSeconds(30));
			Assert.True(StartFlow.Returning());
			Assert.True(Game.Click("PandaUIButtonCookieOven"));
			Host.RunFrames(2);
			// 27 to 30 seconds left allows for the frames run since the clock moved.
			Assert.Matches("^0:00:(2[7-9]|30)$", Find<SetCookieBakingTimer>().tmesh.text);
			Host.Click(Find<SetCookieBakingTimer>().GetComponentInChildren<PandaUIButtonDeleteModal>().gameObject);

			// 31 seconds at 60 frames a second, past the at most 30 seconds left.
			Host.RunFrames(31 * 60);
			PlayerState me = Me();
			int coin = me.Coin;
			Assert.True(Game.Click("PandaUIButtonCookieOven"));
			GetCookieBaked baked = Find<GetCookieBaked>();
			Assert.NotNull(baked);
			// The shown text is the amount after a leading plus, and it must be one of the oven's
			// listed rewards.
			int reward = int.Parse(baked.tmesh.text.TrimStart('+'));
			Assert.Contains(reward, DiscoPandaGamePlatform.cookieOvenInfoList.Select(c => c.rewardAmount));
			Assert.True(Host.RunUntil(() => me.Coin == coin + reward, 300), "the server gives the coins");
			// Collecting clears both the stored finish time and its notification.
			Assert.False(PlayerPrefs.HasKey("cookieDoneDateYear"));
			Assert.False(PlayerPrefs.HasKey(LCNotification.KEY_LOCAL_TIME + LOCALPUSHTYPE.FinishCookieOven));
		}
		finally
		{
			IXNEBEX.LocaleTextManager.SetServerText(40000, bakeTime);
		}
	}

	// A clan page button asks first; OK opens the clan's AfreecaTV page, cancel opens nothing.
	[Fact]
	public void ClanHomeOpensItsPageOnlyOnceConfirmed()
	{
		Guest();
		// The page is the clan ID appended to the site's address.
		string url = "http://m.afreeca.com/" + LCSocialPlatform.myUserInfo.clanID;
		Assert.True(Game.Click("PandaUIButtonOpenBJHome"));
		Assert.True(Game.Click("PandaUIButtonDeleteModal"));
		Assert.DoesNotContain(url, Host.OpenedUrls);
		Assert.True(Game.Click("PandaUIButtonOpenBJHome"));
		Assert.True(Game.Click("PandaUIButtonOKModal"));
		Assert.Contains(url, Host.OpenedUrls);
	}

	// A promotion picture for the lobby is shown once its image has come; a tap on it runs its scheme: here
	// the reward, which the server gives once; the event is then dropped from the list.
	[Fact]
	public void PromotionPictureRewardIsGivenOnTap()
	{
		Game.StartServer().Promotions.Add(new Server.Promotion { Id = 91, Page = "Main", ImageUrl = "https://api-dev.example/loadfresca/image/?id=91", Scheme = "action=Reward" });
		try
		{
			Guest();
			Assert.True(StartFlow.Returning());
			LoadFrescaCam cam = null;
			Assert.True(Host.RunUntil(() => (cam = Find<LoadFrescaCam>()) != null && cam.frescaWindow.activeSelf, 600), "the picture is shown");
			int coin = Me().Coin;
			Host.Click(cam.buttonScheme.gameObject);
			Assert.True(Host.RunUntil(() => Me().Coin == coin + 100, 300), "the server gives the reward");
			// The event is dropped once its reward is taken, so it is not shown again.
			Assert.DoesNotContain(DiscoPandaGamePlatform.loadFrescaEventList, e => e.eventID == 91);
		}
		finally
		{
			Game.Server.Promotions.Clear();
			DiscoPandaGamePlatform.loadFrescaEventList.Clear();
		}
	}

	// A promotion picture's pet gacha discount opens the item store, whichever spelling its page has.
	[Fact]
	public void PromotionPictureDiscountOpensTheItemStore()
	{
		Game.StartServer().Promotions.Add(new Server.Promotion { Id = 93, Page = "Main", ImageUrl = "https://api-dev.example/loadfresca/image/?id=93", Scheme = "action=Discount&page=petGamble" });
		try
		{
			Guest();
			Assert.True(StartFlow.Returning());
			LoadFrescaCam cam = null;
			Assert.True(Host.RunUntil(() => (cam = Find<LoadFrescaCam>()) != null && cam.frescaWindow.activeSelf, 600), "the picture is shown");
			Host.Click(cam.buttonScheme.gameObject);
			Assert.True(Game.RunUntilScene("ItemStore"));
		}
		finally
		{
			Game.Server.Promotions.Clear();
			DiscoPandaGamePlatform.loadFrescaEventList.Clear();
		}
	}

	// Adfresca's reward scheme asks the server, which gives it once; its pet gacha discount opens the item store.
	[Fact]
	public void AdfrescaRewardIsGivenOnce()
	{
		Guest();
		PlayerState me = Me();
		int coin = me.Coin;
		// Keys and values alternate, separated by bars.
		GameManager.ParseAdfrescaData("action|Reward|rewardID|92");
		Assert.True(Host.RunUntil(() => me.Coin == coin + 100, 300));
		GameManager.ParseAdfrescaData("action|Reward|rewardID|92");
		// The second request for reward 92 gets 60 frames to pay out, and the coin must not
		// change.
		Host.RunFrames(60);
		Assert.Equal(coin + 100, me.Coin);
		GameManager.ParseAdfrescaData("action|Discount|page|petGamble");
		Assert.True(Game.RunUntilScene("ItemStore"));
	}

	// After the fifth play the result asks for a review with the server's reward; OK opens the store page, and
	// back in the game the reward is paid.
	[Fact]
	public void ReviewPromptAfterTheFifthPlayOpensTheStore()
	{
		SingleFlow.LobbyWithExp(1000);
		IXNEBEX.DataIOManager.SaveUserAll();
		Assert.True(Host.RunUntil(() => Me() != null, 300), "the server knows the guest");
		// The server's level and experience are set to the client's, so both sides agree before
		// the start.
		Me().Level = LCSocialPlatform.myUserInfo.level;
		Me().Exp = 1000;
		Assert.True(StartFlow.Returning());
		// Four games played before this one.
		LCSocialPlatform.myUserInfo.EventCount_GamePlayCount = LCSocialPlatform.myUserInfo.gameCompleteCount = 4;
		IXNEBEX.DataIOManager.SaveUserAll();
		Me().NumGameComplete = Me().NumGamePlay = 4;
		SingleFlow.PlayOneChainUntil("GameResult");
		Host.RunFrames(30);
		ErrorNotice prompt = UnityEngine.Object.FindObjectsOfType<ErrorNotice>().FirstOrDefault(n => n.textTitle.text == PandaUITextMesh.GetText(2120));
		Assert.NotNull(prompt);
		Assert.Contains(DiscoPandaGamePlatform.reviewRewardInfo.amount.ToString(), prompt.textBody.text);
		int cash = Me().Cash;
		SingleFlow.ClickObject(prompt.GetComponentInChildren<PandaUIButtonOKModal>().gameObject);
		Assert.Contains("market://details?id=com.seldetro.discopanda", Host.OpenedUrls);
		// Back from the store page: the reward is paid and thanked for.
		Host.SetApplicationPaused(true);
		Host.SetApplicationPaused(false);
		Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectsOfType<ErrorNotice>().Any(n => n.textTitle.text == PandaUITextMesh.GetText(2139)), 300), "the thanks window");
		Assert.Equal(cash + DiscoPandaGamePlatform.reviewRewardInfo.amount, Me().Cash);
		// The client's cash must match what the server credited.
		Assert.Equal(Me().Cash, LCSocialPlatform.myUserInfo.cash);
	}
}
