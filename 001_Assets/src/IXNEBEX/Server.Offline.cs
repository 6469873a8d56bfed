using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using WELROFEN;

namespace IXNEBEX
{
	public partial class Server
	{
		/// <summary>
		/// The game rules that run on the device (the player's data is kept in the user files and sent by User.Sync).
		/// Each call changes the local data and calls back at once with LCRestAPIResultType.Success and an answer table
		/// shaped like the server's ("status" plus the changed values), www and returnString being null.
		/// </summary>
		public class Offline
		{
			private Offline() { }

			private static void CallBack(LCRestAPIResultCallback callback, Hashtable returnTable)
			{
				if (callback != null) callback(LCRestAPIResultType.Success, null, null, returnTable);
			}

			private static Hashtable NewAnswer(string status)
			{
				Hashtable returnTable = new Hashtable();
				returnTable["status"] = status;
				return returnTable;
			}

			#region Puzzle
			public class Puzzle
			{
				private Puzzle() { }

				private static List<PETINFO> playingPetList = new List<PETINFO>();

				/// <summary>
				/// Starts a normal (original) game: takes one energy, counts the use of each pet taken into the game
				/// (the third pet bought with morePetID counts as a third-choice use), and answers "success_game_play".
				/// </summary>
				public static void StartOriginalMode(LCRestAPIResultCallback callback, string morePetID, params PETINFO[] pets)
				{
					// When energy is zero the game still starts; nothing is taken and the timer is
					// left as it is.
					UserInfo me = LCSocialPlatform.myUserInfo;

					// energy
					if (me.currentEnergy > 0)
					{
						// Below the maximum the regen timer already runs. Only a use from full
						// starts it, one interval from now.
						if (me.currentEnergy >= me.maxEnergy)
						{
							me.nextEnergyTimestamp = LCTimeHelper.currentTimestamp + me.EnergyRegenInterval;
						}
						me.currentEnergy--;
					}

					// pets (the last game's stay joined until the next start, for its result)
					foreach (PETINFO pet in DiscoPandaGamePlatform.petList)
						pet.isJoinedGame = false;
					// The list from the last game is kept until here because CompleteOriginalMode
					// reads it for rewards and the best-score log.
					playingPetList.Clear();
					if (pets != null)
					{
						foreach (PETINFO pet in pets)
						{
							// A null pet or a pet passed twice is skipped, so each pet is counted
							// once per game.
							if (pet == null || playingPetList.Contains(pet)) continue;
							playingPetList.Add(pet);

							pet.isJoinedGame = true;
							pet.useCount++;
							// When the last free use is spent, the pet stops being free.
							if (pet.isFree && pet.freeUseCount > 0)
							{
								pet.freeUseCount--;
								if (pet.freeUseCount <= 0)
								{
									pet.isFree = false;
									pet.freeUse = false;
								}
							}
							if (string.IsNullOrEmpty(morePetID) == false && pet.id == morePetID)
							{
								// The third-choice count stops at 2; for example 2 stays 2.
								pet.thirdChoiceUsedCount = Mathf.Min(pet.thirdChoiceUsedCount + 1, 2);
							}
						}
					}

					PANDAINFO panda = PandaManager.GetSelectedPanda();
					// With no selected panda the id becomes empty, not null.
					me.pandaID = (panda != null) ? panda.id : string.Empty;

					Hashtable player = new Hashtable();
					player["energy"] = me.currentEnergy;
					player["energy_max"] = me.maxEnergy;
					// The remaining time is never negative. A timestamp already passed gives 0.
					player["remain_time"] = Math.Max(0, me.nextEnergyTimestamp - LCTimeHelper.currentTimestamp);
					// This counts the started game; gameCompleteCount is only raised when the game
					// is completed.
					player["num_game_play"] = me.gameCompleteCount + 1;

					Hashtable returnTable = NewAnswer("success_game_play");
					returnTable["player"] = player;
					CallBack(callback, returnTable);
				}

				/// <summary>
				/// Ends a normal game with the puzzle's score and perfect count: the score with the level's score bonus
				/// becomes myUserInfo.score; the week's best (highScore), the best ever (allBestScore, title) and the best
				/// perfect count are raised; the level's coin and exp rewards are given (level up, level-up reward); the
				/// pets of the game get their exp; the game counts go up. Answers "success_game_complete" with player{…}.
				/// </summary>
				public static void CompleteOriginalMode(LCRestAPIResultCallback callback, int score, int perfectCount)
				{
					UserInfo me = LCSocialPlatform.myUserInfo;
					UserEXPInfo expInfo = UserManager.GetEXPInfo(me.level);
					int preLevel = me.level;

					// score
					me.pandaScoreBonus = 0;
					me.pandaExpBonus = 0;
					me.pandaCoinBonus = 0;
					me.cashBonusPanda = 0;
					// Without exp info for the level, the last score_bonus is kept. A negative
					// bonus counts as 0.
					int scoreBonus = (expInfo != null) ? Mathf.Max(0, expInfo.scoreBonus) : Mathf.Max(0, me.score_bonus);
					me.score_bonus = scoreBonus;
					// This uses integer math. Score 1234 with bonus 15 gives 1234 + 18510 / 100 =
					// 1234 + 185 = 1419.
					int point = score + score * scoreBonus / 100;
					me.score = point;
					me.containCurrentGameHighScore = point;

					// An equal score is not a new record.
					me.newRecord = point > me.highScore;
					if (me.newRecord) me.highScore = point;

					bool isNewAllBest = point > me.allBestScore;
					if (isNewAllBest)
					{
						me.allBestScore = point;
						// The pet log is empty when the game was not started with
						// StartOriginalMode or its list was already cleared.
						me.bestPandaLog = me.pandaID ?? string.Empty;
						List<string> petIDs = new List<string>();
						foreach (PETINFO pet in playingPetList) petIDs.Add(pet.id);
						me.bestItemLog = string.Join(",", petIDs.ToArray());
					}
					if (perfectCount > me.allBestPerfect) me.allBestPerfect = perfectCount;

					// title (badge) from the best score
					me.isNewBadge = false;
					me.badgeRewardType = REWARDTYPE.NONE;
					me.badgeRewardValue = 0;
					SettingTitleDataInfo titleInfo = SettingManager.GetTitleDataInfoFromScore(me.allBestScore);
					// The title follows the best-ever score and changes only when its asset
					// differs from the current one.
					if (titleInfo != null && titleInfo.assetName != me.badgeAssetName)
					{
						// The first title ever set, or one reached without a new best in this
						// game, is not marked new and gives no reward.
						me.isNewBadge = isNewAllBest && string.IsNullOrEmpty(me.badgeAssetName) == false;
						me.badgeAssetName = titleInfo.assetName;
						int titleTextID = 0;
						// A numeric title name is a text ID. Any other name is shown as it is.
						me.badgeName = int.TryParse(titleInfo.titleName, out titleTextID) ? PandaUITextMesh.GetText(titleTextID) : titleInfo.titleName;
						if (me.isNewBadge && titleInfo.rewardValue > 0)
						{
							me.badgeRewardValue = titleInfo.rewardValue;
							// For any other reward type, badgeRewardValue is set but the type
							// stays NONE and nothing is given.
							if (titleInfo.rewardType == "cash") { me.badgeRewardType = REWARDTYPE.CASH; me.cash += titleInfo.rewardValue; }
							else if (titleInfo.rewardType == "coin") { me.badgeRewardType = REWARDTYPE.COIN; me.coin += titleInfo.rewardValue; }
							else if (titleInfo.rewardType == "energy") { me.badgeRewardType = REWARDTYPE.ENERGY; me.currentEnergy += titleInfo.rewardValue; }
						}
					}

					// coin & exp
					int coinReward = 0;
					int expReward = 0;
					me.coinRewardPercent = 0f;
					if (expInfo != null)
					{
						me.coinRewardPercent = (float)expInfo.coinRewardPercent;
						// Coin 10 with 5 percent of point 1419 gives 10 + (int)70.95 = 80.
						coinReward = Mathf.Max(0, expInfo.coinValue) + (int)(point * expInfo.coinRewardPercent / 100.0);
						expReward = Mathf.Max(0, expInfo.expValue);
					}
					// Pet rewards are added even without exp info for the level. Negative pet
					// rewards are ignored.
					foreach (PETINFO pet in playingPetList)
					{
						if (pet.rewardCoin > 0) coinReward += pet.rewardCoin;
						if (pet.rewardExp > 0) expReward += pet.rewardExp;
					}
					me.coinReward = coinReward;
					me.expReward = expReward;
					me.coin += coinReward;

					UserEXPInfo lastExpInfo = UserManager.GetEXPInfo(UserManager.maxLevel);
					if (UserManager.GetEXPInfo(me.level) != null && lastExpInfo != null)
					{
						// the exp stays below the last level's maximum (there is no level after it)
						UserManager.SetUserEXP(Mathf.Min(me.exp + expReward, lastExpInfo.expMax - 1));
						if (me.isLevelUp)
						{
							me.cash += Mathf.Max(0, me.cashBonus);
							me.coin += Mathf.Max(0, me.coinBonus);
						}
					}
					else
					{
						// Without an exp table nothing is capped and the level cannot rise.
						me.exp += expReward;
						me.isLevelUp = false;
					}

					// pets
					foreach (PETINFO pet in playingPetList)
						AddPetEXP(pet);
					// Another complete without a new start gives no pet exp and no pet rewards.
					playingPetList.Clear();

					// counts
					me.gameCompleteCount++;
					me.EventCount_GamePlayCount++;
					// User.Sync sends this delta as game_complete_delta, and SetSynced sets it
					// back to 0.
					UserManager.lastSyncInfo.gameCompleteCountDelta++;
					PuzzleManager.playCountInThisGame++;

					Hashtable player = new Hashtable();
					player["levelup"] = me.isLevelUp;
					player["level"] = me.level;
					player["pre_level"] = preLevel;
					player["exp"] = me.exp;
					player["exp_min"] = me.minExp;
					player["exp_max"] = me.maxExp;
					player["exp_value"] = expReward;
					player["cash"] = me.cash;
					player["coin"] = me.coin;
					player["coin_reward"] = coinReward;
					// "point" is the week's best. "best_point" is the score of this game.
					player["point"] = me.highScore;
					player["all_best_point"] = me.allBestScore;
					player["best_point"] = point;
					player["new_record"] = me.newRecord;
					player["new_title"] = me.isNewBadge;
					player["energy"] = me.currentEnergy;
					player["energy_max"] = me.maxEnergy;
					player["num_game_complete"] = me.gameCompleteCount;

					Hashtable returnTable = NewAnswer("success_game_complete");
					returnTable["player"] = player;
					CallBack(callback, returnTable);
				}

				/// <summary>
				/// A pet taken into a game gets its level's exp value; it levels up while its exp reaches the level's maximum.
				/// </summary>
				private static void AddPetEXP(PETINFO pet)
				{
					pet.isLevelUp = false;
					pet.preLevel = pet.level;
					// Pets at level 0 or at their maximum level get no exp.
					if (pet.level <= 0 || pet.level >= pet.maxLevel) return;

					PetMoreInfo moreInfo = PetManager.GetPetMoreInfo(pet.id);
					// Without info for the current level the exp and the arrangement are left
					// unchanged.
					if (moreInfo.IsContainLevelInfo(pet.level) == false) return;

					pet.exp += Mathf.Max(0, moreInfo[pet.level].expValue);
					// Exp is not reduced on a level up, so each expMax is a running total and
					// several levels can be gained at once. Exp 90 + 30 = 120 against maxima 100
					// and 150 moves level 3 to 4. An expMax of 0 or less stops the loop.
					while (pet.level < pet.maxLevel && moreInfo.IsContainLevelInfo(pet.level) && moreInfo[pet.level].expMax > 0 && pet.exp >= moreInfo[pet.level].expMax)
					{
						pet.level++;
						pet.isLevelUp = true;
					}
					PetManager.ArrangePetFromLevel(pet);
				}
			}
			#endregion

			#region Panda
			public class Panda
			{
				private Panda() { }

				/// <summary>
				/// Makes the panda the one that plays ("success_panda_activate"; "failed_panda_locked" when it is not unlocked).
				/// </summary>
				public static void Select(LCRestAPIResultCallback callback, string pandaID)
				{
					bool isSucceed = PandaManager.SelectPanda(pandaID);
					if (isSucceed)
					{
						// The id is stored only on success; the answer carries the asked id either
						// way.
						LCSocialPlatform.myUserInfo.pandaID = pandaID;
					}

					Hashtable returnTable = NewAnswer(isSucceed ? "success_panda_activate" : "failed_panda_locked");
					returnTable["panda_id"] = pandaID;
					CallBack(callback, returnTable);
				}

				/// <summary>
				/// Unlocks the panda whose mission is done (PandaManager.MissionUnlockPanda; the price is not paid when
				/// isDontPayCost). Answers "success_panda_unlock" with player{coin,cash,energy}, or "failed_panda_mission".
				/// </summary>
				public static void MissionUnlockPanda(LCRestAPIResultCallback callback, string pandaID, bool isDontPayCost)
				{
					bool isSucceed = PandaManager.MissionUnlockPanda(pandaID, isDontPayCost);
					if (isSucceed)
					{
						// Every entry with this id is marked.
						foreach (PANDAINFO panda in DiscoPandaGamePlatform.PandaList)
						{
							if (panda.id == pandaID) panda.isAlreadyMissionUnlock = true;
						}
					}

					Hashtable returnTable = NewAnswer(isSucceed ? "success_panda_unlock" : "failed_panda_mission");
					// The player's values are sent back on failure too.
					Hashtable player = new Hashtable();
					player["coin"] = LCSocialPlatform.myUserInfo.coin;
					player["cash"] = LCSocialPlatform.myUserInfo.cash;
					player["energy"] = LCSocialPlatform.myUserInfo.currentEnergy;
					returnTable["player"] = player;
					returnTable["panda_id"] = pandaID;
					CallBack(callback, returnTable);
				}
			}
			#endregion
		}
	}
}
