/*
 * Button that claims one collection-set reward for one pet. Each method reads that pet's set list
 * from DiscoPandaGamePlatform.petGambleCollectionInfo, keyed by the numeric pet id as a string,
 * and collectionNum picks set 0, 1 or 2. SetButtonInfo derives the look of the button (material,
 * badge, reward icon, label and amount, brightness) from the entry's canReward and rewardCount. It
 * shows the first-reward or the repeat-reward fields depending on how many complete sets exist. A
 * click sends a claim request for the set, and the callback reports analytics, copies the server's
 * answer into the result table, and writes a new canReward and rewardCount back into the shared
 * list. The callback then shows a notice, redraws the linked ItemBoard and reruns SetButtonInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ButtonItemCollectionReward : PandaUIButton {

	public PetServerID petID;
	public int collectionNum = 0; // 0~2

	public Material	 buttonEnabledMat;
	public Material	 buttonDisabledMat;

	public TextMesh	title;
	public TextMesh	body;
	public TextMesh	normalText;
	public Material	textMat;
	
	public GameObject badgeBG;
	public TextMesh	 badgeNum;
	 
	public Notice noticeNormalPrefab;

	/// <summary>
	/// Icons for the three reward types. Start hides all of them, and SetButtonInfo turns on the
	/// one matching the reward type being shown.
	/// </summary>
	public GameObject buttonTextCash;
	public GameObject buttonTextCoin;
	public GameObject buttonTextEnergy;
	public TextMesh buttonTextName;
	public TextMesh buttonTextNumber;
	public Material textNormalMat;
	public Material textGrayMat;
	public Material textNumNormalMat;
	public Material textNumGrayMat;

	public ItemBoard	itemBoard;
	public ErrorNotice connectionErrorNoticePrefab;
	public CollectionRewardNotice noticePrefab;

	protected override void Start()
	{
		base.Start();
		buttonTextCash.renderer.enabled = false;
		buttonTextCoin.renderer.enabled = false;
		buttonTextEnergy.renderer.enabled = false;

		SetButtonInfo();
	}

	/// <summary>
	/// Counts complete sets. Sets 0 and 1 need all three items, so the smallest of the three counts
	/// is used (counts 3, 1, 2 give 1). Set 2 has a single item, so its count is used directly.
	/// </summary>
	private int AllRewardNum()
	{
		List<PETGAMBELSETINFO> petGambleCollectionInfo = DiscoPandaGamePlatform.petGambleCollectionInfo[((int)petID).ToString()];

		if (collectionNum != 2) {
			return Mathf.Min(petGambleCollectionInfo [collectionNum].itemList [0].count, petGambleCollectionInfo [collectionNum].itemList [1].count, petGambleCollectionInfo [collectionNum].itemList [2].count);
		} else 
		{
			return petGambleCollectionInfo [collectionNum].itemList [0].count;
		}
	}

	private void SetButtonInfo()
	{
		bool isAgainReward = false;
		List<PETGAMBELSETINFO> petGambleCollectionInfo = DiscoPandaGamePlatform.petGambleCollectionInfo[((int)petID).ToString()];

		// The repeat-reward fields are used when rewardCount is below the number of complete sets,
		// e.g. rewardCount 1 with 3 complete sets.
		if(petGambleCollectionInfo[collectionNum].rewardCount < AllRewardNum())
		{
			isAgainReward = true;
		}

		// The badge shows rewardCount only while the set can be claimed; otherwise it is hidden.
		if(petGambleCollectionInfo[collectionNum].canReward)	{
			renderer.material = buttonEnabledMat;
			SetBadge( petGambleCollectionInfo[collectionNum].rewardCount );
		} else	{
			renderer.material = buttonDisabledMat;
			SetBadge(0);
		}

		if(!isAgainReward)
		{
			// Text ids 3000, 3001 and 3002 are paired with CASH, COIN and ENERGY here, in the else
			// branch below and in CollectionRewardNotice.
			if (petGambleCollectionInfo [collectionNum].rewardType == REWARDTYPE.CASH)
			{
				buttonTextCash.renderer.enabled = true;
				buttonTextName.text = PandaUITextMesh.GetText(3000);
			}
			else if (petGambleCollectionInfo [collectionNum].rewardType == REWARDTYPE.COIN)
			{
				buttonTextCoin.renderer.enabled = true;
				buttonTextName.text = PandaUITextMesh.GetText(3001);
			}
			else if (petGambleCollectionInfo [collectionNum].rewardType == REWARDTYPE.ENERGY)
			{
				buttonTextEnergy.renderer.enabled = true;
				buttonTextName.text = PandaUITextMesh.GetText(3002);
			}
			buttonTextNumber.text = "+" + petGambleCollectionInfo [collectionNum].rewardAmount;
		}
		else
		{
			// Same mapping as above, but reading rewardTypeAgain and rewardAmountAgain.
			if (petGambleCollectionInfo [collectionNum].rewardTypeAgain == REWARDTYPE.CASH)
			{
				buttonTextCash.renderer.enabled = true;
				buttonTextName.text = PandaUITextMesh.GetText(3000);
			}
			else if (petGambleCollectionInfo [collectionNum].rewardTypeAgain == REWARDTYPE.COIN)
			{
				buttonTextCoin.renderer.enabled = true;
				buttonTextName.text = PandaUITextMesh.GetText(3001);
			}
			else if (petGambleCollectionInfo [collectionNum].rewardTypeAgain == REWARDTYPE.ENERGY)
			{
				buttonTextEnergy.renderer.enabled = true;
				buttonTextName.text = PandaUITextMesh.GetText(3002);
			}
			buttonTextNumber.text = "+" + petGambleCollectionInfo [collectionNum].rewardAmountAgain;
		}

		// Each icon is brightened through renderer.material, which in Unity changes that
		// renderer's own material instance. Claimable sets get brightness 1 and normal text;
		// others get 0.4 and gray text.
		if (petGambleCollectionInfo [collectionNum].canReward)
		{
			buttonTextCash.renderer.material.SetFloat ("_Bright", 1.0f);
			buttonTextCoin.renderer.material.SetFloat ("_Bright", 1.0f);
			buttonTextEnergy.renderer.material.SetFloat ("_Bright", 1.0f);

			buttonTextName.renderer.material = textNormalMat;
			buttonTextNumber.renderer.material = textNumNormalMat;
		} 
		else
		{
			buttonTextCash.renderer.material.SetFloat ("_Bright", 0.4f);
			buttonTextCoin.renderer.material.SetFloat ("_Bright", 0.4f);
			buttonTextEnergy.renderer.material.SetFloat ("_Bright", 0.4f);

			buttonTextName.renderer.material = textGrayMat;
			buttonTextNumber.renderer.material = textNumGrayMat;
		}
	}


	protected override void Update()
	{
		base.Update();
	}

	protected override void ButtonClicked()
	{
		// While the connection is Disconnect, an error notice is shown whose confirm callback
		// destroys it, and no request is sent; the early return also skips turning the loading
		// screen on.
		if(WELROFEN.LCRestAPI.connectionType == WELROFEN.LCRestAPIConnectionType.Disconnect)
		{
			var errNotice = Instantiate(connectionErrorNoticePrefab) as ErrorNotice;
			errNotice.SetErrorMessage(PandaUITextMesh.GetText(10077), PandaUITextMesh.GetText(10079));
			errNotice.modalConfirmCallback = errNotice.DestroyModal;
			return;
		}
		else
		{
			// collectionNum 0, 1 and 2 map to the set names "Aset", "Bset" and "Cset" sent to the
			// server.
			if (collectionNum == 0) 
			{
				IXNEBEX.Server.Request.Pet.GambleCollectionReward(CollectionRewardCallback, ((int)petID).ToString (), "Aset");
			} 
			else if (collectionNum == 1) 
			{
				IXNEBEX.Server.Request.Pet.GambleCollectionReward(CollectionRewardCallback, ((int)petID).ToString (), "Bset");
			} 
			else if (collectionNum == 2) 
			{
				IXNEBEX.Server.Request.Pet.GambleCollectionReward(CollectionRewardCallback, ((int)petID).ToString (), "Cset");
			}
		}
		// The loading screen stays up until the callback turns it off in the Success and default
		// cases; a TryAgain result leaves it as it is.
		GameManager.ShotLoadingScreenOn(true, -20f);
	}


	private void CollectionRewardCallback(WELROFEN.LCRestAPIResultType returnType, WWW www, string returnString, System.Collections.Hashtable returnTable)
	{
		switch(returnType)
		{
			case WELROFEN.LCRestAPIResultType.TryAgain:
				break;

			case WELROFEN.LCRestAPIResultType.Success:
				List<PETGAMBELSETINFO> petGambleCollectionInfo = DiscoPandaGamePlatform.petGambleCollectionInfo[((int)petID).ToString()];

				// The claimed set's stored type, name and amount are logged before the server
				// result is read.
				Debug.Log ("RGNA:"+petGambleCollectionInfo [collectionNum].rewardType);
				Debug.Log ("RGNA:"+petGambleCollectionInfo [collectionNum].setName);
				Debug.Log ("RGNA:"+petGambleCollectionInfo [collectionNum].rewardAmount);

				// For cash and coin, the event string (pet id, set name, type and amount, then
				// four empty fields) is sent with a type code, the amount and the player's current
				// balance. The energy event below sends only the event string.
				if (petGambleCollectionInfo [collectionNum].rewardType == REWARDTYPE.CASH)
				{
					ZalreLia.RGA.RGAnalyticsManager.SendEvent("Collection", petID.ToString()+";"+petGambleCollectionInfo [collectionNum].setName+";"+petGambleCollectionInfo [collectionNum].rewardType.ToString()+";"+petGambleCollectionInfo [collectionNum].rewardAmount.ToString()+";;;;", "3", petGambleCollectionInfo [collectionNum].rewardAmount.ToString(), LCSocialPlatform.myUserInfo.cash.ToString());
				}

				if (petGambleCollectionInfo [collectionNum].rewardType == REWARDTYPE.COIN)
				{
					ZalreLia.RGA.RGAnalyticsManager.SendEvent("Collection", petID.ToString()+";"+petGambleCollectionInfo [collectionNum].setName+";"+petGambleCollectionInfo [collectionNum].rewardType.ToString()+";"+petGambleCollectionInfo [collectionNum].rewardAmount.ToString()+";;;;", "1", petGambleCollectionInfo [collectionNum].rewardAmount.ToString(), LCSocialPlatform.myUserInfo.coin.ToString());
				}

				if (petGambleCollectionInfo [collectionNum].rewardType == REWARDTYPE.ENERGY)
				{
					ZalreLia.RGA.RGAnalyticsManager.SendEvent("Collection", petID.ToString()+";"+petGambleCollectionInfo [collectionNum].setName+";"+petGambleCollectionInfo [collectionNum].rewardType.ToString()+";"+petGambleCollectionInfo [collectionNum].rewardAmount.ToString()+";;;;");
				}


				GameManager.LoadingScreenOff();
				// -1 means the server sent no remaining count; the checks below use > 0, so -1
				// acts like 0.
				int remainedGambleCount = -1;
				// Only on this exact success status are the server values copied into returnTable
				// under "moreReward", "rewardAmount" and "rewardType", which the code below reads.
				if (returnTable ["status"] != null && returnTable ["status"].ToString () != string.Empty && returnTable ["status"].ToString () == "success_petgamble_collection_reward") 
				{
					if (returnTable ["player"] != null && returnTable ["player"].ToString () != string.Empty) 
					{
						Hashtable playerTable = returnTable ["player"] as Hashtable;

						if (playerTable ["more_petgamble"] != null && playerTable ["more_petgamble"].ToString () != string.Empty) 
						{
							// The cast expects more_petgamble to come back as a boxed bool.
							returnTable.Add ("moreReward", (bool)playerTable ["more_petgamble"]);
						}

						if (playerTable ["remained_petgamble_count"] != null && playerTable ["remained_petgamble_count"].ToString () != string.Empty) 
						{
							remainedGambleCount = int.Parse (playerTable ["remained_petgamble_count"].ToString ());
						}
					}


					if (returnTable ["result"] != null && returnTable ["result"].ToString () != string.Empty) 
					{
						Hashtable result = returnTable ["result"] as Hashtable;

						if (result ["reward_amount"] != null && result ["reward_amount"].ToString () != string.Empty) 
						{
							returnTable.Add ("rewardAmount", (int)(int.Parse (result ["reward_amount"].ToString ())) );
						}

						if (result ["reward_type"] != null && result ["reward_type"].ToString () != string.Empty) 
						{
							returnTable.Add ("rewardType", result ["reward_type"].ToString ());
						}
					}
				}

				// A "rewardType" key means a reward was granted and a reward notice is shown.
				// Without one, the set is marked as not claimable and a plain notice is shown
				// instead.
				if (returnTable.ContainsKey ("rewardType")) 
				{
					List<PETGAMBELSETINFO> petGambleCollectionInfoItem = DiscoPandaGamePlatform.petGambleCollectionInfo[((int)petID).ToString()];

					string rewardType = (string)returnTable ["rewardType"];
					int rewardAmount = (int)returnTable ["rewardAmount"];
					// Complete sets minus the stored rewardCount, taken before the entry is
					// updated below. With 2 complete sets and rewardCount 2 this is 0, so the
					// notice keeps its initial-reward image.
					int rewardCount = AllRewardNum () - petGambleCollectionInfoItem [collectionNum].rewardCount;

					CollectionRewardNotice noticeReward = Instantiate(noticePrefab) as CollectionRewardNotice;
					noticeReward.SetReward (rewardType, rewardAmount, petGambleCollectionInfoItem [collectionNum].setName, rewardCount == 0);

					if(returnTable.ContainsKey("moreReward") && (bool)returnTable["moreReward"])
					{
						renderer.material = buttonEnabledMat;
						PETGAMBELSETINFO petGambleCollectionInfoItemTemp = petGambleCollectionInfoItem[collectionNum];
						// When more rewards remain, a server count above 0 replaces rewardCount;
						// otherwise rewardCount drops by one, e.g. 3 becomes 2. canReward stays
						// true either way.
						if( remainedGambleCount > 0 )
						{
							petGambleCollectionInfoItemTemp.canReward = true;
							petGambleCollectionInfoItemTemp.rewardCount = remainedGambleCount;
						}
						else
						{
							petGambleCollectionInfoItemTemp.canReward = true;
							petGambleCollectionInfoItemTemp.rewardCount--;
						}
						SetBadge(petGambleCollectionInfoItemTemp.rewardCount);
						petGambleCollectionInfoItem[collectionNum] = petGambleCollectionInfoItemTemp;

					}
					else
					{
						renderer.material = buttonDisabledMat;
						PETGAMBELSETINFO petGambleCollectionInfoItemTemp2 = petGambleCollectionInfoItem[collectionNum];

						// Even without moreReward, a remaining count above 0 keeps the set
						// claimable with that count; otherwise it is cleared to false and 0.
						if( remainedGambleCount > 0 )
						{
							petGambleCollectionInfoItemTemp2.canReward = true;
							petGambleCollectionInfoItemTemp2.rewardCount = remainedGambleCount;

						}
						else
						{
							petGambleCollectionInfoItemTemp2.canReward = false;
							petGambleCollectionInfoItemTemp2.rewardCount = 0;
						}
						SetBadge( petGambleCollectionInfoItemTemp2.rewardCount );
						// The changed copy is stored back at the same index, so ItemBoard and
						// SetButtonInfo read the updated values.
						petGambleCollectionInfoItem[collectionNum] = petGambleCollectionInfoItemTemp2;
					}
					// The board recomputes its counts from the rewardCount just stored.
					itemBoard.ShowAllCollectionNum();
				}
				else
				{
					List<PETGAMBELSETINFO> petGambleCollectionInfoItem = DiscoPandaGamePlatform.petGambleCollectionInfo[((int)petID).ToString()];
					normalText.text = string.Empty;
					title.text = petGambleCollectionInfoItem[collectionNum].setName;
					body.text = PandaUITextMesh.GetText(2199);
					title.renderer.material = textMat;
					body.renderer.material = textMat;

					renderer.material = buttonDisabledMat;
					PETGAMBELSETINFO petGambleCollectionInfoItemTemp2 = petGambleCollectionInfoItem[collectionNum];
					petGambleCollectionInfoItemTemp2.canReward = false;
					petGambleCollectionInfoItemTemp2.rewardCount = 0;
					SetBadge(petGambleCollectionInfoItemTemp2.rewardCount);
					petGambleCollectionInfoItem[collectionNum] = petGambleCollectionInfoItemTemp2;

					Notice noticeSuccessMixReward = Instantiate(noticeNormalPrefab) as Notice;
					noticeSuccessMixReward.textTitle.text = PandaUITextMesh.GetText(2213);
					noticeSuccessMixReward.textBody.text = PandaUITextMesh.GetText(2199);
				}
				// SetButtonInfo picks the button material again from canReward, so it overrides
				// the material chosen in the branches above.
				SetButtonInfo ();
				break;
			default:
				GameManager.LoadingScreenOff();
				break;
		}
	}

	/// <summary>
	/// Zero or negative counts hide the badge and clear its text.
	/// </summary>
	private void SetBadge(int num){
		if(num>0){
			badgeBG.renderer.enabled = true;
			badgeNum.text = string.Empty + num;
		} else {
			badgeBG.renderer.enabled = false;
			badgeNum.text = string.Empty;
		}
	}
}
