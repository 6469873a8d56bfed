/*
 * Resolves the x2 item in one call. It counts a use and plays a sound, then either adds 200 points
 * when the chain is 1 or doubles the score and shows an x2 sign one unit below the cell.
 * Last-dance scoring is 500 for guests, otherwise the lastDanceScore of the first "x2" condition
 * entry.
 */
using UnityEngine;

public class SpecialPopStratStar : SpecialPopStrategy {

	// Use this for initialization
	public SpecialPopStratStar ()
	{
	}
	
	// Update is called once per frame
	public override bool Update ()
	{
		StageManager.x2Use++;
		if(AudioPlayer.GetInstance())
		{
			AudioPlayer.GetInstance().PlaySoundFile("Game_ItemEffect_x2Item");
		}
		Vector3 spPos = TileBoundary.GetPosition(startX, startY, TileFactory.GetInstance().tileNumX, TileFactory.GetInstance().tileNumY);
		if(poppingChain == 1)
		{
			ScoreBar.GetInstance().NewScoreGot(200, spPos);
		}
		else
		{
			ScoreBar.GetInstance().MultiplyScore(2);
			X2X4Sign newX2 = Object.Instantiate(PrefabFactory.GetInstance().x2) as X2X4Sign;
			newX2.ShowSign(spPos + new Vector3(0,-1,0));
		}
		return true;
	}
	
	public override bool LastDanceUpdate()
	{ 
		Vector3 spPos = TileBoundary.GetPosition(startX, startY, TileFactory.GetInstance().tileNumX, TileFactory.GetInstance().tileNumY);
		if(GameManager.guestLoggedin)
		{
			ScoreBar.GetInstance().NewScoreGot(500, spPos);
		}
		else
		{
			for(int i=0; i<DiscoPandaGamePlatform.inGameConditionInfoList.Count; i++)
			{
				INGAMECONTIDITIONINFO info = DiscoPandaGamePlatform.inGameConditionInfoList[i];
				if(info.itemId == "x2")
				{
					ScoreBar.GetInstance().NewScoreGot(info.lastDanceScore, spPos);
					break;
				}
			}
		}
		return true;
	}
}
