/*
 * Pops a bomb-shaped area around the start cell in a single call, with the size taken from the
 * chain count; in the last dance the size is fixed at 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialPopStratBomb : SpecialPopStrategy {
	
	// Use this for initialization
	public SpecialPopStratBomb ()
	{
	}
	
	public override void Start(int startX1, int startY1, int poppingChain1, int option1 = -1, int option2 = -1) {
		base.Start(startX1, startY1, poppingChain1, option1, option2);
	}
	// Update is called once per frame
	public override bool Update ()
	{
		List<Tile> tiles;
		int diameter;
		// A chain up to 4 gives 1, 5–8 gives 2, 9–12 gives 3 and anything larger gives 4; for
		// example, a chain of 6 gives a diameter of 2.
		if(poppingChain <= 4)
		{
			diameter = 1;
		}
		else if(poppingChain <= 8)
		{
			diameter = 2;
		}
		else if(poppingChain <= 12)
		{
			diameter = 3;
		}
		else
		{
			diameter = 4;
		}
		
		tiles = TileFactory.GetInstance().GetTileAsPattern(TilePattern.Bomb, startX, startY, diameter);
		TileFactory.GetInstance().Pop(tiles);
		return true;
	}

	
	public override bool LastDanceUpdate()
	{
		List<Tile> tiles;
		int diameter = 1;
		tiles = TileFactory.GetInstance().GetTileAsPattern(TilePattern.Bomb, startX, startY, diameter);
		TileFactory.GetInstance().Pop(tiles);
		return true;
	}
}
