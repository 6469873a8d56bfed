/*
 * Applies a decoded home-screen server response to shared static game state and returns a small
 * Hashtable that reports the outcome. The input is a Hashtable tree of nested Hashtables and
 * ArrayLists. ParsingHome checks "status" first, and only "success_home" leads to parsing; the
 * other statuses become STATUS codes. On success it walks the sections in a fixed order: server
 * time, gamble data, player stats, weekly friend ranking, clan rankings, friend ranking, rewards,
 * the current panda and some flags. It writes into LCPlatform, DiscoPandaGamePlatform,
 * LCSocialPlatform and PlayerPrefs. The friend-based sections look entries up in
 * LCSocialPlatform.friendList, and the friends section empties that list once it is done.
 */
using UnityEngine;
using System.Collections;

public partial class RestAPI : MonoBehaviour {
/// <summary>
/// Returns a table that always holds "status". On success it may also hold "week_rank",
/// "week_rank_clan", "login_reward" and "welcome_back". On the three failure statuses it also holds
/// "errorCode". datas is passed by ref but is only read here. Most fields are assigned only when
/// their key is present and its text is non-empty, so a missing key leaves whatever an earlier call
/// stored. Values that do not parse, or that do not cast to the expected type, throw out of
/// int.Parse or the cast, and nothing in this method catches them.
/// </summary>
public Hashtable ParsingHome(ref Hashtable datas) {
        Hashtable returnDatas = new Hashtable();
        // A missing or empty status gives STATUS.Fail with no "errorCode", because the status text
        // needed for CompressErrorCode is not there.
        if (datas["status"] != null && datas["status"].ToString() != string.Empty) {

            if (datas["status"].ToString() == "success_home") {
                returnDatas.Add("status", STATUS.Success);
                // System.DateTime.Parse reads the server time string with the current culture. The
                // parsed DateTime goes through ConvertToUnixTimestamp, and the result is stored as
                // the moment this home response was received.
                if (datas["current_datetime"] !=null && datas["current_datetime"].ToString() !=string.Empty) {
                    LCPlatform.homeAPIReceiveUnixTime = ConvertToUnixTimestamp(System.DateTime.Parse(datas["current_datetime"].ToString()));
                }
                if (datas["time_next_rank"] != null && datas["time_next_rank"].ToString() != string.Empty) {
                    // time_next_rank is read as a double, not an int, so fractional values are
                    // kept.
                    DiscoPandaGamePlatform.weekRankTime = double.Parse(datas["time_next_rank"].ToString());            
                }
                if (datas["gamble_count"] != null && datas["gamble_count"].ToString() != string.Empty) {
                    LCSocialPlatform.myUserInfo.gambleCount = int.Parse(datas["gamble_count"].ToString());
                }   
                if (datas["continue_count"] != null && datas["continue_count"].ToString() != string.Empty) {
                    LCSocialPlatform.myUserInfo.continueCount = int.Parse(datas["continue_count"].ToString()); 
                }
                // Each time gamble_data is present, the whole continue-gamble list is replaced by
                // a new one, so entries from an earlier response never mix in. The value is cast
                // with "as ArrayList", so it must decode as an array of objects for Count to be
                // read.
                if (datas["gamble_data"] !=null && datas["gamble_data"].ToString() != string.Empty) {
                    DiscoPandaGamePlatform.continueGambleData = new System.Collections.Generic.List<CONTINUEGAMBLEDATA>();

                    ArrayList gambleDataArray = datas["gamble_data"] as ArrayList;
                    for (int i=0; i<gambleDataArray.Count; ++i) {
                        Hashtable gambleData = gambleDataArray[i] as Hashtable;
                        CONTINUEGAMBLEDATA temp = new CONTINUEGAMBLEDATA();
                        // type_id, asset_name, reward_type and reward_amount are read without
                        // presence checks, so every entry must carry all four.
                        temp.typeId = System.Int32.Parse(gambleData["type_id"].ToString());
                        temp.assetName = gambleData["asset_name"].ToString();
                        // Only "coin", "cash", "money" and "energy" are mapped. Any other
                        // reward_type string leaves rewardType at the default value of COSTTYPE
                        // for a fresh CONTINUEGAMBLEDATA.
                        if (gambleData["reward_type"].ToString() == "coin") {
                            temp.rewardType = COSTTYPE.COIN;
                        }
                        else if (gambleData["reward_type"].ToString() == "cash") {
                            temp.rewardType = COSTTYPE.CASH;
                        }
                        else if (gambleData["reward_type"].ToString() == "money") {
                            temp.rewardType = COSTTYPE.MONEY;
                        }
                        else if (gambleData["reward_type"].ToString() == "energy") {
                            temp.rewardType = COSTTYPE.ENERGY;
                        }
                        temp.rewardAmount = int.Parse(gambleData["reward_amount"].ToString());
                        DiscoPandaGamePlatform.continueGambleData.Add(temp);
                    }
                    
                }
                // The player block holds per-user counters and settings. Each field inside it is
                // guarded on its own, so a partial player object updates only the fields it
                // carries.
                if (datas["player"] != null && datas["player"].ToString() != string.Empty) {
                    Hashtable myData = datas["player"] as Hashtable;

                    if (myData["obnenix_event_rewarded"] != null && myData["obnenix_event_rewarded"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.obnenixReward = myData["obnenix_event_rewarded"].ToString();
                    }
                    if (myData["point"] != null && myData["point"].ToString() != string.Empty) {
                        // The player's "point" is stored as highScore, while "all_best_point"
                        // fills a separate allBestScore field.
                        LCSocialPlatform.myUserInfo.highScore = int.Parse(myData["point"].ToString());
                    }
                    if (myData["all_best_point"] != null && myData["all_best_point"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.allBestScore = int.Parse(myData["all_best_point"].ToString());
                    }
                    // energy_remain_time is stored as nextEnergyTickTime. The top-level
                    // regen_time, read later, sets the regeneration interval.
                    if (myData["energy_remain_time"] != null && myData["energy_remain_time"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.nextEnergyTickTime = int.Parse(myData["energy_remain_time"].ToString());
                    }
                    if (myData["energy"] != null && myData["energy"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.currentEnergy = int.Parse(myData["energy"].ToString());
                    }
                    if (myData["energy_max"] != null && myData["energy_max"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.maxEnergy = int.Parse(myData["energy_max"].ToString());
                    }
                    if (myData["level"] != null && myData["level"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.level = int.Parse(myData["level"].ToString());
                    }
                    if (myData["exp"] != null && myData["exp"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.exp = int.Parse(myData["exp"].ToString());
                    }
                    if (myData["exp_min"] != null && myData["exp_min"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.minExp = int.Parse(myData["exp_min"].ToString());
                    }
                    if (myData["exp_max"] != null && myData["exp_max"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.maxExp = int.Parse(myData["exp_max"].ToString());
                    }
                    if (myData["cash"] != null && myData["cash"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.cash = int.Parse(myData["cash"].ToString());
                    }
                    if (myData["coin"] != null && myData["coin"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.coin = int.Parse(myData["coin"].ToString());
                    }
                    if (myData["setting_push"] != null && myData["setting_push"].ToString() != string.Empty) {
                        // setting_push is cast straight to bool rather than parsed from text, so
                        // the decoder must have produced a boxed bool; a string "true" would fail
                        // the cast.
                        LCSocialPlatform.myUserInfo.messageBlocked = (bool)myData["setting_push"];
                    }
                    if (myData["num_new_messages"] != null && myData["num_new_messages"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.numOfNewMessage = int.Parse(myData["num_new_messages"].ToString());
                    }
                    if (myData["num_invite"] != null && myData["num_invite"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.EventCount_InviteCount = int.Parse(myData["num_invite"].ToString());
                    }
                    if (myData["num_game_complete"] != null && myData["num_game_complete"].ToString() != string.Empty) {
                                // num_game_complete feeds two fields with the same parsed value:
                                // the event counter and the overall completed-game count.
                                LCSocialPlatform.myUserInfo.EventCount_GamePlayCount = int.Parse(myData["num_game_complete"].ToString());
                        		LCSocialPlatform.myUserInfo.gameCompleteCount = int.Parse(myData["num_game_complete"].ToString());
                    }
                    if (myData["num_nudge"] != null && myData["num_nudge"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.EventCount_NudgeCount = int.Parse(myData["num_nudge"].ToString());
                    }
                    if (myData["num_send_energy"] != null && myData["num_send_energy"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.EventCount_SendGiftCount = int.Parse(myData["num_send_energy"].ToString());
                    }
                    if (myData["purchased"] != null && myData["purchased"].ToString() != string.Empty) {
                        // purchased is also a direct bool cast, like setting_push.
                        LCSocialPlatform.myUserInfo.purchased = (bool)myData["purchased"];
                    }
                    if (myData["free_panda_id"] != null && myData["free_panda_id"].ToString() != string.Empty) {
                        // "0000" is treated as "no free panda" and stored as an empty string; any
                        // other id is kept as given.
                        if (myData["free_panda_id"].ToString() != "0000") {
                            LCSocialPlatform.myUserInfo.lastFreePandaId = myData["free_panda_id"].ToString();
                        }
                        else {
                            LCSocialPlatform.myUserInfo.lastFreePandaId = string.Empty;
                        }
                    }
                    if (myData["best_perfect_num"] != null && myData["best_perfect_num"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.allBestPerfect = int.Parse(myData["best_perfect_num"].ToString());
                    }
                    if (myData["best_panda_log"] != null && myData["best_panda_log"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.bestPandaLog = myData["best_panda_log"].ToString();
                    }
                    if (myData["best_item_log"] != null && myData["best_item_log"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.bestItemLog = myData["best_item_log"].ToString();
                    }
                    if (myData["num_purchased"] != null && myData["num_purchased"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.numOfPurchase = int.Parse(myData["num_purchased"].ToString());
                    }
                    if (myData["level_firstpurchased"] != null && myData["level_firstpurchased"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.FirstPurchaseLevel = int.Parse(myData["level_firstpurchased"].ToString());
                    }
                    if (myData["num_gamble1"] != null && myData["num_gamble1"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.numOfGotcha1 = int.Parse(myData["num_gamble1"].ToString());
                    }
                    if (myData["num_gamble2"] != null && myData["num_gamble2"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.numOfGotcha2 = int.Parse(myData["num_gamble2"].ToString());
                    }
                    // Caches the minigame chance in PlayerPrefs under "MiniGameChanceCache". A
                    // true value writes 1. A false value, or a missing minigame_chance key,
                    // deletes the cache key if it exists. So a player block without the key clears
                    // the cache rather than keeping it.
                    if (myData["minigame_chance"] != null && myData["minigame_chance"].ToString() != string.Empty) {
                        if ((bool)myData["minigame_chance"]) {
                            PlayerPrefs.SetInt("MiniGameChanceCache", 1);
                        }
                        else if (PlayerPrefs.HasKey("MiniGameChanceCache")) {
                            PlayerPrefs.DeleteKey("MiniGameChanceCache");
                        }   
                    }
                    else if (PlayerPrefs.HasKey("MiniGameChanceCache")) {
                        PlayerPrefs.DeleteKey("MiniGameChanceCache");
                    }
                    
                    // Flushes the PlayerPrefs changes just made. It is reached only when a player
                    // block is present.
                    PlayerPrefs.Save();
                    
                    if (myData["cp"] != null && myData["cp"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.contributeClanPoint = int.Parse(myData["cp"].ToString());
                    }
                    if (myData["pvp_best_streak"] != null && myData["pvp_best_streak"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.pvpBestStreak = int.Parse(myData["pvp_best_streak"].ToString());
                    }
                    if (myData["pvp_winning_streak"] !=null && myData["pvp_winning_streak"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.pvpWinningStreak = int.Parse(myData["pvp_winning_streak"].ToString());
                    }
                    if (myData["has_seen_pvp_tut"] !=null && myData["has_seen_pvp_tut"].ToString() != string.Empty) {
                        // Unlike the boolean casts above, has_seen_pvp_tut goes through bool.Parse
                        // on its text form, so both a boxed bool and the string "True"/"true" are
                        // accepted.
                        LCSocialPlatform.myUserInfo.hasSeenPvpTut = bool.Parse(myData["has_seen_pvp_tut"].ToString());
                    }
                    if (myData["has_seen_pvp_tut"] !=null && myData["has_seen_pvp_tut"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.hasSeenPvpTut = bool.Parse(myData["has_seen_pvp_tut"].ToString());
                    }
                    if (myData["lv_up_tk"] != null && myData["lv_up_tk"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.levelUpTicket = int.Parse(myData["lv_up_tk"].ToString());
                    }
                    
                }
                // regen_time sits at the top level of the response, not inside player, and sets
                // the energy regeneration interval.
                if (datas["regen_time"] != null && datas["regen_time"].ToString() != string.Empty) {
                    LCSocialPlatform.myUserInfo.EnergyRegenInterval = int.Parse(datas["regen_time"].ToString());
                }
                if (datas["week_rank"] != null && datas["week_rank"].ToString() != string.Empty) {
                    // week_rank carries last week's friend ranking, the player's own rank, the
                    // reward and the weekly gamble box types.
                    Hashtable weekRankTable = datas["week_rank"] as Hashtable;
                    
                    // friends is checked only for null, not for empty text, before it is cast to
                    // an ArrayList.
                    if (weekRankTable["friends"] !=null) {
                        ArrayList weekRank = weekRankTable["friends"] as ArrayList;
                        // The shared last-week list is cleared before it is rebuilt, so the result
                        // holds only this response's entries.
                        LCSocialPlatform.lastWeekRankingList.Clear();
                        for (int i=0; i<weekRank.Count; ++i) {
                            Hashtable scoreData = weekRank[i] as Hashtable;
                            // Each entry's id is compared with the player's own id first. The
                            // player's row uses the local userId and userName, but takes the score
                            // from the entry's point. id and point are read without checks.
                            if (scoreData["id"].ToString() == LCSocialPlatform.myUserInfo.userId) {
                                SocialUserInfo data = new SocialUserInfo();
                                data.userId = LCSocialPlatform.myUserInfo.userId;
                                data.userName = LCSocialPlatform.myUserInfo.userName;
                                data.score = int.Parse(scoreData["point"].ToString());
                                if (scoreData["best_item_log"] != null && scoreData["best_item_log"].ToString() != string.Empty) {
                                    data.bestItemLog = scoreData["best_item_log"].ToString();
                                }
                                if (scoreData["best_panda_log"] !=null && scoreData["best_panda_log"].ToString() != string.Empty) {
                                    data.bestPandaLog = scoreData["best_panda_log"].ToString();
                                }
                                LCSocialPlatform.lastWeekRankingList.Add(data);
                            }
                            else {
                                // Other ids are matched by a linear search of friendList, stopping
                                // at the first match. Ids that match no friend are dropped, so the
                                // rebuilt list can be shorter than the server array. With 30
                                // entries and 200 friends this is up to 6000 comparisons.
                                // friendList must already be filled when this runs; the friends
                                // section below empties it.
                                foreach (SocialUserInfo f in LCSocialPlatform.friendList) {
                                    if (scoreData["id"].ToString() == f.userId) {
                                        SocialUserInfo data = new SocialUserInfo();
                                        data.userId = f.userId;
                                        data.userName = f.userName;
                                        data.score = int.Parse(scoreData["point"].ToString());
                                        if (scoreData["best_item_log"] != null && scoreData["best_item_log"].ToString() != string.Empty) {
                                            data.bestItemLog = scoreData["best_item_log"].ToString();
                                        }
                                        if (scoreData["best_panda_log"] !=null && scoreData["best_panda_log"].ToString() != string.Empty) {
                                            data.bestPandaLog = scoreData["best_panda_log"].ToString();
                                        }                                        
                                        LCSocialPlatform.lastWeekRankingList.Add(data);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // The player's own last-week rank is taken only when present; otherwise the
                    // earlier value stays.
                    if (weekRankTable["rank"] != null && weekRankTable["rank"].ToString() != string.Empty) {
                        LCSocialPlatform.myUserInfo.lastWeekRank = int.Parse(weekRankTable["rank"].ToString());
                    
                    }
                    // The returned table holds a reference to the same static list, not a copy, so
                    // a later call that clears the list also changes what an earlier caller
                    // received.
                    returnDatas.Add("week_rank", LCSocialPlatform.lastWeekRankingList);

                    if (weekRankTable["reward"] != null && weekRankTable["reward"].ToString() != string.Empty) {
                        Hashtable reward = weekRankTable["reward"] as Hashtable;
						// All three last-week rewards are first set to -1, so any currency missing
						// from the reward object reads as -1 rather than a value from an earlier
						// response.
						LCSocialPlatform.myUserInfo.lastWeekRankCoinReward = -1;
						LCSocialPlatform.myUserInfo.lastWeekRankCashReward = -1;
						LCSocialPlatform.myUserInfo.lastWeekRankEnergyReward = -1;
						if (reward["coin"] != null && reward["coin"].ToString() != string.Empty) {
							LCSocialPlatform.myUserInfo.lastWeekRankCoinReward = int.Parse(reward["coin"].ToString());
						}
						if (reward["cash"] != null && reward["cash"].ToString() != string.Empty) {
							LCSocialPlatform.myUserInfo.lastWeekRankCashReward = int.Parse(reward["cash"].ToString());
						}
						if (reward["energy"] != null && reward["energy"].ToString() != string.Empty) {
							LCSocialPlatform.myUserInfo.lastWeekRankEnergyReward = int.Parse(reward["energy"].ToString());
						}
                    }

					// weekly_gamble_box replaces weekGambleType with a new object. Its type1 and
					// type2 are read without checks, so both must be present.
					if (weekRankTable["weekly_gamble_box"] != null && weekRankTable["weekly_gamble_box"].ToString() != string.Empty) {
						Hashtable gambleType = weekRankTable["weekly_gamble_box"] as Hashtable;
						DiscoPandaGamePlatform.weekGambleType = new WEEKGAMBLETYPE();
						DiscoPandaGamePlatform.weekGambleType.type1 = int.Parse(gambleType["type1"].ToString());
						DiscoPandaGamePlatform.weekGambleType.type2 = int.Parse(gambleType["type2"].ToString());
					}

                }
                else {
                    // Without week_rank the friend ranking is emptied, so stale rows are not
                    // shown, and the result holds no "week_rank" entry.
                    LCSocialPlatform.lastWeekRankingList.Clear();
                }
                // week_rank_clan carries the clan rank, the clan gamble box, last week's clan and
                // contributor rankings, the player's own contribution, the reward and the player's
                // clan.
                if (datas["week_rank_clan"] != null && datas["week_rank_clan"].ToString() != string.Empty) {
                    Hashtable weekRankClanTable = datas["week_rank_clan"] as Hashtable;
                    
                    if (weekRankClanTable["rank"] !=null && weekRankClanTable["rank"].ToString() != string.Empty) {
                        LCSocialPlatform.lastWeekMyClanRankingRank = int.Parse(weekRankClanTable["rank"].ToString());
                    }
                    if (weekRankClanTable["weekly_gamble_box_clan"] !=null && weekRankClanTable["weekly_gamble_box_clan"].ToString() !=string.Empty) {
                        Hashtable clanGambleTypeTable = weekRankClanTable["weekly_gamble_box_clan"] as Hashtable;
                        // As with the friend box, type1 and type2 are required once
                        // weekly_gamble_box_clan is present.
                        DiscoPandaGamePlatform.weekGambleClanType = new WEEKGAMBLETYPE();
                        DiscoPandaGamePlatform.weekGambleClanType.type1 = int.Parse(clanGambleTypeTable["type1"].ToString());
                        DiscoPandaGamePlatform.weekGambleClanType.type2 = int.Parse(clanGambleTypeTable["type2"].ToString());
                    }
                    if (weekRankClanTable["rank_lastweek"] != null && weekRankClanTable["rank_lastweek"].ToString() != string.Empty) {
                        // The clan list is cleared and rebuilt only when rank_lastweek is present;
                        // otherwise the earlier contents stay and are still returned below.
                        LCSocialPlatform.lastWeekClanRankingList.Clear();
                        ArrayList rankList = weekRankClanTable["rank_lastweek"] as ArrayList;
                        for (int i=0; i<rankList.Count; ++i) {
                            Hashtable userRankClanData = rankList[i] as Hashtable;
                            // Every array entry becomes a row, even if all its optional fields are
                            // missing. Such a row keeps SocialUserInfo's defaults.
                            SocialUserInfo userInfo = new SocialUserInfo();
                            if (userRankClanData["clan_id"] !=null && userRankClanData["clan_id"].ToString()!=string.Empty) {
                                userInfo.clanID = userRankClanData["clan_id"].ToString();
                            }
                            if (userRankClanData["score"] != null &&userRankClanData["score"].ToString()!= string.Empty) {
                                userInfo.clanScore = int.Parse(userRankClanData["score"].ToString());
                            }
                            if (userRankClanData["clan_img"] != null && userRankClanData["clan_img"].ToString()!=string.Empty) {
                                userInfo.clanProfileUrl = userRankClanData["clan_img"].ToString();
                            }
                            if (userRankClanData["clan_name"] !=null && userRankClanData["clan_name"].ToString()!=string.Empty) {
                                userInfo.clanName = userRankClanData["clan_name"].ToString();
                            }                            
                            LCSocialPlatform.lastWeekClanRankingList.Add (userInfo);        
                        }
                        // The comparer compares s2 with s1, which sorts by clanScore from high to
                        // low: scores 10, 30, 20 end up as 30, 20, 10. List.Sort is not stable, so
                        // clans with equal scores may come out in any order.
                        LCSocialPlatform.lastWeekClanRankingList.Sort(delegate(SocialUserInfo s1, SocialUserInfo s2) {
                            return s2.clanScore.CompareTo(s1.clanScore);
                        });
                    }
                    if (weekRankClanTable["contrank_lastweek"] !=null && weekRankClanTable["contrank_lastweek"].ToString()!=string.Empty) {
                        // The contributor list is rebuilt the same way. Each member's "score" goes
                        // into clanScore and their personal "point" into score.
                        LCSocialPlatform.lastWeekContributeRankingList.Clear();
                        ArrayList rankList = weekRankClanTable["contrank_lastweek"] as ArrayList;
                        for (int i=0; i<rankList.Count; ++i) {
                            Hashtable contributeRankData = rankList[i] as Hashtable;
                            SocialUserInfo userInfo = new SocialUserInfo();
                            if (contributeRankData["nickname"] != null && contributeRankData["nickname"].ToString()!=string.Empty) {
                                userInfo.userName = contributeRankData["nickname"].ToString();
                            }
                            if (contributeRankData["id"] !=null && contributeRankData["id"].ToString()!=string.Empty) {
                                userInfo.userId = contributeRankData["id"].ToString();
                            }
                            if (contributeRankData["score"] != null && contributeRankData["score"].ToString()!=string.Empty) {
                                userInfo.clanScore = int.Parse(contributeRankData["score"].ToString());
                            }
                            if (contributeRankData["img_url"] !=null && contributeRankData["img_url"].ToString()!=string.Empty) {
                                userInfo.profileUrl = contributeRankData["img_url"].ToString();
                            }
                            if (contributeRankData["point"] != null && contributeRankData["point"].ToString()!=string.Empty) {
                                userInfo.score = int.Parse(contributeRankData["point"].ToString());
                            }
                            if (contributeRankData["best_item_log"] !=null && contributeRankData["best_item_log"].ToString()!=string.Empty) {
                                userInfo.bestItemLog = contributeRankData["best_item_log"].ToString();
                            }
                            if (contributeRankData["best_panda_log"] !=null && contributeRankData["best_panda_log"].ToString()!=string.Empty) {
                                userInfo.bestPandaLog = contributeRankData["best_panda_log"].ToString();
                            }
                            LCSocialPlatform.lastWeekContributeRankingList.Add(userInfo);
                        }
                        
                        // Contributors are ordered by clanScore (their contribution "score"), not
                        // by their game point, from highest to lowest.
                        LCSocialPlatform.lastWeekContributeRankingList.Sort(delegate(SocialUserInfo s1, SocialUserInfo s2) {
                            return s2.clanScore.CompareTo(s1.clanScore);                        
                        });
                        
                    }
                        
                    if (weekRankClanTable["contrank_me"] != null && weekRankClanTable["contrank_me"].ToString()!=string.Empty) {
                        Hashtable myContributeData = weekRankClanTable["contrank_me"] as Hashtable;
                        // contrank_me always produces a fresh SocialUserInfo, so fields missing
                        // from it are defaults, not values from the previous response.
                        LCSocialPlatform.lastWeekMyContirubeRanking = new SocialUserInfo();
                        if (myContributeData["nickname"] != null && myContributeData["nickname"].ToString()!=string.Empty) {
                            LCSocialPlatform.lastWeekMyContirubeRanking.userName = myContributeData["nickname"].ToString();
                        }
                        if (myContributeData["id"] != null && myContributeData["id"].ToString()!=string.Empty) {
                            LCSocialPlatform.lastWeekMyContirubeRanking.userId = myContributeData["id"].ToString();
                        }
                        if (myContributeData["score"] !=null && myContributeData["score"].ToString()!=string.Empty) {
                            LCSocialPlatform.lastWeekMyContirubeRanking.clanScore = int.Parse(myContributeData["score"].ToString());
                        }
                        if (myContributeData["img_url"] !=null && myContributeData["img_url"].ToString() != string.Empty) {
                            LCSocialPlatform.lastWeekMyContirubeRanking.profileUrl = myContributeData["img_url"].ToString();
                        }
                        if (myContributeData["point"] !=null && myContributeData["point"].ToString()!=string.Empty) {
                            LCSocialPlatform.lastWeekMyContirubeRanking.score = int.Parse(myContributeData["point"].ToString());
                        }
                        if (myContributeData["best_item_log"] != null && myContributeData["best_item_log"].ToString()!=string.Empty) {
                            LCSocialPlatform.lastWeekMyContirubeRanking.bestItemLog = myContributeData["best_item_log"].ToString();
                        }
                        if (myContributeData["best_panda_log"] != null && myContributeData["best_panda_log"].ToString()!=string.Empty) {
                            LCSocialPlatform.lastWeekMyContirubeRanking.bestPandaLog = myContributeData["best_panda_log"].ToString();
                        }
                    }
                    
                    if (weekRankClanTable["clan_rank_reward"] != null && weekRankClanTable["clan_rank_reward"].ToString() != string.Empty) {
                        Hashtable rankRewardTable = weekRankClanTable["clan_rank_reward"] as Hashtable;
                        // A fresh CLANRANKREWARD is created, so a currency missing here keeps the
                        // type's default; the -1 reset used for the personal reward is not
                        // applied.
                        DiscoPandaGamePlatform.weekClanRankReward = new CLANRANKREWARD();
                        if(rankRewardTable["cash"] !=null && rankRewardTable["cash"].ToString()!=string.Empty) {
                            DiscoPandaGamePlatform.weekClanRankReward.cash = int.Parse(rankRewardTable["cash"].ToString());
                        }
                        if (rankRewardTable["coin"] != null && rankRewardTable["coin"].ToString()!=string.Empty) {
                            DiscoPandaGamePlatform.weekClanRankReward.coin = int.Parse(rankRewardTable["coin"].ToString());
                        }
                        if (rankRewardTable["energy"] !=null && rankRewardTable["energy"].ToString()!=string.Empty) {
                            DiscoPandaGamePlatform.weekClanRankReward.energy = int.Parse(rankRewardTable["energy"].ToString());
                        }
                    }
                        
                    // "week_rank_clan" is added whenever week_rank_clan is present, even if
                    // rank_lastweek was absent and the list still holds earlier rows.
                    returnDatas.Add("week_rank_clan", LCSocialPlatform.lastWeekClanRankingList);
                        
                    if (weekRankClanTable["my_clan"] != null && weekRankClanTable["my_clan"].ToString()!=string.Empty) {
                        Hashtable myClanData = weekRankClanTable["my_clan"] as Hashtable;
                        // my_clan likewise replaces lastWeekMyClanRanking with a new object and
                        // fills only the fields that are present.
                        LCSocialPlatform.lastWeekMyClanRanking = new SocialUserInfo();
                        if (myClanData["clan_id"] !=null && myClanData["clan_id"].ToString()!=string.Empty) {
                            LCSocialPlatform.lastWeekMyClanRanking.clanID = myClanData["clan_id"].ToString();
                        }
                        if (myClanData["score"] !=null && myClanData["score"].ToString()!=string.Empty) {
                            LCSocialPlatform.lastWeekMyClanRanking.clanScore = int.Parse(myClanData["score"].ToString());
                        }
                        if (myClanData["clan_img"] !=null && myClanData["clan_img"].ToString()!=string.Empty) {
                            LCSocialPlatform.lastWeekMyClanRanking.clanProfileUrl = myClanData["clan_img"].ToString();
                        }
                        if (myClanData["clan_name"] !=null && myClanData["clan_name"].ToString()!=string.Empty) {
                            LCSocialPlatform.lastWeekMyClanRanking.clanName = myClanData["clan_name"].ToString();
                        }
                    }
                    
                    // Whenever a clan weekly block arrives, the "DontViewContributeClanPoint"
                    // preference is removed, so the flag does not carry over.
                    if (PlayerPrefs.HasKey("DontViewContributeClanPoint")) {
                        PlayerPrefs.DeleteKey("DontViewContributeClanPoint");
                    }
                    
                }

                if (datas["friends"] != null && datas["friends"].ToString() != string.Empty) {
                    ArrayList friends = datas["friends"] as ArrayList;
                    // RankingList is emptied and refilled from this response. Entries are added
                    // with their score as the first argument.
                    LCSocialPlatform.RankingList.ClearAll();
                    for (int i=0; i<friends.Count; ++i) {
                        Hashtable friendData = friends[i] as Hashtable;
                        // The player's own row takes score, profile and clan data from the local
                        // myUserInfo rather than from the response. Only the logs, badge,
                        // all_best_point and level come from the entry, and all_best_point and
                        // level are required.
                        if (friendData["id"].ToString() == LCSocialPlatform.myUserInfo.userId) {
                            SocialUserInfo data = new SocialUserInfo();
                            data.userId = LCSocialPlatform.myUserInfo.userId;
                            data.userName = LCSocialPlatform.myUserInfo.userName;
                            data.score = LCSocialPlatform.myUserInfo.score;
                            data.profileUrl = LCSocialPlatform.myUserInfo.profileUrl;
                            data.clanID = LCSocialPlatform.myUserInfo.clanID;
                            data.clanName = LCSocialPlatform.myUserInfo.clanName;
                            data.clanProfileUrl = LCSocialPlatform.myUserInfo.clanProfileUrl;
                            // Clan master is detected by the user id being equal to the clan id.
                            // For example, a user "123" in clan "123" is the master; the same user
                            // in clan "456" is not.
                            data.isClanMaster = LCSocialPlatform.myUserInfo.userId == LCSocialPlatform.myUserInfo.clanID;
                            if (friendData["best_item_log"] != null && friendData["best_item_log"].ToString() != string.Empty) {
                                data.bestItemLog = friendData["best_item_log"].ToString();
                            }
                            if (friendData["best_panda_log"] !=null && friendData["best_panda_log"].ToString() != string.Empty) {
                                data.bestPandaLog = friendData["best_panda_log"].ToString();
                            }
                            if (friendData["badge_asset_name"] != null && friendData["badge_asset_name"].ToString() != string.Empty) {
                                data.badgeAssetName = friendData["badge_asset_name"].ToString();
                            }
                            if (friendData["badge_name"] != null && friendData["badge_name"].ToString() != string.Empty) {
                                data.badgeName = friendData["badge_name"].ToString();
                            }
                            data.allBestScore = int.Parse(friendData["all_best_point"].ToString());
                            data.level = int.Parse(friendData["level"].ToString());
                            LCSocialPlatform.RankingList.Add(data.score, data);
                        }
                        else {
                            // A friend's row starts from the matching friendList entry, which
                            // supplies id, name, clan data, score, profile, nudge and invite
                            // flags. Ids with no matching friend are skipped. remain_time,
                            // all_best_point and level are read without checks, so every matched
                            // entry must carry them.
                            foreach (SocialUserInfo f in LCSocialPlatform.friendList) {
                                if (friendData["id"].ToString() == f.userId) {
                                    SocialUserInfo data = new SocialUserInfo();
                                    data.userId = f.userId;
                                    data.userName = f.userName;
                                    data.clanID = f.clanID;
                                    data.clanName = f.clanName;
                                    data.clanProfileUrl = f.clanProfileUrl;
                                    data.isClanMaster = f.userId == f.clanID;
                                    data.score = f.score;
                                    data.profileUrl = f.profileUrl;
                                    if (friendData["can_gift"] != null && friendData["can_gift"].ToString() !=string.Empty) {
                                        // can_gift is a direct bool cast. When the key is absent,
                                        // canGift keeps the default of a new SocialUserInfo.
                                        data.canGift = (bool)friendData["can_gift"];
                                    }
                                    data.canNudge = f.canNudge;
                                    // Brag and push are always enabled for friends found in
                                    // friendList, whatever the response says.
                                    data.canBrag = true;
                                    data.canPushObnenix = true;
                                    data.canInvite = f.canInvite;
                                    data.giftRemainTime = int.Parse(friendData["remain_time"].ToString());
                                    data.allBestScore = int.Parse(friendData["all_best_point"].ToString());
                                    data.level = int.Parse(friendData["level"].ToString());
                                    if (friendData["best_item_log"] != null && friendData["best_item_log"].ToString() != string.Empty) {
                                        data.bestItemLog = friendData["best_item_log"].ToString();
                                    }
                                    if (friendData["best_panda_log"] !=null && friendData["best_panda_log"].ToString() != string.Empty) {
                                        data.bestPandaLog = friendData["best_panda_log"].ToString();
                                    }
                                    if (friendData["badge_asset_name"] != null && friendData["badge_asset_name"].ToString() != string.Empty) {
                                        data.badgeAssetName = friendData["badge_asset_name"].ToString();
                                    }
                                    if (friendData["badge_name"] != null && friendData["badge_name"].ToString() != string.Empty) {
                                        data.badgeName = friendData["badge_name"].ToString();
                                    }
                                    LCSocialPlatform.RankingList.Add(data.score, data);
                                    break;
                                }
                            }
                        }
                    }
                    // friendList is emptied after both rankings have been built from it. The
                    // week_rank section runs earlier in this method and still sees the full list.
                    // Any later code, or a later call, sees it empty until something refills it.
                    LCSocialPlatform.friendList.Clear();
                }
                if (datas["login_reward"] != null && datas["login_reward"].ToString() != string.Empty) {
                    // login_reward and welcome_back are passed through to the caller as Hashtables
                    // without being read. The "as" cast adds null if the value is not an object.
                    returnDatas.Add("login_reward", datas["login_reward"] as Hashtable);
                }
                
                if (datas["welcome_back"] != null && datas["welcome_back"].ToString() != string.Empty) {
                    returnDatas.Add("welcome_back", datas["welcome_back"] as Hashtable);
                }
                
                if (datas["panda"] != null && datas["panda"].ToString() != string.Empty) {
                    // The panda object is parsed by SubParsingPandaInfo. When it is missing, the
                    // current panda is reset to a new PANDAINFO, not left as before.
                    Hashtable pandaInfo = datas["panda"] as Hashtable;
                    PANDAINFO item = SubParsingPandaInfo(pandaInfo);
                    DiscoPandaGamePlatform.curruentPandaInfo = item;    
                }
                else {
                    DiscoPandaGamePlatform.curruentPandaInfo = new PANDAINFO();
                }
                            
                // choco
                if (datas["choco_reward_id"] != null && datas["choco_reward_id"].ToString() != string.Empty) {
                    // choco_reward_id is kept from before when absent, but choco_count below falls
                    // back to 0.
                    LCSocialPlatform.myUserInfo.choco_reward_id = datas["choco_reward_id"].ToString();
                }
                
                if (datas["choco_count"] != null && datas["choco_count"].ToString() != string.Empty) {
                    LCSocialPlatform.myUserInfo.choco_count = int.Parse(datas["choco_count"].ToString());
                }
                else {
                    LCSocialPlatform.myUserInfo.choco_count = 0;
                }
                // choco
                
                                
                // new Title
                if (datas["new_title"] != null && datas["new_title"].ToString() != string.Empty) {
                    // new_title is a direct bool cast and sets whether a new badge is waiting to
                    // be shown.
                    LCSocialPlatform.myUserInfo.isNewBadge = (bool)datas["new_title"];
                }
                
                // badge
                if (datas["badge_asset_name"] != null && datas["badge_asset_name"].ToString() != string.Empty) {
                    LCSocialPlatform.myUserInfo.badgeAssetName = datas["badge_asset_name"].ToString();
                }
                
                if (datas["badge_name"] != null && datas["badge_name"].ToString() != string.Empty) {
                    LCSocialPlatform.myUserInfo.badgeName = datas["badge_name"].ToString();
                }
                
                // event invite
                if (datas["num_invite_today"] != null && datas["num_invite_today"].ToString() !=string.Empty) {
                    DiscoPandaGamePlatform.NumInviteToday = int.Parse(datas["num_invite_today"].ToString());
                }
                
                if (datas["bjgift_availability"] != null && datas["bjgift_availability"].ToString() != string.Empty) {
                    // Both bj availability flags are direct bool casts and keep their earlier
                    // value when absent.
                    LCSocialPlatform.myUserInfo.bjGiftAvailability = (bool)datas["bjgift_availability"];
                }
                
                if (datas["bjinvite_availability"] != null && datas["bjinvite_availability"].ToString() !=string.Empty) {
                    LCSocialPlatform.myUserInfo.bjInviteAvailability = (bool)datas["bjinvite_availability"];
                }
                
                
            }
            else if (datas["status"].ToString() == "failed_auth") {
                // For failed_auth, the status string itself is passed to CompressErrorCode to
                // build the error code, and no state is changed.
                returnDatas.Add("status", STATUS.FailedAuth);
                returnDatas.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance") {
                // Maintenance is reported with its own STATUS so the caller can tell it apart from
                // a general failure.
                returnDatas.Add("status", STATUS.ServerMaintenance);
                returnDatas.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else {
                // Any other non-empty status counts as failure; its text still goes through
                // CompressErrorCode.
                returnDatas.Add("status", STATUS.Fail);
                returnDatas.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
        }
        else {
            // Reached only when status is missing or empty.
            returnDatas.Add("status", STATUS.Fail);
        }
        return returnDatas;
    }    
}
