/*
 * Runs the local player's side of a networked match. It keeps the local gauges and effect objects
 * in static fields, creates the local panda and optional pet, and sends RPCs for readiness,
 * attacks, fever, item use and pet choice. It also takes values and results coming back from the
 * server and writes them into shared static state. Most logic reads its own HP alongside the
 * mirrored HP, Panda and effect state on PvPMgrProxy. Awake must run first, because it resets the
 * static fields that outlive a scene. ReceiveResult then spreads the final JSON over
 * LCSocialPlatform.myUserInfo, GameResultMulti and MultiResultReward, and the two Disconnect
 * methods destroy the panda and pet before dropping the uLink connection.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// SendRPC and SendRPCWithArg are called unqualified and are not declared here, so they come from
/// PvPMgrBaseClient.
/// </summary>
public class PvPMgrOwner : PvPMgrBaseClient {
    /// <summary>
    /// Set in Awake. PetChange and PetUnselect are static, may run before any instance exists, and
    /// check this for null before sending anything.
    /// </summary>
    private static PvPMgrOwner _inst;
    public static PvPMgrOwner Inst {
        get { return _inst; }
    }


    /// <summary>
    /// Awake puts this back to None on each new instance, because static values survive scene
    /// loads.
    /// </summary>
    private static EPVP_CURRENT_EFFECT _eEffect = EPVP_CURRENT_EFFECT.None;
    public static EPVP_CURRENT_EFFECT EPvPEffect
    {
        get { return _eEffect; }
        // The setter acts on the value passed in rather than on the stored field.
        set 
        {
            // Of the listed cases, only Result has an action here.
            switch(value)
            {

            case EPVP_CURRENT_EFFECT.Attack:
                break;
            case EPVP_CURRENT_EFFECT.Damage:
                break;
            case EPVP_CURRENT_EFFECT.Fever:
                break;
            case EPVP_CURRENT_EFFECT.Result:
                // Entering the result phase switches the fever visuals off, so FeverEffect must
                // already be assigned by then.
                FeverEffect.Off();
                break;
            case EPVP_CURRENT_EFFECT.End:
                break;
            }
        }
    }

    /// <summary>
    /// None of these static references are assigned in this class. They must be set before
    /// InitGame, ConsumeItem or the attack and fever methods run, because those dereference them
    /// without a null check.
    /// </summary>
    public static HPGage HP;
    public static AttackGage Power;

    public static PvPAttackEffect AttackEffect;
    public static PvPFeverEffect FeverEffect;
    public static PvPItemAlarm ItemAlarm;

    public static PvPSideFever SideFever;

    /// <summary>
    /// Panda is assigned by CreatePanda, and both Panda and Pet are destroyed and set to null by
    /// DisconnectImmediate and Disconnect.
    /// </summary>
    public static PvPPanda Panda { get; private set; }
    /// <summary>
    /// Assigned only in CreatePet, and only when the selected pet and its matching GameManager
    /// counter qualify; otherwise it keeps whatever it held before.
    /// </summary>
    public static PetLevelClothes Pet { get; private set; }
    /// <summary>
    /// The fixed world positions for the local panda and pet. The pet stands 2.5 units further
    /// along x than the panda.
    /// </summary>
    public static readonly Vector3 PandaPos = new Vector3(-2.5f, 6f, 3f);
    public static readonly Vector3 PetPos = new Vector3(-5f, 6f, 3f);

    /// <summary>
    /// StartFeverAnim sets this and uses it to ignore repeat calls. LastFeverAttack and Awake clear
    /// it.
    /// </summary>
    public static bool IsFeverMode = false;

    /// <summary>
    /// Holds the integer value of each EITEM_TYPE used this match, with no duplicates. Awake clears
    /// it because the static list would otherwise carry over into the next match.
    /// </summary>
    public static List<int> ConsumedItemList = new List<int>();

    /// <summary>
    /// Set when PlayGame runs, using local time.
    /// </summary>
    public static DateTime StartTime;

    /// <summary>
    /// Resets the singleton and the static match state each time a new owner object wakes.
    /// </summary>
    private void Awake() {
        _inst = this;
        _eEffect = EPVP_CURRENT_EFFECT.None;
        IsFeverMode = false;
        ConsumedItemList.Clear();
    }

    /// <summary>
    /// A one-shot hook. ReadyToPlayCallback invokes it once and then clears it, so it must be
    /// registered again for each ready handshake.
    /// </summary>
    public static RPCCallback RPCCallback_ReadyToPlay;

    /// <summary>
    /// Only announces readiness. The follow-up arrives through ReadyToPlayCallback.
    /// </summary>
    public void ReadyToPlay() {
        SendRPC("PlayerReady");
    }
    void ReadyToPlayCallback() {
        // Clearing after the call means a callback that registers a new handler from inside itself
        // loses that handler.
        if(RPCCallback_ReadyToPlay != null) RPCCallback_ReadyToPlay();
        RPCCallback_ReadyToPlay = null;
    }
    public static RPCCallback RPCCallback_PlayGame;
    /// <summary>
    /// Starts the item store when one exists and records the start time. RPCCallback_PlayGame is
    /// not invoked here.
    /// </summary>
    void PlayGame() {
        if(MultiItemStore.Inst != null) MultiItemStore.Inst.StartGame();
        StartTime = DateTime.Now;
    }

    /// <summary>
    /// Requires PvPStageManager.Inst and FeverEffect to be set, since neither is null-checked.
    /// </summary>
    public void InitGame() {
        PvPStageManager.Inst.StartGame();
        FeverEffect.SetPlayerData();
    }
    /// <summary>
    /// Builds the local panda from the user's activated id and then spawns the pet. int.Parse
    /// throws if ActivatedPandaId is not numeric.
    /// </summary>
    public void CreatePanda() {
        Panda = PandaChecker.InstantiatePvPPanda( int.Parse( User.ActivatedPandaId ) );
        if( Panda == null ) {
            // When the activated id yields no panda, falls back to id 1000 so Panda is never null
            // for the code below.
            Panda = PandaChecker.InstantiatePvPPanda( 1000 );
        }
        Panda.Rotation = new Vector3(0f, 180f, 0f);
        Panda.Scale = new Vector3(1.3f, 1.3f, 1f);
        Panda.Position = PandaPos;
        // The default clip is set before looping it, presumably so later one-off animations return
        // to Dance01.
        Panda.SetDefualt("Dance01");
        Panda.Play("Dance01", WrapMode.Loop);
        
        // The pet is created after the panda, so both exist for the dance pose.
        CreatePet();
    }
    /// <summary>
    /// Static so the pet choice survives until uLink_OnNetworkInstantiate can send it. PetLevel is
    /// -1 after PetUnselect.
    /// </summary>
    public static string PetId { get; set; }
    public static int PetLevel { get; set; }
    /// <summary>
    /// Stores the choice even with no instance and, when one exists, sends it as "id,level". For
    /// example, PetChange("3", 5) sends "3,5".
    /// </summary>
    public static void PetChange(string petId, int petLevel) {
        PetId = petId; PetLevel = petLevel;
        if(_inst != null) _inst.SendRPCWithArg("SetPetInfo", string.Format("{0},{1}", petId, petLevel.ToString()));
    }
    /// <summary>
    /// Clears the choice locally (empty id, level -1) and tells the server through UnusePet when an
    /// instance exists.
    /// </summary>
    public static void PetUnselect() {
        PetId = string.Empty; PetLevel = -1;
        if(_inst != null) _inst.SendRPC("UnusePet");
    }
    /// <summary>
    /// Each branch pairs a pet id with its own GameManager counter and loads the matching prefab
    /// only when that counter is nonzero. The level used is the counter's absolute value, so a
    /// counter of -2 gives SetLevel(2). If no branch matches, no pet is loaded.
    /// </summary>
    public void CreatePet() {
        if( string.IsNullOrEmpty( PetId ) ) return;
        // int.Parse throws on a non-numeric PetId, and the empty case has already returned above.
        PetServerID petID = (PetServerID)int.Parse(PetId);
        if( petID == PetServerID.Chick && GameManager.cashItemSimpleColorUsed != 0 ) {
            Pet = Instantiate(Resources.Load("InGamePet_CHICK", typeof(PetLevelClothes))) as PetLevelClothes;
            if( GameManager.cashItemSimpleColorUsed > 0 ) Pet.SetLevel(GameManager.cashItemSimpleColorUsed);
            else Pet.SetLevel(-GameManager.cashItemSimpleColorUsed);
            // Brightens the pet's material property _Bright to 1 after choosing its level. Every
            // branch repeats this step.
            Pet.petMaterial.SetFloat("_Bright", 1f);
        } else if( petID == PetServerID.Rabbit && GameManager.cashItemSpecialBlockUsed != 0 ) {
            Pet = Instantiate(Resources.Load("InGamePet_RABBIT", typeof(PetLevelClothes))) as PetLevelClothes;
            if( GameManager.cashItemSpecialBlockUsed > 0 ) Pet.SetLevel(GameManager.cashItemSpecialBlockUsed);
            else Pet.SetLevel(-GameManager.cashItemSpecialBlockUsed);
            Pet.petMaterial.SetFloat("_Bright", 1f);
        } else if( petID == PetServerID.Cat && GameManager.cashItemEasyPerfectUsed != 0 ) {
            Pet = Instantiate(Resources.Load("InGamePet_CAT", typeof(PetLevelClothes))) as PetLevelClothes;
            if( GameManager.cashItemEasyPerfectUsed > 0 ) Pet.SetLevel(GameManager.cashItemEasyPerfectUsed);
            else Pet.SetLevel(-GameManager.cashItemEasyPerfectUsed);
            Pet.petMaterial.SetFloat("_Bright", 1f);
        } else if( petID == PetServerID.Chipmunk && GameManager.cashItemEasyFeverUsed != 0 ) {
            Pet = Instantiate(Resources.Load("InGamePet_CHIPMUNK", typeof(PetLevelClothes))) as PetLevelClothes;
            if( GameManager.cashItemEasyFeverUsed > 0 ) Pet.SetLevel(GameManager.cashItemEasyFeverUsed);
            else Pet.SetLevel(-GameManager.cashItemEasyFeverUsed);
            Pet.petMaterial.SetFloat("_Bright", 1f);
        } else if( petID == PetServerID.Pig && GameManager.cashItemLongerFeverUsed != 0 ) {
            Pet = Instantiate(Resources.Load("InGamePet_PIG", typeof(PetLevelClothes))) as PetLevelClothes;
            if( GameManager.cashItemLongerFeverUsed > 0 ) Pet.SetLevel(GameManager.cashItemLongerFeverUsed);
            else Pet.SetLevel(-GameManager.cashItemLongerFeverUsed);
            Pet.petMaterial.SetFloat("_Bright", 1f);
        } else if( petID == PetServerID.Turtle && GameManager.cashItemLongerPlayUsed != 0 ) {
            Pet = Instantiate(Resources.Load("InGamePet_TURTLE", typeof(PetLevelClothes))) as PetLevelClothes;
            if( GameManager.cashItemLongerPlayUsed > 0 ) Pet.SetLevel(GameManager.cashItemLongerPlayUsed);
            else Pet.SetLevel(-GameManager.cashItemLongerPlayUsed);
            Pet.petMaterial.SetFloat("_Bright", 1f);
        }
        
        // Pet can still be null here when no branch matched and none was created earlier.
        if( Pet != null ) {
            Pet.transform.localPosition = PetPos;
            Pet.animation.Play("Dance");
        }
    }

    void SetConfirmedPower(object power) {
        string tmp = Convert.ToString(power);
    }
    
    /// <summary>
    /// Converts through double because the value arrives as an untyped object, then pushes it into
    /// the fever gauge singleton.
    /// </summary>
    void SetConfirmedFever(object fever) {
        float tmp = (float)Convert.ToDouble(fever);
        FeverGage.GetInstance().SetFever(tmp);
    }
    
    /// <summary>
    /// Writes the received value into PvPMgrProxy.HP, not the local HP, and then sets the
    /// background music for the low-value phase.
    /// </summary>
    void SetConfirmedHP(object hp) {
        string tmp = Convert.ToString(hp);
        float value = (float)Convert.ToDouble(hp);
        PvPMgrProxy.HP.Value = value;

        // If either side is already at or below zero, the pitch is left as it is.
        if(PvPMgrProxy.HP.Value <= 0f || HP.Value <= 0f) return;
        // If either side's ValueRate is below 0.1, the music speeds up to pitch 1.4 with a warning
        // sound; for example, a rate of 0.08 triggers it. Otherwise the pitch goes back to 1.
        if((PvPMgrProxy.HP.ValueRate < 0.1f || HP.ValueRate < 0.1f) ) {
            if(AudioPlayer.GetInstance()) {
                AudioPlayer.GetInstance().ChangeBGMPitch(1.4f);
                AudioPlayer.GetInstance().PlaySound(Soundlist.Seconds10LeftPvP);
            }
        } else {
            if(AudioPlayer.GetInstance( )) AudioPlayer.GetInstance().ChangeBGMPitch(1f);
        }
    }
    
    /// <summary>
    /// Moves both sides into the Result phase, ends the stage with true, zeroes the mirrored HP,
    /// records a win and starts the win and lose animations.
    /// </summary>
    void EndGame() {
    	// Assigning Result here switches off FeverEffect through the property setter.
    	EPvPEffect = EPVP_CURRENT_EFFECT.Result;
    	PvPMgrProxy.EPvPEffect = EPVP_CURRENT_EFFECT.Result;
        PvPStageManager.Inst.EndGame(true);
        
        PvPMgrProxy.HP.Value = 0f;
		
        GameResultMulti.WinLose = "Win";
        // Integer Random.Range excludes its upper bound, so num is 1 and the clip played is Win1.
        int num = UnityEngine.Random.Range(1,2);
        Panda.Play(string.Format("Win{0}", num), WrapMode.Loop);
        // Lose1 plays once, then Lose2 is queued to loop with a 0.2 second cross-fade.
        PvPMgrProxy.Panda.Play("Lose1", WrapMode.Once);
        PvPMgrProxy.Panda.CrossFadeQueued("Lose2", WrapMode.Loop, 0.2f);
    }


    /// <summary>
    /// Decodes the result JSON. On a bad status it shows an error and tears down; otherwise it ends
    /// the stage and disconnects. It then picks out this user's table and copies rewards, profile
    /// fields and pet data into static game state. The overall match rate is the larger of the two
    /// ValueRates, so 0.3 and 0.6 give 0.6.
    /// </summary>
    void ReceiveResult(object returnData) {
        Debug.Log(Convert.ToString(returnData));
        Hashtable returnTable = JSON.JsonDecode(Convert.ToString(returnData)) as Hashtable;
        
        // Only the exact status string counts as success. Any other status, or none, shows error
        // PMO112GF, drops the connection at once and clears the proxy.
        if(returnTable["status"] == null || returnTable["status"].ToString() != "success_game_complete_pvp") {
            GameManager.loadingScreen.Error( STATUS.Fail, "PMO112GF" );
            DisconnectImmediate();
            if(PvPMgrProxy.Inst != null) PvPMgrProxy.Inst.Clear();
            return;
        }
        
        // End must be true before the disconnect below, because uLink_OnDisconnectedFromServer
        // shows an error only while End is false.
        PvPStageManager.Inst.End = true;
        GameResultMulti.NumOfBallon = Convert.ToInt32(Convert.ToInt32(returnTable["scores_robbed"]));
        PvPStageManager.Inst.GameOver();
        uLink.Network.Disconnect();
        
        // The server reports two sides, player and rival. Either one may be this user, so the id
        // comparison below picks myTable and otherTable.
        Hashtable playerTable = returnTable["player"] as Hashtable;
        Hashtable rivalTable = returnTable["rival"] as Hashtable;
        
		Hashtable myTable = null;
		Hashtable otherTable = null;
        // The clan scores are assigned crosswise, so myClanPoint always comes from this user's own
        // table.
        if(playerTable["id"].ToString() == LCSocialPlatform.myUserInfo.userId) {
            LCSocialPlatform.myUserInfo.pvpWinningStreak = int.Parse(playerTable["pvp_winning_streak"].ToString());
        	GameResultMulti.myClanPoint = int.Parse(playerTable["clan_score"].ToString());
			GameResultMulti.enemyClanPoint = int.Parse(rivalTable["clan_score"].ToString());
            myTable = playerTable;
            otherTable = rivalTable;
        } else {
            LCSocialPlatform.myUserInfo.pvpWinningStreak = int.Parse(rivalTable["pvp_winning_streak"].ToString());
			GameResultMulti.myClanPoint = int.Parse(rivalTable["clan_score"].ToString());
        	GameResultMulti.enemyClanPoint = int.Parse(playerTable["clan_score"].ToString());
            myTable = rivalTable;
            otherTable = playerTable;
        }
        
        // A missing or empty coin_reward gives 0, unlike most fields below, which keep their
        // previous value.
        if( myTable["coin_reward"] != null && !string.IsNullOrEmpty( myTable["coin_reward"].ToString() ) ) {
            MultiResultReward.resultCoin = int.Parse( myTable["coin_reward"].ToString() );
        } else {
            MultiResultReward.resultCoin = 0;
        }
        
        if( myTable["exp_value"] != null && !string.IsNullOrEmpty( myTable["exp_value"].ToString() ) ) {
            MultiResultReward.resultEXP = int.Parse( myTable["exp_value"].ToString() );
        } else {
            MultiResultReward.resultEXP = 0;
        }
        
        
        //전체매치율
        GameResultMulti.trackMatchRate = Mathf.Max(HP.ValueRate, PvPMgrProxy.HP.ValueRate);

        
		// Each field is overwritten only when present and non-empty. A parse or cast failure logs
		// the error and skips the rest of this block, but the pet block below still runs.
		try {
	        if( myTable["levelup"] != null && myTable["levelup"].ToString() != string.Empty ) {
	            // The cast unboxes, so it needs the decoded JSON value to be an actual bool; a
	            // string such as "true" throws here.
	            LCSocialPlatform.myUserInfo.isLevelUp = (bool)myTable["levelup"];
	        }
	
	        if( myTable["level"] != null && myTable["level"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.level = int.Parse( myTable["level"].ToString() );
	        }
	
	        if( myTable["exp"] != null && myTable["exp"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.exp = int.Parse( myTable["exp"].ToString() );
	        }
	
	        if( myTable["exp_min"] != null && myTable["exp_min"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.minExp = int.Parse( myTable["exp_min"].ToString() );
	        }
	
	        if( myTable["exp_max"] != null && myTable["exp_max"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.maxExp = int.Parse( myTable["exp_max"].ToString() );
	        }
	
	        if( myTable["cash"] != null && myTable["cash"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.cash = int.Parse( myTable["cash"].ToString() );
	        }
	
	        if( myTable["cash_bonus"] != null && myTable["cash_bonus"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.cashBonus = int.Parse( myTable["cash_bonus"].ToString() );
	        }
	
			// Unlike its neighbours, this is reset to 0 when absent, so a stale bonus is not
			// shown.
			if( myTable["cash_bonus_panda"] != null && myTable["cash_bonus_panda"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.cashBonusPanda = int.Parse( myTable["cash_bonus_panda"].ToString() );
	        } else {
				LCSocialPlatform.myUserInfo.cashBonusPanda = 0;
			}
	
	        if( myTable["coin"] != null && myTable["coin"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.coin = int.Parse( myTable["coin"].ToString() );
	        }
	
	        if( myTable["coin_reward"] != null && myTable["coin_reward"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.coinReward = int.Parse( myTable["coin_reward"].ToString() );
	        }
	
	        if( myTable["coin_bonus"] != null && myTable["coin_bonus"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.coinBonus = int.Parse( myTable["coin_bonus"].ToString() );
	        }
	
	        if( myTable["point"] != null && myTable["point"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.score = int.Parse( myTable["point"].ToString() );
	        }
	
	        if( myTable["all_best_point"] != null && myTable["all_best_point"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.allBestScore = int.Parse( myTable["all_best_point"].ToString() );
	        }
			
	        if( myTable["best_point"] != null && myTable["best_point"].ToString() != string.Empty ) {
	            // Note the mapping: best_point goes to containCurrentGameHighScore, and pre_point
	            // below goes to highScore.
	            LCSocialPlatform.myUserInfo.containCurrentGameHighScore = int.Parse( myTable["best_point"].ToString() );
	        }
	
	        if( myTable["pre_point"] != null && myTable["pre_point"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.highScore = int.Parse( myTable["pre_point"].ToString() );
	        }
	
	        if( myTable["score_bonus"] != null && myTable["score_bonus"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.score_bonus = int.Parse( myTable["score_bonus"].ToString() );
	        }
	
	        if( myTable["score_bonus_levelup"] != null && myTable["score_bonus_levelup"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.score_bonus_levelup = int.Parse( myTable["score_bonus_levelup"].ToString() );
	        }
	
	        if( myTable["remain_time"] != null && myTable["remain_time"].ToString() != string.Empty ) {
	            // remain_time is stored as the next energy tick time.
	            LCSocialPlatform.myUserInfo.nextEnergyTickTime = int.Parse( myTable["remain_time"].ToString() );
	        }
	
	        if( myTable["energy"] != null && myTable["energy"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.currentEnergy = int.Parse( myTable["energy"].ToString() );
	        }
	
	        if( myTable["energy_max"] != null && myTable["energy_max"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.maxEnergy = int.Parse( myTable["energy_max"].ToString() );
	        }
	
	        if( myTable["new_record"] != null && myTable["new_record"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.newRecord = (bool)myTable["new_record"];
	        }
	
	        // The same count feeds both the event counter and the completion counter.
	        if( myTable["num_game_complete"] != null && myTable["num_game_complete"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.EventCount_GamePlayCount = int.Parse( myTable["num_game_complete"].ToString() );
	            LCSocialPlatform.myUserInfo.gameCompleteCount = int.Parse( myTable["num_game_complete"].ToString() );
	        }
	
	        if( myTable["coin_reward_percent"] != null && myTable["coin_reward_percent"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.coinRewardPercent = float.Parse( myTable["coin_reward_percent"].ToString() );
	        }
	        	
	        if( myTable["exp_value"] != null && myTable["exp_value"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.expReward = int.Parse( myTable["exp_value"].ToString() );
	        }

	        if( myTable["panda_levelbonus"] != null && myTable["panda_levelbonus"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.pandaScoreBonus = int.Parse( myTable["panda_levelbonus"].ToString() );
	        }
	
	        if( myTable["panda_expbonus"] != null && myTable["panda_expbonus"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.pandaExpBonus = int.Parse( myTable["panda_expbonus"].ToString() );
	        }
	
	        if( myTable["panda_cookiebonus"] != null && myTable["panda_cookiebonus"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.pandaCoinBonus = int.Parse( myTable["panda_cookiebonus"].ToString() );
	        }

	        // Reset to false when absent, so a badge flag from an earlier game is not shown again.
	        if( myTable["new_title"] != null && myTable["new_title"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.isNewBadge = (bool)( myTable["new_title"] );
	        } else {
	        	LCSocialPlatform.myUserInfo.isNewBadge = false;
	        }

	        if( myTable["badge_asset_name"] != null && myTable["badge_asset_name"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.badgeAssetName = myTable["badge_asset_name"].ToString();
	        }
			

	        // Any type other than coin, cash or energy becomes NONE.
	        if( myTable["badge_reward_type"] != null && myTable["badge_reward_type"].ToString() != string.Empty ) {
	            if( myTable["badge_reward_type"].ToString().Equals( "coin" ) ) {
	                LCSocialPlatform.myUserInfo.badgeRewardType = REWARDTYPE.COIN;
	            } else if( myTable["badge_reward_type"].ToString().Equals( "cash" ) ) {
	                LCSocialPlatform.myUserInfo.badgeRewardType = REWARDTYPE.CASH;
	            } else if( myTable["badge_reward_type"].ToString().Equals( "energy" ) ) {
	                LCSocialPlatform.myUserInfo.badgeRewardType = REWARDTYPE.ENERGY;
	            } else {
	                LCSocialPlatform.myUserInfo.badgeRewardType = REWARDTYPE.NONE;
	            }
	        }

	        if( myTable["badge_reward_amount"] != null && myTable["badge_reward_amount"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.badgeRewardValue = int.Parse( myTable["badge_reward_amount"].ToString() );
	        }
	
	        if( myTable["badge_name"] != null && myTable["badge_name"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.badgeName = myTable["badge_name"].ToString();
	        }

	        if( myTable["cp"] != null && myTable["cp"].ToString() != string.Empty ) {
	            LCSocialPlatform.myUserInfo.contributeClanPoint = int.Parse( myTable["cp"].ToString() );
	        }
		} catch( Exception e ) {
			Debug.LogError( e );
		}
		
		
		// Resets the pet result first, so a response with no matching item reports no pet.
		try {
	        MultiResultReward.resultMyPetID = PetServerID.None;
	        MultiResultReward.resultMyPetLevel = 0;
	        // The foreach casts each element to Hashtable, so any other element type throws and
	        // ends this block.
	        if( myTable["items"] != null && !string.IsNullOrEmpty( myTable["items"].ToString() ) ) {
	            ArrayList list = myTable["items"] as ArrayList;
	            
	            foreach( Hashtable itemTable in list ) {
	                if( itemTable["id"] != null && !string.IsNullOrEmpty( itemTable["id"].ToString() ) ) {
	                    // Updates the matching entry of the shared pet list in place. Each item is
	                    // compared against every pet by id string.
	                    foreach( PETINFO itemInfo in DiscoPandaGamePlatform.petList ) {
	                        if( itemInfo.id == itemTable["id"].ToString() ) {
	                            if( itemTable["name"] != null && itemTable["name"].ToString() != string.Empty ) {
	                                itemInfo.name = itemTable["name"].ToString();
	                            }
	                            if( itemTable["unlock_cash"] != null && itemTable["unlock_cash"].ToString() != string.Empty ) {
	                                itemInfo.unlockCash = int.Parse( itemTable["unlock_cash"].ToString() );
	                            }
	                            if( itemTable["unlock_coin"] != null && itemTable["unlock_coin"].ToString() != string.Empty ) {
	                                itemInfo.unlockCoin = int.Parse( itemTable["unlock_coin"].ToString() );
	                            }
	                            if( itemTable["unlock_level"] != null && itemTable["unlock_level"].ToString() != string.Empty ) {
	                                itemInfo.unlockLevel = int.Parse( itemTable["unlock_level"].ToString() );
	                            }
	                            if( itemTable["max_level"] != null && itemTable["max_level"].ToString() != string.Empty ) {
	                                itemInfo.maxLevel = int.Parse( itemTable["max_level"].ToString() );
	                            }
	                            if( itemTable["level"] != null && itemTable["level"].ToString() != string.Empty ) {
	                                itemInfo.level = int.Parse( itemTable["level"].ToString() );
	                            }
	                            if( itemTable["exp_min"] != null && itemTable["exp_min"].ToString() != string.Empty ) {
	                                itemInfo.minExp = int.Parse( itemTable["exp_min"].ToString() );
	                            }
	                            if( itemTable["exp_max"] != null && itemTable["exp_max"].ToString() != string.Empty ) {
	                                itemInfo.maxExp = int.Parse( itemTable["exp_max"].ToString() );
	                            }
	                            if( itemTable["exp"] != null && itemTable["exp"].ToString() != string.Empty ) {
	                                itemInfo.exp = int.Parse( itemTable["exp"].ToString() );
	                            }
	                            if( itemTable["param"] != null && itemTable["param"].ToString() != string.Empty ) {
	                                itemInfo.param = int.Parse( itemTable["param"].ToString() );
	                            }
	                            if( itemTable["num"] != null && itemTable["num"].ToString() != string.Empty ) {
	                                itemInfo.useCount = int.Parse( itemTable["num"].ToString() );
	                            }
	                            if( itemTable["free"] != null && itemTable["free"].ToString() != string.Empty ) {
	                                itemInfo.isFree = (bool)itemTable["free"];
	                            }
	                            if( itemTable["max_free"] != null && itemTable["max_free"].ToString() != string.Empty ) {
	                                itemInfo.freeUse = (bool)itemTable["max_free"];
	                            }
	                            if( itemTable["max_free_count"] != null && itemTable["max_free_count"].ToString() != string.Empty ) {
	                                itemInfo.freeUseCount = int.Parse( itemTable["max_free_count"].ToString() );
	                            }
	                            if( itemTable["coin"] != null && itemTable["coin"].ToString() != string.Empty ) {
	                                itemInfo.coin = int.Parse( itemTable["coin"].ToString() );
	                            }
	                            if( itemTable["cash"] != null && itemTable["cash"].ToString() != string.Empty ) {
	                                itemInfo.cash = int.Parse( itemTable["cash"].ToString() );
	                            }
	                            // Replaces the price list with a new ArrayList rather than
	                            // appending to the old one.
	                            if( itemTable["chance_prices"] != null && itemTable["chance_prices"].ToString() != string.Empty ) {
	                                itemInfo.thirdChoicePrice = new ArrayList();
	                                ArrayList temp = itemTable["chance_prices"] as ArrayList;
	                                for( int i = 0; i < temp.Count; i++ ) {
	                                    itemInfo.thirdChoicePrice.Add( temp[i] );
	                                }
	                            }
	                            // Unlike badge_reward_type, an unknown value here leaves the
	                            // previous type unchanged.
	                            if( itemTable["chance_price_type"] != null && itemTable["chance_price_type"].ToString() != string.Empty ) {
	                                if( itemTable["chance_price_type"].ToString().Equals( "coin" ) ) {
	                                    itemInfo.thirdChoicePriceType = REWARDTYPE.COIN;
	                                } else if( itemTable["chance_price_type"].ToString().Equals( "cash" ) ) {
	                                    itemInfo.thirdChoicePriceType = REWARDTYPE.CASH;
	                                } else if( itemTable["chance_price_type"].ToString().Equals( "energy" ) ) {
	                                    itemInfo.thirdChoicePriceType = REWARDTYPE.ENERGY;
	                                }
	                            }
	                            if( itemTable["chance_prices_mame"] != null && itemTable["chance_prices_mame"].ToString() != string.Empty ) {
	                                itemInfo.thirdChoicePriceWithPanda = new ArrayList();
	                                ArrayList temp = itemTable["chance_prices_mame"] as ArrayList;
	                                for( int i = 0; i < temp.Count; i++ ) {
	                                    itemInfo.thirdChoicePriceWithPanda.Add( temp[i] );
	                                }
	                            }
	                            if( itemTable["chance_price_type_mame"] != null && itemTable["chance_price_type_mame"].ToString() != string.Empty ) {
	                                if( itemTable["chance_price_type_mame"].ToString().Equals( "coin" ) ) {
	                                    itemInfo.thirdChoicePriceTypeWithPanda = REWARDTYPE.COIN;
	                                } else if( itemTable["chance_price_type_mame"].ToString().Equals( "cash" ) ) {
	                                    itemInfo.thirdChoicePriceTypeWithPanda = REWARDTYPE.CASH;
	                                } else if( itemTable["chance_price_type_mame"].ToString().Equals( "energy" ) ) {
	                                    itemInfo.thirdChoicePriceTypeWithPanda = REWARDTYPE.ENERGY;
	                                }
	                            }
	                            if( itemTable["chance_used_count"] != null && itemTable["chance_used_count"].ToString() != string.Empty ) {
	                                itemInfo.thirdChoiceUsedCount = int.Parse( itemTable["chance_used_count"].ToString() );
	                            }
	                            if( itemTable["hidden_level"] != null && itemTable["hidden_level"].ToString() != string.Empty ) {
	                                itemInfo.hiddenLevel = int.Parse( itemTable["hidden_level"].ToString() );
	                            }
	                            if( itemTable["unlock_hidden_level"] != null && itemTable["unlock_hidden_level"].ToString() != string.Empty ) {
	                                itemInfo.isUnlockHiddenLevel = (bool)itemTable["unlock_hidden_level"];
	                            }
	                            if( itemTable["isunlock"] != null && itemTable["isunlock"].ToString() != string.Empty ) {
	                                itemInfo.isUnlocked = (bool)itemTable["isunlock"];
	                            }
	                            if( itemTable["marketing_sale"] != null && itemTable["marketing_sale"].ToString() != string.Empty ) {
	                                itemInfo.unlockCostEventDiscount = int.Parse( itemTable["marketing_sale"].ToString() );
	                            }
	                            if( itemTable["exp_value"] != null && itemTable["exp_value"].ToString() != string.Empty ) {
	                                itemInfo.rewardExp = int.Parse( itemTable["exp_value"].ToString() );
	                            }
	                            // On level-up, preLevel is derived from the level already parsed
	                            // above; for example, level 5 gives 4. A prelevel key read later
	                            // overrides this.
	                            if( itemTable["levelup"] != null && itemTable["levelup"].ToString() != string.Empty ) {
	                                itemInfo.isLevelUp = (bool)itemTable["levelup"];
	                                if( itemInfo.isLevelUp ) {
	                                    itemInfo.preLevel = itemInfo.level - 1;
	                                }
	                            }
	                            if( itemTable["reward_coin"] != null && itemTable["reward_coin"].ToString() != string.Empty ) {
	                                itemInfo.rewardCoin = int.Parse( itemTable["reward_coin"].ToString() );
	                            }
	                            if( itemTable["reward_cash"] != null && itemTable["reward_cash"].ToString() != string.Empty ) {
	                                itemInfo.rewardCash = int.Parse( itemTable["reward_cash"].ToString() );
	                            }
	                            if( itemTable["prelevel"] != null && itemTable["prelevel"].ToString() != string.Empty ) {
	                                itemInfo.preLevel = int.Parse( itemTable["prelevel"].ToString() );
	                            }
	                            if( itemTable["param_pvp"] != null && itemTable["param_pvp"].ToString() != string.Empty ) {
	                                itemInfo.paramPVP = int.Parse( itemTable["param_pvp"].ToString() );
	                            }
	                            if( itemTable["cost_pvp"] != null && itemTable["cost_pvp"].ToString() != string.Empty ) {
	                                itemInfo.costPVP = int.Parse( itemTable["cost_pvp"].ToString() );
	                            }
	                            
		                        // The reported level is the pre-game level: 5 with levelup true
		                        // gives 4. If several items match, the last one wins.
		                        MultiResultReward.resultMyPetID = (PetServerID)int.Parse( itemInfo.id );
		                        MultiResultReward.resultMyPetLevel = itemInfo.level + (itemInfo.isLevelUp ? -1 : 0);
	                        }
	                    }
	                }
	            }
	        }
	        
	        
	        // For the other side only the id and level of the first item with an id are read. The
	        // shared pet list is not touched.
	        MultiResultReward.resultOtherPetID = PetServerID.None;
	        MultiResultReward.resultOtherPetLevel = 0;
	        if( otherTable["items"] != null && !string.IsNullOrEmpty( otherTable["items"].ToString() ) ) {
	            ArrayList list = otherTable["items"] as ArrayList;
	            
	            foreach( Hashtable itemTable in list ) {
	                if( itemTable["id"] != null && !string.IsNullOrEmpty( itemTable["id"].ToString() ) ) {
            			if( itemTable["id"] != null && !string.IsNullOrEmpty( itemTable["id"].ToString() ) ) {
				            MultiResultReward.resultOtherPetID = (PetServerID)int.Parse( itemTable["id"].ToString() );
				        }
				        
				        if( itemTable["level"] != null && !string.IsNullOrEmpty( itemTable["level"].ToString() ) ) {
				            MultiResultReward.resultOtherPetLevel = int.Parse( itemTable["level"].ToString() );
				        }
				        // Stops after the first item that has an id.
				        break;
	                }
	            }
	        }

        } catch( Exception e ) {
			Debug.LogError( e );
		}
    }
    
    /// <summary>
    /// Sends the item use to the server first, then shows the alarm, records the type once, and
    /// applies the local effect for that type.
    /// </summary>
    public void ConsumeItem(EITEM_TYPE type) {
        SendRPCWithArg("ConsumeItem", type.ToString());
        
        ItemAlarm.ShowAlarm(type, true);
        
        int tmp = (int)type;
        if(!ConsumedItemList.Contains(tmp)) ConsumedItemList.Add(tmp);
        switch(type)
        {
        case EITEM_TYPE.AttackUp:
        	if(AudioPlayer.GetInstance()) AudioPlayer.GetInstance().PlaySoundFile("PVP_Item_Use");
        	AttackEffect.OnAttackUp = true;
            break;
        case EITEM_TYPE.FeverUp:
        	if(AudioPlayer.GetInstance()) AudioPlayer.GetInstance().PlaySoundFile("PVP_Item_Use");
        	// Adds a fixed share of the maximum fever, MAX_FEVER multiplied by ITEM_FEVER_UP.
        	FeverGage.GetInstance().AddFever(PVPCONST.MAX_FEVER * PVPCONST.ITEM_FEVER_UP);
            break;
        case EITEM_TYPE.HPUp:
        	if(AudioPlayer.GetInstance()) AudioPlayer.GetInstance().PlaySoundFile("PVP_Item_Use");
            // The gain is truncated to an integer. With illustrative values, a Health of 1000 and
            // a factor of 0.25 add 250.
            HP.Value += (int)(User.Health * PVPCONST.ITEM_HP_UP);
			// The shake flag follows the rate after healing, so it turns off once the value climbs
			// above 0.1.
			if(HP.ValueRate <= 0.1f) PvPTile.OnShake = true;
			else PvPTile.OnShake = false;
            HP.Plus();
            break;
        case EITEM_TYPE.Stone:
        	if(AudioPlayer.GetInstance()) AudioPlayer.GetInstance().PlaySoundFile("PVP_Item_Apply");
        	AttackEffect.ItemAttack();
            // Unity's object truth test also skips a destroyed component, not just a null
            // reference.
            if(PvPMgrProxy.HP)
                PvPMgrProxy.HP.Value -= (int)PVPCONST.ITEM_STONE;
            break;
        case EITEM_TYPE.Smoke:
        	if(AudioPlayer.GetInstance()) AudioPlayer.GetInstance().PlaySoundFile("PVP_Item_Apply");
            // Spawns the smoke prefab held by ItemAlarm.
            GameObject.Instantiate(ItemAlarm.EnemySmokePref);
            break;
        }
    }
    
    /// <summary>
    /// Converts through a string and then double, because the value arrives as an untyped object.
    /// </summary>
    public void SetPower(object power) {
        string tmp = Convert.ToString(power);
        float value = (float)Convert.ToDouble(tmp);
        Power.Value = value;
    }
    public void StartFeverAnim() {
        if(IsFeverMode) return; // the server's StartFeverAnim to Others comes back here too
        // Sends the RPC before setting the flag. Any call arriving after the flag is set returns
        // at the guard above.
        SendRPC("StartFeverAnim");
        IsFeverMode = true;
        FeverEffect.Show();
    }
    /// <summary>
    /// Counts FeverAttack calls since the last LastFeverAttack. It is passed to the attack effect
    /// and reset to 0 there.
    /// </summary>
    public int NumOfFever { get; set; }
    /// <summary>
    /// Closes a fever run. Sounds play only while both sides are above zero. It then leaves fever
    /// mode, swaps the gauges back, plays the final effect with the run's count, reports the score
    /// and resets the timer. The count is read before it is reset to 0.
    /// </summary>
    public void LastFeverAttack(int score) {
        
        if(PvPMgrProxy.HP.Value > 0f && HP.Value > 0f && AudioPlayer.GetInstance() && PvPMgrProxy.HP.Value > 0f) {
            AudioPlayer.GetInstance().PlaySound(Soundlist.AttackShortPvP);
            // Adds the panda's own result voice after 0.5 seconds when that panda has one.
            if( PandaChecker.IsSoundAble( PandaAudioWhen.InGameResult, Int32.Parse(User.ActivatedPandaId) ) ) {
                AudioPlayer.GetInstance().PlaySoundFileDelayed(0.5f, PandaChecker.GetSoundName(PandaAudioWhen.InGameResult, Int32.Parse(User.ActivatedPandaId)));
            }
        }

        IsFeverMode = false;
        
        SideFever.Enable = false;
        Power.Enable = true;
        FeverEffect.OffPandaEffect(true);
        
        
        AttackEffect.LastFeverAttack(NumOfFever);
        SendRPCWithArg("LastFeverAttack", score.ToString());
        PvPScoreBar.GetInstance().ResetTimer();
        
        NumOfFever = 0;
    }
    /// <summary>
    /// Plays the effect with the current count and then increments it, so the first fever attack
    /// passes 0.
    /// </summary>
    public void FeverAttack(int score) {
        
        if(PvPMgrProxy.HP.Value > 0f && HP.Value > 0f && AudioPlayer.GetInstance() && PvPMgrProxy.HP.Value > 0f) {
            AudioPlayer.GetInstance().PlaySound(Soundlist.AttackShortPvP);
        }

        AttackEffect.FeverAttack(NumOfFever);
        
        SendRPCWithArg("FeverAttack", score.ToString());

        NumOfFever++;
    }
    
    /// <summary>
    /// Reports the attack time, plays the normal attack, and with sound on grades the time and
    /// picks a delayed voice line. A time below STD_LIMIT is Perfect, below STD_LIMIT plus
    /// DELTA_LIMIT is Greate, and anything else is Good. With playSound false, CommentType is left
    /// unchanged.
    /// </summary>
    public void StartAttackAnim(float time, bool playSound = true) {
        SendRPCWithArg("StartAttackAnim", time.ToString());
        
        AttackEffect.NormalAttack();
        
        if(!playSound) return;

        // Sounds and voice lines play only while both sides are still above zero.
        if(PvPMgrProxy.HP.Value > 0f && HP.Value > 0f && AudioPlayer.GetInstance()) {
         	AudioPlayer.GetInstance().PlaySound(Soundlist.AttackShortPvP);
            AudioPlayer.GetInstance().PlaySoundDelayed(.5f, Soundlist.NewResultBJ);
        }
        if(time < PVPCONST.STD_LIMIT) {
            AttackEffect.CommentType = ESCORE_COMMENT.Perfect;
            if(AudioPlayer.GetInstance() && PvPMgrProxy.HP.Value > 0f && HP.Value > 0f)
                AudioPlayer.GetInstance().PlaySoundDelayed(1.750f, Soundlist.GameVoiceUnbelivable);
        } else if(time < PVPCONST.STD_LIMIT + PVPCONST.DELTA_LIMIT) {
            AttackEffect.CommentType = ESCORE_COMMENT.Greate;
            if(AudioPlayer.GetInstance() && PvPMgrProxy.HP.Value > 0f && HP.Value > 0f)
                AudioPlayer.GetInstance().PlaySoundDelayed(1.750f, Soundlist.GameVoiceShakit);
        } else {
            AttackEffect.CommentType = ESCORE_COMMENT.Good;
            if(AudioPlayer.GetInstance() && PvPMgrProxy.HP.Value > 0f && HP.Value > 0f)
                AudioPlayer.GetInstance().PlaySoundDelayed(1.750f, Soundlist.GameVoiceGood);
        }
    }

    /// <summary>
    /// Filled from the network view's initial data when this object is network-instantiated.
    /// </summary>
    public static PvPUserInfo User { get; private set; }

    /// <summary>
    /// Reads the user info sent with the instantiation. It then resends the current pet choice, or
    /// UnusePet, so a selection made before this object existed still reaches the server.
    /// </summary>
    private void uLink_OnNetworkInstantiate(uLink.NetworkMessageInfo info)
    {
    	if(DiscoPandaGamePlatform.developMode) Debug.Log("uLink_OnNetworkInstantiate");
        if( info.networkView.initialData != null ) {
            User = info.networkView.initialData.Read<PvPUserInfo>();
            if( !string.IsNullOrEmpty( PetId ) ) Inst.SendRPCWithArg( "SetPetInfo", string.Format("{0},{1}", PetId, PetLevel.ToString()) );
            else Inst.SendRPC( "UnusePet" );
        }
    }

    /// <summary>
    /// Treats a disconnect as an error only in the GameScenePvPTest scene, and only while the stage
    /// has not ended. ReceiveResult sets End first, so its own disconnect is not reported as error
    /// PMO113GF.
    /// </summary>
    private void uLink_OnDisconnectedFromServer(uLink.NetworkDisconnection mode) {
        if(DiscoPandaGamePlatform.developMode) Debug.Log(this.name + " uLink_OnDisconnectedFromServer :" + mode);
        if(Application.loadedLevelName == "GameScenePvPTest" && PvPStageManager.Inst != null && !PvPStageManager.Inst.End) {
            GameManager.loadingScreen.Error( STATUS.Fail, "PMO113GF" );
            DisconnectImmediate();
            if(PvPMgrProxy.Inst != null) PvPMgrProxy.Inst.Clear();
        }
    }

    /// <summary>
    /// Destroys the panda and pet objects and clears the static references before dropping the
    /// connection at once. The gameObject checks use Unity's test for destroyed objects.
    /// </summary>
    public void DisconnectImmediate() {
        if(Panda != null) {
            if(Panda.gameObject != null) Destroy(Panda.gameObject);
            Panda = null;
        }
        if(Pet != null) {
            if(Pet.gameObject != null) Destroy(Pet.gameObject);
            Pet = null;
        }
        uLink.Network.DisconnectImmediate();
    }
    /// <summary>
    /// Does the same cleanup as DisconnectImmediate but calls uLink's normal Disconnect instead of
    /// the immediate one.
    /// </summary>
    public void Disconnect() {
        if(Panda != null) {
            if(Panda.gameObject != null) Destroy(Panda.gameObject);
            Panda = null;
        }
        if(Pet != null) {
            if(Pet.gameObject != null) Destroy(Pet.gameObject);
            Pet = null;
        }
        uLink.Network.Disconnect();
    }
}
