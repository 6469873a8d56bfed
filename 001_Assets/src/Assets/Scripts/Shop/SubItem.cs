/*
 * Shows a sub-item picture for one pet from DiscoPandaGamePlatform.petGambleCollectionInfo, keyed
 * by the pet id's integer as a string. Left reads set 0 and Right reads set 1, showing the
 * material of the highest of items 2, 1 and 0 with a nonzero count. Bottom only checks item 0 of
 * set 2. With no entry for the pet or no count, the renderer stays hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubItem : MonoBehaviour 
{
	public Material[] subItemMats;
	
	[SerializeField] 
	PetServerID petID;
	[SerializeField] 
	SubItem.SubItemPosType subType;
	
	// Use this for initialization
	void Start () 
	{
		// Hidden by default; only a matching nonzero count turns it on.
		renderer.enabled = false;
		if (!DiscoPandaGamePlatform.petGambleCollectionInfo.ContainsKey(((int)petID).ToString()))
		{
			return;
		}
		
		List<PETGAMBELSETINFO> petGambleInfoList = DiscoPandaGamePlatform.petGambleCollectionInfo[((int)petID).ToString()];
		
		if (subType == SubItemPosType.Left)
		{
			// Counts 0, 4 and 1 for items 0 to 2 pick subItemMats[2], since item 2 is checked
			// first.
			if (petGambleInfoList[0].itemList[2].count != 0)
			{
				renderer.enabled = true;
				renderer.material = subItemMats[2];
				renderer.sharedMaterial.SetFloat("_Bright", 1.0f);
			}
			else if (petGambleInfoList[0].itemList[1].count != 0)
			{
				renderer.enabled = true;
				renderer.material = subItemMats[1];
				renderer.sharedMaterial.SetFloat("_Bright", 1.0f);
			}
			else if (petGambleInfoList[0].itemList[0].count != 0)
			{
				renderer.enabled = true;
				renderer.material = subItemMats[0];
				renderer.sharedMaterial.SetFloat("_Bright", 1.0f);
			}
		}
		else if (subType == SubItemPosType.Right)
		{
			if (petGambleInfoList[1].itemList[2].count != 0)
			{
				renderer.enabled = true;
				renderer.material = subItemMats[2];
				renderer.sharedMaterial.SetFloat("_Bright", 1.0f);
			}
			else if (petGambleInfoList[1].itemList[1].count != 0)
			{
				renderer.enabled = true;
				renderer.material = subItemMats[1];
				renderer.sharedMaterial.SetFloat("_Bright", 1.0f);
			}
			else if (petGambleInfoList[1].itemList[0].count != 0)
			{
				renderer.enabled = true;
				renderer.material = subItemMats[0];
				renderer.sharedMaterial.SetFloat("_Bright", 1.0f);
			}
		}
		else if (subType == SubItemPosType.Bottom)
		{
			if (petGambleInfoList[2].itemList[0].count != 0)
			{
				renderer.enabled = true;
				renderer.material = subItemMats[0];
				renderer.sharedMaterial.SetFloat("_Bright", 1.0f);
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// Bottom comes first, so an unset field defaults to Bottom.
	/// </summary>
	enum SubItemPosType
	{
		Bottom, Left, Right
	}
}
