/*
 * Turns decoded server responses, passed as string-keyed Hashtables, into client state for friend
 * rankings, gift flags, the weekly gamble, clan rankings, pet lists, the multi-play item shop and
 * game-start calls. Each method reads fields from the response and writes most of them straight
 * into static state on LCSocialPlatform, DiscoPandaGamePlatform and GameManager. It returns a
 * small results table that mostly carries a "status" entry mapped from the server's status string,
 * plus an "errorCode" from CompressErrorCode when the status is a failure. Numbers are read with
 * Int32.Parse or similar, so a field that is present but not numeric throws instead of being
 * skipped.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public partial class RestAPI : MonoBehaviour
{
    #region Ranking
    // @brief Parsing Function for Ranking API
	public Hashtable ParsingGetPlayerRanking( ref Hashtable datas )
	{
		// This method always returns an empty table; its only output is the rebuilt RankingList.
		Hashtable results = new Hashtable();
		// The ranking is cleared before parsing so it is rebuilt from scratch on every response.
		// If "friends" is missing, the list stays empty.
		LCSocialPlatform.RankingList.ClearAll();

		if( datas[ "friends" ] != null && datas[ "friends" ].ToString() != string.Empty )
		{
			var myList = datas[ "friends" ] as ArrayList;
			// Each server entry is matched by id. The player's own id takes name data from
			// myUserInfo, other ids are looked up in friendList, and ids that match neither are
			// dropped from the ranking.
			for( var i = 0; i < myList.Count; i++ )
			{
				var myFriend = myList[ i ] as Hashtable;

				if (myFriend["id"].ToString() == LCSocialPlatform.myUserInfo.userId)
				{
					SocialUserInfo userInfo = new SocialUserInfo();
					userInfo.userId = LCSocialPlatform.myUserInfo.userId;
					userInfo.userName = LCSocialPlatform.myUserInfo.userName;
					// The "point" field is read without a presence check, so it must exist and
					// hold an integer or parsing throws.
					userInfo.score = Int32.Parse(myFriend["point"].ToString());
					LCSocialPlatform.RankingList.Add(userInfo.score, userInfo);
				}
				else
				{
					foreach (var friend in LCSocialPlatform.friendList)
					{
						if (myFriend["id"].ToString() == friend.userId)
						{
							SocialUserInfo userInfo = new SocialUserInfo();
							userInfo.userId = friend.userId;
							userInfo.userName = friend.userName;
							userInfo.score = Int32.Parse(myFriend["point"].ToString());
							LCSocialPlatform.RankingList.Add(userInfo.score, userInfo);
							// The search stops at the first friend whose id matches, so a
							// duplicate id in friendList gets only one ranking entry.
							break;
						}
					}
				}
			}
		}

		return results;
	}

    // @brief Parsing Function for Ranking API
	public Hashtable ParsingGetFriendList( ref Hashtable datas )
	{
		// Like the ranking parser, this method returns an empty table; results land directly on
		// the friendList objects.
		Hashtable results = new Hashtable();

		if (datas["friends"] != null && datas["friends"].ToString() != string.Empty )
		{
			var friends = datas["friends"] as ArrayList;
			// If "friends" holds something other than an ArrayList, the as-cast yields null and
			// the method returns the empty table.
			if (friends == null) return results;
			// Each element is cast to Hashtable by the foreach, so a non-table element throws an
			// InvalidCastException.
			foreach (Hashtable varfriend in friends)
			{
				// Only friends already in friendList are updated. Server entries for unknown ids
				// are ignored, and friends absent from the response keep their previous gift
				// state.
				foreach (var friend in LCSocialPlatform.friendList)
				{
					if (friend.userId == varfriend["id"].ToString())
					{
						// The direct (bool) unboxing only works if the parsed value is a real
						// boolean; a string such as "true" throws.
						friend.canGift = (bool)varfriend["can_gift"];
						friend.giftRemainTime = Int32.Parse(varfriend[ "remain_time" ].ToString());
						break;
					}
				}
			}
		}

		return results;
	}
    #endregion

    #region Weekly Gamble
    // @brief Parsing Function for Get Weekly Gamble
	public Hashtable ParsingGetWeeklyGambleResult( ref Hashtable datas )
	{
		Hashtable results = new Hashtable();

		//Player Info Update
		if (datas["status"] != null && datas["status"].ToString() != string.Empty)
		{
			// Only the exact status "success_weeklygamble_buy" counts as success. Any other
			// non-empty status becomes Fail with an errorCode, while a missing status becomes Fail
			// with no errorCode.
			if(datas["status"].ToString() == "success_weeklygamble_buy")
			{
				results.Add( "status", STATUS.Success );

				if (datas[ "result" ] != null && datas[ "result" ].ToString() != string.Empty)
				{
					var result = datas[ "result" ] as Hashtable;
					// The reward fields are copied as raw objects, with no conversion or presence
					// check, so callers must cast them themselves and may receive null.
					results.Add("reward_type", result["reward_type"]);
					results.Add("reward_amount", result["reward_amount"]);
					results.Add("asset_name", result["asset_name"]);
					results.Add("item_name", result["item_name"]);
				}

				//Update relative infos
				if( datas["player"] != null && datas["player"].ToString() != string.Empty )
				{
					// Cash, coin and energy are each overwritten only when present and non-empty,
					// so any field the server omits keeps its old local value.
					var playerInfo = datas["player"] as Hashtable;
					if( playerInfo["cash"] != null && playerInfo["cash"].ToString() != string.Empty)
						LCSocialPlatform.myUserInfo.cash = Int32.Parse(playerInfo["cash"].ToString());

					if( playerInfo["coin"] != null && playerInfo["coin"].ToString() != string.Empty)
						LCSocialPlatform.myUserInfo.coin = Int32.Parse(playerInfo["coin"].ToString());

					if( playerInfo["energy"] != null && playerInfo["energy"].ToString() != string.Empty)
						LCSocialPlatform.myUserInfo.currentEnergy = Int32.Parse(playerInfo["energy"].ToString());
				}
			}
			else
			{
				results.Add( "status", STATUS.Fail );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
		}
		else
		{
			results.Add( "status", STATUS.Fail );
		}

		return results;
	}
    #endregion

    #region ClanRank
	/// <summary>
	/// Fills the top clan list, the player's own clan entry, last week's champion and the next rank
	/// time from a single response. It adds a "status" entry only on failure, so a successful parse
	/// returns an empty table.
	/// </summary>
	public Hashtable ParsingGetClanRank( ref Hashtable datas )
	{
		Hashtable results = new Hashtable();
		// The list is replaced before the check, so a response without "clan_rank" leaves an empty
		// top list rather than stale clans. It also adds a Fail status.
		LCSocialPlatform.topClanList = new List<SocialUserInfo>();		//Parsing하면서 바로 clan 정보를 채워가자 일단!
		if (datas["clan_rank"] != null && datas["clan_rank"].ToString() != string.Empty)
		{
			LCSocialPlatform.topClanList = new List<SocialUserInfo>();
			var rankArray = datas["clan_rank"] as ArrayList;
			// Every clan entry must carry clan_id, clan_name, clan_img and a numeric score,
			// because these lines read them without presence checks.
			foreach (Hashtable rank in rankArray)
			{
				SocialUserInfo cinfo = new SocialUserInfo();
				cinfo.clanID = rank["clan_id"].ToString();
				cinfo.clanName = rank["clan_name"].ToString();
				cinfo.clanProfileUrl = rank["clan_img"].ToString();
				cinfo.clanScore = Int32.Parse(rank["score"].ToString());

				LCSocialPlatform.topClanList.Add(cinfo);
			}
		}
		else
		{
			results.Add ("status", STATUS.Fail);
		}

		// The player's clan is parsed whatever the "clan_rank" outcome was, so it can update even
		// when the result reports Fail.
		if (datas["my_clan"] != null && datas["my_clan"].ToString() != string.Empty)
		{
			var myClan = datas["my_clan"] as Hashtable;
			// A fresh object replaces the old one, so any field missing from "my_clan" falls back
			// to the default value rather than the previous one.
			LCSocialPlatform.myClanRanking = new SocialUserInfo();

				if (myClan["clan_id"] != null && myClan["clan_id"].ToString() != string.Empty)
					LCSocialPlatform.myClanRanking.clanID = myClan["clan_id"].ToString();

				if (myClan["score"] != null && myClan["score"].ToString() != string.Empty)
					LCSocialPlatform.myClanRanking.clanScore = Int32.Parse(myClan["score"].ToString());

				if (myClan["clan_img"] != null && myClan["clan_img"].ToString() != string.Empty)
					LCSocialPlatform.myClanRanking.clanProfileUrl = myClan["clan_img"].ToString();

        if (myClan["clan_name"] != null && myClan["clan_name"].ToString() != string.Empty)
          LCSocialPlatform.myClanRanking.clanName = myClan["clan_name"].ToString();
		}

		// Last week's champion is saved to PlayerPrefs as well as memory, so it survives a
		// restart. Each saved key is deleted when its field is absent, which stops an older
		// champion's id, image or name from mixing with the new data.
		if(datas["champion_lastweek"] != null && datas["champion_lastweek"].ToString() != string.Empty)
		{
			var myClan = datas["champion_lastweek"] as Hashtable;
			LCSocialPlatform.lastWeekChampionRanking = new SocialUserInfo();

			if (myClan["clan_id"] != null && myClan["clan_id"].ToString() != string.Empty)
			{
				LCSocialPlatform.lastWeekChampionRanking.clanID = myClan["clan_id"].ToString();
				PlayerPrefs.SetString("LastWeekChampionClanID", myClan["clan_id"].ToString());
			}
			else
			{
				if(PlayerPrefs.HasKey("LastWeekChampionClanID")) PlayerPrefs.DeleteKey("LastWeekChampionClanID");
			}
			// The score is kept in memory only. Unlike id, image and name, it is never written to
			// PlayerPrefs.
			if (myClan["score"] != null && myClan["score"].ToString() != string.Empty)
				LCSocialPlatform.lastWeekChampionRanking.clanScore = Int32.Parse(myClan["score"].ToString());

			if (myClan["clan_img"] != null && myClan["clan_img"].ToString() != string.Empty)
			{
				LCSocialPlatform.lastWeekChampionRanking.clanProfileUrl = myClan["clan_img"].ToString();
				PlayerPrefs.SetString("LastWeekChampionClanImg", myClan["clan_img"].ToString());
			}
			else
			{
				if(PlayerPrefs.HasKey("LastWeekChampionClanImg")) PlayerPrefs.DeleteKey("LastWeekChampionClanImg");
			}

			if (myClan["clan_name"] != null && myClan["clan_name"].ToString() != string.Empty)
			{
				LCSocialPlatform.lastWeekChampionRanking.clanName = myClan["clan_name"].ToString();
				PlayerPrefs.SetString("LastWeekChampionClanName", myClan["clan_name"].ToString());
			}
			else
			{
				if(PlayerPrefs.HasKey("LastWeekChampionClanName")) PlayerPrefs.DeleteKey("LastWeekChampionClanName");
			}
		}

		// The next rank time is parsed as a double and stored globally. It is left unchanged when
		// the response lacks it.
		if (datas["time_next_rank"] != null && datas["time_next_rank"].ToString() != string.Empty)
		{
			DiscoPandaGamePlatform.weekClanRankTime = double.Parse(datas["time_next_rank"].ToString());
		}

		return results;
	}

#endregion

    #region Pet
    /// <summary>
    /// Only the status "success_game_ready" is treated as success. "failed_auth" and
    /// "on_maintenance" map to their own statuses, other non-empty values map to Fail with an
    /// errorCode, and a missing status maps to Fail alone.
    /// </summary>
    public Hashtable ParsingGetPetList( ref Hashtable datas )
	{
		Hashtable results = new Hashtable();

		if( datas["status"] != null && datas["status"].ToString() != string.Empty )
		{
			if( datas["status"].ToString() == "success_game_ready" )
			{
				results.Add( "status", STATUS.Success );

				//Parse Origins
				var items = datas[ "items" ] as ArrayList;

				// The shared petList is cleared and rebuilt from "items". On a failure status the
				// previous list is kept.
				DiscoPandaGamePlatform.petList.Clear();

				foreach( Hashtable item in items )
				{
					// Each item is converted by SubParsingPetInfo with null as its second
					// argument, and the result is appended in server order.
					PETINFO petInfo = SubParsingPetInfo( item, null );

					DiscoPandaGamePlatform.petList.Add( petInfo );
				}

				// This parser and ParsingGetPvPPetList both overwrite the same petList. So after a
				// normal load the PvP store is flagged for refresh and the normal store's flag is
				// cleared; the PvP parser sets the reverse.
				GameManager.itemStorePvPRefreshNeeded = true;
                GameManager.itemStoreRefreshNeeded = false;
			}
			else if ( datas[ "status" ].ToString() == "failed_auth")
			{
				results.Add( "status", STATUS.FailedAuth );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
			else if( datas[ "status" ].ToString() == "on_maintenance")
			{
				results.Add( "status", STATUS.ServerMaintenance );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
			else
			{
				results.Add( "status", STATUS.Fail );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
		}
		else
		{
			results.Add( "status", STATUS.Fail );
		}

		return results;
	}

	/// <summary>
	/// Matches ParsingGetPetList in status handling and in how it rebuilds petList. Only the two
	/// store refresh flags it sets afterwards differ.
	/// </summary>
	public Hashtable ParsingGetPvPPetList( ref Hashtable datas )
	{
		Hashtable results = new Hashtable();

		if( datas["status"] != null && datas["status"].ToString() != string.Empty )
		{
			if( datas["status"].ToString() == "success_game_ready" )
			{
				results.Add( "status", STATUS.Success );

				//Parse Origins
				var items = datas[ "items" ] as ArrayList;

				DiscoPandaGamePlatform.petList.Clear();

				foreach( Hashtable item in items )
				{
					PETINFO petInfo = SubParsingPetInfo( item, null );

					DiscoPandaGamePlatform.petList.Add( petInfo );
				}

				// A PvP load leaves the normal item store stale, so that store is flagged and the
				// PvP store's flag is cleared.
				GameManager.itemStorePvPRefreshNeeded = false;
				GameManager.itemStoreRefreshNeeded = true;
			}
			else if ( datas[ "status" ].ToString() == "failed_auth")
			{
				results.Add( "status", STATUS.FailedAuth );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
			else if( datas[ "status" ].ToString() == "on_maintenance")
			{
				results.Add( "status", STATUS.ServerMaintenance );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
			else
			{
				results.Add( "status", STATUS.Fail );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
		}
		else
		{
			results.Add( "status", STATUS.Fail );
		}

		return results;
	}
    #endregion
	#region Multi Item
	public Hashtable ParsingGetMultiItemList( ref Hashtable datas )
	{
		Hashtable results = new Hashtable();

		if( datas["status"] != null && datas["status"].ToString() != string.Empty )
		{
			// Success here is the status "success_pvp_item_shop". The failure statuses map the
			// same way as in the pet list parsers.
			if( datas["status"].ToString() == "success_pvp_item_shop" )
			{
				results.Add( "status", STATUS.Success );

				//Parse Origins
				var items = datas[ "items" ] as ArrayList;

				// Items are appended to multiItemList without clearing it first, so calling this
				// twice adds a second copy of each item.
				foreach( Hashtable item in items )
				{
					MULTIITEMINFO mItemInfo = new MULTIITEMINFO();
					// The id is the only field read without a presence check, so each item must
					// carry one; every other field is optional.
					mItemInfo.id = item["id"].ToString();
					if (item["name"] != null && item["name"].ToString() != string.Empty) mItemInfo.name = item["name"].ToString();

					// A purchase_type other than "coin", "cash" or "energy" leaves purchaseType at
					// its default value.
					if (item["purchase_type"] != null && item["purchase_type"].ToString() != string.Empty)
					{
						if (item["purchase_type"].ToString().Equals("coin")) mItemInfo.purchaseType = COSTTYPE.COIN;
						else if (item["purchase_type"].ToString().Equals("cash")) mItemInfo.purchaseType = COSTTYPE.CASH;
						else if (item["purchase_type"].ToString().Equals("energy")) mItemInfo.purchaseType = COSTTYPE.ENERGY;
					}
					if (item["purchase_value"] != null && item["purchase_value"].ToString() != string.Empty) mItemInfo.price = Int32.Parse(item["purchase_value"].ToString());
					if (item["order_num"] != null && item["order_num"].ToString() != string.Empty) mItemInfo.orderNum = Int32.Parse(item["order_num"].ToString());
					// As with "can_gift", the value must be a real boolean for this unboxing cast
					// to succeed.
					if (item["buyable"] != null && item["buyable"].ToString() != string.Empty) mItemInfo.buyable = (bool)item["buyable"];
					if (item["effect_type"] != null && item["effect_type"].ToString() != string.Empty) mItemInfo.effectType = item["effect_type"].ToString();
					if (item["effect_param"] != null && item["effect_param"].ToString() != string.Empty) mItemInfo.effectParam = float.Parse(item["effect_param"].ToString());
					if (item["description"] != null && item["description"].ToString() != string.Empty) mItemInfo.description = item["description"].ToString();
					if (item["asset"] != null && item["asset"].ToString() != string.Empty) mItemInfo.assetFilename = item["asset"].ToString();

					DiscoPandaGamePlatform.multiItemList.Add( mItemInfo );
				}
			}
			else if ( datas[ "status" ].ToString() == "failed_auth")
			{
				results.Add( "status", STATUS.FailedAuth );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
			else if( datas[ "status" ].ToString() == "on_maintenance")
			{
				results.Add( "status", STATUS.ServerMaintenance );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
			else
			{
				results.Add( "status", STATUS.Fail );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
		}
		else
		{
			results.Add( "status", STATUS.Fail );
		}

		return results;
	}
	#endregion

    #region Common
    /// <summary>
    /// Maps a game-start response to a result status and refreshes the player's energy data and the
    /// hidden shop offer. Each distinct "failed_*" status gets its own STATUS value, so callers can
    /// tell which resource ran short.
    /// </summary>
    public Hashtable ParsingPlayGame( ref Hashtable datas )
	{
		Hashtable results = new Hashtable();

		if( datas["status"] != null && datas["status"].ToString() != string.Empty )
		{
			if( datas["status"].ToString() == "success_game_play" )
			{
				results.Add( "status", STATUS.Success );
			}
			else if ( datas[ "status" ].ToString() == "failed_energy")
			{
				results.Add( "status", STATUS.NotEnoughEnergy );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
			else if ( datas[ "status" ].ToString() == "failed_coin")
			{
				results.Add( "status", STATUS.NotEnoughCoin );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
			else if ( datas[ "status" ].ToString() == "failed_level")
			{
				results.Add( "status", STATUS.NotEnoughLevel );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
			else if ( datas[ "status" ].ToString() == "failed_cash")
			{
				results.Add( "status", STATUS.NotEnoughCash );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
			else if ( datas[ "status" ].ToString() == "failed_auth")
			{
				results.Add( "status", STATUS.FailedAuth );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
			else if( datas[ "status" ].ToString() == "on_maintenance")
			{
				results.Add( "status", STATUS.ServerMaintenance );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
			else
			{
				results.Add( "status", STATUS.Fail );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
		}
		else
		{
			results.Add( "status", STATUS.Fail );
		}

		// The player block is applied whatever the status was, so energy, timer and play count can
		// update even on a failed start.
		if (datas["player"] != null && datas["player"].ToString() != string.Empty)
		{
			Hashtable player = datas["player"] as Hashtable;

			if (player["remain_time"] != null && player["remain_time"].ToString() != string.Empty) LCSocialPlatform.myUserInfo.nextEnergyTickTime = Int32.Parse(player["remain_time"].ToString());
			if (player["energy"] != null && player["energy"].ToString() != string.Empty) LCSocialPlatform.myUserInfo.currentEnergy = Int32.Parse(player["energy"].ToString());
			if (player["energy_max"] != null && player["energy_max"].ToString() != string.Empty) LCSocialPlatform.myUserInfo.maxEnergy = Int32.Parse(player["energy_max"].ToString());
			// The play count feeds EventCount_GamePlayCount and is only overwritten when the
			// server sends it.
			if(player["num_game_play"] !=null && player["num_game_play"].ToString() != string.Empty) LCSocialPlatform.myUserInfo.EventCount_GamePlayCount = Int32.Parse(player["num_game_play"].ToString());
		}

		//Add hiddenShopInfo
		DiscoPandaGamePlatform.hiddenShopInfo = new HIDDENSHOPINFO();

		// hiddenShopInfo was just replaced, so a response without "hiddenshop" leaves the default
		// values of a new HIDDENSHOPINFO.
		if( datas["hiddenshop"] != null && datas["hiddenshop"].ToString() != string.Empty )
		{
			Hashtable hiddenshop = datas["hiddenshop"] as Hashtable;

			// A missing coin or cash price is stored as -1. Missing time and x/y/z values instead
			// stay at the new object's defaults. For example, a hiddenshop with only coin1 present
			// gives cash1, coin2 and cash2 a value of -1.
			if( hiddenshop["coin1"] != null && hiddenshop["coin1"].ToString() != string.Empty )		DiscoPandaGamePlatform.hiddenShopInfo.coin1 = Int32.Parse(hiddenshop["coin1"].ToString());
			else																						DiscoPandaGamePlatform.hiddenShopInfo.coin1 = -1;
			
			if( hiddenshop["cash1"] != null && hiddenshop["cash1"].ToString() != string.Empty )			DiscoPandaGamePlatform.hiddenShopInfo.cash1 = Int32.Parse(hiddenshop["cash1"].ToString());
			else																						DiscoPandaGamePlatform.hiddenShopInfo.cash1 = -1;
			
			if( hiddenshop["time1"] != null && hiddenshop["time1"].ToString() != string.Empty )			DiscoPandaGamePlatform.hiddenShopInfo.time1 = Int32.Parse(hiddenshop["time1"].ToString());

			if( hiddenshop["coin2"] != null && hiddenshop["coin2"].ToString() != string.Empty )			DiscoPandaGamePlatform.hiddenShopInfo.coin2 = Int32.Parse(hiddenshop["coin2"].ToString());
			else																						DiscoPandaGamePlatform.hiddenShopInfo.coin2 = -1;
			
			if( hiddenshop["cash2"] != null && hiddenshop["cash2"].ToString() != string.Empty )			DiscoPandaGamePlatform.hiddenShopInfo.cash2 = Int32.Parse(hiddenshop["cash2"].ToString());
			else																						DiscoPandaGamePlatform.hiddenShopInfo.cash2 = -1;
			
			if( hiddenshop["time2"] != null && hiddenshop["time2"].ToString() != string.Empty )			DiscoPandaGamePlatform.hiddenShopInfo.time2 = Int32.Parse(hiddenshop["time2"].ToString());

			if( hiddenshop["x"] != null && hiddenshop["x"].ToString() != string.Empty )					DiscoPandaGamePlatform.hiddenShopInfo.variableX = Int32.Parse(hiddenshop["x"].ToString());
			if( hiddenshop["y"] != null && hiddenshop["y"].ToString() != string.Empty )					DiscoPandaGamePlatform.hiddenShopInfo.variableY = Int32.Parse(hiddenshop["y"].ToString());
			if( hiddenshop["z"] != null && hiddenshop["z"].ToString() != string.Empty )					DiscoPandaGamePlatform.hiddenShopInfo.variableZ = Int32.Parse(hiddenshop["z"].ToString());
		}

		return results;
	}

	/// <summary>
	/// Matches ParsingPlayGame in status mapping and player energy updates, but it never touches
	/// hiddenShopInfo, so any hidden shop data from an earlier call stays in place.
	/// </summary>
	public Hashtable ParsingPlayGameMulti( ref Hashtable datas )
	{
		Hashtable results = new Hashtable();

		if( datas["status"] != null && datas["status"].ToString() != string.Empty )
		{
			if( datas["status"].ToString() == "success_game_play" )
			{
				results.Add( "status", STATUS.Success );
			}
			else if ( datas[ "status" ].ToString() == "failed_energy")
			{
				results.Add( "status", STATUS.NotEnoughEnergy );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
			else if ( datas[ "status" ].ToString() == "failed_coin")
			{
				results.Add( "status", STATUS.NotEnoughCoin );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
			else if ( datas[ "status" ].ToString() == "failed_level")
			{
				results.Add( "status", STATUS.NotEnoughLevel );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
			else if ( datas[ "status" ].ToString() == "failed_cash")
			{
				results.Add( "status", STATUS.NotEnoughCash );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
			else if ( datas[ "status" ].ToString() == "failed_auth")
			{
				results.Add( "status", STATUS.FailedAuth );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
			else if( datas[ "status" ].ToString() == "on_maintenance")
			{
				results.Add( "status", STATUS.ServerMaintenance );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
			else
			{
				results.Add( "status", STATUS.Fail );
				results.Add( "errorCode", this.CompressErrorCode(datas["status"].ToString()));
			}
		}
		else
		{
			results.Add( "status", STATUS.Fail );
		}

		// As in the single-player version, the player block is applied even when the status
		// reports a failure.
		if (datas["player"] != null && datas["player"].ToString() != string.Empty)
		{
			Hashtable player = datas["player"] as Hashtable;

			if (player["remain_time"] != null && player["remain_time"].ToString() != string.Empty) LCSocialPlatform.myUserInfo.nextEnergyTickTime = Int32.Parse(player["remain_time"].ToString());
			if (player["energy"] != null && player["energy"].ToString() != string.Empty) LCSocialPlatform.myUserInfo.currentEnergy = Int32.Parse(player["energy"].ToString());
			if (player["energy_max"] != null && player["energy_max"].ToString() != string.Empty) LCSocialPlatform.myUserInfo.maxEnergy = Int32.Parse(player["energy_max"].ToString());
			if(player["num_game_play"] !=null && player["num_game_play"].ToString() != string.Empty) LCSocialPlatform.myUserInfo.EventCount_GamePlayCount = Int32.Parse(player["num_game_play"].ToString());
		}

		return results;
	}

	public Hashtable ParsingSendGameResultCache( ref Hashtable datas )
	{
		// Cached result responses are parsed exactly like live ones, by passing the same table by
		// reference to ParsingSendGameResult.
		return ParsingSendGameResult( ref datas );
	}
    #endregion Common
}
