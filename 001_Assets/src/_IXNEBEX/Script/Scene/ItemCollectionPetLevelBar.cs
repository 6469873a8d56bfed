/*
 * Awake sets the shader's _Energy value for the matching pet: 0 while locked, otherwise level
 * divided by hiddenLevel, so level 3 of 6 gives 0.5.
 */
using UnityEngine;

public class ItemCollectionPetLevelBar : MonoBehaviour {

	public PetServerID	petID;
	void Awake(){
		foreach(PETINFO item in DiscoPandaGamePlatform.petList) 
		{
			if(item.id==((int)petID).ToString())
			{
				//Unlock check
				if(!item.isUnlocked)
				{
					this.renderer.material.SetFloat("_Energy",0);
				}
				else
				{
					this.renderer.material.SetFloat("_Energy",(float)item.level/(float)item.hiddenLevel);
				}
			}
		}
	}
}
