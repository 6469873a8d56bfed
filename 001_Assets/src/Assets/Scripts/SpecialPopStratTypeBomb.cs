/*
 * Turns the tiles from GetMostTileList(1) and GetMostTileList(2) into the type from
 * GetMostTileType(0) with a flip effect, all in one call. It counts a use each time Start runs. In
 * the last dance it instead scores 1000 for guests, or the first "color" condition entry's
 * lastDanceScore, then pops the tiles of GetMostTileList(0).
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialPopStratTypeBomb : SpecialPopStrategy {

	// Use this for initialization
	public SpecialPopStratTypeBomb ()
	{
	}
	
	public override void Start(int startX1, int startY1, int poppingChain1, int option1 = -1, int option2 = -1) {
		StageManager.colorUse++;
		base.Start(startX1, startY1, poppingChain1, option1, option2);
	}
	
	// Update is called once per frame
	public override bool Update () {
		List<Tile> tiles;
		List<Tile> thirdTiles;
		Tile.Type tileType;
		tileType = TileFactory.GetInstance().GetMostTileType(0);
		tiles = TileFactory.GetInstance().GetMostTileList(1);
		thirdTiles = TileFactory.GetInstance().GetMostTileList(2);
		foreach(Tile tile in tiles)
		{
			tile.FlipLightingReady();
			tile.SetTypeFlip(tileType);
		}
		
		foreach(Tile tile in thirdTiles)
		{
			tile.FlipLightingReady();
			tile.SetTypeFlip(tileType);
		}
		return true;
	}
	
	public override bool LastDanceUpdate()
	{
		List<Tile> tiles;
		tiles = TileFactory.GetInstance().GetMostTileList(0);
		
		// The score is awarded at the start cell's board position before the tiles are popped.
		Vector3 spPos = TileBoundary.GetPosition(startX, startY, TileFactory.GetInstance().tileNumX, TileFactory.GetInstance().tileNumY);
		if(GameManager.guestLoggedin)
		{
			ScoreBar.GetInstance().NewScoreGot(1000, spPos);
		}
		else
		{
			for(int i=0; i<DiscoPandaGamePlatform.inGameConditionInfoList.Count; i++)
			{
				INGAMECONTIDITIONINFO info = DiscoPandaGamePlatform.inGameConditionInfoList[i];
				if(info.itemId == "color")
				{
					ScoreBar.GetInstance().NewScoreGot(info.lastDanceScore, spPos);
					break;
				}
			}
		}
		TileFactory.GetInstance().Pop(tiles, true, true, 0);
		return true;
	}
}
