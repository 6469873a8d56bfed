/*
 * Drives a scripted tutorial round as a per-frame state machine on status. Mouse drags become
 * chains of tiles, each chain is checked against the tiles placed for the current step, and a
 * matching chain is popped. Each successful pop advances tutorialNum, which selects the next tile
 * layout, message panel, gauge fill and voice line; reaching the text count opens a finish modal
 * that pauses time. Awake resets shared flags and music, and Start wires the timer and fever
 * callbacks that move status into the fever, last-dance and finish phases. Last dance auto-blows
 * the remaining items and tiles, then reports the score to the server or finishes locally before
 * the scene changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageManagerTutorial : MonoBehaviour
{
	[SerializeField] TileFactory tileFac;
	[SerializeField] PandaScoreFactory pandaFac;
	[SerializeField] ChainCableFactory cableFac;
	[SerializeField] ChainNumber chainNum;
	[SerializeField] FeverGage feverGage;
	[SerializeField] ComboGage comboGage;
	[SerializeField] TimerGage timerGage;
	[SerializeField] SpecialPopFactory spFactory;
	[SerializeField] TutorialPanelAnim tutorialMSGStart;
	/// <summary>
	/// tutorialText.Length on this panel sets the step at which the tutorial ends.
	/// </summary>
	[SerializeField] TutorialPanelAnim tutorialMSG;
	[SerializeField] TutorialRetryPanel tutorialRetry;

	[SerializeField] Material[] tutorialMSGMats;
	[SerializeField] GameObject tutorialGage;
	[SerializeField] TextMesh tutorialGageNum;
	[SerializeField] GameObject feverBG;

	/// <summary>
	/// Current phase of the state machine in Update; input is read only in Idle and Dragging.
	/// </summary>
	StageStatus status;
	/// <summary>
	/// Ordered chain being dragged; the last element is the tile new selections must connect to,
	/// and the second to last is where a backtrack returns.
	/// </summary>
	List<Tile> selectedTiles;
	/// <summary>
	/// Seconds counter shared by the last-dance and finished phases; values of 1000 and above mark
	/// the tile auto-blow stage of last dance.
	/// </summary>
	float danceSignTerm = 0;
	/// <summary>
	/// Current tutorial step, starting at 0; it indexes message panels and tile layouts, and each
	/// step fills the progress gauge by 0.2.
	/// </summary>
	private int tutorialNum;
	private GameObject feverBGgo;
    
	/// <summary>
	/// Set after one time-authentication failure so the server-time retry happens at most once per
	/// send.
	/// </summary>
	private bool failedAuthtryAgain = false;
	/// <summary>
	/// Copy of the item list last sent, reused by RestAPICallbackServerTime when resending.
	/// </summary>
	private ArrayList usedItemListForTryAgainFaildAuth = new ArrayList();

	void Awake()
	{
		GameManager.homeRefreshNeeded = RefreshStatus.Needed;
		GameManager.itemStoreRefreshNeeded = true;
		GameManager.msgBoxRefreshNeeded = true;
		GameManager.gotchaRefreshNeeded = true;
		GameManager.multiItemStoreRefreshNeeded = true;
		GameManager.pandaListRefreshNeeded = true;
		GameManager.freePandaRefreshNeeded = true;

		// The review flag is only raised from NotNeeded, so any other value it already holds is
		// kept.
		if (GameManager.reviewRefreshNeeded == RefreshStatus.NotNeeded)
			GameManager.reviewRefreshNeeded = RefreshStatus.Needed;

		// Starting blocks input in Update until the start panel is clicked and sets Idle.
		status = StageStatus.Starting;
		selectedTiles = new List<Tile>();

		GameManager.LoadingScreenOff();

		PandaUIButtonBuyBlackMarket.lastSelectedButton = 0;
		
		if (AudioPlayer.GetInstance()) 
		{
			AudioPlayer.GetInstance().PlayBGM(Soundlist.BGM_Menu);
			AudioPlayer.GetInstance().ChangeBGMVolume(0.4f);
			AudioPlayer.GetInstance().ChangeBGMPitch(1.0f);
		}
	}

	void Start()
	{
		// Step 0 shows the first panel and lays out its tiles before any input is accepted.
		tutorialNum = 0;
		tutorialMSG.ShowPanel(tutorialNum);
		
		tileFac.TileInitializeTutorial(tutorialNum);
		
		// These delegates let the timer and fever gauges move status into the fever, void and
		// last-dance phases.
		timerGage.gameOverCallback = new TimeUpCallback(TimeUp60);
		timerGage.gameOverCancelCallback = new TimeUpCallback(TimeUp60Reset);
		timerGage.timeupCallback = new TimeUpCallback(TimeUp62);
		timerGage.lastDanceCallback = new TimeUpCallback(TimeUp63);
		feverGage.feverStartCallback = new FeverStartCallback(StartFeverMode);
        feverGage.feverFinishCallback = new FeverFinishCallback(FinishFeverMode);
	}
	
	/// <summary>
	/// Accepts the drag only when the selection matches the tutorial tiles exactly: every tile at
	/// Tile.TutorialTilePosZ must be selected, and no other tile may be. For example, selecting two
	/// of three tutorial tiles leaves one unselected at that depth, which hits the else branch,
	/// shows the retry sign and returns false. Null entries are skipped.
	/// </summary>
	bool DidDragRightTutorialBlocks()
	{
		List<Tile> tileEtoI = tileFac.GetTileAsPattern(TilePattern.All, -1, -1, 0, 0);
		foreach(Tile tile in tileEtoI)
		{
			if(tile != null)
			{
				// unselected tile outside the tutorial tiles
				if(!tile.selected && tile.transform.position.z != Tile.TutorialTilePosZ)
				{
					continue;
				}
				// selected tutorial tile
				else if(tile.selected && tile.transform.position.z == Tile.TutorialTilePosZ)	
				{
					continue;
				}
				else	// tutorial tile left out or wrong tile selected
				{
					tutorialRetry.ShowSign();
					
					if(AudioPlayer.GetInstance())
					{
						AudioPlayer.GetInstance().PlaySound(Soundlist.GameVoiceFeverFail);
					}
					
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Called from the start panel: sets Idle so Update accepts input, then advances from step 0 to
	/// 1 and plays its voice line.
	/// </summary>
	public void TutorialStartPanelClicked()
	{
		status = StageStatus.Idle;
		tutorialMSGStart.ShowPanel(1);
		
		tutorialNum++;
		tutorialMSG.ShowPanel(tutorialNum);
		
		if(AudioPlayer.GetInstance())
		{
			AudioPlayer.GetInstance().PlaySoundFileDelayed(0.6f, "Game_Tutorial_1Connect");
		}
	}
	
	/// <summary>
	/// Sets Starting, which blocks input, and advances one step; when the step equals the text
	/// count, the finish modal opens after 0.8 seconds.
	/// </summary>
	public void TutorialPanelClicked()
	{
		status = StageStatus.Starting;
		tutorialNum++;
		tutorialMSG.ShowPanel(tutorialNum);
		
		if(tutorialNum == tutorialMSG.tutorialText.Length)
		{
			Invoke("ShowTutorialFinishModal", 0.8f);
		}
	}
	
	/// <summary>
	/// Runs one state per frame. Idle starts a chain on press; Dragging extends, backtracks or
	/// validates it on release; Popping pops it; LastDance and Finished run timed end sequences;
	/// SpecialPopping returns to Idle, and VoidInput does so once the button is released.
	/// </summary>
	void Update()
	{
		// update tutorial tile setting
		tileFac.SetTutorialTiles(tutorialNum);
		
		// Fill is 0.2 per step, so step 5 gives 1.0, and the label reads, for example, "3/5".
		tutorialGage.renderer.material.SetFloat("_Energy", tutorialNum * 0.2f);
		tutorialGageNum.text = string.Empty + tutorialNum + "/5";
		
		if (status == StageStatus.Idle && timerGage.itemedTime > 0) 
		{
			// A waiting special pop sets SpecialPopping, which returns to Idle next frame, unless
			// the press below sets Dragging in this same frame.
			if(spFactory.IsSpecialPopWaiting())
			{
				status = StageStatus.SpecialPopping;
			}
			
			// On press every tile is deselected first, so a new chain always starts from an empty
			// selection.
			if (Input.GetMouseButton(0) && Time.timeScale != 0) 
			{
				timerGage.noInputTimer = 0.0f;
				List<Tile> tiles = tileFac.GetTileAsPattern(TilePattern.All, -1, -1, 0, 0);
				foreach(Tile tile in tiles)
				{
					if(tile)
						tile.Unselected();
				}
				selectedTiles.Clear();
				
				Tile selected = tileFac.GetTileOnMouse(true);
				// Falling tiles cannot start a chain.
				if(selected && !selected.falling)
				{
					NewTileSelected(selected);
				}
			}
		} 
		else if (status == StageStatus.Dragging) 
		{
			// On release, a chain matching the tutorial tiles goes to Popping; otherwise the
			// selection and cable are cleared and input returns to Idle.
			if (Input.GetMouseButtonUp(0) && Time.timeScale != 0) 
			{
				if(DidDragRightTutorialBlocks())
				{
					status = StageStatus.Popping;
				}
				else
				{
					foreach (Tile tile in selectedTiles) 
					{
						if(tile)
							tile.Unselected();
					}
					selectedTiles.Clear();
					cableFac.UpdateChainCable(selectedTiles, false);
					status = StageStatus.Idle;
				}
			}
			else if (Input.GetMouseButton(0) && Time.timeScale != 0 && selectedTiles.Count > 0) 
			{
				timerGage.noInputTimer = 0.0f;
				Tile selected = tileFac.GetTileOnMouse(false);
				if(selected) 
				{
					// Hovering the current end tile or a falling tile changes nothing this frame.
					if (selected == selectedTiles[selectedTiles.Count - 1] || selected.falling)
					{
						return;
					}

					// An index of -1 means the hovered tile is new to the chain; any other index
					// means the pointer moved back over it.
					int index = selectedTiles.IndexOf(selected);
					if(index == -1) 
					{
						if(selected.IsChainable(selectedTiles[selectedTiles.Count - 1]))
						{
							MoreTileSelected(selected);
						}
						// mouse cursor stayed between selected and non_selected
						else if(selected.IsSecondNeighbor(selectedTiles[selectedTiles.Count - 1]))
						{
							// When the pointer lands two steps away, the neighbour between it and
							// the chain end is tried instead, so a fast drag does not skip a tile;
							// it is added only if new and chainable.
							selected = tileFac.GetCloserNeighbor(selectedTiles[selectedTiles.Count - 1], selected);
							if(selected == null)
								return;
							
							index = selectedTiles.IndexOf(selected);
							if(index == -1 && selected.IsChainable(selectedTiles[selectedTiles.Count - 1]))
							{
								MoreTileSelected(selected);
							}
						}
					}
					else if(index != -1 && index != selectedTiles.Count - 1) 
					{
						// Only moving back onto the second-to-last tile undoes a step: with chain
						// A,B,C, hovering B removes C, while hovering A does nothing.
						if(index == selectedTiles.Count - 2)
						{
							LastTileUnselected();
						}
					}
				}
			}
		} 
		else if (status == StageStatus.Popping) 
		{
			// Pop returns false while a selected bomb is animating, so Popping is retried each
			// frame until that ends.
			if(Pop())
			{
				// VoidInput ignores input until release, so the same press cannot start a new
				// chain.
				status = StageStatus.VoidInput;
			}
		} 
		else if (status == StageStatus.LastDance) 
		{
			// On the first frame the counter is 0: with no last-dance tiles it jumps to 1 and item
			// auto-blow starts at once; otherwise the sound plays, fever ends, and the counter
			// must reach 1 by elapsed time.
			float preDanceTerm = danceSignTerm;

			danceSignTerm += Time.deltaTime;

			if (preDanceTerm == 0) 
			{
				if (!tileFac.IsAnyLastDanceThere()) 
				{
					danceSignTerm = 1;
				}
				else 
				{
					if(AudioPlayer.GetInstance())
					{
						AudioPlayer.GetInstance().PlaySoundFile("Game_StartEnd_LastDance");
					}
					if (this.feverGage.IsInFeverMode())
					{
						this.feverGage.FeverModeFinish(true,false);
						tileFac.FeverFlip();
					}
				}
			}
			else if (danceSignTerm >= 1 && danceSignTerm < 1000)
			{
				// ItemsAutoBlow is polled each frame; once it returns true the counter jumps to
				// 1000, and tile auto-blow below is checked in the same frame.
				if (tileFac.ItemsAutoBlow())
				{
					danceSignTerm = 1000;
				}
			}
			if (danceSignTerm >= 1000)
			{
				if (tileFac.TileAutoBlow()) 
				{
					cableFac.UpdateChainCable(selectedTiles, false);
					GameManager.lastPlayPoint = ScoreBar.score;
					
					if(RestAPI.singleton != null && !GameManager.guestLoggedin)
					{	
						// usedItems gets the type id of each cash item whose counter is non-zero;
						// cashed gets the id of a negative one, the last checked winning. For
						// example, if only the longer-play counter is negative, usedItems ends
						// with ITEM_LONGER_TIME and cashed is that id as a string.
						string cashed = null;
						ArrayList usedItems = new ArrayList(); 
						if(GameManager.cashItemSimpleColorUsed != 0 ) { usedItems.Add((int) MarketPanda.Type.ITEM_SIMPLE_BLOCK); }
						if(GameManager.cashItemSpecialBlockUsed != 0) { usedItems.Add((int) MarketPanda.Type.ITEM_SPECIAL_TILE); }
						if(GameManager.cashItemEasyPerfectUsed != 0) { usedItems.Add((int) MarketPanda.Type.ITEM_EASY_PERFECT); }
						if(GameManager.cashItemEasyFeverUsed != 0) { usedItems.Add((int) MarketPanda.Type.ITEM_EASY_FEVER); }
						if(GameManager.cashItemLongerFeverUsed != 0) { usedItems.Add((int) MarketPanda.Type.ITEM_LONGER_FEVER); }
						if(GameManager.cashItemLongerPlayUsed != 0) { usedItems.Add((int) MarketPanda.Type.ITEM_LONGER_TIME); }
						
						if(GameManager.cashItemSimpleColorUsed < 0) { cashed = ((int) MarketPanda.Type.ITEM_SIMPLE_BLOCK).ToString(); }
						if(GameManager.cashItemSpecialBlockUsed < 0) { cashed = ((int) MarketPanda.Type.ITEM_SPECIAL_TILE).ToString(); }
						if(GameManager.cashItemEasyPerfectUsed < 0) { cashed = ((int) MarketPanda.Type.ITEM_EASY_PERFECT).ToString(); }
						if(GameManager.cashItemEasyFeverUsed < 0) { cashed = ((int) MarketPanda.Type.ITEM_EASY_FEVER).ToString(); }
						if(GameManager.cashItemLongerFeverUsed < 0) { cashed = ((int) MarketPanda.Type.ITEM_LONGER_FEVER).ToString(); }
						if(GameManager.cashItemLongerPlayUsed < 0) { cashed = ((int) MarketPanda.Type.ITEM_LONGER_TIME).ToString(); }
						
						// Kept so a retry after time-authentication failure resends the same list.
						usedItemListForTryAgainFaildAuth = new ArrayList(usedItems);
		
						// The free panda id is sent only while a free panda is in use; otherwise
						// null.
						if(BuffPanda.usingFreePanda)
						{
							RestAPI.singleton.SendGameResult(
								new RestAPIReturnCallback(RestAPICallback),
								ScoreBar.score, 
								usedItems, 
								BuffPanda.freePanda.id,
								cashed,
								tileFac.Statics_PerfectNumber);
						} else 
						{
							RestAPI.singleton.SendGameResult(
								new RestAPIReturnCallback(RestAPICallback),
								ScoreBar.score, 
								usedItems, 
								null,
								cashed,
								tileFac.Statics_PerfectNumber);
						}
						// No Update branch handles WaitingForResponse, so play halts until
						// RestAPICallback sets Finished.
						status = StageStatus.WaitingForResponse;
						
						int resultScore = ScoreBar.score + ( ( ScoreBar.score * LCSocialPlatform.myUserInfo.score_bonus ) / 100 );
					}
					else
					{
						// Guests, or no RestAPI instance, finish locally; the reset counter makes
						// Finished wait one second.
						status = StageStatus.Finished;
						danceSignTerm = 0;
					}

				}
			}
		} 
		else if (status == StageStatus.Finished) 
		{
			// After one second the BGM stops, one of two time-over voices is picked at random, and
			// the next scene loads: FirstLogin for guests, otherwise the tutorial result scene or
			// GameResult via EmptyLoading.
			danceSignTerm += Time.deltaTime;
			if(danceSignTerm >= 1)
			{
				if(AudioPlayer.GetInstance())
				{
					AudioPlayer.GetInstance().StopBGM();
					
					if(Random.value < 0.5f)
					{
						AudioPlayer.GetInstance().PlaySoundFile("Game_StartEnd_Timeover");
					}
					else
					{
						AudioPlayer.GetInstance().PlaySoundFile("Game_StartEnd_Timeover1");
					}
				}

				if(GameManager.guestLoggedin)
				{
					Application.LoadLevel("FirstLogin");
				}
				else
				{
					GameManager.LoadingScreenOn(-25);
					if(GameManager.IsTutorial)
					{
						Application.LoadLevel("Tutorial_GameResult");
					}
					else
					{
						EmptyLoading.LoadLevelName = "GameResult";
						Application.LoadLevel("EmptyLoading");
					}
				}
			}
			else if(danceSignTerm >= 0)
			{
			}
		}
		else if(status == StageStatus.SpecialPopping)
		{
			// Lasts one frame and only returns to Idle.
			status = StageStatus.Idle;
		}
		else if(status == StageStatus.VoidInput)
		{
			if(!Input.GetMouseButton(0))
				status = StageStatus.Idle;
		}
	}

	/// <summary>
	/// Starts a chain: the tile is selected, status becomes Dragging, the first tone plays, and the
	/// cable is redrawn with true, which only this first tile passes.
	/// </summary>
	void NewTileSelected(Tile selected)
	{
		selected.Selected();
		selectedTiles.Add(selected);
		status = StageStatus.Dragging;

		selected.ChangePanda();
		
		if(AudioPlayer.GetInstance()) 
		{
			AudioPlayer.GetInstance().PlaySoundFile("Game_BlockTone_01");
		}

		cableFac.UpdateChainCable(selectedTiles, true);
	}

	/// <summary>
	/// Appends to the chain and shows its length at the new tile. The tone number is the chain
	/// length capped at 15 in fever and 5 otherwise, zero-padded below 10; a 12-tile chain plays
	/// Game_BlockTone_12 in fever and Game_BlockTone_05 outside it.
	/// </summary>
	void MoreTileSelected(Tile selected)
	{
		selected.Selected();
		selectedTiles.Add(selected);
		chainNum.ShowChainNumber(selected.transform.position, selectedTiles.Count);
		selected.ChangePanda();
		
		cableFac.UpdateChainCable(selectedTiles, false);
		
		if(AudioPlayer.GetInstance()) 
		{
			if(feverGage.IsInFeverMode())
			{
				int idx = 1 + Mathf.Min(14, selectedTiles.Count - 1);
				string soundName = string.Empty;
				
				if(idx < 10)
				{
					soundName = "Game_BlockTone_0" + idx;
				}
				else
				{
					soundName = "Game_BlockTone_" + idx;
				}

				AudioPlayer.GetInstance().PlaySoundFile(soundName);
			}
			else
			{
				int idx = 1 + Mathf.Min(4, selectedTiles.Count - 1);
				string soundName = string.Empty;
				
				if(idx < 10)
				{
					soundName = "Game_BlockTone_0" + idx;
				}
				else
				{
					soundName = "Game_BlockTone_" + idx;
				}
				
				AudioPlayer.GetInstance().PlaySoundFile(soundName);
			}
		}
	}

	/// <summary>
	/// Callers reach this only when backtracking, so the chain holds at least two tiles.
	/// </summary>
	void LastTileUnselected()
	{
		selectedTiles[selectedTiles.Count - 1].Unselected();
		selectedTiles.RemoveAt(selectedTiles.Count - 1);
		cableFac.UpdateChainCable(selectedTiles, false);
	}

	/// <summary>
	/// Pops the chain and advances the tutorial. It returns false while any selected bomb is
	/// animating; otherwise every path clears the selection and cable and returns true. Two or more
	/// tiles pop, move to the next step and lay out its tiles. A lone tile is deselected and pops
	/// only if plain or one of three listed special types.
	/// </summary>
	bool Pop()
	{
		if (selectedTiles.Count > 1) 
		{
			// 선택된 폭탄 블럭이 있으면 못터지게!
			foreach (Tile tile in selectedTiles) 
			{
				if(tile && tile.spType == SpecialType.Bomb && tile.IsBombAnimating())
				{
					return false;
				}
			}

			bool didPatternPop = tileFac.Pop(selectedTiles, false,false,-1);
			tutorialNum++;
			tileFac.TileInitializeTutorial(tutorialNum);
			
			// Step 4 feeds the fever gauge directly as a perfect 25-tile chain.
			if(tutorialNum == 4)
			{
				PopCelebration(25, true);
			}
			else if(tutorialNum == tutorialMSG.tutorialText.Length)
			{
				Invoke("ShowTutorialFinishModal", 0.8f);
			}
			
			// Half a second after reaching step 5, status becomes Starting, which stops input
			// handling.
			if(tutorialNum == 5)
			{
				StartCoroutine("DontTouchable");
			}
			
			// Steps 1 up to one less than the text count show their panel, and steps 2 to 7 add a
			// delayed voice line.
			if(tutorialNum > 0 && tutorialNum < tutorialMSG.tutorialText.Length)
			{
				tutorialMSG.ShowPanel(tutorialNum);
				if(AudioPlayer.GetInstance())
				{
					if(tutorialNum == 2)
					{
						AudioPlayer.GetInstance().PlaySoundFileDelayed(0.6f, "Game_Tutorial_2Diagonal");
					}
					if(tutorialNum == 3)
					{
						AudioPlayer.GetInstance().PlaySoundFileDelayed(0.6f, "Game_Tutorial_3Longer");
					}
					if(tutorialNum == 4)
					{
						AudioPlayer.GetInstance().PlaySoundFileDelayed(0.6f, "Game_Tutorial_4Fever");
					}
					if(tutorialNum == 5)
					{
						AudioPlayer.GetInstance().PlaySoundFileDelayed(0.6f, "Game_Tutorial_5X2Block");
					}
					if(tutorialNum == 6)
					{
						AudioPlayer.GetInstance().PlaySoundFileDelayed(0.6f, "Game_Tutorial_6PatternBlock");
					}
					if(tutorialNum == 7)
					{
						AudioPlayer.GetInstance().PlaySoundFileDelayed(0.6f, "Game_Tutorial_7ColoringBlock");
					}
				}
			}
		} 
		else if (selectedTiles.Count == 1)
		{
			foreach (Tile tile in selectedTiles) 
			{
				if(tile)
					tile.Unselected();
			}
			
			if(selectedTiles.Count == 1)
			{
				if(selectedTiles[0].spType        == SpecialType.None 
				   || selectedTiles[0].spType == SpecialType.TypeBomb
				   || selectedTiles[0].spType == SpecialType.PatternHalf 
				   || selectedTiles[0].spType == SpecialType.TypeBombHalf)
				{
					bool didPatternPop = tileFac.Pop(selectedTiles, false,false,-1);
					PopCelebration(selectedTiles.Count, didPatternPop);
				}
			}
		}
		// Every path reaching here leaves the chain and cable empty.
		foreach(Tile tile in selectedTiles)
		{
			if(tile)
				tile.Unselected();
		}
		selectedTiles.Clear();
		cableFac.UpdateChainCable(selectedTiles, false);
		
		return true; // always ok to get new status.
		
	}
	
	/// <summary>
	/// Waits half a second, then sets Starting, halting input in Update.
	/// </summary>
	IEnumerator DontTouchable()
	{
		yield return new WaitForSeconds(0.5f);
		status = StageStatus.Starting;
	}
	
	/// <summary>
	/// Logs the finish to analytics, spawns the tutorial confirmation modal, and pauses with
	/// timeScale 0, which also blocks chain input because Update checks timeScale.
	/// </summary>
	void ShowTutorialFinishModal()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
		parameters.Add("UserID", LCSocialPlatform.myUserInfo.userId);
		LCFlurry.LogFlurryWithParameters("Intro_ActionTutorial", false, parameters);
		
		GameObject.Instantiate(Resources.Load("ConfirmModal_Tutorial") as GameObject);
		
		ZalreLia.RGA.RGAnalyticsManager.SendEvent(
			"FTUE",
			"FTUE_Finish");
		
		Time.timeScale = 0f;
		if(AudioPlayer.GetInstance())
		{
			AudioPlayer.GetInstance().PlaySoundFile("Game_Result_RankingChange");
		}
	}

	private void PopCelebration(int chains, bool isPerfect)
	{
		feverGage.Popped(chains, isPerfect);
		
	}

	/// <summary>
	/// Stops the fever gauge only when no chain is in progress.
	/// </summary>
	void TimeUp60()
	{
		if(selectedTiles == null || selectedTiles.Count == 0)
		{
			feverGage.StopFeverGage();
		}
	}
	/// <summary>
	/// Paired with TimeUp60 as the cancel callback; it reopens input by setting Idle.
	/// </summary>
	void TimeUp60Reset()
	{
		status = StageStatus.Idle;
	}
	/// <summary>
	/// Pops any held chain, clears it, and sets Void, which no Update branch handles, so input
	/// stays off until a callback changes status.
	/// </summary>
	void TimeUp62()
	{//fever gage timeup!
		feverGage.StopFeverGage();
		Pop();
		foreach (Tile tile in selectedTiles) 
		{
			if(tile)
				tile.Unselected();
		}
		selectedTiles.Clear();
		cableFac.UpdateChainCable(selectedTiles, false);

		status = StageStatus.Void;

	}
	/// <summary>
	/// Finishes the fever gauge and hands control to the LastDance branch, which treats a
	/// danceSignTerm of 0 as its first frame.
	/// </summary>
	void TimeUp63()
	{//lastdance, finish
		feverGage.FinishFeverGage();
		status = StageStatus.LastDance;
		
		
	}
	/// <summary>
	/// Ignored once last dance or finishing has begun. Otherwise the current chain is dropped,
	/// status becomes VoidInput until release, and a fever background is spawned and kept for
	/// FinishFeverMode to destroy.
	/// </summary>
	void StartFeverMode()
	{
		if (status == StageStatus.LastDance || status == StageStatus.Finished)
			return;
		
		if(AudioPlayer.GetInstance()) 
		{
			AudioPlayer.GetInstance().PlaySound(Soundlist.FeverStart);
		}

		tileFac.StartFeverMode();
		{
			status = StageStatus.VoidInput;
			selectedTiles.Clear();
			cableFac.UpdateChainCable(selectedTiles, false);
		}
		
		feverBGgo = Instantiate(feverBG) as GameObject;
	}
    /// <summary>
    /// With autoPop the held chain pops first; status returns to VoidInput unless an end phase has
    /// started, and the fever background is destroyed.
    /// </summary>
    void FinishFeverMode(bool autoPop)
	{
		if(autoPop) {
			Pop();
		}

		if (status != StageStatus.LastDance && status != StageStatus.Finished) {
			status = StageStatus.VoidInput;
		}
		Destroy(feverBGgo);
	}

	/// <summary>
	/// Second step of the one-time retry: once the server time arrives, the result is resent with
	/// the saved item list and a recomputed cashed id, and the reply goes to RestAPICallback again.
	/// An error status shows the error screen with a prefixed code instead.
	/// </summary>
	private void RestAPICallbackServerTime(Hashtable returnData)
	{
		if(returnData.ContainsKey("status"))
        {
            if((int)returnData["status"] != (int)STATUS.NO_ERR)
            {
            	GameManager.loadingScreen.Error(
						(STATUS)(int) returnData["status"],
						"GST118GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
                
                return;
            }
        }
        else
        {
			Debug.Log ("returnData[\"status\"] = null");
		}
		
		string cashed = null;
		if(GameManager.cashItemSimpleColorUsed < 0) { cashed = ((int) MarketPanda.Type.ITEM_SIMPLE_BLOCK).ToString(); }
		if(GameManager.cashItemSpecialBlockUsed < 0) { cashed = ((int) MarketPanda.Type.ITEM_SPECIAL_TILE).ToString(); }
		if(GameManager.cashItemEasyPerfectUsed < 0) { cashed = ((int) MarketPanda.Type.ITEM_EASY_PERFECT).ToString(); }
		if(GameManager.cashItemEasyFeverUsed < 0) { cashed = ((int) MarketPanda.Type.ITEM_EASY_FEVER).ToString(); }
		if(GameManager.cashItemLongerFeverUsed < 0) { cashed = ((int) MarketPanda.Type.ITEM_LONGER_FEVER).ToString(); }
		if(GameManager.cashItemLongerPlayUsed < 0) { cashed = ((int) MarketPanda.Type.ITEM_LONGER_TIME).ToString(); }
		if(BuffPanda.usingFreePanda)
		{
			RestAPI.singleton.SendGameResult(
				new RestAPIReturnCallback(RestAPICallback),
				ScoreBar.score, 
				usedItemListForTryAgainFaildAuth, 
				BuffPanda.freePanda.id,
				cashed, tileFac.Statics_PerfectNumber);
		} 
		else 
		{
			RestAPI.singleton.SendGameResult(
				new RestAPIReturnCallback(RestAPICallback),
				ScoreBar.score, 
				usedItemListForTryAgainFaildAuth, 
				null,
				cashed, tileFac.Statics_PerfectNumber);
		}
	}

	/// <summary>
	/// Handles the result reply. The first time-authentication failure fetches server time and
	/// resends; a second one, or any other error, shows the error screen and leaves status as
	/// WaitingForResponse. Success, or a reply without status, clears the retry state and sets
	/// Finished with the counter reset so the one-second end sequence runs.
	/// </summary>
	private void RestAPICallback(Hashtable returnData)
	{
		if(returnData.ContainsKey("status"))
        {
			if((int)returnData["status"] == (int)STATUS.API_TIME_AUTHENTICATION_FAILED && failedAuthtryAgain == false)
			{
				RestAPI.singleton.GetServerUnixTime(new RestAPIReturnCallback(RestAPICallbackServerTime));
				failedAuthtryAgain = true;
				return;
			}
			if((int)returnData["status"] != (int)STATUS.NO_ERR)
            {
            	GameManager.loadingScreen.Error(
						(STATUS)(int) returnData["status"],
						"GST118GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
                
                return;
            }
        }
        else
        {
			Debug.Log ("returnData[\"status\"] = null");
		}
		failedAuthtryAgain = false;
		usedItemListForTryAgainFaildAuth.Clear();
		status = StageStatus.Finished;
		danceSignTerm = 0;
		if((int)returnData["protocol"] == (int)LCNet.Prot.G_END2_I)
		{
			
		}
	}

}
