/*
 * Shows a marker on one collection item only when that item's id is in the static list of new item
 * ids. The marker starts hidden in Awake and is shown on the first match.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemPieceSignNew : MonoBehaviour 
{
	public PetServerID petID;
	public int collectionNum;
	public int itemNum;
	
	/// <summary>
	/// This must be filled before Awake runs; while it is null, every marker stays hidden.
	/// </summary>
	public static List<int> newCollections;
	
	void Awake() 
	{
		renderer.enabled = false;
		gameObject.SetActive(false);
		
		List<PETGAMBELSETINFO> collection = DiscoPandaGamePlatform.petGambleCollectionInfo[((int)petID).ToString()];	

		if(newCollections != null)
		{
			foreach(int NewItem in newCollections)
			{
				if (collection[collectionNum].itemList[itemNum].itemId == NewItem)
				{
					renderer.enabled = true;
					gameObject.SetActive(true);	
					return;
				}
			}
		}
	}
}
