/*
 * Shows the pet chosen by GameManager.EarlyUnlockPetID. Awake finds that pet in the platform pet
 * list and spawns its prefab at a fixed spot. It then fills the name and description text, picks
 * the matching sound, hides the loading screen and logs an analytics event with the user and pet
 * IDs. Update then replays the chosen sound on a timer for as long as the object lives.
 */
using UnityEngine;
using System.Collections.Generic;


public class NewPetEarlyUnlock : MonoBehaviour
{

	public PandaUIButtonLoadScene buttonClose;

	// pet prefab
	public PetLevelClothes[] petPrefab;

	// pet Text
	public TextMesh petName;
	public TextMesh petDescription;

	public TextMesh RewardNum;

	// Sound
	private Soundlist m_Sound;
	private string m_SoundString;
	public float SoundWaitTime = 2f;
	/// <summary>
	/// Starts equal to SoundWaitTime's default and Update tests with a strict greater-than, so the
	/// sound first plays on the second frame rather than after a full wait. After each play it
	/// restarts at zero, so with the default of 2 the sound repeats about every 2 seconds plus a
	/// frame.
	/// </summary>
	private float waitTime = 2f;

	void Awake()
	{

		foreach(PETINFO p in DiscoPandaGamePlatform.petList)
		{



			if(p.id == GameManager.EarlyUnlockPetID)
			{
				PetLevelClothes petShow = null;



				// Pet IDs are compared as strings and map to prefab slots out of numeric order:
				// 101→0, 301→1, 401→2, 201→3, 601→4, 501→5, so petPrefab must be filled in that
				// order. The description text gets p.param as its {0} argument.
				if(p.id == 101.ToString() )
				{
					petShow = Instantiate(petPrefab[0]) as PetLevelClothes; 
					petName.text = PandaUITextMesh.GetText(2058);
					petDescription.text = string.Format( PandaUITextMesh.GetText(2070), p.param);
					m_Sound = Soundlist.PetItemSelect1;
					m_SoundString = "Game_PetItem_Select_Type1";
				}
				if(p.id == 301.ToString() )
				{
					
					petShow = Instantiate(petPrefab[1]) as PetLevelClothes; 
					petName.text = PandaUITextMesh.GetText(2060);
					petDescription.text = string.Format( PandaUITextMesh.GetText(2072), p.param);
					m_Sound = Soundlist.PetItemSelect3;
					m_SoundString = "Game_PetItem_Select_Type3";
				}
				if(p.id == 401.ToString() )
				{
					petShow = Instantiate(petPrefab[2]) as PetLevelClothes; 
					petName.text = PandaUITextMesh.GetText(2061);
					petDescription.text = string.Format( PandaUITextMesh.GetText(2073), p.param);
					m_Sound = Soundlist.PetItemSelect4;
					m_SoundString = "Game_PetItem_Select_Type4";
				}
				if(p.id == 201.ToString() )
				{
					petShow = Instantiate(petPrefab[3]) as PetLevelClothes; 
					petName.text = PandaUITextMesh.GetText(2059);
					petDescription.text = string.Format( PandaUITextMesh.GetText(2071), p.param);
					m_Sound = Soundlist.PetItemSelect2;
					m_SoundString = "Game_PetItem_Select_Type2";
				}
				if(p.id == 601.ToString() )
				{
					petShow = Instantiate(petPrefab[4]) as PetLevelClothes; 
					petName.text = PandaUITextMesh.GetText(2063);
					petDescription.text = string.Format( PandaUITextMesh.GetText(2075), p.param);
					m_Sound = Soundlist.PetItemSelect6;
					m_SoundString = "Game_PetItem_Select_Type6";
				}
				if(p.id == 501.ToString() )
				{
					petShow = Instantiate(petPrefab[5]) as PetLevelClothes; 
					petName.text = PandaUITextMesh.GetText(2062);
					petDescription.text = string.Format( PandaUITextMesh.GetText(2074), p.param);
					m_Sound = Soundlist.PetItemSelect5;
					m_SoundString = "Game_PetItem_Select_Type5";
				}
				
				// Null when the ID matched none of the six known pets, in which case no model is
				// shown.
				if(petShow != null)
				{
					// The spawned copy is placed at a fixed position, set to the pet's own level
					// and starts its "Dance" clip.
					petShow.transform.position = new Vector3(0f, -0.1f, -3.0f);
					petShow.petMaterial.SetFloat("_Bright", 1f);
					petShow.SetLevel( p.level );
					petShow.animation.Play("Dance");
				}
				
				// Only the first matching entry in the pet list is used.
				break;
			}
		}
		
		GameManager.LoadingScreenOff();			

		// KPI 를 쉽게 configuration 하기 위해
		Dictionary<string, string> kpi_params = new Dictionary<string, string>();
		kpi_params.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
		kpi_params.Add("UserID", LCSocialPlatform.myUserInfo.userId);
		kpi_params.Add("PetID", GameManager.EarlyUnlockPetID);
		LCFlurry.LogFlurryWithParameters("PetShop_CashUnlock", false, kpi_params);
	}

	void Update()
	{
		if(waitTime > SoundWaitTime)
		{
			AudioPlayer.GetInstance().PlaySoundFile(m_SoundString);

			waitTime = 0;
		}
		waitTime += Time.deltaTime;
	}
}
