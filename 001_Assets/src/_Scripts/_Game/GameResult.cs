/*
 * Drives the end-of-game result screen. Awake saves the ranked score and play day, then decides
 * where the close button leads (RankUp, NewBadge or LevelUp) and whether the play button survives,
 * from the user-info flags and LCFacebook login state. It then fills the score texts, reports the
 * best score and achievements, and spawns up to two pet figures through RestAPICallback. Update
 * watches the animated score count for the new-record effects. The REST callbacks share the
 * failedAuthtryAgain flags: a CHECKTIME status fetches server time once, and
 * RestAPICallbackServerTime then reissues the flagged request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;
using System;

public class GameResult : MonoBehaviour 
{
	public UINumberPrinter 		currentScore;

	public TextMesh				bestScore;	
	public TextMesh				gameScore;
	public TextMesh				levelBonus;
	public TextMesh				expReward;
	public TextMesh				coinReward;

	public PandaUIButtonLoadScene		buttonClose;
	public PandaUIButtonLoadScene		buttonPlay;
	public PetLevelClothes[]            petPrefab;
	public GameObject			m_NewRecord;
	public FireworkParticle		m_NewRecordParticle;

	public FlyingStar			m_RewardStar;
    public FlyingStar           m_RewardCoin;
	public FlyingCash			m_RewardCash;
	public GameObject			m_RewardTwinkleCash;
	public SetCash				m_SetCash;
    public SetCoin              m_SetCoin;


	public GameResultPet[]		petResult;

	public SetExperience		m_Exp;

	public GameObject paperDrop;
	public GameObject facebookpostButton;

	[SerializeField]
	private PandaUIButtonCallback	buttonPost;
	[SerializeField]
	private ConfirmModal			CashRewardConfirmModal;
	[SerializeField]
	private string[]				GPGSAchievementKey;
	[SerializeField]
	private int[]					GPGSAchievementScore;

	/// <summary>
	/// Set when the Home response first reports CHECKTIME, so the server-time fetch happens only
	/// once. RestAPICallbackServerTime reads it to resend Home, and a passing Home response clears
	/// it.
	/// </summary>
	private bool				failedAuthtryAgain;
	/// <summary>
	/// Same retry-once flag as failedAuthtryAgain, but for the FinishTutorial request and its
	/// RestAPICallbackTuto handler.
	/// </summary>
	private bool				failedAuthtryAgainTuto;

	private float 				fireWorkSoundTime = 1.0f;

	// Start
	// ======================================================
	void Awake()
	{
        PandaUIButtonToggleRank.SortBySingle    = true;
		m_NewRecord.active						= false;		
		GameManager.LoadingScreenOff();
		// Stores this run's score as the last ranked score and persists it, so the rank-up test
		// below compares the current score with higherRankScore.
		GameManager.myLastRankedScore = LCSocialPlatform.myUserInfo.score;
		PlayerPrefs.SetInt( "MyLastRankedScore", GameManager.myLastRankedScore );

		// Only the day of the month (1–31) is stored, not a full date.
		GameManager.lastPlayDate = LCTimeHelper.currentDateTime.Day;
		PlayerPrefs.SetInt("lastPlayDate", GameManager.lastPlayDate);

		PlayerPrefs.Save();

		// A new record above higherRankScore sends the close button to RankUp. When not logged in,
		// the play button is removed and close is centred. When logged in, play stays and the post
		// button appears instead.
		if( LCSocialPlatform.myUserInfo.newRecord && GameManager.myLastRankedScore > GameManager.higherRankScore && 
		   !LCFacebook.isLogin )
		{
			buttonClose.sceneName = "RankUp";
			buttonClose.loadingScreenOn = false;
			// Centring sets only x to 0 and keeps y and z, so the button stays at its row and
			// depth.
			buttonClose.transform.localPosition = new Vector3( 0.0f, buttonClose.transform.localPosition.y, buttonClose.transform.localPosition.z );

			Destroy(buttonPlay.gameObject);
		}
		else if( LCFacebook.isLogin &&
		    LCSocialPlatform.myUserInfo.newRecord && GameManager.myLastRankedScore > GameManager.higherRankScore )
		{
            buttonClose.sceneName = "RankUp";
            buttonClose.loadingScreenOn = false;
			
			facebookpostButton.SetActive(true);
		}


		/// New Badge
		if( LCSocialPlatform.myUserInfo.isNewBadge && !LCFacebook.isLogin )
		{
			buttonClose.sceneName = "NewBadge";
			buttonClose.loadingScreenOn = false;
			buttonClose.transform.localPosition = new Vector3( 0.0f, buttonClose.transform.localPosition.y, buttonClose.transform.localPosition.z );

			if( buttonPlay != null )
				Destroy(buttonPlay.gameObject);
		}
		else if( LCFacebook.isLogin &&
		    LCSocialPlatform.myUserInfo.newRecord && LCSocialPlatform.myUserInfo.isNewBadge )
		{
            buttonClose.sceneName = "NewBadge";
            buttonClose.loadingScreenOn = false;
			
			facebookpostButton.SetActive(true);
		}
		else if( LCFacebook.isLogin &&
		    !LCSocialPlatform.myUserInfo.newRecord && LCSocialPlatform.myUserInfo.isNewBadge)
		{            
			buttonClose.sceneName = "NewBadge";
			buttonClose.loadingScreenOn = false;
			buttonClose.transform.localPosition = new Vector3( 0.0f, buttonClose.transform.localPosition.y, buttonClose.transform.localPosition.z );
			
			Destroy(buttonPlay.gameObject);
		}		
		/// End New Badge
		/// Level Up		
		else if( LCSocialPlatform.myUserInfo.isLevelUp && !LCFacebook.isLogin )
		{
			buttonClose.sceneName = "LevelUp";
			buttonClose.loadingScreenOn = false;
			buttonClose.transform.localPosition = new Vector3( 0.0f, buttonClose.transform.localPosition.y, buttonClose.transform.localPosition.z );
			
			if( buttonPlay != null )
				Destroy(buttonPlay.gameObject);
		}
		else if( LCFacebook.isLogin &&
		    LCSocialPlatform.myUserInfo.newRecord && LCSocialPlatform.myUserInfo.isLevelUp )
		{
			buttonClose.sceneName = "LevelUp";
            buttonClose.loadingScreenOn = false;
			
			facebookpostButton.SetActive(true);
		}
		else if( LCFacebook.isLogin &&
		    !LCSocialPlatform.myUserInfo.newRecord && LCSocialPlatform.myUserInfo.isLevelUp)
		{
			buttonClose.sceneName = "LevelUp";
			buttonClose.loadingScreenOn = false;
			buttonClose.transform.localPosition = new Vector3( 0.0f, buttonClose.transform.localPosition.y, buttonClose.transform.localPosition.z );
			
			Destroy(buttonPlay.gameObject);
		}		
		/// End of Level Up


		/// Energy Pop
		if( LCSocialPlatform.myUserInfo.currentEnergy <= 0 && !LCFacebook.isLogin)
		{
			buttonClose.transform.localPosition = new Vector3( 0.0f, buttonClose.transform.localPosition.y, buttonClose.transform.localPosition.z );
			
			if( buttonPlay != null )
				Destroy(buttonPlay.gameObject);			
		}
		else if(LCFacebook.isLogin && 
		   LCSocialPlatform.myUserInfo.newRecord && LCSocialPlatform.myUserInfo.currentEnergy <= 0 )
		{
			facebookpostButton.SetActive(true);
		}
		else if(LCFacebook.isLogin &&
		   !LCSocialPlatform.myUserInfo.newRecord && LCSocialPlatform.myUserInfo.currentEnergy <= 0)
		{
			buttonClose.transform.localPosition = new Vector3( 0.0f, buttonClose.transform.localPosition.y, buttonClose.transform.localPosition.z );
			
			if( buttonPlay != null )
				Destroy(buttonPlay.gameObject);
		}
		/// End of Energy Pop
		
		
		/// Help Panda Pop		
		if( (LCSocialPlatform.myUserInfo.level < 4 || !LCSocialPlatform.myUserInfo.isPetTutorialDone) &&
		    !LCFacebook.isLogin )
		{
			buttonClose.transform.localPosition = new Vector3( 0.0f, buttonClose.transform.localPosition.y, buttonClose.transform.localPosition.z );

			if( buttonPlay != null )
				Destroy(buttonPlay.gameObject);
		}
		else if( (LCSocialPlatform.myUserInfo.level < 4 || !LCSocialPlatform.myUserInfo.isPetTutorialDone) &&
		         LCFacebook.isLogin && LCSocialPlatform.myUserInfo.newRecord )
		{
			facebookpostButton.SetActive(true);
		}
		else if( LCFacebook.isLogin && !LCSocialPlatform.myUserInfo.newRecord &&
		         (LCSocialPlatform.myUserInfo.level < 4 || !LCSocialPlatform.myUserInfo.isPetTutorialDone) )
		{
			buttonClose.transform.localPosition = new Vector3( 0.0f, buttonClose.transform.localPosition.y, buttonClose.transform.localPosition.z );
			
			if( buttonPlay != null )
				Destroy(buttonPlay.gameObject);
		}	

		// Level exactly 4 with the pet tutorial unfinished gets the same button treatment as the
		// block above.
		if(LCSocialPlatform.myUserInfo.level == 4 && !LCSocialPlatform.myUserInfo.isPetTutorialDone && !LCFacebook.isLogin)
		{			
			buttonClose.transform.localPosition = new Vector3( 0.0f, buttonClose.transform.localPosition.y, buttonClose.transform.localPosition.z );
			
			if( buttonPlay != null )
				Destroy(buttonPlay.gameObject);			
		}
		else if(LCFacebook.isLogin && 
		        LCSocialPlatform.myUserInfo.newRecord && LCSocialPlatform.myUserInfo.level == 4 && !LCSocialPlatform.myUserInfo.isPetTutorialDone)
		{
			facebookpostButton.SetActive(true);
		}
		else if(LCFacebook.isLogin &&
		   !LCSocialPlatform.myUserInfo.newRecord && LCSocialPlatform.myUserInfo.level == 4 && !LCSocialPlatform.myUserInfo.isPetTutorialDone)
		{
			buttonClose.transform.localPosition = new Vector3( 0.0f, buttonClose.transform.localPosition.y, buttonClose.transform.localPosition.z );
			
			if( buttonPlay != null )
				Destroy(buttonPlay.gameObject);
		}	

		// Starts the count-up display. Update compares its numberPrinted and numberToBePrinted to
		// time the new-record banner.
		currentScore.PrintNumber(LCSocialPlatform.myUserInfo.score);

		bestScore.text = LCSocialPlatform.myUserInfo.allBestScore.ToString();
		// Reports the all-time best score, not this run's score.
		WELROFEN.LCGooglePlayGames.ReportScore(LCSocialPlatform.myUserInfo.allBestScore, "LEADERBOARD_ID_PLACEHOLDER");

		// GPGSAchievementScore and GPGSAchievementKey are paired by index. Every threshold
		// strictly below the score is reported at 100%. With thresholds {1000, 5000} and a score
		// of 3000, only the first key is reported.
		for( int i=0; i<GPGSAchievementScore.Length; i++ )
		{
			//update score to 3rd party - after game
			if( GPGSAchievementScore[i] < LCSocialPlatform.myUserInfo.score )
			{
				try
				{
					// The success line is logged before the call, so it appears even when the
					// report then throws and the catch logs a failure.
					Debug.Log("LC.LCGooglePlayGames.ReportProgressAchievement(" + GPGSAchievementKey[i] + ") Success - Score : " + LCSocialPlatform.myUserInfo.score);
					WELROFEN.LCGooglePlayGames.ReportProgressAchievement(GPGSAchievementKey[i], 100.0f);
				}
				catch
				{
					Debug.Log("LC.LCGooglePlayGames.ReportProgressAchievement(" + GPGSAchievementKey[i] + ") Failed");				
				}				
			}
		}

		gameScore.text		= PandaUITextMesh.ScoreWithComma( GameManager.lastPlayPoint );
		// The level bonus is the final score minus the raw play points. With a score of 12000,
		// 10000 play points and bonuses of 10 and 5, the label reads "2,000 (15%)", assuming
		// ScoreWithComma inserts thousands separators.
		int levelBonusValue = LCSocialPlatform.myUserInfo.score - GameManager.lastPlayPoint;
		int starBuff        = LCSocialPlatform.myUserInfo.score_bonus + LCSocialPlatform.myUserInfo.pandaScoreBonus;
		levelBonus.text     = PandaUITextMesh.ScoreWithComma( levelBonusValue ) + " (" + starBuff + "%)";
		
		expReward.text		= LCSocialPlatform.myUserInfo.expReward.ToString();

		coinReward.text		= LCSocialPlatform.myUserInfo.coinReward.ToString();

		if( m_Exp != null )
		{
			// IsResult is set before ResultExp, so the experience bar runs in its result mode.
			m_Exp.IsResult = true;
			m_Exp.ResultExp( LCSocialPlatform.myUserInfo.expReward );
		}

		/// Appearnce of Pet
		petResult[0].gameObject.SetActiveRecursively(false);
		petResult[1].gameObject.SetActiveRecursively(false);

		// When the loading screen is still active, only its z is pushed to -11.
		if( GameManager.loadingScreen != null && GameManager.loadingScreen.gameObject.active )
		{
			GameManager.loadingScreen.transform.localPosition = new Vector3( GameManager.loadingScreen.transform.localPosition.x,
			                                                   				 GameManager.loadingScreen.transform.localPosition.y,
				                                                             -11.0f );
		}

		if( RestAPI.singleton )
		{
			// Called directly rather than as a server reply. It never reads its argument, so null
			// is passed.
			RestAPICallback(null);
			if( GameManager.IsTutorial )
				RestAPI.singleton.FinishTutorial( RestAPICallbackTuto );
		}

		
		Dictionary<String, String> flurryParams = new Dictionary<String,String>();
		flurryParams.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
		flurryParams.Add("UserID", LCSocialPlatform.myUserInfo.userId);		
		LCFlurry.LogFlurryWithParameters("Scene_GameResult", false, flurryParams);

		if( LoadFrescaCam.GetInstance() )
		{
			LoadFrescaCam.GetInstance().StartFresca("Result");
		}

		// The post button is wired only when this score reaches the stored highScore. Otherwise it
		// is destroyed, and the toast appears only when the post reports success.
		if( LCSocialPlatform.myUserInfo.score >= LCSocialPlatform.myUserInfo.highScore )
		{
			buttonPost.pandaUIButtonCallback = () =>
			{
				LCSocialPlatform.Post( (protocol,isSuccess)=>{if(isSuccess)LCPlatform.ShowToastLog("Facebook Post!!!");}, FacebookPostType.None);
			};
		}
		else
			Destroy(buttonPost.gameObject);
	}


	// ======================================================
	void Start ()
	{		
		// Shows the interstitial ad when the result scene starts.
		AppLovin.ShowInterstitial();

		Debug.Log("PANDA!:   " + LCSocialPlatform.myUserInfo.pandaID);
		Debug.Log("PANDALVL:" + DiscoPandaGamePlatform.curruentPandaInfo.level);

		// Slots stay empty when fewer pets were chosen. PandaUIButtonStartGame.al holds the chosen
		// pet ids, matched as strings against each pet's id. With al = {"3","5"}, only rgapet1 and
		// rgapet2 are filled, and rgapet3 stays empty.
		string rgapet1 = string.Empty;
		string rgapet2 = string.Empty;
		string rgapet3 = string.Empty;
		string rgapet1level = string.Empty;
		string rgapet2level = string.Empty;
		string rgapet3level = string.Empty;
			//Counting of Used Pets
		foreach (PETINFO chklength in DiscoPandaGamePlatform.petList) {
			if (PandaUIButtonStartGame.al.Count == 0) {
			} else if (PandaUIButtonStartGame.al.Count == 1) {
				if (chklength.id == PandaUIButtonStartGame.al [0].ToString ()) {
					Debug.Log ("RGAN PET1:" + chklength.id);
					rgapet1 = chklength.id;
					rgapet1level = chklength.level.ToString();
				}
			} else if (PandaUIButtonStartGame.al.Count == 2) {
				if (chklength.id == PandaUIButtonStartGame.al [0].ToString ()) {
					Debug.Log ("RGAN PET1:" + chklength.id);
					rgapet1 = chklength.id;
					rgapet1level = chklength.level.ToString();
				}	
				if (chklength.id == PandaUIButtonStartGame.al [1].ToString ()) {
					Debug.Log ("RGAN PET1:" + chklength.id);
					rgapet2 = chklength.id;
					rgapet2level = chklength.level.ToString();
				}
			} else if (PandaUIButtonStartGame.al.Count == 3) {
				if (chklength.id == PandaUIButtonStartGame.al [0].ToString ()) {
					Debug.Log ("RGAN PET1:" + chklength.id);
					rgapet1 = chklength.id;
					rgapet1level = chklength.level.ToString();
				}	
				if (chklength.id == PandaUIButtonStartGame.al [1].ToString ()) {
					Debug.Log ("RGAN PET1:" + chklength.id);
					rgapet2 = chklength.id;
					rgapet2level = chklength.level.ToString();
				}	
				if (chklength.id == PandaUIButtonStartGame.al [2].ToString ()) {
					Debug.Log ("RGAN PET1:" + chklength.id);
					rgapet3 = chklength.id;
					rgapet3level = chklength.level.ToString();
				}	
			}

		}

		// The fields are joined with semicolons, with empty fields for unused positions. The empty
		// catch drops any failure, including int.Parse rejecting pandaID, so the result screen
		// still runs.
		try {
			ZalreLia.RGA.RGAnalyticsManager.SendEvent ("Party_Over", LCSocialPlatform.myUserInfo.pandaID + ";" + rgapet1 + ";" + rgapet2 + ";" + rgapet3 + ";" + "" +
			PandaUIButtonStartGame.al.Count.ToString () + ";;;;" + LCSocialPlatform.myUserInfo.score + ";" + LCSocialPlatform.myUserInfo.allBestScore + ";" + LCSocialPlatform.myUserInfo.level + "", "1", LCSocialPlatform.myUserInfo.coinReward.ToString (), LCSocialPlatform.myUserInfo.coin.ToString ());

			ZalreLia.RGA.RGAnalyticsManager.SendEvent ("Party_Over_Level", PandaChecker.GetPandainfoFromID (int.Parse (LCSocialPlatform.myUserInfo.pandaID)).level + ";" + rgapet1level + ";" + rgapet2level + ";" + rgapet3level + ";" + "" + PandaUIButtonStartGame.al.Count.ToString () + ";;;;" + LCSocialPlatform.myUserInfo.score + ";" + LCSocialPlatform.myUserInfo.allBestScore + ";");
		} catch {
		
		}

		if( AudioPlayer.GetInstance() )
		{
			// The sound is delayed 1.8 seconds, so it plays after the screen has appeared.
			AudioPlayer.GetInstance().PlaySoundFileDelayed(1.8f, "Game_Result_ExpUp");
		}
	}


	/// <summary>
	/// Runs only until the record banner is active. Both checks run in the same frame, and once the
	/// banner is on, neither runs again.
	/// </summary>
	public void Update()
	{
        if (!m_NewRecord.active)
        {
            // Turns the banner on while the count-up passes the previous high score, before the
            // count finishes.
            if (currentScore.numberPrinted > LCSocialPlatform.myUserInfo.highScore)
            {
                m_NewRecord.active = true;
                m_NewRecordParticle.m_Start = true;
            }
            // When the count reaches its target on a run flagged newRecord, the banner also
            // triggers the paper drop. The activeInHierarchy test keeps it from being activated
            // twice.
            if (LCSocialPlatform.myUserInfo.newRecord && currentScore.numberPrinted == currentScore.numberToBePrinted)
            {
                m_NewRecord.active = true;
                m_NewRecordParticle.m_Start = true;

                if (!paperDrop.activeInHierarchy)
                {
                    paperDrop.SetActive(true);

                    // Shows the post button only when Awake did not already route close to RankUp,
                    // NewBadge or LevelUp.
                    if ( LCFacebook.isLogin &&
                        GameManager.myLastRankedScore <= GameManager.higherRankScore &&
                       (!LCSocialPlatform.myUserInfo.isNewBadge && !LCSocialPlatform.myUserInfo.isLevelUp))
                    {
                        facebookpostButton.SetActive(true);
                    }
                }
            }


        }
    }

	/// <summary>
	/// The data is always stored in GameManager, but it is checked only while a home refresh is
	/// awaited.
	/// </summary>
	void RestAPICallbackHome(Hashtable returnData)
	{
        GameManager.homeReturnData = returnData;

		if( GameManager.homeRefreshNeeded == RefreshStatus.WaitingForResponse )
		{
			if( returnData.ContainsKey("status" ) )
			{
				// The first CHECKTIME fetches server time and returns without clearing
				// WaitingForResponse. A second CHECKTIME, with the flag already set, is not OK and
				// goes to the error branch.
				if ( (int)returnData["status"] == (int)STATUS.CHECKTIME && !failedAuthtryAgain )
				{
					RestAPI.singleton.GetServerUnixTime( RestAPICallbackServerTime );
					failedAuthtryAgain = true;
					return;
				}
				else if ( (int)returnData["status"] != (int)STATUS.OK )
				{
					// The error returns early, leaving the refresh state as WaitingForResponse.
					// The errorCode is appended when present.
					GameManager.loadingScreen.Error( (STATUS)returnData["status"],
					                                 ( "GR103GF:" + ( returnData["errorCode"] != null ? returnData["errorCode"] : String.Empty ) ) );
	                return;
				}
			}
			else
			{
				// A reply with no status is only logged and then treated as a success below.
				Debug.Log ( "returnData[\"status\"] = null" );
			}
		}

		// Only reached on success, or when no refresh was awaited. It ends the refresh and rearms
		// the CHECKTIME retry.
		GameManager.homeRefreshNeeded = RefreshStatus.NotNeeded;
		failedAuthtryAgain = false;
	}

	/// <summary>
	/// Handles the FinishTutorial reply with the same retry-once rule as RestAPICallbackHome, but
	/// using its own flag and error prefix.
	/// </summary>
	void RestAPICallbackTuto(Hashtable returnData)
	{
		if( returnData.ContainsKey("status" ) )
		{
			if ( (int)returnData["status"] == (int)STATUS.CHECKTIME && !failedAuthtryAgainTuto )
			{
				RestAPI.singleton.GetServerUnixTime( RestAPICallbackServerTime );
				failedAuthtryAgainTuto = true;
				return;
			}
			else if ( (int)returnData["status"] != (int)STATUS.OK )
			{
				GameManager.loadingScreen.Error( (STATUS)returnData["status"],
				                                 ( "GR104GF:" + ( returnData["errorCode"] != null ? returnData["errorCode"] : String.Empty ) ) );
				return;
			}
		}
		else
		{
			Debug.Log ( "returnData[\"status\"] = null" );
		}
		
		failedAuthtryAgainTuto = false;
	}

	/// <summary>
	/// A non-OK server-time reply shows the error and sends no request again.
	/// </summary>
	void RestAPICallbackServerTime(Hashtable returnData)
	{
        if (returnData.ContainsKey("status"))
        {
            if ((int)returnData["status"] != (int)STATUS.OK)
            {
                GameManager.loadingScreen.Error((STATUS)returnData["status"],
                                                 ("GR105GF:" + (returnData["errorCode"] != null ? returnData["errorCode"] : String.Empty)));
                return;
            }
        }
        else
        {
            Debug.Log("returnData[\"status\"] = null");
        }

		// Both flags can be set at once, and then both Home and FinishTutorial are sent again.
		if( failedAuthtryAgain )
			RestAPI.singleton.Home( RestAPICallbackHome );

		if( failedAuthtryAgainTuto )
			RestAPI.singleton.FinishTutorial( RestAPICallbackTuto );
	}

	/// <summary>
	/// Walks the pet list and shows pets that joined the game with thirdChoiceUsedCount of 0 or
	/// less, stopping after two. The index only grows when a pet matches a known id.
	/// </summary>
	void RestAPICallback(Hashtable returnData)
	{
		int index = 0;
		foreach( PETINFO pet in DiscoPandaGamePlatform.petList )
		{
			if( index == 2 )
				break;

			if( pet.isJoinedGame && pet.thirdChoiceUsedCount <= 0)
			{
				if( pet.id == ((int)PetServerID.Chick).ToString() )
				{
					// petPrefab is indexed by pet type: Chick 0, Rabbit 1, Cat 2, Chipmunk 3, Pig
					// 4, Turtle 5. It therefore needs six entries.
					PetLevelClothes plc = Instantiate( petPrefab[0] ) as PetLevelClothes;

					SetPet( plc, index, PetServerID.Chick );
					++index;
				}

				if(pet.id ==((int)PetServerID.Rabbit).ToString() )
				{
					PetLevelClothes plc = Instantiate( petPrefab[1] ) as PetLevelClothes;					
					SetPet( plc, index, PetServerID.Rabbit );
					++index;
				}

				if(pet.id ==((int)PetServerID.Cat).ToString() )
				{
					PetLevelClothes plc = Instantiate( petPrefab[2] ) as PetLevelClothes;					
					SetPet( plc, index, PetServerID.Cat );
					++index;
				}

				if(pet.id ==((int)PetServerID.Chipmunk).ToString() )
				{
					PetLevelClothes plc = Instantiate( petPrefab[3] ) as PetLevelClothes;
					SetPet( plc, index, PetServerID.Chipmunk );
					++index;
				}

                if (pet.id == ((int)PetServerID.Pig).ToString())
                {
                    PetLevelClothes plc = Instantiate(petPrefab[4]) as PetLevelClothes;
                    SetPet(plc, index, PetServerID.Pig);
                    ++index;
                }

                if (pet.id == ((int)PetServerID.Turtle).ToString())
                {
                    PetLevelClothes plc = Instantiate(petPrefab[5]) as PetLevelClothes;
                    SetPet(plc, index, PetServerID.Turtle);
                    ++index;
                }
            }
		}

		Debug.Log ("LCSocialPlatform.myUserInfo.cashBonusPanda : " + LCSocialPlatform.myUserInfo.cashBonusPanda);
		// A positive cash bonus spawns the confirm modal, and confirming starts the reward
		// animation. Otherwise the cash visuals are removed from the scene.
		if( LCSocialPlatform.myUserInfo.cashBonusPanda > 0 )
		{
			ConfirmModal confirmModal = Instantiate( CashRewardConfirmModal ) as ConfirmModal;

			confirmModal.modalConfirmCallback = () =>
			{
				// The coroutine is started by name, so the string must match the method name
				// exactly.
				StartCoroutine("Co_RewardCashAnimation");
			};
		}
		else
		{
			if( m_RewardTwinkleCash )
				Destroy( m_RewardTwinkleCash );

			if( m_RewardCash )
				Destroy( m_RewardCash.gameObject );
		}
	}
	
	/// <summary>
	/// Lasts 1.91 seconds plus 0.5 seconds per cash unit. A reward of 3 gives copySelf 2 and ends
	/// after about 3.41 seconds.
	/// </summary>
	IEnumerator Co_RewardCashAnimation()
	{
		int rewardCash = LCSocialPlatform.myUserInfo.cashBonusPanda;
		if( m_RewardCash )
		{
			m_RewardCash.copySelf		= rewardCash - 1;
			m_RewardCash.currentTime	= -0.55f;
		}

		yield return new WaitForSeconds( 1.91f );		

		while( rewardCash > 0 )
		{
			if( m_RewardCash )
				rewardCash--;

			yield return new WaitForSeconds(0.5f);
		}

		yield return null;
	}

	void SetPet( PetLevelClothes plc, int petNum, PetServerID itemID )
	{
		// Only slots 0 and 1 exist in petResult, so higher slots are ignored.
		if( petNum > 1 )
			return;

		// Each slot is 5.6 units right of the previous one: slot 0 is at x -2.5 and slot 1 at x
		// 3.1.
		plc.transform.position = new Vector3( -2.5f, -5.7f, -2.0f )
			+ new Vector3( 5.6f * (float)petNum, 0.0f, 0.0f );
		plc.animation.Play("Dance");

		petResult[petNum].gameObject.SetActiveRecursively(true);

		foreach( PETINFO petInfo in DiscoPandaGamePlatform.petList )
		{
			if( petInfo.id == ((int)itemID).ToString() )
			{
				plc.petMaterial.SetFloat("_Bright", 1.0f );

				// A levelled-up pet shows its previous level with the bar running from 0.99 to
				// 1.0, so the bar appears to complete that level.
				if( petInfo.isLevelUp )
				{
					petResult[petNum].level.text = "LV " + (int)( petInfo.level-1 );
					plc.SetLevel( petInfo.level-1 );

					petResult[petNum].ResultExp( 0.99f, 1.0f, false, 2.0f);
				}
				else if( petInfo.freeUse || 
				      ( !petInfo.isUnlockHiddenLevel && petInfo.level >= petInfo.maxLevel ) || 
				      (  petInfo.isUnlockHiddenLevel && petInfo.level >= petInfo.hiddenLevel ) )
				{
					petResult[petNum].level.text = "MAX";
					plc.SetLevel( petInfo.level );

					petResult[petNum].ResultExp( 1.0f, 1.0f, false, 2.0f);
				}
				else
				{
					petResult[petNum].level.text = "LV " + (int)petInfo.level;
					plc.SetLevel( petInfo.level );

					// Gives the bar's fraction of the current level before and after this game's
					// reward. With exp 150, rewardExp 30, minExp 100 and maxExp 200, the bar runs
					// from 0.2 to 0.5.
					float animStartExp = (float)(petInfo.exp - petInfo.rewardExp - petInfo.minExp) / (float)(petInfo.maxExp - petInfo.minExp);
					float animEndExp   = (float)(petInfo.exp - petInfo.minExp) / (float)(petInfo.maxExp - petInfo.minExp);
					petResult[petNum].ResultExp( animStartExp, animEndExp, false, 0.1f );
					petResult[petNum].wordBalloon.text = PandaUITextMesh.GetText( 2094 );
				}

				// The per-pet text replaces the generic balloon text set above for the six listed
				// pet ids.
				if( itemID == PetServerID.Chick )
				{
					petResult[petNum].wordBalloon.text = PandaUITextMesh.GetText( 2058 );
				}
				else if( itemID == PetServerID.Chipmunk )
				{
					petResult[petNum].wordBalloon.text = PandaUITextMesh.GetText( 2059 );
				}
				else if( itemID == PetServerID.Rabbit )
				{
					petResult[petNum].wordBalloon.text = PandaUITextMesh.GetText( 2060 );
				}
				else if( itemID == PetServerID.Cat )
				{
					petResult[petNum].wordBalloon.text = PandaUITextMesh.GetText( 2061 );
				}
                else if (itemID == PetServerID.Turtle)
                {
                    petResult[petNum].wordBalloon.text = PandaUITextMesh.GetText(2062);
                }
                else if (itemID == PetServerID.Pig)
                {
                    petResult[petNum].wordBalloon.text = PandaUITextMesh.GetText(2063);
                }

				// Stops at the first matching pet, so the panel is set up only once.
				break;
			}
		}
	}
}
