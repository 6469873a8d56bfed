/*
 * Runs one PvP match as a per-frame state machine over PvPStageStatus, turning mouse input into
 * tile chains and chains into pops. Update does nothing while the static OnStart is false.
 * Otherwise it polls the start screen until GO, then moves Idle to Dragging on a press, Dragging
 * to Popping on release, Popping to VoidInput once Pop succeeds, and VoidInput back to Idle once
 * the button is up. The fever gage calls StartFeverMode and FinishFeverMode, TimeUp63 enters
 * LastDance where the remaining items and tiles are blown automatically, and Finished loads the
 * result scene and disconnects. selectedTiles holds the current chain; Pop, Pause, EndGame,
 * TimeUp62 and the fever callbacks empty it and then redraw the chain cable so the drawing matches
 * the list.
 */
using UnityEngine;
using uLink;
using System.Collections;
using System.Collections.Generic;

public class PvPStageManager : UnityEngine.MonoBehaviour
{	
	[SerializeField]
	protected TileFactory tileFac;
	[SerializeField]
	protected PandaScoreFactory pandaFac;
	[SerializeField]
	protected ChainCableFactory cableFac;
	[SerializeField]
	protected ChainNumber chainNum;
	[SerializeField]
	protected FeverGage feverGage;
	[SerializeField]
	protected ComboGage comboGage;
	[SerializeField]
	protected PvPStartEndScreen seScreen;
    [SerializeField]
    protected SpecialPopFactory spFactory;
	
	/// <summary>
	/// Backing field for status; the setter only stores the value, and Void has no Update branch,
	/// so setting it stops all input handling until something else changes it.
	/// </summary>
	PvPStageStatus _status;
	protected PvPStageStatus status {
		get { return _status;}
		set {
			_status = value;
		}
	}
	
	
	/// <summary>
	/// Tiles of the chain in drag order; the last entry is the one a new tile must chain to or
	/// neighbour, and the second-to-last is the backtrack target. Awake creates it, so it must run
	/// before anything touches the chain.
	/// </summary>
	protected List<Tile> selectedTiles;

    protected bool starting = true;
	/// <summary>
	/// Used during LastDance both as a timer and as a phase marker: 0 means the phase has just
	/// begun, 1 up to 1000 means items are still being auto-blown, and 1000 or more means the
	/// remaining tiles are being auto-blown.
	/// </summary>
	protected float danceSignTerm;
	
	/// <summary>
	/// Set in Awake, so Inst returns the most recently awakened manager and is null before any
	/// Awake has run.
	/// </summary>
	static PvPStageManager _inst;
    /// <summary>
    /// Update returns at once while this is false; it starts true, StartGame sets it true again,
    /// and being static it keeps its value across scene loads.
    /// </summary>
    public static bool OnStart = true;
	public static PvPStageManager Inst { 
        get { return _inst; } 
    }

    /// <summary>
    /// Links the UI, resets the score bar timer and spawns the pandas for both the owner and the
    /// proxy side before reenabling Update through OnStart.
    /// </summary>
    public void StartGame()
    {
        PvPUILinker.Inst.Link();
        PvPScoreBar.GetInstance().ResetTimer();
        PvPMgrOwner.Inst.CreatePanda();
        PvPMgrProxy.Inst.CreatePanda();
        OnStart = true;
    }
	/// <summary>
	/// Drops the current chain and sets Void, which no Update branch handles, so input is ignored
	/// until Resume sets Idle.
	/// </summary>
	public void Pause() {
		foreach(Tile t in selectedTiles) {
			if(t) {
				t.Unselected();
			}
		}
		selectedTiles.Clear();
		cableFac.UpdateChainCable(selectedTiles, false);
		status = PvPStageStatus.Void;
    }
	
	/// <summary>
	/// Finished is left alone so the scene change in Update still runs if a resume comes after the
	/// match has ended.
	/// </summary>
	public void Resume() {
		if(status != PvPStageStatus.Finished)
			status = PvPStageStatus.Idle;
	}
	

    private PvPStageStatus _savedStatus;
	
	/// <summary>
	/// Resets the static End and shake flags, registers this as the instance and marks home, store,
	/// free panda and review data for refresh; review is raised only from NotNeeded, so any other
	/// state it holds is kept.
	/// </summary>
	void Awake() {
        PvPTile.OnShake = false;

        End = false;
		_inst = this;
		
		GameManager.homeRefreshNeeded = RefreshStatus.Needed;
        GameManager.itemStoreRefreshNeeded = true;
        GameManager.freePandaRefreshNeeded = true;
        if (GameManager.reviewRefreshNeeded == RefreshStatus.NotNeeded)
        {
            GameManager.reviewRefreshNeeded = RefreshStatus.Needed;
        }

		// Starting has no Update branch of its own; input begins only when the start screen
		// returns GO and sets Idle.
		status = PvPStageStatus.Starting;
		selectedTiles = new List<Tile>();

        GameManager.LoadingScreenOff();
		// Players with zero experience log the intro start event and everyone else the regular
		// start event; both carry level and user id.
		if (LCSocialPlatform.myUserInfo.exp == 0)
        {
			Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
            param.Add("UserID", LCSocialPlatform.myUserInfo.userId);
            LCFlurry.LogFlurryWithParameters("Intro_GameStart", false, param);
        }
        else
		{
			Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
            param.Add("UserID", LCSocialPlatform.myUserInfo.userId);
            LCFlurry.LogFlurryWithParameters("Scene_GameStart", false, param);
        }

        PandaUIButtonBuyBlackMarket.lastSelectedButton = 0;
	}
	
	// Use this for initialization
	void Start () {
		// Runs after Awake, so selectedTiles and status already exist when the fever callbacks
		// wired below can fire into StartFeverMode or FinishFeverMode.
		PvPMgrOwner.Inst.InitGame();
        tileFac.TileInitialize();
		feverGage.feverStartCallback = new FeverStartCallback(StartFeverMode);
        feverGage.feverFinishCallback = new FeverFinishCallback(FinishFeverMode);
    }

    public bool IsStarting
    {
        get { return starting; }
    }
    
    // Update is called once per frame
	void Update () {
        if (!OnStart) return;

        // The start screen is polled each frame while starting is true or status is Idle; GO moves
        // to Idle and END clears starting.
        if (status == PvPStageStatus.Idle || starting)
		{
			SEScreenReturn result = seScreen.UpdateStartScreen();
			
			if(result == SEScreenReturn.GO) {
				status = PvPStageStatus.Idle;
                // A cashItemSimpleColor of 98 is consumed once by resetting it to 0, and every
                // present tile becomes one chain that goes straight to Popping without a drag.
                if (GameManager.cashItemSimpleColor == 98)
				{
					GameManager.cashItemSimpleColor = 0;
					
					selectedTiles.Clear();
					List<Tile> all = tileFac.GetTileAsPattern(TilePattern.All, -1, -1, 0, 0);
					foreach(Tile t in all) {
						if(t) {
							t.Selected();
							selectedTiles.Add(t);
						}
					}
					status = PvPStageStatus.Popping;
				}
			}
			else if(result == SEScreenReturn.END) {
				starting = false;
			}
		}
		else if (GameManager.cashItemSimpleColor == 98)
		{
			// Same handling of the 98 value for when it is set after the start screen branch no
			// longer runs.
			GameManager.cashItemSimpleColor = 0;
			
			selectedTiles.Clear();
			List<Tile> all = tileFac.GetTileAsPattern(TilePattern.All,-1,-1,0,0);
			foreach(Tile t in all) {
				if(t) {
					t.Selected();
					selectedTiles.Add(t);
				}
			}
			status = PvPStageStatus.Popping;
		}
		
		// A waiting special pop switches to SpecialPopping, which returns to Idle on the next
		// frame.
		if(status == PvPStageStatus.Idle) {
            if (spFactory.IsSpecialPopWaiting()) status = PvPStageStatus.SpecialPopping;

			// With timeScale at 0 no input is taken. While the button is held in Idle, every tile
			// is unselected each frame and the chain restarts from the tile under the mouse,
			// unless that tile is falling.
			if (Input.GetMouseButton(0) && Time.timeScale != 0f) {
				
				List<Tile> all = tileFac.GetTileAsPattern(TilePattern.All,-1,-1,0,0);
				foreach(Tile t in all) {
					if(t) {
						t.Unselected();
					}
				}
				selectedTiles.Clear();
				
				
				Tile selected = tileFac.GetTileOnMouse(true);
				if(selected && !selected.falling) {
					NewTileSelected(selected);
				}
			}
		}
		else if(status == PvPStageStatus.Dragging) {
			// Release ends the drag whatever the chain length; Pop then decides whether one tile
			// or none pops anything.
			if(Input.GetMouseButtonUp(0) && Time.timeScale != 0f) {
				status = PvPStageStatus.Popping;
			}
			else if (Input.GetMouseButton(0) && Time.timeScale != 0f && selectedTiles.Count > 0) {
				Tile current = tileFac.GetTileOnMouse(false);
				if(current) {
					
					// This return leaves Update for the whole frame, which skips nothing else
					// because Dragging is the only branch taken.
					if(current == selectedTiles[selectedTiles.Count-1] || current.falling) {
						return;
					}
					int index = selectedTiles.IndexOf(current);

					//the tile is not in my selected list
					if(index == -1) {
						
						if(current.IsChainable(selectedTiles[selectedTiles.Count-1])) {
							MoreTileSelected(current);
						}
						//check if the new tile is a tile next to the recently added
						//In order to check more precisely,
						//Compare the pixel positions of the two tiles, and decide which is the nearest from my selected tile.
						//Then if it is a chainable tile, select it.
						else if(current.IsSecondNeighbor(selectedTiles[selectedTiles.Count-1])) {

							//find more nearer tile
							current = tileFac.GetCloserNeighbor(selectedTiles[selectedTiles.Count-1], current);
							if(current == null) {
								return;
							}
							
							//if the nearest tile is not in my selected list,
							//and the tile is a chainable tile, select it.
							index = selectedTiles.IndexOf(current);
							if((index == -1) && current.IsChainable(selectedTiles[selectedTiles.Count - 1]) ) {
								MoreTileSelected(current);
							}
						}
						//this tile is not in my selected tile or neighberhood, do nothing.
						else {
							return;
						}

					}
					//if current is in my selected tiles, and the tile is not a last tile of selected tiles
					else if((index != -1) && (index != selectedTiles.Count-1)) {
						//if this tile is before the last tile, make the last tile unselected
						if(index == selectedTiles.Count-2) {
							// Backtracking removes one tile at a time: with chain A, B, C, D,
							// hovering C (index 2, which is Count-2) drops D, while hovering B
							// (index 1) does nothing until the pointer passes back over C.
							LastTileUnselected();
						}
					}
				}
			}
		}
		else if(status == PvPStageStatus.Popping) {
			// Pop returns false while a selected bomb is still animating, which keeps Popping so
			// the pop is retried next frame.
			if(seScreen.IsFinishScreenOn()) {
				feverGage.StopFeverGage();
			}
			
			if(Pop()) {
				// VoidInput holds off new chains until the mouse button is up, which the last
				// branch of Update checks.
				status = PvPStageStatus.VoidInput;
			}
		}
		else if(status == PvPStageStatus.LastDance) {
			// term is read before deltaTime is added, so term == 0 only on the first LastDance
			// frame. Without last-dance tiles the item phase starts next frame; with them, the
			// finish screen is hidden and fever ended, then danceSignTerm grows by deltaTime, so
			// item blowing starts about one second later.
			float term = this.danceSignTerm;
			danceSignTerm += Time.deltaTime;
			
			if(term == 0f) {
				bool exist = tileFac.IsAnyLastDanceThere();
				
				if(!exist) {
					danceSignTerm = 1f;
				}
				else {
					seScreen.HideFinishScreen();
					if(AudioPlayer.GetInstance()) {
						AudioPlayer.GetInstance().PlaySound(Soundlist.LastDance);
					}
					if(feverGage.IsInFeverMode()) {
						feverGage.FeverModeFinish(true, false);
						tileFac.FeverFlip();
					}
				}
			}
			else {
				// ItemsAutoBlow is repeated each frame until it returns true, and the jump to 1000
				// then moves on to the tile phase; TileAutoBlow is likewise repeated until it
				// returns true.
				if(danceSignTerm >= 1f && danceSignTerm < 1000f) {
					bool c = tileFac.ItemsAutoBlow();
					if (c) danceSignTerm = 1000f;
				}
				
				if(danceSignTerm >= 1000f) {
					bool a = tileFac.TileAutoBlow();
					if(a) {
						cableFac.UpdateChainCable(selectedTiles, false);
						
                        // The score is copied for the result scene before the status change sends
                        // the next Update into the Finished branch.
                        GameManager.lastPlayPoint = ScoreBar.score;

                        status = PvPStageStatus.Finished;
                        // Status is Finished on both branches; the else branch only resets
                        // danceSignTerm to 0.
                        if (RestAPI.singleton != null && !GameManager.guestLoggedin)
                        {
                            status = PvPStageStatus.Finished;
                        }
                        else
                        {
                            danceSignTerm = 0f;
                        }
                    }
				}
			}
		}
		else if(status == PvPStageStatus.Finished) {
            // Runs every frame while Finished until the scene changes: it loads EmptyLoading with
            // GameResultMulti as the next level and then drops the uLink connection at once.
            GameManager.LoadingScreenOn(-25f);
			seScreen.HideFinishScreen();
			
			EmptyLoading.LoadLevelName = "GameResultMulti";
			Application.LoadLevel("EmptyLoading");
            uLink.Network.DisconnectImmediate();
		}
        else if (status == PvPStageStatus.SpecialPopping)
        {
            // SpecialPopping lasts a single frame before input handling resumes in Idle.
            status = PvPStageStatus.Idle;
        }
        else if (status == PvPStageStatus.VoidInput && !Input.GetMouseButton(0)) {
            status = PvPStageStatus.Idle;        
        }
    }

    /// <summary>
    /// Starts a chain. The true flag to UpdateChainCable is passed only here, for a new chain, and
    /// during fever a second sound plays on top of Chain1.
    /// </summary>
    protected void NewTileSelected(Tile selected)
    {
        selected.Selected();
        selectedTiles.Add(selected);
        status = PvPStageStatus.Dragging;
        selected.ChangePanda();

        if(AudioPlayer.GetInstance()) {
            AudioPlayer.GetInstance().PlaySound(Soundlist.Chain1);
            if(feverGage.IsInFeverMode()) {
                AudioPlayer.GetInstance().PlaySound(Soundlist.ChainFever);
            }
        }
        
        cableFac.UpdateChainCable(selectedTiles, true);
    }

    /// <summary>
    /// The sound rises with chain length: the cast picks the Soundlist value Count-1 steps past
    /// Chain1, capped at 4 normally and 14 in fever. A 3rd tile plays Chain1+2, and a 10th plays
    /// Chain1+4, or Chain1+9 in fever.
    /// </summary>
    protected void MoreTileSelected(Tile selected)
    {
        selected.Selected();
        selectedTiles.Add(selected);
        chainNum.ShowChainNumber(selected.transform.position, selectedTiles.Count);
        selected.ChangePanda();
        cableFac.UpdateChainCable(selectedTiles, false);

        //chain sound up
        if(AudioPlayer.GetInstance()) {
            if(feverGage.IsInFeverMode()) {
                AudioPlayer.GetInstance().PlaySound((Soundlist)((int)Soundlist.Chain1 + Mathf.Min(14, selectedTiles.Count - 1)));
            }
            else {
                AudioPlayer.GetInstance().PlaySound((Soundlist)((int)Soundlist.Chain1 + Mathf.Min(4, selectedTiles.Count - 1)));
            }
        }
    }

    /// <summary>
    /// Called only when the hovered tile sits at Count-2, so the list holds at least two entries
    /// here.
    /// </summary>
    protected void LastTileUnselected()
    {
        selectedTiles[selectedTiles.Count-1].Unselected();
        selectedTiles.RemoveAt(selectedTiles.Count-1);
        cableFac.UpdateChainCable(selectedTiles, false);
    }
	
	/// <summary>
	/// A chain of two or more pops once no selected bomb is animating, and the perfect flag from
	/// tileFac.Pop goes to PopCelebration with the chain length. A single tile pops only if its
	/// spType is none, TypeBomb, PatternHalf or TypeBombHalf; other single specials and an empty
	/// chain pop nothing. Apart from the bomb wait, the chain is then unselected, cleared and the
	/// cable redrawn, and true is returned.
	/// </summary>
	protected bool Pop() {
		if(selectedTiles.Count > 1) {
			foreach(Tile t in selectedTiles) {
				if(t && t.spType == SpecialType.Bomb && t.IsBombAnimating()) {
					return false;
				}
			}
			bool isPerfect = tileFac.Pop(selectedTiles);
			PopCelebration(selectedTiles.Count, isPerfect);
		}
		else if(selectedTiles.Count == 1) {
            foreach (Tile t in selectedTiles)
            {
                if (t)
                {
                    t.Unselected();
                }
            }

            if (selectedTiles.Count == 1)
            {
                if ((selectedTiles[0].spType == SpecialType.none) ||
                    (selectedTiles[0].spType == SpecialType.TypeBomb) || (selectedTiles[0].spType == SpecialType.PatternHalf) ||
                    (selectedTiles[0].spType == SpecialType.TypeBombHalf))
                {
			        bool isPerfect = tileFac.Pop(selectedTiles);
			        PopCelebration(selectedTiles.Count, isPerfect);
                }
            }
        }
        foreach (Tile t in selectedTiles)
        {
            if (t)
            {
                t.Unselected();
            }
        }
        selectedTiles.Clear();
        cableFac.UpdateChainCable(selectedTiles, false);
        return true;
    }
    
    /// <summary>
    /// Virtual hook for subclasses; the base only passes the chain length and perfect flag to the
    /// fever gage.
    /// </summary>
    protected virtual void PopCelebration(int chains, bool isPerfect) {
		feverGage.Popped(chains, isPerfect);
    }
	
    /// <summary>
    /// Pops whatever chain exists, then clears it even when Pop returned false for an animating
    /// bomb, and sets Void so Update stops taking input.
    /// </summary>
    protected virtual void TimeUp62()
    {
        feverGage.StopFeverGage();
        Pop();
        foreach (Tile t in selectedTiles)
        {
            if (t)
            {
                t.Unselected();
            }
        }
        selectedTiles.Clear();
        cableFac.UpdateChainCable(selectedTiles, false);
        status = PvPStageStatus.Void;
    }

    /// <summary>
    /// Enters LastDance. Its first-frame check needs danceSignTerm to still be 0, which is the
    /// field's initial value.
    /// </summary>
    protected virtual void TimeUp63()
    {
        feverGage.FinishFeverGage();
        status = PvPStageStatus.LastDance;
    }
    
    /// <summary>
    /// Fever start is ignored once LastDance or Finished is reached. Otherwise the three sounds are
    /// staggered at 0, 0.3 and 1.4 seconds, input pauses through VoidInput and the chain is
    /// dropped.
    /// </summary>
    protected void StartFeverMode()
	{
		if(status == PvPStageStatus.LastDance || status == PvPStageStatus.Finished) return;
        if (AudioPlayer.GetInstance()) {
            AudioPlayer.GetInstance().PlaySound(Soundlist.FeverStartPvP);
			AudioPlayer.GetInstance().PlaySoundDelayed(0.3f, Soundlist.FeverStart);
            AudioPlayer.GetInstance().PlaySoundDelayed(1.4f, Soundlist.LetsPlayPvP);
        }
		tileFac.StartFeverMode();
		status = PvPStageStatus.VoidInput;
		
		selectedTiles.Clear();
		cableFac.UpdateChainCable(selectedTiles, false);
	}
	
	IEnumerator Co_Fever() {
		yield return null;
    }

    /// <summary>
    /// autoPop only appears in the debug log. LastDance and Finished are kept so the end sequence
    /// continues, and the tiles are flipped back through the factory singleton.
    /// </summary>
    protected void FinishFeverMode(bool autoPop)
    {
        if (DiscoPandaGamePlatform.developMode) Debug.Log("Finish :" + autoPop);
        if (status != PvPStageStatus.LastDance && status != PvPStageStatus.Finished)
        {
            status = PvPStageStatus.VoidInput;
        }
		foreach (Tile t in selectedTiles) {
			if (t) {
				t.Unselected();
			}
		}
		selectedTiles.Clear();
		cableFac.UpdateChainCable(selectedTiles, false);
        TileFactory.GetInstance().FeverFlip();
    }
	
	public bool End;
	/// <summary>
	/// Finished makes the next Update load the result scene.
	/// </summary>
	public void GameOver() {
		feverGage.FinishFeverGage();
		status = PvPStageStatus.Finished;
	}

	/// <summary>
	/// Silences music and queued sounds, drops the chain, sets Void so input stops, then shows the
	/// finish screen for a win or a loss. Leaving the scene still needs status to become Finished,
	/// as GameOver does.
	/// </summary>
	public void EndGame(bool isWin=true)
    {
        if (AudioPlayer.GetInstance()) {
            AudioPlayer.GetInstance().StopBGM();
			AudioPlayer.GetInstance().StopSoundDelay();
            AudioPlayer.GetInstance().PlaySound(Soundlist.GameEnd);
        }
		
		feverGage.StopFeverGage();
		foreach(Tile t in selectedTiles) {
			if(t) {
				t.Unselected();
			}
		}
		selectedTiles.Clear();
		cableFac.UpdateChainCable(selectedTiles, false);
		status = PvPStageStatus.Void;
		seScreen.gameObject.active = true;
		seScreen.ShowFinishScreen(isWin);
	}
	
	IEnumerator Co_GameOver() {
		yield return new WaitForSeconds(1f);
		feverGage.FinishFeverGage();
		status = PvPStageStatus.Finished;
	}

    protected System.Collections.ArrayList usedItemListForTryAgainFaildAuth = new System.Collections.ArrayList();

}
