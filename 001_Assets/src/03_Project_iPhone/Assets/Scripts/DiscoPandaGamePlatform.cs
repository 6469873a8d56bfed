/*
 * A pet store button that confirms unlocking or using a pet. Clicking opens a modal with two
 * prices, the permanent unlock cost and a one-use cost. The discount window instead shows the
 * event price beside the original cost. A permanent or discounted confirm sends PetFastUnlock to
 * the server behind a loading screen, and PetFastUnlockCallback refreshes the pet store before
 * running the base confirm. A one-use confirm goes straight to ItemStore if the game is online.
 * Cash is shown whenever the cash cost is positive, otherwise coin.
 */
using UnityEngine;
using WELROFEN;

public class PandaUIButtonUnlockPet : PandaUIButtonOpenModal
{
	public string petID;
	public int petNameID;
	public int petUnlockCostCash;
	public int petUnlockCostCoin;
	public int petUnlockEventDiscountCost;
	public int petOneUseCostCash;
	public int petOneUseCostCoin;
	public int petIndex;

	private bool m_EndGetPetList = false;

	protected override void Start() {
		base.Start();
		clickAnimation = false;
	}

	/// <summary>
	/// Loads the discount modal from Resources and wires its confirm to
	/// GotConfirmFromModalDiscount. ValueText shows petUnlockEventDiscountCost in either currency,
	/// while valueOriginal prints the undiscounted cost of the same currency.
	/// </summary>
	public void OpenDiscountWindow() {

		PetUnlockDiscountConfirmModal instance = Instantiate(Resources.Load("PetUnlockDiscountConfirmModal", typeof(PetUnlockDiscountConfirmModal))) as PetUnlockDiscountConfirmModal;
		instance.modalConfirmCallback = GotConfirmFromModalDiscount;
		if (usingTextTable) {
			instance.textTitle.text   = PandaUITextMesh.GetText(textTitleNum);
			if (petUnlockCostCash > 0) {
				instance.RenderCash.enabled = true;
				instance.RenderCoin.enabled = false;
				instance.ValueText.text = petUnlockEventDiscountCost.ToString();
				
				instance.valueOriginal.PrintNumber(petUnlockCostCash);
			}
			else {
				instance.RenderCash.enabled = false;
				instance.RenderCoin.enabled = true;
				instance.ValueText.text = petUnlockEventDiscountCost.ToString();
				
				instance.valueOriginal.PrintNumber(petUnlockCostCoin);		
			}
			instance.SetPetUnlockWindow(PandaUITextMesh.GetText(petNameID), PandaUITextMesh.GetText(textBodyNum), petIndex);
		}
		else {
			// DEBUG CODE
			instance.textTitle.text   = textTitle;
			instance.textBody.text    = textBody;
		}
	}

	/// <summary>
	/// Builds a modal with two confirm paths. modalConfirmCallback buys a permanent unlock, and
	/// modalConfirmCallback2 on the PetUnlockConfirmModal component buys a single use.
	/// </summary>
	protected override void ButtonClicked()
	{
		cm = Instantiate(confirmModalPrefab) as ConfirmModal;	
		cm.modalConfirmCallback = GotConfirmFromModal;
		PetUnlockConfirmModal pucm = cm.GetComponent<PetUnlockConfirmModal>();
		pucm.modalConfirmCallback2 = GotConfirmFromModal2;
		if (usingTextTable) {
			cm.textTitle.text   = PandaUITextMesh.GetText(textTitleNum);
			// Cash wins whenever it is positive: cash 0 with coin 500 shows the coin icon and
			// "500", and cash 30 with coin 500 shows cash and "30".
			if (petUnlockCostCash > 0) {
				pucm.RenderCash.enabled = true;
				pucm.RenderCoin.enabled = false;
				pucm.ValueText.text = petUnlockCostCash.ToString();
			}
			else {
				pucm.RenderCash.enabled = false;
				pucm.RenderCoin.enabled = true;
				pucm.ValueText.text = petUnlockCostCoin.ToString();
			}
			pucm.SetPetUnlockWindow(PandaUITextMesh.GetText(petNameID), PandaUITextMesh.GetText(textBodyNum), petIndex);
			// The one-use price picks its currency on its own, so unlock and one-use can be shown
			// in different currencies.
			if (petOneUseCostCash > 0) {
				pucm.RenderCash2.enabled = true;
				pucm.RenderCoin2.enabled = false;
				pucm.ValueText2.text = petOneUseCostCash.ToString();
			}
			else {
				pucm.RenderCash2.enabled = false;
				pucm.RenderCoin2.enabled = true;
				pucm.ValueText2.text = petOneUseCostCoin.ToString();
			}
		}
		else {
			// DEBUG CODE
			cm.textTitle.text   = textTitle;
			cm.textBody.text    = textBody;
		}
	}
	
	protected override void GotConfirmFromModal() {
		RestAPI.singleton.PetFastUnlock(PetFastUnlockCallback, petID);
		GameManager.ShotLoadingScreenOn(true);
	}

	/// <summary>
	/// Hides the loading screen before anything else so it is also cleared on error. A reply with
	/// no "status" key counts as success; any other status shows an error tagged with the server's
	/// errorCode and stops before the store refresh.
	/// </summary>
	void PetFastUnlockCallback(System.Collections.Hashtable returnData) {
		GameManager.LoadingScreenOff();
		if (returnData.ContainsKey("status") && (int)returnData["status"] != (int)STATUS.SUCCESS) {
			GameManager.loadingScreen.Error((STATUS)(int)returnData["status"], "PU001GF:" + returnData["errorCode"]);
			return;
		}
		ItemStore.GetInstance().PetStoreRefresh();
		base.GotConfirmFromModal();
	}

	protected void GotConfirmFromModal2() {
		// Blocks one-time use while disconnected and shows text-table messages instead.
		if (LCRestAPI.connectionType == LCRestAPIConnectionType.Disconnect) {
			GameManager.loadingScreen.Error(PandaUITextMesh.GetText(5000), PandaUITextMesh.GetText(5012));
			return;
		}

		ItemStore.GetInstance().OneTimePetUseSelected(petID);
	}
	
	protected void GotConfirmFromModalDiscount() {
		// Passing true asks for the discounted unlock; the reply goes to the same
		// PetFastUnlockCallback as a normal unlock.
		RestAPI.singleton.PetFastUnlock(PetFastUnlockCallback, petID, true);
		GameManager.ShotLoadingScreenOn(true);
	}
}
