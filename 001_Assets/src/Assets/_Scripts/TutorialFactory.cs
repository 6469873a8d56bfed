/*
 * Spawns preview tiles for a tutorial step: callers reach the scene's component through
 * GetInstance, and SetTutorialTiles destroys the previous preview objects before creating the new
 * step's, of which only step 1 has a tile.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialFactory : MonoBehaviour
{
	#region variables
	[SerializeField] Tile tilePrefab;
	
	//For preview
	private List<GameObject> tiles;

	private int currentTutoNum;

	#endregion
	#region singleton_stuff
	static TutorialFactory instance ;
	private TutorialFactory()
	{
		instance = this;
	}
	#endregion
	
	#region MonoBehaviour
	void Start()
	{
		tiles = new List<GameObject>();
	}
	void Update()
	{
	}
	#endregion
	#region my class methods
	public void SetTutorialTiles(int tutorialNum)
	{
		// to check if need to renew tiles
		if(currentTutoNum == tutorialNum)
		{
			// currentTutoNum starts at 0, so a first call with 0, or any repeat of the current
			// step, keeps the existing tiles.
			return;
		}
		
		foreach(GameObject oldTile in tiles)
		{
			Destroy(oldTile);
		}
		tiles.Clear();
		
		// 첫번째 블럭
		if(tutorialNum == 1)
		{
			Tile tile = Instantiate(tilePrefab) as Tile;
			tile.SetType(Tile.Type.Normal2, SpecialType.None, true, false, false);
			tiles.Add (tile.gameObject);
			// Removes only the Tile component, so the GameObject stays in tiles as a static
			// preview.
			Destroy(tile);
			tile.transform.position = TileBoundary.GetPosition(2, 3, 5, 5) + new Vector3(0,0,-5);
		}
		
		currentTutoNum = tutorialNum;
	}
	#endregion
	
	public static TutorialFactory GetInstance()
	{
		if (instance == null) {
			instance = FindObjectOfType (typeof(TutorialFactory)) as TutorialFactory;
		}
		
		if (instance == null) {
			Debug.LogError ("TutorialFactory needed");
		}
		return instance;
	}
}
