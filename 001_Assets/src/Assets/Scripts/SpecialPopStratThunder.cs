/*
 * Moves a thunder particle from the start cell across each tile returned by GetMostTileList(0),
 * one frame at a time, and pops all of them once the last is reached. Update returns false while
 * the particle travels, so the factory keeps calling it. There is no last-dance override, so the
 * base LastDanceUpdate ends the effect at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialPopStratThunder : SpecialPopStrategy {
	List<Tile> tiles;
	int thunderGoingTileNum;
	GameObject thunderParticle;

	/// <summary>
	/// Particle travel speed in units per second.
	/// </summary>
	static readonly float thunderSpeed = 50;
	// Use this for initialization
	public SpecialPopStratThunder ()
	{
	}
	
	public override void Start(int startX1, int startY1, int poppingChain1, int option1 = -1, int option2 = -1) {
		base.Start(startX1, startY1, poppingChain1, option1, option2);
		tiles = TileFactory.GetInstance().GetMostTileList(0);
		thunderParticle = Object.Instantiate(PrefabFactory.GetInstance().thunderParticlePrefab, TileBoundary.GetPosition(startX, startY, 5, 5) + new Vector3(0,0,-8), Quaternion.identity) as GameObject;
		// Reset on every pop because the factory reuses this object.
		thunderGoingTileNum = 0;
	}
	
	// Update is called once per frame
	public override bool Update () {
		// This also covers an empty list: the first call destroys the particle and calls Pop with
		// the empty list.
		if(thunderGoingTileNum >= tiles.Count)
		{
			Object.Destroy(thunderParticle);
			TileFactory.GetInstance().Pop(tiles);
			return true;
		}
		// Destroyed tiles compare equal to null in Unity; they are dropped, and the move resumes
		// toward the next tile on the following frame.
		if(tiles[thunderGoingTileNum] == null)
		{
			tiles.RemoveAt(thunderGoingTileNum);
			return false;
		}
		Vector3 dist = tiles[thunderGoingTileNum].transform.position - thunderParticle.transform.position;
		dist.z = 0;
		// Snaps when the squared distance is below this frame's step; at 0.02 s per frame the step
		// is 1, so the particle snaps within 1 unit.
		if(dist.sqrMagnitude < Time.deltaTime * thunderSpeed)
		{
			thunderParticle.transform.position = tiles[thunderGoingTileNum].transform.position;
			thunderParticle.transform.position = new Vector3(thunderParticle.transform.position.x, thunderParticle.transform.position.y, -8);
			thunderGoingTileNum ++;
			if(thunderGoingTileNum == tiles.Count)
			{
				Object.Destroy(thunderParticle);
				TileFactory.GetInstance().Pop(tiles);
				return true;
			}
		}
		else
		{
			thunderParticle.transform.position += dist.normalized * Time.deltaTime * thunderSpeed;
		}
		return false;
	}
}
