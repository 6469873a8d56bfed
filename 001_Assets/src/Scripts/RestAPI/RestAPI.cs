/*
 * Turns decoded server responses, held as Hashtables, into game state for continue gambles, pet
 * gamble collections and their rewards, the contribution ranking, mini notices and panda gamble
 * purchases. Most methods read the "status" string, put a STATUS value in a fresh result table,
 * and for known failure statuses add an "errorCode" from CompressErrorCode. Parsed data is not
 * only returned: it is written straight into shared static state on DiscoPandaGamePlatform,
 * LCSocialPlatform and MiniNoticeMgr, so callers read both the result table and that state.
 * Numbers are read with int.Parse, which throws on malformed text except where a try/catch
 * surrounds it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;


public partial class RestAPI : MonoBehaviour {
	#region parse funcion

	/// <summary>
	/// Reads the player's gamble count, continue gamble rewards and continue count from the
	/// "player" table; the result holds only the status, plus errorCode for non-success statuses.
	/// </summary>
	public Hashtable ParsingGetContinueCount(ref Hashtable datas) {
		// The previous gamble result is discarded at the start of every call, even when the
		// response turns out to be a failure.
		DiscoPandaGamePlatform.gambleResult = new GAMBLERESULT();

		// 處理回應値
		Hashtable result = new Hashtable();

		// A missing or empty status falls through to the final else and yields Fail with no
		// errorCode key.
		if(datas["status"] != null && datas["status"].ToString() != string.Empty) {		
			if(datas["status"].ToString() == "success") {	
				#region Success	
				result.Add("status", STATUS.Success);
				if(datas["player"] != null && datas["player"].ToString() != string.Empty) {
					Hashtable player = datas["player"] as Hashtable;	
					if(player["gamble_count"] != null && player["gamble_count"].ToString() != string.Empty) {
						LCSocialPlatform.myUserInfo.gambleCount = int.Parse(player["gamble_count"].ToString());
					}		
					if(player["gamble_data"] != null && player["gamble_data"].ToString() != string.Empty) {						
						
						// The list is replaced only when gamble_data is present, so a response
						// without it leaves the earlier list in place.
						DiscoPandaGamePlatform.continueGambleData = new List<CONTINUEGAMBLEDATA>();
						// 因為在這裡是用 Array
						ArrayList gambleData = player["gamble_data"] as ArrayList;
						// Each entry's type_id, asset_name, reward_type and reward_amount are read
						// without null checks, so every entry is expected to carry all four.
						for(int i=0; i < gambleData.Count; i++) {
							Hashtable item = gambleData[i] as Hashtable;

							CONTINUEGAMBLEDATA continueData = new CONTINUEGAMBLEDATA();
							continueData.typeId = int.Parse(item["type_id"].ToString());
							continueData.assetName = item["asset_name"].ToString();
							// A reward_type outside these four strings leaves rewardType at the
							// default value of a new CONTINUEGAMBLEDATA.
							if(item["reward_type"].ToString() == "coin") {
								continueData.rewardType = COSTTYPE.COIN;
							}else if(item["reward_type"].ToString() == "cash") {
								continueData.rewardType = COSTTYPE.CASH;
							}else if(item["reward_type"].ToString() == "money") {
								continueData.rewardType = COSTTYPE.MONEY;
							}else if(item["reward_type"].ToString() == "energy") {
								continueData.rewardType = COSTTYPE.ENERGY;
							}
							continueData.rewardAmount = int.Parse(item["reward_amount"].ToString());
							DiscoPandaGamePlatform.continueGambleData.Add(continueData);
						}	
					}		
					// Read independently of gamble_data, so the count updates even when no reward
					// list is sent.
					if(player["continue_count"] != null && player["continue_count"].ToString() != string.Empty) {
						LCSocialPlatform.myUserInfo.continueCount = int.Parse(player["continue_count"].ToString());
					}					
				}
				#endregion
			}else if(datas["status"].ToString() == "failed_auth") {
				result.Add("status", STATUS.FailedAuth);
				// The raw status text, for example "failed_auth", is what gets compressed into the
				// error code.
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
			}else if(datas["status"].ToString() == "on_maintenance") {
				result.Add("status", STATUS.ServerMaintenance);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
			}else {
				result.Add("status", STATUS.Fail);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
		}
		else {
			result.Add("status", STATUS.Fail);
		}
		return result;
	}

	/// <summary>
	/// Handles only the status "success_petgamble_collection"; any other response returns an empty
	/// table with no "status" key. Every top-level key other than "status" names a collection group
	/// whose value is a table of sets.
	/// </summary>
	public Hashtable ParsingGetPetGambleCollection(ref Hashtable datas) {
		// 處理回應値
		Hashtable result = new Hashtable();
		if(datas["status"] != null && datas["status"].ToString() != string.Empty &&
			datas["status"].ToString() == "success_petgamble_collection") {
			result.Add("status", STATUS.Success);
			// Example: {status, "A": {s1: {...}, s2: {...}}} stores petGambleCollectionInfo["A"]
			// as a list of two sets, in Hashtable enumeration order, which is not guaranteed to
			// match server order.
			foreach(string key in datas.Keys) {
				if(key.Equals("status")) {

				} else {
					List<PETGAMBELSETINFO> collectionSetInfo = new List<PETGAMBELSETINFO>();
					Hashtable setInfo = datas[key] as Hashtable;
					foreach(string subKey in setInfo.Keys) {
						PETGAMBELSETINFO collectionRewardInfo = new PETGAMBELSETINFO();
						collectionRewardInfo.itemList = new List<PETGAMBLEITEMINFO>();
						Hashtable subSetInfo = setInfo[subKey] as Hashtable;
						// reward_amount, again_reward_amount, reward_type, again_reward_type,
						// set_name and item1 are read without null checks and must be present in
						// every set.
						collectionRewardInfo.rewardAmount = int.Parse(subSetInfo["reward_amount"].ToString());
						collectionRewardInfo.rewardAmountAgain = int.Parse(subSetInfo["again_reward_amount"].ToString());
						// Only coin, cash and energy are mapped here; any other type leaves the
						// default REWARDTYPE value.
						if(subSetInfo["reward_type"].ToString().Equals("coin")) {
							collectionRewardInfo.rewardType = REWARDTYPE.COIN;
						} else if(subSetInfo["reward_type"].ToString().Equals("cash")) {
							collectionRewardInfo.rewardType = REWARDTYPE.CASH;
						} else if(subSetInfo["reward_type"].ToString().Equals("energy")) {
							collectionRewardInfo.rewardType = REWARDTYPE.ENERGY;
						}
						if(subSetInfo["again_reward_type"].ToString().Equals("coin")) {
							collectionRewardInfo.rewardTypeAgain = REWARDTYPE.COIN;
						} else if(subSetInfo["again_reward_type"].ToString().Equals("cash")) {
							collectionRewardInfo.rewardTypeAgain = REWARDTYPE.CASH;
						} else if(subSetInfo["again_reward_type"].ToString().Equals("energy")) {
							collectionRewardInfo.rewardTypeAgain = REWARDTYPE.ENERGY;
						}
						collectionRewardInfo.setName = subSetInfo["set_name"].ToString();
						if(subSetInfo["can_rewarded"] != null && subSetInfo["can_rewarded"].ToString() != string.Empty) {
							// The direct cast needs a boxed bool; a string such as "true" would
							// throw InvalidCastException.
							collectionRewardInfo.canReward = (bool)subSetInfo["can_rewarded"];
						}
						if(subSetInfo["can_rewarded_count"] != null && subSetInfo["can_rewarded_count"].ToString() != string.Empty) {
							collectionRewardInfo.rewardCount = int.Parse(subSetInfo["can_rewarded_count"].ToString());
						}
						//item1
						PETGAMBLEITEMINFO item = new PETGAMBLEITEMINFO();
						// item1 is required, while item2 and item3 are optional, so each itemList
						// ends up with one to three items.
						Hashtable subItemInfo = subSetInfo["item1"] as Hashtable;
						item.name = subItemInfo["name"].ToString();
						item.assetName = subItemInfo["asset_name"].ToString();
						item.itemId = int.Parse(subItemInfo["item_id"].ToString());
						item.count = int.Parse(subItemInfo["count"].ToString());
						item.levelId = int.Parse(subItemInfo["level_id"].ToString());
						item.setType = subItemInfo["set_type"].ToString();
						item.description = subItemInfo["item_desc"].ToString();
						collectionRewardInfo.itemList.Add(item);
						//item2
						if(subSetInfo["item2"] != null && subSetInfo["item2"].ToString() != string.Empty) {
							item = new PETGAMBLEITEMINFO();
							subItemInfo = subSetInfo["item2"] as Hashtable;
							item.name = subItemInfo["name"].ToString();
							item.assetName = subItemInfo["asset_name"].ToString();
							item.itemId = int.Parse(subItemInfo["item_id"].ToString());
							item.count = int.Parse(subItemInfo["count"].ToString());
							item.levelId = int.Parse(subItemInfo["level_id"].ToString());
							item.setType = subItemInfo["set_type"].ToString();
							item.description = subItemInfo["item_desc"].ToString();
							collectionRewardInfo.itemList.Add(item);
						}
						//item3
						if(subSetInfo["item3"] != null && subSetInfo["item3"].ToString() != string.Empty) {
							item = new PETGAMBLEITEMINFO();
							subItemInfo = subSetInfo["item3"] as Hashtable;
							item.name = subItemInfo["name"].ToString();
							item.assetName = subItemInfo["asset_name"].ToString();
							item.itemId = int.Parse(subItemInfo["item_id"].ToString());
							item.count = int.Parse(subItemInfo["count"].ToString());
							item.levelId = int.Parse(subItemInfo["level_id"].ToString());
							item.setType = subItemInfo["set_type"].ToString();
							item.description = subItemInfo["item_desc"].ToString();
							collectionRewardInfo.itemList.Add(item);
						}
						collectionSetInfo.Add(collectionRewardInfo);
					}
					// Removing first lets a repeat call refresh a group, because Dictionary-style
					// Add throws on a key that already exists.
					if(DiscoPandaGamePlatform.petGambleCollectionInfo.ContainsKey(key)) {
						DiscoPandaGamePlatform.petGambleCollectionInfo.Remove(key);
					}
					DiscoPandaGamePlatform.petGambleCollectionInfo.Add(key, collectionSetInfo);
				}
			}
		}

		return result;
	}
	/// <summary>
	/// Handles only "success_petgamble_collection_reward"; on success it overwrites the player's
	/// coin, cash and energy fields and returns moreReward, rewardAmount and rewardType when they
	/// are sent.
	/// </summary>
	public Hashtable ParsingGetPetGambleCollectionReward(ref Hashtable datas) {
		Hashtable result = new Hashtable();
		if(datas["status"] != null && datas["status"].ToString() != string.Empty &&
			datas["status"].ToString() == "success_petgamble_collection_reward") {
			result.Add("status", STATUS.Success);

			if(datas["player"] != null && datas["player"].ToString() != string.Empty) {
				Hashtable player = datas["player"] as Hashtable;
				// coin, cash, remain_time, energy and energy_max are all parsed unconditionally
				// once "player" is present.
				LCSocialPlatform.myUserInfo.coin = int.Parse(player["coin"].ToString());
				LCSocialPlatform.myUserInfo.cash = int.Parse(player["cash"].ToString());
				LCSocialPlatform.myUserInfo.nextEnergyTickTime = int.Parse(player["remain_time"].ToString());
				LCSocialPlatform.myUserInfo.currentEnergy = int.Parse(player["energy"].ToString());
				LCSocialPlatform.myUserInfo.maxEnergy = int.Parse(player["energy_max"].ToString());
				if(player["more_petgamble"] != null && player["more_petgamble"].ToString() != string.Empty) {
					// The cast requires the value to be a boxed bool.
					result.Add("moreReward", (bool)player["more_petgamble"]);
				}
			}

			if(datas["result"] != null && datas["result"].ToString() != string.Empty) {
				Hashtable rewardResult = datas["result"] as Hashtable;

				if(rewardResult["reward_amount"] != null && rewardResult["reward_amount"].ToString() != string.Empty) {
					result.Add("rewardAmount", int.Parse(rewardResult["reward_amount"].ToString()));
				}
				if(rewardResult["reward_type"] != null && rewardResult["reward_type"].ToString() != string.Empty) {
					// rewardType is returned as the raw server string, not mapped to REWARDTYPE.
					result.Add("rewardType", rewardResult["reward_type"].ToString());
				}
			}
		}

		return result;
	}
	/// <summary>
	/// Has no status check and returns the same datas table it was given; it updates the player's
	/// own score and rebuilds the shared rank list.
	/// </summary>
	public Hashtable ParsingContributeRank(ref Hashtable datas) {
		if(datas["me"] != null && datas["me"].ToString() != string.Empty) {
			Hashtable me = datas["me"] as Hashtable;
			if(me["score"] != null && !string.IsNullOrEmpty(me["score"].ToString())) {
				// A score that fails to parse is ignored, leaving the previous contributeClanPoint
				// unchanged.
				try {
					LCSocialPlatform.myUserInfo.contributeClanPoint = int.Parse(me["score"].ToString());
				} catch {
				}
			}
		}

		// Cleared before "rank" is checked, so a response without "rank" leaves the list empty.
		LCSocialPlatform.contributeRankList.ClearAll();

		if(datas["rank"] != null && datas["rank"].ToString() != string.Empty) {
			ArrayList array = datas["rank"] as ArrayList;

			// The foreach casts each element to Hashtable, so a non-table element throws
			// InvalidCastException.
			foreach(Hashtable item in array) {
				ContributeInfo info = new ContributeInfo();

				if(item["id"] != null && !string.IsNullOrEmpty(item["id"].ToString())) {
					info.id = item["id"].ToString();
				}
				if(item["nickname"] != null && !string.IsNullOrEmpty(item["nickname"].ToString())) {
					info.nickname = item["nickname"].ToString();
				}
				if(item["img_url"] != null && !string.IsNullOrEmpty(item["img_url"].ToString())) {
					info.imageUrl = item["img_url"].ToString();
				}
				if(item["score"] != null && !string.IsNullOrEmpty(item["score"].ToString())) {
					try {
						info.score = int.Parse(item["score"].ToString());
					} catch {
					}
				}
				if(item["point"] != null && !string.IsNullOrEmpty(item["point"].ToString())) {
					try {
						info.point = int.Parse(item["point"].ToString());
					} catch {
					}
				}
				if(item["best_item_log"] != null && !string.IsNullOrEmpty(item["best_item_log"].ToString())) {
					info.BestItemLog = item["best_item_log"].ToString();
				}
				if(item["best_panda_log"] != null && !string.IsNullOrEmpty(item["best_panda_log"].ToString())) {
					info.BestPandaLog = item["best_panda_log"].ToString();
				}
				//Badge name
				if(item["badge_name"] != null && !string.IsNullOrEmpty(item["badge_name"].ToString())) {
					info.BadgeName = item["badge_name"].ToString();
				}
				if(item["remain_time"] != null && !string.IsNullOrEmpty(item["remain_time"].ToString())) {
					info.RemainTime = item["remain_time"].ToString();
				}
				if(item["badge_asset_name"] != null && !string.IsNullOrEmpty(item["badge_asset_name"].ToString())) {
					info.BadgeAssetName = item["badge_asset_name"].ToString();
				}
				//延展性。有不直觀則自動變成false
				if(item["push"] != null && !string.IsNullOrEmpty(item["push"].ToString())) {
					// Any value whose lowercase text contains "t" counts as true: "True" gives
					// true, while "false", "0" and "1" all give false.
					info.Push = item["push"].ToString().ToLower().Contains("t") ? true : false;
				}
				//CanGift
				if(item["can_gift"] != null && !string.IsNullOrEmpty(item["can_gift"].ToString())) {
					info.CanGift = item["can_gift"].ToString().ToLower().Contains("t") ? true : false;
				}
				// The entry is added under info.score, which keeps its default when score is
				// absent or unparsable.
				LCSocialPlatform.contributeRankList.Add(info.score, info);
			}
		}

		return datas;
	}
	/// <summary>
	/// Rebuilds MiniNoticeMgr's notice list from the "mininoti" array; only the success status
	/// "success_mininoti" is handled, otherwise the result is empty and the list is untouched.
	/// </summary>
	private Hashtable ParsingMiniNotice(ref Hashtable datas) {
		Hashtable result = new Hashtable();
		if(datas["status"] != null && datas["status"].ToString() != string.Empty &&
			datas["status"].ToString() == "success_mininoti") {
			result.Add("status", STATUS.Success);

			// The list is cleared only on success, and "mininoti" is then required, since a
			// foreach over a null array throws.
			MiniNoticeMgr.Inst.NoticeList.Clear();
			ArrayList array = datas["mininoti"] as ArrayList;
			foreach(Hashtable item in array) {
				MiniNoticeInfo info = new MiniNoticeInfo();

				if(item["id"] != null && !string.IsNullOrEmpty(item["id"].ToString())) {
					info.Id = item["id"].ToString();
				}
				if(item["text"] != null && !string.IsNullOrEmpty(item["text"].ToString())) {
					info.Text = item["text"].ToString();
				}
				if(item["y"] != null && !string.IsNullOrEmpty(item["y"].ToString())) {
					// InvariantCulture makes a value such as "0.5" parse with a dot as the decimal
					// separator, whatever the device locale.
					info.CoordinateY = (float)Convert.ToDouble(item["y"], CultureInfo.InvariantCulture);
				}
				if(item["x"] != null && !string.IsNullOrEmpty(item["x"].ToString())) {
					info.CoordinateX = (float)Convert.ToDouble(item["x"], CultureInfo.InvariantCulture);
				}
				if(item["activation"] != null && !string.IsNullOrEmpty(item["activation"].ToString())) {
					// Uses the same rule as the rank flags: any text containing "t" in lowercase
					// is true.
					if(item["activation"].ToString().ToLower().Contains("t")) {
						info.Activation = true;
					} else {
						info.Activation = false;
					}
				}
				if(item["size"] != null && !string.IsNullOrEmpty(item["size"].ToString())) {
					// Enum.Parse is case-sensitive and accepts member names or numeric text; an
					// unknown name throws ArgumentException.
					info.eSize = (EMINI_NOTICE_SIZE)Enum.Parse(typeof(EMINI_NOTICE_SIZE), item["size"].ToString());
				}
				if(item["type"] != null && !string.IsNullOrEmpty(item["type"].ToString())) {
					info.eType = (EMINI_NOTICE_TYPE)Enum.Parse(typeof(EMINI_NOTICE_TYPE), item["type"].ToString());
				}
				if(item["page"] != null && !string.IsNullOrEmpty(item["page"].ToString())) {
					info.ePage = (EMINI_NOTICE_SCENE)Enum.Parse(typeof(EMINI_NOTICE_SCENE), item["page"].ToString());
				}
				MiniNoticeMgr.Inst.NoticeList.Add(info);
			}
		}
		return result;
	}

	/// <summary>
	/// Accepts two spellings of the success status; on success it fills a new gamblePandaResult,
	/// updates the matching panda or skin in PandaList and refreshes the player's currencies and
	/// level-up tickets.
	/// </summary>
	public Hashtable ParsingBuyPandaGamble(ref Hashtable datas) {
		// 處理回應値
		Hashtable result = new Hashtable();
		if(datas["status"] != null && datas["status"].ToString() != string.Empty) {
			if(datas["status"].ToString() == "success_pandagamble_buy" ||
				datas["status"].ToString() == "success_pandagamblebuy") {
				result.Add("status", STATUS.Success);

				DiscoPandaGamePlatform.gamblePandaResult = new GAMBLEPANDARESULT();
				if(datas["reward_raw"] != null && !string.IsNullOrEmpty(datas["reward_raw"].ToString())) {
					// match2 is tried first because match1 would also match a four-number string.
					// For "3,1,12,5", match2 gives ID 12 and level 5, while match1 would give 3
					// and 1. For "12,5", match2 fails and match1 gives 12 and 5.
					Match match1 = Regex.Match(datas["reward_raw"].ToString(), @"([\d]+)\,([\d]+)");
					Match match2 = Regex.Match(datas["reward_raw"].ToString(), @"[\d]+\,[\d]+\,([\d]+)\,([\d]+)");
					if(match2.Success) {
						DiscoPandaGamePlatform.gamblePandaResult.resultPandaID = int.Parse(match2.Groups[1].Value);
						DiscoPandaGamePlatform.gamblePandaResult.resultPandaLevel = int.Parse(match2.Groups[2].Value);
					} else if(match1.Success) {
						DiscoPandaGamePlatform.gamblePandaResult.resultPandaID = int.Parse(match1.Groups[1].Value);
						DiscoPandaGamePlatform.gamblePandaResult.resultPandaLevel = int.Parse(match1.Groups[2].Value);
					}
				}
				if(datas["reward_real"] != null && !string.IsNullOrEmpty(datas["reward_real"].ToString())) {
					Match match1 = Regex.Match(datas["reward_real"].ToString(), @"([\d]+)\,([\d]+)");
					Match match2 = Regex.Match(datas["reward_real"].ToString(), @"[\d]+\,[\d]+\,([\d]+)\,([\d]+)");
					if(match2.Success) {
						DiscoPandaGamePlatform.gamblePandaResult.rewardPandaID = int.Parse(match2.Groups[1].Value);
						DiscoPandaGamePlatform.gamblePandaResult.rewardPandaLevel = int.Parse(match2.Groups[2].Value);
					} else if(match1.Success) {
						DiscoPandaGamePlatform.gamblePandaResult.rewardPandaID = int.Parse(match1.Groups[1].Value);
						DiscoPandaGamePlatform.gamblePandaResult.rewardPandaLevel = int.Parse(match1.Groups[2].Value);
					} else {
						DiscoPandaGamePlatform.gamblePandaResult.rewardPandaID = -1;
						DiscoPandaGamePlatform.gamblePandaResult.rewardPandaLevel = -1;
					}
				}
				// Missing cash, coin, ticket or description values are set explicitly to 0 or
				// empty, so no value survives from an earlier purchase.
				if(datas["reward_cash"] != null && !string.IsNullOrEmpty(datas["reward_cash"].ToString())) {
					DiscoPandaGamePlatform.gamblePandaResult.rewardCash = int.Parse(datas["reward_cash"].ToString());
				} else {
					DiscoPandaGamePlatform.gamblePandaResult.rewardCash = 0;
				}
				if(datas["reward_coin"] != null && !string.IsNullOrEmpty(datas["reward_coin"].ToString())) {
					DiscoPandaGamePlatform.gamblePandaResult.rewardCoin = int.Parse(datas["reward_coin"].ToString());
				} else {
					DiscoPandaGamePlatform.gamblePandaResult.rewardCoin = 0;
				}
				if(datas["reward_type"] != null && !string.IsNullOrEmpty(datas["reward_type"].ToString())) {
					// Only the exact text "LV_UP_TK" counts as a level-up ticket reward; any other
					// reward_type gives 0.
					if(datas["reward_type"].ToString() == "LV_UP_TK") {
						DiscoPandaGamePlatform.gamblePandaResult.rewardLevelUpTicket = 1;
					} else {
						DiscoPandaGamePlatform.gamblePandaResult.rewardLevelUpTicket = 0;
					}
				} else {
					DiscoPandaGamePlatform.gamblePandaResult.rewardLevelUpTicket = 0;
				}
				if(datas["desc"] != null && !string.IsNullOrEmpty(datas["desc"].ToString())) {
					DiscoPandaGamePlatform.gamblePandaResult.rewardDescription = datas["desc"].ToString();
				} else {
					DiscoPandaGamePlatform.gamblePandaResult.rewardDescription = string.Empty;
				}
				// 熊貓資訊
				if(datas["panda"] != null && !string.IsNullOrEmpty(datas["panda"].ToString())) {					
					Hashtable pandaHashtable = datas["panda"] as Hashtable;
					// The parsed panda replaces the first entry in PandaList with the same id; if
					// none matches, the list is unchanged, but pandaInfo is still returned in the
					// result.
					PANDAINFO pandaInfo = SubParsingPandaInfo(pandaHashtable);
					// 取換熊貓
					for(int i=0; i < DiscoPandaGamePlatform.PandaList.Count; i++) {
						if(DiscoPandaGamePlatform.PandaList[i].id == pandaInfo.id) {
							DiscoPandaGamePlatform.PandaList[i] = pandaInfo;
							break;
						}
					}
					result.Add("pandaInfo", pandaInfo);
				}
				if(datas["skin"] != null && !string.IsNullOrEmpty(datas["skin"].ToString())) {					
					Hashtable skinHashtable = datas["skin"] as Hashtable;
					PANDASKININFO skinInfo = SubParsingPandaSkinInfo(skinHashtable);
					// 取皮膚
					for(int i=0; i < DiscoPandaGamePlatform.PandaList.Count; i++) {
						// Finds the panda that owns the skin, removes any existing skin with the
						// same id and appends the new one, so an updated skin moves to the end of
						// pandaSkinInfo.
						PANDAINFO targetPandaInfo = DiscoPandaGamePlatform.PandaList[i];
						if(targetPandaInfo.id == skinInfo.pandaID) {
							for(int j=0; j < targetPandaInfo.pandaSkinInfo.Count; j++) {
								PANDASKININFO targetSkinInfo = targetPandaInfo.pandaSkinInfo[j];
								if(targetSkinInfo.id == skinInfo.id) {
									// The break right after Remove ensures the loop never
									// continues over a list it has just changed.
									DiscoPandaGamePlatform.PandaList[i].pandaSkinInfo.Remove(targetSkinInfo);
									break;
								}
							}
							DiscoPandaGamePlatform.PandaList[i].pandaSkinInfo.Add(skinInfo);
							break;
						}
					}
					result.Add("skinInfo", skinInfo);
				}

				// Each player field is optional and updated only when present.
				if(datas["player"] != null && datas["player"].ToString() != string.Empty) {
					Hashtable player = datas["player"] as Hashtable;	
					if(player["coin"] != null && player["coin"].ToString() != string.Empty) {
						LCSocialPlatform.myUserInfo.coin = int.Parse(player["coin"].ToString());
					}		
					if(player["cash"] != null && player["cash"].ToString() != string.Empty) {
						LCSocialPlatform.myUserInfo.cash = int.Parse(player["cash"].ToString());
					}		
					if(player["lv_up_tk"] != null && player["lv_up_tk"].ToString() != string.Empty) {
						LCSocialPlatform.myUserInfo.levelUpTicket = int.Parse(player["lv_up_tk"].ToString());
					}					
				}
			} else if(datas["status"].ToString() == "failed_auth") {
				result.Add("status", STATUS.FailedAuth);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
			} else if(datas["status"].ToString() == "failed_coin") {
				result.Add("status", STATUS.NotEnoughCoin);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
			} else if(datas["status"].ToString() == "failed_cash") {
				result.Add("status", STATUS.NotEnoughCash);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
			} else if(datas["status"].ToString() == "on_maintenance") {
				result.Add("status", STATUS.ServerMaintenance);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
			} else {
				result.Add("status", STATUS.Fail);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
		}
		else {
			// A missing or empty status yields Fail with no errorCode.
			result.Add("status", STATUS.Fail);
		}
		return result;
	}
	#endregion
}
