/*
 * Turns decoded server responses for a finished game and for various gift and invite requests into
 * small result Hashtables keyed by "status", sometimes with "errorCode" or a reward amount. Each
 * parser maps the server's "status" string to a STATUS value by exact, case-sensitive comparison.
 * Several parsers also copy fields from a nested "player" table into the shared
 * LCSocialPlatform.myUserInfo object, and the game-result parser appends to
 * DiscoPandaGamePlatform.petUnlockInfo and petList. All of these side effects happen during
 * parsing, before the result is returned. Each field copy is guarded by the key being present with
 * a non-empty string form; otherwise the old value stays, except for two fields that are reset.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class RestAPI :  MonoBehaviour {

	/// <summary>
	/// Handles the game-complete response. Player stats, unlocked items and the item list are read
	/// only when status is "success_game_complete". On success the returned table holds just
	/// "status"; the updated stats are read from myUserInfo afterwards. The datas table is read but
	/// never reassigned, even though it is passed by ref.
	/// </summary>
	public Hashtable ParsingSendGameResult(ref  Hashtable datas ) 
	{
		// Each branch below adds "status" and "errorCode" at most once, so Hashtable.Add never
		// meets a duplicate key here.
		Hashtable ht = new Hashtable();
		// A missing or empty status falls through to the outer else and yields Fail with no
		// "errorCode".
		if( datas["status"] != null && datas["status"].ToString() != string.Empty )
		{			
			if( datas["status"].ToString() == "success_game_complete" )
			{
				ht.Add( "status" , STATUS.Success ) ;
				// The value must be a Hashtable. The "as" cast gives null for any other type, and
				// the first lookup on playerHt would then throw.
				if( datas["player"] != null && datas["player"].ToString() != string.Empty  )
				{
					Hashtable playerHt = datas["player"] as Hashtable;
					// The direct (bool) cast needs a boxed bool from the decoder. A string such as
					// "true" would throw InvalidCastException here.
					if( playerHt["levelup"] != null && playerHt["levelup"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.isLevelUp = (bool) playerHt["levelup"];
					}
					
					if( playerHt["level"] != null && playerHt["level"].ToString() != string.Empty  )
					{
						// int.Parse throws FormatException on text such as "12.5". Because fields
						// are written one at a time, fields assigned before a failing key keep
						// their new values while later ones keep their old values.
						LCSocialPlatform.myUserInfo.level =  int.Parse( playerHt["level"].ToString()  ) ;
					}
					
					if( playerHt["exp"] != null && playerHt["exp"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.exp = int.Parse( playerHt["exp"].ToString()  ) ;
					}
					
					if( playerHt["exp_min"] != null && playerHt["exp_min"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.minExp = int.Parse( playerHt["exp_min"].ToString()  ) ;
					}
					
					if( playerHt["exp_max"] != null && playerHt["exp_max"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.maxExp = int.Parse( playerHt["exp_max"].ToString()  ) ;
					}
					
					if( playerHt["cash"] != null && playerHt["cash"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.cash = int.Parse( playerHt["cash"].ToString()  ) ;
					}
					
					if( playerHt["cash_bonus"] != null && playerHt["cash_bonus"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.cashBonus = int.Parse( playerHt["cash_bonus"].ToString()  ) ;
					}
					
					// Unlike most fields, this one is reset to 0 when the key is absent. A bonus
					// from an earlier game therefore does not carry into a result that omits it.
					if( playerHt["cash_bonus_panda"] != null && playerHt["cash_bonus_panda"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.cashBonusPanda = int.Parse( playerHt["cash_bonus_panda"].ToString()  ) ;
					}
					else
					{
						LCSocialPlatform.myUserInfo.cashBonusPanda = 0;
					}
					
					if( playerHt["coin"] != null && playerHt["coin"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.coin = int.Parse( playerHt["coin"].ToString()  ) ;
					}
					
					if( playerHt["coin_reward"] != null && playerHt["coin_reward"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.coinReward = int.Parse( playerHt["coin_reward"].ToString()  ) ;
					}
					
					if( playerHt["coin_bonus"] != null && playerHt["coin_bonus"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.coinBonus = int.Parse( playerHt["coin_bonus"].ToString()  ) ;
					}
					
					if( playerHt["point"] != null && playerHt["point"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.score = int.Parse( playerHt["point"].ToString()  ) ;
					}
					
					if( playerHt["all_best_point"] != null && playerHt["all_best_point"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.allBestScore = int.Parse( playerHt["all_best_point"].ToString()  ) ;
					}
					
					// The server key "best_point" is stored in containCurrentGameHighScore, and
					// "pre_point" below goes to highScore; the key names and field names do not
					// line up one to one.
					if( playerHt["best_point"] != null && playerHt["best_point"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.containCurrentGameHighScore = int.Parse( playerHt["best_point"].ToString()  ) ;
					}
					
					if( playerHt["pre_point"] != null && playerHt["pre_point"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.highScore = int.Parse( playerHt["pre_point"].ToString()  ) ;
					}
					
					if( playerHt["score_bonus"] != null && playerHt["score_bonus"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.score_bonus = int.Parse( playerHt["score_bonus"].ToString()  ) ;
					}
					
					if( playerHt["score_bonus_levelup"] != null && playerHt["score_bonus_levelup"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.score_bonus_levelup = int.Parse( playerHt["score_bonus_levelup"].ToString()  ) ;
					}
					
					if( playerHt["remain_time"] != null && playerHt["remain_time"].ToString() != string.Empty  )
					{
						// The server's "remain_time" value is stored as nextEnergyTickTime without
						// conversion.
						LCSocialPlatform.myUserInfo.nextEnergyTickTime = int.Parse( playerHt["remain_time"].ToString()  ) ;
					}
					
					if( playerHt["energy"] != null && playerHt["energy"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.currentEnergy = int.Parse( playerHt["energy"].ToString()  ) ;
					}
					
					if( playerHt["energy_max"] != null && playerHt["energy_max"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.maxEnergy = int.Parse( playerHt["energy_max"].ToString()  ) ;
					}
					
					if( playerHt["new_record"] != null && playerHt["new_record"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.newRecord = (bool) playerHt["new_record"];
					}
					
					
					// The same count is parsed twice and written to two fields, so both always
					// hold the same number after this block.
					if( playerHt["num_game_complete"] != null && playerHt["num_game_complete"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.EventCount_GamePlayCount = int.Parse( playerHt["num_game_complete"].ToString()  ) ;
						LCSocialPlatform.myUserInfo.gameCompleteCount = int.Parse( playerHt["num_game_complete"].ToString()  ) ;
					}

					
					
					
					if( playerHt["coin_reward_percent"] != null && playerHt["coin_reward_percent"].ToString() != string.Empty  )
					{
						// float.Parse uses the current thread culture. The decimal separator in
						// the server text must match it; for example, "1.5" fails under a culture
						// that uses a comma.
						LCSocialPlatform.myUserInfo.coinRewardPercent = float.Parse( playerHt["coin_reward_percent"].ToString()  ) ;
					}
					
					if( playerHt["exp_value"] != null && playerHt["exp_value"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.expReward = int.Parse( playerHt["exp_value"].ToString()  ) ;
					}
					
					if( playerHt["panda_levelbonus"] != null && playerHt["panda_levelbonus"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.pandaScoreBonus = int.Parse( playerHt["panda_levelbonus"].ToString()  ) ;
					}
					

					if( playerHt["panda_expbonus"] != null && playerHt["panda_expbonus"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.pandaExpBonus = int.Parse( playerHt["panda_expbonus"].ToString()  ) ;
					}
															
					if( playerHt["panda_cookiebonus"] != null && playerHt["panda_cookiebonus"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.pandaCoinBonus = int.Parse( playerHt["panda_cookiebonus"].ToString()  ) ;
					}

					// isNewBadge is forced to false when the key is missing, so only a response
					// that carries "new_title" can leave it true.
					if( playerHt["new_title"] != null && playerHt["new_title"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.isNewBadge = (bool) playerHt["new_title"];
					}
					else
					{
						LCSocialPlatform.myUserInfo.isNewBadge = false;
					}

					if( playerHt["badge_asset_name"] != null && playerHt["badge_asset_name"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.badgeAssetName =  playerHt["badge_asset_name"].ToString()  ;
					}
					
					// Only the exact strings "coin", "cash" and "energy" are recognised. Any other
					// value leaves badgeRewardType as it was from an earlier response.
					if( playerHt["badge_reward_type"] != null && playerHt["badge_reward_type"].ToString() != string.Empty  )
					{
						if( playerHt["badge_reward_type"].ToString().Equals("coin") )
						{
							LCSocialPlatform.myUserInfo.badgeRewardType = REWARDTYPE.COIN;
						}
						else if( playerHt["badge_reward_type"].ToString().Equals("cash") )
						{
							LCSocialPlatform.myUserInfo.badgeRewardType = REWARDTYPE.CASH;
						}
						else if( playerHt["badge_reward_type"].ToString().Equals("energy") )
						{
							LCSocialPlatform.myUserInfo.badgeRewardType = REWARDTYPE.ENERGY;
						}
					}


					if( playerHt["badge_reward_amount"] != null && playerHt["badge_reward_amount"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.badgeRewardValue = int.Parse( playerHt["badge_reward_amount"].ToString()  ) ;
					}
					
					if( playerHt["badge_name"] != null && playerHt["badge_name"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.badgeName =  playerHt["badge_name"].ToString()  ;
					}

					
					if( playerHt["cp"] != null && playerHt["cp"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.contributeClanPoint = int.Parse( playerHt["cp"].ToString()  ) ;
					}

				}
				// "unlocked_items" must be an ArrayList whose elements are all Hashtables, because
				// the foreach casts each element. Entries are appended and the list is not cleared
				// here, so it grows across calls unless something else empties it.
				if( datas["unlocked_items"] != null && datas["unlocked_items"].ToString() != string.Empty  )
				{
					
					ArrayList itemArray = datas["unlocked_items"] as ArrayList;
					foreach( Hashtable itemHt in itemArray ) {

						PETINFO petInfo = new PETINFO();
						// "id" and, below, "param" have no presence guard. A missing key makes
						// ToString be called on null. "cash" and "coin" are optional and keep the
						// PETINFO defaults when absent.
						petInfo.id = itemHt["id"].ToString() ;

						if(itemHt["cash"] != null && itemHt["cash"].ToString() != string.Empty ) 
						{
							petInfo.rewardCash = int.Parse(  itemHt["cash"].ToString( ));
						}
						
						if(itemHt["coin"] != null && itemHt["coin"].ToString() != string.Empty ) 
						{
							petInfo.rewardCoin = int.Parse(  itemHt["coin"].ToString( ));
						}
						
						petInfo.param = int.Parse( itemHt["param"].ToString() ) ;

						// One PETINFO is appended per element, in server order. With three
						// elements the list gains three entries.
						DiscoPandaGamePlatform.petUnlockInfo.Add( petInfo );
					}
				}
				
				// Each entry of "items" is converted by SubParsingPetInfo and appended to petList.
				// No de-duplication is done against entries already in the list.
				if( datas["items"] != null && datas["items"].ToString() != string.Empty  )
				{
					ArrayList itemArray = datas["items"] as ArrayList;
					foreach( Hashtable itemHt in itemArray ) {

						PETINFO petInfo = SubParsingPetInfo( itemHt , null );
						
						DiscoPandaGamePlatform.petList.Add( petInfo );
						
					}
				}

				// The "ResultStringCache" preference is emptied only on the success path, and Save
				// flushes it at once. Failed or unknown statuses leave the stored string
				// untouched.
				PlayerPrefs.SetString( "ResultStringCache" ,  string.Empty );
				PlayerPrefs.Save();
			}
			else if( datas["status"].ToString() == "failed_item_limit" )
			{
				ht.Add( "status" , STATUS.ItemLimit ) ;
				// Known failure statuses also carry an errorCode built from the raw status string
				// by CompressErrorCode.
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}
			else if( datas["status"].ToString() == "failed_auth" )
			{
				ht.Add( "status" , STATUS.FailedAuth ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}
			else if( datas["status"].ToString() == "on_maintenance" )
			{
				ht.Add( "status" , STATUS.ServerMaintenance ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}
			else
			{
				// An unrecognised status becomes Fail without an "errorCode". Some of the gift
				// parsers below do attach one in this case.
				ht.Add( "status" , STATUS.Fail ) ;
			}
		}
		else
		{
			ht.Add( "status" , STATUS.Fail ) ;
		}
		
		return ht ;
	}
	
	
	
	

	/// <summary>
	/// Maps a group energy gift response to a status only. Shared state is not touched, and any
	/// "player" or "reward" data in the response is ignored.
	/// </summary>
	public Hashtable ParsingSendGroupEnergyGift(ref  Hashtable datas ) 
	{
		Hashtable ht = new Hashtable();

		if( datas["status"] != null && datas["status"].ToString() != string.Empty  ) {
			if( datas["status"].ToString() == "success_send_bjgift" ) {
				ht.Add( "status" , STATUS.Success ) ;
			}
			else if( datas["status"].ToString() == "failed_count_limit" ) {
				// "failed_count_limit" gets its own group-gift status, while time, auth and
				// maintenance failures share the statuses used by the other parsers.
				ht.Add( "status" , STATUS.FailedGroupGiftCountLimit  ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}
			else if( datas["status"].ToString() == "failed_time_limit" ) {
				ht.Add( "status" , STATUS.TimeLimit  ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}			
			else if( datas["status"].ToString() == "failed_auth" )
			{
				ht.Add( "status" , STATUS.FailedAuth ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}
			else if( datas["status"].ToString() == "on_maintenance" )
			{
				ht.Add( "status" , STATUS.ServerMaintenance ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}
			else {
				ht.Add( "status" , STATUS.Fail ) ;
			}

		}
		else {
			ht.Add( "status" , STATUS.Fail ) ;
		}
		
		
		return ht;
	}
	
	
	
	
	

	/// <summary>
	/// Maps a group invite response to a status only. The count-limit string checked here is
	/// "fail_count_limit", not "failed_...". Because the match is exact, a server reply spelled
	/// "failed_count_limit" would fall into the generic Fail branch.
	/// </summary>
	public Hashtable ParsingInviteGroup(ref  Hashtable datas ) 
	{
		Hashtable ht = new Hashtable();
		
		if( datas["status"] != null && datas["status"].ToString() != string.Empty  ) {
			if( datas["status"].ToString() == "success_bjinvite_send" ) {
				ht.Add( "status" , STATUS.Success ) ;
			}
			else if( datas["status"].ToString() == "fail_count_limit" ) {
				ht.Add( "status" , STATUS.FailedGroupInviteCountLimit  ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}
			else if( datas["status"].ToString() == "failed_time_limit" ) {
				ht.Add( "status" , STATUS.TimeLimit  ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}			
			else if( datas["status"].ToString() == "failed_auth" )
			{
				ht.Add( "status" , STATUS.FailedAuth ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}
			else if( datas["status"].ToString() == "on_maintenance" )
			{
				ht.Add( "status" , STATUS.ServerMaintenance ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}
			else {
				ht.Add( "status" , STATUS.Fail ) ;
			}
			
		}
		else {
			ht.Add( "status" , STATUS.Fail ) ;
		}
		
		
		return ht;

	}
	
	
	
	
	

	/// <summary>
	/// On "success_energy_send" this parser updates a single user field, the sent-gift counter.
	/// Every other status only sets "status", plus "errorCode" for the known failures.
	/// </summary>
	public Hashtable ParsingSendEnergyGift(ref  Hashtable datas ) 
	{
		Hashtable ht = new Hashtable();

		if( datas["status"] != null && datas["status"].ToString() != string.Empty  ) {
			if( datas["status"].ToString() == "success_energy_send" ) {
				ht.Add( "status" , STATUS.Success ) ;


				if( datas["player"] != null && datas["player"].ToString() != string.Empty  )
				{
					Hashtable playerHt = datas["player"] as Hashtable;
					
					// Only "num_send_energy" is read from the player table. Other player fields in
					// this response do not change myUserInfo.
					if( playerHt["num_send_energy"] != null && playerHt["num_send_energy"].ToString() != string.Empty  )
					{
						LCSocialPlatform.myUserInfo.EventCount_SendGiftCount = int.Parse( playerHt["num_send_energy"].ToString()  ) ;
					}
				}
			}
			else if( datas["status"].ToString() == "failed_friend_does_not_exist" ) {
				// The friend-not-found status maps to NoUserExist.
				ht.Add( "status" , STATUS.NoUserExist  ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}
			else if( datas["status"].ToString() == "failed_time_limit" ) {
				ht.Add( "status" , STATUS.TimeLimit  ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}			
			else if( datas["status"].ToString() == "failed_auth" )
			{
				ht.Add( "status" , STATUS.FailedAuth ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}
			else if( datas["status"].ToString() == "on_maintenance" )
			{
				ht.Add( "status" , STATUS.ServerMaintenance ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}
			else {
				ht.Add( "status" , STATUS.Fail ) ;
			}
			
		}
		else {
			ht.Add( "status" , STATUS.Fail ) ;
		}
		
		
		return ht;
	}

	
	


	/// <summary>
	/// Unlike the game-result parser, this one parses "player" and "reward" whatever the status is,
	/// even when status is missing. In that last case the result has no "status" key at all, only
	/// any reward entry.
	/// </summary>
	public Hashtable ParsingUseMailBoxGift(ref  Hashtable datas ) 
	{
		Hashtable ht = new Hashtable();

		if( datas["status"] != null && datas["status"].ToString() != string.Empty  ) {
			if( datas["status"].ToString() == "success_mailboxgift_use" ) {
				ht.Add( "status" , STATUS.Success ) ;
			}
			else if( datas["status"].ToString() == "failed_already_used" ) {
				ht.Add( "status" , STATUS.AlreadyUse   ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}			
			else if( datas["status"].ToString() == "failed_auth" )
			{
				ht.Add( "status" , STATUS.FailedAuth ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}
			else if( datas["status"].ToString() == "on_maintenance" )
			{
				ht.Add( "status" , STATUS.ServerMaintenance ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}
			else {
				// An unknown status here yields Fail together with an "errorCode" from the raw
				// status.
				ht.Add( "status" , STATUS.Fail ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}
			
		}
		
		// Copies a subset of the game-result player fields: there is no panda, badge,
		// score-history or game-count data, and no field is reset when its key is absent.
		if( datas["player"] != null && datas["player"].ToString() != string.Empty )
		{
			Hashtable playerHt = datas["player"] as Hashtable;
			
			if( playerHt["levelup"] != null && playerHt["levelup"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.isLevelUp = (bool) playerHt["levelup"];
			}
			
			if( playerHt["level"] != null && playerHt["level"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.level =  int.Parse( playerHt["level"].ToString()  ) ;
			}
			
			if( playerHt["exp"] != null && playerHt["exp"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.exp = int.Parse( playerHt["exp"].ToString()  ) ;
			}
			
			if( playerHt["exp_min"] != null && playerHt["exp_min"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.minExp = int.Parse( playerHt["exp_min"].ToString()  ) ;
			}
			
			if( playerHt["exp_max"] != null && playerHt["exp_max"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.maxExp = int.Parse( playerHt["exp_max"].ToString()  ) ;
			}
			
			if( playerHt["cash"] != null && playerHt["cash"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.cash = int.Parse( playerHt["cash"].ToString()  ) ;
			}
			
			if( playerHt["cash_bonus"] != null && playerHt["cash_bonus"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.cashBonus = int.Parse( playerHt["cash_bonus"].ToString()  ) ;
			}
			
			if( playerHt["coin"] != null && playerHt["coin"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.coin = int.Parse( playerHt["coin"].ToString()  ) ;
			}
			
			if( playerHt["coin_bonus"] != null && playerHt["coin_bonus"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.coinBonus = int.Parse( playerHt["coin_bonus"].ToString()  ) ;
			}
			
			if( playerHt["score_bonus"] != null && playerHt["score_bonus"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.score_bonus = int.Parse( playerHt["score_bonus"].ToString()  ) ;
			}
			
			if( playerHt["remain_time"] != null && playerHt["remain_time"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.nextEnergyTickTime = int.Parse( playerHt["remain_time"].ToString()  ) ;
			}
			
			if( playerHt["energy"] != null && playerHt["energy"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.currentEnergy = int.Parse( playerHt["energy"].ToString()  ) ;
			}
			
			if( playerHt["energy_max"] != null && playerHt["energy_max"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.maxEnergy = int.Parse( playerHt["energy_max"].ToString()  ) ;
			}
			
			if( playerHt["new_record"] != null && playerHt["new_record"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.newRecord = (bool) playerHt["new_record"];
			}

			if( playerHt["coin_reward_percent"] != null && playerHt["coin_reward_percent"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.coinRewardPercent = float.Parse( playerHt["coin_reward_percent"].ToString()  ) ;
			}
			
			if( playerHt["exp_value"] != null && playerHt["exp_value"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.expReward = int.Parse( playerHt["exp_value"].ToString()  ) ;
			}

		}
		
		// The else-if chain reports at most one reward kind, checked in the order cash, coin, exp,
		// energy. For example, a reward of {"coin":"50","energy":"5"} yields only "coin" = 50. The
		// amount is returned to the caller and is not added to myUserInfo here.
		if( datas["reward"] != null && datas["reward"].ToString() != string.Empty )
		{
			Hashtable rewardHt = datas["reward"] as Hashtable;
			
			if( rewardHt["cash"] != null && rewardHt["cash"].ToString() != string.Empty  )
			{
				ht.Add( "cash" , int.Parse( rewardHt["cash"].ToString()  )  ) ;
			}				
			else if( rewardHt["coin"] != null && rewardHt["coin"].ToString() != string.Empty  )
			{
				ht.Add( "coin" , int.Parse( rewardHt["coin"].ToString()  )  ) ;
			}				
			else if( rewardHt["exp"] != null && rewardHt["exp"].ToString() != string.Empty  )
			{
				ht.Add( "exp" , int.Parse( rewardHt["exp"].ToString()  )  ) ;
			}
			else if( rewardHt["energy"] != null && rewardHt["energy"].ToString() != string.Empty  )
			{
				ht.Add( "energy" , int.Parse( rewardHt["energy"].ToString()  )  ) ;
			}
		}

		return ht;
	}

	/// <summary>
	/// Parses status, then player and reward, independently. An unrecognised status adds only
	/// "errorCode" and no "status" key, so a caller reading ht["status"] gets null in that case, as
	/// it does when status is absent.
	/// </summary>
	public Hashtable ParsingUseBJGift(ref  Hashtable datas ) 
	{
		Hashtable ht = new Hashtable();
		
		if( datas["status"] != null && datas["status"].ToString() != string.Empty  ) {
			if( datas["status"].ToString() == "success_bjgift_use" ) {
				ht.Add( "status" , STATUS.Success ) ;
			}
			else if( datas["status"].ToString() == "failed_already_used" ) {
				ht.Add( "status" , STATUS.AlreadyUse   ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}			
			else if( datas["status"].ToString() == "failed_auth" )
			{
				ht.Add( "status" , STATUS.FailedAuth ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}
			else if( datas["status"].ToString() == "on_maintenance" )
			{
				ht.Add( "status" , STATUS.ServerMaintenance ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}
			else {
				// This catch-all branch does not add a "status" key, unlike the matching branches
				// in the other parsers.
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}
			
		}

		// Only cash, coin and currentEnergy are refreshed from the player table for this gift.
		if( datas["player"] != null && datas["player"].ToString() != string.Empty )
		{
			Hashtable playerHt = datas["player"] as Hashtable;
			
			if( playerHt["cash"] != null && playerHt["cash"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.cash = int.Parse( playerHt["cash"].ToString()  ) ;
			}
			
			if( playerHt["coin"] != null && playerHt["coin"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.coin = int.Parse( playerHt["coin"].ToString()  ) ;
			}
			
			if( playerHt["energy"] != null && playerHt["energy"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.currentEnergy = int.Parse( playerHt["energy"].ToString()  ) ;
			}
		}
		
		// The reward chain checks cash, then coin, then energy; there is no "exp" branch. As
		// above, only the first present kind is reported.
		if( datas["reward"] != null && datas["reward"].ToString() != string.Empty )
		{
			Hashtable rewardHt = datas["reward"] as Hashtable;
			
			if( rewardHt["cash"] != null && rewardHt["cash"].ToString() != string.Empty  )
			{
				ht.Add( "cash" , int.Parse( rewardHt["cash"].ToString()  )  ) ;
			}				
			else if( rewardHt["coin"] != null && rewardHt["coin"].ToString() != string.Empty  )
			{
				ht.Add( "coin" , int.Parse( rewardHt["coin"].ToString()  )  ) ;
			}				
			else if( rewardHt["energy"] != null && rewardHt["energy"].ToString() != string.Empty  )
			{
				ht.Add( "energy" , int.Parse( rewardHt["energy"].ToString()  )  ) ;
			}
		}

		return ht;
	}


	/// <summary>
	/// Both the single and the "_all" success strings map to the same Success status, so callers
	/// cannot tell them apart from the result. No reward table is parsed, so the result holds only
	/// "status" and possibly "errorCode".
	/// </summary>
	public Hashtable ParsingUseEnergyGift(ref  Hashtable datas ) 
	{
		Hashtable ht = new Hashtable();
		
		if( datas["status"] != null && datas["status"].ToString() != string.Empty  ) {
			if( datas["status"].ToString() == "success_energygift_use" || datas["status"].ToString() == "success_energygift_use_all" ) {
				ht.Add( "status" , STATUS.Success ) ;
			}
			else if( datas["status"].ToString() == "failed_gift_does_not_exist" ) {
				// A gift that no longer exists maps to NoGiftExist and carries an "errorCode".
				ht.Add( "status" , STATUS.NoGiftExist   ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}			
			else if( datas["status"].ToString() == "failed_auth" )
			{
				ht.Add( "status" , STATUS.FailedAuth ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}
			else if( datas["status"].ToString() == "on_maintenance" )
			{
				ht.Add( "status" , STATUS.ServerMaintenance ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}
			else {
				ht.Add( "status" , STATUS.Fail ) ;
				ht.Add( "errorCode" , CompressErrorCode( datas["status"].ToString() ) );
			}
			
		}
		
		// The player update runs whatever the status is and copies the same field subset as
		// ParsingUseMailBoxGift, with the same presence guards and parse exceptions.
		if( datas["player"] != null && datas["player"].ToString() != string.Empty )
		{
			Hashtable playerHt = datas["player"] as Hashtable;
			
			if( playerHt["levelup"] != null && playerHt["levelup"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.isLevelUp = (bool) playerHt["levelup"];
			}
			
			if( playerHt["level"] != null && playerHt["level"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.level =  int.Parse( playerHt["level"].ToString()  ) ;
			}
			
			if( playerHt["exp"] != null && playerHt["exp"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.exp = int.Parse( playerHt["exp"].ToString()  ) ;
			}
			
			if( playerHt["exp_min"] != null && playerHt["exp_min"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.minExp = int.Parse( playerHt["exp_min"].ToString()  ) ;
			}
			
			if( playerHt["exp_max"] != null && playerHt["exp_max"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.maxExp = int.Parse( playerHt["exp_max"].ToString()  ) ;
			}
			
			if( playerHt["cash"] != null && playerHt["cash"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.cash = int.Parse( playerHt["cash"].ToString()  ) ;
			}
			
			if( playerHt["cash_bonus"] != null && playerHt["cash_bonus"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.cashBonus = int.Parse( playerHt["cash_bonus"].ToString()  ) ;
			}
			
			if( playerHt["coin"] != null && playerHt["coin"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.coin = int.Parse( playerHt["coin"].ToString()  ) ;
			}
			
			if( playerHt["coin_bonus"] != null && playerHt["coin_bonus"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.coinBonus = int.Parse( playerHt["coin_bonus"].ToString()  ) ;
			}
			
			if( playerHt["score_bonus"] != null && playerHt["score_bonus"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.score_bonus = int.Parse( playerHt["score_bonus"].ToString()  ) ;
			}
			
			if( playerHt["remain_time"] != null && playerHt["remain_time"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.nextEnergyTickTime = int.Parse( playerHt["remain_time"].ToString()  ) ;
			}
			
			if( playerHt["energy"] != null && playerHt["energy"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.currentEnergy = int.Parse( playerHt["energy"].ToString()  ) ;
			}
			
			if( playerHt["energy_max"] != null && playerHt["energy_max"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.maxEnergy = int.Parse( playerHt["energy_max"].ToString()  ) ;
			}
			
			if( playerHt["new_record"] != null && playerHt["new_record"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.newRecord = (bool) playerHt["new_record"];
			}
			
			
			if( playerHt["coin_reward_percent"] != null && playerHt["coin_reward_percent"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.coinRewardPercent = float.Parse( playerHt["coin_reward_percent"].ToString()  ) ;
			}
			
			if( playerHt["exp_value"] != null && playerHt["exp_value"].ToString() != string.Empty  )
			{
				LCSocialPlatform.myUserInfo.expReward = int.Parse( playerHt["exp_value"].ToString()  ) ;
			}
			
		}

		return ht;
	}
	
	
	
}
