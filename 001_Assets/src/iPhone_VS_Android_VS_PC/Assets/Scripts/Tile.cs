/*
 * Implements one board tile of a chain-matching puzzle. The tile stores a color (Type) and a
 * special kind (SpecialType), chooses its mesh material from several material arrays indexed by
 * color, and runs per-frame animations in Update for falling, selection pulses, flips and a bomb
 * delay. Board code places tiles with Fall, recolors them through SetType or SetTypeFlip, and
 * links them with IsChainable. The static lastCashItemSpecialBlockTime is shared by every tile and
 * spaces out cash-item special blocks. Most timers use -1 to mean idle; lighting uses -99.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tile : MonoBehaviour
{
	/// <summary>
	/// Negative values are requests or placeholders. Normal1..Normal5 (0..4) double as indexes into
	/// the material arrays. Rainbow chains with any type in IsChainableType.
	/// </summary>
	public enum Type
	{
		None			= -3,
		NoChange		= -2,
		NormalRandom	= -1,
		Normal1			= 0,
		Normal2			= 1,
		Normal3			= 2,
		Normal4			= 3,
		Normal5			= 4,
		Rainbow			= 5,
	}
	/// <summary>
	/// Length in seconds of the pulse that Selected starts. ShowSelectHelper uses 60 times this
	/// value, which is 18 s.
	/// </summary>
	protected static readonly float selectedPulseTime = 0.3f;
	protected static readonly float fallingSpeed = 40.0f;
	/// <summary>
	/// Number of normal colors. It bounds the uniform random pick, the NoneTileUpdate cycle and the
	/// index guards.
	/// </summary>
	public static readonly int tileTypeNum = 5;
	/// <summary>
	/// Shared by all tiles. Every Awake overwrites it with the dev play time plus 2.
	/// </summary>
	public static float lastCashItemSpecialBlockTime = -2.0f;
	/// <summary>
	/// A tile sitting at exactly this Z is treated as a tutorial tile, and Update leaves its depth
	/// alone.
	/// </summary>
	public static readonly float TutorialTilePosZ = -5.0f;
	
	public GameObject meshObject;
	public GameObject specialObject;
	public GameObject specialObjectAxis;
	public GameObject lightingObject;
	
	[System.NonSerialized]
	public Type type = Type.NormalRandom;
	[System.NonSerialized]
	public SpecialType spType = SpecialType.None;
	
	[SerializeField]
	PandaOnTile pandaObject;
	public bool selected = false;
	[System.NonSerialized]
	public int xPos, yPos;
	[System.NonSerialized]
	public bool falling = false;
	/// <summary>
	/// Target position set by Fall.
	/// </summary>
	protected Vector3 fallingPos = new Vector3();
	/// <summary>
	/// Counts down to zero while a pulse runs; -1 means no pulse.
	/// </summary>
	protected float selectedTimer = -1.0f;
	[SerializeField]
	protected AnimationCurve selectedPulse;
	
	[SerializeField]
	protected AnimationCurve selectedPulse2;
	
	/// <summary>
	/// Starts at 1 and drops by 8 per second, so a flip lasts 0.125 s; -1 means idle.
	/// </summary>
	protected float flipTimer = -1.0f;
	[SerializeField]
	protected GameObject fxColoringPrefab;
	[SerializeField]
	protected GameObject fxPatternPrefab;
	[SerializeField]
	protected GameObject fxSpecialPrefab;
	[SerializeField]
	protected GameObject fxCatPrefab;
	
	protected float bombTimer = -1.0f;
	
	/// <summary>
	/// Effect objects that SetType destroys on every call.
	/// </summary>
	protected GameObject fx;
	protected GameObject fx2;
	protected GameObject fx3;
	
	/// <summary>
	/// Color material arrays indexed by (int)type, so each needs at least tileTypeNum entries.
	/// </summary>
	public Material[] blockMats;
	public Material[] blockMatsSelected;
	public Material[] blockMatsDark;
	public Material rainbowBlockMat;
	
	/// <summary>
	/// Indexed by (int)spType, not by color.
	/// </summary>
	public Material[] spMats;
	
	public Material[] specialMats;
	public Material[] specialMatsOver;
	
	public Material[] fillMats;
	
	[System.NonSerialized]
	public bool feverPopTileChecker = false;
	
	// Effect Flip Start
	protected int cashItemSpecialBlockFirstBorn = 3;
	/// <summary>
	/// Pending arguments stored by SetTypeFlip and applied later by SetTypeFlipInvoke at the flip's
	/// midpoint.
	/// </summary>
	protected Type flipType = Type.None;
	protected SpecialType flipSpType;
	protected bool flipForce;
	public AnimationCurve specialObjAnimCurve;
	/// <summary>
	/// -99 means inactive. FlipLightingReady sets it to -2 and Update adds 5 per second.
	/// </summary>
	protected float lighting = -99.0f;
	// Effect Flip End
	
	// Dark
	protected bool dark = false;
	
	
	// Rainbow Mat
	int rainbowMat = 0;
	
	void Awake()
	{
		lastCashItemSpecialBlockTime = (DevOptions.GetInstance().playTime + 2);
		
		List<GameObject> objs = new List<GameObject>();
		objs.Add(meshObject);
		
		DiscoPandaPixelEditor.SetPixelPerfect(objs);
	}
	
	/// <summary>
	/// Returns a tile to idle for reuse. Unselected also restores scale 1 and the base material.
	/// </summary>
	public void Reset()
	{
		feverPopTileChecker = false;
		
		falling = false;
		Unselected();
		flipTimer = -1.0f;
		bombTimer = -1.0f;
		
		lightingObject.active = false;
	}

	/// <summary>
	/// Starts a flip animation instead of changing the tile now. A None tile ignores the request
	/// unless forceChange is set.
	/// </summary>
	public void SetTypeFlip(Type type1, SpecialType spType1 = SpecialType.None, bool forceChange = false)
	{
		if(forceChange == false && type == Type.None) return;
		
		flipTimer = 1.0f;
		flipType = type1;
		flipSpType = spType1;
		flipForce = forceChange;
	}

	protected void SetTypeFlipInvoke()
	{
		SetType(flipType, flipSpType, flipForce);
	}

	/// <summary>
	/// Applies the new type unless it is NoChange, and a None tile accepts it only when forced. It
	/// then resolves NormalRandom to a concrete color and sets the special kind, possibly upgrading
	/// a plain tile through cash items. Finally it clears effects and picks the material for the
	/// current selected state.
	/// </summary>
	public void SetType(Type type1, SpecialType spType1 = SpecialType.None, bool forceChange = false, bool initializingStage = false, bool makeDark = false)
	{
		if(type1 != Type.NoChange)
		{
			if(type != Type.None || forceChange == true)
			{
				type = type1;
			}
		}
		
		if(type == Type.NormalRandom)
		{
			// 처음에는 특정 색이 어느정도 고르도록.
			// 초기 캐싱아이템 적용.
			int randType = 0;
			if(initializingStage == true && GameManager.cashItemHiddenPetUsed != 0)
			{
				if(GameManager.cashItemHiddenPetUsed != 0) 
				{
					randType = UnityEngine.Random.Range(0, 1);
				}
			}
			else if(LCSocialPlatform.myUserInfo.EventCount_GamePlayCount / 3 == 0)
			{
				// Weighted color roll of 40/40/10/5/5 percent over Normal1..Normal5. For example,
				// a roll of 85 passes the <80 test as false and the <90 test as true, giving
				// Normal3.
				int randTypePer = UnityEngine.Random.Range(0, 100);
				if ( randTypePer < 40 )			randType = 0;
				else if ( randTypePer < 80 )	randType = 1;
				else if ( randTypePer < 90 )	randType = 2;
				else if ( randTypePer < 95 )	randType = 3;
				else							randType = 4;
				
			}
			else
				randType = UnityEngine.Random.Range(0, tileTypeNum);
			
			type = (Type)randType;
		}
		dark = makeDark;
		
		if(type != Type.None)
		{
			meshObject.renderer.enabled = true;
			if(FeverGage.GetInstance().IsInFeverMode())
			{
				meshObject.renderer.material = blockMats[ (int)type ];	
			}
			else if(spType == SpecialType.None || spType == SpecialType.PatternHalf)
			{
				meshObject.renderer.material = specialMats[ (int)type ];	
			}
			else if(spType == SpecialType.TypeBomb || spType == SpecialType.TypeBombHalf)
			{
				meshObject.renderer.material = fillMats[ (int)type ];	
			}	
			else
			{
				meshObject.renderer.material = blockMats[ (int)type ];
			}
			
			if(dark == true)
				meshObject.renderer.material = blockMats[ (int)type ];
			else
				meshObject.renderer.material = blockMats[ (int)type ];
		}
		else
		{
			// A None tile has no color to show, so NoneTileUpdate runs every 0.1 s to cycle
			// materials until a real type is set.
			InvokeRepeating("NoneTileUpdate", 0.1f, 0.1f);
		}
		
		SpecialType oldSpType = spType;
		if(spType1 != SpecialType.NoChange)
		{
			spType = spType1;
		}
		
		// Only a tile that is still plain after applying spType1 can be upgraded here. During
		// stage setup, each hidden-pet charge turns one tile into a Star.
		if(spType == SpecialType.None)
		{
			if(initializingStage == true && GameManager.cashItemHiddenPet > 0)
			{
				spType = SpecialType.Star;
				GameManager.cashItemHiddenPet--;
			}
			else if(TimerGage.GetInstance().TimePassed(1.0f) == false//game is not almost end
				&& GameManager.cashItemSpecialBlock > 0 //item exist
				&& FeverGage.GetInstance().IsInFeverMode() == false
				&& FeverGage.GetInstance().ReadyForFeverMode() == false
				&& initializingStage == false)
			{
					SpecialType newCashItemSpecialBlockSpType = SpecialType.None;
					float randSpType;
					
					// Integer Range gives 0..2 while cashItemStarX2 is below 2, and 0..1
					// afterwards. Once two Stars have come from this path, only Pattern or
					// TypeBomb can be rolled.
					if(GameManager.cashItemStarX2 < 2)
						randSpType = UnityEngine.Random.Range(0, 3);
					else
						randSpType = UnityEngine.Random.Range(0, 2);

					if(randSpType == 0) 
						newCashItemSpecialBlockSpType = SpecialType.Pattern;
					else if(randSpType == 1)
						newCashItemSpecialBlockSpType = SpecialType.TypeBomb;
					else 
					{
						newCashItemSpecialBlockSpType = SpecialType.Star;	
						
					}
					
					// The stored time must exceed the current timer by more than 3. For example,
					// stored 60 and current 56.5 gives 3.5, which passes. The factory must also
					// not hold too many of that kind. On success the timestamp, item count and,
					// for Stars, cashItemStarX2 are updated.
					if((lastCashItemSpecialBlockTime - TimerGage.GetInstance().time) > 3.0f
						&& TileFactory.GetInstance().IsThereTooManySpecialBlock(newCashItemSpecialBlockSpType) == false)
					{
						lastCashItemSpecialBlockTime = ( TimerGage.GetInstance().time );
						
						cashItemSpecialBlockFirstBorn--;
						PetImageShower.GetInstance().ShowPetImage(CashItemID.SpecialBlock);
						
						GameManager.cashItemSpecialBlock--;
						spType = newCashItemSpecialBlockSpType;
						
						if(spType == SpecialType.Star)
							GameManager.cashItemStarX2++;
					}
			}
		}
		
		// Only Star and StarX4 show the overlay object.
		if(spType == SpecialType.Star || spType == SpecialType.StarX4)
		{
			specialObject.renderer.enabled = true;
			specialObject.renderer.material = spMats[ (int)spType ];
		}
		else
		{
			specialObject.renderer.enabled = false;
		}
		
		if(fx != null) Destroy(fx);
		if(fx2 != null) Destroy(fx2);
		if(fx3 != null) Destroy(fx3);
		
		// Final material choice. Selected tiles use the highlight arrays (specialMatsOver,
		// blockMatsSelected), TypeBomb kinds always use fillMats, and None is left to
		// NoneTileUpdate.
		if(type == Type.None)
		{
			// material is cycled by NoneTileUpdate
		}
		else if(selected == true)
		{
			if(spType == SpecialType.None || spType == SpecialType.PatternHalf)
			{
				meshObject.renderer.material = specialMatsOver[ (int)type ];	
			}
			else if(spType == SpecialType.TypeBomb || spType == SpecialType.TypeBombHalf)
			{
				meshObject.renderer.material = fillMats[ (int)type ];	
			}	
			else
			{
				meshObject.renderer.material = blockMatsSelected[ (int)type ];
			}
		}
		else if(spType == SpecialType.None || spType == SpecialType.PatternHalf)
		{
			meshObject.renderer.material = specialMats[ (int)type ];	
		}
		else if(spType == SpecialType.TypeBomb || spType == SpecialType.TypeBombHalf)
		{
			meshObject.renderer.material = fillMats[ (int)type ];	
		}	
		else
		{
			meshObject.renderer.material = blockMats[ (int)type ];
		}
		
		feverPopTileChecker = false;
	}
	
	/// <summary>
	/// Stops itself once the tile gets a real type. Otherwise it shows color rainbowMat and
	/// advances it modulo tileTypeNum, giving 0,1,2,3,4,0,…
	/// </summary>
	void NoneTileUpdate()
	{
		if(type != Type.None) 
		{
			CancelInvoke("NoneTileUpdate");
			return;
		}
		
		meshObject.renderer.enabled = true;
		if(FeverGage.GetInstance().IsInFeverMode())
		{
			meshObject.renderer.material = blockMats[ rainbowMat ];	
		}
		else if(spType == SpecialType.None || spType == SpecialType.PatternHalf)
		{
			meshObject.renderer.material = specialMats[ rainbowMat ];	
		}
		else if(spType == SpecialType.TypeBomb || spType == SpecialType.TypeBombHalf)
		{
			meshObject.renderer.material = fillMats[ rainbowMat ];	
		}	
		else
		{
			meshObject.renderer.material = blockMats[ rainbowMat ];
		}
		
		rainbowMat++;
		
		if(rainbowMat >= tileTypeNum)
			rainbowMat = 0;
	}
	
	/// <summary>
	/// Ignored while falling, so an in-flight tile keeps the depth Update gives it.
	/// </summary>
	public void SetTutorialTile(bool turnOn = true)
	{
		if(falling == false)
		{
			if(turnOn == true)
				transform.position = new Vector3(transform.position.x, transform.position.y, TutorialTilePosZ);
			else
				transform.position = new Vector3(transform.position.x, transform.position.y, -2.0f);
		}
	}
	
	/// <summary>
	/// Each frame it fixes depth, steps the fall, pulse and flip timers, sets depth from y,
	/// advances lighting and applies the start-of-round wobble, in that order.
	/// </summary>
	void Update ()
	{
		List<GameObject> objs = new List<GameObject>();
		objs.Add(specialObject);
		
		DiscoPandaPixelEditor.SetPixelPerfect(objs);
		
		// 튜토리얼 타일
		if(transform.position.z != TutorialTilePosZ)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, -2.0f);
		}
		if(falling == true)
		{
			// Moves fallingSpeed units per second. Squared lengths are compared to avoid a square
			// root, and the tile snaps once it is within one frame's step. For example, at
			// deltaTime 0.02 the step is 0.8, so a remaining 0.5 snaps and clears falling.
			Vector3 diff = fallingPos - transform.position;
			if(diff.sqrMagnitude > Time.deltaTime * fallingSpeed * Time.deltaTime * fallingSpeed)
			{
				transform.position += diff.normalized * Time.deltaTime * fallingSpeed;
			}
			else
			{
				transform.position = fallingPos;
				falling = false;
			}
		}
		// Scale comes from the curve at the remaining fraction, so Selected's 0.3 s timer samples
		// 1 down to 0. The helper's 18 s timer starts at 60, and the value there depends on the
		// curve's wrap mode.
		if(selectedTimer != -1.0f)
		{
			selectedTimer -= Time.deltaTime;
			if(selectedTimer > 0.0f)
			{
				// pulse
				float scale = selectedPulse.Evaluate(selectedTimer / selectedPulseTime);
				transform.localScale = new Vector3(scale, scale, 1.0f);
				
				// change material
				if(scale > 0.9999f && scale < 1.0001f && selected == false)
				{
					// Guard that keeps the index inside the normal colors 0..4 and the array
					// bounds, so None and Rainbow never index here.
					if(type >= 0 && (int)type <= tileTypeNum - 1 && (int)type < blockMatsSelected.Length && blockMats[(int)type] != null) 
					{
						if(spType == SpecialType.None || spType == SpecialType.PatternHalf)
						{
							meshObject.renderer.material = specialMats[ (int)type ];	
						}
						else if(spType == SpecialType.TypeBomb || spType == SpecialType.TypeBombHalf)
						{
							meshObject.renderer.material = fillMats[ (int)type ];	
						}	
						else
						{
							meshObject.renderer.material = blockMats[ (int)type ];
						}
				
					}
				}
				else
				{
					if(type >= 0 && (int)type <= tileTypeNum - 1 && (int)type < blockMatsSelected.Length && blockMatsSelected[(int)type] != null) 
					{
						if(spType == SpecialType.None || spType == SpecialType.PatternHalf)
						{
							meshObject.renderer.material = specialMatsOver[ (int)type ];	
						}
						else if(spType == SpecialType.TypeBomb || spType == SpecialType.TypeBombHalf)
						{
							meshObject.renderer.material = fillMats[ (int)type ];	
						}	
						else
						{
							meshObject.renderer.material = blockMatsSelected[ (int)type ];
						}
					}
					
				}
			}
			else
			{
				// When the pulse ends, scale and timer return to idle and the material again
				// matches the selected flag.
				transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				
				selectedTimer = -1.0f;
				
				if(selected == false)
				{
					if(type >= 0 && (int)type <= tileTypeNum - 1 && (int)type < blockMatsSelected.Length && blockMats[(int)type] != null) 
					{
						if(spType == SpecialType.None || spType == SpecialType.PatternHalf)
						{
							meshObject.renderer.material = specialMats[ (int)type ];	
						}
						else if(spType == SpecialType.TypeBomb || spType == SpecialType.TypeBombHalf)
						{
							meshObject.renderer.material = fillMats[ (int)type ];	
						}	
						else
						{
							meshObject.renderer.material = blockMats[ (int)type ];
						}
					}
				}
				else
				{
					if(type >= 0 && (int)type <= tileTypeNum - 1 && (int)type < blockMatsSelected.Length && blockMatsSelected[(int)type] != null) 
					{
						if(spType == SpecialType.None || spType == SpecialType.PatternHalf)
						{
							meshObject.renderer.material = specialMatsOver[ (int)type ];	
						}
						else if(spType == SpecialType.TypeBomb || spType == SpecialType.TypeBombHalf)
						{
							meshObject.renderer.material = fillMats[ (int)type ];	
						}	
						else
						{
							meshObject.renderer.material = blockMatsSelected[ (int)type ];
						}
					}
				}
			}
		}
		
		
		
		// The X scale |2t−1| shrinks to 0 at t=0.5 and then grows back. The stored type is applied
		// on the frame that crosses 0.5, while the tile is edge-on. For example, t=0.55 with
		// deltaTime 0.016 becomes 0.422, so the swap happens that frame.
		if(flipTimer != -1.0f)
		{
			if(flipTimer > 0.5f && flipTimer - Time.deltaTime * 8.0f < 0.5f)
			{
				SetTypeFlipInvoke();
			}
			
			
			flipTimer -= Time.deltaTime * 8.0f;
			if(flipTimer > 0.0f)
			{
				transform.localScale = new Vector3(Mathf.Abs(flipTimer * 2.0f - 1.0f), 1.0f, 1.0f);
			}
			else
			{
				transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				flipTimer = -1.0f;
			}
		}
		// Depth follows the grid row: z = −2 + 0.1·y, so y=3 gives −1.7. Tutorial tiles keep
		// TutorialTilePosZ.
		if(transform.position.z != TutorialTilePosZ)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, -2.0f + 0.1f * transform.position.y);
		}
		// Runs from −2 until it passes 1.3, which takes (1.3+2)/5 = 0.66 s, then returns to −99.
		if(lighting > -99.0f)
		{
			lighting += Time.deltaTime * 5.0f;
			if(lighting > 0.0f)
			{
				lightingObject.active = false;
			}
			if(lighting > 1.3f)
			{
				lighting = -99.0f;
				lightingObject.active = false;
			}
		}
		// While the timer reads between 0 and 3, tiles wobble by curve·15−15 degrees. The phase is
		// offset by position so neighbors move out of step.
		if(TimerGage.GetInstance().time < 3.0f && TimerGage.GetInstance().time > 0.0f)
		{
			transform.eulerAngles = new Vector3(0.0f, 0.0f, selectedPulse.Evaluate(	(Time.timeSinceLevelLoad + transform.position.x + transform.position.y) * 5.0f) * 15.0f - 15.0f);	
		}
		else
		{
			transform.eulerAngles = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Grid coordinates change at once, but the tile moves over later frames. IsChainable rejects
	/// it until it lands.
	/// </summary>
	public void Fall(int x, int y, Vector3 goalPos)
	{
		fallingPos = goalPos;
		falling = true;
		xPos = x;
		yPos = y;
	}
	
	/// <summary>
	/// Hint pulse of 18 s that shows the highlight without setting selected.
	/// </summary>
	public void ShowSelectHelper()
	{
		selectedTimer = selectedPulseTime * 60.0f;
		if(type >= 0 && (int)type <= tileTypeNum - 1 && (int)type < blockMatsSelected.Length && blockMatsSelected[(int)type] != null) 
		{
			if(spType == SpecialType.None || spType == SpecialType.PatternHalf)
			{
				meshObject.renderer.material = specialMatsOver[ (int)type ];	
			}
			else if(spType == SpecialType.TypeBomb || spType == SpecialType.TypeBombHalf)
			{
				meshObject.renderer.material = fillMats[ (int)type ];	
			}	
			else
			{
				meshObject.renderer.material = blockMatsSelected[ (int)type ];
			}
		
		}
	}
	
	/// <summary>
	/// Marks the tile selected, starts a 0.3 s pulse and shows the highlight. It plays a sound
	/// chosen by special kind and forwards the call to the panda.
	/// </summary>
	public void Selected()
	{
		selected = true;
		selectedTimer = selectedPulseTime;
		
		if(type >= 0 && (int)type <= tileTypeNum - 1 && (int)type < blockMatsSelected.Length && blockMatsSelected[(int)type] != null) 
		{
			if(spType == SpecialType.None || spType == SpecialType.PatternHalf)
			{
				meshObject.renderer.material = specialMatsOver[ (int)type ];	
			}
			else if(spType == SpecialType.TypeBomb || spType == SpecialType.TypeBombHalf)
			{
				meshObject.renderer.material = fillMats[ (int)type ];	
			}	
			else
			{
				meshObject.renderer.material = blockMatsSelected[ (int)type ];
			}
		
		}
		
		if(AudioPlayer.GetInstance() != null)
		{
			if(spType == SpecialType.Star)
				AudioPlayer.GetInstance().PlaySoundFile("Game_ItemSelectedEffect_x2Item");
			else if(spType == SpecialType.StarX4)
				AudioPlayer.GetInstance().PlaySoundFile("Game_ItemSelectedEffect_x4Item");
			else if(spType == SpecialType.None)
				AudioPlayer.GetInstance().PlaySoundFile("Game_ItemSelectedEffect_patternchange");
		}
		
		pandaObject.Selected();
	}
	
	/// <summary>
	/// In fever mode the plain blockMats material wins over the special-kind materials.
	/// </summary>
	public void Unselected()
	{
		selected = false;
		selectedTimer = -1.0f;
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		if(type >= 0 && (int)type <= tileTypeNum - 1 && (int)type < blockMats.Length && blockMats[(int)type] != null) 
		{
			if(FeverGage.GetInstance().IsInFeverMode())
			{
				meshObject.renderer.material = blockMats[ (int)type ];	
			}
			else if(spType == SpecialType.None || spType == SpecialType.PatternHalf)
			{
				meshObject.renderer.material = specialMats[ (int)type ];	
			}
			else if(spType == SpecialType.TypeBomb || spType == SpecialType.TypeBombHalf)
			{
				meshObject.renderer.material = fillMats[ (int)type ];	
			}	
			else
			{
				meshObject.renderer.material = blockMats[ (int)type ];
			}
		}
		
		pandaObject.Unselected();
	}
	
	/// <summary>
	/// Tiles with a special kind queue that effect at their grid cell with the chain count before
	/// being pushed 40 units toward negative Z.
	/// </summary>
	public void Pop(int poppingChain)
	{
		if(spType != SpecialType.None)
		{
			SpecialPopFactory.GetInstance().AddSpecialPop(xPos, yPos, spType, poppingChain);
		}
		transform.position += new Vector3(0.0f, 0.0f, -40.0f);
	}
	/// <summary>
	/// A directly popped special tile queues its effect and is forced to a plain Normal1. Neighbors
	/// become Normal1 and keep their special kind. Because that call is not forced, a None neighbor
	/// stays None.
	/// </summary>
	public void FeverPop(bool neighbor = false, int poppingCount = 0)
	{
		if(neighbor == false && spType != SpecialType.None)
		{
			SpecialPopFactory.GetInstance().AddSpecialPop(xPos, yPos, spType, poppingCount);
			SetType(Type.Normal1, SpecialType.None, true);
		}
		else
		{
			SetType(Type.Normal1, SpecialType.NoChange);
		}
	}
	
	/// <summary>
	/// The first call arms a 0.5 s delay and returns true. Each later call subtracts deltaTime, so
	/// the caller must call once per frame. Afterwards bombTimer stays ≤0 rather than −1, which
	/// keeps IsChainable false until Reset.
	/// </summary>
	public bool IsBombAnimating()
	{
		if(bombTimer == -1.0f)
		{
			bombTimer = 0.5f;
			return true;
		}
		
		bombTimer -= Time.deltaTime;
		if(bombTimer > 0.0f)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// IsChainableType can recolor a None tile, and it runs before the flip and bomb checks. A tile
	/// may therefore change color even when the result is false.
	/// </summary>
	public bool IsChainable(Tile other)
	{
		if(IsNeighbor(other) == false)
			return false;
		
		if(falling == true)
			return false;
		
		if(IsChainableType(other) == false)
			return false;
		
		if(flipTimer != -1.0f)
			return false;
		
		if(bombTimer != -1.0f)
			return false;
		
		return true;
	}

	/// <summary>
	/// Rainbow on either side, or equal types, chain. A None tile adopts the other's color by a
	/// forced SetType that keeps its special kind.
	/// </summary>
	bool IsChainableType(Tile other)
	{
		if(type == Type.Rainbow)
			return true;
		
		if(other.type == Type.Rainbow)
			return true;
		
		if(type == other.type)
			return true;
		
		if(type == Type.None && other.type != Type.None)
		{
			SetType(other.type, SpecialType.NoChange, true);
			return true;
		}
		
		if(other.type == Type.None && type != Type.None)
		{
			other.SetType(type, SpecialType.NoChange, true);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Eight-way adjacency that excludes the tile itself. For example, (2,3) with (3,4) is true,
	/// but (2,3) with (4,3) is false.
	/// </summary>
	public bool IsNeighbor(Tile other)
	{
		if( xPos == other.xPos &&
		   yPos == other.yPos)
			return false;
		
		if( Mathf.Abs(xPos - other.xPos) <= 1 &&
			Mathf.Abs(yPos - other.yPos) <= 1)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// True within 5 cells on both axes, excluding the same cell.
	/// </summary>
	public bool IsSecondNeighbor(Tile other)
	{
		if( xPos == other.xPos &&
		   yPos == other.yPos)
			return false;
		
		if( Mathf.Abs(xPos - other.xPos) <= 5 &&
		    Mathf.Abs(yPos - other.yPos) <= 5)
			return true;
		
		if( Mathf.Abs(yPos - other.yPos) <= 5 &&
			Mathf.Abs(xPos - other.xPos) <= 5)
			return true;
		
		return false;
	}
	
	public void ChangePanda()
	{
		pandaObject.ChangePanda();
	}
	
	/// <summary>
	/// Starts the lighting timer that Update advances.
	/// </summary>
	public void FlipLightingReady()
	{
		lighting = -2.0f;
	}
}
