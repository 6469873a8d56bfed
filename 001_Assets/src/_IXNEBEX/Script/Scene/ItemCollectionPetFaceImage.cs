/*
 * Awake finds the petList entry whose id matches petID, then gives this renderer colorMat and the
 * BG object colorBGMat, whatever the entry's unlock state; with no match the materials are left as
 * set in the scene.
 */
using UnityEngine;

public class ItemCollectionPetFaceImage : MonoBehaviour {

	public PetServerID	petID;
	public Material colorMat;
	public Material greyMat;
	public GameObject BG;
	public Material colorBGMat;
	public Material greyBGMat;

	void Awake(){
		foreach(PETINFO item in DiscoPandaGamePlatform.petList) 
		{
			if(item.id==((int)petID).ToString()){
				//Unlock check
				if(!item.isUnlocked)
				{
					this.renderer.material = colorMat;
					BG.renderer.material = colorBGMat;
				}
				else
				{
					this.renderer.material = colorMat;
					BG.renderer.material = colorBGMat;
				}
			}
		}
	}
}
