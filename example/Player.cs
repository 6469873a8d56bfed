using System.Collections.Generic;
using UnityEngine;

// The player's hand on the puzzle board (the host's input, as a finger on the screen): it looks at the board as it
// stands and drags through the longest run of tiles that chain one to the next (or through a run of a length given).
public static class Player
{
	const int LongestLooked = 10;

	// Drags the longest chain of the settled board (the host's drag); false while the tiles fall or none chain.
	public static bool Chain()
	{
		return Chain(2, LongestLooked);
	}

	// Drags a chain of that many tiles; false while the tiles fall or the board has none.
	public static bool ChainOf(int count)
	{
		return Chain(count, count);
	}

	static bool Chain(int least, int most)
	{
		TileFactory factory = TileFactory.GetInstance();
		if (factory == null || factory.falling)
			return false;
		List<Tile> tiles = factory.GetTileAsPattern(TilePattern.All);
		List<Tile> best = new List<Tile>();
		foreach (Tile tile in tiles)
		{
			if (!tile.falling)
				Longest(tiles, new List<Tile> { tile }, most, ref best);
		}
		if (best.Count < least)
			return false;
		Host.Drag(best.ConvertAll(t => t.gameObject).ToArray());
		return true;
	}

	static void Longest(List<Tile> tiles, List<Tile> path, int most, ref List<Tile> best)
	{
		if (path.Count > best.Count)
			best = new List<Tile>(path);
		if (best.Count == most)
			return;
		foreach (Tile next in tiles)
		{
			if (path.Contains(next) || !next.IsChainable(path[path.Count - 1]))
				continue;
			path.Add(next);
			Longest(tiles, path, most, ref best);
			path.RemoveAt(path.Count - 1);
		}
	}
}
