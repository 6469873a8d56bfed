/*
 * Drives the result window shown after a gacha draw, reading the outcome from
 * DiscoPandaGamePlatform.gambleResult and the shared pet lists. Start branches once on that
 * result. A drawn pet is spawned dancing, with the button layout chosen by its unlock state. A
 * collection item for pets 101 to 601 raises counts in the shared collection data, may grant set
 * rewards or a hidden level, and selects that pet for display. SetPetInfo and SetPet rebuild the
 * preview pet for currentPetNum, which SelectLastPet and SelectNextPet cycle. Update refreshes
 * texts every frame and sends one analytics event per window, guarded by flag; OnDestroy clears
 * the popup flags set in Awake and Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;
using System.Linq;
using ZalreLia;
using ZalreLia.RGA;

public class GotchaDone : MonoBehaviour {

	/// <summary>
	/// Order matters: indices 0 to 5 hold the prefabs for pet ids 101, 301, 401, 201, 601 and 501,
	/// the mapping used by both Start and SetPetInfo.
	/// </summary>
	public PetLevelClothes[] petPrefab;
	public TextMesh petName;

	public CollectionDoneWindow doneWindowPrefab;

	public GameObject lostRewardCash;
	public GameObject lostRewardCoin;
	public TextMesh lostRewardAmount;

	public GameObject lockImage;

	public GameObject pandaUnlokcModalPrefab;

	/// <summary>
	/// Face materials in the same index order as petPrefab, chosen in SetPetInfo.
	/// </summary>
	public Material[] petFaceMats;
	public GameObject petFace;
	public GameObject newPetSign;
	
	[SerializeField] ItemStore itemStore;
	/// <summary>
	/// Index into DiscoPandaGamePlatform.petList of the pet shown in the preview, or -1 for none;
	/// Start resets it to -1 after reading it once.
	/// </summary>
	public int currentPetNum = -1;
	/// <summary>
	/// Set by SetPet to the numeric id of the pet last shown.
	/// </summary>
	public int currentPetServerID = -1;
	
	public GameObject pandaUnlockModalPrefab;

	public GameObject buttonShare;
	public GameObject expItem;

	/// <summary>
	/// Level of the pet at currentPetNum when Start ran, used by ShowExpUp to look up that level's
	/// exp band.
	/// </summary>
	private int petLevelPrev;

	void Awake()
	{
		GameManager.isGotchaDoneWindow = true;
		// Re-armed for every new window so Update sends exactly one analytics event for it.
		flag = true;
	}

	void Start () 
	{
		GameManager.isPopedUp = true;

		// currentPetNum must already be a valid petList index here, since it is only reset to -1 a
		// few lines below.
		PETINFO petInfo = DiscoPandaGamePlatform.petList[currentPetNum];
		petLevelPrev = petInfo.level;

		if (AudioPlayer.GetInstance ()) {
			AudioPlayer.GetInstance ().PlaySoundFile ("Game_Result_ResultWindow");
		}
		// With no pet selected, SetPetInfo below shows petResultText and hides the level display.
		currentPetNum = -1;
		petFace.renderer.enabled = false;

		lostRewardCash.renderer.enabled = false;
		lostRewardCoin.renderer.enabled = false;
		lockImage.renderer.enabled = false;
		newPetSign.renderer.enabled = false;

		lostRewardAmount.text = string.Empty;
		
		SetPetInfo ();
		petResult [0].renderer.enabled = false;
		petResult [0].level.renderer.enabled = false;

		// A drawn pet is shown at the drawn level (gambleResult.amount) with its own sound. Any
		// petId outside the six handled leaves newPet null, so no pet is spawned but the button
		// layout still runs.
		if (DiscoPandaGamePlatform.gambleResult.assetName == "pet") {
			petResult[0].renderer.enabled = true;
			GameManager.itemStoreRefreshNeeded = true;
			newPetSign.renderer.enabled = false;

			PetLevelClothes newPet = null;
			if (DiscoPandaGamePlatform.gambleResult.petId == 101) {
				newPet = Instantiate (petPrefab [0]) as PetLevelClothes;
				if (AudioPlayer.GetInstance ()) {
					AudioPlayer.GetInstance ().PlaySoundFileDelayed (1f, "Game_PetItem_Select_Type1");
				}
			} else if (DiscoPandaGamePlatform.gambleResult.petId == 301) {
				newPet = Instantiate (petPrefab [1]) as PetLevelClothes;
				if (AudioPlayer.GetInstance ()) {
					AudioPlayer.GetInstance ().PlaySoundFileDelayed (1f, "Game_PetItem_Select_Type3");
				}
			} else if (DiscoPandaGamePlatform.gambleResult.petId == 401) {
				newPet = Instantiate (petPrefab [2]) as PetLevelClothes;
				if (AudioPlayer.GetInstance ()) {
					AudioPlayer.GetInstance ().PlaySoundFileDelayed (1f, "Game_PetItem_Select_Type4");
				}
			} else if (DiscoPandaGamePlatform.gambleResult.petId == 201) {
				newPet = Instantiate (petPrefab [3]) as PetLevelClothes;
				if (AudioPlayer.GetInstance ()) {
					AudioPlayer.GetInstance ().PlaySoundFileDelayed (1f, "Game_PetItem_Select_Type2");
				}
			} else if (DiscoPandaGamePlatform.gambleResult.petId == 601) {
				newPet = Instantiate (petPrefab [4]) as PetLevelClothes;
				if (AudioPlayer.GetInstance ()) {
					AudioPlayer.GetInstance ().PlaySoundFileDelayed (1f, "Game_PetItem_Select_Type6");
				}
			} else if (DiscoPandaGamePlatform.gambleResult.petId == 501) {
				newPet = Instantiate (petPrefab [5]) as PetLevelClothes;
				if (AudioPlayer.GetInstance ()) {
					AudioPlayer.GetInstance ().PlaySoundFileDelayed (1f, "Game_PetItem_Select_Type5");
				}
			}

			if(newPet != null)
			{
				newPet.SetLevel(DiscoPandaGamePlatform.gambleResult.amount);
				newPet.petMaterial.SetFloat("_Bright", 1f);
				newPet.transform.position = new Vector3(0f, 1.4f, -24f);
				newPet.transform.localScale = new Vector3(1.6f, 1.6f, 0.1f);
				newPet.animation.Play("Dance");
				newPet.transform.parent = this.transform;
			}
			
			petResultText.renderer.enabled = false;

			// Default layout: all buttons centred at x 0, keeping ButtonNewPet's y and z; the
			// branches below may move them or switch them on.
			OKButton.SetActiveRecursively(false);
			ButtonCollection.SetActiveRecursively(false);
			ButtonClose.transform.localPosition = new Vector3(0f, ButtonNewPet.transform.localPosition.y, ButtonNewPet.transform.localPosition.z);
			OKButton.transform.localPosition = new Vector3(0f, ButtonNewPet.transform.localPosition.y, ButtonNewPet.transform.localPosition.z);
			ButtonNewPet.transform.localPosition = new Vector3(0f, ButtonNewPet.transform.localPosition.y, ButtonNewPet.transform.localPosition.z);
			buttonShare.SetActive(false);

			// For a newly unlocked pet, logged-in players get the buttons shifted to x -2.5 with
			// the share button beside them; otherwise everything stays centred.
			if(DiscoPandaGamePlatform.gambleResult.newPetUnlocked)
			{

				if(LCFacebook.isLogin == false)
				{
					ButtonClose.transform.localPosition = new Vector3(0f, ButtonNewPet.transform.localPosition.y, ButtonNewPet.transform.localPosition.z);
					OKButton.transform.localPosition = new Vector3(0f, ButtonNewPet.transform.localPosition.y, ButtonNewPet.transform.localPosition.z);
					ButtonNewPet.transform.localPosition = new Vector3(0f, ButtonNewPet.transform.localPosition.y, ButtonNewPet.transform.localPosition.z);
					buttonShare.SetActive(false);
				}
				else
				{
					ButtonClose.transform.localPosition = new Vector3(-2.5f, ButtonNewPet.transform.localPosition.y, ButtonNewPet.transform.localPosition.z);
					OKButton.transform.localPosition = new Vector3(-2.5f, ButtonNewPet.transform.localPosition.y, ButtonNewPet.transform.localPosition.z);
					ButtonNewPet.transform.localPosition = new Vector3(-2.5f, ButtonNewPet.transform.localPosition.y, ButtonNewPet.transform.localPosition.z);
					buttonShare.SetActive(true);
				}

				ButtonNewPet.sceneName = "PetStore";
				ButtonNewPet.gameObject.SetActiveRecursively(false);
				ButtonClose.SetActiveRecursively(true);
				newPetSign.renderer.enabled = true;
				PETINFO petti = DiscoPandaGamePlatform.petUnlockInfo[0];
				// The first unlock entry's reward is shown with cash taking priority over coin; if
				// neither is positive, the amount text stays empty and both icons stay hidden.
				if(petti.rewardCash > 0) {
					lostRewardCash.renderer.enabled = true;
					lostRewardCoin.renderer.enabled = false;
					lostRewardAmount.text = "+" + petti.rewardCash;
				} else if(petti.rewardCoin > 0) {
					lostRewardCash.renderer.enabled = false;
					lostRewardCoin.renderer.enabled = true;
					lostRewardAmount.text = "+" + petti.rewardCoin;
				}
			}
			else if (DiscoPandaGamePlatform.gambleResult.higherPetUnlocked)
			{
				ButtonClose.transform.localPosition = new Vector3(0f, ButtonNewPet.transform.localPosition.y, ButtonNewPet.transform.localPosition.z);
				buttonShare.SetActive(false);
				ButtonNewPet.sceneName = "PetLevelUp";
				ButtonNewPet.gameObject.SetActiveRecursively(true);
				ButtonClose.SetActiveRecursively(false);
				PETINFO petti = DiscoPandaGamePlatform.petUnlockInfo[0];
				if(petti.rewardCash > 0) {
					lostRewardCash.renderer.enabled = true;
					lostRewardCoin.renderer.enabled = false;
					lostRewardAmount.text = "+" + petti.rewardCash;
				} else if(petti.rewardCoin > 0) {
					lostRewardCash.renderer.enabled = false;
					lostRewardCoin.renderer.enabled = true;
					lostRewardAmount.text = "+" + petti.rewardCoin;
				}
			}
			else
			{
				ButtonClose.transform.localPosition = new Vector3(0f, ButtonNewPet.transform.localPosition.y, ButtonNewPet.transform.localPosition.z);
				buttonShare.SetActive(false);
				ButtonNewPet.gameObject.SetActiveRecursively(false);
				ButtonClose.SetActiveRecursively(true);
			}
		} else if(DiscoPandaGamePlatform.gambleResult.petId >= 101 && DiscoPandaGamePlatform.gambleResult.petId <= 601)
		{
			Debug.Log("Pet Item Collected");
			List<PETGAMBELSETINFO> petItemCollection = DiscoPandaGamePlatform.petGambleCollectionInfo[DiscoPandaGamePlatform.gambleResult.petId.ToString()];
			for(int i=0; i<petItemCollection.Count; i++)
			{
				for(int j=0; j<petItemCollection[i].itemList.Count; j++)
				{
					if(petItemCollection[i].itemList[j].itemId == DiscoPandaGamePlatform.gambleResult.id)
					{
						PETGAMBLEITEMINFO petItemCollectionItem = petItemCollection[i].itemList[j];
						petItemCollectionItem.count++;
						petItemCollection[i].itemList[j] = petItemCollectionItem;
						
						// Casts petId straight to PetServerID, so the enum's numeric values must
						// equal the server pet ids.
						PetServerID petServerID = (PetServerID)(DiscoPandaGamePlatform.gambleResult.petId);
						ButtonCollection.GetComponent<PandaUIButtonLoadCollection>().PetID = petServerID;
						// && binds tighter than ||, so any pickup in set 2 grants a reward. In
						// sets 0 and 1, a reward comes only when the new count equals the minimum
						// of the set's first three items. Example: counts [2,2,1], picking item 2
						// gives [2,2,2] with minimum 2, which matches, so rewardCount goes up;
						// picking item 0 from [1,1,0] gives minimum 0, so no reward.
						if((i == 0 || i == 1) &&
						   Mathf.Min(new int[]{petItemCollection[i].itemList[0].count, petItemCollection[i].itemList[1].count, petItemCollection[i].itemList[2].count}) == petItemCollectionItem.count ||
						   i == 2)
						{
							ShowIfCollectionNew.newCollectionGot = true;
							PETGAMBELSETINFO petGambelSetInfo = petItemCollection[i];
							petGambelSetInfo.canReward = true;
							petGambelSetInfo.rewardCount++;
							petItemCollection[i] = petGambelSetInfo;
							ButtonCollection.SetActive(true);
						}


						// First copy of this item: mark it as new. When all seven tracked slots
						// (three in set 0, three in set 1, one in set 2) are now non-zero, open
						// the completion window.
						if(petItemCollectionItem.count == 1)
						{
							ShowIfCollectionNew.newCollectionGot = true;
							ButtonCollection.SetActive(true);

							if(petItemCollection[0].itemList[0].count != 0 &&
							   petItemCollection[0].itemList[1].count != 0 &&
							   petItemCollection[0].itemList[2].count != 0 &&
							   petItemCollection[1].itemList[0].count != 0 &&
							   petItemCollection[1].itemList[1].count != 0 &&
							   petItemCollection[1].itemList[2].count != 0 &&
							   petItemCollection[2].itemList[0].count != 0)
							{
								CollectionDoneWindow doneWindow = Instantiate(doneWindowPrefab) as CollectionDoneWindow;
								for(int k=0; k<DiscoPandaGamePlatform.petList.Count; k++)
								{
									if(DiscoPandaGamePlatform.gambleResult.petId.ToString() == DiscoPandaGamePlatform.petList[k].id)
									{
										PETINFO collectedPetInfo = DiscoPandaGamePlatform.petList[k];
										collectedPetInfo.isUnlockHiddenLevel = true;
										// Completing the collection opens one level past the
										// normal cap, written back into the shared petList entry.
										collectedPetInfo.hiddenLevel = collectedPetInfo.maxLevel + 1;
										DiscoPandaGamePlatform.petList[k] = collectedPetInfo;
										
										doneWindow.SetPet((PetServerID)DiscoPandaGamePlatform.gambleResult.petId);
										break;
									}
								}
							}

							// The shared list is created on first use so other screens can mark
							// these item ids as new.
							if(ItemPieceSignNew.newCollections == null)
							{
								ItemPieceSignNew.newCollections = new List<int>();
							}
							ItemPieceSignNew.newCollections.Add(petItemCollection[i].itemList[j].itemId);

							int temp = 0;
							if(petItemCollection[0].itemList[0].count != 0) temp++;
							if(petItemCollection[0].itemList[1].count != 0) temp++;
							if(petItemCollection[0].itemList[2].count != 0) temp++;
							if(petItemCollection[1].itemList[0].count != 0) temp++;
							if(petItemCollection[1].itemList[1].count != 0) temp++;
							if(petItemCollection[1].itemList[2].count != 0) temp++;
							if(petItemCollection[2].itemList[0].count != 0) temp++;
						}
						
						// Ends the scan of this set only; later sets are still scanned.
						break;
					}
				}
			}

			// Selects the pet matching the collected item's petId; with duplicate ids the last
			// match wins.
			for(int i=0; i<DiscoPandaGamePlatform.petList.Count; i++)
			{
				if(DiscoPandaGamePlatform.gambleResult.petId.ToString() == DiscoPandaGamePlatform.petList[i].id)
					currentPetNum = i;
			}
			SetPetInfo();
			OKButton.SetActiveRecursively(false);
			ButtonNewPet.gameObject.SetActiveRecursively(false);
			ButtonClose.SetActiveRecursively(true);
			// Both exits refresh the Items store's pet view so the new counts show after the
			// window closes or the scene changes.
			ButtonClose.GetComponent<PandaUIButtonDeleteModal>().deleteCallback = delegate {
				GameObject.Find("Items").GetComponent<ItemStore>().PetStoreRefresh ();
				Debug.Log("Items Refresh CallBack Called");
			};
			ButtonNewPet.loadSceneCallBack = delegate {
				GameObject.Find("Items").GetComponent<ItemStore>().PetStoreRefresh ();
				Debug.Log("Items Refresh CallBack Called");
			};
			textCollection.renderer.enabled = true;
		}
	}
	
	/// <summary>
	/// Passes pandaUnlokcModalPrefab, not pandaUnlockModalPrefab, to the platform.
	/// </summary>
	void SetPandaUnlockModal()
	{
		DiscoPandaGamePlatform.SetPandaUnlockModal(pandaUnlokcModalPrefab);
	}

	/// <summary>
	/// Rebuilds the preview for currentPetNum. The previous preview pet is destroyed first so
	/// repeated selection never stacks copies. An id outside the six handled leaves no new preview
	/// pet.
	/// </summary>
	void SetPetInfo()
	{
		if(plc != null) {
			Destroy (plc.gameObject);
		}
		if(currentPetNum == -1)
		{
			petResultText.renderer.enabled = true;
			petResult[0].gameObject.SetActiveRecursively(false);
			petResult[0].renderer.enabled = false;
			petResult[0].level.renderer.enabled = false;
			petResult[0].level.gameObject.SetActive(true);
			petName.renderer.enabled = false;
		}
		else
		{
			petResultText.renderer.enabled = false;
			petResult[0].gameObject.SetActiveRecursively(true);
			petResult[0].renderer.enabled = true;
			petResult[0].level.renderer.enabled = true;
			petResult[0].level.gameObject.SetActive(true);
			petName.renderer.enabled = true;
			int result = 0;

			PETINFO petInfo = DiscoPandaGamePlatform.petList[currentPetNum];
			if(petInfo.id == 101.ToString())
			{
				plc = Instantiate(petPrefab [0]) as PetLevelClothes;
				petFace.renderer.material = petFaceMats[0];
				SetPet(result, PetServerID.Chick);
				result = result + 1;
			}
			else if(petInfo.id == 301.ToString())
			{
				plc = Instantiate(petPrefab [1]) as PetLevelClothes;
				petFace.renderer.material = petFaceMats[1];
				SetPet(result, PetServerID.Rabbit);
				result = result + 1;
			}
			else if(petInfo.id == 401.ToString())
			{
				plc = Instantiate(petPrefab [2]) as PetLevelClothes;
				petFace.renderer.material = petFaceMats[2];
				SetPet(result, PetServerID.Cat);
				result = result + 1;
			}
			else if(petInfo.id == 201.ToString())
			{
				plc = Instantiate(petPrefab [3]) as PetLevelClothes;
				petFace.renderer.material = petFaceMats[3];
				SetPet(result, PetServerID.Chipmunk);
				result = result + 1;
			}
			else if(petInfo.id == 601.ToString())
			{
				plc = Instantiate(petPrefab [4]) as PetLevelClothes;
				petFace.renderer.material = petFaceMats[4];
				SetPet(result, PetServerID.Pig);
				result = result + 1;
			}
			else if(petInfo.id == 501.ToString())
			{
				plc = Instantiate(petPrefab [5]) as PetLevelClothes;
				petFace.renderer.material = petFaceMats[5];
				SetPet(result, PetServerID.Turtle);
				result = result + 1;
			}
		}
	}

	public GameResultPet[] petResult;
	public GameObject petResultText;
	private PetLevelClothes plc;

	/// <summary>
	/// Steps backward with wraparound to the previous pet that is unlocked and below maxLevel,
	/// trying at most petList.Count pets. If none qualifies, a valid start index comes back to
	/// itself; from -1 the first step jumps to the last pet. Example with 6 pets starting at 1: 0,
	/// then 5.
	/// </summary>
	public void SelectLastPet()
	{
		for(int n = 0; n < DiscoPandaGamePlatform.petList.Count; n++)
		{
			currentPetNum --;
			if(currentPetNum < 0)
			{
				currentPetNum = DiscoPandaGamePlatform.petList.Count - 1;
			}
			if(DiscoPandaGamePlatform.petList[currentPetNum].isUnlocked &&
			   DiscoPandaGamePlatform.petList[currentPetNum].level < DiscoPandaGamePlatform.petList[currentPetNum].maxLevel)
			{
				break;
			}
		}
		SetPetInfo ();
	}

	/// <summary>
	/// Forward counterpart of SelectLastPet: from -1 the first candidate is index 0, and after
	/// Count steps with no match a valid start index is reached again.
	/// </summary>
	public void SelectNextPet()
	{
		for(int n = 0; n < DiscoPandaGamePlatform.petList.Count; n++)
		{
			currentPetNum ++;
			if(currentPetNum >= DiscoPandaGamePlatform.petList.Count)
			{
				currentPetNum = 0;
			}
			if(DiscoPandaGamePlatform.petList[currentPetNum].isUnlocked &&
			   DiscoPandaGamePlatform.petList[currentPetNum].level < DiscoPandaGamePlatform.petList[currentPetNum].maxLevel)
			{
				break;
			}
		}
		SetPetInfo ();
	}

	public GameObject OKButton;
	public GameObject ButtonCollection;
	public GameObject ButtonClose;
	public PandaUIButtonLoadScene ButtonNewPet;

	public bool flag = true;

	public TextMesh title;
	public TextMesh description;
	public TextMesh textCollection;

	/// <summary>
	/// Places the preview pet, then fills petResult[petNum] from the petList entry whose id string
	/// equals the enum's numeric value. Locked pets are drawn dimmed (_Bright 0.1 instead of 1).
	/// </summary>
	private void SetPet(int petNum, PetServerID itemID)
	{
		plc.transform.position = new Vector3(-1.8f, -3.3f, 0f);
		plc.transform.localScale = new Vector3(0.8f, 0.8f, 0.1f);
		plc.animation.Play("Dance");
		plc.transform.parent = this.transform;

		petResult[petNum].gameObject.SetActiveRecursively(true);
		petResult[petNum].level.gameObject.SetActive(true);

		lockImage.renderer.enabled = false;
		petFace.renderer.enabled = true;

		foreach(PETINFO petInfo in DiscoPandaGamePlatform.petList)
		{
			if(petInfo.id == ((int)itemID).ToString())
			{
				if(petInfo.isUnlocked)
				{
					plc.petMaterial.SetFloat("_Bright", 1f);
				}
				else
				{
					plc.petMaterial.SetFloat("_Bright", 0.1f);
				}
				if(itemID == PetServerID.Chick){
					petResult[petNum].wordBalloon.text = PandaUITextMesh.GetText(2058);
				}else if(itemID == PetServerID.Chipmunk){
					petResult[petNum].wordBalloon.text = PandaUITextMesh.GetText(2059);
				}else if(itemID == PetServerID.Rabbit){
					petResult[petNum].wordBalloon.text = PandaUITextMesh.GetText(2060);
				}else if(itemID == PetServerID.Cat){
					petResult[petNum].wordBalloon.text = PandaUITextMesh.GetText(2061);
				}else if(itemID == PetServerID.Turtle){
					petResult[petNum].wordBalloon.text = PandaUITextMesh.GetText(2062);
				}else if(itemID == PetServerID.Pig){
					petResult[petNum].wordBalloon.text = PandaUITextMesh.GetText(2063);
				}

				currentPetServerID = (int)itemID;
				// The level is capped at maxLevel, or at hiddenLevel once the hidden level is
				// unlocked. Locked or capped pets show no progress: locked shows a blank level
				// plus lock image, freeUse shows LV 1, otherwise MAX with a full bar.
				if(petInfo.isUnlocked == false ||
				   (petInfo.isUnlockHiddenLevel == false && petInfo.level == petInfo.maxLevel) ||
				   (petInfo.isUnlockHiddenLevel == true && petInfo.level == petInfo.hiddenLevel))
				{
					if(petInfo.isUnlocked == false)
					{
						petResult[petNum].level.text = string.Empty;
						plc.SetLevel(1);
						petResult[petNum].ResultExp(0f, 0f, false, 2f);

						lockImage.renderer.enabled = true;
					}
					else if(petInfo.freeUse == true)
					{
						petResult[petNum].level.text = "LV 1";
						plc.SetLevel(1);
						petResult[petNum].ResultExp(0f, 0f, false, 2f);
					}
					else
					{
						petResult[petNum].level.text = "MAX";
						plc.SetLevel(petInfo.level);
						petResult[petNum].ResultExp(1f, 1f, false, 2f);
					}
				}
				else
				{
					petResult[petNum].level.text = "LV " + petInfo.level;
					// An exp of -1 is shown as LV 1 with an empty bar.
					if(petInfo.exp == - 1)
					{
						petResult[petNum].level.text = "LV 1";
						petResult[petNum].ResultExp(0f, 0f, false, 2f);
					}
					else
					{
						// Progress is the fraction of the current level's exp band. Example:
						// minExp 100, maxExp 300, exp 150, amount 80 gives 50/200 = 0.25 filled
						// and a green target of 130/200 = 0.65. This is float division, so equal
						// min and max give infinity or NaN rather than an exception, and a gain
						// that crosses the band can exceed 1.
						float myExp = (float)(petInfo.exp - petInfo.minExp) / (float)(petInfo.maxExp - petInfo.minExp);
						float myExpUp = (float)(petInfo.exp + DiscoPandaGamePlatform.gambleResult.amount - petInfo.minExp) / (float)(petInfo.maxExp - petInfo.minExp);

						petResult[petNum].ResultExp(myExp, myExp, false, 2f);
						petResult[petNum].ResultExpGreen(myExpUp);
					}

					plc.SetLevel(petInfo.level);
				}

				break;
			}
		}
	}

	/// <summary>
	/// Runs every frame, so these texts and button states are reapplied continuously rather than
	/// set once.
	/// </summary>
	void Update()
	{
		if(DiscoPandaGamePlatform.gambleResult.name != null && DiscoPandaGamePlatform.gambleResult.name != string.Empty) {
			// gambleResult.name holds a numeric text id, parsed and inserted into text 2165 for
			// the title.
			title.text = string.Format(PandaUITextMesh.GetText(2165), PandaUITextMesh.GetText(int.Parse(DiscoPandaGamePlatform.gambleResult.name)));
		}
		if(DiscoPandaGamePlatform.gambleResult.description != null) {
			// Turns literal backslash-n sequences from the data into real line breaks.
			description.text = DiscoPandaGamePlatform.gambleResult.description.Replace("\\n", "\n");
		}
		// petId 10 results show only the OK button, and only once a pet is selected, hiding the
		// collection, close and new-pet controls.
		if(DiscoPandaGamePlatform.gambleResult.petId == 10) {
			if(currentPetNum == -1) {
				OKButton.SetActiveRecursively(false);
			} else {
				OKButton.SetActiveRecursively(true);
			}
			ButtonCollection.SetActive(false);
			ButtonClose.SetActive(false);
			ButtonNewPet.gameObject.SetActive(false);
			textCollection.renderer.enabled = false;
		}
		// A lost reward replaces the description above with text 2235. The event type is "3" with
		// the cash balance for cash, or "1" with the coin balance for coin, and flag keeps it to
		// one event per window.
		if(DiscoPandaGamePlatform.gambleResult.lostRewardAmount > 0) {
			description.text = string.Format(PandaUITextMesh.GetText(2235).Replace("\\n", "\n"), DiscoPandaGamePlatform.gambleResult.name);
			if(DiscoPandaGamePlatform.gambleResult.lostRewardType == REWARDTYPE.CASH) 
			{
				if (flag)
				{
					flag = false;

					Debug.Log("GACHA RESULTREULST!!!" + DiscoPandaGamePlatform.gambleResult.lostRewardAmount);
					RGAnalyticsManager.SendEvent("Gacha_Item", PandaUITextMesh.GetText(int.Parse(DiscoPandaGamePlatform.gambleResult.name)), "3", DiscoPandaGamePlatform.gambleResult.lostRewardAmount.ToString(), LCSocialPlatform.myUserInfo.cash.ToString());
				}

				lostRewardCash.renderer.enabled = true;
			} 
			else if(DiscoPandaGamePlatform.gambleResult.lostRewardType == REWARDTYPE.COIN) 
			{
				if(flag)
				{
					flag = false;

					Debug.Log("GACHA RESULTREULST!!!" + DiscoPandaGamePlatform.gambleResult.lostRewardAmount);
					RGAnalyticsManager.SendEvent("Gacha_Item", PandaUITextMesh.GetText(int.Parse(DiscoPandaGamePlatform.gambleResult.name)), "1", DiscoPandaGamePlatform.gambleResult.lostRewardAmount.ToString(), LCSocialPlatform.myUserInfo.coin.ToString());
				}
				lostRewardCoin.renderer.enabled = true;
			}
			lostRewardAmount.text = "+" + DiscoPandaGamePlatform.gambleResult.lostRewardAmount;
		}
		else
		{
			// No lost reward still sends one event, with amount "0" and the coin balance.
			if(flag)
			{
				flag = false;
				
				Debug.Log("GACHA RESULTREULST!! NO REWARD");
				RGAnalyticsManager.SendEvent("Gacha_Item", PandaUITextMesh.GetText(int.Parse(DiscoPandaGamePlatform.gambleResult.name)), "1", "0", LCSocialPlatform.myUserInfo.coin.ToString());
			}
		}
	}




	/// <summary>
	/// Needs a valid currentPetNum, and petLevelPrev must index the pet's exp table from
	/// GetPetMoreInfo; the visible effect is only the coroutine started by name.
	/// </summary>
	public void ShowExpUp()
	{
		PETINFO petInfo = DiscoPandaGamePlatform.petList[currentPetNum];
		IXNEBEX.PetMoreInfo petMoreInfo = IXNEBEX.PetManager.GetPetMoreInfo( petInfo.id );

		Debug.Log("GotchaDone ShowExpUp Enter - Pet Prev Level : " + petLevelPrev + ", Pet Current Level : " + petInfo.level);
		
		int expMax = petMoreInfo[petLevelPrev].expMax;
		int expMin = petMoreInfo[petLevelPrev].expMin;
		
		float expPrev = (float)(petInfo.exp - petInfo.minExp) / (float)(petInfo.maxExp - petInfo.minExp);
		float expUp = (float)(petInfo.exp + DiscoPandaGamePlatform.gambleResult.amount - petInfo.minExp) / (float)(petInfo.maxExp - petInfo.minExp);
		
		base.StartCoroutine("Co_ExpUpAnimPlay");
	}

	/// <summary>
	/// Sequence: wait 1 s, play the exp item animation to its end, then the pet face animation,
	/// play the finish sound, wait 2 s more and report completion through
	/// PandaUIButtonGotchaDone.gotchaAnimDone.
	/// </summary>
	IEnumerator Co_ExpUpAnimPlay()
	{
		yield return new WaitForSeconds(1f);

		expItem.animation.Play();
		while(expItem.animation.isPlaying)
		{
			yield return null;
		}

		petFace.animation.Play();
		while(petFace.animation.isPlaying)
			yield return null;

		if(AudioPlayer.GetInstance())
		{
			AudioPlayer.GetInstance().PlaySoundFile("Gatcha_ExpRiseFinished");	
		}

		yield return new WaitForSeconds(2f);

		PandaUIButtonGotchaDone.gotchaAnimDone = true;
	}

	/// <summary>
	/// Undoes the popup and window flags set in Awake and Start, and turns off SetCoin's manual
	/// mode.
	/// </summary>
	void OnDestroy() 
	{
		SetCoin.GetInstance().IsManualMode = false;
		GameManager.isPopedUp = false;
		GameManager.isGotchaDoneWindow = false;
	}
}
