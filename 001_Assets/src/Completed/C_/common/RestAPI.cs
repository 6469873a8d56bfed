/*
 * Turns decoded server replies for review rewards, fever perfect scores, player reset, hidden-shop
 * purchases, pet and panda gambles, pet experience items, minigame chances and an event reward
 * into a small result table for the caller. Each method reads the reply's "status" string and maps
 * it to a STATUS value stored under "status". For the failure statuses it recognizes, it also
 * stores CompressErrorCode of that same string under "errorCode". On a success status the payload
 * is copied into static state on DiscoPandaGamePlatform and LCSocialPlatform.myUserInfo, which
 * other code reads afterwards, so the returned table mostly carries only the outcome. A missing or
 * empty status always yields Fail with no error code.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Security.Cryptography;

public partial class RestAPI : MonoBehaviour
{
    #region HTTP Encoding
	/// <summary>
	/// Appends one REVIEWREWARDRECORD per entry of the "reviews" list to
	/// DiscoPandaGamePlatform.reviewRewardRecord. Nothing here clears that list first, so after the
	/// call it holds whatever it held before plus the new entries. An unrecognized non-empty status
	/// returns Fail without an error code, unlike most of the methods below.
	/// </summary>
	public Hashtable ParsingGetReviewRewardRecord (ref Hashtable datas)
	{
        Hashtable hsAns = new Hashtable();
		
        // The reply table is only read, never reassigned, even though it is passed by ref; a null
        // or empty status skips every branch and gives plain Fail.
        if(datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
			if(datas["status"].ToString() == "success_review")
			{
				hsAns.Add("status", STATUS.Success);
				
				// A success reply without "reviews" still returns Success and adds nothing.
				if(datas["reviews"] != null && datas["reviews"].ToString() != string.Empty)
				{
					ArrayList alRes = datas["reviews"] as ArrayList;
					
					// If "reviews" is not an ArrayList, the as cast yields null and the foreach
					// throws; each element must also be a Hashtable or the loop's cast throws
					// InvalidCastException.
					foreach(Hashtable hs in alRes)
					{
						REVIEWREWARDRECORD rrr = new REVIEWREWARDRECORD();
						
						// Every field is required: a missing key makes ToString throw, and the
						// Parse calls throw FormatException on malformed text, so one bad entry
						// aborts the method after earlier entries were already appended.
						rrr.type = hs["reward_type"].ToString();
						rrr.amount = int.Parse(hs["reward_amount"].ToString());
						// DateTime.Parse and float.Parse read the text using the current culture's
						// date and number formats.
						rrr.time = DateTime.Parse(hs["datetime"].ToString());
						rrr.osType = hs["os_type"].ToString();
						rrr.clientVersion = float.Parse(hs["version"].ToString());
						
						DiscoPandaGamePlatform.reviewRewardRecord.Add(rrr);
					}
				}
			}
			else if(datas["status"].ToString() == "failed_auth")
			{
				hsAns.Add("status", STATUS.FailedAuth);
				// The error code is derived from the raw status text, here always "failed_auth",
				// so the same code comes back for every auth failure.
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "on_maintenance")
			{
				hsAns.Add("status", STATUS.ServerMaintenance);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else
			{
				hsAns.Add("status", STATUS.Fail);	
			}
		}
		else
		{
			hsAns.Add("status", STATUS.Fail);
		}
		
		return hsAns;
	}
	
    /// <summary>
    /// Fills DiscoPandaGamePlatform.feverPerfectScoreData with id and perfect-score pairs,
    /// appending to its existing contents; both fields of each entry must be present integers or
    /// int.Parse throws.
    /// </summary>
    public Hashtable ParsingGetFeverPerfectScoreData (ref Hashtable datas)
	{
        Hashtable hsAns = new Hashtable();
		
        if(datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
			if(datas["status"].ToString() == "success_gamedata_feverpatternperfectscore")
			{
				hsAns.Add("status", STATUS.Success);
				
				if(datas["perfect_scores"] != null && datas["perfect_scores"].ToString() != string.Empty)
				{
					ArrayList alRes = datas["perfect_scores"] as ArrayList;
					
					foreach(Hashtable hs in alRes)
					{
						FEVERPERFECTSCOREINFO feverInfo = new FEVERPERFECTSCOREINFO();
						
						feverInfo.id = int.Parse(hs["id"].ToString());
						feverInfo.perfectScore = int.Parse(hs["perfect_score"].ToString());
						
						DiscoPandaGamePlatform.feverPerfectScoreData.Add(feverInfo);
					}
				}
				else
				{
					// A success reply with no "perfect_scores" is downgraded to Fail. The indexer
					// overwrites the Success already added, because a second Add with the same key
					// would throw ArgumentException.
					hsAns["status"] = STATUS.Fail;
				}
			}
			else if(datas["status"].ToString() == "failed_auth")
			{
				hsAns.Add("status", STATUS.FailedAuth);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "on_maintenance")
			{
				hsAns.Add("status", STATUS.ServerMaintenance);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else
			{
				hsAns.Add("status", STATUS.Fail);	
			}
		}
		else
		{
			hsAns.Add("status", STATUS.Fail);
		}
		
		return hsAns;
	}
	
    /// <summary>
    /// Changes no shared state and only reports the outcome of resetting the player. Every
    /// non-empty status other than "success_reset_player" carries an error code, including statuses
    /// it does not recognize.
    /// </summary>
    public Hashtable ParsingUnregisterUserInfoReset (ref Hashtable datas)
	{
        Hashtable hsAns = new Hashtable();
		
        if(datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
			if(datas["status"].ToString() == "success_reset_player")
			{
				hsAns.Add("status", STATUS.Success);
			}
			else if(datas["status"].ToString() == "failed_auth")
			{
				hsAns.Add("status", STATUS.FailedAuth);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "on_maintenance")
			{
				hsAns.Add("status", STATUS.ServerMaintenance);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else
			{
				hsAns.Add("status", STATUS.Fail);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
		}
		else
		{
			hsAns.Add("status", STATUS.Fail);
		}
		
		return hsAns;
	}
	
    /// <summary>
    /// On success, refreshes the player's coin and cash from the "player" block and returns the
    /// amounts spent under "used_coin" and "used_cash" only when the server sends them, so callers
    /// have to check that those keys exist.
    /// </summary>
    public Hashtable ParsingBuyHiddenItem (ref Hashtable datas)
	{
        Hashtable hsAns = new Hashtable();
		
        if(datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
			if(datas["status"].ToString() == "success_hiddenshop_buy")
			{
				hsAns.Add("status", STATUS.Success);
				
				if(datas["player"] != null && datas["player"].ToString() != string.Empty)
				{
					// Both balances are replaced with the server's values rather than adjusted
					// locally; the player block must contain both "coin" and "cash" or this
					// throws.
					Hashtable playerInfo = datas["player"] as Hashtable;
					
					LCSocialPlatform.myUserInfo.coin = int.Parse (playerInfo["coin"].ToString());
					LCSocialPlatform.myUserInfo.cash = int.Parse (playerInfo["cash"].ToString());
				}
				
				if(datas["used_coin"] != null && datas["used_coin"].ToString() != string.Empty)
				{
					hsAns.Add ("used_coin", int.Parse (datas["used_coin"].ToString()));
				}
				
				if(datas["used_cash"] != null && datas["used_cash"].ToString() != string.Empty)
				{
					hsAns.Add ("used_cash", int.Parse (datas["used_cash"].ToString()));
				}
			}
			else if(datas["status"].ToString() == "failed_auth")
			{
				hsAns.Add("status", STATUS.FailedAuth);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "failed_coin")
			{
				// Shortage statuses get their own STATUS values so the caller can tell missing
				// coin or cash apart from a generic failure.
				hsAns.Add("status", STATUS.NotEnoughCoin);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "failed_cash")
			{
				hsAns.Add("status", STATUS.NotEnoughCash);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "on_maintenance")
			{
				hsAns.Add("status", STATUS.ServerMaintenance);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else
			{
				hsAns.Add("status", STATUS.Fail);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
		}
		else
		{
			hsAns.Add("status", STATUS.Fail);
		}
		
		return hsAns;
	}
	
    /// <summary>
    /// Loads pet gamble pricing into DiscoPandaGamePlatform.PetGambleInfo and PetGambleInfo2, plus
    /// the date of the last gamble.
    /// </summary>
    public Hashtable ParsingGetPetGambleInfo (ref Hashtable datas)
	{
		// PetGambleInfo is replaced with a fresh GAMBLEINFO before the status is checked, so after
		// any failure it holds default values. PetGambleInfo2 is not replaced here and keeps any
		// earlier field the reply omits.
		DiscoPandaGamePlatform.PetGambleInfo = new GAMBLEINFO();
		
        Hashtable hsAns = new Hashtable();
		
        if(datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
			if(datas["status"].ToString() == "success_petgamble")
			{
				hsAns.Add("status", STATUS.Success);
				
				// lastGambleDate changes only when the server sends a date; otherwise the previous
				// value stays.
				if (datas["date_last_gamble"] != null && datas["date_last_gamble"].ToString() != string.Empty) {
					DiscoPandaGamePlatform.lastGambleDate = DateTime.Parse (datas["date_last_gamble"].ToString());
				}
				
				if(datas["gamble"] != null && datas["gamble"].ToString() != string.Empty)
				{
					Hashtable hsGamble = datas["gamble"] as Hashtable;
					
					if(hsGamble["discount"] != null && hsGamble["discount"].ToString() != string.Empty) {
						// The cast needs the decoded value to be a boxed bool; a string such as
						// "true" would throw InvalidCastException.
						DiscoPandaGamePlatform.PetGambleInfo.isDiscount = (bool)hsGamble["discount"];	
					}
					 
					if(hsGamble["cost_type"] != null && hsGamble["cost_type"].ToString() != string.Empty) {
						// A cost_type other than the four listed leaves costType at its current
						// value, which after the reset above is the GAMBLEINFO default.
						if(hsGamble["cost_type"].ToString() == "cash") {
							DiscoPandaGamePlatform.PetGambleInfo.costType = COSTTYPE.CASH;	
						} else if(hsGamble["cost_type"].ToString() == "coin") {
							DiscoPandaGamePlatform.PetGambleInfo.costType = COSTTYPE.COIN;	
						} else if(hsGamble["cost_type"].ToString() == "money") {
							DiscoPandaGamePlatform.PetGambleInfo.costType = COSTTYPE.MONEY;	
						} else if(hsGamble["cost_type"].ToString() == "energy") {
							DiscoPandaGamePlatform.PetGambleInfo.costType = COSTTYPE.ENERGY;	
						}
					}
					 
					if(hsGamble["cost"] != null && hsGamble["cost"].ToString() != string.Empty) {
						// Fields missing from the gamble block keep their defaults, so for example
						// a reply with "cost" 100 and no "cost_discount" leaves cost_discount at
						// its default.
						DiscoPandaGamePlatform.PetGambleInfo.cost = int.Parse (hsGamble["cost"].ToString());
					}
					
					if(hsGamble["cost_discount"] != null && hsGamble["cost_discount"].ToString() != string.Empty) {
						DiscoPandaGamePlatform.PetGambleInfo.cost_discount = int.Parse (hsGamble["cost_discount"].ToString());
					}
					 
					 
					if(hsGamble["discount2"] != null && hsGamble["discount2"].ToString() != string.Empty) {
						 DiscoPandaGamePlatform.PetGambleInfo2.isDiscount = (bool)hsGamble["discount2"];	
					}
					

					// The second price recognizes only "cash" and "coin"; "money" or "energy" here
					// leave PetGambleInfo2.costType unchanged.
					if (hsGamble["cost_type2"] != null && hsGamble["cost_type2"].ToString() != string.Empty) {
						if(hsGamble["cost_type2"].ToString() == "cash") {
							DiscoPandaGamePlatform.PetGambleInfo2.costType = COSTTYPE.CASH;
						} else if(hsGamble["cost_type2"].ToString() == "coin") {
							DiscoPandaGamePlatform.PetGambleInfo2.costType = COSTTYPE.COIN;
						}
					}
					
					if(hsGamble["cost2"] != null && hsGamble["cost2"].ToString() != string.Empty) {
						DiscoPandaGamePlatform.PetGambleInfo2.cost = int.Parse (hsGamble["cost2"].ToString());
					}
					
					if(hsGamble["cost_discount2"] != null && hsGamble["cost_discount2"].ToString() != string.Empty) {
						DiscoPandaGamePlatform.PetGambleInfo2.cost_discount = int.Parse (hsGamble["cost_discount2"].ToString());
					}
					
				}
			}
			else if(datas["status"].ToString() == "failed_auth")
			{
				hsAns.Add("status", STATUS.FailedAuth);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "failed_coin")
			{
				hsAns.Add("status", STATUS.NotEnoughCoin);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "failed_cash")
			{
				hsAns.Add("status", STATUS.NotEnoughCash);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "on_maintenance")
			{
				hsAns.Add("status", STATUS.ServerMaintenance);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else
			{
				hsAns.Add("status", STATUS.Fail);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
		}
		else
		{
			hsAns.Add("status", STATUS.Fail);
		}
		
		return hsAns;
	}
	
    /// <summary>
    /// Same layout as the pet gamble parser, but it writes PandaGambleInfo and PandaGambleInfo2 and
    /// also accepts "success_petgamble" as success.
    /// </summary>
    public Hashtable ParsingGetPandaGambleInfo (ref Hashtable datas)
	{
      
        Hashtable hsAns = new Hashtable();
		
        if(datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
			if(datas["status"].ToString() == "success_pandagamble" || datas["status"].ToString() == "success_petgamble")
			{
				hsAns.Add("status", STATUS.Success);
				
				// Both infos are replaced only on success, so a failed request leaves the
				// previously loaded prices in place, while a successful one resets any field the
				// gamble block omits to the GAMBLEINFO default.
				DiscoPandaGamePlatform.PandaGambleInfo = new GAMBLEINFO ();
				DiscoPandaGamePlatform.PandaGambleInfo2 = new GAMBLEINFO ();
				
				if(datas["gamble"] != null && datas["gamble"].ToString() != string.Empty)
				{
					Hashtable hsGamble = datas["gamble"] as Hashtable;
					
					if(hsGamble["discount"] != null && hsGamble["discount"].ToString() != string.Empty) {
						DiscoPandaGamePlatform.PandaGambleInfo.isDiscount = (bool)hsGamble["discount"];	
					}
					 
					if(hsGamble["cost_type"] != null && hsGamble["cost_type"].ToString() != string.Empty) {
						if(hsGamble["cost_type"].ToString() == "cash") {
							DiscoPandaGamePlatform.PandaGambleInfo.costType = COSTTYPE.CASH;	
						} else if(hsGamble["cost_type"].ToString() == "coin") {
							DiscoPandaGamePlatform.PandaGambleInfo.costType = COSTTYPE.COIN;	
						} else if(hsGamble["cost_type"].ToString() == "money") {
							DiscoPandaGamePlatform.PandaGambleInfo.costType = COSTTYPE.MONEY;	
						} else if(hsGamble["cost_type"].ToString() == "energy") {
							DiscoPandaGamePlatform.PandaGambleInfo.costType = COSTTYPE.ENERGY;	
						}
					}
					 
					if(hsGamble["cost"] != null && hsGamble["cost"].ToString() != string.Empty) {
						DiscoPandaGamePlatform.PandaGambleInfo.cost = int.Parse (hsGamble["cost"].ToString());
					}
					
					if(hsGamble["cost_discount"] != null && hsGamble["cost_discount"].ToString() != string.Empty) {
						DiscoPandaGamePlatform.PandaGambleInfo.cost_discount = int.Parse (hsGamble["cost_discount"].ToString());
					}
					 
					 
					if(hsGamble["discount2"] != null && hsGamble["discount2"].ToString() != string.Empty) {
						 DiscoPandaGamePlatform.PandaGambleInfo2.isDiscount = (bool)hsGamble["discount2"];	
					}
					
					// Unlike the pet version, the second price here accepts all four cost types.
					if (hsGamble["cost_type2"] != null && hsGamble["cost_type2"].ToString() != string.Empty) {
						if(hsGamble["cost_type2"].ToString() == "cash") {
							DiscoPandaGamePlatform.PandaGambleInfo2.costType = COSTTYPE.CASH;	
						} else if(hsGamble["cost_type2"].ToString() == "coin") {
							DiscoPandaGamePlatform.PandaGambleInfo2.costType = COSTTYPE.COIN;	
						} else if(hsGamble["cost_type2"].ToString() == "money") {
							DiscoPandaGamePlatform.PandaGambleInfo2.costType = COSTTYPE.MONEY;	
						} else if(hsGamble["cost_type2"].ToString() == "energy") {
							DiscoPandaGamePlatform.PandaGambleInfo2.costType = COSTTYPE.ENERGY;	
						}
					}
					
					if(hsGamble["cost2"] != null && hsGamble["cost2"].ToString() != string.Empty) {
						DiscoPandaGamePlatform.PandaGambleInfo2.cost = int.Parse (hsGamble["cost2"].ToString());
					}
					
					if(hsGamble["cost_discount2"] != null && hsGamble["cost_discount2"].ToString() != string.Empty) {
						DiscoPandaGamePlatform.PandaGambleInfo2.cost_discount = int.Parse (hsGamble["cost_discount2"].ToString());
					}
					
				}
			}
			else if(datas["status"].ToString() == "failed_auth")
			{
				hsAns.Add("status", STATUS.FailedAuth);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "failed_coin")
			{
				hsAns.Add("status", STATUS.NotEnoughCoin);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "failed_cash")
			{
				hsAns.Add("status", STATUS.NotEnoughCash);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "on_maintenance")
			{
				hsAns.Add("status", STATUS.ServerMaintenance);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else
			{
				hsAns.Add("status", STATUS.Fail);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
		}
		else
		{
			hsAns.Add("status", STATUS.Fail);
		}
		
		return hsAns;
	}
	
    /// <summary>
    /// Applies the reply to buying a pet gamble. The drawn reward goes into
    /// DiscoPandaGamePlatform.gambleResult, the player's balances are refreshed, and a won pet
    /// replaces its entry in petList.
    /// </summary>
    public Hashtable ParsingBuyPetGamble (ref Hashtable datas)
	{
		// The result is reset on entry, so on any failure status callers see a default
		// GAMBLERESULT rather than the previous draw.
		DiscoPandaGamePlatform.gambleResult = new GAMBLERESULT();
		
        Hashtable hsAns = new Hashtable();
		
        if(datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
			if(datas["status"].ToString() == "success_petgamble_buy")
			{
				hsAns.Add("status", STATUS.Success);
				
				// Each result field is copied only when present, so an omitted field keeps the
				// default from the reset above.
				if(datas["result"] != null && datas["result"].ToString() != string.Empty)
				{
					Hashtable hsResult = datas["result"] as Hashtable;

					if(hsResult["reward_id"] != null && hsResult["reward_id"].ToString() != string.Empty) {
						DiscoPandaGamePlatform.gambleResult.rewardId = hsResult["reward_id"].ToString();
					}
					
					if(hsResult["id"] != null && hsResult["id"].ToString() != string.Empty) {
						DiscoPandaGamePlatform.gambleResult.id = int.Parse(hsResult["id"].ToString());
					}
					
					if(hsResult["pet_id"] != null && hsResult["pet_id"].ToString() != string.Empty) {
						DiscoPandaGamePlatform.gambleResult.petId = int.Parse(hsResult["pet_id"].ToString());
					}
					
					if(hsResult["type"] != null && hsResult["type"].ToString() != string.Empty) {
						DiscoPandaGamePlatform.gambleResult.type = hsResult["type"].ToString();
					}
					
					if(hsResult["limit"] != null && hsResult["limit"].ToString() != string.Empty) {
						DiscoPandaGamePlatform.gambleResult.limit = int.Parse (hsResult["limit"].ToString());
					}
					
					if(hsResult["amount"] != null && hsResult["amount"].ToString() != string.Empty) {
						DiscoPandaGamePlatform.gambleResult.amount = int.Parse (hsResult["amount"].ToString());
					}
					
					if(hsResult["luckpoint"] != null && hsResult["luckpoint"].ToString() != string.Empty) {
						DiscoPandaGamePlatform.gambleResult.luckPoint = int.Parse (hsResult["luckpoint"].ToString());
					}
					
					if(hsResult["name"] != null && hsResult["name"].ToString() != string.Empty) {
						DiscoPandaGamePlatform.gambleResult.name = hsResult["name"].ToString();
					}
					
					if(hsResult["description"] != null && hsResult["description"].ToString() != string.Empty) {
						DiscoPandaGamePlatform.gambleResult.description = hsResult["description"].ToString();
					}
					
					if(hsResult["asset_name"] != null && hsResult["asset_name"].ToString() != string.Empty) {
						DiscoPandaGamePlatform.gambleResult.assetName = hsResult["asset_name"].ToString();
					} 
					
					// The lost-reward fields are set only when lose_reward_type is present. A type
					// other than coin, cash or energy leaves lostRewardType at its default, while
					// the amount below is still set.
					if(hsResult["lose_reward_type"] != null && hsResult["lose_reward_type"].ToString() != string.Empty) {
						if(hsResult["lose_reward_type"].ToString().Equals("coin")) {
							DiscoPandaGamePlatform.gambleResult.lostRewardType = REWARDTYPE.COIN;
						}
						else if(hsResult["lose_reward_type"].ToString().Equals("cash")) {
							DiscoPandaGamePlatform.gambleResult.lostRewardType = REWARDTYPE.CASH;
						}
						else if(hsResult["lose_reward_type"].ToString().Equals("energy")) {
							DiscoPandaGamePlatform.gambleResult.lostRewardType = REWARDTYPE.ENERGY;
						}
						 
						if(hsResult["lose_reward_amount"] != null && hsResult["lose_reward_amount"].ToString() != string.Empty) {
							DiscoPandaGamePlatform.gambleResult.lostRewardAmount = int.Parse (hsResult["lose_reward_amount"].ToString());
						}
						else {
							// -1 marks a lost reward whose amount the server omitted; for example,
							// lose_reward_type "coin" with no lose_reward_amount gives
							// lostRewardAmount -1.
							DiscoPandaGamePlatform.gambleResult.lostRewardAmount = -1;
						}
					}
				}
				
				// Unlike the result fields, the player block must hold both "coin" and "cash" once
				// it is present, or int.Parse or ToString throws.
				if (datas["player"] != null && datas["player"].ToString() != string.Empty) {
					Hashtable playerInfo = datas["player"] as Hashtable;
					
					LCSocialPlatform.myUserInfo.coin = int.Parse (playerInfo["coin"].ToString());
					LCSocialPlatform.myUserInfo.cash = int.Parse (playerInfo["cash"].ToString());
				}
				
				if(datas["new_item"] != null && datas["new_item"].ToString() != string.Empty)
				{
					Hashtable hsNewItem = datas["new_item"] as Hashtable;

					if(hsNewItem["id"] != null) {
						// Every petList entry whose id string equals the new item's id is updated,
						// because the loop does not stop at the first match; if nothing matches,
						// petList and both unlock flags stay untouched.
						for(int i = 0; i < DiscoPandaGamePlatform.petList.Count; i++) {
							if(DiscoPandaGamePlatform.petList[i].id == hsNewItem["id"].ToString()) {
								PETINFO petInfo = DiscoPandaGamePlatform.petList[i];
								// SubParsingPetInfo receives the current entry and returns the
								// PETINFO that replaces it at index i.
								PETINFO newPetInfo = SubParsingPetInfo(hsNewItem, petInfo);
								
								// When the returned pet reports isLevelUp, the result flags
								// higherPetUnlocked. Otherwise it flags newPetUnlocked, records
								// the id in GameManager.EarlyUnlockPetID and queues the pet in
								// petUnlockInfo.
								if(newPetInfo.isLevelUp) {
									DiscoPandaGamePlatform.gambleResult.newPetUnlocked = false;
									DiscoPandaGamePlatform.gambleResult.higherPetUnlocked = true;
								} else {
									newPetInfo.isLevelUp = false;
									GameManager.EarlyUnlockPetID = newPetInfo.id;
									DiscoPandaGamePlatform.gambleResult.newPetUnlocked = true;
									DiscoPandaGamePlatform.gambleResult.higherPetUnlocked = false;

									DiscoPandaGamePlatform.petUnlockInfo.Add(newPetInfo);
								}
								
								DiscoPandaGamePlatform.petList[i] = newPetInfo;
							}
						}
					}
					
				}
			}
			else if(datas["status"].ToString() == "failed_auth")
			{
				hsAns.Add("status", STATUS.FailedAuth);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "failed_coin")
			{
				hsAns.Add("status", STATUS.NotEnoughCoin);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "failed_cash")
			{
				hsAns.Add("status", STATUS.NotEnoughCash);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "on_maintenance")
			{
				hsAns.Add("status", STATUS.ServerMaintenance);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else
			{
				hsAns.Add("status", STATUS.Fail);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
		}
		else
		{
			hsAns.Add("status", STATUS.Fail);
		}
		
		return hsAns;
	}
	
    /// <summary>
    /// Parses the reply to using an experience item on a pet. The pet built from "item" is returned
    /// under "petInfo" and is not written into petList here, so applying it is left to the caller.
    /// </summary>
    public Hashtable ParsingUsePetExpStright (ref Hashtable datas)
	{
		// The shared gambleResult is reset on entry whatever the status turns out to be.
		DiscoPandaGamePlatform.gambleResult = new GAMBLERESULT();
		
        Hashtable hsAns = new Hashtable();
		
        if(datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
			if(datas["status"].ToString() == "success_petgamble_use_expstraight")
			{
				hsAns.Add("status", STATUS.Success);
				
				if(datas["item"] != null && datas["item"].ToString() != string.Empty)
				{
					Hashtable hsItem = datas["item"] as Hashtable;
					
					// SubParsingPetInfo is given null in place of an existing entry, so the
					// PETINFO comes from the item table alone.
					PETINFO petInfo = SubParsingPetInfo(hsItem, null);
					hsAns.Add("petInfo", petInfo);
				}
			}
			else if(datas["status"].ToString() == "failed_auth")
			{
				hsAns.Add("status", STATUS.FailedAuth);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "failed_coin")
			{
				hsAns.Add("status", STATUS.NotEnoughCoin);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "failed_cash")
			{
				hsAns.Add("status", STATUS.NotEnoughCash);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "on_maintenance")
			{
				hsAns.Add("status", STATUS.ServerMaintenance);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else
			{
				hsAns.Add("status", STATUS.Fail);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
		}
		else
		{
			hsAns.Add("status", STATUS.Fail);
		}
		
		return hsAns;
	}
	
    /// <summary>
    /// Only reports whether a minigame chance was consumed, with success status "success". An
    /// unknown status gives Fail without an error code, and no shared state changes.
    /// </summary>
    public Hashtable ParsingMinigameChanceConsume (ref Hashtable datas)
	{
        Hashtable hsAns = new Hashtable();
		
        if(datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
			if(datas["status"].ToString() == "success")
			{
				hsAns.Add("status", STATUS.Success);
			}
			else if(datas["status"].ToString() == "failed_auth")
			{
				hsAns.Add("status", STATUS.FailedAuth);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "on_maintenance")
			{
				hsAns.Add("status", STATUS.ServerMaintenance);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else
			{
				hsAns.Add("status", STATUS.Fail);
			}
		}
		else
		{
			hsAns.Add("status", STATUS.Fail);
		}
		
		return hsAns;
	}
	
    /// <summary>
    /// Handles an event reply that accepts two success statuses and copies each player field that
    /// is present. A reply carrying only "coin" leaves cash, energy and the reward marker as they
    /// were.
    /// </summary>
    public Hashtable ParsingObnenixEvent (ref Hashtable datas)
	{
		// The shared gambleResult is reset on entry regardless of status.
		DiscoPandaGamePlatform.gambleResult = new GAMBLERESULT();
		
        Hashtable hsAns = new Hashtable();
		
        if(datas["status"] != null && datas["status"].ToString() != string.Empty)
        {
			if(datas["status"].ToString() == "success_temp_get_coin" || datas["status"].ToString() == "success")
			{
				hsAns.Add("status", STATUS.Success);

				if(datas["player"] != null && datas["player"].ToString() != string.Empty) {
					Hashtable hsPlayer = datas["player"] as Hashtable;
					
					// Each balance is checked on its own with string.IsNullOrEmpty, so a partial
					// player block is accepted here, unlike in the purchase parsers above.
					if(hsPlayer["coin"] != null && !string.IsNullOrEmpty(hsPlayer["coin"].ToString())) {
						LCSocialPlatform.myUserInfo.coin = int.Parse(hsPlayer["coin"].ToString());
					}
					
					if(hsPlayer["cash"] != null && !string.IsNullOrEmpty(hsPlayer["cash"].ToString())) {
						LCSocialPlatform.myUserInfo.cash = int.Parse(hsPlayer["cash"].ToString());
					}
					
					if(hsPlayer["energy"] != null && !string.IsNullOrEmpty(hsPlayer["energy"].ToString())) {
						LCSocialPlatform.myUserInfo.currentEnergy = int.Parse(hsPlayer["energy"].ToString());
					}
					
					if(hsPlayer["obnenix_event_rewarded"] != null && !string.IsNullOrEmpty(hsPlayer["obnenix_event_rewarded"].ToString())) {
						// The reward marker is stored as the raw string the server sends, with no
						// parsing.
						LCSocialPlatform.myUserInfo.obnenixReward = hsPlayer["obnenix_event_rewarded"].ToString();
					}
				}
			}
			else if(datas["status"].ToString() == "failed_auth")
			{
				hsAns.Add("status", STATUS.FailedAuth);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "failed_coin")
			{
				hsAns.Add("status", STATUS.NotEnoughCoin);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "failed_cash")
			{
				hsAns.Add("status", STATUS.NotEnoughCash);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else if(datas["status"].ToString() == "on_maintenance")
			{
				hsAns.Add("status", STATUS.ServerMaintenance);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
			else
			{
				hsAns.Add("status", STATUS.Fail);
				hsAns.Add ("errorCode", CompressErrorCode(datas["status"].ToString()));
			}
		}
		else
		{
			hsAns.Add("status", STATUS.Fail);
		}
		
		return hsAns;
	}
	
	#endregion
   
}
