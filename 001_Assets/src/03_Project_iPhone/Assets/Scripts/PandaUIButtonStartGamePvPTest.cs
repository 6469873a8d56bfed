/*
 * Starts a game from the store screen. It copies each selected store item into GameManager's
 * cashItem fields, collects their server IDs in al, and asks the server to begin play before
 * loading a game scene. ButtonClicked checks energy and item params, then either shows a one-time
 * "no pet" confirm or calls PlayGame. PlayGame may offer a third pet through MoreItemChance, whose
 * buttons call PlayGameReal; PlayGameReal adjusts al and GameManager, then calls RestAPI.PlayGame.
 * RestAPICallback retries once on a timestamp error, logs analytics and chooses the scene. al,
 * thirdID and failedAuthtryAgain carry state across these asynchronous steps.
 */
using UnityEngine;
using System.Collections;

public class PandaUIButtonStartGamePvPTest : PandaUIButtonLoadScene
{
	//각 아이템의 상태를 sync 해주고 있지는 않다.단순히 한 번 체크 컨셉
	public ItemStore	itemStore;
	public ConfirmModal	m_NoUsePetConfirmModal;
	bool				m_NoUsePet;
	public bool			forceHiddenpet = false;
	public MoreItemChance itemChance;
	/// <summary>
	/// Set by PlayGame; RestAPICallback reads it to decide whether to log the third-pet events.
	/// </summary>
	bool				IsMoreItem = false;
	/// <summary>
	/// Pet offered in the MoreItemChance modal; RestAPICallback compares it with Hidden when
	/// logging SpecialPet events.
	/// </summary>
	PetServerID			showMorePet;
	/// <summary>
	/// ID string of the third pet actually taken, or null when none was taken; it is sent to
	/// RestAPI.PlayGame and logged afterwards.
	/// </summary>
	string				thirdID;
	/// <summary>
	/// Allows one retry after a WrongTimeStamp reply; cleared once a request succeeds.
	/// </summary>
	bool 				failedAuthtryAgain = false;

	/// <summary>
	/// Server IDs of pets in play. It is rebuilt on each click, extended and trimmed in
	/// PlayGameReal, and read again in RestAPICallback after the server replies.
	/// </summary>
	ArrayList al = new ArrayList();

	protected override void Update()
	{
		base.Update();
	}

	protected override void ButtonClicked()
	{
		// The collider stays off while the start flow runs. Each exit that leaves the player on
		// this screen (no energy, the no-pet modal, a server error) turns it back on.
		collider.enabled = false;
		// The hidden pet is reset on every click, so only a third-pet pick in PlayGameReal can set
		// it.
		GameManager.cashItemHiddenPet = 0;
		GameManager.cashItemHiddenPetUsed = 0;

		if( LCSocialPlatform.myUserInfo.currentEnergy <= 0 ) {
			collider.enabled = true;
			GameManager.loadingScreen.Error( STATUS.NotEnoughEnergy );
			return;
		}


		// Quits the app when a stored item param is outside its accepted range. For example,
		// items[2].param must be a multiple of 5 no greater than 80, so 40 passes while 42 or 85
		// quits; items[0] accepts 99 despite its limit of 5.
		if( itemStore.items[0].param >= 5 && itemStore.items[0].param != 99 ) {
			Debug.Log( "Application.Quit : " + this.name + "(" + this.GetType().ToString() + ")" );
			Application.Quit();
		}
		if( itemStore.items[3].param >= 9 ) {
			Debug.Log( "Application.Quit : " + this.name + "(" + this.GetType().ToString() + ")" );
			Application.Quit();
		}
		if( itemStore.items[1].param >= 9 ) {
			Debug.Log( "Application.Quit : " + this.name + "(" + this.GetType().ToString() + ")" );
			Application.Quit();
		}
		if( itemStore.items[2].param > 80 ||
			itemStore.items[2].param % 5 != 0 ) {
			Debug.Log( "Application.Quit : " + this.name + "(" + this.GetType().ToString() + ")" );
			Application.Quit();
		}
		if( itemStore.items[5].param >= 13 ) {
			Debug.Log( "Application.Quit : " + this.name + "(" + this.GetType().ToString() + ")" );
			Application.Quit();
		}
		if( itemStore.items[4].param >= 9 ) {
			Debug.Log( "Application.Quit : " + this.name + "(" + this.GetType().ToString() + ")" );
			Application.Quit();
		}
		// Each slot either copies its param and petLevelInt into GameManager or zeroes both, so
		// values from an earlier start never remain.
		if( itemStore != null ) {
			//Simple Color
			if( itemStore.items[0].use == true ) {
				GameManager.cashItemSimpleColor = itemStore.items[0].param;
				GameManager.cashItemSimpleColorUsed = itemStore.items[0].petLevelInt;
			} else {
				GameManager.cashItemSimpleColor = 0;
				GameManager.cashItemSimpleColorUsed = 0;
			}

			//Super Block
			if( itemStore.items[1].use == true ) {
				// StarX2 is zeroed in both branches, whatever the Super Block selection.
				GameManager.cashItemStarX2 = 0;
				GameManager.cashItemSpecialBlock = itemStore.items[1].param;
				GameManager.cashItemSpecialBlockUsed = itemStore.items[1].petLevelInt;
			} else {
				GameManager.cashItemStarX2 = 0;
				GameManager.cashItemSpecialBlock = 0;
				GameManager.cashItemSpecialBlockUsed = 0;
			}

			//Easy Perfect
			if( itemStore.items[2].use == true ) {
				GameManager.cashItemEasyPerfect = itemStore.items[2].param;
				GameManager.cashItemEasyPerfectUsed = itemStore.items[2].petLevelInt;
			} else {
				GameManager.cashItemEasyPerfect = 0;
				GameManager.cashItemEasyPerfectUsed = 0;
			}

			//Easy Fever
			if( itemStore.items[3].use == true ) {
				GameManager.cashItemEasyFever = itemStore.items[3].param;
				GameManager.cashItemEasyFeverUsed = itemStore.items[3].petLevelInt;
			} else{
				GameManager.cashItemEasyFever = 0;
				GameManager.cashItemEasyFeverUsed = 0;
			}

			//Longer Fever
			if( itemStore.items[4].use == true ) {
				GameManager.cashItemLongerFever = itemStore.items[4].param;
				GameManager.cashItemLongerFeverUsed = itemStore.items[4].petLevelInt;
			} else{
				GameManager.cashItemLongerFever = 0;
				GameManager.cashItemLongerFeverUsed = 0;
			}

			//Longer Play
			if( itemStore.items[5].use == true ) {
				GameManager.cashItemLongerPlay = itemStore.items[5].param;
				GameManager.cashItemLongerPlayUsed = itemStore.items[5].petLevelInt;
			} else{
				GameManager.cashItemLongerPlay = 0;
				GameManager.cashItemLongerPlayUsed = 0;
			}
		}


		// Cleared first so that repeated clicks, including after an error, do not pile up IDs.
		al.Clear();
		//매치3용 직렬화 부분
		if( itemStore != null ) {
			foreach( Item item in itemStore.items ) {
				if( item.use == true ) {
					al.Add((int)item.serverID);
				}
			}
		}

		GameManager.GetNewRandomSeed();

		GameManager.higherRankScore = 99999999;

		// Starts at index 1 and takes the score of the entry just above the player. With the
		// player at index 3, the score at index 2 is used; if the player is first or absent, the
		// 99999999 default stays.
		if( LCSocialPlatform.RankingList.Count > 0 ) {
			for( int index = 1; index < LCSocialPlatform.RankingList.Count; index++ ) {
				if( LCSocialPlatform.RankingList[index].userId == LCSocialPlatform.myUserInfo.userId ) {
					GameManager.higherRankScore = LCSocialPlatform.RankingList[index-1].score;
				}
			}
		}

		if( RestAPI.singleton != null ) {
			//Play unlocked pet check...
			bool HasUnlockedPet = false;
			// Only checks whether any pet is unlocked; the no-pet prompt is pointless without one.
			for( int index = 0; index < DiscoPandaGamePlatform.petList.Count; index++ )
			{
				PETINFO pet = DiscoPandaGamePlatform.petList[index];
				if( pet.isUnlocked == true ) {
					HasUnlockedPet = true;
					break;
				}
			}
			
			// The prompt appears once, because GameManager.NoUsePet is set here. A later click
			// with no pets selected goes straight to PlayGame, as does confirming the modal.
			if (m_NoUsePetConfirmModal != null &&
				HasUnlockedPet == true &&
			    al.Count == 0 &&
			    GameManager.NoUsePet == false) {
				m_NoUsePet = true;
				collider.enabled = true;
				GameManager.NoUsePet = true;
				ConfirmModal confirmModal = Instantiate(m_NoUsePetConfirmModal) as ConfirmModal;
				confirmModal.textTitle.text = PandaUITextMesh.GetText(2146);
				confirmModal.textBody.text = PandaUITextMesh.GetText(2147);
				confirmModal.modalConfirmCallback = PlayGame;
				
				
				if( (bool)AudioPlayer.GetInstance() )
					AudioPlayer.GetInstance().PlaySound(Soundlist.MenuBtnSelect);
			}
			else {
				m_NoUsePet = false;
				PlayGame();
			}

		}
		else {
			// Without a RestAPI instance the test scene loads directly, with no pet checks or
			// server request.
			sceneName = "GameScenePvPTest";
			base.ButtonClicked();
		}
	}

	/// <summary>
	/// Left empty so the base click sound is not played; the flow plays its own sounds in the
	/// no-pet prompt and in PlayGameReal.
	/// </summary>
	protected override void PlayClickSound()
	{
		//Do not play here
	}
	/// <summary>
	/// Decides whether to offer a third pet. It requires exactly two slots with positive Used
	/// values and at least three unlocked paid pets. It then returns true if an eligible pet either
	/// has prior third-choice uses or has a third-choice price while its slot is unused. Example:
	/// Chick and Rabbit in use, four paid pets unlocked, Cat priced with EasyPerfectUsed 0 gives
	/// num2 = 1, so the result is true.
	/// </summary>
	bool IsMoreItemAvailable() {

		if (forceHiddenpet)
			return true;
		
		int num = 0;
		if (GameManager.cashItemSimpleColorUsed > 0)
			num ++;
		if (GameManager.cashItemSpecialBlockUsed > 0)
			num ++;
		if (GameManager.cashItemEasyPerfectUsed > 0)
			num ++;
		if (GameManager.cashItemEasyFeverUsed > 0)
			num ++;
		if (GameManager.cashItemLongerFeverUsed > 0)
			num ++;
		if (GameManager.cashItemLongerPlayUsed > 0)
			num ++;
		
		//현재 2개 펫을 사용하지 아니하면 띄우지 아니한다.
		if (num != 2)
			return false;
		
		
		//총 펫 숫자가 3개 이상인 경우
		int numpet = 0;
		foreach (PETINFO pet in DiscoPandaGamePlatform.petList) {
			if ( pet.isUnlocked == true &&
			    pet.freeUse == false &&
			    pet.isFree == false )
				numpet ++;
		}
		
		if (numpet < 3)
			return false;
		
		int num2 = 0;
		foreach ( PETINFO pet in DiscoPandaGamePlatform.petList )
		{
			// A pet already bought as a third choice returns at once; it does not need to be
			// counted.
			if ( pet.thirdChoiceUsedCount > 0 &&
			    pet.freeUse == false &&
			    pet.isFree == false ) {
				if (pet.id == 101.ToString() && GameManager.cashItemSimpleColorUsed == 0)
					return true;
				if (pet.id == 201.ToString() && GameManager.cashItemEasyFeverUsed == 0)
					return true;
				if (pet.id == 301.ToString() && GameManager.cashItemSpecialBlockUsed == 0)
					return true;
				if (pet.id == 401.ToString() && GameManager.cashItemEasyPerfectUsed == 0)
					return true;
				if (pet.id == 601.ToString() && GameManager.cashItemLongerFeverUsed == 0)
					return true;
				if (pet.id == 501.ToString() && GameManager.cashItemLongerPlayUsed == 0)
					return true;	   
			}
			
			if (pet.thirdChoicePrice.Count > 0 &&
			    pet.freeUse == false &&
			    pet.isFree == false) {
				
				if (pet.id == 101.ToString() && GameManager.cashItemSimpleColorUsed == 0){
					num2 ++;
				}
				if (pet.id == 201.ToString() && GameManager.cashItemEasyFeverUsed == 0){
					num2 ++;
				}
				if (pet.id == 301.ToString() && GameManager.cashItemSpecialBlockUsed == 0){
					num2 ++;
				}
				if (pet.id == 401.ToString() && GameManager.cashItemEasyPerfectUsed == 0){
					num2 ++;
				}
				if (pet.id == 601.ToString() && GameManager.cashItemLongerFeverUsed == 0){
					num2 ++;
				}
				if (pet.id == 501.ToString() && GameManager.cashItemLongerPlayUsed == 0){
					num2 ++;
				}
			}
		}
		
		if (num2 > 0)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Chooses the pet to offer. A previously used third-choice pet comes first. Otherwise it draws
	/// at random among priced, unused-slot pets, and a "newbie" also has a chance at Hidden.
	/// </summary>
	PetServerID GetMoreItemAvailable() {
		if (forceHiddenpet)
			return PetServerID.Hidden;
		
		foreach ( PETINFO pet in DiscoPandaGamePlatform.petList ) {
			if ( pet.thirdChoiceUsedCount > 0 &&
			    pet.freeUse == false &&
			    pet.isFree == false ) {
				if (pet.id == 101.ToString() && GameManager.cashItemSimpleColorUsed == 0)
					return PetServerID.Chick;
				if (pet.id == 201.ToString() && GameManager.cashItemEasyFeverUsed == 0)
					return PetServerID.Chipmunk;
				if (pet.id == 301.ToString() && GameManager.cashItemSpecialBlockUsed == 0)
					return PetServerID.Rabbit;
				if (pet.id == 401.ToString() && GameManager.cashItemEasyPerfectUsed == 0)
					return PetServerID.Cat;
				if (pet.id == 601.ToString() && GameManager.cashItemLongerFeverUsed == 0)
					return PetServerID.Pig;
				if (pet.id == 501.ToString() && GameManager.cashItemLongerPlayUsed == 0)
					return PetServerID.Turtle;
			}
		}
		
		// The player stays a newbie only if they are absent from the top 50 ranks, their best
		// score is below server text 1000, and they own at least server text 1001 paid unlocked
		// pets. int.Parse throws if those texts are not integers.
		bool isNewbie = true;
		for (int i=0; i<Mathf.Min(50, LCSocialPlatform.RankingList.Count); i++) {
			if (LCSocialPlatform.RankingList[i].userId == LCSocialPlatform.myUserInfo.userId) {
				isNewbie = false;
				break;
			}
		}
		
		if (LCSocialPlatform.myUserInfo.allBestScore >= int.Parse(PandaUITextMesh.GetServerText(1000)))
			isNewbie = false;
		
		int numpet = 0;
		foreach (PETINFO pet in DiscoPandaGamePlatform.petList) {
			if ( pet.isUnlocked == true &&
			    pet.freeUse == false &&
			    pet.isFree == false )
				numpet ++;
		}
		
		if (numpet < int.Parse(PandaUITextMesh.GetServerText(1001)))
			isNewbie = false;
		
		int num; 
		//X펫이 있는경우 랜덤으로 뽑는다.
		while (true) {
			if ( isNewbie ) {
				num = Random.Range(0,7);
			}
			else {
				num = Random.Range(0,6);
			}
			
			if (num < 6) {
				PETINFO pet = DiscoPandaGamePlatform.petList[num];
				if ( pet.thirdChoicePrice.Count > 0 &&
				    pet.freeUse == false &&
				    pet.isFree == false ) {
					if (pet.id == 101.ToString() && GameManager.cashItemSimpleColorUsed == 0)
						return PetServerID.Chick;
					if (pet.id == 201.ToString() && GameManager.cashItemEasyFeverUsed == 0)
						return PetServerID.Chipmunk;
					if (pet.id == 301.ToString() && GameManager.cashItemSpecialBlockUsed == 0)
						return PetServerID.Rabbit;
					if (pet.id == 401.ToString() && GameManager.cashItemEasyPerfectUsed == 0)
						return PetServerID.Cat;
					if (pet.id == 601.ToString() && GameManager.cashItemLongerFeverUsed == 0)
						return PetServerID.Pig;
					if (pet.id == 501.ToString() && GameManager.cashItemLongerPlayUsed == 0)
						return PetServerID.Turtle;
				}
			}
			else {
				//히든펫 리턴
				return PetServerID.Hidden;
			}
		}
	}

	/// <summary>
	/// With an offer, both modal buttons route to PlayGameReal and a "Show" event is logged;
	/// otherwise play starts at once with no third pet.
	/// </summary>
	public void PlayGame()
	{
		System.Collections.Generic.Dictionary<string, string> parameter = null;
		if (IsMoreItemAvailable()) {
			IsMoreItem = true;
			MoreItemChance modal = Instantiate(itemChance) as MoreItemChance;
			showMorePet = GetMoreItemAvailable();
			modal.SetPet(showMorePet);
			modal.button1.gameStartCallback = PlayGameReal;
			modal.button2.gameStartCallback = PlayGameReal;

			parameter = new System.Collections.Generic.Dictionary<string, string>();
			parameter.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
			parameter.Add("UserID", LCSocialPlatform.myUserInfo.userId);
			parameter.Add("Show", true.ToString());
			LCFlurry.LogFlurryWithParameters("PetShop_SpecialPet", false, parameter);
		}
		else {
			IsMoreItem = false;
			PlayGameReal(false, PetServerID.None);
		}
	}


	/// <summary>
	/// Applies the third-pet choice, then limits al before the server call. A chosen pet gets its
	/// param and a negated level, so its Used value has the opposite sign to store-selected pets
	/// (whose Used is petLevelInt). The pet's server ID is appended to al, and thirdID records it.
	/// </summary>
	public void PlayGameReal(bool useMorePet, PetServerID itemID) 
	{
		thirdID = null;

		if (useMorePet) {
			if (itemID == PetServerID.Hidden) {
				// The hidden pet has no store slot, so it only sets the HiddenPet fields and adds
				// its ID to al.
				GameManager.cashItemHiddenPet = 4;
				GameManager.cashItemHiddenPetUsed = -1;
				thirdID = ((int)(itemID)).ToString();
				al.Add((int)(itemID));
			}
			else {
				/// Set selected item
				foreach (PETINFO pet in DiscoPandaGamePlatform.petList) {
					if (pet.id == ((int)(itemID)).ToString()) {
						if (itemID == PetServerID.Chick) {
							GameManager.cashItemSimpleColor = pet.param;
							GameManager.cashItemSimpleColorUsed = -pet.level;
						}
						else if (itemID == PetServerID.Rabbit) {
							GameManager.cashItemSpecialBlock = pet.param;
							GameManager.cashItemSpecialBlockUsed = -pet.level;
						}
						else if (itemID == PetServerID.Cat) {
							GameManager.cashItemEasyPerfect = pet.param;
							GameManager.cashItemEasyPerfectUsed = -pet.level;
						}
						else if (itemID == PetServerID.Chipmunk) {
							GameManager.cashItemEasyFever = pet.param;
							GameManager.cashItemEasyFeverUsed = -pet.level;
						}
						else if (itemID == PetServerID.Pig) {
							GameManager.cashItemLongerFever = pet.param;
							GameManager.cashItemLongerFeverUsed = -pet.level;
						}
						else if (itemID == PetServerID.Turtle) {
							GameManager.cashItemLongerPlay = pet.param;
							GameManager.cashItemLongerPlayUsed = -pet.level;
						}
						
						thirdID = pet.id;
						al.Add((int)(itemID));
						break;
					}
				}
			}
		}

		// Without a third pet, al keeps at most two IDs: three entries become two, and any slot
		// matching itemID is zeroed. With a third pet, the next branch caps al at three.
		if (!useMorePet && al.Count > 2) {
			al.RemoveAt(al.Count-1);
			
			foreach (PETINFO pet in DiscoPandaGamePlatform.petList) {
				if (pet.id == ((int)(itemID)).ToString()) {
					if (itemID == PetServerID.Chick) {
						GameManager.cashItemSimpleColor = 0;
						GameManager.cashItemSimpleColorUsed = 0;
					}
					else if (itemID == PetServerID.Rabbit) {
						GameManager.cashItemSpecialBlock = 0;
						GameManager.cashItemSpecialBlockUsed = 0;
					}
					else if (itemID == PetServerID.Cat) {
						GameManager.cashItemEasyPerfect = 0;
						GameManager.cashItemEasyPerfectUsed = 0;
					}
					else if (itemID == PetServerID.Chipmunk) {
						GameManager.cashItemEasyFever = 0;
						GameManager.cashItemEasyFeverUsed = 0;
					}
					else if (itemID == PetServerID.Pig) {
						GameManager.cashItemLongerFever = 0;
						GameManager.cashItemLongerFeverUsed = 0;
					}
					else if (itemID == PetServerID.Turtle) {
						GameManager.cashItemLongerPlay = 0;
						GameManager.cashItemLongerPlayUsed = 0;
					}
					break;
				}
			}
		}
		else if (al.Count > 3) {
			al.RemoveAt(al.Count-1);
		}
		
		if( (bool)AudioPlayer.GetInstance() ) {
			if(Random.value < 0.5f)
				AudioPlayer.GetInstance().PlaySound(Soundlist.GameStartStage1);
			else
				AudioPlayer.GetInstance().PlaySound(Soundlist.GameStartStage2);
		}


		GameManager.LoadingScreenOn();
		// Sends the pet ID list and thirdID; the reply arrives in RestAPICallback.
		RestAPI.singleton.PlayGame(RestAPICallback, al, thirdID, "normal");
	}
	
	/// <summary>
	/// Runs after the server time is fetched for a retry. A missing status still proceeds, and
	/// PlayGame re-runs the offer and start flow.
	/// </summary>
	void RestAPICallbackServerTime(Hashtable returnData) {
		if (returnData.ContainsKey("status")) {
			if ((int)(returnData["status"]) != (int)STATUS.OK) {
				GameManager.loadingScreen.Error((STATUS)(int)(returnData["status"]));
				return;
			}
		}
		else {
			Debug.Log("returnData[\"status\"] = null");
		}
		PlayGame();
	}

	void RestAPICallback(Hashtable returnData)
	{

		if (returnData.ContainsKey("status")) {
			// Only the first WrongTimeStamp of an attempt fetches server time and retries; a
			// second one falls through to the error branch.
			if ((int)(returnData["status"]) == (int)STATUS.WrongTimeStamp && failedAuthtryAgain == false)
			{
				RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
				failedAuthtryAgain = true;
				return;
			}
			else if ((int)(returnData["status"]) != (int)STATUS.OK) {
				collider.enabled = true;
				GameManager.loadingScreen.Error((STATUS)(int)(returnData["status"]));
				return;
			}
		}
		else {
			Debug.Log("returnData[\"status\"] = null");
		}

		failedAuthtryAgain = false;

		string ids = string.Empty;
		if (al.Count > 2) {
			Debug.Log("TooManyPetsSelected");
		}

		// Two IDs are logged in ascending order, so [7, 3] becomes "3 | 7 | ". Any other count is
		// joined in list order with a trailing separator.
		if (al.Count == 2 && (int)al[0] > (int)al[1]) {
			ids = string.Empty + (int)al[1] + " | " + (int)al[0] + " | ";
		}
		else {
			foreach (int item_serverID in al) {
				ids += item_serverID;
				ids += " | ";
			}
		}

		// Zero pets logs nothing, one pet logs PetID, and two pets log the joined ids.
		if (al.Count == 0) {
			///Send dummy
		}
		else if (al.Count == 1)
		{
			///Send one pet
			System.Collections.Generic.Dictionary<string, string> parameter = new System.Collections.Generic.Dictionary<string, string>();
			parameter.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
			parameter.Add("UserID", LCSocialPlatform.myUserInfo.userId);
			parameter.Add("PetID", al[0].ToString());
			LCFlurry.LogFlurryWithParameters("PetShop_UsePet", false, parameter);
		}
		else if (al.Count == 2)
		{
			///Send pet pair
			System.Collections.Generic.Dictionary<string, string> parameter = new System.Collections.Generic.Dictionary<string, string>();
			parameter.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
			parameter.Add("UserID", LCSocialPlatform.myUserInfo.userId);
			parameter.Add("PetIDs", ids);
			LCFlurry.LogFlurryWithParameters("PetShop_UsePet", false, parameter);
		}

		// Logged only when the third-pet modal was shown; IsMorePetUse records whether a third pet
		// was actually taken.
		if (IsMoreItem == true) {
			//Log to flurry
			if (thirdID != null) {
				System.Collections.Generic.Dictionary<string, string> parameter = new System.Collections.Generic.Dictionary<string, string>();
				parameter.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
				parameter.Add("UserID", LCSocialPlatform.myUserInfo.userId);
				parameter.Add("IsMorePetUse", true.ToString());
				parameter.Add("PetID", thirdID);
				LCFlurry.LogFlurryWithParameters("PetShop_UsePet", false, parameter);
			}
			else {
				System.Collections.Generic.Dictionary<string, string> parameter = new System.Collections.Generic.Dictionary<string, string>();
				parameter.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
				parameter.Add("UserID", LCSocialPlatform.myUserInfo.userId);
				parameter.Add("IsMorePetUse", false.ToString());
				if (thirdID != null) {
					parameter.Add("PetID", thirdID.ToString());
				}
				else {
					parameter.Add("PetID", string.Empty);
				}
				LCFlurry.LogFlurryWithParameters("PetShop_UsePet", false, parameter);
			}

			// The two checks are complementary, so when Hidden was offered exactly one SpecialPet
			// event is logged: "Use" or "NoUse".
			if (showMorePet == PetServerID.Hidden)
				if (thirdID == 999.ToString()) {
					System.Collections.Generic.Dictionary<string, string> parameter = new System.Collections.Generic.Dictionary<string, string>();
					parameter.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
					parameter.Add("UserID", LCSocialPlatform.myUserInfo.userId);
					parameter.Add("Use", true.ToString());
					LCFlurry.LogFlurryWithParameters("PetShop_SpecialPet", false, parameter);
				}

			if (showMorePet == PetServerID.Hidden)
				if (thirdID != 999.ToString()) {
					System.Collections.Generic.Dictionary<string, string> parameter = new System.Collections.Generic.Dictionary<string, string>();
					parameter.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
					parameter.Add("UserID", LCSocialPlatform.myUserInfo.userId);
					parameter.Add("NoUse", true.ToString());
					LCFlurry.LogFlurryWithParameters("PetShop_SpecialPet", false, parameter);
				}

		}

		System.Collections.Generic.Dictionary<string, string> pparameter = new System.Collections.Generic.Dictionary<string, string>();
		pparameter.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
		pparameter.Add("UserID", LCSocialPlatform.myUserInfo.userId);
		// Logs the first activated panda, or "None" if no panda is active.
		string panda = "None";
		for( int j = 0; j < DiscoPandaGamePlatform.PandaList.Count; j++ )
			if (DiscoPandaGamePlatform.PandaList[j].activated == true) {
				panda = DiscoPandaGamePlatform.PandaList[j].id.ToString();
				break;
			}
		pparameter.Add("UsePanda", panda);
		LCFlurry.LogFlurryWithParameters("User_Panda", false, pparameter);

		//Log to Flurry
		foreach (PETINFO pet in DiscoPandaGamePlatform.petList) {
			foreach (Item item in itemStore.items) {
				if (item.use == true &&
				    item.nameStringID.ToString() == pet.name &&
				    pet.isUnlocked == false &&
				    pet.level == pet.maxLevel && 
				    pet.freeUse == false) {
					System.Collections.Generic.Dictionary<string, string> parameter2 = new System.Collections.Generic.Dictionary<string, string>();
					parameter2.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
					parameter2.Add("UserID", LCSocialPlatform.myUserInfo.userId);
					parameter2.Add("PetID", pet.id);
					LCFlurry.LogFlurryWithParameters("PetShop_UseMaxLevelTicket", false, parameter2);
				}
			}
		}


		//Destination scene after success
		GameManager.isFeverGameMode = false;
		GameManager.isFixedFeverGameMode = false;
		GameManager.isFixedDiscoFeverGameMode = false;
		GameManager.isFixedGameMode = false;

		sceneName = "GameScenePvPTest";

		// Level 1 players go to the tutorial scene with all items cleared, after the server
		// request has already been sent.
		if (LCSocialPlatform.myUserInfo.level == 1)
		{
			al.Clear();
			GameManager.cashItemSimpleColor = 0;
			GameManager.cashItemSimpleColorUsed = 0;
			GameManager.cashItemStarX2 = 0;
			GameManager.cashItemSpecialBlock = 0;
			GameManager.cashItemSpecialBlockUsed = 0;
			GameManager.cashItemEasyPerfect = 0;
			GameManager.cashItemEasyPerfectUsed = 0;
			GameManager.cashItemEasyFever = 0;
			GameManager.cashItemEasyFeverUsed = 0;
			GameManager.cashItemLongerFever = 0;
			GameManager.cashItemLongerFeverUsed = 0;
			GameManager.cashItemLongerPlay = 0;
			GameManager.cashItemLongerPlayUsed = 0;

			GameManager.IsTutorial = true;

			sceneName = "GameSceneTutorial";
		}

		// The base class runs with sceneName already set.
		base.ButtonClicked();
	}
}
