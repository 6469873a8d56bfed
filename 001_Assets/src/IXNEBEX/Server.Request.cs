using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using WELROFEN;

namespace IXNEBEX
{
	public partial class Server
	{
		/// <summary>
		/// Requests to the game server. Each call sends to the same path as the matching RestAPI call and, when the
		/// status is "success_...", applies the answer as RestAPI's parser for that answer does, then calls back.
		/// </summary>
		public class Request
		{
			private Request() { }

			/// <summary>
			/// RestAPI's parsers apply the server's answers to the local data; the scene object is made when missing.
			/// </summary>
			private static RestAPI parser {
				get {
					// A missing RestAPI is added as a new scene object before singleton is read.
					if (RestAPI.singleton == null) new GameObject("RestAPI").AddComponent<RestAPI>();
					return RestAPI.singleton;
				}
			}

			#region Setting
			public class Setting
			{
				private Setting() { }

				/// <summary>
				/// GET /server/unixtime/ : sets the game clock (LCTimeHelper) to the server's time. The caller checks the status.
				/// </summary>
				public static void SyncTimeWithoutCheckError(LCRestAPIResultCallback callback)
				{
					Send("/server/unixtime/", callback, delegate(Hashtable returnTable) {
						double serverUnixTime = 0;
						// A value that fails to parse, or is 0 or below, leaves the game clock
						// unchanged.
						if (LCStringParser.ParseToDouble(ref serverUnixTime, returnTable["server_unixtime"]) && serverUnixTime > 0)
						{
							LCTimeHelper.SetCustomTimestamp(serverUnixTime);
						}
					});
				}
			}
			#endregion

			#region Data
			public class Data
			{
				private Data() { }

				/// <summary>
				/// GET /gamedata/sheet/hash/ : {"status":"success_gamedata_sheet_hash","assetbundle_version","hash_list":[{"sheet_name","sha_1_digest"}]}
				/// </summary>
				public static void CheckAllSheetWithHash(LCRestAPIResultCallback callback)
				{
					Send("/gamedata/sheet/hash/", callback, delegate(Hashtable returnTable) {
						// Only the version is kept here; the hash list is left for the caller to
						// compare.
						LCStringParser.ParseToString(ref AssetBundleLoader.assetBundleVersion, returnTable["assetbundle_version"]);
					});
				}

				/// <summary>
				/// GET /gamedata/sheet/?sheet_name= : the body is the sheet itself (tab-separated text), saved as is by DataIOManager.
				/// </summary>
				public static void SyncSheetData(LCRestAPIResultCallback callback, string sheetName)
				{
					Hashtable getParameters = NewParameters();
					getParameters["sheet_name"] = sheetName;
					// No parser is given; the sheet body goes to the caller unchanged.
					Send("/gamedata/sheet/", callback, null, getParameters);
				}
			}
			#endregion

			#region User
			public class User
			{
				private User() { }

				/// <summary>
				/// GET (POST with friends) /home/ : RestAPI.Home's parameters plus the local user data (as User.Sync sends it);
				/// the answer is applied by RestAPI.ParsingHome. The friends who play (fids) are the Facebook friends, asked
				/// for first; ParsingHome ranks them and empties friendList, so each Home's answer is read with its own.
				/// </summary>
				public static void Home(LCRestAPIResultCallback callback)
				{
					// The friend list is loaded first so the fids sent match the friends that
					// ParsingHome ranks.
					LCSocialPlatform.LoadFriendList(delegate {
						// This copy is needed because ParsingHome empties friendList.
						List<SocialUserInfo> friends = new List<SocialUserInfo>(LCSocialPlatform.friendList);
						UserInfo me = LCSocialPlatform.myUserInfo;
						Hashtable getParameters = NewParameters();
						getParameters["clanid"] = me.clanID ?? string.Empty;
						getParameters["userscore"] = me.score;
						getParameters["image_url"] = me.profileUrl ?? string.Empty;
						getParameters["clan_img"] = me.clanProfileUrl ?? string.Empty;
						getParameters["clan_name"] = me.clanName ?? string.Empty;
						AddSyncParameters(getParameters);

						Hashtable postParameters = new Hashtable();
						StringBuilder friendIDs = new StringBuilder();
						foreach (SocialUserInfo user in friends)
						{
							// Ids are joined with '|', for example "a|b|c".
							friendIDs.Append((friendIDs.Length > 0 ? "|" : string.Empty) + user.userId);
						}
						// With no friends nothing is posted, and the request goes as a GET.
						if (friendIDs.Length > 0) postParameters["fids"] = friendIDs.ToString();

						Send("/home/", callback, delegate(Hashtable returnTable) {
							// The sent friends are put back before parsing, so each answer is
							// ranked against its own list even after another Home has run.
							LCSocialPlatform.friendList.Clear();
							LCSocialPlatform.friendList.AddRange(friends);
							parser.ParsingHome(ref returnTable);
							// The synced state is set only after the answer is applied, so a
							// failed call keeps the unsent game count.
							SetSynced();
						}, getParameters, postParameters);
					});
				}

				/// <summary>
				/// GET /user/sync/ : sends the local user data; {"status":"success_user_sync","player":{…}}.
				/// </summary>
				public static void Sync(LCRestAPIResultCallback callback)
				{
					Hashtable getParameters = NewParameters();
					AddSyncParameters(getParameters);

					Send("/user/sync/", callback, delegate(Hashtable returnTable) {
						ApplyPlayer(returnTable);
						// This resets the game-complete delta that was just sent.
						SetSynced();
					}, getParameters);
				}

				/// <summary>
				/// GET /user/consume/?cash=&coin= : pays cash and coin at the server; {"status":"success_user_consume","player":{"cash","coin"}},
				/// "failed_cash" / "failed_coin" when short.
				/// </summary>
				public static void Consume(LCRestAPIResultCallback callback, int cash, int coin)
				{
					Hashtable getParameters = NewParameters();
					getParameters["cash"] = cash;
					getParameters["coin"] = coin;

					Send("/user/consume/", callback, delegate(Hashtable returnTable) {
						// The local cash and coin change only when the server answers success.
						ApplyPlayer(returnTable);
					}, getParameters);
				}

				/// <summary>
				/// GET /reset/player/ : "success_reset_player"; the caller removes the user files.
				/// </summary>
				public static void RemoveAccount(LCRestAPIResultCallback callback)
				{
					Send("/reset/player/", callback, null);
				}

				/// <summary>
				/// GET /loadfresca/reward/?eid= : "success_loadfresca_reward", applied by RestAPI.ParsingGetLoadFrescaReward.
				/// </summary>
				public static void GetLoadFrescaReward(LCRestAPIResultCallback callback, int eventID)
				{
					Hashtable getParameters = NewParameters();
					getParameters["eid"] = eventID;

					Send("/loadfresca/reward/", callback, delegate(Hashtable returnTable) {
						parser.ParsingGetLoadFrescaReward(ref returnTable);
					}, getParameters);
				}

				/// <summary>
				/// GET /review/reward/get/?os= : "success_review_reward_get" with the player and the reward, applied by
				/// RestAPI.ParsingGetReviewReward.
				/// </summary>
				public static void GetReviewReward(LCRestAPIResultCallback callback)
				{
					Hashtable getParameters = NewParameters();
					// Every platform other than iPhone, including the editor, is reported as
					// android.
					getParameters["os"] = Application.platform == RuntimePlatform.IPhonePlayer ? "ios" : "android";

					Send("/review/reward/get/", callback, delegate(Hashtable returnTable) {
						parser.ParsingGetReviewReward(ref returnTable);
					}, getParameters);
				}
			}
			#endregion

			#region Purchase
			public class Purchase
			{
				private Purchase() { }

				/// <summary>
				/// POST /cashitems/buy/android/?csid= (form result, sign) : "success_cashitems_buy_android", player{cash}, choco_count.
				/// </summary>
				public static void BuyCashForAndroid(LCRestAPIResultCallback callback, string itemID, string purchaseJSON, string signature)
				{
					Hashtable getParameters = NewParameters();
					getParameters["csid"] = itemID;
					Hashtable postParameters = new Hashtable();
					// Null purchase data is sent as an empty field, not left out.
					postParameters["result"] = purchaseJSON ?? string.Empty;
					postParameters["sign"] = signature ?? string.Empty;

					Send("/cashitems/buy/android/", callback, delegate(Hashtable returnTable) {
						parser.ParsingPurchaseCashItem(ref returnTable);
					}, getParameters, postParameters);
				}

				/// <summary>
				/// GET /cashcoinitems/buy/?ccid= : "success_cashcoinitems_buy", player{cash,coin}; "failed_cash".
				/// </summary>
				public static void BuyCoin(LCRestAPIResultCallback callback, string itemID)
				{
					Hashtable getParameters = NewParameters();
					getParameters["ccid"] = itemID;

					Send("/cashcoinitems/buy/", callback, delegate(Hashtable returnTable) {
						parser.ParsingBuyCoin(ref returnTable);
					}, getParameters);
				}

				/// <summary>
				/// GET /cashenergyitems/buy/?ceid= : "success_cashenergyitems_buy", player{cash,remain_time,energy,energy_max}; "failed_cash".
				/// </summary>
				public static void BuyEnergy(LCRestAPIResultCallback callback, string itemID)
				{
					Hashtable getParameters = NewParameters();
					getParameters["ceid"] = itemID;

					Send("/cashenergyitems/buy/", callback, delegate(Hashtable returnTable) {
						parser.ParsingBuyEnergy(ref returnTable);
					}, getParameters);
				}
			}
			#endregion

			#region Pet
			public class Pet
			{
				private Pet() { }

				/// <summary>
				/// GET /petgamble/buy/?gamble_type= : "success_petgamble_buy", result{…}, player{coin,cash}, new_item{pet}; applied
				/// by RestAPI.ParsingBuyPetGamble (DiscoPandaGamePlatform.gambleResult).
				/// </summary>
				public static void Gamble(LCRestAPIResultCallback callback, string gambleType)
				{
					Hashtable getParameters = NewParameters();
					getParameters["gamble_type"] = gambleType;

					Send("/petgamble/buy/", callback, delegate(Hashtable returnTable) {
						parser.ParsingBuyPetGamble(ref returnTable);
					}, getParameters);
				}

				/// <summary>
				/// GET /petgamble/collection/reward/?iid=&set_type= : "success_petgamble_collection_reward",
				/// player{coin,cash,remain_time,energy,energy_max}, result{reward_type,reward_amount}; one reward of the set is taken.
				/// </summary>
				public static void GambleCollectionReward(LCRestAPIResultCallback callback, string petID, string setType)
				{
					Hashtable getParameters = NewParameters();
					getParameters["iid"] = petID;
					getParameters["set_type"] = setType;

					Send("/petgamble/collection/reward/", callback, delegate(Hashtable returnTable) {
						parser.ParsingGetPetGambleCollectionReward(ref returnTable);

						// The parser does not track the set's reward count. It is lowered here,
						// and canReward turns false when it reaches 0.
						PETGAMBELSETINFO gambleSet = PetManager.GetPetCollectionSet(petID, setType);
						if (gambleSet != null && gambleSet.rewardCount > 0)
						{
							gambleSet.rewardCount--;
							gambleSet.canReward = gambleSet.rewardCount > 0;
						}
					}, getParameters);
				}

				/// <summary>
				/// GET /petgamble/unlock/hiddenlevel/?iid= : "success_unlock_hidden_level", player{coin,cash}, item{pet};
				/// applied by RestAPI.ParsingPetUnlockHiddenLevel.
				/// </summary>
				public static void HiddenLevelUp(LCRestAPIResultCallback callback, string petID)
				{
					Hashtable getParameters = NewParameters();
					getParameters["iid"] = petID;

					Send("/petgamble/unlock/hiddenlevel/", callback, delegate(Hashtable returnTable) {
						parser.ParsingPetUnlockHiddenLevel(ref returnTable);

						PETINFO pet = PetManager.GetPetFromID(petID);
						if (pet != null)
						{
							// The flag is set before the pet is arranged, so the arrangement sees
							// the unlocked hidden level.
							pet.isUnlockHiddenLevel = true;
							PetManager.ArrangePetFromLevel(pet);
						}
					}, getParameters);
				}
			}
			#endregion

			#region Panda
			public class Panda
			{
				private Panda() { }

				/// <summary>
				/// GET /pandagamble/buy/?gamble_type= : "success_pandagamble_buy", reward_*, player{coin,cash,lv_up_tk}, panda{id,level,…};
				/// applied by RestAPI.ParsingBuyPandaGamble (DiscoPandaGamePlatform.gamblePandaResult). The won panda keeps its
				/// base data and takes the answer's level.
				/// </summary>
				public static void Gamble(LCRestAPIResultCallback callback, string gambleType)
				{
					Hashtable getParameters = NewParameters();
					getParameters["gamble_type"] = gambleType;

					Send("/pandagamble/buy/", callback, delegate(Hashtable returnTable) {
						// This copy is taken before the parse so the won panda's old object, with
						// its base data, can be put back.
						List<PANDAINFO> pandaList = new List<PANDAINFO>(DiscoPandaGamePlatform.PandaList);
						parser.ParsingBuyPandaGamble(ref returnTable);

						Hashtable pandaTable = returnTable["panda"] as Hashtable;
						if (pandaTable != null && pandaTable["id"] != null)
						{
							string pandaID = pandaTable["id"].ToString();
							// Entries are matched by index, which assumes the parse keeps the list
							// order. Both counts bound the loop in case the length changed.
							for (int i = 0; i < pandaList.Count && i < DiscoPandaGamePlatform.PandaList.Count; i++)
							{
								if (pandaList[i].id == pandaID) DiscoPandaGamePlatform.PandaList[i] = pandaList[i];
							}
							ApplyPandaLevel(pandaID, returnTable, 1);
						}
					}, getParameters);
				}

				/// <summary>
				/// GET /panda/unlock/?pandaid=[&fast=1][&marketing_sale=true] : "success_panda_unlock", player{coin,cash,energy}, panda{id,level,…}.
				/// </summary>
				public static void Unlock(LCRestAPIResultCallback callback, string pandaID, bool isFast, bool isMarketingSale)
				{
					Hashtable getParameters = NewParameters();
					getParameters["pandaid"] = pandaID;
					if (isFast) getParameters["fast"] = 1;
					if (isMarketingSale) getParameters["marketing_sale"] = "true";

					Send("/panda/unlock/", callback, delegate(Hashtable returnTable) {
						parser.ParsingPandaUnlock(ref returnTable);
						ApplyPandaLevel(pandaID, returnTable, 1);
					}, getParameters);
				}

				/// <summary>
				/// GET /panda/levelup/?pandaid= : "success_panda_levelup", player{coin,cash}, panda{id,level,…}.
				/// </summary>
				public static void LevelUp(LCRestAPIResultCallback callback, string pandaID)
				{
					Hashtable getParameters = NewParameters();
					getParameters["pandaid"] = pandaID;
					PANDAINFO panda = FindPanda(pandaID);
					// The expected level is taken before sending, from the level at that moment.
					// An unknown panda gives 1. It is used only when the answer has no level.
					int nextLevel = (panda != null ? panda.level : 0) + 1;

					Send("/panda/levelup/", callback, delegate(Hashtable returnTable) {
						parser.ParsingPandaLevelUp(ref returnTable);
						ApplyPandaLevel(pandaID, returnTable, nextLevel);
					}, getParameters);
				}

				/// <summary>
				/// GET /lv_up_tk/use/?target_id=&target_type= : "success_lv_up_tk_use", player{lv_up_tk}, panda{id,level,…} (or skin{…}).
				/// </summary>
				public static void LevelUpTicket(LCRestAPIResultCallback callback, string targetID, string targetType)
				{
					Hashtable getParameters = NewParameters();
					getParameters["target_id"] = targetID;
					getParameters["target_type"] = targetType;
					PANDAINFO panda = FindPanda(targetID);
					int nextLevel = (panda != null ? panda.level : 0) + 1;

					Send("/lv_up_tk/use/", callback, delegate(Hashtable returnTable) {
						parser.ParsingPandaLevelUpTicket(ref returnTable);
						// Skin targets get no local level here.
						if (targetType == "panda") ApplyPandaLevel(targetID, returnTable, nextLevel);
					}, getParameters);
				}
			}
			#endregion

			#region Message
			public class Message
			{
				private Message() { }

				/// <summary>
				/// GET /messages/ : "success_messages", messages[…]; fills myUserInfo.messageList (RestAPI.ParsingGetMessageList).
				/// </summary>
				public static void GetMessageList(LCRestAPIResultCallback callback)
				{
					Send("/messages/", callback, delegate(Hashtable returnTable) {
						parser.ParsingGetMessageList(ref returnTable);
					});
				}

				/// <summary>
				/// GET /mailboxgift/use/?gid= : "success_mailboxgift_use", player{…}.
				/// </summary>
				public static void GetBoxGiftFromMessage(LCRestAPIResultCallback callback, string messageID)
				{
					Hashtable getParameters = NewParameters();
					getParameters["gid"] = messageID;

					Send("/mailboxgift/use/", callback, delegate(Hashtable returnTable) {
						parser.ParsingUseMailBoxGift(ref returnTable);
						// The message is removed only after a successful answer, so it cannot be
						// used again locally.
						RemoveMessage(messageID);
					}, getParameters);
				}

				/// <summary>
				/// GET /energygift/use/?gift_id= : "success_energygift_use", player{…}.
				/// </summary>
				public static void GetEnergyGiftFromMessage(LCRestAPIResultCallback callback, string messageID)
				{
					Hashtable getParameters = NewParameters();
					getParameters["gift_id"] = messageID;

					Send("/energygift/use/", callback, delegate(Hashtable returnTable) {
						parser.ParsingUseEnergyGift(ref returnTable);
						RemoveMessage(messageID);
					}, getParameters);
				}

				/// <summary>
				/// GET /energygift/use/all/ : "success_energygift_use_all", player{…}.
				/// </summary>
				public static void GetAllEnergyGiftFromMessage(LCRestAPIResultCallback callback)
				{
					Send("/energygift/use/all/", callback, delegate(Hashtable returnTable) {
						// Messages are not removed here; the list is left as it is.
						parser.ParsingUseEnergyGift(ref returnTable);
					});
				}

				/// <summary>
				/// GET /energygift/send/?fid=&sender_name=&message= : "success_energy_send", player{num_send_energy}.
				/// </summary>
				public static void SendEnergyGift(LCRestAPIResultCallback callback, string friendID, string message)
				{
					Hashtable getParameters = NewParameters();
					getParameters["fid"] = friendID;
					// Null name or message is sent as an empty string.
					getParameters["sender_name"] = LCSocialPlatform.myUserInfo.userName ?? string.Empty;
					getParameters["message"] = message ?? string.Empty;

					Send("/energygift/send/", callback, delegate(Hashtable returnTable) {
						parser.ParsingSendEnergyGift(ref returnTable);
					}, getParameters);
				}

				private static void RemoveMessage(string messageID)
				{
					// Every message with this id is removed.
					LCSocialPlatform.myUserInfo.messageList.RemoveAll(delegate(MessageInfo info) { return info.id == messageID; });
				}
			}
			#endregion

			#region Apply

			/// <summary>
			/// The local user data that the server keeps for the player (User.Sync and User.Home send it).
			/// </summary>
			private static void AddSyncParameters(Hashtable getParameters)
			{
				UserInfo me = LCSocialPlatform.myUserInfo;
				UserSyncInfo syncInfo = UserManager.lastSyncInfo;

				getParameters["nickname"] = me.userName ?? string.Empty;
				getParameters["level"] = me.level;
				getParameters["exp"] = me.exp;
				getParameters["coin"] = me.coin;
				getParameters["energy"] = me.currentEnergy;
				getParameters["energy_max"] = me.maxEnergy;
				getParameters["point"] = me.highScore;
				getParameters["all_best_point"] = me.allBestScore;
				getParameters["best_perfect_num"] = me.allBestPerfect;
				getParameters["num_game_complete"] = me.gameCompleteCount;
				// This is the count of games completed since the last sync.
				getParameters["game_complete_delta"] = syncInfo.gameCompleteCountDelta;
				getParameters["tutorial"] = UserManager.GetCurrentTutorialStatusForSync();
				getParameters["panda_id"] = PandaManager.GetSelectedPandaID() ?? string.Empty;

				StringBuilder pandas = new StringBuilder();
				foreach (PANDAINFO panda in DiscoPandaGamePlatform.PandaList)
				{
					// Only pandas at level 1 or above are sent, as "id:level" joined with '|', for
					// example "p1:3|p2:1".
					if (panda.level >= 1) pandas.Append((pandas.Length > 0 ? "|" : string.Empty) + panda.id + ":" + panda.level);
				}
				getParameters["pandas"] = pandas.ToString();

				StringBuilder pets = new StringBuilder();
				foreach (PETINFO pet in PetManager.GetAllPetList())
				{
					// Only unlocked pets are sent, as "id:level:exp" joined with '|'.
					if (pet.isUnlocked) pets.Append((pets.Length > 0 ? "|" : string.Empty) + pet.id + ":" + pet.level + ":" + pet.exp);
				}
				getParameters["pets"] = pets.ToString();
			}

			/// <summary>
			/// Called only after a successful Home or Sync. It clears what that call sent: the game
			/// delta, the tutorial change and the new panda selection.
			/// </summary>
			private static void SetSynced()
			{
				UserSyncInfo syncInfo = UserManager.lastSyncInfo;
				syncInfo.isSyncedSyncInThis = true;
				syncInfo.lastSyncTimestamp = LCTimeHelper.currentTimestamp;
				syncInfo.lastSyncLevel = LCSocialPlatform.myUserInfo.level;
				syncInfo.lastSyncEnergy = LCSocialPlatform.myUserInfo.currentEnergy;
				syncInfo.gameCompleteCountDelta = 0;
				syncInfo.newTutorialStatus = string.Empty;
				syncInfo.isChangedTutorialStatus = false;
				syncInfo.pandaNewSelected = string.Empty;
			}

			/// <summary>
			/// Applies answer["player"] (the keys that UserManager.ParseUserFromResponse reads) to myUserInfo.
			/// </summary>
			private static void ApplyPlayer(Hashtable returnTable)
			{
				Hashtable player = returnTable["player"] as Hashtable;
				// An answer without a player table changes nothing.
				if (player == null) return;

				UserManager.ParseUserFromResponse(player, ref LCSocialPlatform.myUserInfo, true);

				double remainTime = 0;
				// Without remain_time the energy timer is left as it is.
				if (LCStringParser.ParseToDouble(ref remainTime, player["remain_time"]))
				{
					LCSocialPlatform.myUserInfo.nextEnergyTickTime = remainTime;
					LCSocialPlatform.myUserInfo.nextEnergyTimestamp = LCTimeHelper.currentTimestamp + remainTime;
				}
			}

			/// <summary>
			/// Returns the first panda with the id, or null.
			/// </summary>
			private static PANDAINFO FindPanda(string pandaID)
			{
				foreach (PANDAINFO panda in DiscoPandaGamePlatform.PandaList)
				{
					if (panda.id == pandaID) return panda;
				}
				return null;
			}

			/// <summary>
			/// Sets the panda's level from answer["panda"]["level"], or to the expected level when the answer has none.
			/// </summary>
			private static void ApplyPandaLevel(string pandaID, Hashtable returnTable, int expectedLevel)
			{
				PANDAINFO panda = FindPanda(pandaID);
				// An id missing from the list is ignored.
				if (panda == null) return;

				int level = expectedLevel;
				Hashtable pandaTable = returnTable["panda"] as Hashtable;
				if (pandaTable != null) LCStringParser.ParseToInt(ref level, pandaTable["level"]);

				// The level is never below 1; an answer of 0 gives 1.
				panda.level = Mathf.Max(1, level);
				PandaManager.ArrangePandaFromLevel(panda, LCSocialPlatform.myUserInfo.level);
			}

			#endregion
		}
	}
}
