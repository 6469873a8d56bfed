/*
 * Runs a pet-selection shop screen used by both the "ItemStore" and "PetStore" scenes, and keeps
 * each scene Item in sync with the matching entry in DiscoPandaGamePlatform.petList by comparing
 * the item's serverID, cast to int, as a string with the pet's id. Awake sets each pet's
 * brightness and lock sign, and Start shows a centered placeholder and calls RestAPICallback to
 * fill in prices, level bars, free-use signs and the selections already recorded in
 * GameManager.SelectedPets. ItemSelected and ItemUnselected keep four parallel lists plus
 * selectedItemNum, and they drive the name and function text, pet face, info button and page
 * scroll. OneTimePetUseSelected charges the coin or cash bar before it selects a pet, and
 * ItemUnselected hands that cost back for pets that are neither unlocked nor free.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class ItemStore : MonoBehaviour
{
	/// <summary>
	/// Each entry is matched to a petList record by serverID, and every per-pet loop below finds
	/// its item by linear search.
	/// </summary>
	public Item[] items;
	public Material[] m_MaterialLevels = new Material[5];

	public TextMesh NameMesh;
	public TextMesh functionMesh;
	public GameResultPet petLevelGage;
	public PandaUIButtonFeedPet feedPetButton;
	public PandaUIButtonOpenPrefab BuffDescButton;
	public Notice ItemShopOpenWindow;
	public PandaUIShotNotice ItemShotNotice;
	public SetCoin coinBar;
	public SetCash cashBar;
	public MeshRenderer m_RenderLevel;
	public MeshRenderer m_PetFace;
	public Material[] m_PetFaceMats;
	public Font m_Soldier;
	public Material m_SoldierMaterial;

	public GameObject freeTryBoxPrefab;

	/// <summary>
	/// Holds the function text's position from the scene, captured in Awake before Start moves the
	/// text to x = 0, so later calls can restore the original x.
	/// </summary>
	public Vector3 startPosOfFunctionMesh;

	public GameObject enoughCoin;
	public GameObject enoughCash;
	public ConfirmModal modal;
	public ShopPetAnim petAnim;
	public ShopPanelAnim panelAnim;

	/// <summary>
	/// Counts the current selections; it equals the length of each parallel list below, because
	/// ItemSelected adds one entry and increments it, and ItemUnselected removes one entry and
	/// decrements it.
	/// </summary>
	public int selectedItemNum = 0;

	/// <summary>
	/// These lists are parallel: index k in each one describes the same selected pet, in the order
	/// it was selected. All four are created together on the first ItemSelected call.
	/// </summary>
	private List<string> petID;
	private List<string> petName;
	private List<string> petFunction;
	private List<int> petLevel;

	public PandaUIButtonPetInfo petInfoButton;

	private static ItemStore instance;

	private ItemStore(){}

	/// <summary>
	/// Only sets brightness (1.0 when unlocked or free to use, 0.1 otherwise) and lock-sign
	/// visibility. Prices and levels wait for RestAPICallback.
	/// </summary>
	void Awake () {
		// This must run before Start changes the text position; otherwise the stored x would
		// already be 0.
		startPosOfFunctionMesh = functionMesh.transform.position;
		NameMesh.text = string.Empty;
		
		if (Application.loadedLevelName == "ItemStore")
		{
			petInfoButton.gameObject.SetActive(false);
		}
		
		BuffDescButton.gameObject.active = false;
		m_RenderLevel.enabled = false;
		
		// Every petList entry is checked against every item. A pet with no matching item is
		// skipped without any change.
		for(int i = 0; i < DiscoPandaGamePlatform.petList.Count; i++)
		{
			PETINFO serverInfo = DiscoPandaGamePlatform.petList[i];
			
			for (int j = 0; j < items.Length; j++)
			{
				if (serverInfo.id == ((int)items[j].serverID).ToString())
				{
					if (serverInfo.isUnlocked || serverInfo.freeUse)	items[j].petObject.petMaterial.SetFloat("_Bright", 1.0f);
					else												items[j].petObject.petMaterial.SetFloat("_Bright", 0.1f);
					
					if (serverInfo.isUnlocked)	items[j].lockedSign.gameObject.SetActive(false);
					else						items[j].lockedSign.gameObject.SetActive(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Passes null, so RestAPICallback skips its status check and rebuilds the display straight
	/// from the cached petList.
	/// </summary>
	public void PetStoreRefresh()
	{
		RestAPICallback(null);
	}

	/// <summary>
	/// Puts the function text into its empty-selection state (centered at x = 0), the same state
	/// ItemUnselected restores when the last pet is removed, then fills the store.
	/// </summary>
	void Start () {
		functionMesh.anchor = TextAnchor.UpperCenter;
		functionMesh.text = PandaUITextMesh.GetText(StringTable.ID.STRID_UI_STRING_2108);

		functionMesh.transform.position = new Vector3(0f, startPosOfFunctionMesh.y, startPosOfFunctionMesh.z);
		
		PetStoreRefresh();
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Shared refresh path and server reply handler. A nonzero "status" shows an error and returns
	/// early, so itemStoreRefreshNeeded stays set. A missing "status" key is only logged, and the
	/// refresh goes ahead.
	/// </summary>
	private void RestAPICallback(Hashtable returnData)
	{
		GameManager.LoadingScreenOff();
	
		if(returnData != null)
		{
			if(returnData.ContainsKey("status") == true)
			{
				if ((int)returnData["status"] != 0)
				{
					GameManager.loadingScreen.Error((STATUS)(int)returnData["status"], new Vector3(0, 0, -2), "ITS092GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
					return;
				}
			}
			else
			{
				Debug.Log("returnData[\"status\"] = null");
			}
		}
		
		// Cleared only after the status check passes, so an error reply leaves a refresh pending.
		GameManager.itemStoreRefreshNeeded = false;

		// Becomes true if any of the processed pets is unlocked or free to use. It gates the
		// first-shop-open bookkeeping after the loop.
		bool ItemShopOpenWindowOpen = false;
	
		for(int i = 0; i < DiscoPandaGamePlatform.petList.Count; i++)
		{
			PETINFO serverInfo = DiscoPandaGamePlatform.petList[i];	
			
			// Only the first six petList entries are displayed. Any later entries are ignored
			// here.
			if(i >= 6) break;
			for (int j = 0; j < items.Length; j++)
			{
				if (serverInfo.id == ((int)items[j].serverID).ToString())
				{
					// present sign
					items[j].cashSign.renderer.enabled = false;
					items[j].coinSign.renderer.enabled = false;
					items[j].priceMesh.renderer.enabled = false;
					// free sign
					items[j].freeSign.renderer.enabled = false;
					items[j].freeEXSign.renderer.enabled = false;
					items[j].freeEXSignNum.gameObject.renderer.enabled = false;
					// pet level bar
					items[j].petLVBar.renderer.enabled = false;
					items[j].petLV.renderer.enabled = false;
					// lock sign
					items[j].lockedSign.gameObject.SetActiveRecursively(false);	
					
					items[j].petLevelInt = serverInfo.level;
					
					if (serverInfo.isUnlocked == true || serverInfo.freeUse == true)
					{
						ItemShopOpenWindowOpen = true;	
						
						if(serverInfo.exp > 0) GameManager.isFirstShopOpen = false;

						items[j].petMaxLevelInt = serverInfo.hiddenLevel;
						// Marks pets whose level is above their normal maximum, for example level
						// 9 with maxLevel 8.
						items[j].superLevel = serverInfo.level > serverInfo.maxLevel ? true : false;

						// Free-use pets show a use count instead of a level bar, and their price
						// is set to 0.
						if(serverInfo.freeUse == true)
						{
							if(Application.loadedLevelName == "PetStore")
							{
								if(serverInfo.isUnlocked == false)
								{
									items[j].lockedSign.gameObject.SetActiveRecursively(false);
									if(serverInfo.freeUse == true)
										items[j].lockedSign.gameObject.collider.enabled = false;
									else
										items[j].lockedSign.gameObject.collider.enabled = true;
								}
								else
								{
									items[j].lockedSign.gameObject.SetActiveRecursively(false);
								}
							}
							else if(Application.loadedLevelName == "ItemStore")
							{
								items[j].lockedSign.gameObject.SetActiveRecursively(false);
							}

							items[j].freeEXSign.renderer.enabled = true;
							items[j].freeEXSignNum.gameObject.renderer.enabled = true;
							items[j].freeEXSignNum.text = "USE +" + serverInfo.freeUseCount.ToString();
							items[j].priceMesh.text = string.Format(PandaUITextMesh.GetText(StringTable.ID.STRID_UI_STRING_2187), serverInfo.freeUseCount);
							items[j].price = 0;
							
							// The "FreeUseDialog" preference makes the free-try box appear once
							// per device. The flag is set even in the PetStore scene, where the
							// box is not created.
							int use_free_box = PlayerPrefs.GetInt("FreeUseDialog", 0);
							
							if(use_free_box == 0)
							{
								if(Application.loadedLevelName == "ItemStore")
								{
									Instantiate(freeTryBoxPrefab);
								}
								PlayerPrefs.SetInt("FreeUseDialog", 1);
								PlayerPrefs.Save();
							}
						} 
						else
						{
							items[j].petLVBar.renderer.enabled = true;
							items[j].petLV.renderer.enabled = true;
							
							// && binds tighter than ||, so the bar is full when the hidden level
							// is unlocked and reached, or when the pet is unlocked and at or past
							// maxLevel.
							if((serverInfo.isUnlockHiddenLevel && serverInfo.level >= serverInfo.hiddenLevel) || serverInfo.isUnlocked && serverInfo.level >= serverInfo.maxLevel)
							{	items[j].petLVBar.renderer.material.SetFloat("_Energy", 1f);
								items[j].petLV.text = "MAX";
							}
							else
							{
								// Fills the bar by progress within the current level. For example,
								// exp 150 with minExp 100 and maxExp 200 gives (150-100)/(200-100)
								// = 0.5.
								items[j].petLVBar.renderer.material.SetFloat("_Energy", (float)((float)(serverInfo.exp - serverInfo.minExp) / (float)(serverInfo.maxExp - serverInfo.minExp)));
								items[j].petLV.text = string.Format(PandaUITextMesh.GetText(10022), serverInfo.level, serverInfo.maxLevel);
							}
						}
						
						items[j].param = serverInfo.param;
						
						if (serverInfo.isUnlocked || serverInfo.freeUse) 	items[j].petObject.petMaterial.SetFloat("_Bright", 1.0f);
						else												items[j].petObject.petMaterial.SetFloat("_Bright", 0.1f);
						
						items[j].petObject.SetLevel(serverInfo.level);
						
						// Pets already recorded as selected are selected again through
						// ItemSelected, which rebuilds the name, function and face display for
						// them.
						if(GameManager.SelectedPets.Contains(serverInfo.id) == true)	// selectedsign order
						{
							items[j].use = true;
							if(Application.loadedLevelName == "ItemStore")	items[j].selectedSign.renderer.enabled = true;
							else											items[j].selectedSign.renderer.enabled = false;
							ItemSelected(((int)items[j].serverID).ToString(), string.Format(PandaUITextMesh.GetText(items[j].functionStringID), items[j].param.ToString()), 
										 PandaUITextMesh.GetText(items[j].nameStringID), items[j].petLevelInt, items[j].petMaxLevelInt, items[j].price, items[j].id);
							
							if(items[j].petObject != null)			items[j].petObject.animation.Play ("Dance");
							
							if(items[j].checkBox != null)			items[j].checkBox.renderer.material = items[j].checkBoxMats[0];
						}

						if(items[j].New != null)
						{
							if(serverInfo.useCount == 0)	items[j].New.active = true;
							else							items[j].New.active = false;
						}
					}
					else
					{
						items[j].New.active = false;

						// This branch is reached only when the pet is neither unlocked nor free,
						// so the first condition is always true here.
						if(serverInfo.isUnlocked == false)
						{
							items[j].petLVBar.renderer.material.SetFloat("_Energy", 0f);
							items[j].lockedSign.gameObject.SetActiveRecursively(true);
							if(serverInfo.freeUse == true)
								items[j].lockedSign.gameObject.collider.enabled = false;
								else
								items[j].lockedSign.gameObject.collider.enabled = true;
						}
						else
						{
							items[j].lockedSign.gameObject.SetActiveRecursively(false);
						}
						// The lock sign is given the pet's id and all of its unlock and one-use
						// costs, since purchases start from it.
						items[j].lockedSign.petID = serverInfo.id;
						items[j].lockedSign.petUnlockCostCash = serverInfo.unlockCash;
						items[j].lockedSign.petUnlockCostCoin = serverInfo.unlockCoin;
						items[j].lockedSign.petUnlockEventDiscountCost = serverInfo.unlockCostEventDiscount;
						items[j].lockedSign.petOneUseCostCash = serverInfo.cash;
						items[j].lockedSign.petOneUseCostCoin = serverInfo.coin;
						items[j].param = serverInfo.param;


						// Cash takes priority. Coin is shown only when the cash unlock price is 0,
						// and when both are 0 no price is shown.
						if(serverInfo.unlockCash > 0)
						{
							items[j].priceMesh.renderer.enabled = true;
							items[j].priceMesh.text = serverInfo.unlockCash.ToString();
							items[j].cashSign.renderer.enabled = true;
						}
						else if(serverInfo.unlockCoin > 0)
						{
							items[j].priceMesh.renderer.enabled = true;
							items[j].priceMesh.text = serverInfo.unlockCoin.ToString();
							items[j].coinSign.renderer.enabled = true;
						}
					}
					
					// Stores the pet's position in petList, which is the same index
					// ItemCollection.SetPageScroll receives.
					items[j].serverOrder = i;

					// An unlockCostEventDiscount of -1 means no discount. The discount window
					// opens only for the locked pet whose id matches GameManager.petIDOnSale.
					if(serverInfo.isUnlocked == false && serverInfo.unlockCostEventDiscount != -1)
					{
						if(GameManager.petIDOnSale == serverInfo.id)
						{
							items[j].lockedSign.petID = GameManager.petIDOnSale;
							items[j].lockedSign.OpenDiscountWindow();
						}
					}

					// Stops at the first item that matches this pet.
					break;
				}
			}
		}

		// Runs only when a logged-in user has at least one usable pet. It records "ShopOpen" in
		// preferences and clears the first-open flag, so this block runs at most once per session.
		if(GameManager.isFirstShopOpen == true && ItemShopOpenWindowOpen == true && LCSocialPlatform.myUserInfo != null)
		{
			Debug.Log("ItemShopOpenWindowOpen = " + GameManager.isShopOpen);
			PlayerPrefs.SetInt("ShopOpen", 1);
			PlayerPrefs.Save();
			GameManager.isFirstShopOpen = false;
		}

		if(LoadFrescaCam.GetInstance())
		{
			LoadFrescaCam.GetInstance().StartFresca("ItemStore");
		}
	}

	/// <summary>
	/// Pushes the current scene onto the window queue, removes one queued "CoinStore" entry if
	/// present, then loads it. For example, a queue of [Main] opened from ItemStore becomes [Main,
	/// ItemStore].
	/// </summary>
	public void GoToCoinStore()
	{
		string toCoinStrore = "CoinStore";
		GameManager.windowQueue.Add(Application.loadedLevelName);
		if(GameManager.windowQueue.Contains(toCoinStrore) == true)
		{
			GameManager.windowQueue.Remove(toCoinStrore);
		}
		Application.LoadLevel(toCoinStrore);
	}

	/// <summary>
	/// Same flow as GoToCoinStore, with "CashStore" as the target.
	/// </summary>
	public void GoToCashStore()
	{
		string toCashStrore = "CashStore";
		GameManager.windowQueue.Add(Application.loadedLevelName);
		if(GameManager.windowQueue.Contains(toCashStrore) == true)
		{
			GameManager.windowQueue.Remove(toCashStrore);
		}
		Application.LoadLevel(toCashStrore);
	}

	/// <summary>
	/// At most two pets can be selected through this path. A third attempt only shows a notice, and
	/// no money changes hands.
	/// </summary>
	public void OneTimePetUseSelected(string id)
	{
		if(selectedItemNum >= 2)
		{
			PandaUIShotNotice popUpWindow = Instantiate(ItemShotNotice) as PandaUIShotNotice;
			popUpWindow.m_TextID = StringTable.ID.STRID_UI_STRING_2122;
			popUpWindow.SetNotice();

		}
		else
		{
			for(int i = 0; i < DiscoPandaGamePlatform.petList.Count; i++)
			{
				PETINFO serverInfo = DiscoPandaGamePlatform.petList[i];
				
				if(serverInfo.id == id)
				{	
					// fix the pet level 
					serverInfo.level = 7;
					
					IXNEBEX.PetManager.ArrangePetFromLevel(serverInfo);
						
					// Check your wallet
					
					if(serverInfo.cash > 0)
					{
						
						if(cashBar.CanCashPaid(serverInfo.cash))
						{	
							cashBar.SetCashPaid(serverInfo.cash);
						}
						else
						{
							Instantiate(enoughCash);
							return;
						}
					}
					else 
					{
						if(coinBar.CanCoinPaid(serverInfo.coin))
						{
							coinBar.SetCoinPaid(serverInfo.coin);
						}
						else 
						{
							Instantiate(enoughCoin);
							return;
						}
					}
					
					for(int j = 0; j < items.Length; j++)
					{
						if (serverInfo.id == ((int)items[j].serverID).ToString())
						{	
							items[j].use = true;
							items[j].param = serverInfo.param;
							items[j].petLevelInt = serverInfo.level;
							// ItemSelected increments selectedItemNum, so this purchase counts
							// toward the two-pet limit checked above.
							ItemSelected(((int)items[j].serverID).ToString(), string.Format(PandaUITextMesh.GetText(items[j].functionStringID), items[j].param.ToString()),
									PandaUITextMesh.GetText(items[j].nameStringID), items[j].petLevelInt, items[j].petMaxLevelInt, items[j].price, items[j].id);
							
							if(Application.loadedLevelName == "ItemStore")	items[j].selectedSign.renderer.enabled = true;
							else											items[j].selectedSign.renderer.enabled = false;
							
							items[j].petObject.animation.Play ("Dance");
							items[j].petObject.petMaterial.SetFloat("_Bright", 1.0f);
							items[j].checkBox.renderer.material = items[j].checkBoxMats[0];
							
							items[j].lockedSign.gameObject.SetActive(false);
							
							// freebox
							items[j].freeEXSign.renderer.enabled = true;
							items[j].freeEXSignNum.gameObject.renderer.enabled = true;
							items[j].freeEXSignNum.text = "USE +1";	
							items[j].priceMesh.renderer.enabled = false;
							break;
						}
					}
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Appends one pet to the parallel lists, records it in GameManager.SelectedPets without
	/// duplicates, and points every display element at the new entry. The price argument is not
	/// read here.
	/// </summary>
	public void ItemSelected(string id, string function, string name, int level, int hiddenLevel, int price, CashItemID cId)
	{	
		if(petID == null)
		{
			petID 		= new List<string>();
			petFunction = new List<string>();
			petName 	= new List<string>();
			petLevel 	= new List<int>();
		}

		if(GameManager.SelectedPets.Contains(id) == false)		GameManager.SelectedPets.Add(id);
		
		GameManager.NoUsePet = true;
		
		petID.Add(id);
		petFunction.Add(function);

		// A level equal to hiddenLevel is stored and compared below as 6.
		if(level == hiddenLevel)	level = 6;

		petLevel.Add(level);
		petName.Add(name);

		// The lists held selectedItemNum entries before the Adds above, so index selectedItemNum
		// is the entry just added.
		feedPetButton.petID 		= petID[selectedItemNum];
		functionMesh.anchor 		= TextAnchor.UpperLeft;
		functionMesh.text 			= petFunction[selectedItemNum];
		functionMesh.transform.position	= new Vector3(startPosOfFunctionMesh.x, startPosOfFunctionMesh.y, startPosOfFunctionMesh.z);

		// Seehund gets a special function text once its level, after the remapping above, reaches
		// hiddenLevel.
		if(id == ((int)PetServerID.Seehund).ToString() && level >= hiddenLevel)
		{
			functionMesh.text = PandaUITextMesh.GetText(StringTable.ID.STRID_UI_STRING_2206);
		}
		
		NameMesh.text				= petName[selectedItemNum];
		
		if(Application.loadedLevelName == "ItemStore")
		{
			petInfoButton.gameObject.SetActive(true);
			SetPetInfoButton(petID[selectedItemNum]);
		}

		BuffDescButton.gameObject.active 	= true;
		m_RenderLevel.enabled 				= false;

		m_PetFace.enabled = true;

		// m_PetFaceMats needs at least six entries. An unknown id hides the face.
		if(id == ((int)PetServerID.Seehund).ToString())			m_PetFace.material = m_PetFaceMats[0];
		else if(id == ((int)PetServerID.GEL).ToString())		m_PetFace.material = m_PetFaceMats[1];
		else if(id == ((int)PetServerID.Panda).ToString())		m_PetFace.material = m_PetFaceMats[2];
		else if(id == ((int)PetServerID.Fox).ToString())		m_PetFace.material = m_PetFaceMats[3];
		else if(id == ((int)PetServerID.Rabbit).ToString())		m_PetFace.material = m_PetFaceMats[4];
		else if(id == ((int)PetServerID.Mouse).ToString())		m_PetFace.material = m_PetFaceMats[5];
		else													m_PetFace.enabled = false;

		if (petAnim != null)	petAnim.Selected(cId);
		if (panelAnim != null)	panelAnim.Selected();

		// Scrolls the page to this pet's petList index. The level gauge is hidden only after the
		// last index is checked without a match.
		for(int idx = 0; idx < DiscoPandaGamePlatform.petList.Count; idx++)
		{
			PETINFO serverInfo = DiscoPandaGamePlatform.petList[idx];

			if(serverInfo.id == petID[selectedItemNum])
			{
				ItemCollection.SetPageScroll(idx);
				break;
			}
			else
			{
				if(idx == DiscoPandaGamePlatform.petList.Count-1)
				{
					petLevelGage.gameObject.SetActiveRecursively(false);
				}
			}
		}
	
		// Incremented last, so every index above still points at the new entry.
		selectedItemNum++;
	}

	/// <summary>
	/// Removes the pet from the parallel lists at the index where IndexOf finds it, then shows the
	/// most recently selected remaining pet, or the empty placeholder state when none is left.
	/// </summary>
	public void ItemUnselected(string id, int price)
	{
		int index = petID.IndexOf(id);

		petID.RemoveAt(index);
		GameManager.SelectedPets.Remove(id);

		petFunction.RemoveAt(index);
		petName.RemoveAt(index);
		petLevel.RemoveAt(index);
		
		if(petID.Count > 0)
		{
			functionMesh.anchor = TextAnchor.UpperLeft;
			feedPetButton.petID = petID[petID.Count-1];
			functionMesh.text = petFunction[petFunction.Count-1];		
			functionMesh.transform.position	= new Vector3(startPosOfFunctionMesh.x, startPosOfFunctionMesh.y, startPosOfFunctionMesh.z);
			NameMesh.text = petName[petName.Count-1];
		
			if(Application.loadedLevelName == "ItemStore")
			{
				petInfoButton.gameObject.SetActive(true);
				SetPetInfoButton(petID[petID.Count-1]);
			}

			BuffDescButton.gameObject.active = true;
			
			m_RenderLevel.enabled = false;

			for(int idx = 0; idx < DiscoPandaGamePlatform.petList.Count; idx++)
			{
				PETINFO serverInfo = DiscoPandaGamePlatform.petList[idx];
				
				if(serverInfo.id == petID[petID.Count-1])
				{
					ItemCollection.SetPageScroll(idx);
					
					break;
				}
				else
				{
					if(idx == DiscoPandaGamePlatform.petList.Count-1)
					{
						petLevelGage.gameObject.SetActiveRecursively(false);
					}
				}
			}
			
			// Each pass overwrites the face, so it ends up matching the last id in petID, the same
			// pet whose name and function are shown.
			foreach(string e in petID)
			{
				m_PetFace.enabled = true;
				if(e == ((int)PetServerID.Seehund).ToString())			m_PetFace.material = m_PetFaceMats[0];
				else if(e == ((int)PetServerID.GEL).ToString())		m_PetFace.material = m_PetFaceMats[1];
				else if(e == ((int)PetServerID.Panda).ToString())		m_PetFace.material = m_PetFaceMats[2];
				else if(e == ((int)PetServerID.Fox).ToString())		m_PetFace.material = m_PetFaceMats[3];
				else if(e == ((int)PetServerID.Rabbit).ToString())		m_PetFace.material = m_PetFaceMats[4];
				else if(e == ((int)PetServerID.Mouse).ToString())		m_PetFace.material = m_PetFaceMats[5];
				else													m_PetFace.enabled = false;
			}
		}
		else
		{
			feedPetButton.petID = string.Empty;
			functionMesh.anchor = TextAnchor.UpperCenter;
			functionMesh.text = PandaUITextMesh.GetText(StringTable.ID.STRID_UI_STRING_2108);
			functionMesh.transform.position	= new Vector3(0f, startPosOfFunctionMesh.y, startPosOfFunctionMesh.z);
			NameMesh.text = string.Empty;
		
			if(Application.loadedLevelName == "ItemStore")
			{
				petInfoButton.gameObject.SetActive(false);
			}
			
			BuffDescButton.gameObject.active = false;
			
			m_RenderLevel.enabled = false;

			m_PetFace.enabled = false;

			petLevelGage.gameObject.SetActiveRecursively(false);
		}
		
		// The refund applies only to pets that are neither unlocked nor free. It mirrors the
		// charge in OneTimePetUseSelected by passing the negated cash or coin amount to the same
		// bar, then restores the lock sign, price and dim brightness.
		for(int idx = 0; idx < DiscoPandaGamePlatform.petList.Count; idx++)
		{
			PETINFO serverInfo = DiscoPandaGamePlatform.petList[idx];
			if(serverInfo.id == id)
			{

				if(!serverInfo.isUnlocked && !serverInfo.freeUse)
				{
					if(serverInfo.cash > 0)
					{
						cashBar.SetCashPaid(-serverInfo.cash);
					}
					else
					{
						coinBar.SetCoinPaid(-serverInfo.coin);
					}
				
					for (int j = 0; j < items.Length; j++)
					{			
						if (serverInfo.id == ((int)items[j].serverID).ToString())
						{
							if(serverInfo.isUnlocked == false)
							{
								items[j].lockedSign.gameObject.SetActiveRecursively(true);
								
								if(serverInfo.freeUse == true)
									items[j].lockedSign.gameObject.collider.enabled = false;
								else
									items[j].lockedSign.gameObject.collider.enabled = true;
							}
							else
							{
								items[j].lockedSign.gameObject.SetActiveRecursively(false);
							}
							
							items[j].freeEXSign.renderer.enabled			= false;
							items[j].freeEXSignNum.gameObject.renderer.enabled			= false;	
							items[j].priceMesh.renderer.enabled				= true;
							
							if(serverInfo.isUnlocked || serverInfo.freeUse) 	items[j].petObject.petMaterial.SetFloat("_Bright", 1.0f);
							else												items[j].petObject.petMaterial.SetFloat("_Bright", 0.1f);
							break;
						}
					}						
				}
				break;
			}
		}
		// These two calls and the decrement run whether or not the pet was found in petList.
		petAnim.Unselected();
		panelAnim.Unselected();
		selectedItemNum--;
	}
	
	/// <summary>
	/// Does something only in the ItemStore scene and when petID exists in petList. petID must be a
	/// decimal integer string for int.Parse.
	/// </summary>
	public void SetPetInfoButton(string petID)
	{
		if(Application.loadedLevelName == "ItemStore")
		{
			List<PETINFO> serverInfo = DiscoPandaGamePlatform.petList;
			
			for(int i = 0; i < serverInfo.Count; i++)
			{
				if(serverInfo[i].id == petID)
				{
					petInfoButton.petID = (PetServerID)(int.Parse(petID));
				}
			}
		}
	}
	
	/// <summary>
	/// Finds the scene instance once with FindObjectOfType and caches it in a static field. It
	/// returns null while no ItemStore exists.
	/// </summary>
	public static ItemStore GetInstance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType(typeof(ItemStore)) as ItemStore;
		}
		
		return instance;
	}
}
