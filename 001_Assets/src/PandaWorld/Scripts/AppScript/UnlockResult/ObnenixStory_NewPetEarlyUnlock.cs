/*
 * Renders a newly unlocked pet into an off-screen texture. Start makes a 720×405 render texture
 * with a 16-bit depth buffer, points this camera at it and puts it on rtImageTarget's material. It
 * then spawns the pet chosen by GameManager.EarlyUnlockPetID and hands the pet's name to the share
 * button. OnDestroy logs a not-posted analytics event unless DoneObnenixStory was set to true
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObnenixStory_NewPetEarlyUnlock : MonoBehaviour
{
	public RenderTexture rt;
	public GameObject rtImageTarget;
	
	public PetLevelClothes[] petPrefab;
	
	public ObnenixStoryButton_NewPetEarlyUnlock ksButton;
	
	public bool DoneObnenixStory;

	void Start()
	{
		rt = new RenderTexture(720, 405, 16, RenderTextureFormat.Default);
	
		camera.targetTexture = rt;
		
		camera.aspect = 1.7333333f;

		rtImageTarget.renderer.material.SetTexture("_MainTex", rt);
		
		foreach(PETINFO p in DiscoPandaGamePlatform.petList)
		{
			if(p.id == GameManager.EarlyUnlockPetID)
			{
				ksButton.petName = p.name;
				
				PetLevelClothes petShow = null;
				
				// Uses the same string-ID-to-prefab-slot order as NewPetEarlyUnlock, so petPrefab
				// must be filled the same way.
				if(p.id == 101.ToString() )
				{
					petShow = Instantiate(petPrefab[0]) as PetLevelClothes;
				}
				if(p.id == 301.ToString() )
				{
					petShow = Instantiate(petPrefab[1]) as PetLevelClothes;
				}
				if(p.id == 401.ToString() )
				{
					petShow = Instantiate(petPrefab[2]) as PetLevelClothes;
				}
				if(p.id == 201.ToString() )
				{
					petShow = Instantiate(petPrefab[3]) as PetLevelClothes;
				}
				if(p.id == 601.ToString() )
				{
					petShow = Instantiate(petPrefab[4]) as PetLevelClothes;
				}
				if(p.id == 501.ToString() )
				{
					petShow = Instantiate(petPrefab[5]) as PetLevelClothes;
				}
				
				if(petShow != null)
				{
					// The spawned copy loses its InGamePetMovement component and is always shown
					// at level 1, whatever the pet's actual level.
					Destroy(petShow.GetComponent<InGamePetMovement>());
					petShow.transform.position = new Vector3(-18.1f, -1.2f, -5.0f);
					petShow.petMaterial.SetFloat("_Bright", 1f);
					petShow.SetLevel( 1 );
				}
				
				break;
			}
		}
		
		DoneObnenixStory = false;
	}

	void OnDestroy()
	{
		// The false event fires only if nothing set DoneObnenixStory to true before the object was
		// destroyed.
		if(DoneObnenixStory == false)
		{
			Dictionary<string, string> kpi_params = new Dictionary<string, string>();
			kpi_params.Add("UserID", LCSocialPlatform.myUserInfo.userId);
			kpi_params.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
			kpi_params.Add("ObnenixPost", false.ToString());
			LCFlurry.LogFlurryWithParameters("Scene_PetUnlock", false, kpi_params);
		}
	}
}
