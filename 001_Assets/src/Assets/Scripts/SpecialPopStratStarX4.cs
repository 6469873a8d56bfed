/*
 * Same flow as the x2 star with larger values: a chain of 1 adds 400 points, and any other chain
 * multiplies the score by 4 and shows the x4 sign. Unlike the x2 star, it increments no usage
 * counter. The last dance gives 500 for guests, or the first "x4" condition entry's
 * lastDanceScore.
 */
using UnityEngine;

public class SpecialPopStratStarX4 : SpecialPopStrategy {

	// Use this for initialization
	public SpecialPopStratStarX4 ()
	{
	}
	
	public override void Start(int startX1, int startY1, int poppingChain1, int option1 = -1, int option2 = -1) {
		base.Start(startX1, startY1, poppingChain1, option1, option2);
	}
	
	// Update is called once per frame
	public override bool Update ()
	{
		if(AudioPlayer.GetInstance())
		{
			AudioPlayer.GetInstance().PlaySoundFile("Game_ItemEffect_x4Item");
		}
		Vector3 spPos = TileBoundary.GetPosition(startX, startY, TileFactory.GetInstance().tileNumX, TileFactory.GetInstance().tileNumY);
		// Only a chain of exactly 1 gets the flat score; 0 or any chain above 1 takes the
		// multiplier branch.
		if(poppingChain == 1)
		{
			ScoreBar.GetInstance().NewScoreGot(400, spPos);
		}
		else
		{
			ScoreBar.GetInstance().MultiplyScore(4);
			X2X4Sign newX2 = Object.Instantiate(PrefabFactory.GetInstance().x4) as X2X4Sign;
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
				if(info.itemId == "x4")
				{
					ScoreBar.GetInstance().NewScoreGot(info.lastDanceScore, spPos);
					break;
				}
			}
		}
		return true;
	}
}
