/*
 * Runs one round of the tile-chaining game as a per-frame state machine on status. The start
 * screen leads to Idle, and a press on a tile starts Dragging, which grows or shrinks the chain
 * held in selectedTiles. Releasing the button moves to Popping, then VoidInput waits for the
 * button to come up before Idle accepts input again. Timer callbacks wired in Start end the round
 * with a finish screen, a forced pop and then LastDance, where items and tiles blow automatically
 * and the result goes to analytics and the server. Server callbacks set Finished, which fades out
 * and loads the next scene, while fever callbacks swap the board look and briefly block input.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Keeps the round's progress in status and the current chain in selectedTiles, in drag order; the
/// last element is the chain's head that every chainability check compares against.
/// </summary>
public class StageManager : MonoBehaviour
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
    protected TimerGage timerGage;
    [SerializeField]
    protected StartEndScreen seScreen;
    [SerializeField]
    protected SpecialPopFactory spFactory;
    [SerializeField]
    protected GameObject feverBG;
    [SerializeField]
    protected GameObject pauseButton;
    [SerializeField]
    protected GameObject blockBoard;
    [SerializeField]
    protected Material[] blockBoardMats;
    [SerializeField]
    protected GameObject IngameTop;

    /// <summary>
    /// Selects the Update branch each frame; Pause returns at once, and Void and WaitingForResponse
    /// have no branch there, so nothing is processed while status holds one of them.
    /// </summary>
    protected StageStatus status;
    /// <summary>
    /// Stays true until the start screen reports END, so the start screen keeps animating even
    /// after GO has already set status to Idle and input is accepted.
    /// </summary>
    protected bool starting = true;
    protected List<Tile> selectedTiles;
    /// <summary>
    /// Seconds counter shared by LastDance and Finished; in LastDance the value 1000 marks that
    /// item auto-blowing is done, and Finished restarts it from 0 to drive the fade.
    /// </summary>
    protected float danceSignTerm;
    public static int patternUse = 0;
    public static int colorUse = 0;
    public static int x2Use = 0;
    private GameObject feverBGgo;
    /// <summary>
    /// Item ids gathered for the final report, kept so that RestAPICallbackServerTime can resend
    /// the same list after a signature failure; it is cleared once a send succeeds.
    /// </summary>
    protected System.Collections.ArrayList usedItemListForTryAgainFaildAuth = new System.Collections.ArrayList();
    /// <summary>
    /// uh becomes true after one resend triggered by INCORRECT_SIGN, so a second such reply goes to
    /// the error path instead of another resend; a successful reply clears it.
    /// </summary>
    protected bool uh = false;

    private void Awake()
    {
        // Marks other screens' cached data as stale so they reload after this round; the review
        // flag is raised only from NotNeeded, leaving any other value it holds untouched.
        GameManager.homeRefreshNeeded = RefreshStatus.Needed;

        GameManager.itemStoreRefreshNeeded = true;
        GameManager.multiItemStoreRefreshNeeded = true;
        GameManager.pandaListRefreshNeeded = true;
        GameManager.freePandaRefreshNeeded = true;
        if (GameManager.reviewRefreshNeeded == RefreshStatus.NotNeeded)
            GameManager.reviewRefreshNeeded = RefreshStatus.Needed;

        // The chain list must exist before the first Update, which reads its Count while dragging
        // and popping.
        this.selectedTiles = new List<Tile>();
        this.status = StageStatus.Starting;

        GameManager.LoadingScreenOff();

        // A user with 0 experience is logged under the intro start event and any other user under
        // the scene start event; both carry the same level and user id fields.
        if (LCSocialPlatform.myUserInfo.exp == 0)
        {

            Dictionary<string, string> flurryDic = new Dictionary<string, string>();
            flurryDic.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
            flurryDic.Add("UserID", LCSocialPlatform.myUserInfo.userId);
            LCFlurry.LogFlurryWithParameters("Intro_GameStart", false, flurryDic);
        }
        else
        {
            Dictionary<string, string> flurryDic = new Dictionary<string, string>();
            flurryDic.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
            flurryDic.Add("UserID", LCSocialPlatform.myUserInfo.userId);
            LCFlurry.LogFlurryWithParameters("Scene_GameStart", false, flurryDic);
        }

        PandaUIButtonBuyBlackMarket.lastSelectedButton = 0;
    }
    /// <summary>
    /// Coroutine that waits 2 seconds, then puts the stage back into Starting and hides the loading
    /// screen.
    /// </summary>
    private IEnumerator GamePreLoading()
    {
        yield return new WaitForSeconds(2.0f);

        this.status = StageStatus.Starting;
        GameManager.LoadingScreenOff();

        Debug.Log("Game Preloaded");
    }
    private void Start()
    {
        // Keeps the device from sleeping during play, since a round can run with no touch input.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        tileFac.TileInitialize();

        // Wires the timer's end-of-round stages and the fever gauge to this manager; TimeUp62 and
        // TimeUp63 are the only places here that set Void and LastDance.
        timerGage.gameOverCallback = this.TimeUp60;
        timerGage.gameOverCancelCallback = this.TimeUp60Reset;
        timerGage.timeupCallback = this.TimeUp62;
        timerGage.lastDanceCallback = this.TimeUp63;
        feverGage.feverStartCallback = this.StartFeverMode;
        feverGage.feverFinishCallback = this.FinishFeverMode;
    }

    /// <summary>
    /// Advances exactly one state branch per frame (the start screen branch can run alongside
    /// Idle); mouse button 0 stands for the touch.
    /// </summary>
    private void Update()
    {
        //pause 상태면 아무일도 하지 않음
        if (status == StageStatus.Pause)
            return;

        // Runs while starting or still animating: GO opens input by switching to Idle, and END
        // starts the round timer, so play is possible a little before the clock runs.
        if ((status == StageStatus.Starting) || (starting))
        {
            SEScreenReturn ret = seScreen.UpdateStartScreen();
            if (ret == SEScreenReturn.GO)
            {
                this.status = StageStatus.Idle;
            }
            else if (ret == SEScreenReturn.END)
            {
                this.timerGage.StartTimer();
                starting = false;
            }
        }

        // Input is taken only while the timer still has time left; once it runs out, Idle no
        // longer reacts.
        if (status == StageStatus.Idle && timerGage.itemedTime>0)
        {
            seScreen.SetPerfectCounter(tileFac.perfectSign.perfectCounter);
            // A waiting special pop moves status to SpecialPopping, which that branch turns back
            // into Idle on the next frame; input read later in this same frame can still start a
            // drag.
            if (this.spFactory.IsSpecialPopWaiting() == true)
                this.status = StageStatus.SpecialPopping;
            // Time.timeScale of 0 means the game is frozen, so presses are ignored then.
            if (Input.GetMouseButton(0) && Time.timeScale != 0)
            {
                this.timerGage.noInputTimer = 0;

                // Usual: If a mouse button is not pressed, do nothing.
                // Initialize the selected stuff.
                List<Tile> allTiles = this.tileFac.GetTileAsPattern(TilePattern.All, -1, -1, 0, 0);

                // Clears every tile's highlight before a new chain starts, so a press on empty
                // space or on a falling tile leaves no tile selected.
                foreach (Tile t in allTiles)
                {
                    if (t)
                        t.Unselected();
                }

                this.selectedTiles.Clear();
                // Only a tile that is not falling can start a chain; NewTileSelected moves status
                // to Dragging.
                Tile selectedTile = this.tileFac.GetTileOnMouse(true);
                if (selectedTile && !selectedTile.falling)
                {
                    this.NewTileSelected(selectedTile);
                }
            }
        }
        else if (status == StageStatus.Dragging)
        {
            // Release ends the chain; Popping then pops it on the following frames.
            if (Input.GetMouseButtonUp(0) && Time.timeScale != 0)
            {
                // When Draggging status is on and user released the mouse button, go to Pop phase.
                this.status = StageStatus.Popping;
            }
            else if (Input.GetMouseButton(0) && Time.timeScale != 0 && this.selectedTiles.Count > 0)
            {
                
                this.timerGage.noInputTimer = 0;

                // When Dragging status is on and user still clicks, then proceed with the dragging
                Tile draggedTile = this.tileFac.GetTileOnMouse(false);
                
                if (draggedTile)
                {
                    // Hovering the current head or a falling tile changes nothing, and the early
                    // return ends this frame's Update.
                    if ((draggedTile == this.selectedTiles[this.selectedTiles.Count - 1]) || draggedTile.falling)
                        return;

                    // If user dragged to a new tile
                    int index = this.selectedTiles.IndexOf(draggedTile);

                    // A tile not yet in the chain is appended only if it chains with the head. If
                    // the pointer skipped one tile, GetCloserNeighbor picks the tile between them,
                    // which is appended only when it is new and chainable.
                    if (index == -1)
                    {
                        // A new tile is waiting on the mouse
                        if (draggedTile.IsChainable(this.selectedTiles[this.selectedTiles.Count - 1]))
                        {
                            // Good. New tile is chainable.
                            this.MoreTileSelected(draggedTile);
                        }
                        else if (draggedTile.IsSecondNeighbor(this.selectedTiles[this.selectedTiles.Count - 1]))
                        {
                            // A null result means no usable in-between tile exists, so the drag
                            // step is dropped for this frame.
                            draggedTile = tileFac.GetCloserNeighbor(this.selectedTiles[this.selectedTiles.Count - 1], draggedTile);
                            if (draggedTile == null)
                                return;
                            index = this.selectedTiles.IndexOf(draggedTile);
                            if (index == -1 && draggedTile.IsChainable(this.selectedTiles[this.selectedTiles.Count - 1]))
                            {
                                this.MoreTileSelected(draggedTile);
                            }
                        }
                        // If the new tile is not chainable, do not select the tile.
                    }
                    else if (index != -1)
                    {
                        // Moving back onto the second-to-last tile undoes the last step, so the
                        // chain can be shortened one tile at a time; any other tile already in the
                        // chain is ignored, which prevents loops.
                        if (index == this.selectedTiles.Count - 1)
                        {
                            // User returned to last tile. Do nothing.
                        }
                        else if (index == this.selectedTiles.Count - 2)
                        {
                            //User returned to last tile.
                            this.LastTileUnselected();
                        }
                        else
                        {
                            // User moved to a tile that is already in the list. Do nothing.
                        }
                    }
                }
            }
        }
        // Below this, temporary inputs are blocked.
        else if (status == StageStatus.Popping)
        {
            // When Popping, animate chainNumber pop up.
            if (seScreen.IsFinishScreenOn())
            {
                feverGage.StopFeverGage();
            }
            
            // Pop returns false while a selected bomb is still animating, so status stays Popping
            // and the pop is retried next frame. After it succeeds, VoidInput keeps the still-held
            // press from starting a new chain.
            if(Pop())
            {
                status = StageStatus.VoidInput;
            }
        }
        else if (status == StageStatus.LastDance)
        {            
            //Pop가 다 끝난 다음부터 LastDance 연출 시작
            float tPreDanceSignTerm = danceSignTerm;
            // tPreDanceSignTerm is the counter before this frame's increment, so 0 marks the first
            // LastDance frame, where the one-time setup runs.
            this.danceSignTerm += Time.deltaTime;
            
            if(tPreDanceSignTerm == 0)
            {
                // With no last-dance tiles the screen setup is skipped; the counter jumps to 1 so
                // item auto-blowing starts on the next frame.
                if(tileFac.IsAnyLastDanceThere() == false)
                {
                    danceSignTerm = 1;
                    return;
                }
                
                //LastDance 연출 시작
                seScreen.HideFinishScreen();
                seScreen.SetPerfectCounter(tileFac.perfectSign.perfectCounter);
                seScreen.ShowLastDanceScreen();                
                
                // A fever still running is closed without its auto-pop (the first argument is
                // true), and the board is flipped back from fever.
                if(feverGage.IsInFeverMode())
                {
                    feverGage.FeverModeFinish(true,false);
                    tileFac.FeverFlip();
                }
            }
            else if(danceSignTerm>=1 && danceSignTerm<1000)
            {
                //1초가 지나고 바로 아이템 모두 터지기
                if(tileFac.ItemsAutoBlow() == true)
                    danceSignTerm = 1000;
            }

            // Runs on later frames once ItemsAutoBlow has reported done and set the counter to
            // 1000, possibly in that same frame. TileAutoBlow is polled each frame until it
            // returns true, and then the round result is sent exactly once, because status leaves
            // LastDance.
            if(tPreDanceSignTerm != 0 && danceSignTerm >= 1000)
            {
                if(tileFac.TileAutoBlow() == true)
                {
                    seScreen.HideLastDanceScreen();
                    
                    // Passing the cleared chain removes any cable still drawn on the board.
                    this.cableFac.UpdateChainCable(this.selectedTiles, false);
                    
                    // The raw score, without the level bonus, is kept for later scenes.
                    GameManager.lastPlayPoint = ScoreBar.score;

                    // Guests, or sessions without a RestAPI instance, skip reporting and go
                    // straight to Finished below.
                    if ((RestAPI.singleton != null) && (GameManager.guestLoggedin == false))
                    {
                        string cash = null;
                        System.Collections.ArrayList alUsedList = new System.Collections.ArrayList();

                        // Each cash item with a nonzero use counter adds its id once, in this
                        // fixed order, to the list kept for a resend.
                        if (GameManager.cashItemSimpleColorUsed != 0)
                            alUsedList.Add(101);
                        if (GameManager.cashItemSpecialBlockUsed != 0)
                            alUsedList.Add(301);
                        if (GameManager.cashItemEasyPerfectUsed != 0)
                            alUsedList.Add(401);
                        if (GameManager.cashItemEasyFeverUsed != 0)
                            alUsedList.Add(201);
                        if (GameManager.cashItemLongerFeverUsed != 0)
                            alUsedList.Add(601);
                        if (GameManager.cashItemLongerPlayUsed != 0)
                            alUsedList.Add(501);

                        if (GameManager.cashItemSimpleColorUsed < 0)
                            cash = 101.ToString();
                        if (GameManager.cashItemSpecialBlockUsed < 0)
                            cash = 301.ToString();
                        if (GameManager.cashItemEasyPerfectUsed < 0)
                            cash = 401.ToString();
                        if (GameManager.cashItemEasyFeverUsed < 0)
                            cash = 201.ToString();
                        if (GameManager.cashItemLongerFeverUsed < 0)
                            cash = 601.ToString();
                        if (GameManager.cashItemLongerPlayUsed < 0)
                            cash = 501.ToString();

                        usedItemListForTryAgainFaildAuth = new System.Collections.ArrayList(alUsedList);

                        // Update has no branch for WaitingForResponse, so the stage idles until
                        // CompleteCallback sets Finished.
                        this.status = StageStatus.WaitingForResponse;

                        // When connected, CompleteOriginalMode gets no callback, and the Home or
                        // Sync request carries CompleteCallback instead. When disconnected,
                        // CompleteOriginalMode itself carries the callback.
                        if(WELROFEN.LCRestAPI.connectionType != WELROFEN.LCRestAPIConnectionType.Disconnect)
                        {
                            if (BuffPanda.usingFreePanda == true)
                            {
                                IXNEBEX.Server.Offline.Puzzle.CompleteOriginalMode(null,
                                                                                ScoreBar.score,
                                                                                tileFac.Statics_PerfectNumber);

                                // Home is requested once per session, or again after a tutorial
                                // status change, and the flags are set so later rounds use Sync.
                                // CompleteCallback clears isSyncedHomeInThis again on a success
                                // reply.
                                if(IXNEBEX.UserManager.lastSyncInfo.isSyncedHomeInThis==false || IXNEBEX.UserManager.lastSyncInfo.isChangedTutorialStatus == true)
                                {
                                    IXNEBEX.UserManager.lastSyncInfo.isSyncedHomeInThis = true;
                                    IXNEBEX.UserManager.lastSyncInfo.isChangedTutorialStatus = true;
                                    IXNEBEX.UserManager.lastSyncInfo.isSyncedSyncInThis = false;
                        IXNEBEX.Server.Request.User.Home(new WELROFEN.LCRestAPIResultCallback(this.CompleteCallback));
                                }
                                else
                    IXNEBEX.Server.Request.User.Sync(new WELROFEN.LCRestAPIResultCallback(this.CompleteCallback));
                            }
                            else
                            {
                                IXNEBEX.Server.Offline.Puzzle.CompleteOriginalMode(null,
                                                                                ScoreBar.score,
                                                                                tileFac.Statics_PerfectNumber);
                                if (IXNEBEX.UserManager.lastSyncInfo.isSyncedHomeInThis == false || IXNEBEX.UserManager.lastSyncInfo.isChangedTutorialStatus == true)
                                {
                                    IXNEBEX.UserManager.lastSyncInfo.isSyncedHomeInThis = true;
                                    IXNEBEX.UserManager.lastSyncInfo.isChangedTutorialStatus = true;
                                    IXNEBEX.UserManager.lastSyncInfo.isSyncedSyncInThis = false;
                        IXNEBEX.Server.Request.User.Home(new WELROFEN.LCRestAPIResultCallback(this.CompleteCallback));
                    }
                    else
                                    IXNEBEX.Server.Request.User.Sync(new WELROFEN.LCRestAPIResultCallback(this.CompleteCallback));    
                                }
                            }
                        else
                        {
                            if (BuffPanda.usingFreePanda == true)
                            {
                                // Offline completion; CompleteCallback is passed here because no
                                // Home or Sync request follows in this branch.
                                IXNEBEX.Server.Offline.Puzzle.CompleteOriginalMode(new WELROFEN.LCRestAPIResultCallback(this.CompleteCallback),
                                                                                ScoreBar.score,
                                                                                tileFac.Statics_PerfectNumber);
                            }
                            else
                            {
                                IXNEBEX.Server.Offline.Puzzle.CompleteOriginalMode(new WELROFEN.LCRestAPIResultCallback(this.CompleteCallback),
                                                                                ScoreBar.score,
                                                                                tileFac.Statics_PerfectNumber);
                            }
                        }
                        
                        // Adds the user's percentage bonus with integer math: a score of 200000
                        // with score_bonus 10 gives 200000 + 2000000 / 100 = 220000.
                        int iPlayPoint = ScoreBar.score + ScoreBar.score * LCSocialPlatform.myUserInfo.score_bonus / 100;

                        float fChainLenAver = 0;
                        // The average stays 0 when no chains were made, avoiding a division by
                        // zero.
                        if (tileFac.Statics_ChainNumber > 0)
                            fChainLenAver = (float)tileFac.Statics_ChainLength / (float)tileFac.Statics_ChainNumber;

                        string sExceedRank;

                        // Buckets the bonus score by truncating division: 350000 gives 350000 /
                        // 100000 = 3, times 10 = "Exceed30K"; 1500000 gives "Exceed100K" and
                        // 2000000 or more gives "Exceed200K".
                        if (iPlayPoint < 1000000)
                            sExceedRank = "Exceed" + (iPlayPoint / 100000) * 10 + "K";
                        else if (iPlayPoint < 2000000)
                            sExceedRank = "Exceed100K";
                        else
                            sExceedRank = "Exceed200K";

                        Debug.Log("PANDA!:   "+LCSocialPlatform.myUserInfo.pandaID);
                        Debug.Log("PANDALVL:" + DiscoPandaGamePlatform.curruentPandaInfo.level);


						//////////////////////////////////
						/// RGAN
						//////////////////////////////////
                        string pet1_ID = string.Empty;
                        string pet2_ID = string.Empty;
                        string pet3_ID = string.Empty;

                        string pet1_level = string.Empty;
                        string pet2_level = string.Empty;
                        string pet3_level = string.Empty;

                            // Finds the level of each pet whose id matches one of the up to three
                            // entries in PandaUIButtonStartGame.al; with 0 or more than 3 entries,
                            // every pet field stays empty.
                            foreach (PETINFO info in DiscoPandaGamePlatform.petList)
                            {
                                if (PandaUIButtonStartGame.al.Count == 0)
                                {
                                }
                                else if (PandaUIButtonStartGame.al.Count == 1)
                                {
                                    if (info.id == PandaUIButtonStartGame.al[0].ToString())
                                    {
                                        Debug.Log("RGAN PET1:"+ info.id);
                                        pet1_ID = info.id;
                                    pet1_level = info.level.ToString();
                                }
                            }

                                else if (PandaUIButtonStartGame.al.Count == 2)
                            {
                                    if (info.id == PandaUIButtonStartGame.al[0].ToString())
                                    {
                                        Debug.Log("RGAN PET1:"+ info.id);
                                        pet1_ID = info.id;
                                    pet1_level = info.level.ToString();
                                }
                                    if (info.id == PandaUIButtonStartGame.al[1].ToString())
                                    {
                                        Debug.Log("RGAN PET1:"+ info.id);
                                        pet2_ID = info.id;
                                    pet2_level = info.level.ToString();
                                    }
                                }
                                else if (PandaUIButtonStartGame.al.Count == 3)
                                {
                                    if (info.id == PandaUIButtonStartGame.al[0].ToString())
                            {
                                        Debug.Log("RGAN PET1:"+ info.id);
                                        pet1_ID = info.id;
                                    pet1_level = info.level.ToString();
                                }
                                    if (info.id == PandaUIButtonStartGame.al[1].ToString())
                                    {
                                        Debug.Log("RGAN PET1:"+ info.id);
                                        pet2_ID = info.id;
                                    pet2_level = info.level.ToString();
                                    }
                                    if (info.id == PandaUIButtonStartGame.al[2].ToString())
                                    {
                                        Debug.Log("RGAN PET1:"+ info.id);
                                        pet3_ID = info.id;
                                    pet3_level = info.level.ToString();
                                    }
                            }
                        }

                        // Both analytics events are semicolon-joined strings, and the empty catch
                        // means any failure in building or sending them, such as a non-numeric
                        // pandaID in int.Parse, leaves the rest of the end-of-round flow running.
                        try
                        {
                        ZalreLia.RGA.RGAnalyticsManager.SendEvent("Disco", (LCSocialPlatform.myUserInfo.pandaID+";"+pet1_ID+";"+pet2_ID+";"+pet3_ID+";"+
                            						(PandaUIButtonStartGame.al.Count.ToString())+";;;;;;"+(LCSocialPlatform.myUserInfo.level.ToString())));

                        ZalreLia.RGA.RGAnalyticsManager.SendEvent("Disco_DancerLevel", (PandaChecker.GetPandainfoFromID(int.Parse(LCSocialPlatform.myUserInfo.pandaID)).level+";"+pet1_level+";"+pet2_level+";"+pet3_level+";"+
                                                    (PandaUIButtonStartGame.al.Count.ToString())+";;;;;;"+(LCSocialPlatform.myUserInfo.level.ToString())));
                        }
                        catch{}
						
                        Dictionary<string, string> flurryDic = new Dictionary<string, string>();
                        flurryDic.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
                        flurryDic.Add("UserID", LCSocialPlatform.myUserInfo.userId);
                        // Scores are rounded to multiples of 100000: 234567 reports 200000. The
                        // bonus score first adds 5000, so 295000 reports 300000 while 294999
                        // reports 200000.
                        flurryDic.Add("GameScore", ((ScoreBar.score / 100000) * 100000).ToString());
                        flurryDic.Add("GameScorePlusLvBonus", ((iPlayPoint + 5000) / 100000 * 100000).ToString());
                        
                        flurryDic.Add("ChainNumber", tileFac.Statics_ChainNumber.ToString());
                        flurryDic.Add("AverageLength", fChainLenAver.ToString());
                        flurryDic.Add("LongestLength", tileFac.Statics_ChainLongest.ToString());

                        flurryDic.Add("PerfectNumber", tileFac.Statics_PerfectNumber.ToString());
                        flurryDic.Add("PerfectComboMax", tileFac.Statics_PerfectComboMax.ToString());

                        flurryDic.Add("FeverPatternMax", tileFac.Statics_FeverFlipNum.ToString());
                        flurryDic.Add("MeetFever", tileFac.Statics_FeverStartNum.ToString());

                        LCFlurry.LogFlurryWithParameters("InGameScore", false, flurryDic);

                        // The per-round usage counters restart at 0 after they are reported.
                        patternUse = 0;
                        colorUse = 0;
                        x2Use = 0;
                    }
                    else
                    {
                    // With no server report, the round finishes at once and the fade counter
                    // starts from 0.
                    this.status = StageStatus.Finished;
                    danceSignTerm = 0;
                    }
                }
                seScreen.SetPerfectCounter(tileFac.perfectSign.perfectCounter);
            }
        }
        else if (status == StageStatus.Finished)
        {

            // For the first second the fade follows the counter from 0 to 1; once it reaches 1,
            // the music stops, a random one of two time-over sounds is queued with a 1 second
            // delay, and the next scene is loaded.
            this.danceSignTerm += Time.deltaTime;
            if (danceSignTerm >= 1.0f)
            {
                if(AudioPlayer.GetInstance())
                {

                    AudioPlayer.GetInstance().StopBGM();

                    

                    // Either branch picks each time-over sound with a 50% chance.
                    if(PandaChecker.IsSoundAble(PandaAudioWhen.InGameTimeover, PandaChecker.GetActivePandainfo(true)))
                    {
                        if(Random.value < 0.5f)
                            AudioPlayer.GetInstance().PlaySoundFileDelayed(1.0f, "Game_StartEnd_Timeover");
                        else
                            AudioPlayer.GetInstance().PlaySoundFileDelayed(1.0f, "Game_StartEnd_Timeover1");
                    }
                    else
                    {
                        if(Random.value < 0.5f)
                            AudioPlayer.GetInstance().PlaySoundFileDelayed(1.0f, "Game_StartEnd_Timeover");
                        else
                            AudioPlayer.GetInstance().PlaySoundFileDelayed(1.0f, "Game_StartEnd_Timeover1");
                    }
                }



                seScreen.FadeScreen(1);
                
                // Guests go back to the login scene; others go through the empty loading scene,
                // which is told to open GameResult.
                if (GameManager.guestLoggedin)
                {
                    Application.LoadLevel("FirstLogin");
                }else
                {
                    GameManager.LoadingScreenOn(-25);
                    EmptyLoading.LoadLevelName = "GameResult";
                    Application.LoadLevel("EmptyLoading");
                }
            }            
            else if (danceSignTerm >= 0.0f)
            {
                seScreen.FadeScreen(danceSignTerm);
            }
        }
        // Below this, invincibility time
        else if(status == StageStatus.SpecialPopping)
        {
            // A one-frame stop between Idle frames that lets a waiting special pop start without a
            // selection being in progress.
            status = StageStatus.Idle;
        }
        else if(status == StageStatus.VoidInput)
        {
            // Waits for the release of the press that caused the pop or fever switch, so one long
            // press cannot start a second chain.
            if (!Input.GetMouseButton(0))
                status = StageStatus.Idle;
        }
    }
    /// <summary>
    /// Starts a chain with the first tile: highlights it, switches to Dragging, plays the first
    /// tone, and starts a cable for the new chain (the true flag is used only here).
    /// </summary>
    protected void NewTileSelected(Tile selected)
    {
        selected.Selected();
        this.selectedTiles.Add(selected);
        status = StageStatus.Dragging;
        selected.ChangePanda();

        if(AudioPlayer.GetInstance())
        {
            AudioPlayer.GetInstance().PlaySoundFile("Game_BlockTone_01");
        }

        this.cableFac.UpdateChainCable(this.selectedTiles, true);
        
    }
    /// <summary>
    /// Appends a tile to the chain, shows the running length at the tile, and plays a tone that
    /// rises with the chain length.
    /// </summary>
    protected void MoreTileSelected(Tile selected)
    {
        selected.Selected();
        this.selectedTiles.Add(selected);
        chainNum.ShowChainNumber(selected.transform.position, selectedTiles.Count);
        selected.ChangePanda();
        this.cableFac.UpdateChainCable(this.selectedTiles, false);

        if(AudioPlayer.GetInstance())
        {
            if(this.feverGage.IsInFeverMode())
            {
                // Fever allows 15 tones: a chain of 3 plays "Game_BlockTone_03" and a chain of 20
                // is capped at "Game_BlockTone_15".
                int clampedEvenInt = 1 + Mathf.Min(14, selectedTiles.Count - 1);
                string strEvenInt = string.Empty;
                
                if(clampedEvenInt < 10)
                    strEvenInt = "Game_BlockTone_0" + clampedEvenInt;
                else
                    strEvenInt = "Game_BlockTone_" + clampedEvenInt;
                
                AudioPlayer.GetInstance().PlaySoundFile(strEvenInt);
            }
            else
            {
                // Outside fever the tone caps at 5: a chain of 7 gives 1 + min(4, 6) = 5, so
                // "Game_BlockTone_05".
                int clampedOddInt = 1 + Mathf.Min(4, selectedTiles.Count - 1);
                string strOddInt = string.Empty;
                
                if(clampedOddInt < 10)
                    strOddInt = "Game_BlockTone_0" + clampedOddInt;
                else
                    strOddInt = "Game_BlockTone_" + clampedOddInt;
                
                AudioPlayer.GetInstance().PlaySoundFile(strOddInt);
            }
        }
    }
    /// <summary>
    /// Assumes a non-empty chain; Update calls it only when the chain has at least two tiles.
    /// </summary>
    protected void LastTileUnselected()
    {
        this.selectedTiles[selectedTiles.Count - 1].Unselected();
        this.selectedTiles.RemoveAt(selectedTiles.Count - 1);
        this.cableFac.UpdateChainCable(this.selectedTiles, false);
    }
    /// <summary>
    /// Pops the current chain and always empties it, returning false only to ask for a retry while
    /// a selected bomb is animating; an empty chain just clears the cable and returns true.
    /// </summary>
    protected bool Pop()
    {
        // Pop function
        if (this.selectedTiles.Count > 1)
        {
            // Leaves before anything is popped or cleared, so the same chain is tried again on the
            // next call.
            foreach (Tile t in this.selectedTiles)
            {
                if (t)
                    if ((t.spType == SpecialType.Bomb)&&(t.IsBombAnimating()))
                    {
                        return false;
                    }
            }

            // The factory reports whether the pop was perfect, which feeds the fever gauge through
            // PopCelebration.
            bool isPerfect = this.tileFac.Pop(this.selectedTiles, false, false, -1);
            PopCelebration(this.selectedTiles.Count, isPerfect);
        }
        else if(this.selectedTiles.Count == 1)
        {
            foreach (Tile t in this.selectedTiles)
            {
                if (t)
                    t.Unselected();
            }
            
            // A single tile pops only if it is plain or one of the three listed special types; any
            // other special tile is just released without popping.
            if (this.selectedTiles.Count == 1)
            {
                if (this.selectedTiles[0].spType == SpecialType.None ||
                    this.selectedTiles[0].spType == SpecialType.TypeBomb ||
                    this.selectedTiles[0].spType == SpecialType.PatternHalf ||
                    this.selectedTiles[0].spType == SpecialType.TypeBombHalf)
                {
                    bool isPerfect = this.tileFac.Pop(this.selectedTiles, false, false, -1);
                    PopCelebration(this.selectedTiles.Count, isPerfect);
                }
            }
            
        }
        // Runs for every chain size, so the highlights, the list and the cable are reset after any
        // pop.
        foreach (Tile t in this.selectedTiles)
        {
            if (t)
                t.Unselected();
        }
        this.selectedTiles.Clear();
        this.cableFac.UpdateChainCable(this.selectedTiles, false);
        
        return true;
    }
    /// <summary>
    /// Virtual so a derived stage can react differently to a pop; here it only passes chain length
    /// and perfect flag to the fever gauge.
    /// </summary>
    protected virtual void PopCelebration(int chains, bool isPerfect)
    {
        this.feverGage.Popped(chains, isPerfect);
    }
    /// <summary>
    /// Shows the finish screen and locks the pause button; the fever gauge stops right away only
    /// when no chain is in progress, otherwise Popping stops it once the finish screen is up.
    /// </summary>
    protected virtual void TimeUp60()
    {
        seScreen.ShowFinishScreen();
        if(selectedTiles == null || selectedTiles.Count == 0)
        {
            feverGage.StopFeverGage();
        }
        pauseButton.collider.enabled=false;
        pauseButton.GetComponent<PandaUIButtonGamePause>().isGameOver = true;
    }
    /// <summary>
    /// Undoes TimeUp60: hides the finish screen, reopens input through Idle and unlocks pause.
    /// </summary>
    protected void TimeUp60Reset()
    {
        seScreen.HideFinishScreen();
        this.status = StageStatus.Idle;
        pauseButton.collider.enabled = true;
        pauseButton.GetComponent<PandaUIButtonGamePause>().isGameOver = false;
    }
    /// <summary>
    /// Stops fever, pops any chain still held, then clears it; Void has no Update branch, so input
    /// stays dead until LastDance begins.
    /// </summary>
    protected virtual void TimeUp62()
    {
        feverGage.StopFeverGage();
        this.Pop();
        
        foreach (Tile t in this.selectedTiles)
        {
            if (t)
                t.Unselected();
        }
        
        this.selectedTiles.Clear();
        this.cableFac.UpdateChainCable(this.selectedTiles, false);

        status = StageStatus.Void;
    }
    /// <summary>
    /// Ends fever and enters LastDance; danceSignTerm is expected to be 0 here so the first-frame
    /// setup runs, and pause stays locked.
    /// </summary>
    protected virtual void TimeUp63()
    {
        feverGage.FinishFeverGage();
        status = StageStatus.LastDance;  
        pauseButton.collider.enabled = false;
        pauseButton.GetComponent<PandaUIButtonGamePause>().isGameOver = true;

    }

    /// <summary>
    /// Ignored once the round is in LastDance or Finished. Otherwise it drops the current chain and
    /// moves to VoidInput, so a held press cannot keep dragging through the fever switch.
    /// </summary>
    protected void StartFeverMode()
    {
        if ((this.status == StageStatus.LastDance) || (this.status == StageStatus.Finished))
            return;
        
        if(AudioPlayer.GetInstance())
        {
            AudioPlayer.GetInstance().PlaySound(Soundlist.FeverStart);
        }
        
        tileFac.StartFeverMode();
        this.status = StageStatus.VoidInput;
        this.selectedTiles.Clear();
        this.cableFac.UpdateChainCable(this.selectedTiles, false);

        // The fever background instance is kept so FinishFeverMode can destroy it; blockBoardMats
        // needs at least two entries, index 1 for fever and 0 for normal play.
        feverBGgo = Instantiate(feverBG) as GameObject;
        blockBoard.renderer.material = blockBoardMats[1];
        IngameTop.renderer.enabled = false;

    }
    /// <summary>
    /// autoPop pops any chain still held before fever ends; input blocking is skipped in LastDance
    /// or Finished so the end-of-round flow is not undone.
    /// </summary>
    protected void FinishFeverMode(bool autoPop)
    {
        if(autoPop)
            Pop();
        if ((status != StageStatus.LastDance) && (status != StageStatus.Finished))
            status = StageStatus.VoidInput;

        Destroy(feverBGgo);
        blockBoard.renderer.material = blockBoardMats[0];
        IngameTop.renderer.enabled = true;
    }

    /// <summary>
    /// Second step of the signature retry: after the server time reply, it resends the game result
    /// with the saved item list and answers to RestAPICallback.
    /// </summary>
    private void RestAPICallbackServerTime(Hashtable returnData)
    {

        if (returnData.ContainsKey("status"))
        {
            //Game Server
            if ((int)returnData["status"] != (int)STATUS.SUCCESS)
            {
                GameManager.loadingScreen.Error((STATUS)((int)returnData["status"]),"GSM115GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
                return;
            }

        }
        else
        {
            Debug.Log("returnData[\"status\"] = null");
        }

        // Later checks overwrite earlier ones, so the last negative counter in this order wins:
        // with SimpleColor and LongerPlay both negative the result is "501"; with none negative it
        // stays null.
        string cash = null;
        if (GameManager.cashItemSimpleColorUsed < 0)
            cash = 101.ToString();
        if (GameManager.cashItemSpecialBlockUsed < 0)
            cash = 301.ToString();
        if (GameManager.cashItemEasyPerfectUsed < 0)
            cash = 401.ToString();
        if (GameManager.cashItemEasyFeverUsed < 0)
            cash = 201.ToString();
        if (GameManager.cashItemLongerFeverUsed < 0)
            cash = 601.ToString();
        if (GameManager.cashItemLongerPlayUsed < 0)
            cash = 501.ToString();


        // The free panda's id is sent only when one is in use; otherwise null is passed.
        if (BuffPanda.usingFreePanda == true)
        {
            RestAPI.singleton.SendGameResult(new RestAPIReturnCallback(this.RestAPICallback), ScoreBar.score,
                usedItemListForTryAgainFaildAuth, BuffPanda.freePanda.id, cash, this.tileFac.Statics_PerfectNumber);
        }
        else
        {
            RestAPI.singleton.SendGameResult(new RestAPIReturnCallback(this.RestAPICallback), ScoreBar.score,
                usedItemListForTryAgainFaildAuth, null, cash, this.tileFac.Statics_PerfectNumber);
        }
    }
    

    /// <summary>
    /// Handles the Home, Sync or offline completion reply; any result except TryAgain saves the
    /// user data and ends the round.
    /// </summary>
    protected void CompleteCallback(WELROFEN.LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable)
    {
        switch (returnType)
        {
            // TryAgain leaves status at WaitingForResponse, so the stage waits for another
            // callback.
            case WELROFEN.LCRestAPIResultType.TryAgain:
                break;

            case WELROFEN.LCRestAPIResultType.Success:
        IXNEBEX.DataIOManager.SaveUserAll(null);

                // Only a status containing "success" marks home and top ranking as unsynced, so
                // they are fetched again later.
                if (returnTable != null && returnTable["status"] != null && returnTable["status"].ToString() != string.Empty
                    && returnTable["status"].ToString().Contains("success"))
                {
                    IXNEBEX.UserManager.lastSyncInfo.isSyncedHomeInThis = false;
                    IXNEBEX.UserManager.lastSyncInfo.isSyncedTopRankingInThis = false;
                }

                this.status = StageStatus.Finished;
                this.danceSignTerm = 0;
                break;

            default:
        IXNEBEX.DataIOManager.SaveUserAll(null);

                this.status = StageStatus.Finished;
                this.danceSignTerm = 0;
                break;
        }
    }

    /// <summary>
    /// Coroutine that ends the round after a 2 second wait, restarting the fade counter at 0.
    /// </summary>
    private IEnumerator Co_CompleteCallbackWait()
    {
        yield return new WaitForSeconds(2.0f);

        this.status = StageStatus.Finished;
        this.danceSignTerm = 0;
    }
    
    /// <summary>
    /// Handles the game result reply: the first INCORRECT_SIGN starts one resend through the server
    /// time request, other failures show an error and leave the stage waiting, and success finishes
    /// the round. A reply without a status key is logged and treated as success.
    /// </summary>
    protected void RestAPICallback(Hashtable returnData)
    {

        if (returnData.ContainsKey("status"))
        {
            //Game Server
            if ((int)returnData["status"] == (int)STATUS.INCORRECT_SIGN && uh == false)
            {
                // Returns right away; the resend reply comes back here through
                // RestAPICallbackServerTime.
                RestAPI.singleton.GetServerUnixTime(new RestAPIReturnCallback(this.RestAPICallbackServerTime));
                uh = true;
                return;
            }
            // On error the status stays unchanged, so the stage waits behind the error screen.
            if ((int)returnData["status"] != (int)STATUS.SUCCESS)
            {
                GameManager.loadingScreen.Error((STATUS)((int)returnData["status"]), "GSM115GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
                return;
            }
        }
        else
        {
            Debug.Log("returnData[\"status\"] = null");
        }
        // Success resets the retry guard and the saved item list, so the next round starts clean.
        uh = false;
        usedItemListForTryAgainFaildAuth.Clear();

        this.status = StageStatus.Finished;                    
        this.danceSignTerm = 0;

        if ((int)returnData["protocol"] == (int)ProtocolType.gp7)
        {
        }        
    }

}
