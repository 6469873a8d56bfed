/*
 * Drives the multiplayer start button. It stays disabled with the off material until EnemyFound
 * enables it, and a click then only marks the item store ready. StartGameMulti sends the selected
 * items and pet to the server, and RestAPICallback handles the reply. On status 25 it asks for
 * server time once, and RestAPICallbackServerTime may resend the request. On success it keeps the
 * PvP manager objects across the scene load, writes the pet bonus into GameManager, deducts coins
 * locally and then defers to the base click handling.
 */
using System;
using System.Collections;
using UnityEngine;

public class PandaUIButtonStartGameMulti : PandaUIButtonLoadScene
{
	public MultiItemStore multiItemStore;

	public Material buttonOn;

	public Material buttonOff;

	/// <summary>
	/// Set and cleared by EnemyFound and EnemyDisappeared. A click only counts while it is true.
	/// </summary>
	private bool enemyFound;

	/// <summary>
	/// Shared by both callbacks so a status-25 reply triggers the server-time retry at most once
	/// per successful start; it is reset to false only on success.
	/// </summary>
	private bool failedAuthtryAgain;

	public void EnemyFound()
	{
		base.renderer.material = buttonOn;
		enemyFound = true;
		base.collider.enabled = true;
	}

	public void EnemyDisappeared()
	{
		base.renderer.material = buttonOff;
		enemyFound = false;
		base.collider.enabled = false;
	}

	protected override void Start()
	{
		base.Start();
		// The collider stays off until EnemyFound, so the button cannot be clicked before an
		// opponent exists.
		base.collider.enabled = false;
		multiItemStore.SetReady(false);
	}

	/// <summary>
	/// The click only marks the store ready. Starting the match goes through StartGameMulti, and
	/// the base click runs later, from RestAPICallback.
	/// </summary>
	protected override void ButtonClicked()
	{
		if (enemyFound)
		{
			multiItemStore.SetReady(true);
		}
	}

	public void StartGameMulti()
	{
		// The selection is also cached in GameManager before the request is sent.
		GameManager.selectedMultiItemIDs = multiItemStore.GetSelectedMultiItems();
		GameManager.LoadingScreenOn(-20f);
		RestAPI.singleton.PlayGameMulti(RestAPICallback, GameManager.selectedMultiItemIDs, MultiPetItemWindow.SelectedPetID);
	}

	protected override void PlayClickSound()
	{
		if ((bool)AudioPlayer.GetInstance())
		{
			// Picks one of the two start sounds with even odds. No sound plays when there is no
			// AudioPlayer instance.
			if (UnityEngine.Random.value < 0.5f)
			{
				AudioPlayer.GetInstance().PlaySound(Soundlist.GameStartStage1);
			}
			else
			{
				AudioPlayer.GetInstance().PlaySound(Soundlist.GameStartStage2);
			}
		}
	}

	private void RestAPICallbackServerTime(Hashtable returnData)
	{
		if (returnData.ContainsKey("status"))
		{
			if ((int)returnData["status"] != 0)
			{
				GameManager.loadingScreen.Error((STATUS)(int)returnData["status"], "SGM096GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
				return;
			}
		}
		else
		{
			Debug.Log("returnData[\"status\"] = null");
		}
		// Resends only after a status-25 failure and when GameManager flags a store refresh. It
		// reads the store's current selection, not the cached GameManager list.
		if (GameManager.multiItemStoreRefreshNeeded && failedAuthtryAgain)
		{
			ArrayList selectedMultiItems = multiItemStore.GetSelectedMultiItems();
			RestAPI.singleton.PlayGameMulti(RestAPICallback, selectedMultiItems, MultiPetItemWindow.SelectedPetID);
		}
	}

	private void RestAPICallback(Hashtable returnData)
	{
		if (returnData != null)
		{
			if (returnData.ContainsKey("status"))
			{
				// A second status 25 finds failedAuthtryAgain already true and falls through to
				// the error branch below.
				if ((int)returnData["status"] == 25 && !failedAuthtryAgain)
				{
					RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
					failedAuthtryAgain = true;
					return;
				}
				if ((int)returnData["status"] != 0)
				{
					GameManager.loadingScreen.Error((STATUS)(int)returnData["status"], "SGM096GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
					multiItemStore.SetReady(false);
					return;
				}
			}
			else
			{
				multiItemStore.SetReady(false);
				Debug.Log("returnData[\"status\"] = null");
				return;
			}
		}
		// A null reply skips every status check and reaches this success path.
		failedAuthtryAgain = false;
		sceneName = "GameScenePvPTest";
		if (PvPMgrOwner.Inst != null)
		{
			// Both PvP managers are kept alive across the load into the scene named above.
			UnityEngine.Object.DontDestroyOnLoad(PvPMgrOwner.Inst.gameObject);
		}
		if (PvPMgrProxy.Inst != null)
		{
			UnityEngine.Object.DontDestroyOnLoad(PvPMgrProxy.Inst.gameObject);
		}
		// All cash-item slots are zeroed first, so only the selected pet's slot ends up nonzero.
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
		if (MultiPetItemWindow.SelectedPetID != 0)
		{
			// Each pet ID fills one slot pair with paramPVP and level. For example, Rabbit sets
			// cashItemSpecialBlock to paramPVP and cashItemSpecialBlockUsed to level, and every
			// other pair stays 0.
			if (MultiPetItemWindow.SelectedPetID == PetServerID.Chick)
			{
				GameManager.cashItemSimpleColor = MultiPetItemWindow.SelectedPetInfo.paramPVP;
				GameManager.cashItemSimpleColorUsed = MultiPetItemWindow.SelectedPetInfo.level;
			}
			else
			{
				GameManager.cashItemSimpleColor = 0;
				GameManager.cashItemSimpleColorUsed = 0;
			}
			if (MultiPetItemWindow.SelectedPetID == PetServerID.Rabbit)
			{
				GameManager.cashItemStarX2 = 0;
				GameManager.cashItemSpecialBlock = MultiPetItemWindow.SelectedPetInfo.paramPVP;
				GameManager.cashItemSpecialBlockUsed = MultiPetItemWindow.SelectedPetInfo.level;
			}
			else
			{
				GameManager.cashItemStarX2 = 0;
				GameManager.cashItemSpecialBlock = 0;
				GameManager.cashItemSpecialBlockUsed = 0;
			}
			if (MultiPetItemWindow.SelectedPetID == PetServerID.Cat)
			{
				GameManager.cashItemEasyPerfect = MultiPetItemWindow.SelectedPetInfo.paramPVP;
				GameManager.cashItemEasyPerfectUsed = MultiPetItemWindow.SelectedPetInfo.level;
			}
			else
			{
				GameManager.cashItemEasyPerfect = 0;
				GameManager.cashItemEasyPerfectUsed = 0;
			}
			if (MultiPetItemWindow.SelectedPetID == PetServerID.Chipmunk)
			{
				GameManager.cashItemEasyFever = MultiPetItemWindow.SelectedPetInfo.paramPVP;
				GameManager.cashItemEasyFeverUsed = MultiPetItemWindow.SelectedPetInfo.level;
			}
			else
			{
				GameManager.cashItemEasyFever = 0;
				GameManager.cashItemEasyFeverUsed = 0;
			}
			if (MultiPetItemWindow.SelectedPetID == PetServerID.Pig)
			{
				GameManager.cashItemLongerFever = MultiPetItemWindow.SelectedPetInfo.paramPVP;
				GameManager.cashItemLongerFeverUsed = MultiPetItemWindow.SelectedPetInfo.level;
			}
			else
			{
				GameManager.cashItemLongerFever = 0;
				GameManager.cashItemLongerFeverUsed = 0;
			}
			if (MultiPetItemWindow.SelectedPetID == PetServerID.Turtle)
			{
				GameManager.cashItemLongerPlay = MultiPetItemWindow.SelectedPetInfo.paramPVP;
				GameManager.cashItemLongerPlayUsed = MultiPetItemWindow.SelectedPetInfo.level;
			}
			else
			{
				GameManager.cashItemLongerPlay = 0;
				GameManager.cashItemLongerPlayUsed = 0;
			}
		}
		int coinCost = 0;
		if (multiItemStore != null)
		{
			// Sums coin prices of selected items only. Two selected coin items costing 100 and 50
			// give a coinCost of 150.
			foreach (MultiItem multiItem in multiItemStore.multiItems)
			{
				if (multiItem.selected && multiItem.costType == COSTTYPE.COIN)
				{
					coinCost += multiItem.costPrice;
				}
			}
		}
		LCSocialPlatform.myUserInfo.coin -= coinCost;
		// The pet's PvP cost is charged too, unless it is marked free or no pet is selected.
		if (MultiPetItemWindow.SelectedPetID != 0 && !MultiPetItemWindow.SelectedPetInfo.freeUse)
		{
			LCSocialPlatform.myUserInfo.coin -= MultiPetItemWindow.SelectedPetInfo.costPVP;
		}
		base.ButtonClicked();
	}

	/// <summary>
	/// Maps the codes "1" to "5" to item names. Any other code returns "error".
	/// </summary>
	private string ConvertToItemId(string id)
	{
		string result = "error";
		switch (id)
		{
		case "1":
			result = "attackUpItem";
			break;
		case "2":
			result = "feverUpItem";
			break;
		case "3":
			result = "HPUPItem";
			break;
		case "4":
			result = "attackDirectItem";
			break;
		case "5":
			result = "BlindItem";
			break;
		}
		return result;
	}
}
