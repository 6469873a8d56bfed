/*
 * Queues special tile effects and runs each one through a strategy object chosen by its
 * SpecialType. AddSpecialPop filters the four pattern and type-bomb effects by rank before queuing
 * them. Update runs Star and StarX4 at once, and takes other entries one at a time in arrival
 * order, only while tiles are not falling and fever mode is off. Update returns true on the frame
 * a queued entry finishes. Setting lastDance switches queued entries to LastDanceUpdate and stops
 * the immediate Star handling.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialPopFactory : MonoBehaviour {
	
	private SpecialPopFactory()
	{
		instance = this;
	}
	
	List<SpecialPop> spPops;
	/// <summary>
	/// One pending effect: the board cell, the chain count from the triggering pop, and two option
	/// values that AddSpecialPop always sets to 0.
	/// </summary>
	class SpecialPop {
		public int x;
		public int y;
		public int poppingChain;
		public int option1;
		public int option2;
		public SpecialType spType;
	}
	SpecialPop currentPop;
	public bool lastDance;

	/// <summary>
	/// One reusable instance per strategy type serves every pop of that type, so each Start must
	/// reset its per-pop state.
	/// </summary>
	List<SpecialPopStrategy> spStrats;
	SpecialPopStrategy currentStrat;
	
	void Awake () {
		spPops = new List<SpecialPop>();
		spStrats = new List<SpecialPopStrategy>();
		lastDance = false;
		
	}
	void Start()
	{
		// Update indexes this list by the SpecialType integer value, so the Add order here must
		// match that enum's order.
		spStrats.Add (new SpecialPopStratPattern());
		spStrats.Add (new SpecialPopStratStar());
		spStrats.Add (new SpecialPopStratThunder());
		spStrats.Add (new SpecialPopStratTypeBomb());
		spStrats.Add (new SpecialPopStratBomb());
		spStrats.Add (new SpecialPopStratStarX4());
		spStrats.Add (new SpecialPopStratBombCross());
		spStrats.Add (new SpecialPopStratPatternHalf());
		spStrats.Add (new SpecialPopStratTypeBombHalf());
	}
	// Update is called once per frame
	bool Update () 
	{		
		if(lastDance == false)
		{
			// Walks backward so RemoveAt does not skip entries; the star strategies return true
			// from their first Update, so they leave the queue on the same frame.
			for(int i = spPops.Count - 1; i >= 0; i--)
			{
				if(spPops[i].spType == SpecialType.Star || spPops[i].spType == SpecialType.StarX4)
				{
					currentStrat = spStrats[(int)spPops[i].spType];
					currentStrat.Start(spPops[i].x, spPops[i].y, spPops[i].poppingChain, spPops[i].option1, spPops[i].option2);
					if(currentStrat.Update())
					{
						spPops.RemoveAt(i);
					}
				}
			}
		}

		if(TileFactory.GetInstance().falling)
			return false;

		if(FeverGage.GetInstance().IsInFeverMode())
			return false;
		
		// Takes the oldest entry and calls Start once; later frames only call Update or
		// LastDanceUpdate until it reports true.
		if(currentPop == null && spPops.Count != 0)
		{
			currentPop = spPops[0];
			spPops.RemoveAt(0);
			currentStrat = spStrats[(int)currentPop.spType];
			currentStrat.Start(currentPop.x, currentPop.y, currentPop.poppingChain, currentPop.option1, currentPop.option2);
		}
		if(currentPop != null)
		{
			if(lastDance)
			{
				if(currentStrat.LastDanceUpdate())
				{
					currentPop = null;
					return true;
				}
			}
			else
			{
				if(currentStrat.Update())
				{
					currentPop = null;
					return true;
				}
			}
		}
		return false;
	}

	public bool IsSpecialPopWaiting()
	{
		if(spPops == null || spPops.Count == 0)
		{
			return false;
		}
		return true;
	}

	public bool IsThereSpecialPop()
	{
		// Also true while an entry is running but the queue is empty.
		if(spPops == null || spPops.Count == 0)
		{
			if(currentPop == null)
			return false;
		}
		return true;
	}
	public void AddSpecialPop(int x, int y, SpecialType spType, int poppingChain)
	{
		int option1 = 0;
		int option2 = 0;
		
		// Rank, highest first: Pattern, TypeBomb, PatternHalf, TypeBombHalf. A new entry is
		// dropped, and its tile saved for revival, if one of equal or higher rank is queued;
		// lower-ranked queued entries are removed and saved with their own type. The scan runs
		// from the end and stops at the first blocker, so with the queue [Pattern, TypeBombHalf],
		// adding TypeBomb removes the TypeBombHalf and then drops the TypeBomb. Only queued
		// entries are compared, not currentPop, and other types are always queued.
		if(spType == SpecialType.Pattern)
		{
			for(int i = spPops.Count - 1 ; i >=0 ; i --)
			{
				if(spPops[i].spType == SpecialType.Pattern)						//중복 삭제
				{
					TileFactory.GetInstance().SaveTileForRevival(Tile.Type.NormalRandom, SpecialType.Pattern);					
					return;
				}
				if(spPops[i].spType == SpecialType.TypeBomb || spPops[i].spType == SpecialType.PatternHalf || spPops[i].spType == SpecialType.TypeBombHalf)	//패턴이 더 높은 우선순위
				{
					TileFactory.GetInstance().SaveTileForRevival(Tile.Type.NormalRandom, spPops[i].spType);	
					spPops.RemoveAt(i);
					continue;
				}
			}
		}
		
		else if(spType == SpecialType.TypeBomb)
		{
			for(int i = spPops.Count - 1 ; i >=0 ; i --)
			{
				if(spPops[i].spType == SpecialType.Pattern || spPops[i].spType == SpecialType.TypeBomb)	//중복 삭제, 삭제할때 즉시 체크 하므로 스트레티지 구성순서는 중간에 이상할 수 없음
				{
					TileFactory.GetInstance().SaveTileForRevival(Tile.Type.NormalRandom, SpecialType.TypeBomb);	
					return;
				}
				if(spPops[i].spType == SpecialType.PatternHalf || spPops[i].spType == SpecialType.TypeBombHalf)
				{
					TileFactory.GetInstance().SaveTileForRevival(Tile.Type.NormalRandom, spPops[i].spType);	
					spPops.RemoveAt(i);
					continue;
				}
			}
		}
		else if(spType == SpecialType.PatternHalf)
		{
			for(int i = spPops.Count - 1 ; i >=0 ; i --)
			{
				if(spPops[i].spType == SpecialType.Pattern || spPops[i].spType == SpecialType.TypeBomb || spPops[i].spType == SpecialType.PatternHalf)
				{
					TileFactory.GetInstance().SaveTileForRevival(Tile.Type.NormalRandom, SpecialType.PatternHalf);						
					return;
				}
				if(spPops[i].spType == SpecialType.TypeBombHalf)	//패턴이 더 높은 우선순위
				{
					TileFactory.GetInstance().SaveTileForRevival(Tile.Type.NormalRandom, spPops[i].spType);	
					spPops.RemoveAt(i);
					continue;
				}
			}
		}
		else if(spType == SpecialType.TypeBombHalf)
		{
			// Lowest rank: any of the four already queued blocks it, and nothing is removed.
			for(int i = spPops.Count - 1 ; i >=0 ; i --)
			{
				if(spPops[i].spType == SpecialType.Pattern || spPops[i].spType == SpecialType.TypeBomb || spPops[i].spType == SpecialType.PatternHalf || spPops[i].spType == SpecialType.TypeBombHalf)	//중복 삭제
				{
					TileFactory.GetInstance().SaveTileForRevival(Tile.Type.NormalRandom, SpecialType.TypeBombHalf);											
					return;
				}

			}
		}
		
		SpecialPop newPop = new SpecialPop();
		newPop.x = x;
		newPop.y = y;
		newPop.poppingChain = poppingChain;
		newPop.option1 = option1;
		newPop.option2 = option2;
		newPop.spType = spType;
		
		spPops.Add(newPop);
	}
	
	static SpecialPopFactory instance;
	public static SpecialPopFactory GetInstance(){
		if(instance == null)
		{
			instance =  FindObjectOfType(typeof (SpecialPopFactory)) as SpecialPopFactory;
		}
		if(instance == null)
		{
			Debug.LogError("SpecialPopFactory needed");
		}
		return instance;
	}
}
