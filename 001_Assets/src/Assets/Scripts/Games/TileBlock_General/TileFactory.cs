/*
 * Runs a chain-popping tile board: it creates and recycles tile components, lets them drop into
 * empty cells each frame, maps the pointer to a tile, and turns popped chains into score, sound,
 * particles and special items. Tiles live in one flat list indexed x + y * tileNumX, with an extra
 * spawn row at y = tileNumY above the visible board. Pop and FeverPop empty or recolour cells and
 * set falling, and Update then calls FallingProcess each frame until no visible cell is empty. In
 * fever mode FeverFlip starts a scale animation, and at its midpoint Update calls SetFeverTiles,
 * which repaints the board from a 25-character mask chosen by GetRandomPattern. Several counters
 * are static, so fever progress and item state are shared through the class rather than one
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// The constructor stores each new object in the static instance field, so GetInstance returns the
/// last constructed factory without searching the scene.
/// </summary>
public class TileFactory : MonoBehaviour
{
	[SerializeField]
	protected GameObject tilePrefab;
	
	/// <summary>
	/// Board width in cells; every index into tiles is x + y * tileNumX.
	/// </summary>
	public int tileNumX;
	/// <summary>
	/// Visible board height; the list holds one more row than this, used as the spawn row.
	/// </summary>
	public int tileNumY;
	
	/// <summary>
	/// While true, Update calls FallingProcess every frame; Pop sets it again after removing tiles.
	/// </summary>
	public bool falling = true;
	
	protected List<SequenceAnim> congratSigns;
	
	/// <summary>
	/// Row-major grid with y = 0 as the bottom row (tiles fall toward lower y); a null entry is an
	/// empty cell.
	/// </summary>
	protected List<Tile> tiles;
	/// <summary>
	/// Pool of popped tiles; TileAdd takes from the end before instantiating a new prefab.
	/// </summary>
	protected List<Tile> trashTiles;
	
	protected int poppedTileNum = 0;
	/// <summary>
	/// These four counters are only advanced on the guest path of Pop; each keeps its remainder
	/// after an item is made.
	/// </summary>
	protected int starItemChainNum = 0;
	protected int star4ItemChainNum = 0;
	protected int patternItemChainNum = 0;
	protected int coloringItemChainNum = 0;
	
	/// <summary>
	/// Statistics counters, advanced by MakeATileToSpecial, Pop, StartFeverMode, SetFeverTiles and
	/// FeverPop.
	/// </summary>
	public int Statics_patternItemShowed = 0;
	public int Statics_colorItemShowed = 0;
	public int Statics_x24ItemShowed = 0;
	
	public int Statics_ChainNumber = 0;
	public int Statics_ChainLength = 0;
	public int Statics_ChainLongest = 0;
	public int Statics_PerfectNumber = 0;
	public int Statics_PerfectComboMax = 0;
	public int Statics_FeverFlipNum = 0;
	public int Statics_FeverStartNum = 0;
	
	/// <summary>
	/// One counter per entry of inGameConditionInfoList, matched by index; Pop increments an entry
	/// whenever its chain condition holds.
	/// </summary>
	protected List<int> itemConditionChains;
	
	public PerfectSign perfectSign;
	
	[SerializeField]
	private PerfectFeverSign perfectFeverSign;
	
	/// <summary>
	/// Set in Awake when the player's exp is 0; GetRandomPattern clears it on first use and returns
	/// pattern code 0 that one time.
	/// </summary>
	public bool firstPlayEver = false;
	/// <summary>
	/// Mask table indexed by pattern code; each filled entry is 25 characters, character i deciding
	/// cell i of the 5x5 board in GetTileAsPattern.
	/// </summary>
	private List<string> patterns;
	protected TileFactory()
	{
		instance = this;
	}
	private	PANDAINFO activePandainfo;
	
	/// <summary>
	/// Builds the grid and mask table and resets per-game state; must run before any TileAdd or
	/// pattern lookup.
	/// </summary>
	private void Awake()
	{
		//tileInit
		tiles = new List<Tile>();
		// With tileNumX = 5 and tileNumY = 5 this allocates 30 null slots, the last five forming
		// the spawn row.
		for(int i=0; i<tileNumY+1; i++)
		{
			for(int j=0; j<tileNumX; j++)
			{
				tiles.Add(null);
			}
		}
		trashTiles = new List<Tile>();
		
		patterns = new List<string>();
		// 110 slots so that every code GetRandomPattern can return, up to 101, indexes inside the
		// list; codes never assigned stay empty.
		for(int i=0; i<110; i++)
		{
			patterns.Add(string.Empty);
		}
		//X
		patterns[00] = "1111110001100011000111111";
		patterns[18] = "0000011111100011111100000";
		patterns[17] = "0111001110011100111001110";
		
		//H
		patterns[12] = "1111110000111110000111111";
		
		//I
		patterns[03] = "1111111110111001100010000";
		patterns[13] = "0010001110111110111000100";
		
		//O
		patterns[16] = "1111111111110111111111111";
		
		//C
		patterns[01] = "1111110001111111000111111";
		patterns[23] = "1000111011101011101110001";
		patterns[08] = "1000111011111111101110001";
		
		//S
		patterns[22] = "1111111011110111101111111";
		patterns[02] = "0010001110111111111101010";
		patterns[24] = "0101011111111111010100000";
		
		// FEVER_01 : 10개 정도의 블럭을 건너 뛰는 상태
		patterns[25] = "1101110101011101010111011";
		patterns[20] = "1111111111010101111111111";
		patterns[10] = "1000011000101001001011111";
		patterns[07] = "0000011111110111111100000";
		patterns[05] = "1111101010010100101011111";
		patterns[26] = "0111011011100011101101110";
		
		// FEVER_02 : 15개 정도의 블럭을 건너뛰는 상태
		patterns[28] = "1111110101111111010111111";
		patterns[31] = "0101011111010101111101010";
		patterns[04] = "0010001110110110111000100";
		patterns[21] = "0111011111110001111101110";
		patterns[19] = "1111111111001001111111111";
		patterns[14] = "0111110111111111110111110";
		patterns[06] = "1111111111011101111111111";
		patterns[09] = "0111001110001000111001110";
		patterns[29] = "1111111011100011101111111";
		patterns[11] = "0010001110111110111001110";
		patterns[27] = "0010001110111110101001110";
		patterns[30] = "0010001100111010001100111";
		patterns[15] = "1111111111111111111111111";
		
		// FEVER_03 : 10개 연속 블럭에서는 건너 뛰는 일이 없는 상태
		patterns[33] = "0110001010010100101001100";
		patterns[34] = "0111000100001000010001110";
		patterns[35] = "0111000010011100100001110";
		patterns[36] = "0111001010010000101001110";
		patterns[37] = "0111001010010100101001110";
		patterns[32] = "0000011111100011111100000";
		patterns[50] = "1110010100111110010100111";
		patterns[100] = "0101001010111111010111111";
		patterns[70] = "1111100001111011010111111";
		patterns[80] = "1111110101111111000111111";
		patterns[90] = "1011111010100010101111101";
		
		patterns[42] = "1111110001111110000000000";
		patterns[51] = "0101010101100010101000100";
		patterns[71] = "0010001100101010011000100";
		patterns[81] = "1111110101101011111110101";
		patterns[91] = "0011000111001001111101110";
		patterns[101] = "0101010101111111010101010";
		
		// A player with no experience gets the fixed first pattern on the first GetRandomPattern
		// call.
		if(LCSocialPlatform.myUserInfo.exp == 0)
		{
			firstPlayEver = true;
		}
		falling = true;
		// Marks the first board fill, so TileAdd receives the initializing flag and Update applies
		// the cash-item effects once when the fill ends.
		initializingFalling = true;
		itemConditionChains = new List<int>();
		// Sized to match the condition list so Pop can index both with the same i.
		for(int i=0; i< DiscoPandaGamePlatform.inGameConditionInfoList.Count; i++)
		{
			itemConditionChains.Add(0);
		}
		
		// These are static, so they must be reset here or fever progress would carry over from an
		// earlier factory.
		feverFlipNum = 0;
		userControlEasyFever = 0;
		
		// Cached for FeverPopSound, which asks PandaChecker whether a panda-specific voice may
		// play.
		activePandainfo = PandaChecker.GetActivePandainfo(true);
	}
	
	protected bool isMutePopSound;
	
	/// <summary>
	/// Virtual so subclasses can extend it; the pop voice starts unmuted.
	/// </summary>
	protected virtual void Start()
	{
		isMutePopSound = false;
	}
	
	/// <summary>
	/// Chooses which axis Update squashes during the fever flip: 0 scales X, anything else scales
	/// Y.
	/// </summary>
	private int flipAngle; // 0: vertical, 1: horizontal
	
	/// <summary>
	/// SetFeverTiles rerolls until the new pattern differs from this one, so the same mask does not
	/// appear twice in a row.
	/// </summary>
	protected TilePattern lastPattern = TilePattern.Triangle5;
	
	protected bool tutorialing = false;
	public TutorialFinger tutorialFinger;
	private int lastTutorialTiles = 0;
	/// <summary>
	/// True until the first FallingProcess pass reports a full board.
	/// </summary>
	protected bool initializingFalling = true;
	
	/// <summary>
	/// Counts every TileAdd call; dividing by 5 gives the colour the simple-colour item assigns, so
	/// tiles 0–4 get type 0, tiles 5–9 type 1, and so on.
	/// </summary>
	private int totalTileAddCount = 0;
	
	/// <summary>
	/// Interval between automatic pops in TileAutoBlow; it shrinks by 10 percent after each pop, so
	/// 0.25 s, 0.225 s, 0.2025 s and so on.
	/// </summary>
	private float autoTileBlowTimer = 0.25f;
	private float autoTileBlowTimerMax = 0.25f;
	/// <summary>
	/// Number of automatic pops so far; modulo 25 it also selects the next target cell and the
	/// moments when the spawn row is refilled.
	/// </summary>
	private int autoTileBlowCounter = 0;
	
	/// <summary>
	/// Starts at the 0.5 s threshold so the first ItemsAutoBlow call that gets past its checks pops
	/// at once.
	/// </summary>
	private float autoBlowTimer = 0.5f;
	
	public ParticleManager popCongrat3Man;
	public ParticleManager popCongrat4Man;
	public ParticleManager popCongratNormalMan;
	public ParticleManager popCongratPerfectMan;
	public ParticleManager popCongratFeverMan;
	
	public GameObject perfectParticleFBXPrefab;
	public GameObject normalParticleFBXPrefab;
	
	protected int feverSetCount;
	/// <summary>
	/// First-in first-out queue of saved tiles; FallingProcess hands them to new tiles in the spawn
	/// row.
	/// </summary>
	private List<TileSave> tileSavesForRevival = null;
	/// <summary>
	/// Snapshot of the board taken in StartFeverMode and restored cell by cell in SetFeverTiles
	/// when fever ends.
	/// </summary>
	protected List<TileSave> tileSavesForFever;
	/// <summary>
	/// Code of the current fever pattern; FeverPop uses code + 1 as the id in the fever
	/// perfect-score table.
	/// </summary>
	protected static int feverPatternNumber = -1;
	/// <summary>
	/// Colour painted on the pattern cells of the current flip; FeverPop compares the chain's
	/// colour with it.
	/// </summary>
	protected static int feverPatternColor = -1;
	
	protected static int userControlEasyFever = 0;
	protected static int easyFeverNum = 0;
	/// <summary>
	/// Number of fever flips in the current fever; GetRandomPattern and FeverPopSound switch
	/// behaviour on it.
	/// </summary>
	protected static int feverFlipNum = 0;
	
	/// <summary>
	/// Incremented each time SetFeverTiles runs outside fever; it raises the difficulty level in
	/// GetRandomPattern.
	/// </summary>
	private int feverEnterCount = 0;
	protected float nonPerfectChainNum;
	protected float easyPerfectChainNum;
	protected static TileFactory instance;

	/// <summary>
	/// Minimal copy of a tile's colour and special kind, used for the revival queue and the fever
	/// snapshot.
	/// </summary>
	public struct TileSave
	{
		public Tile.Type type;
		public SpecialType spType;
	}
	
	/// <summary>
	/// Drives the refill and the fever flip animation; the flip runs even while tiles are still
	/// falling.
	/// </summary>
	private void Update () 
	{
		if(falling)
		{
			// FallingProcess returns true only when no visible cell was empty during this pass.
			if(FallingProcess())
			{
				falling = false;
				// Runs only once, after the first complete fill; the hidden-pet item takes
				// precedence over simple colour.
				if(initializingFalling)
				{
					initializingFalling = false;
					
					// hide hidden tile by default
					if(GameManager.cashItemHiddenPetUsed != 0)
					{
						GameManager.cashItemHiddenPet = 0;
						
						// show pet image
						PetImageShower.GetInstance().ShowPetImage(CashItemID.HiddenPet);
					}
					else if(GameManager.cashItemSimpleColorUsed != 0)
					{
						// Uses up 5 from the simple-colour count, clamped so it never goes below
						// zero.
						GameManager.cashItemSimpleColor -= 5;
						GameManager.cashItemSimpleColor = Mathf.Max(0, GameManager.cashItemSimpleColor);
						
						// show pet image
						PetImageShower.GetInstance().ShowPetImage(CashItemID.SimpleColor);
					}
				}
			}
		}
		
		// feverFlipping counts down from 1 to 0 at 8 per second, so a flip lasts about 0.125 s; -1
		// means no flip is running.
		if(feverFlipping != -1)
		{
			// Detects the frame that crosses 0.5, when the tiles are edge-on with zero scale, so
			// the recolour is never seen; for example 0.55 with a 0.016 s frame drops to 0.422 and
			// triggers once.
			if(feverFlipping > 0.5f && feverFlipping - Time.deltaTime * 8 <= 0.5f)
			{
				SetFeverTiles();
			}
			
			feverFlipping -= Time.deltaTime * 8;
			if(feverFlipping > 0)
			{
				foreach(Tile tile in tiles)
				{
					if(tile)
					{
						if(flipAngle == 0)
						{
							// |2f - 1| goes from 1 down to 0 at the midpoint and back to 1, giving
							// the flip effect.
							tile.transform.localScale = new Vector3(Mathf.Abs(feverFlipping*2 - 1), 1, 1);
						}
						else
						{
							tile.transform.localScale = new Vector3(1, Mathf.Abs(feverFlipping*2 - 1), 1);
						}
					}
				}
			}
			else
			{
				// Restores full scale on every tile once the flip ends, since the last frame may
				// have left a partial scale.
				foreach(Tile tile in tiles)
				{
					if(tile)
					{
						tile.transform.localScale = new Vector3(1, 1, 1);
					}
				}
				feverFlipping = -1;
			}
		}
	}
	
	/// <summary>
	/// Runs one step of gravity: it may spawn tiles in the spawn row, then moves each tile with an
	/// empty cell below it down by one row.
	/// </summary>
	private bool FallingProcess()
	{
		bool falled = true;
		
		// Spawning happens while no automatic pop has occurred, or during automatic popping only
		// when 25 pops have completed and perfect counts remain.
		if((autoTileBlowCounter == 0) || ((perfectSign.perfectCounter != 0) && ((autoTileBlowCounter % 25) == 0)))
		{
			for(int x=0; x<tileNumX; x++)
			{
				// A column gets a new spawn tile only when both its top visible cell and its spawn
				// cell are empty, so at most one tile waits above each column.
				if(tiles[x + (tileNumY - 1) * tileNumX] == null && tiles[x + tileNumY * tileNumX] == null)
				{
					var newTile = TileAdd(x, tileNumY, initializingFalling);
					
					// create tile by popped tile info
					if(TimerGage.GetInstance().TimePassed(-4.0f) == false && tileSavesForRevival != null && tileSavesForRevival.Count > 0)
					{
						newTile.SetType(tileSavesForRevival[0].type, tileSavesForRevival[0].spType, true);
						
						tileSavesForRevival.RemoveAt(0);
						
						// Forces another pass so the restored tile falls before the fill is
						// reported complete.
						falled = false;
					}
				}
			}
		}
		
		// Each tile moves at most one row per call, so a column with several gaps takes several
		// frames to settle.
		for(int y=0; y<tileNumY; y++)
		{
			for(int x=0; x<tileNumX; x++)
			{
				if(GetTileAt(x,y) == null)
				{
					// Selected tiles and tiles still animating a fall are left in place; the empty
					// cell keeps the pass from finishing.
					if(GetTileAt(x,y+1) != null && !GetTileAt(x,y+1).selected && !GetTileAt(x,y+1).falling)
					{
						SetTileAt(x, y, GetTileAt(x,y+1));
						SetTileAt(x, y+1, null);
						GetTileAt(x,y).Fall(x, y, TileBoundary.GetPosition(x, y, tileNumX, tileNumY));
					}
					// Any empty visible cell means the fill is not done, whether or not a tile
					// could move into it this pass.
					falled = false;
				}
			}
		}
		
		return falled;
	}
	
	public void TileInitialize()
	{
	}
	
	/// <summary>
	/// Tutorial 0 lays out a full 5x5 board in fixed colours; tutorials 2 and 3 put tiles in row 5,
	/// which is the spawn row when tileNumY is 5, so they drop in through FallingProcess.
	/// </summary>
	public void TileInitializeTutorial(int tutorialNum)
	{
		tutorialing = true;
		if(tutorialNum == 0)
		{
			TileAdd(0, 0, false, Tile.Type.Normal4);
			TileAdd(0, 1, false, Tile.Type.Normal5);
			TileAdd(0, 2, false, Tile.Type.Normal3);
			TileAdd(0, 3, false, Tile.Type.Normal1);
			TileAdd(0, 4, false, Tile.Type.Normal5);
			
			TileAdd(1, 0, false, Tile.Type.Normal3);
			TileAdd(1, 1, false, Tile.Type.Normal5);
			TileAdd(1, 2, false, Tile.Type.Normal1);
			TileAdd(1, 3, false, Tile.Type.Normal2);
			TileAdd(1, 4, false, Tile.Type.Normal1);
			
			TileAdd(2, 0, false, Tile.Type.Normal3);
			TileAdd(2, 1, false, Tile.Type.Normal1);
			TileAdd(2, 2, false, Tile.Type.Normal2);
			TileAdd(2, 3, false, Tile.Type.Normal4);
			TileAdd(2, 4, false, Tile.Type.Normal3);
			
			TileAdd(3, 0, false, Tile.Type.Normal4);
			TileAdd(3, 1, false, Tile.Type.Normal2);
			TileAdd(3, 2, false, Tile.Type.Normal5);
			TileAdd(3, 3, false, Tile.Type.Normal4);
			TileAdd(3, 4, false, Tile.Type.Normal5);
			
			TileAdd(4, 0, false, Tile.Type.Normal3);
			TileAdd(4, 1, false, Tile.Type.Normal1);
			TileAdd(4, 2, false, Tile.Type.Normal5);
			TileAdd(4, 3, false, Tile.Type.Normal3);
			TileAdd(4, 4, false, Tile.Type.Normal2);
		}
		else if(tutorialNum == 2)
		{
			TileAdd(2, 5, false, Tile.Type.Normal1);
			TileAdd(3, 5, false, Tile.Type.Normal1);
		}
		else if(tutorialNum == 3)
		{
			TileAdd(1, 5, false, Tile.Type.Normal5);
			TileAdd(2, 5, false, Tile.Type.Normal5);
			TileAdd(3, 5, false, Tile.Type.Normal5);
		}
	}
	
	/// <summary>
	/// Highlights the cells the player must chain in the given tutorial step and feeds their
	/// indices to the finger guide in the order it should trace them.
	/// </summary>
	public void SetTutorialTiles(int tutorialNum)
	{
		// While falling, cells may be empty or moving, so the step is skipped and retried on a
		// later call.
		if(falling)
		{
			return;
		}
		if(tutorialNum == 1)
		{
			tiles[2 + 3 * tileNumX].SetTutorialTile(true);
			tiles[3 + 3 * tileNumX].SetTutorialTile(true);
			// The finger path is rebuilt only when the step changes, so calling this every frame
			// does not restart it.
			if(lastTutorialTiles != tutorialNum)
			{
				tutorialFinger.Clear();
				tutorialFinger.Add(2 + 3 * tileNumX);
				tutorialFinger.Add(3 + 3 * tileNumX);
			}
		}
		else if(tutorialNum == 2)
		{
			tiles[1 + 3 * tileNumX].SetTutorialTile(true);
			tiles[2 + 2 * tileNumX].SetTutorialTile(true);
			tiles[3 + 1 * tileNumX].SetTutorialTile(true);
			if(lastTutorialTiles != tutorialNum)
			{
				tutorialFinger.Clear();
				tutorialFinger.Add(1 + 3 * tileNumX);
				tutorialFinger.Add(2 + 2 * tileNumX);
				tutorialFinger.Add(3 + 1 * tileNumX);
			}
		}
		else if(tutorialNum == 3)
		{
			tiles[0 + 3 * tileNumX].SetTutorialTile(true);
			tiles[1 + 3 * tileNumX].SetTutorialTile(true);
			tiles[2 + 3 * tileNumX].SetTutorialTile(true);
			tiles[3 + 3 * tileNumX].SetTutorialTile(true);
			
			tiles[1 + 2 * tileNumX].SetTutorialTile(true);
			tiles[2 + 1 * tileNumX].SetTutorialTile(true);
			if(lastTutorialTiles != tutorialNum)
			{
				tutorialFinger.Clear();
				
				tutorialFinger.Add(3 + 3 * tileNumX);
				tutorialFinger.Add(2 + 3 * tileNumX);
				tutorialFinger.Add(1 + 3 * tileNumX);
				tutorialFinger.Add(0 + 3 * tileNumX);
				
				tutorialFinger.Add(1 + 2 * tileNumX);
				tutorialFinger.Add(2 + 1 * tileNumX);
			}
		}
		else if(tutorialNum == 4)
		{
			tiles[0 + 3 * tileNumX].SetTutorialTile(true);
			tiles[1 + 3 * tileNumX].SetTutorialTile(true);
			tiles[2 + 3 * tileNumX].SetTutorialTile(true);
			tiles[3 + 3 * tileNumX].SetTutorialTile(true);
			tiles[4 + 3 * tileNumX].SetTutorialTile(true);
			
			tiles[0 + 1 * tileNumX].SetTutorialTile(true);
			tiles[1 + 1 * tileNumX].SetTutorialTile(true);
			tiles[2 + 1 * tileNumX].SetTutorialTile(true);
			tiles[3 + 1 * tileNumX].SetTutorialTile(true);
			tiles[4 + 1 * tileNumX].SetTutorialTile(true);
			
			tiles[0 + 2 * tileNumX].SetTutorialTile(true);
			tiles[4 + 2 * tileNumX].SetTutorialTile(true);
			
			if(lastTutorialTiles != tutorialNum)
			{
				tutorialFinger.Clear();
				
				tutorialFinger.Add(0 + 3 * tileNumX);
				tutorialFinger.Add(1 + 3 * tileNumX);
				tutorialFinger.Add(2 + 3 * tileNumX);
				tutorialFinger.Add(3 + 3 * tileNumX);
				tutorialFinger.Add(4 + 3 * tileNumX);
				
				tutorialFinger.Add(4 + 2 * tileNumX);
				
				tutorialFinger.Add(4 + 1 * tileNumX);
				tutorialFinger.Add(3 + 1 * tileNumX);
				tutorialFinger.Add(2 + 1 * tileNumX);
				tutorialFinger.Add(1 + 1 * tileNumX);
				tutorialFinger.Add(0 + 1 * tileNumX);
				
				tutorialFinger.Add(0 + 2 * tileNumX);
			}
		}
		else if(tutorialNum == 5)
		{
			// clear
			tiles[0 + 3 * tileNumX].SetTutorialTile(false);
			tiles[1 + 3 * tileNumX].SetTutorialTile(false);
			tiles[2 + 3 * tileNumX].SetTutorialTile(false);
			tiles[3 + 3 * tileNumX].SetTutorialTile(false);
			tiles[4 + 3 * tileNumX].SetTutorialTile(false);
			
			tiles[0 + 1 * tileNumX].SetTutorialTile(false);
			tiles[1 + 1 * tileNumX].SetTutorialTile(false);
			tiles[2 + 1 * tileNumX].SetTutorialTile(false);
			tiles[3 + 1 * tileNumX].SetTutorialTile(false);
			tiles[4 + 1 * tileNumX].SetTutorialTile(false);
			
			tiles[0 + 2 * tileNumX].SetTutorialTile(false);
			tiles[4 + 2 * tileNumX].SetTutorialTile(false);
			
			if(lastTutorialTiles != tutorialNum)
			{
				tutorialFinger.Clear();
			}
		}
		
		lastTutorialTiles = tutorialNum;
	}
	
	/// <summary>
	/// Takes a tile from the pool or instantiates the prefab, resets it, places it at cell (x, y)
	/// and writes it into the grid, overwriting whatever was there.
	/// </summary>
	protected virtual Tile TileAdd(int x, int y, bool initializingStage = false, Tile.Type type = Tile.Type.NormalRandom, SpecialType spType = SpecialType.None)
	{
		Tile newTile;
		if(trashTiles.Count == 0)
		{
			newTile = (Instantiate(tilePrefab) as GameObject).GetComponent<Tile>();
			newTile.Reset();
		}
		else
		{
			newTile = trashTiles[trashTiles.Count-1];
			trashTiles.RemoveAt(trashTiles.Count-1);
			newTile.Reset();
		}
		
		newTile.transform.position = TileBoundary.GetPosition(x, y, tileNumX, tileNumY);
		newTile.meshObject.transform.localScale = new Vector3(2.5f,2.5f,1.0f);
		
		newTile.xPos = x;
		newTile.yPos = y;
		
		// On the first fill with the simple-colour item, the n-th added tile gets type n / 5 while
		// that is below the item count; for a count of 2, tiles 0–9 get types 0 and 1 and later
		// tiles get the requested type.
		if(initializingStage && GameManager.cashItemSimpleColor > 0)
		{
			int count = totalTileAddCount/5;
			
			if(count < GameManager.cashItemSimpleColor)
			{
				newTile.SetType((Tile.Type)count, spType, false, initializingStage, false);
			}
			else
			{
				newTile.SetType(type, spType, true, initializingStage, false);
			}
		}
		else
		{
			newTile.SetType(type, spType, true, initializingStage, false);
		}
		
		tiles[x + y * tileNumX] = newTile;
		
		newTile.enabled = true;
		
		totalTileAddCount++;
		
		return newTile;
	}
	
	/// <summary>
	/// Returns null for coordinates outside the grid instead of throwing, so neighbour scans can
	/// probe past the edges; the spawn row counts as inside.
	/// </summary>
	protected Tile GetTileAt(int x, int y)
	{
		if(x < 0 || x >= tileNumX || y<0 || y>=tileNumY+1)
		{
			return null;
		}
		return tiles[x + y * tileNumX];
	}
	
	/// <summary>
	/// Writes without a range check; callers pass coordinates already known to be in the grid.
	/// </summary>
	private void SetTileAt(int x, int y, Tile tile)
	{
		tiles[x + y * tileNumX] = tile;
	}
	
	/// <summary>
	/// Intersects the pointer ray with the z = 0 plane, converts the hit point to grid coordinates,
	/// and returns the tile there, or null when the pointer misses.
	/// </summary>
	public virtual Tile GetTileOnMouse(bool easySelect)
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// Moves along the ray until z reaches 0: origin - direction * (origin.z / direction.z).
		Vector3 point = ray.origin - ray.direction * (ray.origin.z / ray.direction.z);
		float yOffset = 0;
		
		// Accepts points up to 2 world units outside the board bounds so a drag that slips past
		// the edge still hits an edge tile.
		if(point.x + 2 > TileBoundary.boundMin.x && point.y + 2 > TileBoundary.boundMin.y && point.x - 2 < TileBoundary.boundMax.x && point.y - 2 < TileBoundary.boundMax.y)
		{
			// For bounds from -5 to 5 and five columns, x = 1 gives (6 / 10) * 5 = 3, so column 3.
			float gridX = (point.x - TileBoundary.boundMin.x) / (TileBoundary.boundMax.x - TileBoundary.boundMin.x) * tileNumX;
			float gridY = (point.y + yOffset - TileBoundary.boundMin.y) / (TileBoundary.boundMax.y - TileBoundary.boundMin.y) * tileNumY;
			
			bool outOfBoard = false;
			// Points outside the 5x5 cell range are clamped to the nearest edge cell below and
			// always return that cell.
			if(gridX < 0 || gridX >= 5 || gridY < 0 || gridY >= 5)
			{
				outOfBoard = true;
			}
			
			int tileX = (int)gridX;
			int tileY = (int)gridY;
			if(tileX <= -1)
			{
				tileX = 0;
			}
			else if(tileX >= 5)
			{
				tileX = 4;
			}
			if(tileY <= -1)
			{
				tileY = 0;
			}
			else if(tileY >= 5)
			{
				tileY = 4;
			}
			
			// In easy mode, or off the board, the whole square cell counts; otherwise only a
			// circle of half the smaller tile dimension around the centre does, which makes
			// diagonal drags less likely to catch a corner neighbour.
			if(easySelect || outOfBoard)
			{
				return tiles[tileX + tileY * tileNumX];
			}
			
			Vector3 tileCenter = TileBoundary.GetPosition(tileX, tileY, tileNumX, tileNumY);
			Vector3 offset = point - tileCenter;
			offset.z = 0;
			float distance = offset.magnitude;
			Vector3 tileScale = TileBoundary.GetScale(tileNumX, tileNumY);
			if(distance < Mathf.Min(tileScale.x, tileScale.y) * 0.5f)
			{
				return GetTileAt(tileX, tileY);
			}
		}
		return null;
	}
	
	/// <summary>
	/// Plays the pattern-change sound, restarts the flip at 1, and deselects every tile so a chain
	/// in progress does not survive the recolour.
	/// </summary>
	public void FeverFlip()
	{
		if(AudioPlayer.GetInstance())
		{
			AudioPlayer.GetInstance().PlaySoundFile("Game_Fevermode_patternchange");
		}
		feverFlipping = 1;
		foreach(Tile tile in tiles)
		{
			if(tile)
			{
				tile.Unselected();
			}
		}
	}
	
	
	/// <summary>
	/// True while perfect counts remain, while any tile on the board is special, or while the
	/// revival queue still holds a special tile.
	/// </summary>
	public bool IsAnyLastDanceThere()
	{
		if(perfectSign.perfectCounter > 0)
		{
			return true;
		}
		foreach(Tile tile in tiles)
		{
			if(tile == null)
			{
				continue;
			}
			if(tile.spType != SpecialType.None)
			{
				return true;
			}
		}
		if(tileSavesForRevival != null)
		{
			foreach(TileSave save in tileSavesForRevival)
			{
				if(save.spType != SpecialType.None)
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Pops one tile every interval for each remaining perfect count; returns true once the count
	/// is zero.
	/// </summary>
	public bool TileAutoBlow()
	{
		if(perfectSign.perfectCounter == 0)
		{
			return true;
		}
		// After every 25 pops the board has been cleared, so it waits until the refill spawned by
		// FallingProcess finishes.
		if(falling && autoTileBlowCounter % 25 == 0)
		{
			return false;
		}
		
		autoTileBlowTimer += Time.deltaTime;
		if(autoTileBlowTimer >= autoTileBlowTimerMax)
		{
			autoTileBlowTimer -= autoTileBlowTimerMax;
			autoTileBlowTimerMax *= 0.9f;
			
			foreach(Tile t in tiles)
			{
				// With five columns, count 0 hits (0,4), count 4 hits (4,4) and count 5 hits
				// (0,3), so pops sweep the top row left to right and then move down.
				if(t && autoTileBlowCounter % 25 == t.xPos + (4-t.yPos) * tileNumX)
				{
					List<Tile> tmpList = new List<Tile>();
					tmpList.Add(t);
					
					int popScoreBonus = 0;
					perfectSign.AddPerfectCounter(-1);
					autoTileBlowCounter++;
					
					// The last matching entry wins, and an entry for 50 perfects also applies to
					// every pop after the 50th.
					foreach(PERFECTBONUSINFO bonusInfo in DiscoPandaGamePlatform.perfectBonusData)
					{
						if(bonusInfo.numOfPerfect == autoTileBlowCounter || (bonusInfo.numOfPerfect == 50 && autoTileBlowCounter >= 50))
						{
							popScoreBonus = bonusInfo.bonusScore;
						}
					}
					
					// Guests get a fixed 300 per automatic pop instead of the table bonus.
					if(GameManager.guestLoggedin)
					{
						Pop(tmpList, true, true, 300);
					}
					else
					{
						Pop(tmpList, true, true, popScoreBonus);
					}
					// Started at once so the emptied cell begins refilling in the same frame.
					FallingProcess();
					if(perfectSign.perfectCounter > 0)
					{
						return false;
					}
					
					break;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Final sequence that pops every special tile still on the board, one every 0.5 s; returns
	/// true only when a timed step finds none left.
	/// </summary>
	public bool ItemsAutoBlow()
	{
		// torturing routine to blow last dance effect
		if(FeverGage.GetInstance().IsInFeverMode())
		{
			// An active fever is ended and flipped back first; the following checks then wait for
			// the flip, the refill and any running special pop.
			FeverGage.GetInstance().FeverModeFinish(true);
			FeverFlip();
			return false;
		}
		if(feverFlipping != -1)
		{
			return false;
		}
		if(falling)
		{
			return false;
		}
		if(SpecialPopFactory.GetInstance().IsThereSpecialPop())
		{
			return false;
		}
		
		SpecialPopFactory.GetInstance().lastDance = true;
		autoBlowTimer += Time.deltaTime;
		if(autoBlowTimer >= 0.5f)
		{
			autoBlowTimer = 0;
			foreach(Tile t in tiles)
			{
				// Pops the first special tile in list order and waits for the next timed step
				// before looking for another.
				if(t && t.spType != SpecialType.None)
				{
					List<Tile> tmpList = new List<Tile>();
					tmpList.Add(t);
					
					Pop(tmpList, true, true);
					return false;
				}
			}
		}
		else
		{
			return false;
		}
		
		return true;
	}
	/// <summary>
	/// Counts tiles of one special kind, including any waiting in the spawn row.
	/// </summary>
	public int HowManySpecialBlocksAreActive(SpecialType st)
	{
		int count = 0;
		foreach(Tile tile in tiles)
		{
			if(tile != null && tile.spType == st)
			{
				count++;
			}
		}
		return count;
	}
	/// <summary>
	/// Counts tiles with any special kind, including any waiting in the spawn row.
	/// </summary>
	public int HowManySpecialBlocksAreActive()
	{
		int count = 0;
		foreach(Tile tile in tiles)
		{
			if(tile != null && tile.spType != SpecialType.None)
			{
				count++;
			}
		}
		return count;
	}
	
	
	
	/// <summary>
	/// Converts the special kind to the item id used in the condition list; kinds not listed keep
	/// string.Empty.
	/// </summary>
	public bool IsThereTooManySpecialBlock(SpecialType tileType)
	{
		// change special type to string for use IsThereTooManySpecialBlock(string)
		string str = string.Empty;
		
		switch(tileType)
		{
		case SpecialType.Pattern:
			str = "pattern";
			break;
		case SpecialType.TypeBomb:
			str = "color";
			break;
		case SpecialType.Star:
			str = "x2";
			break;
		case SpecialType.StarX4:
			str = "x4";
			break;
		case SpecialType.PatternHalf:
			str = "patternhalf";
			break;
		case SpecialType.TypeBombHalf:
			str = "colorhalf";
			break;
		}
		
		return IsThereTooManySpecialBlock(str);
	}
	
	/// <summary>
	/// Finds the first "limit" condition for this item id; too many means that kind has reached its
	/// limit or six specials of any kind are on the board.
	/// </summary>
	public bool IsThereTooManySpecialBlock(string itemId)
	{
		SpecialType tileType = SpecialType.None;
		// The default is only used if a matching entry fails to set a known kind, in which case
		// the method returns false anyway.
		int limitCount = 25;
		for(int i=0; i<DiscoPandaGamePlatform.inGameConditionInfoList.Count; i++)
		{
			INGAMECONTIDITIONINFO info = DiscoPandaGamePlatform.inGameConditionInfoList[i];
			if(info.conditionType == "limit" && info.itemId == itemId)
			{
				limitCount = info.count;
				if(info.itemId == "pattern")
				{
					tileType = SpecialType.Pattern;
				}
				else if(info.itemId == "color")
				{
					tileType = SpecialType.TypeBomb;
				}
				else if(info.itemId == "x2")
				{
					tileType = SpecialType.Star;
				}
				else if(info.itemId == "x4")
				{
					tileType = SpecialType.StarX4;
				}
				else if(info.itemId == "patternhalf")
				{
					tileType = SpecialType.PatternHalf;
				}
				else if(info.itemId == "colorhalf")
				{
					tileType = SpecialType.TypeBombHalf;
				}
				break;
			}
		}
		
		// Without a limit entry for a known item id, no cap applies, not even the total of six.
		if(tileType == SpecialType.None)
		{
			return false;
		}
		
		// For example, with a limit of 2 and two pattern tiles already on the board, another
		// pattern item is refused.
		if(HowManySpecialBlocksAreActive(tileType) >= limitCount || HowManySpecialBlocksAreActive() >= 6)
		{
			return true;
		}
		
		return false;
		
	}
	
	/// <summary>
	/// Compares strictly: Lager is greater-than, Smaller is less-than, Equal is equality; any other
	/// operator yields false, so chain 5 with Lager 4 is true.
	/// </summary>
	public static bool IsItemChainConditionTrue(int chain, OPERATOR operat, int compareValue)
	{
		if(operat == OPERATOR.Lager)
		{
			if(chain > compareValue)
			{
				return true;
			}
		}
		else if(operat == OPERATOR.Smaller)
		{
			if(chain < compareValue)
			{
				return true;
			}
		}
		else if(operat == OPERATOR.Equal)
		{
			if(chain == compareValue)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Resolves a selected chain or item hit: removes the tiles, counts item conditions, awards
	/// score, plays sounds and starts the refill; returns whether the chain was perfect.
	/// </summary>
	public bool Pop(List<Tile> selectedTiles, bool byItem = true, bool lastDance = false,int fixedScore = -1)
	{
		// Chain statistics count only player chains of two or more tiles.
		if(!byItem && selectedTiles != null && selectedTiles.Count > 1)
		{
			Statics_ChainNumber++;
			Statics_ChainLength += selectedTiles.Count;
			if(selectedTiles.Count > Statics_ChainLongest)
			{
				Statics_ChainLongest = selectedTiles.Count;
			}
		}
		
		// In fever every pop is handled by FeverPop and none of the steps below run.
		if(FeverGage.GetInstance().IsInFeverMode())
		{
			return FeverPop(selectedTiles, byItem);
		}
		
		// Walks backwards so removals do not shift unvisited indices; nulls are dropped, and item
		// hits on empty-typed tiles are dropped outside the last dance. The caller's list is
		// changed in place.
		for(int i=selectedTiles.Count-1; i>=0 ; i--)
		{
			if(selectedTiles[i] != null)
			{
				if(!lastDance && byItem && selectedTiles[i].type == Tile.Type.None)
				{
					selectedTiles.RemoveAt(i);
					continue;
				}
			}
			else
			{
				selectedTiles.RemoveAt(i);
			}
		}
		if(selectedTiles.Count == 0)
		{
			return false;
		}
		
		bool perfectChain = false;
		// IsPerfectChain may append extra tiles to the list through the easy-perfect item, so the
		// count can grow here.
		if(!byItem && selectedTiles.Count > 1)
		{
			perfectChain = IsPerfectChain(selectedTiles);
		}
		if(selectedTiles.Count < 3)
		{
			perfectChain = false;
		}
		
		// Score popups appear at the last tile of the chain, read before the tiles are popped.
		Vector3 rePos = selectedTiles[selectedTiles.Count-1].transform.position;
		foreach(Tile t in selectedTiles)
		{
			// Clears the cell, disables the tile, starts its pop animation with the chain length
			// (0 for item hits), and returns it to the pool.
			tiles[t.xPos + t.yPos * tileNumX] = null;
			t.enabled = false;
			if(!byItem)
			{
				t.Pop(selectedTiles.Count);
			}
			else
			{
				t.Pop(0);
			}
			trashTiles.Add(t);
			poppedTileNum++;
		}
		// Item creation only follows player chains, not item or automatic pops.
		if(!byItem)
		{
			string itemId;
			for(int i=0; i<DiscoPandaGamePlatform.inGameConditionInfoList.Count; i++)
			{
				INGAMECONTIDITIONINFO info = DiscoPandaGamePlatform.inGameConditionInfoList[i];
				itemId = info.itemId;
				// "chain" conditions count any matching length; "perfect" conditions count only
				// matching perfect chains.
				if(info.conditionType == "chain" || (info.conditionType == "perfect" && perfectChain)) // check item-condition and generate item
				{
					if(IsItemChainConditionTrue(selectedTiles.Count, info.conditionOperator, info.conditionValue))
					{
						itemConditionChains[i]++;
						// The item appears when the counter equals info.count; nothing in this
						// class resets it after Awake, so later matches do not create another item
						// for that entry.
						if(itemConditionChains[i] == info.count)
						{
							// create item
							if(!IsThereTooManySpecialBlock(info.itemId))
							{
								if(itemId == "pattern")
								{
									MakeATileToSpecial(SpecialType.Pattern);
								}
								else if(itemId == "color")
								{
									MakeATileToSpecial(SpecialType.TypeBomb);
								}
								else if(itemId == "x2")
								{
									MakeATileToSpecial(SpecialType.Star);
								}
								else if(itemId == "x4")
								{
									MakeATileToSpecial(SpecialType.StarX4);
								}
								else if(itemId == "patternhalf")
								{
									MakeATileToSpecial(SpecialType.PatternHalf);
								}
								else if(itemId == "colorhalf")
								{
									MakeATileToSpecial(SpecialType.TypeBombHalf);
								}
							}
						}
					}
				}
			}
			
			// Guest play uses fixed thresholds instead of the condition list; subtracting the
			// threshold keeps extra progress, and one six-tile perfect chain can advance the
			// pattern, colour and x4 counters together.
			if(GameManager.guestLoggedin)
			{
				if(selectedTiles.Count >= 4 && perfectChain)
				{
					patternItemChainNum++;
					if(patternItemChainNum >= 5)
					{
						patternItemChainNum -= 5;
						MakeATileToSpecial(SpecialType.Pattern);
					}
				}
				
				if(selectedTiles.Count >= 6)
				{
					coloringItemChainNum++;
					if(coloringItemChainNum >= 3)
					{
						coloringItemChainNum -= 3;
						MakeATileToSpecial(SpecialType.TypeBomb);
					}
				}
				
				if(selectedTiles.Count == 4)
				{
					starItemChainNum++;
					if(starItemChainNum >= 3)
					{
						starItemChainNum -= 3;
						MakeATileToSpecial(SpecialType.Star);
					}
				}
				if(selectedTiles.Count == 6 && perfectChain)
				{
					star4ItemChainNum++;
					if(star4ItemChainNum >= 3)
					{
						star4ItemChainNum -= 3;
						MakeATileToSpecial(SpecialType.StarX4);
					}
				}
			}
		}
		
		// congratsign
		foreach(Tile t in selectedTiles)
		{
			StartCongratSign(t.xPos, t.yPos, false, perfectChain || lastDance, lastDance);
		}
		
		if(GameManager.guestLoggedin)
		{
			// Guest score is (int)(n * sqrt(n)) * 100: 4 tiles give 8 * 100 = 800, 5 tiles give 11
			// * 100 = 1100, doubled for a perfect chain.
			ScoreBar.GetInstance().NewScoreGot((int)(selectedTiles.Count * Mathf.Sqrt(selectedTiles.Count))*100, rePos);
			if(perfectChain)
			{
				ScoreBar.GetInstance().MultiplyScore(2);
			}
		}
		else
		{
			// -1 means no fixed score, so the platform chain-score table decides, and a perfect
			// chain then adds or multiplies by the configured bonus.
			if(fixedScore != -1)
			{
				ScoreBar.GetInstance().NewScoreGot(fixedScore, rePos);
			}
			else
			{
				ScoreBar.GetInstance().NewScoreGot(DiscoPandaGamePlatform.GetChainBasicScore(selectedTiles.Count), rePos);
				if(perfectChain)
				{
					if (DiscoPandaGamePlatform.NomalMode_PerfectOperator == OPERATOR.Plus)
					{
						ScoreBar.GetInstance().AddScore((int)DiscoPandaGamePlatform.NomalMode_PerfectScoreBonus);
					}
					else
					{
						ScoreBar.GetInstance().MultiplyScore(DiscoPandaGamePlatform.NomalMode_PerfectScoreBonus);
					}
					
					perfectSign.ShowPerfectSign(rePos);
				}
			}
		}
		
		if(AudioPlayer.GetInstance())
		{
			// The finish sound depends on chain length: more than 9 tiles is super long, fewer
			// than 4 short; the last dance always uses the super-long sound.
			if(!lastDance)
			{
				if(selectedTiles.Count > 9)
				{
					AudioPlayer.GetInstance().PlaySoundFile("Game_TabfinishSuperlong");
				}
				else if(selectedTiles.Count < 4)
				{
					AudioPlayer.GetInstance().PlaySoundFile("Game_TabFinishShort");
				}
				else
				{
					AudioPlayer.GetInstance().PlaySoundFile("Game_TabFinishLong");
				}
				
				if(!isMutePopSound)
				{
					// A voice follows 0.3 s later for chains of 5 or more, with higher thresholds
					// picking stronger lines and perfect chains using their own set.
					if(!perfectChain)
					{
						if(selectedTiles.Count >= 12)
						{
							AudioPlayer.GetInstance().PlaySoundFileDelayed(0.3f, "Game_voice_gooood");
						}
						else if(selectedTiles.Count >= 7)
						{
							AudioPlayer.GetInstance().PlaySoundFileDelayed(0.3f, "Game_voice_pangpang");
						}
						else if(selectedTiles.Count >= 5)
						{
							AudioPlayer.GetInstance().PlaySoundFileDelayed(0.3f, "Game_voice_pang");
						}
					}
					else
					{
						if(selectedTiles.Count >= 9)
						{
							AudioPlayer.GetInstance().PlaySoundFileDelayed(0.3f, "Game_voice_magnificient");
						}
						else if(selectedTiles.Count >= 7)
						{
							AudioPlayer.GetInstance().PlaySoundFileDelayed(0.3f, "Game_voice_assa");
						}
						else if(selectedTiles.Count >= 5)
						{
							AudioPlayer.GetInstance().PlaySoundFileDelayed(0.3f, "Game_voice_good");
						}
					}
				}
			}
			else
			{
				AudioPlayer.GetInstance().PlaySoundFile("Game_TabfinishSuperlong");
			}
		}
		
		// Starts the refill in the next Update.
		falling = true;
		
		return perfectChain;
	}
	
	/// <summary>
	/// Emits a pop particle 6 units back on z at the cell's position, keyed by the cell index;
	/// perfect pops use the four-manager, others the three-manager, in both fever and normal play.
	/// </summary>
	protected void StartCongratSign(int x, int y, bool fever, bool perfect, bool lastDance = false)
	{
		if(!fever)
		{
			if(perfect)
			{
				popCongrat4Man.EmitParticle(TileBoundary.GetPosition(x, y, tileNumX, tileNumY) + (new Vector3(0, 0, -6)), x + y * tileNumX);
			}
			else
			{
				popCongrat3Man.EmitParticle(TileBoundary.GetPosition(x, y, tileNumX, tileNumY) + (new Vector3(0, 0, -6)), x + y * tileNumX);
			}
		}
		else
		{
			if(perfect)
			{
				popCongrat4Man.EmitParticle(TileBoundary.GetPosition(x, y, tileNumX, tileNumY) + (new Vector3(0, 0, -6)), x + y * tileNumX);
			}
			else
			{
				popCongrat3Man.EmitParticle(TileBoundary.GetPosition(x, y, tileNumX, tileNumY) + (new Vector3(0, 0, -6)), x + y * tileNumX);
			}
		}
	}
	
	/// <summary>
	/// Spawns the perfect effect prefab facing back along y, plays its animation once at double
	/// speed and removes it when done.
	/// </summary>
	private void SetPerfectParticleFBX(int x, int y)
	{
		if (!perfectParticleFBXPrefab)
			return;
		
		Vector3 position = TileBoundary.GetPosition(x, y, tileNumX, tileNumY) + (new Vector3(0, 0, -6));
		Vector3 rotation = new Vector3(0, 180, 0);
		
		GameObject tile = Instantiate(perfectParticleFBXPrefab, position, Quaternion.Euler(rotation)) as GameObject;
		tile.animation.clip.wrapMode = WrapMode.Once;
		tile.animation["Take 001"].speed = 2.0f;
		StartCoroutine(DestroyParticleFBX(tile));
	}
	
	/// <summary>
	/// Same as the perfect effect but with the normal prefab at triple speed.
	/// </summary>
	private void SetNormalParticleFBX(int x, int y)
	{
		if (!normalParticleFBXPrefab)
			return;
		
		Vector3 position = TileBoundary.GetPosition(x, y, tileNumX, tileNumY) + (new Vector3(0, 0, -6));
		Vector3 rotation = new Vector3(0, 180, 0);
		
		GameObject tile = Instantiate(normalParticleFBXPrefab, position, Quaternion.Euler(rotation)) as GameObject;
		tile.animation.clip.wrapMode = WrapMode.Once;
		tile.animation["Take 001"].speed = 3.0f;
		StartCoroutine(DestroyParticleFBX(tile));
	}
	
	/// <summary>
	/// Polls each frame until the animation stops, then destroys the effect object.
	/// </summary>
	private IEnumerator DestroyParticleFBX(GameObject go)
	{
		if (go != null)
		{
			while (go.animation.isPlaying)
				yield return null;
			
			Destroy(go);
		}
	}
	
	/// <summary>
	/// Turns one random tile into the given special kind; NoChange keeps its colour.
	/// </summary>
	public void MakeATileToSpecial(SpecialType spType)
	{
		Tile targetTile = GetATileToBeSpecial();
		targetTile.SetType(Tile.Type.NoChange, spType);
		
		if(spType == SpecialType.Pattern || spType == SpecialType.PatternHalf)
		{
			Statics_patternItemShowed++;
		}
		if(spType == SpecialType.TypeBomb || spType == SpecialType.TypeBombHalf)
		{
			Statics_colorItemShowed++;
		}
		// Both star kinds share one statistics counter.
		if(spType == SpecialType.Star)
		{
			Statics_x24ItemShowed++;
		}
		if(spType == SpecialType.StarX4)
		{
			Statics_x24ItemShowed++;
		}
	}
	
	/// <summary>
	/// Makes up to 26 random picks among the first 25 cells and returns the first empty cell,
	/// filled with a new tile, or the first tile with no special kind.
	/// </summary>
	public Tile GetATileToBeSpecial()
	{
		int rand;
		Tile tile;
		
		for(int i=0; i<=25; i++)
		{
			rand = Random.Range(0, 25);
			tile = tiles[rand];
			if(tile == null)
			{
				// rand % 5 and rand / 5 give column and row when the board is five cells wide; for
				// example rand 13 is cell (3, 2).
				tile = TileAdd(rand % 5, rand / 5);
				return tile;
			}
			
			else if(tile.spType == SpecialType.None)
			{
				return tile;
			}
		}
		
		// If every pick lands on a special tile, it falls back to cell 0 whatever it holds.
		return tiles[0];
	}
	
	public void SaveTileForRevival(Tile tile)
	{
		SaveTileForRevival(tile.type, tile.spType);
	}
	
	/// <summary>
	/// Appends to the queue, created on first use; FallingProcess takes entries from the front.
	/// </summary>
	public void SaveTileForRevival(Tile.Type type, SpecialType spType)
	{
		if(tileSavesForRevival == null)
		{
			tileSavesForRevival = new List<TileSave>();
		}
		TileSave save;
		save.type = type;
		save.spType = spType;
		tileSavesForRevival.Add(save);
	}
	
	/// <summary>
	/// Fills every empty visible cell, snapshots the board for the return from fever, and starts
	/// the first flip.
	/// </summary>
	public void StartFeverMode()
	{
		perfectSign.ResetPerfectChain();
		Statics_FeverStartNum++;
		// Filling first ensures every visible cell has a save, so save i lines up with cell i when
		// SetFeverTiles restores them.
		for(int i=0; i<tileNumX*tileNumY; i++)
		{
			if(tiles[i] == null)
			{
				TileAdd(i % tileNumX, i / tileNumX);
			}
		}
		
		if(tileSavesForFever == null)
		{
			tileSavesForFever = new List<TileSave>();
		}
		foreach(Tile tile in tiles)
		{
			if(tile == null)
			{
				continue;
			}
			TileSave save;
			save.type = tile.type;
			save.spType = tile.spType;
			tileSavesForFever.Add(save);
		}
		
		feverSetCount = 0;
		FeverFlip();
	}
	
	protected float feverFlipping = -1;
	
	/// <summary>
	/// Chooses the next mask code, weighted by fever progress, difficulty level, the easy-fever
	/// item and the player's last ranked score, and casts it to TilePattern.
	/// </summary>
	public virtual TilePattern GetRandomPattern()
	{
		int code = 0;
		
		if(GetInstance().firstPlayEver)
		{
			GetInstance().firstPlayEver = false;
			code = 0;
		}
		else if(FeverGage.GetInstance().IsInFeverMode())
		{
			// Fever flips 7 to 11 always use codes 33 to 37 in order.
			if(feverFlipNum == 7)
			{
				code = 33;
			}
			else if(feverFlipNum == 8)
			{
				code = 34;
			}
			else if(feverFlipNum == 9)
			{
				code = 35;
			}
			else if(feverFlipNum == 10)
			{
				code = 36;
			}
			else if(feverFlipNum == 11)
			{
				code = 37;
			}
			else if(GameManager.cashItemEasyFever > 0 && feverFlipNum <= 5)
			{
				Debug.Log(GameManager.cashItemEasyFever + " / " + feverFlipNum);
				PetImageShower.GetInstance().ShowPetImage(CashItemID.EasyFever);
				
				code = Random.Range(0, 3);
				switch(code)
				{
				case 0:
					code = 32;
					break;
				case 1:
					code = 32;
					break;
				default:
					code = 10;
					break;
				}
				
				GameManager.cashItemEasyFever--;
			}
			else
			{
				// Level is the fever entry count plus 1, 2 or 3 once the flip count reaches 12, 17
				// or 22; for example one earlier fever and flip 13 give level 2.
				int level = 0;
				level += feverEnterCount;
				if(feverFlipNum >= 12 && feverFlipNum < 17)
				{
					level += 1;
				}
				else if(feverFlipNum >= 17 && feverFlipNum < 22)
				{
					level += 2;
				}
				else if(feverFlipNum >= 22)
				{
					level += 3;
				}
				if(level <= 1)
				{
					// Integer Random.Range excludes the maximum, so (15, 19) gives 15 to 18 and
					// (70, 72) gives 70 or 71.
					if(Random.value < 0.65f)
					{
						code = Random.Range(15, 19);
					}
					else
					{
						code = Random.Range(70, 72);
					}
				}
				else if(level <= 2)
				{
					if(Random.value < 0.65f)
					{
						code = Random.Range(19, 23);
					}
					else
					{
						code = Random.Range(80, 82);
					}
				}
				else if(level <= 3)
				{
					if(Random.value < 0.65f)
					{
						code = Random.Range(23, 27);
					}
					else
					{
						code = Random.Range(90, 92);
					}
				}
				else
				{
					if(Random.value < 0.70f)
					{
						code = Random.Range(27, 32);
					}
					else
					{
						code = Random.Range(100, 102);
					}
					
				}
				// 랜덤 모드
				if(Random.value < 0.4f)
				{
					// Overrides the tiered choice 40 percent of the time with one of codes 0 to
					// 14.
					code = Random.Range(0, 15);
				}
				
				
			}
		}
		else
		{
			// Outside fever, 70 percent of picks come from codes 0 to 14, the rest from a band
			// chosen by the last ranked score.
			if(Random.value < 0.7f)
			{
				code = Random.Range(0, 15);
			}
			else
			{
				// 랭킹 점수에 따른 페버타임 패턴 레이트 이벤트
				if(GameManager.myLastRankedScore < 200000)
				{
					code = Random.Range(15, 19);
				}
				else if(GameManager.myLastRankedScore < 400000)
				{
					code = Random.Range(19, 23);
				}
				else if(GameManager.myLastRankedScore < 700000)
				{
					code = Random.Range(23, 27);
				}
				else
				{
					code = Random.Range(27, 32);
				}
			}
		}
		
		
		
		// Only fever picks are stored, so the perfect-score lookup in FeverPop matches the current
		// flip.
		if(FeverGage.GetInstance().IsInFeverMode())
		{
			feverPatternNumber = code;
		}
		
		return (TilePattern)code;
	}
	
	/// <summary>
	/// Called at the midpoint of a flip: in fever it paints a new two-colour pattern, otherwise it
	/// restores the board saved when fever started.
	/// </summary>
	private void SetFeverTiles()
	{
		if(FeverGage.GetInstance().IsInFeverMode())
		{
			if(GameManager.FeverType == 0) // NormalFever
			{
				// Counts the flip and keeps the highest flip count reached as a statistic.
				feverFlipNum++;
				if(Statics_FeverFlipNum < feverFlipNum)
				{
					Statics_FeverFlipNum = feverFlipNum;
				}
				//interpat num
				TilePattern patternNum;
				// Rerolls until the pattern differs from the last one; CCCCC may repeat and is
				// forced during the tutorial.
				while(true)
				{
					patternNum = GetRandomPattern();
					if(tutorialing)
					{
						patternNum = TilePattern.CCCCC;
					}
					if(lastPattern != patternNum || patternNum == TilePattern.CCCCC)
					{
						break;
					}
				}
										
				lastPattern = patternNum;
				//set interpats
				
				Tile.Type tileType = Tile.Type.Normal1;
				Tile.Type tileType2 = Tile.Type.Normal2;
				// Named patterns have a fixed pattern colour; other masks get a random one.
				if(patternNum == TilePattern.PatternD)
				{
					tileType = Tile.Type.Normal3;
				}
				else if(patternNum == TilePattern.PatternI)
				{
					tileType = Tile.Type.Normal4;
				}
				else if(patternNum == TilePattern.PatternS)
				{
					tileType = Tile.Type.Normal2;
				}
				else if(patternNum == TilePattern.PatternC)
				{
					tileType = Tile.Type.Normal1;
				}
				else if(patternNum == TilePattern.PatternO)
				{
					tileType = Tile.Type.Normal5;
				}
				else
				{
					int rand = Random.Range(0, Tile.tileTypeNum);
					tileType = (Tile.Type)rand;
				}
				
				//two tiles
				while(true)
				{
					int rand = Random.Range(0, Tile.tileTypeNum);
					tileType2 = (Tile.Type)rand;
					if(tileType != tileType2)
					{
						if(tileType == Tile.Type.Normal1 && (tileType2 == Tile.Type.Normal3 || tileType2 == Tile.Type.Normal4))
						{
							feverPatternColor = (int)tileType;
							break;
						}
						else if(tileType == Tile.Type.Normal2 && tileType2 == Tile.Type.Normal5)
						{
							feverPatternColor = (int)tileType;
							break;
						}
						else if(tileType == Tile.Type.Normal3 && (tileType2 == Tile.Type.Normal1 || tileType2 == Tile.Type.Normal4))
						{
							feverPatternColor = (int)tileType;
							break;
						}
						else if(tileType == Tile.Type.Normal4 && (tileType2 == Tile.Type.Normal1 || tileType2 == Tile.Type.Normal3 || tileType2 == Tile.Type.Normal5))
						{
							feverPatternColor = (int)tileType;
							break;
						}
						else if(tileType == Tile.Type.Normal5 && (tileType2 == Tile.Type.Normal2 || tileType2 == Tile.Type.Normal4))
						{
							feverPatternColor = (int)tileType;
							break;
						}
					}
				}
				
				
				// Every tile first gets the background colour; named patterns pass different flags
				// to SetType than the other masks.
				if(patternNum == TilePattern.PatternD || patternNum == TilePattern.PatternI || patternNum == TilePattern.PatternS || patternNum == TilePattern.PatternC || patternNum == TilePattern.PatternO)
				{
					foreach(Tile tile in tiles)
					{
						if(tile)
						{
							tile.SetType(tileType2, SpecialType.None, true, false, true);
						}
					}
				}
				else
				{
					foreach(Tile tile in tiles)
					{
						if(tile)
						{
							tile.SetType(tileType2, SpecialType.None, true);
						}
					}
				}
				
				float randAngle = Random.value;
				int angleAdder = 0;
				
				// In level of under 10, user sees warning tile to predict pattern placement before change a tile color
				
				if(LCSocialPlatform.myUserInfo.level >= 6 || patternNum == TilePattern.CCCCC)
				{
					if(patternNum != TilePattern.PatternD && patternNum != TilePattern.PatternI && patternNum != TilePattern.PatternS && patternNum != TilePattern.PatternC && patternNum != TilePattern.PatternO)
					{
						if(randAngle < 0.25f)
						{
							// Fever Angle 0도, 원안함 (기획서 v 1.4.1)
							angleAdder = 0;
						}
						else if(randAngle < 0.5f)
						{
							// Fever Angle 90도, 원안함 (기획서 v 1.4.1)
							angleAdder = 90;
						}
						else if(randAngle < 0.75f)
						{
							// Fever Angle 180도, 원안함 (기획서 v 1.4.1)
							angleAdder = 180;
						}
						else
						{
							// Fever Angle 270도, 원안함 (기획서 v 1.4.1)
							angleAdder = 270;
						}
					}
				}
				
				if(tutorialing)
				{
					angleAdder = 0;
				}
				
				// Reads the stored lastPattern, which equals patternNum here, and paints its cells
				// with the pattern colour.
				List<Tile> normalTiles = GetTileAsPattern(lastPattern, -1, -1, angleAdder);
				
				foreach(Tile tile in normalTiles)
				{
					if(tile)
					{
						// Players up to level 10 get a warning light on the pattern cells before
						// the colour changes.
						if(LCSocialPlatform.myUserInfo.level <= 10)
						{
							tile.FlipLightingReady();
						}
						tile.SetType(tileType, SpecialType.None, true);
					}
				}
			}
		}
		else
		{
			// With the simple-colour item, tile i takes type i / 5 while that is below the item
			// count, so with five columns whole rows share one colour; the rest come from the
			// snapshot.
			if(GameManager.cashItemSimpleColorUsed != 0 && GameManager.cashItemSimpleColor > 0)
			{
				for(int i=0; i<tiles.Count; i++)
				{
					if(tiles[i] != null)
					{
						int rand = 0;
						int count = i/5;
						
						if(count < GameManager.cashItemSimpleColor)
						{
							rand = count;
							
							// A tile that is already special keeps that special through NoChange;
							// otherwise the saved special is restored.
							if(tiles[i].spType == SpecialType.None)
							{
								tiles[i].SetType((Tile.Type)rand, tileSavesForFever.Count > i ? tileSavesForFever[i].spType : SpecialType.None, true);
							}
							else
							{
								tiles[i].SetType((Tile.Type)rand, SpecialType.NoChange, true);
							}
						}
						else
						{
							rand = Random.Range(0, Tile.tileTypeNum);
							
							if(tileSavesForFever.Count <= i)
							{
								tiles[i].SetType(Tile.Type.NormalRandom, SpecialType.None, true);
							}
							else if(tiles[i].spType == SpecialType.None)
							{
								tiles[i].SetType(tileSavesForFever[i].type, tileSavesForFever[i].spType, true);
							}
							else
							{
								tiles[i].SetType(tileSavesForFever[i].type, SpecialType.NoChange, true);
							}
						}
					}
				}
				tileSavesForFever.Clear();
				
				GameManager.cashItemSimpleColor -= 5;
				GameManager.cashItemSimpleColor = Mathf.Max(0, GameManager.cashItemSimpleColor);
				// show pet image
				PetImageShower.GetInstance().ShowPetImage(CashItemID.SimpleColor);
			}
			else
			{
				for(int i=0; i<tiles.Count; i++)
				{
					if(tiles[i] != null)
					{
						// Saved tiles are restored only inside the revival window; afterwards
						// every tile gets a random colour and no special.
						if(!TimerGage.GetInstance().TimePassed(-4.0f) && tileSavesForFever.Count > i)
						{
							if(tiles[i].spType == SpecialType.None)
							{
								tiles[i].SetType(tileSavesForFever[i].type, tileSavesForFever[i].spType, true);
							}
							else
							{
								tiles[i].SetType(tileSavesForFever[i].type, SpecialType.NoChange, true);
							}
						}
						else
						{
							tiles[i].SetType(Tile.Type.NormalRandom, SpecialType.None, true);
						}
					}
				}
				// The snapshot is cleared so the next StartFeverMode starts with index 0 at cell 0
				// again.
				tileSavesForFever.Clear();
			}
		}
		// Leaving fever resets the flip count and raises the entry count that feeds the next
		// fever's difficulty.
		if(!FeverGage.GetInstance().IsInFeverMode())
		{
			feverFlipNum = 0;
			feverEnterCount++;
		}
	}
	
	/// <summary>
	/// Picks the voice after a perfect fever pop: flips 7 to 11 use the panda voice when allowed or
	/// a per-flip line, otherwise the line depends on the perfect combo of 1, 2, 3 or more.
	/// </summary>
	protected virtual void FeverPopSound(int perfectCombo)
	{
		if(AudioPlayer.GetInstance())
		{
			if(feverFlipNum >= 7 && feverFlipNum <= 11 && PandaChecker.IsSoundAble(PandaAudioWhen.InGameFever8Wongiok,activePandainfo))
			{
				AudioPlayer.GetInstance().PlaySoundDelayed(0.3f, Soundlist.GameVoiceFever8);
			}
			else if(feverFlipNum == 7)
			{
				AudioPlayer.GetInstance().PlaySoundFileDelayed(0.3f, "Game_Fevervoice_DISCO1");
			}
			else if(feverFlipNum == 8)
			{
				AudioPlayer.GetInstance().PlaySoundFileDelayed(0.3f, "Game_Fevervoice_DISCO2");
			}
			else if(feverFlipNum == 9)
			{
				AudioPlayer.GetInstance().PlaySoundFileDelayed(0.3f, "Game_Fevervoice_DISCO3");
			}
			else if(feverFlipNum == 10)
			{
				AudioPlayer.GetInstance().PlaySoundFileDelayed(0.3f, "Game_Fevervoice_DISCO4");
			}
			else if(feverFlipNum == 11)
			{
				AudioPlayer.GetInstance().PlaySoundFileDelayed(0.3f, "Game_Fevervoice_DISCO5");
			}
			else if(perfectCombo == 1)
			{
				AudioPlayer.GetInstance().PlaySoundFileDelayed(0.3f, "Game_Fevervoice_1Disco");
			}
			else if(perfectCombo == 2)
			{
				AudioPlayer.GetInstance().PlaySoundFileDelayed(0.3f, "Game_Fevervoice_2Panda");
			}
			else if(perfectCombo == 3)
			{
				AudioPlayer.GetInstance().PlaySoundFileDelayed(0.3f, "Game_Fevervoice_3Panda");
			}
			else
			{
				AudioPlayer.GetInstance().PlaySoundFileDelayed(0.3f, "Game_Fevervoice_7Wongiok");
			}
		}
	}
	
	/// <summary>
	/// Scores a fever chain without removing tiles: a chain is perfect when no tile of its colour
	/// is left elsewhere on the board, and every pop ends with a new flip.
	/// </summary>
	protected virtual bool FeverPop(List<Tile> selectedTiles, bool byItem)
	{
		int notPerfecnt = 0;
		if(GameManager.FeverType == 0) // NormalFever
		{
			feverSetCount++;
			Tile.Type type = selectedTiles[0].type;
			
			
			// Counts all tiles of the chain's colour and subtracts those in the chain; 8 such
			// tiles with 6 selected leaves 2, which is not perfect.
			foreach(Tile tile in tiles)
			{
				if(tile && tile.type == type)
				{
					notPerfecnt++;
				}
			}
			foreach(Tile tile in selectedTiles)
			{
				if(tile && tile.type == type)
				{
					notPerfecnt--;
				}
			}
			// When 1 to 3 tiles are left and the chain has the pattern colour, the easy-perfect
			// item replaces the chain with every tile of that colour and makes it perfect.
			if(notPerfecnt >0 && notPerfecnt <=3)
			{
				nonPerfectChainNum++;
				if(feverPatternColor == (int)selectedTiles[0].type && IsTimeToEasyPerfect())
				{
					easyPerfectChainNum++;
					selectedTiles.Clear();
					foreach(Tile tile in tiles)
					{
						if(tile && tile.type == type)
						{
							selectedTiles.Add(tile);
						}
					}
					notPerfecnt = 0;
					GameManager.cashItemEasyPerfect--;
					PetImageShower.GetInstance().ShowPetImage(CashItemID.EasyPerfect);
				}
			}
			foreach(Tile t in selectedTiles)
			{
				if(t)
				{
					StartCongratSign(t.xPos, t.yPos, true, (notPerfecnt == 0), false);
				}
			}
			Vector3 repos = selectedTiles[selectedTiles.Count-1].transform.position;
			
			if(GameManager.guestLoggedin)
			{
				ScoreBar.GetInstance().NewScoreGot((int)(selectedTiles.Count * Mathf.Sqrt(selectedTiles.Count))*100, repos);
			}
			else
			{
				// A perfect chain on the pattern colour scores from the fever perfect table entry
				// whose id is the pattern code + 1; any other chain gets the basic chain score,
				// plus the fever bonus if perfect.
				if(notPerfecnt == 0 && feverPatternColor == (int)selectedTiles[0].type && DiscoPandaGamePlatform.feverPerfectScoreData.Count > feverPatternNumber)
				{
					for(int i=0; i<DiscoPandaGamePlatform.feverPerfectScoreData.Count; i++)
					{
						if(DiscoPandaGamePlatform.feverPerfectScoreData[i].id == feverPatternNumber+1)
						{
							ScoreBar.GetInstance().NewScoreGot(DiscoPandaGamePlatform.feverPerfectScoreData[i].perfectScore, selectedTiles[selectedTiles.Count-1].transform.position);
							break;
						}
					}
				}
				else
				{
					ScoreBar.GetInstance().NewScoreGot(DiscoPandaGamePlatform.GetChainBasicScore(selectedTiles.Count), selectedTiles[selectedTiles.Count-1].transform.position);
					if(notPerfecnt == 0)
					{
						if(DiscoPandaGamePlatform.FeverMode_PerfectOperator == OPERATOR.Plus)
						{
							ScoreBar.GetInstance().AddScore((int)DiscoPandaGamePlatform.FeverMode_PerfectScoreBonus);
						}
						else
						{
							ScoreBar.GetInstance().MultiplyScore(DiscoPandaGamePlatform.FeverMode_PerfectScoreBonus);
						}						
					}
				}
			}
			if(AudioPlayer.GetInstance())
			{
				AudioPlayer.GetInstance().PlaySoundFile("Game_TabFinishFevermode");
			}
			if(notPerfecnt == 0)
			{
				// Perfect pops extend the perfect combo, whose best value is kept as a statistic;
				// any other pop resets it.
				int perfectCombo = perfectSign.PerfectChained(repos);
				if(perfectCombo > Statics_PerfectComboMax)
				{
					Statics_PerfectComboMax = perfectCombo;
				}

				FeverPopSound(perfectCombo);
			}
			else
			{
				perfectSign.ResetPerfectChain();
				if(AudioPlayer.GetInstance())
				{
					AudioPlayer.GetInstance().PlaySoundDelayed(0.3f, Soundlist.GameVoiceFeverFail);
				}
			}
			
			
			// The fever ends here once the gauge is empty, before the final flip starts.
			if(FeverGage.GetInstance().fevers <= 0)
			{
				FeverGage.GetInstance().FeverModeFinish(false, true);
			}
			
			FeverFlip();
		}
		
		// If the fever type is not 0 nothing is scored and the count stays 0, so the result is
		// true.
		return notPerfecnt == 0;
	}
	
	/// <summary>
	/// The easy-perfect item is usable when its count is positive, except during the tutorial.
	/// </summary>
	protected bool IsTimeToEasyPerfect()
	{
		if(tutorialing)
		{
			return false;
		}
		if(GameManager.cashItemEasyPerfect > 0)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Perfect when no tile of the chain's colour touches the chain, counting diagonals; with the
	/// easy-perfect item up to three such tiles are added to the chain instead.
	/// </summary>
	public bool IsPerfectChain(List<Tile> chains)
	{
		// Removes nulls from the caller's list in place before the check.
		for(int i=chains.Count-1 ; i>=0 ; i--)
		{
			if(chains[i] == null)
			{
				chains.RemoveAt(i);
			}
		}
		if(chains.Count == 0)
		{
			return false;
		}
		
		Tile.Type type = chains[0].type;
		List<Tile> leftTiles = new List<Tile>();
		foreach(Tile tile in chains)
		{
			for(int i=-1;i<=1;i++)
			{
				for(int j=-1;j<=1;j++)
				{
					if(i==0 & j == 0)
					{
						continue;
					}
					Tile targetTile = GetTileAt(tile.xPos + i, tile.yPos + j);
					if(targetTile == null)
					{
						continue;
					}
					if(targetTile.type == type && !chains.Contains(targetTile) && !leftTiles.Contains(targetTile))
					{
						leftTiles.Add(targetTile);
					}
				}
			}
		}
		
		
		if(leftTiles.Count != 0)
		{
			nonPerfectChainNum++;
			// already has special or in next pass
			for(int i=0; i<leftTiles.Count; i++)
			{
				if(leftTiles[i].spType != SpecialType.None)
				{
					return false;
				}
			}
			
			if(IsTimeToEasyPerfect())
			{
				// The loop bound reads the growing list, so newly added tiles are expanded too and
				// the whole connected same-colour group around the chain is gathered.
				for(int i=0; i<leftTiles.Count; i++)
				{
					Tile lt = leftTiles[i];
					for(int j=-1; j<=1; j++)
					{
						for(int k=-1; k<=1; k++)
						{
							if(j==0 & k == 0)
							{
								continue;
							}
							Tile targetTile = GetTileAt(lt.xPos + j, lt.yPos + k);
							if(targetTile == null)
							{
								continue;
							}
							if(targetTile.type == type && !chains.Contains(targetTile) && !leftTiles.Contains(targetTile))
							{
								leftTiles.Add(targetTile);
							}
						}
					}
				}
				// For example a 5-tile chain with a 2-tile group beside it becomes a 7-tile
				// perfect chain and uses one item; a group of 4 or more fails.
				if(leftTiles.Count >3)
				{
					return false;
				}
				else
				{
					for(int i=0; i<leftTiles.Count; i++)
					{
						if(leftTiles[i].spType != SpecialType.None)
						{
							return false;
						}
					}
					
					for(int i=0; i<leftTiles.Count; i++)
					{
						chains.Add(leftTiles[i]);
					}
					easyPerfectChainNum++;
					GameManager.cashItemEasyPerfect--;
					// show pet image
					PetImageShower.GetInstance().ShowPetImage(CashItemID.EasyPerfect);
					
					return true;
				}
			}
			else
			{
				return false;
			}
		}
		
		return true;
	}

	
	/// <summary>
	/// Shows the selection helper on every tile, including any in the spawn row.
	/// </summary>
	public void ShowSelectHelper()
	{
		List<Tile> selectHelperList = GetSelectHelperList();
		foreach(Tile tile in selectHelperList)
		{
			tile.ShowSelectHelper();
		}
	}
	
	private List<Tile> GetSelectHelperList()
	{
		List<Tile> selectHelperList = new List<Tile>();
		
		foreach(Tile tile in tiles)
		{
			if(tile == null)
			{
				continue;
			}
			selectHelperList.Add(tile);
		}
		
		return selectHelperList;
	}

	/// <summary>
	/// Returns every tile of the most-th most common colour, where 0 is the most common.
	/// </summary>
	public List<Tile> GetMostTileList(int most = 0)
	{
		List<Tile> selectHelperList = new List<Tile>();
		Tile.Type type = GetMostTileType(most);
		
		foreach(Tile tile in tiles)
		{
			if(tile == null)
			{
				continue;
			}
			if(tile.type == type)
			{
				selectHelperList.Add(tile);
			}
		}
		
		return selectHelperList;
	}
	/// <summary>
	/// Counts colours 0 to 4, then repeatedly takes the highest count, lowest index first on ties,
	/// zeroing it until the requested rank is reached.
	/// </summary>
	public Tile.Type GetMostTileType(int most)
	{
		int[] typeNumber = new int[5];
		foreach(Tile tile in tiles)
		{
			if(tile == null)
			{
				continue;
			}
			if((int)tile.type >= 0 && (int)tile.type <= 4)
			{
				typeNumber[(int)tile.type]++;
			}
		}
		
		Tile.Type type;
		int any;
		int sum = 0;
		
		while (true)
		{
			// For counts [3, 7, 7, 2, 6] and most = 1, the first pass zeroes type 1 and the second
			// returns type 2.
			any = Mathf.Max(typeNumber);
			for(int i=0; i<5; i++)
			{
				if(typeNumber[i] == any)
				{
					if(sum == most)
					{
						type = (Tile.Type)i;
						return type;
					}
					typeNumber[i] = 0;
					sum++;
					break;
				} 
			}
		}
	}
	
	/// <summary>
	/// Collects tiles for a pattern: All takes every tile, Cross the tiles in column x or row y,
	/// Bomb those within Manhattan distance option1 of (x, y), and any other code reads its mask
	/// rotated by option1 degrees.
	/// </summary>
	public List<Tile> GetTileAsPattern(TilePattern patternNum, int x = -1, int y = -1, int option1 = 0, int option2 = 0)
	{
		List<Tile> newTiles = new List<Tile>();
		int i;
		
		if(patternNum == TilePattern.None)
		{
			//do nothing
		}
		else if(patternNum == TilePattern.All || patternNum == TilePattern.All36)
		{
			foreach(Tile tile in tiles)
			{
				if(tile)
				{
					newTiles.Add(tile);
				}
			}
		}
		else if(patternNum == TilePattern.Cross)
		{
			foreach(Tile tile in tiles)
			{
				if(tile)
				{
					if(tile.xPos == x || tile.yPos == y)
					{
						newTiles.Add(tile);
					}
				}
			}
		}
		else if(patternNum == TilePattern.Bomb)
		{
			foreach(Tile tile in tiles)
			{
				if(tile)
				{
					if(Mathf.Abs(tile.xPos - x) + Mathf.Abs(tile.yPos - y) <= option1)
					{
						newTiles.Add(tile);
					}
				}
			}
		}
		else
		{
			// The code's slot must hold a 25-character mask; only the first 25 cells are checked,
			// so the spawn row is ignored.
			char[] pc;
			pc = patterns[(int)patternNum].ToCharArray();
			for(i=0; i<tiles.Count; i++)
			{
				if(tiles[i])
				{
					if(i >= 25)//for fever
					{
						break;
					}
					if(option1 == 0 && pc[i] == '1')
					{
						newTiles.Add(tiles[i]);
					}
					else if(option1 == 90 && pc[(4 - i % 5)*5 + i / 5] == '1')
					{
						newTiles.Add(tiles[i]);
					}
					else if(option1 == 180 && pc[24 - i] == '1')
					{
						newTiles.Add(tiles[i]);
					}
					else if(option1 == 270 && pc[24 - ((4 - i % 5)*5 + i / 5)] == '1')
					{
						newTiles.Add(tiles[i]);
					}
				}
			}
		}
		
		return newTiles;
	}
	
	/// <summary>
	/// Steps from secondNeighbor toward center by integer midpoints until it reaches a tile next to
	/// center or center itself; for center (2,2) and (4,4) it returns (3,3).
	/// </summary>
	public Tile GetCloserNeighbor(Tile center, Tile secondNeighbor)
	{
		Tile checkedTile = secondNeighbor;
		while(true)
		{
			checkedTile = GetTileAt((center.xPos + checkedTile.xPos)/2, (center.yPos + checkedTile.yPos)/2);
			if(checkedTile.IsNeighbor(center))
			{
				return checkedTile;
			}
			if(checkedTile == center)
			{
				return checkedTile;
			}
				
		}
	}
	/// <summary>
	/// Returns the cached factory, searching the scene when none is cached, and logs an error if
	/// none exists.
	/// </summary>
	public static TileFactory GetInstance()
	{
		if(instance == null)
		{
			instance = FindObjectOfType(typeof(TileFactory)) as TileFactory;
		}
		if(instance == null)
		{
			Debug.LogError("TileFactory needed");
		}
		return instance;
	}
}
