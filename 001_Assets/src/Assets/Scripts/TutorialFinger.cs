/*
 * Moves a finger pointer along a queued path of board tiles and loops over it. Add appends tile
 * indices, and Clear empties the path and rewinds. Each frame, Update hides the renderer when the
 * path is empty; otherwise it advances a float cursor and places the finger between the two tiles
 * the cursor falls between.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialFinger : MonoBehaviour
{
	private List<int> tutorialTiles;

	/// <summary>
	/// Path cursor measured in tile steps, where -1 means before the first tile. It grows by 4 per
	/// second, so each move from one tile to the next takes a quarter second.
	/// </summary>
	private float currentFingerPos = -1f;

	private void Awake()
	{
		tutorialTiles = new List<int>();
	}

	private void Update()
	{
		if (tutorialTiles.Count == 0)
		{
			GetComponent<Renderer>().enabled = false;
			return;
		}
		GetComponent<Renderer>().enabled = true;
		currentFingerPos += Time.deltaTime * 4f;
		// After the cursor passes the last tile, it restarts at -1 and the finger keeps its
		// position for this frame.
		if ((int)currentFingerPos >= tutorialTiles.Count)
		{
			currentFingerPos = -1f;
			return;
		}
		int num;
		int num2;
		// The cast truncates toward zero, so a cursor between -1 and 0 gives index 0. On the final
		// index there is no next tile, so the finger rests there; for example, with 3 tiles a
		// cursor of 2.4 holds on tile 2.
		if ((int)currentFingerPos + 1 >= tutorialTiles.Count)
		{
			num = tutorialTiles[(int)currentFingerPos];
			// A tile index maps to column index % tileNumX and row index / tileNumX; with tileNumX
			// 7, tile 15 is column 1, row 2. The offset puts the finger below and in front of the
			// tile.
			Vector3 position = TileBoundary.GetPosition(num % TileFactory.GetInstance().tileNumX, num / TileFactory.GetInstance().tileNumX, TileFactory.GetInstance().tileNumX, TileFactory.GetInstance().tileNumY);
			base.transform.position = position + new Vector3(0f, -1f, -5f);
		}
		else if (currentFingerPos < 0f)
		{
			num2 = tutorialTiles[0];
			Vector3 position2 = TileBoundary.GetPosition(num2 % TileFactory.GetInstance().tileNumX, num2 / TileFactory.GetInstance().tileNumX, TileFactory.GetInstance().tileNumX, TileFactory.GetInstance().tileNumY);
			base.transform.position = position2 + new Vector3(0f, -1f, -5f);
		}
		else
		{
			num = tutorialTiles[(int)currentFingerPos];
			Vector3 position3 = TileBoundary.GetPosition(num % TileFactory.GetInstance().tileNumX, num / TileFactory.GetInstance().tileNumX, TileFactory.GetInstance().tileNumX, TileFactory.GetInstance().tileNumY);
			num2 = tutorialTiles[(int)currentFingerPos + 1];
			Vector3 position4 = TileBoundary.GetPosition(num2 % TileFactory.GetInstance().tileNumX, num2 / TileFactory.GetInstance().tileNumX, TileFactory.GetInstance().tileNumX, TileFactory.GetInstance().tileNumY);
			// Linear blend by the cursor's fraction: at cursor 1.25 the finger sits 75% at tile 1
			// and 25% at tile 2.
			base.transform.position = position3 * (1f - (currentFingerPos - (float)(int)currentFingerPos)) + position4 * (currentFingerPos - (float)(int)currentFingerPos) + new Vector3(0f, -1f, -5f);
		}
	}

	public void Clear()
	{
		tutorialTiles.Clear();
		// Rewinding lets a newly added path start from its first tile.
		currentFingerPos = -1f;
	}

	public void Add(int number)
	{
		tutorialTiles.Add(number);
	}
}
