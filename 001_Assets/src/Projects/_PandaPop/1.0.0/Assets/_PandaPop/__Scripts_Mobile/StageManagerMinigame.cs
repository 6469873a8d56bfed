/*
 * Runs one minigame round as a per-frame state machine over the inherited status field, moving
 * from the start screen through tile chaining, popping, last dance and the final fade into the
 * result scene. Timer and fever gauge callbacks wired in Start end the round, and FeverModeEnd
 * turns that end into the fixed sequence TimeUp60, then TimeUp62 after 2 seconds, then TimeUp63
 * after 3.5 seconds. TimeUp63 sends the result to the server, and its callbacks either request a
 * panda unlock when the perfect count reached its target or switch to Finished. Each request chain
 * retries once after an invalid auth token by fetching server time first, sharing the
 * failedAuthtryAgain flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageManagerMinigame : StageManager
{
	// Use this for initialization
	private void Awake()
	{
		GameManager.homeRefreshNeeded = RefreshStatus.Needed;
		GameManager.itemStoreRefreshNeeded = true;
		GameManager.freePandaRefreshNeeded = true;
		GameManager.multiItemStoreRefreshNeeded = true;
		
		// Only a NotNeeded review status is raised to Needed; any other status is kept as it is.
		if(GameManager.reviewRefreshNeeded == RefreshStatus.NotNeeded)
		{
			GameManager.reviewRefreshNeeded = RefreshStatus.Needed;
		}
		
		status = StageStatus.Starting;
		selectedTiles = new List<Tile>();
		
		GameManager.LoadingScreenOff();
		
		// A user with zero experience is logged under the intro event name, and everyone else
		// under the scene event name, with the same level and user ID parameters.
		if(LCSocialPlatform.myUserInfo.exp == 0)
		{
			Dictionary<string, string> eventArg = new Dictionary<string, string>();
			eventArg.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
			eventArg.Add("UserID", LCSocialPlatform.myUserInfo.userId);
			LCFlurry.LogFlurryWithParameters("Intro_GameStart", false, eventArg);
		}
		else
		{
			Dictionary<string, string> eventArg = new Dictionary<string, string>();
			eventArg.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
			eventArg.Add("UserID", LCSocialPlatform.myUserInfo.userId);
			LCFlurry.LogFlurryWithParameters("Scene_GameStart", false, eventArg);
		}
		
		PandaUIButtonBuyBlackMarket.lastSelectedButton = 0;
		// The target copied from GameManager here is the count that PopCelebration and TimeUp62
		// compare against GameManager.lastCountInFeverMode.
		perfectTargetCount.SetTargetPerfectCount(GameManager.targetCountInFeverMode);
		
		isSendSuccsee = false;
	}
	
	// Use this for initialization
	private void Start()
	{
		tileFac.TileInitialize();
		// Only these hooks end the round, so they must be set before the timer is started from
		// Update. The cast means feverGage must actually be a FeverGageMinigame, or the assignment
		// throws.
		timerGage.gameOverCallback = TimeUp60;
		timerGage.gameOverCancelCallback = TimeUp60Reset;
		timerGage.timeupCallback = TimeUp62;
		timerGage.lastDanceCallback = TimeUp63;
		feverGage.feverStartCallback = StartFeverMode;
		(feverGage as FeverGageMinigame).feverTimeOverCallback = TimeUpFeverMode;
		feverGage.feverFinishCallback = FinishFeverMode;
	}
	
	// Update is called once per frame
	private void Update()
	{
		// The starting flag keeps the start screen updating after status has left Starting, until
		// the screen reports END.
		if(status == StageStatus.Starting || starting == true)
		{
			SEScreenReturn seReturn = seScreen.UpdateStartScreen();
			
			if(seReturn == SEScreenReturn.GO)
			{
				status = StageStatus.Idle;
				
				// When the shared item value is 98, it is reset to 0 and every live tile is
				// selected and popped at once. Because status becomes Popping here, the Popping
				// branch below runs in this same frame.
				if(GameManager.cashItemSimpleColor == 98)
				{
					GameManager.cashItemSimpleColor = 0;
					
					selectedTiles.Clear();
					
					List<Tile> tileList = tileFac.GetTileAsPattern(TilePattern.All, -1, -1, 0, 0);
					
					foreach(Tile tile in tileList)
					{
						if(tile)
						{
							tile.Selected();
							selectedTiles.Add(tile);
						}
					}
					
					status = StageStatus.Popping;
				}
				
				((FeverGageMinigame)feverGage).ForcedFever();
			}
			else if(seReturn == SEScreenReturn.END)
			{
				// The countdown only begins when the start screen reports END, not at GO.
				timerGage.StartTimer();
				starting = false;
			}
		}
		else if(GameManager.cashItemSimpleColor == 98)
		{
			GameManager.cashItemSimpleColor = 0;
			
			selectedTiles.Clear();
			
			List<Tile> tileList = tileFac.GetTileAsPattern(TilePattern.All, -1, -1, 0, 0);
			
			foreach(Tile tile in tileList)
			{
				if(tile)
				{
					tile.Selected();
					selectedTiles.Add(tile);
				}
			}
			
			status = StageStatus.Popping;
		}
		
		
		// Idle
		if(status == StageStatus.Idle && timerGage.itemedTime > 0.0f)
		{
			if(spFactory.IsSpecialPopWaiting() == true)
			{
				// SpecialPopping lasts a single frame, since its branch below sets status back to
				// Idle on the next Update.
				status = StageStatus.SpecialPopping;
			}
			
			// Each new press clears every tile's selection first, so a chain always starts fresh
			// from the tile under the pointer, and a falling tile cannot start one.
			if(Input.GetMouseButton(0) == true && Time.timeScale != 0.0f)
			{
				timerGage.noInputTimer = 0.0f;
				
				List<Tile> tileList = tileFac.GetTileAsPattern(TilePattern.All, -1, -1, 0, 0);
				
				foreach(Tile tile in tileList)
				{
					if(tile)
					{
						tile.Unselected();
					}
				}
				
				selectedTiles.Clear();
				
				Tile tile2 = tileFac.GetTileOnMouse(true);
				
				if(tile2 && tile2.falling == false)
				{
					NewTileSelected(tile2);
				}
			}
		}
		else if(status == StageStatus.Dragging)
		{
			// The cached chance is consumed once, on the first dragging frame that finds the key,
			// because the key is deleted before the request is sent.
			if(PlayerPrefs.HasKey("MiniGameChanceCache"))
			{
				PlayerPrefs.DeleteKey("MiniGameChanceCache");
				RestAPI.singleton.MinigameChanceConsume(RestAPICallbackMinigameChanceConsume);
			}
			
			
			if(Input.GetMouseButtonUp(0) == true && Time.timeScale != 0.0f)
			{
				status = StageStatus.Popping;
			}
			else if(Input.GetMouseButton(0) == true && Time.timeScale != 0.0f && selectedTiles.Count > 0)
			{
				timerGage.noInputTimer = 0.0f;
				
				Tile tile = tileFac.GetTileOnMouse(true);
				
				if(tile)
				{
					// Staying on the last tile of the chain, or hovering a falling tile, changes
					// nothing this frame.
					if(tile == selectedTiles[selectedTiles.Count - 1] || tile.falling == true)
					{
						return;
					}
					
					int numTile = selectedTiles.IndexOf(tile);
					
					if(numTile == -1)
					{
						if(tile.IsChainable(selectedTiles[selectedTiles.Count - 1]) == true)
						{
							MoreTileSelected(tile);
						}
						
						else if(tile.IsSecondNeighbor(selectedTiles[selectedTiles.Count - 1]) == true)
						{
							tile = tileFac.GetCloserNeighbor(selectedTiles[selectedTiles.Count - 1], tile);
							
							if(tile == null)
							{
								return;
							}
							
							numTile = selectedTiles.IndexOf(tile);
							
							if(numTile == -1 && tile.IsChainable(selectedTiles[selectedTiles.Count - 1]))
							{
								MoreTileSelected(tile);
							}
						}
					}
					else if(numTile != -1 && numTile != selectedTiles.Count - 1 && numTile == selectedTiles.Count - 2)
					{
						LastTileUnselected();
					}
				}
			}
		}
		// Popping
		else if(status == StageStatus.Popping)
		{
			if(seScreen.IsFinishScreenOn() == true)
			{
				feverGage.StopFeverGage();
			}
			
			// All selected tiles are popped
			if(Pop() == true)
			{
				status = StageStatus.VoidInput;
			}
		}
		else if(status == StageStatus.LastDance)
		{
			// danceSignTerm counts seconds in this state. On the first frame (0) the last dance
			// screen is shown; if there is no last dance, the value jumps to 1.0 so item blowing
			// starts on the next frame.
			float lastTerm = danceSignTerm;
			danceSignTerm += Time.deltaTime;
			
			if(lastTerm == 0.0f)
			{
				if(tileFac.IsAnyLastDanceThere() == false)
				{
					danceSignTerm = 1.0f;
				}
				else
				{
					seScreen.HideFinishScreen();
					seScreen.SetPerfectCounter(tileFac.perfectSign.perfectCounter);
					seScreen.ShowLastDanceScreen();
					
					if(AudioPlayer.GetInstance())
					{
						AudioPlayer.GetInstance().PlaySound(Soundlist.LastDance);
					}
					
					if(feverGage.IsInFeverMode() == true)
					{
						feverGage.FeverModeFinish(true, false);
						tileFac.FeverFlip();
					}
				}
				
				return;
			}
			
			// Once ItemsAutoBlow reports true, the value is set to 1000, which stops further item
			// blowing and moves on to blowing tiles on each later frame.
			if(danceSignTerm >= 1.0f && danceSignTerm < 1000.0f && tileFac.ItemsAutoBlow() == true)
			{
				danceSignTerm = 1000.0f;
			}
			
			if(danceSignTerm >= 1000.0f)
			{
				if(tileFac.TileAutoBlow() == true)
				{
					seScreen.HideLastDanceScreen();
					cableFac.UpdateChainCable(selectedTiles, false);
					GameManager.lastPlayPoint = ScoreBar.score;
				}
				
				seScreen.SetPerfectCounter(tileFac.perfectSign.perfectCounter);
			}
		}
		else if(status == StageStatus.Finished)
		{
			// The screen fades in step with elapsed time; for example, after 0.4 seconds
			// FadeScreen(0.4) is called, and at 1 second the next scene loads.
			danceSignTerm += Time.deltaTime;
			
			if(danceSignTerm >= 1.0f)
			{
				if(AudioPlayer.GetInstance())
				{
					AudioPlayer.GetInstance().StopBGM();
					
					// Each of the two finish sounds is picked with equal chance.
					if(UnityEngine.Random.value < 0.5f)
					{
						AudioPlayer.GetInstance().PlaySound(Soundlist.Finished);
					}
					else
					{
						AudioPlayer.GetInstance().PlaySound(Soundlist.Finished2);
					}
				}
				
				seScreen.FadeScreen(1.0f);
				
				// Guest sessions go to the login scene instead of any result scene.
				if(GameManager.guestLoggedin == true)
				{
					Application.LoadLevel("FirstLogin");
					
					return;
				}
				
				GameManager.LoadingScreenOn(-25.0f);
				
				if(GameManager.IsTutorial == true)
				{
					Application.LoadLevel("Tutorial_GameResult");
				}
				else
				{
					// Non-tutorial rounds reach the result scene through the loading scene, which
					// reads the target name from this static field.
					EmptyLoading.LoadLevelName = "MiniGameResult";
					Application.LoadLevel("EmptyLoading");
				}
			}
			else if(danceSignTerm >= 0.0f)
			{
				seScreen.FadeScreen(danceSignTerm);
			}
		}
		else if(status == StageStatus.SpecialPopping)
		{
			status = StageStatus.Idle;
		}
		else if(status == StageStatus.VoidInput)
		{
			// Waiting for release stops the press that finished a chain from starting a new one.
			if(Input.GetMouseButton(0) == false)
			{
				status = StageStatus.Idle;
			}
		}
	}
	
	
	
	
	// Internal Methods
	//
	
	private void RestAPICallbackMinigameChanceConsume(Hashtable returnData)
	{
		if(returnData.ContainsKey("status") == true)
		{
			// Invalid Auth
			if((int)returnData["status"] == (int)STATUS.FAIL_INVALID_AUTH_TOKEN && failedAuthtryAgain == false)
			{
				// Only the first invalid-auth failure is retried, by fetching server time first;
				// the flag stays set until a success clears it, so a second failure falls through
				// as an ordinary error.
				RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTimeMinigameChanceConsume);
				
				failedAuthtryAgain = true;
				
				return;
			}
			// Other Error
			else if((int)returnData["status"] != (int)STATUS.SUCCESS)
			{
				return;
			}
		}
		else
		{
			Debug.Log("returnData[\"status\"] = null");
		}
		
		
		// Error: failedAuthtryAgain
		failedAuthtryAgain = false;
	}
	
	/// <summary>
	/// Resends the chance-consume request after the server time call, unless that call failed.
	/// </summary>
	private void RestAPICallbackServerTimeMinigameChanceConsume(Hashtable returnData)
	{
		if(returnData.ContainsKey("status") == true && (int)returnData["status"] != (int)STATUS.SUCCESS)
		{
			return;
		}
		
		RestAPI.singleton.MinigameChanceConsume(RestAPICallbackMinigameChanceConsume);
	}
	
	/// <summary>
	/// Handles the game result response. On success, reaching the perfect target leads to the
	/// unlock request, which sets Finished when it succeeds; otherwise the round goes straight to
	/// Finished.
	/// </summary>
	private void RestAPICallback(Hashtable returnData)
	{
		if(returnData.ContainsKey("status") == true)
		{
			// Invalid Auth
			if((int)returnData["status"] == (int)STATUS.FAIL_INVALID_AUTH_TOKEN && failedAuthtryAgain == false)
			{
				RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
				
				failedAuthtryAgain = true;
				
				return;
			}
			// Other Error
			else if((int)returnData["status"] != (int)STATUS.SUCCESS)
			{
				GameManager.loadingScreen.Error((STATUS)((int)returnData["status"]), "GSN116GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));

				return;
			}
		}
		else
		{
			Debug.Log("returnData[\"status\"] = null");
		}
		
		
		// Error: failedAuthtryAgain
		failedAuthtryAgain = false;
		
		
		usedItemListForTryAgainFaildAuth.Clear();
		
		if(GameManager.lastCountInFeverMode >= GameManager.targetCountInFeverMode)
		{
			RestAPI.singleton.PandaUnlock(RestAPICallbackPandaUnlock, GameManager.targetPandaIDInFeverMode, false, false);
		}
		else
		{
			status = StageStatus.Finished;
			danceSignTerm = 0.0f;
		}
	}
	
	private void RestAPICallbackServerTime(Hashtable returnData)
	{
		if(returnData.ContainsKey("status") == true)
		{
			// Other Error
			if((int)returnData["status"] != (int)STATUS.SUCCESS)
			{
				GameManager.loadingScreen.Error((STATUS)((int)returnData["status"]), "GSN116GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));

				return;
			}
		}
		else
		{
			Debug.Log("returnData[\"status\"] = null");
		}
		
		// Each later check overwrites the earlier ones, so the last item with a negative counter
		// wins. For example, if the SimpleColor and EasyFever counters are both -1, the EasyFever
		// ID is sent.
		string usedItemStyle = null;
		
		if(GameManager.cashItemSimpleColorUsed < 0)
		{
			usedItemStyle = ((int)CashItem.SimpleColor).ToString();
		}
		if(GameManager.cashItemSpecialBlockUsed < 0)
		{
			usedItemStyle = ((int)CashItem.SpecialBlock).ToString();
		}
		if(GameManager.cashItemEasyPerfectUsed < 0)
		{
			usedItemStyle = ((int)CashItem.EasyPerfect).ToString();
		}
		if(GameManager.cashItemEasyFeverUsed < 0)
		{
			usedItemStyle = ((int)CashItem.EasyFever).ToString();
		}
		if(GameManager.cashItemLongerFeverUsed < 0)
		{
			usedItemStyle = ((int)CashItem.LongerFever).ToString();
		}
		if(GameManager.cashItemLongerPlayUsed < 0)
		{
			usedItemStyle = ((int)CashItem.LongerPlay).ToString();
		}
		
		// The retry reuses the item list saved in TimeUp63, and it is cleared only after a
		// successful response.
		RestAPI.singleton.SendGameResult(RestAPICallback, GameManager.lastCountInFeverMode, usedItemListForTryAgainFaildAuth, null, usedItemStyle, tileFac.Statics_PerfectNumber);
	}
	
	private void RestAPICallbackPandaUnlock(Hashtable returnData)
	{
		if(returnData.ContainsKey("status") == true)
		{
			// Invalid Auth
			if((int)returnData["status"] == (int)STATUS.FAIL_INVALID_AUTH_TOKEN && failedAuthtryAgain == false)
			{
				RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime2Unlock);
				
				failedAuthtryAgain = true;
				
				return;
			}
			// Other Error
			else if((int)returnData["status"] != (int)STATUS.SUCCESS)
			{
				GameManager.loadingScreen.Error((STATUS)((int)returnData["status"]), "GSN117GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));

				return;
			}
		}
		else
		{
			Debug.Log("returnData[\"status\"] = null");
		}
		
		
		// The returned panda info replaces the first entry with the same id in the shared panda
		// list; if no id matches, the list is left unchanged.
		PANDAINFO tempInfo = (PANDAINFO)returnData["pandaInfo"];
		
		// Replace PANDAINFO
		//
		for(int count = 0; count < DiscoPandaGamePlatform.PandaList.Count; ++count)
		{
			if(DiscoPandaGamePlatform.PandaList[count].id == tempInfo.id)
			{
				DiscoPandaGamePlatform.PandaList[count] = tempInfo;
				
				break;
			}
		}
		
		
		// Error: failedAuthtryAgain
		failedAuthtryAgain = false;
		
		
		usedItemListForTryAgainFaildAuth.Clear();
		
		status = StageStatus.Finished;
		danceSignTerm = 0.0f;
		
		
		// The unlock cache written in TimeUp63 is removed only after a successful unlock.
		PlayerPrefs.DeleteKey("UnlockPandaCache");
	}
	
	private void RestAPICallbackServerTime2Unlock(Hashtable returnData)
	{
		if(returnData.ContainsKey("status") == true)
		{
			// Other Error
			if((int)returnData["status"] != (int)STATUS.SUCCESS)
			{
				GameManager.loadingScreen.Error((STATUS)((int)returnData["status"]), "GSN117GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));

				return;
			}
		}
		else
		{
			Debug.Log("returnData[\"status\"] = null");
		}
		
		RestAPI.singleton.PandaUnlock(RestAPICallbackPandaUnlock, GameManager.targetPandaIDInFeverMode, false, false);
	}
	
	
	
	// If chains is 0, then isPerfect is always false.
	// If chains is larger than 0, then isPerfect can be true or false.
	protected override void PopCelebration(int chains, bool isPerfect)
	{
		// The fever gauge is updated for every pop, perfect or not.
		feverGage.Popped(chains, isPerfect);
		
		// isPerfect is true
		// that means feverGage is in feverMode or feverIgnotionSign is finished
		// so we have to show this to player
		if(isPerfect == true)
		{
			perfectTargetCount.ShowPerfectSign(true);
			
			GameManager.lastCountInFeverMode = perfectTargetCount.perfectCounter;
			
			if(AudioPlayer.GetInstance())
			{
				// Random.Range with integer bounds excludes the upper one, so each of the three
				// voices has a one-in-three chance.
				switch(UnityEngine.Random.Range(0, 3))
				{
				case 0:
					AudioPlayer.GetInstance().PlaySound(Soundlist.GameVoiceGood);
					break;
					
				case 1:
					AudioPlayer.GetInstance().PlaySound(Soundlist.GameVoicePangPang);
					break;
					
				default:
					AudioPlayer.GetInstance().PlaySound(Soundlist.GameVoicePang);
					break;
				}
			}
		}
		// just 'GOOD'. don't need other sign.
		else
		{
			perfectTargetCount.ShowMissedSign();
			
			if(AudioPlayer.GetInstance())
			{
				AudioPlayer.GetInstance().PlaySound(Soundlist.GameVoicePoor);
			}
		}
		
		
		// Reaching the target ends the round early: the timer and gauge stop, and FeverModeEnd
		// schedules the end sequence.
		if(GameManager.lastCountInFeverMode >= GameManager.targetCountInFeverMode)
		{
			status = StageStatus.WaitingForResponse;
			
			(TimerGage.GetInstance() as TimerGageMinigame).FinishMinigameTimer();
			
			feverGage.StopFeverGage();
			
			FeverModeEnd();
		}
	}
	
	
	
	
	// Internal Method
	//
	
	// This means there is no time remained in minigame
	// and consecutively game is finished
	// But you will have to play some time before pand get popped away (escape from this stage)
	protected override void TimeUp60()
	{
		// The fever gauge is only stopped here when no chain is in progress.
		if(selectedTiles == null || selectedTiles.Count == 0)
		{
			feverGage.StopFeverGage();
		}
	}
	
	// After receiving Fever Over Signal that there is no time remained in this stage
	// You can pop the pand if there pand left in the stage.
	// At this time, That pand popping will be calculated as the score.
	protected override void TimeUp62()
	{
		seScreen.HideFinishScreen();
		
		(TimerGage.GetInstance() as TimerGageMinigame).FinishMinigameTimer();
		
		
		
		status = StageStatus.WaitingForResponse;
		feverGage.StopFeverGage();
		
		// Any chain still held when time ends is popped once and counts toward the result before
		// the selection and cable are cleared.
		Pop();
		
		
		foreach(Tile tile in selectedTiles)
		{
			if(tile)
			{
				tile.Unselected();
			}
		}
		
		selectedTiles.Clear();
		
		cableFac.UpdateChainCable(selectedTiles, false);
		
		if(GameManager.lastCountInFeverMode >= GameManager.targetCountInFeverMode)
		{
			perfectTargetCount.ShowSuccessSign();
			
			if(AudioPlayer.GetInstance())
			{
				AudioPlayer.GetInstance().PlaySoundFile("Game_Result_HiscoreBadge");
				AudioPlayer.GetInstance().PlaySoundFileDelayed(0.3f, "Game_voice_asssssaa");
			}
		}
	}
	
	// count down 1, 2, 3
	// and start calculating game result.
	protected override void TimeUp63()
	{
		// Guests, or runs without a RestAPI instance, skip the server and go straight to Finished
		// with the fade counter at 0.
		if(RestAPI.singleton != null && GameManager.guestLoggedin == false)
		{
			string usedItemStyle = null;
			ArrayList usedItemIDArrayList = new ArrayList();
				
			// Any item with a nonzero counter is reported as used, whether the counter is positive
			// or negative.
			if(GameManager.cashItemSimpleColorUsed != 0)
			{
				usedItemIDArrayList.Add((int)CashItem.SimpleColor);
			}
			if(GameManager.cashItemSpecialBlockUsed != 0)
			{
				usedItemIDArrayList.Add((int)CashItem.SpecialBlock);
			}
			if(GameManager.cashItemEasyPerfectUsed != 0)
			{
				usedItemIDArrayList.Add((int)CashItem.EasyPerfect);
			}
			if(GameManager.cashItemEasyFeverUsed != 0)
			{
				usedItemIDArrayList.Add((int)CashItem.EasyFever);
			}
			if(GameManager.cashItemLongerFeverUsed != 0)
			{
				usedItemIDArrayList.Add((int)CashItem.LongerFever);
			}
			if(GameManager.cashItemLongerPlayUsed != 0)
			{
				usedItemIDArrayList.Add((int)CashItem.LongerPlay);
			}

			
			if(GameManager.cashItemSimpleColorUsed < 0)
			{
				usedItemStyle = ((int)CashItem.SimpleColor).ToString();
			}
			if(GameManager.cashItemSpecialBlockUsed < 0)
			{
				usedItemStyle = ((int)CashItem.SpecialBlock).ToString();
			}
			if(GameManager.cashItemEasyPerfectUsed < 0)
			{
				usedItemStyle = ((int)CashItem.EasyPerfect).ToString();
			}
			if(GameManager.cashItemEasyFeverUsed < 0)
			{
				usedItemStyle = ((int)CashItem.EasyFever).ToString();
			}
			if(GameManager.cashItemLongerFeverUsed < 0)
			{
				usedItemStyle = ((int)CashItem.LongerFever).ToString();
			}
			if(GameManager.cashItemLongerPlayUsed < 0)
			{
				usedItemStyle = ((int)CashItem.LongerPlay).ToString();
			}
			
			
			
			// The copy is kept for RestAPICallbackServerTime, which resends the result after an
			// auth failure.
			usedItemListForTryAgainFaildAuth = new ArrayList(usedItemIDArrayList);

			if(GameManager.lastCountInFeverMode >= GameManager.targetCountInFeverMode)
			{
				// The target panda ID is written to the cache before the request is sent, and
				// RestAPICallbackPandaUnlock deletes it after a successful unlock.
				PlayerPrefs.SetString("UnlockPandaCache", GameManager.targetPandaIDInFeverMode);
			}
			
			RestAPI.singleton.SendGameResult(RestAPICallback, GameManager.lastCountInFeverMode, usedItemIDArrayList, null, usedItemStyle, tileFac.Statics_PerfectNumber);

			status = StageStatus.WaitingForResponse;
		}
		else
		{
			status = StageStatus.Finished;
			danceSignTerm = 0.0f;
		}
	}
	
	
	
	
	
	
	// Minigame Interface
	//
	
	private void TimeUpFeverMode()
	{
		// Called when fever time runs out; it shows the finish screen and ends the round through
		// the same path as reaching the target.
		seScreen.ShowFinishScreen();
		
		if(AudioPlayer.GetInstance())
		{
			AudioPlayer.GetInstance().StopBGM();
			AudioPlayer.GetInstance().PlaySound(Soundlist.GameEnd);
		}
		
		(TimerGage.GetInstance() as TimerGageMinigame).FinishMinigameTimer();
		
		FeverModeEnd();
	}
	
	
	private bool isSendSuccsee;
	
	/// <summary>
	/// Shared by the chance, result and unlock request chains, and set to true while a single
	/// invalid-auth retry is pending.
	/// </summary>
	protected bool failedAuthtryAgain;
	
	/// <summary>
	/// Makes FeverModeEnd run only once per stage, since both PopCelebration and TimeUpFeverMode
	/// can call it.
	/// </summary>
	private bool timedUp;
	
	private void FeverModeEnd()
	{
		if(timedUp == true)
		{
			return;
		}
		
		timedUp = true;
		
		if(AudioPlayer.GetInstance())
		{
			AudioPlayer.GetInstance().StopBGM();
			AudioPlayer.GetInstance().PlaySound(Soundlist.GameEnd);
		}
		
		TimeUp60();
		// Invoke looks these methods up by name, so renaming TimeUp62 or TimeUp63 would silently
		// stop the end sequence.
		Invoke("TimeUp62", 2.0f);
		Invoke("TimeUp63", 3.5f);
	}
	
	
	/// <summary>
	/// Assigned in the Inspector. It holds the perfect counter and shows the perfect, missed and
	/// success signs.
	/// </summary>
	[SerializeField]
	private PerfectTargetCount perfectTargetCount;
}
