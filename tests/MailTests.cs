using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

// Messages, social, settings and account (J45-J52), from a fresh guest in the lobby.
public class MailTests
{
	// The game's scenes in build order (the order jobs.md lists them in: the title scenes first, so that the back key
	// asks to quit there), for LoadLevel(Application.loadedLevel) and the back key's scene index.
	static readonly string[] BuildScenes = {
		"AssetBundleLoad", "AppStart", "FirstLogin", "GameStartSceneSelector", "RankingList", "LastWeekRank", "LastWeekContributeRank",
		"ItemStore", "PetStore", "MultiItemStore", "BuffPanda", "GameScene", "GameSceneTutorial", "GameSceneMinigame", "GameScenePvPTest",
		"GameResult", "GameResultMulti", "MiniGameResult", "Tutorial", "Tutorial_GameResult", "EmptyLoading", "CashStore", "CashStoreDiscount",
		"CoinStore", "CoinStoreDiscount", "EnergyStore", "MessageBox", "Setting", "PetLevelUp", "LevelUp", "NewBadge", "RankUp", "PandaView" };

	// A fresh guest in the lobby, with the lobby's message and option buttons; the player's id.
	static string Guest()
	{
		FB.StandInReset();
		PlayGameServices.StandInReset();
		Assert.True(StartFlow.GuestToLobby(), "the guest reaches the lobby");
		if (Scenes.BuildOrder.Length < BuildScenes.Length)
			Host.SetBuildScenes(BuildScenes);
		if (Object.FindObjectOfType<PandaUIButtonMessage>() == null)
			Scenes.MailLobbyButtons(null);
		string pid = LCSocialPlatform.myUserInfo.userId;
		Assert.True(Host.RunUntil(() => Game.Server.Player(pid) != null, 300), "the server knows the guest");
		Host.RunFrames(60);
		return pid;
	}

	static MessageFrame[] Rows()
	{
		return Object.FindObjectsOfType<MessageFrame>();
	}

	static void Gift(PlayerState to, string id, int amount)
	{
		to.Messages.Add(new PlayerState.Message { Id = id, SenderType = "user", SenderName = "Friend", FriendId = "D_friend", ImageUrl = "", Text = "", GiftType = "energy", GiftAmount = amount });
	}

	[Fact]
	public void J45_MailboxGiftIsTakenAndItsRowGoes()
	{
		string pid = Guest();
		PlayerState me = Game.Server.Player(pid);
		int coin = me.Coin;

		Assert.True(Game.Click("PandaUIButtonMessage"));
		Assert.True(Game.RunUntilScene("MessageBox"));
		Assert.True(Host.RunUntil(() => Rows().Length == 1, 300), "the welcome gift is listed");
		Host.Click(Rows()[0].gameObject);
		Assert.True(Host.RunUntil(() => Rows().Length == 0, 300), "its row goes");

		Assert.Equal(coin + 500, me.Coin);
		Assert.Equal(me.Coin, LCSocialPlatform.myUserInfo.coin);
		Assert.Empty(me.Messages);
	}

	[Fact]
	public void AcceptAllSumsEveryFriendsGiftAndLeavesTheMailboxGift()
	{
		string pid = Guest();
		PlayerState me = Game.Server.Player(pid);
		Gift(me, "g1", 1);
		Gift(me, "g2", 2);
		int energy = me.Energy;

		Game.LoadScene("MessageBox");
		Assert.True(Host.RunUntil(() => Rows().Length == 3, 300));
		Assert.True(Game.Click("PandaUIButtonAcceptAll"));
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<ErrorNotice>() != null, 300), "the done window shows");
		Host.Click(Object.FindObjectOfType<ErrorNotice>().GetComponentInChildren<PandaUIButtonOKModal>().gameObject);
		Assert.True(Host.RunUntil(() => Rows().Length == 1 && Rows()[0].senderType == "admin", 300), "only the mailbox gift is left");

		Assert.Equal(energy + 3, me.Energy);
		Assert.Equal(me.Energy, LCSocialPlatform.myUserInfo.currentEnergy);
	}

	// The lobby row's gift button for the friend.
	static PandaUIButtonSendEnergy GiftButton(string friendId)
	{
		return Object.FindObjectsOfType<PandaUIButtonSendEnergy>().FirstOrDefault(b => b.userInfo != null && b.userInfo.userId == friendId);
	}

	// Confirms the open window (its OK button).
	static void Confirm<T>() where T : ConfirmModal
	{
		T modal = null;
		Assert.True(Host.RunUntil(() => (modal = Object.FindObjectOfType<T>()) != null, 300), typeof(T).Name + " shows");
		Host.Click(modal.GetComponentInChildren<PandaUIButtonOKModal>().gameObject);
		Host.RunFrames(3);
	}

	[Fact]
	public void J46_EnergyGiftReachesTheFriendsMailbox()
	{
		string pid = Guest();
		PlayerState friend = Game.Server.CreatePlayer("D_FRIEND46");
		LCSocialPlatform.friendList.Add(new SocialUserInfo { userId = friend.Id, userName = "Friend" });
		Game.LoadScene("RankingList");
		PandaUIButtonSendEnergy gift = null;
		Assert.True(Host.RunUntil(() => (gift = GiftButton(friend.Id)) != null, 600), "the friend's row has a gift button");
		if (gift.confirmModalPrefab == null)
			gift.confirmModalPrefab = Scenes.MailObnenixModal();

		Host.Click(gift.gameObject);
		Confirm<ObnenixConfirmModal>();
		Assert.True(Host.RunUntil(() => friend.Messages.Any(m => m.FriendId == pid), 300), "the gift is in the friend's mailbox");

		PlayerState.Message sent = friend.Messages.Single(m => m.FriendId == pid);
		Assert.Equal("energy", sent.GiftType);
		Assert.NotEqual(string.Empty, sent.Text);
	}
}
