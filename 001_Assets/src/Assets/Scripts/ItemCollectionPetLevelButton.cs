/*
 * Drives a pet's hidden-level button on the item collection screen. Awake hides the effects,
 * button art and face, shows the lock, and then sets the state from the pet's entry in the
 * platform pet list. Update re-applies that state every frame. At the hidden level the button
 * shows its effects and face, swaps the lock for the unlock image and deactivates itself.
 * Otherwise it shows effects and button text once ReadyForHiddenLevel passes. Two coroutines share
 * lockSignMatsNum: one picks the lock material every half second, and the other plays or stops the
 * lock's animation from that index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemCollectionPetLevelButton : MonoBehaviour 
{
	public PetServerID petID;
	public GameObject fx;
	public GameObject buttonOn;
	public GameObject buttonOnText;
	public GameObject face;
	public GameObject lockImage;
	public GameObject unlockImage;
	
	public Material[] lockSignMats;
	/// <summary>
	/// Index into lockSignMats shared by both coroutines: 0 and 1 alternate while the pet is ready,
	/// and 2 marks not ready, which also stops the lock animation.
	/// </summary>
	int lockSignMatsNum;
	

	
	void Awake() 
	{
		fx.SetActiveRecursively(false);
		buttonOn.SetActiveRecursively(false);
		buttonOnText.SetActiveRecursively(false);
		face.SetActiveRecursively(false);
		lockImage.SetActive(true);
		collider.enabled = true;
		unlockImage.renderer.enabled = false;
		
		// Applies the state at once so the first frame already matches the pet data.
		CheckHiddenLevel();
	}
	
	void Start()
	{
		StartCoroutine("Co_LockSignBlink");
		StartCoroutine("Co_LockSignScaleAnimationControll");
		
	}
	
	void Update()
	{
		// Each pass can only turn effects and buttons on or show the lock; nothing here turns fx,
		// buttonOn or buttonOnText back off.
		CheckHiddenLevel();
	}
	
	void CheckHiddenLevel()
	{
		
		foreach(PETINFO petinfo in DiscoPandaGamePlatform.petList)
		{
			// Pet ids are strings, so the enum is cast to its integer and formatted; a petID whose
			// value is 3 matches id "3".
			if(petinfo.id == ((int)petID).ToString())
				{
					if(petinfo.level == petinfo.hiddenLevel)
					{
						fx.SetActiveRecursively(true);
						face.SetActiveRecursively(true);
						lockImage.SetActive(false);
						// Deactivating the GameObject stops this component's Update and its
						// running coroutines.
						gameObject.active = false;
						unlockImage.renderer.enabled = true;
					}
					else
					{
						if(ReadyForHiddenLevel())
						{
							if(petinfo.isUnlocked && petinfo.level == petinfo.maxLevel) 
							{	
								buttonOn.SetActive(true);
							}
							fx.SetActiveRecursively(true);
							buttonOnText.SetActiveRecursively(true);
				
							collider.enabled = true;
						}
						// The lock stays visible whether or not the pet is ready; only its
						// material and animation differ, through the coroutines.
						lockImage.SetActive(true);
					}
				}
		}
	}
	
	/// <summary>
	/// Same item-count checks as ReadyForHiddenLevel, but it rejects only freeUse and ignores the
	/// level and unlock state.
	/// </summary>
	bool ReadyForHiddenLevelLock()
	{
		foreach(PETINFO petinfo in DiscoPandaGamePlatform.petList)
		{
		if(petinfo.id == ((int)petID).ToString())
				{
					List<PETGAMBELSETINFO> collection = DiscoPandaGamePlatform.petGambleCollectionInfo[((int)petID).ToString()];
					if(collection[0].itemList[0].count ==0 || collection[0].itemList[1].count ==0 || collection[0].itemList[2].count ==0
					|| collection[1].itemList[0].count ==0 || collection[1].itemList[1].count ==0 || collection[1].itemList[2].count ==0 
					|| collection[2].itemList[0].count ==0)
					{
						return false;	
					}
					else
					{
						if(petinfo.freeUse)
						{
							return false;		
						}
					}
				}
		}
		return true;
	}
	
	/// <summary>
	/// Rejects the pet if any of seven item counts is zero: the first three of sets 0 and 1, and
	/// the first of set 2. It also rejects freeUse, a level below maxLevel and a locked pet. It
	/// returns true when no pet entry matches petID.
	/// </summary>
	bool ReadyForHiddenLevel()
	{
		foreach(PETINFO petinfo in DiscoPandaGamePlatform.petList)
		{
		if(petinfo.id == ((int)petID).ToString())
				{
					List<PETGAMBELSETINFO> collection = DiscoPandaGamePlatform.petGambleCollectionInfo[((int)petID).ToString()];
					if(collection[0].itemList[0].count ==0 || collection[0].itemList[1].count ==0 || collection[0].itemList[2].count ==0
					|| collection[1].itemList[0].count ==0 || collection[1].itemList[1].count ==0 || collection[1].itemList[2].count ==0 
					|| collection[2].itemList[0].count ==0)
					{
						return false;	
					}
					else
					{
						if(petinfo.freeUse || petinfo.level != petinfo.maxLevel || !petinfo.isUnlocked)
						{
							return false;		
						}
					}
				}
		}
		return true;
	}
	
	IEnumerator Co_LockSignBlink()
	{
		float time = 0;
		float maxTime = 0.5f;
		if(ReadyForHiddenLevel())
		{
			// While ready, the index toggles 0, 1, 0. Coming from 2, it becomes 3, which the next
			// line resets to 0.
			lockSignMatsNum++;
			if(lockSignMatsNum >1) lockSignMatsNum = 0;
		}
		else
		{
			lockSignMatsNum = 2;
		}
		if(lockImage.activeInHierarchy)
			lockImage.renderer.material = lockSignMats[lockSignMatsNum];
		
		 // Waits about half a second of smoothed frame time, then starts a fresh copy of itself to
		 // repeat the cycle.
		 while (time <= maxTime) 
         {
            time += Time.smoothDeltaTime;
            yield return null;
         }
		 StartCoroutine("Co_LockSignBlink");
	}
	
	IEnumerator Co_LockSignScaleAnimationControll()
	{
		while(true)
		
		{
		// The animation runs while the index is 0 or 1, meaning ready, and stops at 2.
		if(lockSignMatsNum<2) {if(!lockImage.animation.isPlaying) lockImage.animation.Play();}
		else lockImage.animation.Stop();
		yield return null;
		}
	}
}
