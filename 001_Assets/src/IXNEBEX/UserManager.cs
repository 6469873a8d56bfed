/*
 * Manages the local player's account and progress through static methods on a lazily created
 * singleton. The singleton holds two things: the level-to-EXP table and the last-sync record.
 * Player fields themselves are read and written on LCSocialPlatform.myUserInfo. Account creation
 * fills that object with starting values, sets a sync baseline and saves. EXP changes walk the EXP
 * table to apply level-ups and rewards. ParseUserFromResponse copies server hashtable keys into a
 * UserInfo and reconciles energy against the sync baseline. Tutorial flags travel as comma-joined
 * tokens, kept both on the user and in a pending sync string. The remaining classes are plain data
 * records for pandas, pets, gamble items, recharge, titles and EXP levels.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using WELROFEN;

namespace IXNEBEX
{
	#region UserManager
	
	/// <summary>
	/// Static facade: callers never hold an instance, and every member that touches the private
	/// fields goes through CheckInit first.
	/// </summary>
	public class UserManager
	{
		/// <summary>
		/// Created on first use by CheckInit and never replaced afterwards, so the EXP list and
		/// sync info live for the whole run.
		/// </summary>
		private static UserManager instance = null;
		
		private UserManager() { }
		
		/// <summary>
		/// Any static member reading userEXPList or userLastSyncInfo must call this first,
		/// otherwise the first access would dereference a null instance.
		/// </summary>
		private static void CheckInit()
		{
			if (instance == null) instance = new UserManager();
		}
		
		/// <summary>
		/// Routed through Get/Set so CheckInit runs. Callers below change fields on the returned
		/// object in place, and those changes stick to the stored record.
		/// </summary>
		public static UserSyncInfo lastSyncInfo {
			get { return GetLastSyncInfo(); }
			set { SetLastSyncInfo(value); }
		}

		public static UserSyncInfo GetLastSyncInfo()
		{ CheckInit();	return instance.userLastSyncInfo; }
		
		public static void SetLastSyncInfo(UserSyncInfo userSyncInfo)
		{ CheckInit();	instance.userLastSyncInfo = userSyncInfo; }
		
		/// <summary>
		/// Replaces the record with a new one instead of null, so later reads such as
		/// lastSyncInfo.newTutorialStatus still have an object to read.
		/// </summary>
		public static void ClearSyncInfo()
		{ CheckInit();	instance.userLastSyncInfo = new UserSyncInfo(); }
		
		public static void ClearEXPInfo()
		{ CheckInit();	instance.userEXPList.Clear(); }
		
		/// <summary>
		/// Appends without checking for duplicates. GetEXPInfo returns the earliest entry with a
		/// matching lv, so a second entry for the same level is never found unless ClearEXPInfo
		/// runs first.
		/// </summary>
		public static void SetEXPInfo(UserEXPInfo expInfo)
		{ CheckInit();	instance.userEXPList.Add(expInfo); }
		
		/// <summary>
		/// List.Find returns null when no entry has this lv; SetUserEXP and ArrangeUserFromLevel
		/// depend on the table covering every level they look up.
		/// </summary>
		public static UserEXPInfo GetEXPInfo(int level)
		{ CheckInit();	return instance.userEXPList.Find(delegate(UserEXPInfo obj) { if (obj.lv == level) return true; return false; }); }
		
		/// <summary>
		/// Rescanned on every read. It starts at 0, so an empty table gives 0 and negative lv
		/// values never count; a table with levels 1 to 30 gives 30.
		/// </summary>
		public static int maxLevel {
			get {
				CheckInit();
				int _maxLevel = 0;
				foreach (UserEXPInfo expInfo in instance.userEXPList)
				{
					_maxLevel = Mathf.Max(_maxLevel, expInfo.lv);
				}
				return _maxLevel;
			}
		}

        /// <summary>
        /// Prefixes keep the two ID sources apart. Device IDs are upper-cased, so device ID "ab12"
        /// becomes "D_AB12" and Facebook ID "123" becomes "F_123".
        /// </summary>
        public static string GetUserIDFromFacebookID(string facebookID) { CheckInit(); return "F_" + facebookID; }
        public static string GetUserIDFromDeviceID(string deviceID) { CheckInit(); return "D_" + deviceID.ToUpper(); }

        /// <summary>
        /// Null unless LCFacebook is both initialised and logged in; callers must handle the null.
        /// </summary>
        public static string userIDFromFacebook {
            get
            {
                CheckInit();
                if (LCFacebook.isInit && LCFacebook.isLogin) return GetUserIDFromFacebookID(LCFacebook.userID);
                return null;
            }
        }
        public static string userIDFromDevice {
            get
            {
                CheckInit();
                string userID = GetUserIDFromDeviceID(SystemInfo.deviceUniqueIdentifier);
                return userID;
            }
        }

        /// <summary>
        /// Uses the Facebook user name as the nickname; the ID comes from userIDFromFacebook.
        /// </summary>
        public static void CreateFacebookAccount()
        { CheckInit(); CreateFacebookAccount(LCFacebook.userName); }

        /// <summary>
        /// Passes the device-derived ID as the nickname, so the nickname equals a string like
        /// "D_AB12".
        /// </summary>
        public static void CreateDeviceAccount()
        { CheckInit(); CreateDeviceAccount(userIDFromDevice); }

        /// <summary>
        /// When Facebook is not logged in, userIDFromFacebook is null and CreateAccount receives a
        /// null user ID.
        /// </summary>
        public static void CreateFacebookAccount(string userNickname)
        {
            CheckInit();
            string userID = userIDFromFacebook;
            CreateAccount(userID, userNickname);
        }

        public static void CreateDeviceAccount(string userNickname)
        {
            CheckInit();
            string userID = userIDFromDevice;
            CreateAccount(userID, userNickname);
        }
        
        /// <summary>
        /// Replaces LCSocialPlatform.myUserInfo with a fresh UserInfo at level 1 with 5 of 5
        /// energy, picks the score-0 badge, resets the sync baseline, sets every pet to level 7 and
        /// saves. Any previous local user data in that object is discarded.
        /// </summary>
        public static void CreateAccount(string userID, string userNickname)
        {
            CheckInit();

            LCSocialPlatform.myUserInfo = new UserInfo();
            LCSocialPlatform.myUserInfo.userId = userID;
            LCSocialPlatform.myUserInfo.userName = userNickname;
            LCSocialPlatform.myUserInfo.level = 1;
            LCSocialPlatform.myUserInfo.maxEnergy = 5;  // initEnergyMax;
            LCSocialPlatform.myUserInfo.currentEnergy = 5;  // initEnergyMax;
            // Setting is in minutes and the interval in seconds: 8 minutes gives 480, and the
            // first regen is due 480 seconds after now.
            LCSocialPlatform.myUserInfo.EnergyRegenInterval = SettingManager.GetRechargeEnergyTime() * 60; // (min->sec)
            LCSocialPlatform.myUserInfo.nextEnergyTimestamp = LCTimeHelper.currentTimestamp + LCSocialPlatform.myUserInfo.EnergyRegenInterval;
            
            // Title for a score of 0. If none is found, the badge fields keep UserInfo's defaults.
            SettingTitleDataInfo titleDataInfo = SettingManager.GetTitleDataInfoFromScore(0);
            if (titleDataInfo != null)
            {
                LCSocialPlatform.myUserInfo.badgeAssetName = titleDataInfo.assetName;
                Debug.Log("UserManager.CreateAccount : titleDataInfo.titleName = " + titleDataInfo.titleName);

                // The title is tried as a numeric text ID first. If int.Parse or the text lookup
                // throws for any reason, the raw title string becomes the badge name.
                try // titleDataInfo.titleName == "string ID"
                { LCSocialPlatform.myUserInfo.badgeName = PandaUITextMesh.GetText(int.Parse(titleDataInfo.titleName)); }
                catch
                {	// titleDataInfo.titleName == "normal string"
                    Debug.Log("UserManager.CreateAccount : Badge Name set incorectly");
                    LCSocialPlatform.myUserInfo.badgeName = titleDataInfo.titleName;
                }
            }

            // Must run after myUserInfo is filled, because lastSyncEnergy and lastSyncLevel are
            // copied from it (5 and 1 here). A new record also clears pending tutorial tokens.
            lastSyncInfo = new UserSyncInfo();
            lastSyncInfo.lastSyncTimestamp = LCTimeHelper.currentTimestamp;
            lastSyncInfo.lastSceneSelectorEnterdTimestamp = LCTimeHelper.currentTimestamp;
            lastSyncInfo.lastSyncEnergy = LCSocialPlatform.myUserInfo.maxEnergy;
            lastSyncInfo.lastSyncLevel = LCSocialPlatform.myUserInfo.level;    // = minLevel
            
            // Every pet in DiscoPandaGamePlatform.petList is set to level 7 at account creation.
            foreach (PETINFO petInfo in DiscoPandaGamePlatform.petList)
            { PetManager.SetPetLevel(petInfo, 7); }    // initPetLevel

            // Persists after all fields are set, so the saved state is the complete new account.
            DataIOManager.SaveUserAll();
		}

        /// <summary>
        /// Refreshes the regen interval and the min/max EXP bounds for the current level without
        /// changing exp or level, and without granting rewards.
        /// </summary>
        public static void ArrangeUserFromLevel()
        {
            CheckInit();

            // regen time update
            LCSocialPlatform.myUserInfo.EnergyRegenInterval = SettingManager.GetRechargeEnergyTime() * 60;   // (min->sec)

            // get EXP
            UserEXPInfo expInfo = null;
            // Levels at or above the table's top share the top entry's bounds; for example, level
            // 35 with maxLevel 30 reads the level-30 row.
            if (LCSocialPlatform.myUserInfo.level >= maxLevel) expInfo = GetEXPInfo(maxLevel);
            else expInfo = GetEXPInfo(LCSocialPlatform.myUserInfo.level);

            // A missing entry, such as an empty table where maxLevel is 0, leaves the previous
            // minExp and maxExp unchanged.
            if (expInfo != null)
            {
                LCSocialPlatform.myUserInfo.minExp = expInfo.expMin;
                LCSocialPlatform.myUserInfo.maxExp = expInfo.expMax;
            }
        }
        
        /// <summary>
        /// The one-argument overloads grant level-up rewards; AddUserEXP adds to the current exp
        /// and hands the total to SetUserEXP.
        /// </summary>
        public static void AddUserEXP(int addEXP)
        { CheckInit(); AddUserEXP(addEXP, false); }

        public static void AddUserEXP(int addEXP, bool isIgnoreLevelUpReward)
        { CheckInit(); SetUserEXP(LCSocialPlatform.myUserInfo.exp + addEXP, isIgnoreLevelUpReward); }
        
        public static void SetUserEXP(int exp)
        { CheckInit(); SetUserEXP(exp, false); }

        /// <summary>
        /// Sets exp to an absolute value and climbs levels while exp reaches the current level's
        /// expMax. Example: level 3 (expMax 100), level 4 (expMax 250), level 5 (expMax 400), exp
        /// 300 gives level 5 with 2 levels gained. Levels never go down here.
        /// </summary>
        public static void SetUserEXP(int exp, bool isIgnoreLevelUpReward)
        {
            CheckInit();

            // Despite the name, this counts levels gained during this call, not the previous
            // level.
            int prevLevel = 0;
            int prevExp = LCSocialPlatform.myUserInfo.exp;
            // The loop looks this up again before using it, so only the loop's final lookup
            // matters.
            UserEXPInfo levelupExpInfo = GetEXPInfo(LCSocialPlatform.myUserInfo.level);
            // level check
            bool isLevelup = false;
            // One level per pass, stopping at maxLevel. Every level reached needs a table entry,
            // since expMax is read without a null check. When the loop ends, levelupExpInfo is the
            // final level's row.
            do {
                isLevelup = false;
                levelupExpInfo = GetEXPInfo(LCSocialPlatform.myUserInfo.level);
                if (exp >= levelupExpInfo.expMax && LCSocialPlatform.myUserInfo.level < maxLevel) {
                    LCSocialPlatform.myUserInfo.level++;
                    prevLevel++;
                    isLevelup = true;
                }
            } while (isLevelup);

            // exp is stored as given, even past expMax at the top level. Bounds and scoreBonus
            // come from the final level's row.
            LCSocialPlatform.myUserInfo.isLevelUp = false;
            LCSocialPlatform.myUserInfo.exp = exp;
            LCSocialPlatform.myUserInfo.minExp = levelupExpInfo.expMin;
            LCSocialPlatform.myUserInfo.maxExp = levelupExpInfo.expMax;

            LCSocialPlatform.myUserInfo.isLevelUp = false;
            LCSocialPlatform.myUserInfo.score_bonus = levelupExpInfo.scoreBonus;
            // Level-up bonuses are zeroed on every call, so a later call with no level-up clears
            // flags and bonuses left by an earlier one.
            LCSocialPlatform.myUserInfo.score_bonus_levelup = 0;
            LCSocialPlatform.myUserInfo.cashBonus = 0;
            LCSocialPlatform.myUserInfo.coinBonus = 0;

            // Rewards apply only when at least one level was gained and rewards aren't ignored.
            // The amount comes from the final level's row once, so gaining two levels grants a
            // single reward. Energy is refilled to at least maxEnergy, and energy already above
            // the maximum is kept.
            if (!isIgnoreLevelUpReward && prevLevel > 0)
            {
                LCSocialPlatform.myUserInfo.isLevelUp = true;
                if (levelupExpInfo.rewardType == "cash") LCSocialPlatform.myUserInfo.cashBonus = levelupExpInfo.rewardAmount;
                LCSocialPlatform.myUserInfo.score_bonus_levelup = levelupExpInfo.scoreBonus;
                LCSocialPlatform.myUserInfo.currentEnergy = Mathf.Max(LCSocialPlatform.myUserInfo.currentEnergy, LCSocialPlatform.myUserInfo.maxEnergy);

                if(levelupExpInfo.rewardType == "cash ") LCSocialPlatform.myUserInfo.cashBonus = levelupExpInfo.rewardAmount;
                else if (levelupExpInfo.rewardType == "coin") LCSocialPlatform.myUserInfo.coinBonus = levelupExpInfo.rewardAmount;
            }
        }
        
        
        /// <summary>
        /// Plain static fields outside the singleton, so no CheckInit is needed; nothing in this
        /// class resets them.
        /// </summary>
        private static bool isUserFirstFacebookLogin = false;
        public static bool isFirstFacebookLogin {
            get { return isUserFirstFacebookLogin; }
            set { isUserFirstFacebookLogin = value; }
        }

        private static bool isUserFacebookLogin = false;
        public static bool isFacebookLogin {
            get { return isUserFacebookLogin; }
            set { isUserFacebookLogin = value; }
        }

        /// <summary>
        /// Joins the set flags in a fixed order with commas. Character and pet-shop done gives
        /// "CharTutoOK,PetShop1stIn"; no flags gives an empty string.
        /// </summary>
        public static string ParseTutorialStatusToString()
        {
            string tutorialStatusString = string.Empty;

            if (LCSocialPlatform.myUserInfo.isCharacterTutorialDone) tutorialStatusString += (!string.IsNullOrEmpty(tutorialStatusString) ? "," : string.Empty) + "CharTutoOK";
            if (LCSocialPlatform.myUserInfo.isPetTutorialDone) tutorialStatusString += (!string.IsNullOrEmpty(tutorialStatusString) ? "," : string.Empty) + "PetTutoOK";
            if (LCSocialPlatform.myUserInfo.isPetShopFirstIn) tutorialStatusString += (!string.IsNullOrEmpty(tutorialStatusString) ? "," : string.Empty) + "PetShop1stIn";
            if (LCSocialPlatform.myUserInfo.isReadyPageFirstIn) tutorialStatusString += (!string.IsNullOrEmpty(tutorialStatusString) ? "," : string.Empty) + "ReadyPage1stIn";
            if (LCSocialPlatform.myUserInfo.isPandaShopFirstInTutorialDone) tutorialStatusString += (!string.IsNullOrEmpty(tutorialStatusString) ? "," : string.Empty) + "PandaShop1stIn";

            return tutorialStatusString;
        }
        
        /// <summary>
        /// Only sets flags to true and never clears one. Unknown or empty tokens are ignored, and a
        /// null or empty string does nothing, so the flags stay true across repeated parses.
        /// </summary>
        public static void ParseTutorialStatusFromString(string tutorialStatusString)
        {
            if (!string.IsNullOrEmpty(tutorialStatusString))
            {
                string[] statusString = tutorialStatusString.Split(',');
                foreach (string status in statusString)
                {
                    if (status == "CharTutoOK") LCSocialPlatform.myUserInfo.isCharacterTutorialDone = true;
                    else if (status == "PetTutoOK") LCSocialPlatform.myUserInfo.isPetTutorialDone = true;
                    else if (status == "PetShop1stIn") LCSocialPlatform.myUserInfo.isPetShopFirstIn = true;
                    else if (status == "ReadyPage1stIn") LCSocialPlatform.myUserInfo.isReadyPageFirstIn = true;
                    else if (status == "PandaShop1stIn") LCSocialPlatform.myUserInfo.isPandaShopFirstInTutorialDone = true;
                }
            }
        }
        
        /// <summary>
        /// Combines the current flags with the pending tokens. Flags added through
        /// AddNewTutorialStatusForSync appear in both, for example "PetTutoOK,PetTutoOK"; the
        /// parser above tolerates repeats.
        /// </summary>
        public static string GetCurrentTutorialStatusForSync()
        {
            string tutorialStatusString = ParseTutorialStatusToString();    // query from user info;
            tutorialStatusString += (!string.IsNullOrEmpty(tutorialStatusString) ? "," : string.Empty) + lastSyncInfo.newTutorialStatus;  // query from query when user all sync;
            return tutorialStatusString;
        }
        
        /// <summary>
        /// All arguments are nullable and default to null, so callers name only what changed. Only
        /// true has an effect; false and null are ignored.
        /// </summary>
        public static void AddNewTutorialStatusForSync(bool? isCharacterTutorialDone = null, bool? isPetTutorialDone = null, bool? isPetShopFirstIn = null, bool? isReadyPageFirstIn = null, bool? isPandaShopFirstInTutorialDone = null)
        {
            if (isCharacterTutorialDone == true)
            {
                LCSocialPlatform.myUserInfo.isCharacterTutorialDone = true; // query to user info
                lastSyncInfo.newTutorialStatus += (!string.IsNullOrEmpty(lastSyncInfo.newTutorialStatus) ? "," : string.Empty) + "CharTutoOK";    // query to user sync info
            }
            if (isPetTutorialDone == true)
            {
                LCSocialPlatform.myUserInfo.isPetTutorialDone = true;   // query to user info
                lastSyncInfo.newTutorialStatus += (!string.IsNullOrEmpty(lastSyncInfo.newTutorialStatus) ? "," : string.Empty) + "PetTutoOK";   // query to user sync info    
            }
            if (isPetShopFirstIn == true)
            {
                LCSocialPlatform.myUserInfo.isPetShopFirstIn = true;    // query to user info
                lastSyncInfo.newTutorialStatus += (!string.IsNullOrEmpty(lastSyncInfo.newTutorialStatus) ? "," : string.Empty) + "PetShop1stIn"; // query to user sync info
            }
            if (isReadyPageFirstIn == true)
            {
                LCSocialPlatform.myUserInfo.isReadyPageFirstIn = true;  // query to user info
                lastSyncInfo.newTutorialStatus += (!string.IsNullOrEmpty(lastSyncInfo.newTutorialStatus) ? "," : string.Empty) + "ReadyPage1stIn";   // query to user sync info
            }
            if (isPandaShopFirstInTutorialDone == true)
            {
                LCSocialPlatform.myUserInfo.isPandaShopFirstInTutorialDone = true;  // query to user info
                lastSyncInfo.newTutorialStatus += (!string.IsNullOrEmpty(lastSyncInfo.newTutorialStatus) ? "," : string.Empty) + "PandaShop1stIn"; // query to user sync info
            }
            
            // Set whenever any pending tokens exist, including ones left from earlier calls.
            // Nothing here sets it back to false.
            if (!string.IsNullOrEmpty(lastSyncInfo.newTutorialStatus))
            { lastSyncInfo.isChangedTutorialStatus = true; }

            // Saves on every call so pending tokens survive until the next full sync.
            DataIOManager.SaveUserAll(); // save to query when sync for reduce connection
        }
        
        /// <summary>
        /// Finds the score of the entry directly before the player in RankingList, when that score
        /// is strictly higher. int.MaxValue means none was found: that covers lists of 2 or fewer
        /// entries, the player listed first, a tie, or the player absent. Example: scores [900,
        /// 700, 500] with the player at index 2 gives 700.
        /// </summary>
        public static void CheckRankingStatus()
        {
            GameManager.higherRankScore = int.MaxValue;

            if (LCSocialPlatform.RankingList != null && LCSocialPlatform.RankingList.Count > 2)
            {
                for (int i = 0; i < LCSocialPlatform.RankingList.Count; i++)
                {
                    if (LCSocialPlatform.RankingList[i].userId == LCSocialPlatform.myUserInfo.userId && i - 1 >= 0 &&
                        LCSocialPlatform.RankingList[i - 1].score > LCSocialPlatform.RankingList[i].score)
                    {
                        GameManager.higherRankScore = LCSocialPlatform.RankingList[i - 1].score;
                    }
                }
            }
        }
        
        /// <summary>
        /// Overloads default isForcedApplyEnergy to false and, when no user is given, parse into a
        /// new UserInfo.
        /// </summary>
        public static UserInfo ParseUserFromResponse(Hashtable userTable)
        { return ParseUserFromResponse(userTable, false); }
        public static UserInfo ParseUserFromResponse(Hashtable userTable, bool isForcedApplyEnergy)
        {
            UserInfo user = new UserInfo();
            return ParseUserFromResponse(userTable, ref user, isForcedApplyEnergy);
        }

        public static UserInfo ParseUserFromResponse(Hashtable userTable, ref UserInfo user)
        { return ParseUserFromResponse(userTable, ref user, false); }

        /// <summary>
        /// Copies each key only when it is present and its string form is non-empty, so missing
        /// keys keep the user's existing values. Numeric keys go through int.Parse, so a
        /// non-numeric value throws and leaves the earlier fields already set. Returns null if
        /// either argument is null.
        /// </summary>
        public static UserInfo ParseUserFromResponse(Hashtable userTable, ref UserInfo user, bool isForcedApplyEnergy)
        {
            if (user == null || userTable == null) return null;

            // userID
            if (userTable["id"] != null && userTable["id"].ToString() != string.Empty)
            { user.userId = userTable["id"].ToString(); }

            // userNickName
            if (userTable["nickname"] != null && userTable["nickname"].ToString() != string.Empty)
            { user.userName = userTable["nickname"].ToString(); }

            // userMaxEnergy
            if (userTable["energy_max"] != null && userTable["energy_max"].ToString() != string.Empty)
            { user.maxEnergy = int.Parse(userTable["energy_max"].ToString()); }

            //userCurrentEnergy
            if (userTable["energy"] != null && userTable["energy"].ToString() != string.Empty)
            {
                Debug.Log("UserManager.ParseUserFromResponse : userTable[\"energy\"] = " + userTable["energy"].ToString());
                // energy_max is parsed above, so this comparison uses the server maximum when it
                // is sent. The server value replaces local energy only when either side is above
                // max (for example, max 5, last sync 7, server 3), when both are above max and
                // differ, or when forced. With max 5, last sync 4 and server 3, local energy is
                // kept.
                int onLineEnergy = int.Parse(userTable["energy"].ToString());
                // when item is used && apply higher one between local or on-line energy
                // or there is isForcedApplyEnergy command
                if (lastSyncInfo.lastSyncEnergy > user.maxEnergy && onLineEnergy > user.maxEnergy && lastSyncInfo.lastSyncEnergy != onLineEnergy ||
                    lastSyncInfo.lastSyncEnergy > user.maxEnergy && onLineEnergy <= user.maxEnergy ||
                    lastSyncInfo.lastSyncEnergy <= user.maxEnergy && onLineEnergy > user.maxEnergy ||
                    isForcedApplyEnergy)
                {	user.currentEnergy = onLineEnergy; }
                // The baseline always becomes the server value, even when local energy was kept,
                // so the next comparison starts from what the server last reported.
                lastSyncInfo.lastSyncEnergy = onLineEnergy;
            }

            // userLevel
            if (userTable["level"] != null && userTable["level"].ToString() != string.Empty)
            { user.level = int.Parse(userTable["level"].ToString()); }

            // userExp, minExp, maxExp
            if (userTable["exp"] != null && userTable["exp"].ToString() != string.Empty)
            { user.exp = int.Parse(userTable["exp"].ToString()); }
            // Bounds are taken from the server as-is; no level-up logic runs here.
            if (userTable["exp_min"] != null && userTable["exp_min"].ToString() != string.Empty)
            { user.minExp = int.Parse(userTable["exp_min"].ToString()); }
            if (userTable["exp_max"] != null && userTable["exp_max"].ToString() != string.Empty)
            { user.maxExp = int.Parse(userTable["exp_max"].ToString()); }

            // userCash
            if (userTable["cash"] != null && userTable["cash"].ToString() != string.Empty)
            { user.cash = int.Parse(userTable["cash"].ToString()); }
            // userCoin
            if (userTable["coin"] != null && userTable["coin"].ToString() != string.Empty)
            { user.coin = int.Parse(userTable["coin"].ToString()); }

            // not used
            // userSettingPush
            if (userTable["setting_push"] != null && userTable["setting_push"].ToString() != string.Empty) { }

            if (userTable["num_new_messages"] != null && userTable["num_new_messages"].ToString() != string.Empty)
            { user.numOfNewMessage = int.Parse(userTable["num_new_messages"].ToString()); }
            // The same count is written to both the event counter and gameCompleteCount.
            if (userTable["num_game_complete"] != null && userTable["num_game_complete"].ToString() != string.Empty)
            {
                user.EventCount_GamePlayCount = int.Parse(userTable["num_game_complete"].ToString());
                user.gameCompleteCount = int.Parse(userTable["num_game_complete"].ToString());
            }
            if (userTable["num_nudge"] != null && userTable["num_nudge"].ToString() != string.Empty)
            { user.EventCount_NudgeCount = int.Parse(userTable["num_nudge"].ToString()); }
            if (userTable["num_send_energy"] != null && userTable["num_send_energy"].ToString() != string.Empty)
            { user.EventCount_SendGiftCount = int.Parse(userTable["num_send_energy"].ToString()); }
			
            // An unboxing cast: the value must already be a boxed bool, otherwise it throws
            // InvalidCastException.
            if (userTable["purchased"] != null && userTable["purchased"].ToString() != string.Empty)
            { user.purchased = (bool)userTable["purchased"]; }
            if (userTable["free_panda_id"] != null && userTable["free_panda_id"].ToString() != string.Empty)
            { } // not used
            if (userTable["best_perfect_num"] != null && userTable["best_perfect_num"].ToString() != string.Empty)
            { user.allBestPerfect = int.Parse(userTable["best_perfect_num"].ToString()); }
            if (userTable["best_panda_log"] != null && userTable["best_panda_log"].ToString() != string.Empty)
            { user.bestPandaLog = userTable["best_panda_log"].ToString(); }
            if (userTable["best_item_log"] != null && userTable["best_item_log"].ToString() != string.Empty)
            { user.bestItemLog = userTable["best_item_log"].ToString(); }
            if (userTable["num_purchased"] != null && userTable["num_purchased"].ToString() != string.Empty)
            { user.numOfPurchase = int.Parse(userTable["num_purchased"].ToString()); }
            if (userTable["level_firstpurchased"] != null && userTable["level_firstpurchased"].ToString() != string.Empty)
            { user.FirstPurchaseLevel = int.Parse(userTable["level_firstpurchased"].ToString()); }
            if (userTable["num_gamble1"] != null && userTable["num_gamble1"].ToString() != string.Empty)
            { user.numOfGotcha1 = int.Parse(userTable["num_gamble1"].ToString()); }
            if (userTable["num_gamble2"] != null && userTable["num_gamble2"].ToString() != string.Empty)
            { user.numOfGotcha2 = int.Parse(userTable["num_gamble2"].ToString()); }
            if (userTable["lv_up_tk"] != null && userTable["lv_up_tk"].ToString() != string.Empty)
            { user.levelUpTicket = int.Parse(userTable["lv_up_tk"].ToString()); }

            // From here on, fields are written to LCSocialPlatform.myUserInfo, not to user, so
            // parsing any table changes the local player's values.
            if (userTable["exp_value"] != null && userTable["exp_value"].ToString() != string.Empty)
            { LCSocialPlatform.myUserInfo.expReward = int.Parse(userTable["exp_value"].ToString()); }

			if (userTable["point"] != null && userTable["point"].ToString() != string.Empty)
			{ LCSocialPlatform.myUserInfo.highScore = int.Parse(userTable["point"].ToString()); }
			
			if (userTable["all_best_point"] != null && userTable["all_best_point"].ToString() != string.Empty)
			{ LCSocialPlatform.myUserInfo.allBestScore = int.Parse(userTable["all_best_point"].ToString()); }

			if (userTable["image_url"] != null && userTable["image_url"].ToString() != string.Empty)
			{ LCSocialPlatform.myUserInfo.profileUrl = userTable["image_url"].ToString(); }

            // Same fallback as in CreateAccount: a numeric value is treated as a text ID, and
            // anything that throws falls back to the raw string.
            if (userTable["badge_name"] != null && userTable["badge_name"].ToString() != string.Empty)
            {
                try // userInfo.badgeName == "string ID"
                { LCSocialPlatform.myUserInfo.badgeName = PandaUITextMesh.GetText(int.Parse(userTable["badge_name"].ToString())); }
                catch // userInfo.badgeName == "normal string"
                {
                    Debug.Log("UserManager.ParseUserFromResponse : Badge Name set incorectly");
                    LCSocialPlatform.myUserInfo.badgeName = userTable["badge_name"].ToString();
                }
            }

            if (userTable["badge_asset_name"] != null && userTable["badge_asset_name"].ToString() != string.Empty)
            { LCSocialPlatform.myUserInfo.badgeAssetName = userTable["badge_asset_name"].ToString(); }

            if (userTable["num_gamble1_panda"] != null && userTable["num_gamble1_panda"].ToString() != string.Empty)
            { LCSocialPlatform.myUserInfo.numOfPandaGotcha1 = int.Parse(userTable["num_gamble1_panda"].ToString()); }

            if (userTable["num_gamble2_panda"] != null && userTable["num_gamble2_panda"].ToString() != string.Empty)
            { LCSocialPlatform.myUserInfo.numOfPandaGotcha2 = int.Parse(userTable["num_gamble2_panda"].ToString()); }

			if (userTable["point"] != null && userTable["point"].ToString() != string.Empty)
			{ LCSocialPlatform.myUserInfo.highScore = int.Parse(userTable["point"].ToString()); }
			
			if (userTable["all_best_point"] != null && userTable["all_best_point"].ToString() != string.Empty)
			{ LCSocialPlatform.myUserInfo.allBestScore = int.Parse(userTable["all_best_point"].ToString()); }

			// Applied to myUserInfo through the additive parser, so server tokens can set flags
			// but never clear local ones.
			if (userTable["tutorial"] != null && userTable["tutorial"].ToString() != string.Empty)
			{ ParseTutorialStatusFromString(userTable["tutorial"].ToString()); }

            // Returns the same object passed by reference, now updated.
            return user;
        }

        /// <summary>
        /// Level-to-EXP rows, filled through SetEXPInfo and searched by GetEXPInfo and maxLevel.
        /// </summary>
        private List<UserEXPInfo> userEXPList = new List<UserEXPInfo>();
        /// <summary>
        /// Starts as an empty record, so the lastSyncInfo getter never returns null unless null is
        /// assigned through SetLastSyncInfo.
        /// </summary>
        private UserSyncInfo userLastSyncInfo = new UserSyncInfo();
	}

	#endregion

	#region PandaMoreInfo

	/// <summary>
	/// Per-level panda data kept in a list, looked up by pandaLv.
	/// </summary>
	public class PandaMoreInfo
	{
        /// <summary>
        /// Defaults to -1; nothing in this class reads it.
        /// </summary>
        public int expireTime = -1;

        private List<PandaMoreLevelInfo> moreLevelInfoList = new List<PandaMoreLevelInfo>();

        /// <summary>
        /// Linear scan returning the first row with a matching pandaLv, or null when none matches.
        /// </summary>
        public PandaMoreLevelInfo GetLevelInfo(int level)
        {
            PandaMoreLevelInfo levelInfo = null;
            foreach (PandaMoreLevelInfo moreLevelInfo in moreLevelInfoList)
            {
                if (moreLevelInfo.pandaLv == level)
                {
                    levelInfo = moreLevelInfo;
                    break;
                }
            }
            return levelInfo;
        }

        /// <summary>
        /// Appends without checking duplicates; a repeated level is shadowed by the earlier row.
        /// </summary>
        public void SetLevelInfo(PandaMoreLevelInfo moreLevelInfo)
        { moreLevelInfoList.Add(moreLevelInfo); }

        public bool IsContainLevelInfo(int level) { return GetLevelInfo(level) != null; }

        /// <summary>
        /// Both bounds return 0 for an empty list; rows at levels 2, 5 and 3 give a maximum of 5
        /// and a minimum of 2.
        /// </summary>
        public int levelMax {
            get {
                if (moreLevelInfoList.Count <= 0) return 0;
                int _levelMax = int.MinValue;
                foreach (PandaMoreLevelInfo moreLevelInfo in moreLevelInfoList)
                { _levelMax = Mathf.Max(_levelMax, moreLevelInfo.pandaLv); }
                return _levelMax;
            }
        }
        public int levelMin {
            get {
                if (moreLevelInfoList.Count <= 0) return 0;
                int _levelMin = int.MaxValue;
                foreach (PandaMoreLevelInfo moreLevelInfo in moreLevelInfoList)
                { _levelMin = Mathf.Min(_levelMin, moreLevelInfo.pandaLv); }
                return _levelMin;
            }
        }
    }

    #endregion
    
    #region PandaMoreLevelInfo
    
    /// <summary>
    /// Flat record for one panda level. Fields start at -1 or an empty string until filled, and the
    /// three choice type/value/probability groups are kept as separate numbered fields.
    /// </summary>
    public class PandaMoreLevelInfo
	{
        public string pandaID = string.Empty;
        public int pandaLv = -1;
        public string lvUpType = string.Empty;
        public int lvUpValue = -1;
        public string effectType = string.Empty;
        public int effectParam = -1;
        public string choiceType1 = string.Empty;
        public int choiceValue1 = -1;
        public string choiceType2 = string.Empty;
        public int choiceValue2 = -1;
        public string choiceType3 = string.Empty;
        public int choiceValue3 = -1;
        public int choiceProb1 = -1;
        public int choiceProb2 = -1;
        public int choiceProb3 = -1;
        public int attackDamage = -1;
        public int health = -1;
        public int feverDamage = -1;
        public string description = string.Empty;
        public int grade = -1;
    }
    
    #endregion
    
    #region PetGambleCollectionInfo
    
    /// <summary>
    /// Record linking a set of three item IDs to a reward and a repeat reward; int fields default
    /// to 0.
    /// </summary>
    public class PetGambleCollectionInfo
    {
        public int id;
        public string petID = string.Empty;
        public string setName = string.Empty;
        public string setType = string.Empty;
        public int item1stID;
        public int item2ndID;
        public int item3rdID;
        public string rewardType = string.Empty;
        public int rewardValue;
        public string rewardAgainType = string.Empty;
        public int rewardAgainValue;
    }

    #endregion
    
    #region PetGambleItemInfo
    
    /// <summary>
    /// Record for one gamble item; string fields start empty and int fields at 0.
    /// </summary>
    public class PetGambleItemInfo
    {
        public int id;
        public int itemID;
        public string petID = string.Empty;
        public string type = string.Empty;
        public string itemName = string.Empty;
        public string itemDesc = string.Empty;
        public string assetName = string.Empty;
        public int limit;
        public string itemType = string.Empty;
        public int amount;
    }

    #endregion
    
    #region PetMoreInfo

    /// <summary>
    /// Per-level pet data keyed by level in a dictionary, plus per-chance prices with and without a
    /// panda.
    /// </summary>
    public class PetMoreInfo
	{
		public int expireTime = -1;

        private Dictionary<int, PetMoreLevelInfo> moreLevelInfoDictionary = new Dictionary<int, PetMoreLevelInfo>();
		/// <summary>
		/// Reading a missing level inserts and returns a blank PetMoreLevelInfo. With levels {1,
		/// 2}, reading this[5] makes levelMax 5 and IsContainLevelInfo(5) true afterwards.
		/// </summary>
		public PetMoreLevelInfo this[int level] {
			get { if (!moreLevelInfoDictionary.ContainsKey (level)) moreLevelInfoDictionary[level] = new PetMoreLevelInfo (); return moreLevelInfoDictionary[level]; }
			set { moreLevelInfoDictionary[level] = value; }
		}

		public int chance1stPrice = -1;
		public int chance2ndPrice = -1;
		public int chance3rdPrice = -1;
		public int chance1stPriceWithPanda = -1;
		public int chance2ndPriceWithPanda = -1;
		public int chance3rdPriceWithPanda = -1;
		
		/// <summary>
		/// Computed from the dictionary keys, so they include levels created by indexer reads; both
		/// return 0 when there are no keys.
		/// </summary>
		public int levelMax { get { if (moreLevelInfoDictionary.Keys.Count <= 0) return 0; int _levelMax = int.MinValue; foreach (int _key in moreLevelInfoDictionary.Keys) _levelMax = Mathf.Max (_levelMax, _key); return _levelMax; } }
		public int levelMin { get { if (moreLevelInfoDictionary.Keys.Count <= 0) return 0; int _levelMin = int.MaxValue; foreach (int _key in moreLevelInfoDictionary.Keys) _levelMin = Mathf.Min (_levelMin, _key); return _levelMin; } }
		
		/// <summary>
		/// Goes through the indexer, so asking for a missing level also adds it.
		/// </summary>
		public PetMoreLevelInfo GetMoreLeveInfo(int level) { return this[level]; }
		public void SetMoreLevelInfo(int level, PetMoreLevelInfo moreLevelInfo) { this[level] = moreLevelInfo; }
		/// <summary>
		/// ContainsKey does not insert, but it returns true once a level has been read through the
		/// indexer.
		/// </summary>
		public bool IsContainLevelInfo(int level) { return moreLevelInfoDictionary.ContainsKey (level); }
	}
	
    #endregion
    
    #region PetMoreLevelInfo

    /// <summary>
    /// Record for one pet level; strings start empty and ints at 0.
    /// </summary>
    public class PetMoreLevelInfo
	{
		public string id = string.Empty;
		public int petLv;
		public string resourceType = string.Empty;
		public int cost;
		public string rewardType = string.Empty;
		public int petParam;
		public int expMin;
		public int expMax;
		public int expValue;
		public int rewardAmount;
		public string loseRewardType = string.Empty;
		public int loseRewardAmount;
		public int pvpPetParam;
		public int pvpCost;
	}

	#endregion

	#region SettingRechargeBaseInfo & SettingRechargeInfo

	/// <summary>
	/// Recharge setting record; fields start at -1 or an empty string.
	/// </summary>
	public class SettingRechargeBaseInfo
	{
		public int id = -1;
        public string type = string.Empty;
		public int coolTime = -1;
        public string rewardType = string.Empty;
		public int rewardAmount = -1;
		public int limit = -1;
	}

	/// <summary>
	/// Adds no members to its base.
	/// </summary>
	public class SettingRechargeInfo : SettingRechargeBaseInfo
	{
	}

    #endregion
    
    #region SettingTitleDataInfo

    /// <summary>
    /// Title or badge row. CreateAccount reads assetName and titleName, where titleName may be a
    /// numeric text ID or a plain name.
    /// </summary>
    public class SettingTitleDataInfo
	{
		public int textID = -1;
        public int minWin = -1;
		public int maxWin = -1;
        public string assetName = string.Empty;
        public string rewardType = string.Empty;
        public int rewardValue = -1;
        public string titleName = string.Empty;
        public int minScore = -1;
        public int maxScore = -1;
        
        /// <summary>
        /// Looked up from textID on every read, not cached.
        /// </summary>
        public string name { get { return LocaleTextManager.GetLocalText(textID); } }
    }

    #endregion
    
    #region UserEXPInfo

    /// <summary>
    /// One EXP table row. SetUserEXP levels up when exp reaches expMax and grants rewardAmount when
    /// rewardType is "coin" or "cash".
    /// </summary>
    public class UserEXPInfo
    {
        public int lv = -1;
        public int expMin = -1;
        public int expMax = -1;
        public int scoreBonus = -1;
        public string rewardType = string.Empty;
        public int rewardAmount = -1;

        /// <summary>
        /// Not read by UserManager.
        /// </summary>
        public int coinValue = -1;
        public double coinRewardPercent = 0.0;
        public int expValue = -1;
    }

    #endregion
}
