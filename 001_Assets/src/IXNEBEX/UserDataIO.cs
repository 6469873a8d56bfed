/*
 * Converts game data to and from sheet-style tables, where a table is a list of Hashtable rows
 * keyed by column header. The EXP table is only read here: each row becomes a UserEXPInfo that is
 * handed to UserManager. The User table has one row. ParseUserDataToTable builds it from
 * LCSocialPlatform.myUserInfo and UserManager.lastSyncInfo, and ApplyUserDataFromTable reads it
 * into fresh objects that replace both. The private key classes hold the column headers, so both
 * directions look up the same strings.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;

namespace IXNEBEX
{
	public class UserDataIO
	{
		public const string SHEETNAME_EXP = "EXP";
		public const string SHEETNAME_USER = "User";

		private UserDataIO() {}

		//---------------------------- EXP ----------------------------

		private class BaseEXPKeyVer1
		{
			/// <summary>
			/// Each value is a column header of the EXP sheet, and every row is looked up by these
			/// strings. A row without one of these columns gives a null cell for that field,
			/// because a Hashtable lookup of a missing key returns null.
			/// </summary>
			public string lv = "Lv";
			public string expMin = "ExpMin";
			public string expMax = "ExpMax";
			public string scoreBonus = "ScoreBonus";
			public string rewardType = "RewardType";
			public string rewardAmount = "RewardAmount";
			public string coinValue = "CoinValue";
			public string coinRewardPercent = "CoinRewardPercent";
			public string expValue = "ExpValue";
		}

		/// <summary>
		/// Calls UserManager.ClearEXPInfo once, then SetEXPInfo for each kept row, in list order.
		/// It returns whether UserManager.maxLevel is above zero afterwards, not how many rows were
		/// used. tableList must be non-null, or the foreach fails after ClearEXPInfo has already
		/// run.
		/// </summary>
		public static bool LoadBaseEXPFromTable(List<Hashtable> tableList)
		{
			BaseEXPKeyVer1 key = new BaseEXPKeyVer1();

			UserManager.ClearEXPInfo();

			foreach (Hashtable hash in tableList)
			{
				// A fresh object for each row, so no value carries over from the previous row.
				UserEXPInfo expInfo = new UserEXPInfo();

				LCStringParser.ParseToInt(ref expInfo.lv, hash[key.lv]);
				LCStringParser.ParseToInt(ref expInfo.expMin, hash[key.expMin]);
				LCStringParser.ParseToInt(ref expInfo.expMax, hash[key.expMax]);
				LCStringParser.ParseToInt(ref expInfo.scoreBonus, hash[key.scoreBonus]);
				LCStringParser.ParseToString(ref expInfo.rewardType, hash[key.rewardType]);
				LCStringParser.ParseToInt(ref expInfo.rewardAmount, hash[key.rewardAmount]);
				LCStringParser.ParseToInt(ref expInfo.coinValue, hash[key.coinValue]);
				LCStringParser.ParseToDouble(ref expInfo.coinRewardPercent, hash[key.coinRewardPercent]);
				LCStringParser.ParseToInt(ref expInfo.expValue, hash[key.expValue]);

				// A row with a negative Lv is dropped without stopping the load: Lv -1 is skipped
				// and the next row is still read.
				if (expInfo.lv < 0)
				{
					continue;
				}

				UserManager.SetEXPInfo(expInfo);
			}

			return UserManager.maxLevel > 0;
		}

		/// <summary>
		/// Header of the level column, read from the same key class that LoadBaseEXPFromTable uses,
		/// so the two stay in step if the column is renamed.
		/// </summary>
		public static string baseEXPFirstKey
		{
			get {
				BaseEXPKeyVer1 key = new BaseEXPKeyVer1();
				return key.lv;
			}
		}

		//---------------------------- User ----------------------------

		private class UserKeyVer1
		{
			/// <summary>
			/// Column headers of the one-row User sheet. Every public string field here is a lookup
			/// key for both methods below. Through reflection in ParseUserDataToTable, each one is
			/// also an entry of sortOrderList, so a new field becomes a listed column even before
			/// any code fills it.
			/// </summary>
			public string userID = "UserID";
			public string userName = "UserName";
			public string userFirstName = "UserFirstName";
			public string profileUrl = "ProfileURL";
			public string level = "Level";
			public string exp = "EXP";
			public string coin = "Coin";
			public string cash = "Cash";
			public string levelUpTicket = "LevelUpTicket";
			public string energy = "Energy";
			public string energyMax = "EnergyMax";
			public string nextEnergyTimestamp = "NextEnergyTimestamp";
			public string score = "Score";
			public string highScore = "HighScore";
			public string allBestScore = "AllBestScore";
			public string allBestPerfect = "AllBestPerfect";
			public string bestItemLog = "BestItemLog";
			public string bestPandaLog = "BestPandaLog";
			public string pandaID = "PandaID";
			public string badgeName = "BadgeName";
			public string badgeAssetName = "BadgeAssetName";
			public string clanID = "ClanID";
			public string clanName = "ClanName";
			public string clanProfileUrl = "ClanProfileURL";
			public string gameCompleteCount = "GameCompleteCount";
			public string gamePlayCount = "GamePlayCount";
			public string inviteCount = "InviteCount";
			public string gotcha1Count = "Gotcha1Count";
			public string gotcha2Count = "Gotcha2Count";
			public string pandaGotcha1Count = "PandaGotcha1Count";
			public string pandaGotcha2Count = "PandaGotcha2Count";
			public string purchaseCount = "PurchaseCount";
			public string purchased = "Purchased";
			public string firstPurchaseLevel = "FirstPurchaseLevel";
			public string chocoCount = "ChocoCount";
			public string messageBlocked = "MessageBlocked";
			public string tutorial = "Tutorial";
			public string pvpWinningStreak = "PvPWinningStreak";
			public string pvpBestStreak = "PvPBestStreak";
			public string hasSeenPvpTut = "HasSeenPvPTut";
			// last sync
			public string lastSyncTimestamp = "LastSyncTimestamp";
			public string lastSceneSelectorEnterdTimestamp = "LastSceneSelectorEnterdTimestamp";
			public string lastSyncEnergy = "LastSyncEnergy";
			public string lastSyncLevel = "LastSyncLevel";
			public string gameCompleteCountDelta = "GameCompleteCountDelta";
			public string newTutorialStatus = "NewTutorialStatus";
			public string isChangedTutorialStatus = "IsChangedTutorialStatus";
			public string pandaNewSelected = "PandaNewSelected";
		}

		/// <summary>
		/// Builds the User table from the live player and sync state: userTableList gets one row
		/// and sortOrderList gets the column headers. Returns false when
		/// LCSocialPlatform.myUserInfo is null.
		/// </summary>
		public static bool ParseUserDataToTable(out List<Hashtable> userTableList, out List<string> sortOrderList)
		{
			// Both out lists are created first, so on the false return below the caller gets empty
			// lists, not null.
			userTableList = new List<Hashtable>();
			sortOrderList = new List<string>();

			UserInfo user = LCSocialPlatform.myUserInfo;
			UserSyncInfo syncInfo = UserManager.lastSyncInfo;

			UserKeyVer1 key = new UserKeyVer1();

			if (user == null)
			{
				LCDebug.LogWarning("UserDataIO.ParseUserDataToTable : No User Info !!!");
				return false;
			}
			// A missing sync record is not an error. A new UserSyncInfo is used, so the sync
			// columns are written with its defaults: timestamps "0", counts 0, empty strings and
			// false.
			if (syncInfo == null)
			{
				syncInfo = new UserSyncInfo();
			}

			Hashtable hash = new Hashtable();

			// Free-text and URL fields go through ParseEncryptSpecialCharacters, and
			// ApplyUserDataFromTable decrypts the same set: user ID, names, URLs, logs, badge name
			// and clan name. A field added to one side needs the matching call on the other.
			// PandaID, BadgeAssetName and ClanID stay raw on both sides.
			hash[key.userID] = LCStringParser.ParseEncryptSpecialCharacters(user.userId);
			hash[key.userName] = LCStringParser.ParseEncryptSpecialCharacters(user.userName);
			hash[key.userFirstName] = LCStringParser.ParseEncryptSpecialCharacters(user.userFirstName);
			hash[key.profileUrl] = LCStringParser.ParseEncryptSpecialCharacters(user.profileUrl);
			// Numbers and bools go into the row as the values themselves, not as text.
			hash[key.level] = user.level;
			hash[key.exp] = user.exp;
			hash[key.coin] = user.coin;
			hash[key.cash] = user.cash;
			hash[key.levelUpTicket] = user.levelUpTicket;
			hash[key.energy] = user.currentEnergy;
			hash[key.energyMax] = user.maxEnergy;
			// Timestamps are doubles written in the "R" round-trip format, so the text has enough
			// digits to parse back to the same double on load.
			hash[key.nextEnergyTimestamp] = user.nextEnergyTimestamp.ToString("R");
			hash[key.score] = user.score;
			hash[key.highScore] = user.highScore;
			hash[key.allBestScore] = user.allBestScore;
			hash[key.allBestPerfect] = user.allBestPerfect;
			hash[key.bestItemLog] = LCStringParser.ParseEncryptSpecialCharacters(user.bestItemLog);
			hash[key.bestPandaLog] = LCStringParser.ParseEncryptSpecialCharacters(user.bestPandaLog);
			hash[key.pandaID] = user.pandaID;
			hash[key.badgeName] = LCStringParser.ParseEncryptSpecialCharacters(user.badgeName);
			hash[key.badgeAssetName] = user.badgeAssetName;
			hash[key.clanID] = user.clanID;
			hash[key.clanName] = LCStringParser.ParseEncryptSpecialCharacters(user.clanName);
			hash[key.clanProfileUrl] = LCStringParser.ParseEncryptSpecialCharacters(user.clanProfileUrl);
			hash[key.gameCompleteCount] = user.gameCompleteCount;
			// The GamePlayCount and InviteCount columns hold the EventCount_ fields, and the
			// reading side maps them back to those same fields.
			hash[key.gamePlayCount] = user.EventCount_GamePlayCount;
			hash[key.inviteCount] = user.EventCount_InviteCount;
			hash[key.gotcha1Count] = user.numOfGotcha1;
			hash[key.gotcha2Count] = user.numOfGotcha2;
			hash[key.pandaGotcha1Count] = user.numOfPandaGotcha1;
			hash[key.pandaGotcha2Count] = user.numOfPandaGotcha2;
			hash[key.purchaseCount] = user.numOfPurchase;
			hash[key.purchased] = user.purchased;
			hash[key.firstPurchaseLevel] = user.FirstPurchaseLevel;
			hash[key.chocoCount] = user.choco_count;
			hash[key.messageBlocked] = user.messageBlocked;
			// The tutorial column comes from UserManager's state rather than from user.
			// ApplyUserDataFromTable hands it back through ParseTutorialStatusFromString.
			hash[key.tutorial] = UserManager.ParseTutorialStatusToString();
			hash[key.pvpWinningStreak] = user.pvpWinningStreak;
			hash[key.pvpBestStreak] = user.pvpBestStreak;
			hash[key.hasSeenPvpTut] = user.hasSeenPvpTut;

			hash[key.lastSyncTimestamp] = syncInfo.lastSyncTimestamp.ToString("R");
			hash[key.lastSceneSelectorEnterdTimestamp] = syncInfo.lastSceneSelectorEnterdTimestamp.ToString("R");
			hash[key.lastSyncEnergy] = syncInfo.lastSyncEnergy;
			hash[key.lastSyncLevel] = syncInfo.lastSyncLevel;
			hash[key.gameCompleteCountDelta] = syncInfo.gameCompleteCountDelta;
			hash[key.newTutorialStatus] = syncInfo.newTutorialStatus;
			hash[key.isChangedTutorialStatus] = syncInfo.isChangedTutorialStatus;
			hash[key.pandaNewSelected] = syncInfo.pandaNewSelected;

			// The User table has exactly one row, and ApplyUserDataFromTable reads only index 0.
			userTableList.Add(hash);

			// GetFields() lists the public instance fields of UserKeyVer1, and each header string
			// is appended in the order GetFields gives. The list includes the sync columns. A
			// field that is not a string would add null through the "as" cast.
			foreach (System.Reflection.FieldInfo field in typeof(UserKeyVer1).GetFields())
			{
				sortOrderList.Add(field.GetValue(key) as string);
			}

			return true;
		}

		/// <summary>
		/// Reads row 0 into a new UserInfo and UserSyncInfo. Only if the row has a user ID does it
		/// replace LCSocialPlatform.myUserInfo and UserManager.lastSyncInfo with them and restore
		/// the tutorial status. Extra rows are ignored.
		/// </summary>
		public static bool ApplyUserDataFromTable(List<Hashtable> userTableList)
		{
			// Null or empty input returns false before any global state is touched.
			if (userTableList == null || userTableList.Count <= 0)
			{
				LCDebug.LogWarning("UserDataIO.ApplyUserDataFromTable : No User Row !!!");
				return false;
			}

			UserKeyVer1 key = new UserKeyVer1();
			Hashtable hash = userTableList[0];

			// Built fresh and installed only at the end, so the early return for a missing ID
			// leaves the current player as it was. Any UserInfo field without a column keeps what
			// new UserInfo() gives it.
			UserInfo user = new UserInfo();
			// isSyncedHomeInThis, isSyncedSyncInThis and isSyncedTopRankingInThis have no column,
			// so after a load they hold their false defaults.
			UserSyncInfo syncInfo = new UserSyncInfo();

			LCStringParser.ParseToString(ref user.userId, hash[key.userID]);
			// The ID is checked in its stored, still-encoded form. If parsing leaves it null or
			// empty, the whole row is rejected.
			if (string.IsNullOrEmpty(user.userId))
			{
				LCDebug.LogWarning("UserDataIO.ApplyUserDataFromTable : No User ID !!!");
				return false;
			}
			user.userId = LCStringParser.ParseDecryptSpecialCharacters(user.userId);

			LCStringParser.ParseToString(ref user.userName, hash[key.userName]);
			LCStringParser.ParseToString(ref user.userFirstName, hash[key.userFirstName]);
			LCStringParser.ParseToString(ref user.profileUrl, hash[key.profileUrl]);
			LCStringParser.ParseToInt(ref user.level, hash[key.level]);
			LCStringParser.ParseToInt(ref user.exp, hash[key.exp]);
			LCStringParser.ParseToInt(ref user.coin, hash[key.coin]);
			LCStringParser.ParseToInt(ref user.cash, hash[key.cash]);
			LCStringParser.ParseToInt(ref user.levelUpTicket, hash[key.levelUpTicket]);
			LCStringParser.ParseToInt(ref user.currentEnergy, hash[key.energy]);
			LCStringParser.ParseToInt(ref user.maxEnergy, hash[key.energyMax]);
			LCStringParser.ParseToDouble(ref user.nextEnergyTimestamp, hash[key.nextEnergyTimestamp]);
			LCStringParser.ParseToInt(ref user.score, hash[key.score]);
			LCStringParser.ParseToInt(ref user.highScore, hash[key.highScore]);
			LCStringParser.ParseToInt(ref user.allBestScore, hash[key.allBestScore]);
			LCStringParser.ParseToInt(ref user.allBestPerfect, hash[key.allBestPerfect]);
			LCStringParser.ParseToString(ref user.bestItemLog, hash[key.bestItemLog]);
			LCStringParser.ParseToString(ref user.bestPandaLog, hash[key.bestPandaLog]);
			LCStringParser.ParseToString(ref user.pandaID, hash[key.pandaID]);
			LCStringParser.ParseToString(ref user.badgeName, hash[key.badgeName]);
			LCStringParser.ParseToString(ref user.badgeAssetName, hash[key.badgeAssetName]);
			LCStringParser.ParseToString(ref user.clanID, hash[key.clanID]);
			LCStringParser.ParseToString(ref user.clanName, hash[key.clanName]);
			LCStringParser.ParseToString(ref user.clanProfileUrl, hash[key.clanProfileUrl]);
			LCStringParser.ParseToInt(ref user.gameCompleteCount, hash[key.gameCompleteCount]);
			LCStringParser.ParseToInt(ref user.EventCount_GamePlayCount, hash[key.gamePlayCount]);
			LCStringParser.ParseToInt(ref user.EventCount_InviteCount, hash[key.inviteCount]);
			LCStringParser.ParseToInt(ref user.numOfGotcha1, hash[key.gotcha1Count]);
			LCStringParser.ParseToInt(ref user.numOfGotcha2, hash[key.gotcha2Count]);
			LCStringParser.ParseToInt(ref user.numOfPandaGotcha1, hash[key.pandaGotcha1Count]);
			LCStringParser.ParseToInt(ref user.numOfPandaGotcha2, hash[key.pandaGotcha2Count]);
			LCStringParser.ParseToInt(ref user.numOfPurchase, hash[key.purchaseCount]);
			LCStringParser.ParseToBool(ref user.purchased, hash[key.purchased]);
			LCStringParser.ParseToInt(ref user.FirstPurchaseLevel, hash[key.firstPurchaseLevel]);
			LCStringParser.ParseToInt(ref user.choco_count, hash[key.chocoCount]);
			LCStringParser.ParseToBool(ref user.messageBlocked, hash[key.messageBlocked]);
			LCStringParser.ParseToInt(ref user.pvpWinningStreak, hash[key.pvpWinningStreak]);
			LCStringParser.ParseToInt(ref user.pvpBestStreak, hash[key.pvpBestStreak]);
			LCStringParser.ParseToBool(ref user.hasSeenPvpTut, hash[key.hasSeenPvpTut]);

			// After decryption a null becomes an empty string, so these eight text fields are not
			// null once loaded.
			user.userName = LCStringParser.ParseDecryptSpecialCharacters(user.userName) ?? string.Empty;
			user.userFirstName = LCStringParser.ParseDecryptSpecialCharacters(user.userFirstName) ?? string.Empty;
			user.profileUrl = LCStringParser.ParseDecryptSpecialCharacters(user.profileUrl) ?? string.Empty;
			user.bestItemLog = LCStringParser.ParseDecryptSpecialCharacters(user.bestItemLog) ?? string.Empty;
			user.bestPandaLog = LCStringParser.ParseDecryptSpecialCharacters(user.bestPandaLog) ?? string.Empty;
			user.badgeName = LCStringParser.ParseDecryptSpecialCharacters(user.badgeName) ?? string.Empty;
			user.clanName = LCStringParser.ParseDecryptSpecialCharacters(user.clanName) ?? string.Empty;
			user.clanProfileUrl = LCStringParser.ParseDecryptSpecialCharacters(user.clanProfileUrl) ?? string.Empty;
			// hasClan has no column of its own and is derived from ClanID: an empty ClanID gives
			// false.
			user.hasClan = string.IsNullOrEmpty(user.clanID) == false;
			// Level is at least 1: a stored 0 or -3 becomes 1, while 7 stays 7.
			user.level = Mathf.Max(1, user.level);

			LCStringParser.ParseToDouble(ref syncInfo.lastSyncTimestamp, hash[key.lastSyncTimestamp]);
			LCStringParser.ParseToDouble(ref syncInfo.lastSceneSelectorEnterdTimestamp, hash[key.lastSceneSelectorEnterdTimestamp]);
			LCStringParser.ParseToInt(ref syncInfo.lastSyncEnergy, hash[key.lastSyncEnergy]);
			LCStringParser.ParseToInt(ref syncInfo.lastSyncLevel, hash[key.lastSyncLevel]);
			LCStringParser.ParseToInt(ref syncInfo.gameCompleteCountDelta, hash[key.gameCompleteCountDelta]);
			LCStringParser.ParseToString(ref syncInfo.newTutorialStatus, hash[key.newTutorialStatus]);
			LCStringParser.ParseToBool(ref syncInfo.isChangedTutorialStatus, hash[key.isChangedTutorialStatus]);
			LCStringParser.ParseToString(ref syncInfo.pandaNewSelected, hash[key.pandaNewSelected]);

			// The new objects replace the global ones only here, after every user and sync column
			// has been read.
			LCSocialPlatform.myUserInfo = user;
			UserManager.lastSyncInfo = syncInfo;

			// The tutorial status is read last, into a local string that starts empty, and is
			// passed to UserManager after the new user and sync info are in place.
			string tutorialStatus = string.Empty;
			LCStringParser.ParseToString(ref tutorialStatus, hash[key.tutorial]);
			UserManager.ParseTutorialStatusFromString(tutorialStatus);

			return true;
		}
	}
}
