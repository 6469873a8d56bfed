/*
 * Pops the cross pattern centred on the start cell, adding 120 points per tile before the pop, and
 * behaves the same way in the last dance.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialPopStratBombCross : SpecialPopStrategy {

	// Use this for initialization
	public SpecialPopStratBombCross () {
	
	}
	
	public override void Start(int startX1, int startY1, int poppingChain1, int option1 = -1, int option2 = -1) {
		base.Start(startX1, startY1, poppingChain1, option1, option2);
	}
	
	// Update is called once per frame
	public override bool Update () {
		
		List<Tile> tiles = TileFactory.GetInstance().GetTileAsPattern(TilePattern.Cross, startX, startY);
		// The score is counted from the list before Pop, so nine tiles give 1080; Vector3.zero is
		// passed as the score position.
		ScoreBar.GetInstance().NewScoreGot(tiles.Count * 120, Vector3.zero);
		TileFactory.GetInstance().Pop(tiles);
		return true;
	}
	
	public override bool LastDanceUpdate()
	{
		List<Tile> tiles = TileFactory.GetInstance().GetTileAsPattern(TilePattern.Cross, startX, startY);
		ScoreBar.GetInstance().NewScoreGot(tiles.Count * 120, Vector3.zero);
		TileFactory.GetInstance().Pop(tiles);
		return true;
	}
}
