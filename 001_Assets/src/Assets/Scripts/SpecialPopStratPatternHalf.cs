/*
 * In normal play it plays a sound and turns every tile of a randomly chosen pattern into Normal1
 * with a flip effect, finishing in one call. In the last dance it pops the Square1 pattern and
 * awards a score. Guests get a fixed 5000; others get the lastDanceScore of the first condition
 * entry whose itemId is "patternhalf", and nothing if no entry matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialPopStratPatternHalf : SpecialPopStrategy {

	// Use this for initialization
	public SpecialPopStratPatternHalf ()
	{
	}
	
	public override void Start(int startX1, int startY1, int poppingChain1, int option1 = -1, int option2 = -1) {
		base.Start(startX1, startY1, poppingChain, option1, option2);
	}
	
	// Update is called once per frame
	public override bool Update () {
		if(AudioPlayer.GetInstance())
		{
			AudioPlayer.GetInstance().PlaySoundFile("Game_Fevermode_patternchange");
		}
		List<Tile> tiles = TileFactory.GetInstance().GetTileAsPattern(TileFactory.GetInstance().GetRandomPattern());
		foreach(Tile tile in tiles)
		{
			tile.FlipLightingReady();
			tile.SetTypeFlip(Tile.Type.Normal1);
		}
		return true;
	}
	
	public override bool LastDanceUpdate()
	{ 
		List<Tile> tiles = TileFactory.GetInstance().GetTileAsPattern(TilePattern.Square1);
		TileFactory.GetInstance().Pop(tiles, true, true, 0);
		
		Vector3 spPos = TileBoundary.GetPosition(startX, startY, TileFactory.GetInstance().tileNumX, TileFactory.GetInstance().tileNumY);
		if(GameManager.guestLoggedin)
		{
			ScoreBar.GetInstance().NewScoreGot(5000, spPos);
		}
		else
		{
			for(int i=0; i<DiscoPandaGamePlatform.inGameConditionInfoList.Count; i++)
			{
				INGAMECONTIDITIONINFO info = DiscoPandaGamePlatform.inGameConditionInfoList[i];
				if(info.itemId == "patternhalf")
				{
					ScoreBar.GetInstance().NewScoreGot(info.lastDanceScore, spPos);
					break;
				}
			}
		}
		return true;
	}
}
