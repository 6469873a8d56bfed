/*
 * The serializable record of one player; SocialUserInfo extends it with what the player may do to
 * another player. LCSocialPlatform keeps the player's own copy in myUserInfo. AllSocialInfoClear
 * replaces that copy with a new instance, so every field goes back to the defaults set here: empty
 * strings rather than null, zero for numbers and flags, and -1 for the ranking and brag reward
 * fields. The social layer reads userId and profileUrl to find profile pictures, and userFirstName
 * to fill in the sender of outgoing app requests.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The player's own record: identity, money, energy, level, scores, clan, tutorial flags and mailbox.
/// userId is "F_" + Facebook id for a Facebook player, "D_" + device id for a guest (IXNEBEX.UserManager).
/// </summary>
[Serializable]
public class UserInfo
{
	// identity
	public string userId = string.Empty;
	public string userName = string.Empty;
	/// <summary>
	/// RequestApp puts this name in place of "[SenderName]" in the chosen message text; while it is
	/// empty, the placeholder is replaced by nothing.
	/// </summary>
	public string userFirstName = string.Empty;
	/// <summary>
	/// FindProfileUrl returns this for the player only when userId matches and it is not empty;
	/// otherwise it searches the friend and ranking lists, and an "F_" id with no URL found falls
	/// back to the Facebook picture.
	/// </summary>
	public string profileUrl = string.Empty;

	// level & exp
	public int level;
	public int exp;
	public int minExp;
	public int maxExp;
	public int expReward;
	public bool isLevelUp;

	// money
	public int coin;
	public int cash;
	public int levelUpTicket;

	// energy
	public int currentEnergy;
	public int maxEnergy;
	public int EnergyRegenInterval;		// sec
	public double nextEnergyTickTime;	// sec, from server
	public double nextEnergyTimestamp;	// unix time of the next energy

	// score
	public int score;
	public int highScore;
	public int allBestScore;
	public int allBestPerfect;
	public int containCurrentGameHighScore;
	public bool newRecord;
	public int score_bonus;
	public int score_bonus_levelup;
	public int cashBonus;
	public int cashBonusPanda;
	public int coinBonus;
	public int coinReward;
	public float coinRewardPercent;
	public int pandaScoreBonus;
	public int pandaExpBonus;
	public int pandaCoinBonus;
	public string bestItemLog = string.Empty;
	public string bestPandaLog = string.Empty;
	public string pandaID = string.Empty;
	public string lastFreePandaId = string.Empty;
	public int continueCount;

	// badge
	public string badgeName = string.Empty;
	public string badgeAssetName = string.Empty;
	public REWARDTYPE badgeRewardType = REWARDTYPE.NONE;
	public int badgeRewardValue;
	public bool isNewBadge;

	// clan
	public bool hasClan;
	public string clanID = string.Empty;
	public string clanName = string.Empty;
	public string clanProfileUrl = string.Empty;
	public bool isClanMaster;
	public int contributeClanPoint;
	public bool bjGiftAvailability;
	public bool bjInviteAvailability;

	// ranking
	public int lastWeekRank;
	public int lastWeekRankCashReward = -1;
	public int lastWeekRankCoinReward = -1;
	public int lastWeekRankEnergyReward = -1;
	public int BragToFriendCashReward = -1;
	public int BragToFriendCoinReward = -1;
	public int BragToFriendEnergyReward = -1;

	// pvp
	public int pvpWinningStreak;
	public int pvpBestStreak;
	public bool hasSeenPvpTut;

	// counts
	public int gameCompleteCount;
	public int EventCount_GamePlayCount;
	public int EventCount_InviteCount;
	public int EventCount_NudgeCount;
	public int EventCount_SendGiftCount;
	public int inviteCount;
	public int gambleCount;
	public int numOfGotcha1;
	public int numOfGotcha2;
	public int numOfPandaGotcha1;
	public int numOfPandaGotcha2;
	public int numOfPurchase;
	public bool purchased;
	public int FirstPurchaseLevel;
	public int choco_count;
	public string choco_reward_id = string.Empty;
	public string obnenixReward = string.Empty;

	// tutorial
	public bool isCharacterTutorialDone;
	public bool isPetTutorialDone;
	public bool isPetShopFirstIn;
	public bool isReadyPageFirstIn;
	public bool isPandaShopFirstInTutorialDone;

	// mailbox
	public int numOfNewMessage;
	public bool messageBlocked;
	/// <summary>
	/// Starts as an empty list, so a newly made or cleared record can be enumerated at once.
	/// </summary>
	public List<MessageInfo> messageList = new List<MessageInfo>();
}
