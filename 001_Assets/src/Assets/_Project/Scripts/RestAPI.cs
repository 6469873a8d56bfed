/*
 * Turns decoded server replies, passed in as Hashtables keyed by field name, into small result
 * Hashtables for the caller, and copies selected values into shared static state. Each method
 * reads the "status" string and maps it to a STATUS value. For most failure statuses it also
 * stores the result of CompressErrorCode on the raw status under "errorCode". On success, several
 * methods write to shared state: the player record in LCSocialPlatform.myUserInfo, the friend
 * lists, the shop item lists in LCInAppPurchaseManager and LCPlatform, and
 * DiscoPandaGamePlatform's invite limit and pet list. Callers then read the returned table's
 * "status" and any extra keys.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Collections;

/**
 * Handling Restful APIs
 */
public partial class RestAPI : MonoBehaviour 
{
	/// <summary>
	/// Maps the reply to an invite request and updates two invite counters. Unlike the other
	/// parsers, a missing or empty "status" has no else branch here, so the returned table then has
	/// no "status" key at all and callers must check for it. The player and limit fields are read
	/// whatever the status was, including on failure.
	/// </summary>
	public Hashtable ParsingInviteFriend(ref Hashtable datas)
	{
		Hashtable result = new Hashtable();
		
		if (datas["status"] != null && datas["status"].ToString() != string.Empty)
		{
			if (datas["status"].ToString() == "success_energyrequest_send")
			{
				result.Add("status", global::STATUS.Success);
			}
			else if (datas["status"].ToString() == "failed_time_limit")
			{
				result.Add("status", STATUS.TimeLimit);
				// The raw status string, not the STATUS value, is what CompressErrorCode receives;
				// the same pattern repeats in every failure branch below.
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if (datas["status"].ToString() == "failed_count_limit")
			{
				result.Add("status", STATUS.FailedInviteCountLimit);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
            else if (datas["status"].ToString() == "failed_auth")
            {
                result.Add("status", STATUS.FailedAuth);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                result.Add("status", STATUS.ServerMaintenance);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
			else
			{
				result.Add("status", global::STATUS.Fail);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
		}

		// player
		if (datas["player"] != null && datas["player"].ToString() != string.Empty)
		{
			// The non-empty check on the outer value passes for any nested table, since a
			// Hashtable's ToString is its type name. If "player" is not a Hashtable, the as-cast
			// yields null and the next line throws NullReferenceException.
			Hashtable player = datas["player"] as Hashtable;
            if (player["num_invite"] != null && player["num_invite"].ToString() != string.Empty)
            {
                // int.Parse throws FormatException on a non-numeric value, such as "3.0", and that
                // aborts the whole method before the daily limit below is read.
                LCSocialPlatform.myUserInfo.EventCount_InviteCount = int.Parse(player["num_invite"].ToString());
            }
        }

        // daily invite limit
        if (datas["num_invite"] != null && datas["num_invite"].ToString() != string.Empty)
        {
            // The top-level "num_invite" feeds the daily limit, while the one nested under
            // "player" feeds the player's own invite count. The two keys share a name but go to
            // different places.
            DiscoPandaGamePlatform.DailyInviteLimit = int.Parse(datas["num_invite"].ToString());
        }

        return result;
	}

	/// <summary>
	/// Rebuilds the player's message list from the reply. Only the "success_messages" status fills
	/// the list. Every other outcome, including a missing status, leaves it empty, because the list
	/// is cleared before the status is looked at.
	/// </summary>
	public Hashtable ParsingGetMessageList(ref Hashtable datas)
	{
		Hashtable result = new Hashtable();
        // Clearing first means a failed or malformed reply still wipes the previous messages
        // rather than keeping stale ones.
        LCSocialPlatform.myUserInfo.messageList.Clear();

        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
            if (datas["status"].ToString() == "success_messages")
            {
                result.Add("status", global::STATUS.Success);

                if (datas["messages"] != null && datas["messages"].ToString() != string.Empty)
                {
                    ArrayList list = datas["messages"] as ArrayList;
                    // The foreach casts each element to Hashtable, so an element of any other type
                    // throws InvalidCastException. A "messages" value that is not an ArrayList
                    // makes list null and throws NullReferenceException.
                    foreach(Hashtable obj in list)
                    {
                        MessageInfo info = new MessageInfo();

                        // A gift_type other than the four matched strings leaves itemType at
                        // whatever MessageInfo's constructor sets. A missing "gift_type" key
                        // throws NullReferenceException on ToString.
                        if (obj["gift_type"].ToString() == "coin")
                        {
                            info.itemType = ITEMTYPE.COIN;
                        }
						else if (obj["gift_type"].ToString() == "cash")
						{
							info.itemType = ITEMTYPE.CASH;
						}
                        else if (obj["gift_type"].ToString() == "exp")
                        {
                            info.itemType = ITEMTYPE.EXP;
                        }
                        else if (obj["gift_type"].ToString() == "energy")
                        {
                            info.itemType = ITEMTYPE.ENERGY;
                        }

                        // gift_amount and id have no null guard and are required. For example,
                        // "gift_amount": "50" parses to 50, while a missing key throws.
                        info.itemAmount = Int32.Parse(obj["gift_amount"].ToString());
                        info.id = obj["id"].ToString();

                        if (obj["sender_name"] != null && obj["sender_name"].ToString() != string.Empty)
                        {
                            info.senderName = obj["sender_name"].ToString();
                        }

                        // When friend_id is present, the name from the friend list replaces any
                        // sender_name read above.
                        if (obj["friend_id"] != null && obj["friend_id"].ToString() != string.Empty)
                        {
                            info.senderId = obj["friend_id"].ToString();

                            // The loop has no break, so if several friends share the id the last
                            // match in friendList wins. If none matches, the sender_name value, or
                            // nothing, stays.
                            foreach (SocialUserInfo si in LCSocialPlatform.friendList)
                            {
                                if (info.senderId == si.userId)
                                {
                                    info.senderName = si.userName;
                                }
                            }
                        }

                        if (obj["mailbox"] != null && obj["mailbox"].ToString() != string.Empty)
                        {
                            // The value must be a boxed bool. A string such as "true" passes the
                            // guard but throws InvalidCastException on this cast.
                            info.isMailBox = (bool)obj["mailbox"];
                        }

                        // message is always set, to the text or to string.Empty, so readers never
                        // see it unset.
                        if (obj["message"] != null && obj["message"].ToString() != string.Empty)
                        {
                            info.message = obj["message"].ToString();
                        }
                        else
                        {
                            info.message = string.Empty;
                        }

                        if (obj["sender_type"] != null && obj["sender_type"].ToString() != string.Empty)
                        {
                            info.senderType = obj["sender_type"].ToString();
                        }

                        if (obj["image_url"] != null && obj["image_url"].ToString() != string.Empty)
                        {
                            info.imageUrl = obj["image_url"].ToString();
                        }

                        // time is required and parsed as a double before conversion, so
                        // "1500000000" and "1.5e9" both parse.
                        info.time = ConvertFromUnixTimestamp(Double.Parse(obj["time"].ToString()));

                        LCSocialPlatform.myUserInfo.messageList.Add(info);
                    }
                }
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                result.Add("status", STATUS.FailedAuth);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                result.Add("status", STATUS.ServerMaintenance);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                result.Add("status", global::STATUS.Fail);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
        }
        else
        {
            // A missing or empty status is treated as a plain failure with no errorCode.
            result.Add("status", global::STATUS.Fail);
        }

        return result;
	}

	/// <summary>
	/// Returns a friend's profile as a flat table. Only the fields present and non-empty in
	/// "player" are copied, so callers must use ContainsKey or a null check for each one. Numeric
	/// fields are stored as boxed ints and text fields as strings.
	/// </summary>
	public Hashtable ParsingGetFriendProfile(ref Hashtable datas)
	{
		Hashtable result = new Hashtable();
        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
            if (datas["status"].ToString() == "success_profile")
            {
                result.Add("status", global::STATUS.Success);

                if (datas["player"] != null && datas["player"].ToString() != string.Empty)
                {
                    Hashtable player = datas["player"] as Hashtable;

                    if (player["nickname"] != null && player["nickname"].ToString() != string.Empty)
                    {
                        result.Add("nickname", player["nickname"].ToString());
                    }

					if (player["level"] != null && player["level"].ToString() != string.Empty)
					{
						// Each numeric field is parsed with int.Parse, so for example "level":
						// "12" becomes 12. A non-numeric value throws and loses the whole result.
						result.Add("level", int.Parse(player["level"].ToString()));
					}

					if (player["point"] != null && player["point"].ToString() != string.Empty)
					{
						result.Add("point", int.Parse(player["point"].ToString()));
					}

					if (player["all_best_point"] != null && player["all_best_point"].ToString() != string.Empty)
					{
						result.Add("all_best_point", int.Parse(player["all_best_point"].ToString()));
					}

					if (player["num_rank_1"] != null && player["num_rank_1"].ToString() != string.Empty)
					{
						result.Add("num_rank_1", int.Parse(player["num_rank_1"].ToString()));
					}

					if (player["num_rank_2"] != null && player["num_rank_2"].ToString() != string.Empty)
					{
						result.Add("num_rank_2", int.Parse(player["num_rank_2"].ToString()));
					}

					if (player["num_rank_3"] != null && player["num_rank_3"].ToString() != string.Empty)
					{
						result.Add("num_rank_3", int.Parse(player["num_rank_3"].ToString()));
					}

                    if (player["badge_asset_name"] != null && player["badge_asset_name"].ToString() != string.Empty)
                    {
                        result.Add("badge_asset_name", player["badge_asset_name"].ToString());
                    }

                    if (player["badge_name"] != null && player["badge_name"].ToString() != string.Empty)
                    {
                        result.Add("badge_name", player["badge_name"].ToString());
                    }

                    if (player["pvp_best_streak"] != null && player["pvp_best_streak"].ToString() != string.Empty)
                    {
                        result.Add("pvp_best_streak", int.Parse(player["pvp_best_streak"].ToString()));
                    }

                    if (player["pvp_win"] != null && player["pvp_win"].ToString() != string.Empty)
                    {
                        result.Add("pvp_win", int.Parse(player["pvp_win"].ToString()));
                    }

                    if (player["pvp_winning_streak"] != null && player["pvp_winning_streak"].ToString() != string.Empty)
                    {
                        result.Add("pvp_winning_streak", int.Parse(player["pvp_winning_streak"].ToString()));
                    }
                }
            }
            else if (datas["status"].ToString() == "failed_auth")
			{
				result.Add("status", STATUS.FailedAuth);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
            else if (datas["status"].ToString() == "on_maintenance")
            {
                result.Add("status", STATUS.ServerMaintenance);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                // Unknown statuses here return Fail without an errorCode, unlike most other
                // parsers in this class.
                result.Add("status", global::STATUS.Fail);
            }
        }
        else
        {
            result.Add("status", global::STATUS.Fail);
        }

        return result;
	}

	/// <summary>
	/// Checks only whether the push-settings change was accepted; "success_settings_push" is the
	/// single success string, and no data besides status and errorCode is returned.
	/// </summary>
	public Hashtable ParsingSetMessageBlocked(ref Hashtable datas)
	{
		Hashtable result = new Hashtable();
		
		if (datas["status"] != null && datas["status"].ToString() != string.Empty)
		{
			if (datas["status"].ToString() == "success_settings_push")
			{
				result.Add("status", global::STATUS.Success);
			}
            else if (datas["status"].ToString() == "failed_auth")
            {
                result.Add("status", STATUS.FailedAuth);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                result.Add("status", STATUS.ServerMaintenance);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                result.Add("status", global::STATUS.Fail);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
        }
        else
        {
            result.Add("status", global::STATUS.Fail);
        }

        return result;
	}

	/// <summary>
	/// The mapping is inverted compared with the other parsers. Any non-empty status that is not
	/// one of the three listed failures, including unexpected strings, yields Success. Only a
	/// missing or empty status gives Fail.
	/// </summary>
	public Hashtable ParsingSendNudgeMessage(ref Hashtable datas)
	{
		Hashtable result = new Hashtable();
        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
            if (datas["status"].ToString() == "failed_time_limit")
            {
                // TimeLimit is returned without an errorCode.
                result.Add("status", global::STATUS.TimeLimit);
            }
            else if (datas["status"].ToString() == "failed_auth")
			{
				result.Add("status", STATUS.FailedAuth);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
            else if (datas["status"].ToString() == "on_maintenance")
            {
                result.Add("status", STATUS.ServerMaintenance);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                result.Add("status", global::STATUS.Success);
            }
        }
        else
        {
            result.Add("status", global::STATUS.Fail);
        }

        return result;
	}

	/// <summary>
	/// On the "android_ready" status, returns the developer_payload the server issued for the
	/// purchase step that follows.
	/// </summary>
	public Hashtable ParsingPrepareAndroidBilling(ref Hashtable datas)
	{
		Hashtable result = new Hashtable();
        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
			if (datas["status"].ToString() == "success_cashitems_buy_android_ready")
			{
				result.Add("status", global::STATUS.Success);
				// developer_payload has no guard. If it is absent on a success reply, ToString
				// throws NullReferenceException.
				result.Add("developer_payload", datas["developer_payload"].ToString());
			}
            else if (datas["status"].ToString() == "failed_auth")
			{
				result.Add("status", STATUS.FailedAuth);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
            else if (datas["status"].ToString() == "on_maintenance")
            {
                result.Add("status", STATUS.ServerMaintenance);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                result.Add("status", global::STATUS.Fail);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
        }
        else
        {
            result.Add("status", global::STATUS.Fail);
        }

		return result;
	}

	/// <summary>
	/// Handles the reply to a real-money purchase. Any of four platform-specific success strings
	/// counts as Success, and on success the player's cash is updated. choco_count is applied for
	/// every non-empty status, success or not.
	/// </summary>
	public Hashtable ParsingPurchaseCashItem(ref Hashtable datas)
	{
		Hashtable result = new Hashtable();
        if (datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
            // Each accepted string is compared in full. Another success variant would fall through
            // to Fail with an errorCode.
            if (datas["status"].ToString() == "success_cashitems_buy_android" ||
                datas["status"].ToString() == "success_cashitems_buy_ios" ||
				datas["status"].ToString() == "success_cashitems_buy_android_samsung" ||
				datas["status"].ToString() == "success_cashitems_buy_android_ttp")
            {
                result.Add("status", global::STATUS.Success);		

                if (datas["player"] != null && datas["player"].ToString() != string.Empty)
                {
                    Hashtable checkHastable = datas["player"] as Hashtable;

                    // The cast result is not checked, and "cash" inside "player" is required.
                    // Either a non-table "player" or a missing "cash" throws.
                    LCSocialPlatform.myUserInfo.cash = Int32.Parse(checkHastable["cash"].ToString());
                }
            }
            else if (datas["status"].ToString() == "failed_auth")
            {
                result.Add("status", STATUS.FailedAuth);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                result.Add("status", STATUS.ServerMaintenance);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                result.Add("status", global::STATUS.Fail);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }

            // This sits outside the success branch, so a failure reply carrying choco_count still
            // overwrites the stored count.
            if (datas["choco_count"] != null && datas["choco_count"].ToString() != string.Empty)
            {
				LCSocialPlatform.myUserInfo.choco_count = Int32.Parse(datas["choco_count"].ToString());
            }

        }
        else
        {
            result.Add("status", global::STATUS.Fail);
        }
        
        return result;
	}

	/// <summary>
	/// Handles buying energy with cash. On success four player fields are replaced at once from
	/// "player". "failed_cash" maps to NotEnoughCash without an errorCode.
	/// </summary>
	public Hashtable ParsingBuyEnergy(ref Hashtable datas)
	{
		Hashtable result = new Hashtable();

		if (datas["status"] != null && datas["status"].ToString() != string.Empty)
		{
			if (datas["status"].ToString() == "success_cashenergyitems_buy")
			{
				result.Add("status", global::STATUS.Success);
				
				if (datas["player"] != null && datas["player"].ToString() != string.Empty)
				{
					Hashtable checkHastable = datas["player"] as Hashtable;
					
					LCSocialPlatform.myUserInfo.cash = Int32.Parse(checkHastable["cash"].ToString());
					// remain_time is stored as the next energy tick time. All four keys are
					// required, and parsing stops at the first missing or non-numeric one, leaving
					// earlier fields already updated.
					LCSocialPlatform.myUserInfo.nextEnergyTickTime = Int32.Parse(checkHastable["remain_time"].ToString());
					LCSocialPlatform.myUserInfo.currentEnergy = Int32.Parse(checkHastable["energy"].ToString());
					LCSocialPlatform.myUserInfo.maxEnergy = Int32.Parse(checkHastable["energy_max"].ToString());
				}
			}
			else if (datas["status"].ToString() == "failed_cash")
			{
				// No errorCode is added for this status, so callers should not expect one with
				// NotEnoughCash.
				result.Add("status", global::STATUS.NotEnoughCash);
			}
            else if (datas["status"].ToString() == "failed_auth")
			{
				result.Add("status", STATUS.FailedAuth);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
            else if (datas["status"].ToString() == "on_maintenance")
            {
                result.Add("status", STATUS.ServerMaintenance);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                result.Add("status", global::STATUS.Fail);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
		}
		else
		{
			result.Add("status", global::STATUS.Fail);
		}
		
		return result;
	}
	
	/// <summary>
	/// Handles buying coins with cash, with the same status mapping as ParsingBuyEnergy. On success
	/// the cash and coin balances are both replaced.
	/// </summary>
	public Hashtable ParsingBuyCoin(ref Hashtable datas)
	{
		Hashtable result = new Hashtable();
		
		if (datas["status"] != null && datas["status"].ToString() != string.Empty)
		{
			if (datas["status"].ToString() == "success_cashcoinitems_buy")
			{
				result.Add("status", global::STATUS.Success);
				
				if (datas["player"] != null && datas["player"].ToString() != string.Empty)
				{
					Hashtable checkHastable = datas["player"] as Hashtable;
					
					LCSocialPlatform.myUserInfo.cash = Int32.Parse(checkHastable["cash"].ToString());
					// cash is assigned before coin is parsed, so a bad "coin" value throws after
					// cash has already changed.
					LCSocialPlatform.myUserInfo.coin = Int32.Parse(checkHastable["coin"].ToString());
				}
			}
			else if (datas["status"].ToString() == "failed_cash")
			{
				result.Add("status", global::STATUS.NotEnoughCash);
			}
            else if (datas["status"].ToString() == "failed_auth")
			{
				result.Add("status", STATUS.FailedAuth);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
            else if (datas["status"].ToString() == "on_maintenance")
            {
                result.Add("status", STATUS.ServerMaintenance);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                result.Add("status", global::STATUS.Fail);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
		}
		else
		{
			result.Add("status", global::STATUS.Fail);
		}
		
		return result;
	}

	/// <summary>
	/// Fills the cash shop's item list from "items". Each entry becomes an ITEMINFO appended to
	/// LCInAppPurchaseManager.itemList. That list is not cleared here, so two successful calls add
	/// every item twice.
	/// </summary>
	public Hashtable ParsingGetCashItemList(ref Hashtable datas)
	{
		Hashtable result = new Hashtable();

		if (datas["status"] != null && datas["status"].ToString() != string.Empty)
		{
			if (datas["status"].ToString() == "success_cashitems")
			{
				result.Add("status", global::STATUS.Success);
				
				if (datas["items"] != null && datas["items"].ToString() != string.Empty)
				{
					ArrayList itemList = datas["items"] as ArrayList;
					
					for (int n = 0; n < itemList.Count; n++)
					{
						Hashtable item = itemList[n] as Hashtable;
						
						ITEMINFO itemInfo;
						itemInfo = new ITEMINFO();
						
						itemInfo.itemId = item["id"].ToString();
						itemInfo.cost = float.Parse(item["cost"].ToString());
						itemInfo.bonusRate = float.Parse(item["bonus_rate"].ToString());
						// id, cost, bonus_rate, choco_count and num_cash are required. cost and
						// bonus_rate use float.Parse, which follows the current culture's decimal
						// separator.
						itemInfo.num_choco = int.Parse(item["choco_count"].ToString());

						// With no discount the discounted cost equals the full cost. For example,
						// cost "4.99" with no cost_discount gives discountCost 4.99, so callers
						// can always show discountCost.
						if (item["cost_discount"] != null && item["cost_discount"].ToString() != string.Empty)
						{
							itemInfo.discountCost = float.Parse(item["cost_discount"].ToString());
						}
						else
						{
							itemInfo.discountCost = itemInfo.cost;
						}
						
						itemInfo.num_cash = int.Parse(item["num_cash"].ToString());

						// The item is appended only after every field is parsed, so an entry that
						// throws is not added, although entries before it remain.
						LCInAppPurchaseManager.itemList.Add(itemInfo);
					}
				}
			}
            else if (datas["status"].ToString() == "failed_auth")
			{
				result.Add("status", STATUS.FailedAuth);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
            else if (datas["status"].ToString() == "on_maintenance")
            {
                result.Add("status", STATUS.ServerMaintenance);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                result.Add("status", global::STATUS.Fail);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
		}
		else
		{
			result.Add("status", global::STATUS.Fail);
		}

		return result;
	}

	/// <summary>
	/// Fills LCPlatform.energyItemList with items priced in cash that grant energy. Like the other
	/// list parsers, it appends without clearing.
	/// </summary>
	public Hashtable ParsingGetEnergyItemList(ref Hashtable datas)
	{
		Hashtable result = new Hashtable();
		
		if (datas["status"] != null && datas["status"].ToString() != string.Empty)
		{
			if (datas["status"].ToString() == "success_cashenergyitems")
			{
				result.Add("status", global::STATUS.Success);
				
				if (datas["items"] != null && datas["items"].ToString() != string.Empty)
				{
					ArrayList itemList = datas["items"] as ArrayList;
					
					for (int n = 0; n < itemList.Count; n++)
					{
						Hashtable item = itemList[n] as Hashtable;
						
						ITEMINFO itemInfo;
						itemInfo = new ITEMINFO();
						
						itemInfo.itemId = item["id"].ToString();
						itemInfo.num_cash = int.Parse(item["num_cash"].ToString());

						// A missing discount falls back to the full price. For example, num_cash
						// 10 with no num_cash_discount gives num_cash_discount 10.
						if (item["num_cash_discount"] != null && item["num_cash_discount"].ToString() != string.Empty)
						{
							itemInfo.num_cash_discount = int.Parse(item["num_cash_discount"].ToString());
						}
						else
						{
							itemInfo.num_cash_discount = itemInfo.num_cash;
						}

						itemInfo.num_energy = int.Parse(item["num_energy"].ToString());
						
						LCPlatform.energyItemList.Add(itemInfo);
					}
				}
			}
            else if (datas["status"].ToString() == "failed_auth")
			{
				result.Add("status", STATUS.FailedAuth);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
            else if (datas["status"].ToString() == "on_maintenance")
            {
                result.Add("status", STATUS.ServerMaintenance);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                result.Add("status", global::STATUS.Fail);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
		}
		else
		{
			result.Add("status", global::STATUS.Fail);
		}
		
		return result;
	}

	/// <summary>
	/// Fills LCPlatform.coinItemList with coin packs priced in cash. The structure is the same as
	/// the energy list, plus a bonus rate.
	/// </summary>
	public Hashtable ParsingGetCoinItemList(ref Hashtable datas)
	{
		Hashtable result = new Hashtable();
		
		if (datas["status"] != null && datas["status"].ToString() != string.Empty)
		{
			if (datas["status"].ToString() == "success_cashcoinitems")
			{
				result.Add("status", global::STATUS.Success);
				
				if (datas["items"] != null && datas["items"].ToString() != string.Empty)
				{
					ArrayList itemList = datas["items"] as ArrayList;
					
					for (int n = 0; n < itemList.Count; n++)
					{
						Hashtable item = itemList[n] as Hashtable;
						
						ITEMINFO itemInfo;
						itemInfo = new ITEMINFO();
						
						itemInfo.itemId = item["id"].ToString();
						itemInfo.num_cash = int.Parse(item["num_cash"].ToString());
						// bonus_rate is required here, unlike in the energy list, and a missing
						// key throws NullReferenceException.
						itemInfo.bonusRate = float.Parse(item["bonus_rate"].ToString());

						if (item["num_cash_discount"] != null && item["num_cash_discount"].ToString() != string.Empty)
						{
							itemInfo.num_cash_discount = int.Parse(item["num_cash_discount"].ToString());
						}
						else
						{
							itemInfo.num_cash_discount = itemInfo.num_cash;
						}

						itemInfo.num_coin = int.Parse(item["num_coin"].ToString());
						
						LCPlatform.coinItemList.Add(itemInfo);
					}
				}
			}
            else if (datas["status"].ToString() == "failed_auth")
			{
				result.Add("status", STATUS.FailedAuth);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
            else if (datas["status"].ToString() == "on_maintenance")
            {
                result.Add("status", STATUS.ServerMaintenance);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                result.Add("status", global::STATUS.Fail);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
		}
		else
		{
			result.Add("status", global::STATUS.Fail);
		}
		
		return result;
	}

	/// <summary>
	/// Marks friends who cannot be invited again and reports how many invites remain. Only entries
	/// in noAppFriendList are affected. Flags are only set to false and never reset, so friends
	/// marked by an earlier call stay marked.
	/// </summary>
	public Hashtable ParsingGetInviteBlockedList(ref Hashtable datas)
	{
		Hashtable result = new Hashtable();

		if (datas["status"] != null && datas["status"].ToString() != string.Empty)
		{
			if (datas["status"].ToString() == "success_energyrequest")
			{
				result.Add("status", global::STATUS.Success);
				
				if (datas["used_friend_ids"] != null && datas["used_friend_ids"].ToString() != string.Empty)
				{
					ArrayList usedFriendsList = datas["used_friend_ids"] as ArrayList;

					// Each element is cast to string. A numeric id in the JSON array would throw
					// InvalidCastException.
					foreach (string userId in usedFriendsList)
					{
						foreach (SocialUserInfo si in LCSocialPlatform.noAppFriendList)
						{
							if (userId == si.userId)
							{
								si.canInvite = false;
								// Only the first friend with a matching id is flagged. An id with
								// no match in the list is ignored.
								break;
							}
						}
					}
				}

				if (datas["num_invite_remain"] != null && datas["num_invite_remain"].ToString() != string.Empty)
				{
					// The remaining count is returned as a string, not an int, so callers must
					// parse it. For example, "3" stays "3".
					result.Add("num_invite_remain", datas["num_invite_remain"].ToString());
				}
			}
            else if (datas["status"].ToString() == "failed_auth")
			{
				result.Add("status", STATUS.FailedAuth);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
            else if (datas["status"].ToString() == "on_maintenance")
            {
                result.Add("status", STATUS.ServerMaintenance);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
                result.Add("status", global::STATUS.Fail);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
		}
		else
		{
			result.Add("status", global::STATUS.Fail);
		}
		
		return result;
	}

    /// <summary>
    /// Handles paying to unlock a pet early. On success the coin and cash balances are refreshed,
    /// and the returned pet replaces its entry in DiscoPandaGamePlatform.petList. The three
    /// specific failure statuses map to their own STATUS values without an errorCode.
    /// </summary>
    public Hashtable ParsingPetFastUnlock(ref Hashtable datas)
    {
        Hashtable result = new Hashtable();

		if (datas["status"] != null && datas["status"].ToString() != string.Empty)
		{
			if (datas["status"].ToString() == "success_game_item_unlock")
			{
				result.Add("status", global::STATUS.Success);

				if (datas["player"] != null && datas["player"].ToString() != string.Empty)
				{
					Hashtable player = datas["player"] as Hashtable;

					// Each balance is updated only if present, so a reply with just "cash" leaves
					// coin unchanged.
					if (player["coin"] != null && player["coin"].ToString() != string.Empty)
					{
						LCSocialPlatform.myUserInfo.coin = int.Parse(player["coin"].ToString());
					}
					
					if (player["cash"] != null && player["cash"].ToString() != string.Empty)
					{
						LCSocialPlatform.myUserInfo.cash = int.Parse(player["cash"].ToString());
					}
				}

				if (datas["item"] != null && datas["item"].ToString() != string.Empty)
				{
					Hashtable item = datas["item"] as Hashtable;

					// SubParsingPetInfo receives the item table and null as its second argument.
					PETINFO petInfo = SubParsingPetInfo(item, null);

					// Only the first pet with the same id is replaced. If no pet matches, the list
					// is left unchanged but the parsed pet is still returned below.
					for (int i = 0; i < DiscoPandaGamePlatform.petList.Count; i++)
					{
						if (DiscoPandaGamePlatform.petList[i].id == petInfo.id)
						{
							DiscoPandaGamePlatform.petList[i] = petInfo;
							break;
						}
					}

					// "petInfo" is added only when the reply has an "item" table, so a success
					// result may lack it.
					result.Add("petInfo", petInfo);
				}
			}
			else if (datas["status"].ToString() == "failed_coin")
			{
				// NotEnoughCoin, NotEnoughCash and AlreadyUnlock come without an errorCode, unlike
				// the auth, maintenance and fallback failures.
				result.Add("status", global::STATUS.NotEnoughCoin);
			}
			else if (datas["status"].ToString() == "failed_cash")
			{
				result.Add("status", global::STATUS.NotEnoughCash);
			}
			else if (datas["status"].ToString() == "failed_already_unlocked")
			{
				result.Add("status", global::STATUS.AlreadyUnlock);
			}
            else if (datas["status"].ToString() == "failed_auth")
            {
                result.Add("status", STATUS.FailedAuth);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else if (datas["status"].ToString() == "on_maintenance")
            {
                result.Add("status", STATUS.ServerMaintenance);
                result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
            else
            {
				result.Add("status", global::STATUS.Fail);
				result.Add("errorCode", CompressErrorCode(datas["status"].ToString()));
            }
		}
		else
		{
			result.Add("status", global::STATUS.Fail);
		}

        return result;
    }
}
