/*
 * Runs the PvP pet selection popup, including paying for and refunding the chosen pet.
 * MultiPetItem entries receive a reference to this window in Start. PetSelect and PetUnselect keep
 * one item selected: they refund the previous pet's cash or coin cost and charge the new one, then
 * update the detail panel. FinalConfirm slides the popup off screen and stores the choice in
 * static fields and in PvPMgrOwner. Because those fields are static, a later Start can reselect
 * the last confirmed pet automatically.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class MultiPetItemWindow : MonoBehaviour
{
	#region Serialized Properties

	[SerializeField]
	private PandaUIButtonCallback buttonOpenPopup;
	[SerializeField]
	private ScaleAnimator buttonOpenPopupScaleAnimator;

	/// <summary>
	/// Index 0 marks the open button when nothing is confirmed, and index 1 marks it when a pet is
	/// confirmed.
	/// </summary>
	[SerializeField]
	private List<Material> buttonConfirmMaterialList;  // red, orange

	[SerializeField]
	private PandaUIButtonCallback buttonConfirm;

	[SerializeField]
	private TextMesh buttonPriceText;

	[SerializeField]
	private TextMesh buttonPetNameText;
	[SerializeField]
	private MultiProxyPet myPet;
	[SerializeField]
	private MultiProxyPet buttonPetFBX;

	[SerializeField]
	private List<MultiPetItem> petItemList;

	/// <summary>
	/// Indexed by level - 1. The last entry is used for free pets and for pets at their top level.
	/// </summary>
	[SerializeField]
	private List<Material> levelMaterialList;

	[SerializeField]
	private GameObject petLevelImage;
	[SerializeField]
	private TextMesh nameText;
	[SerializeField]
	private TextMesh descriptionText;
	[SerializeField]
	private TextMesh petUnselectedText;

	[SerializeField]
	private GameObject buttonExit;
	[SerializeField]
	private GameObject hiddenStar;
	[SerializeField]
	private GameObject freeChanceBadge;
	[SerializeField]
	private GameObject freeChanceImage;
	[SerializeField]
	private TextMesh freeChanceCountText;
	#endregion

	
	// 선택된 펫의 id만 가지고 있다가 넘겨준다.
	private static PetServerID selectedPetID = PetServerID.None;
	/// <summary>
	/// Static, so the confirmed pet outlives this window; Start reads it to restore the choice.
	/// </summary>
	public static PetServerID SelectedPetID
	{
		get { return selectedPetID; }
	}

	/// <summary>
	/// Set to null when FinalConfirm finds nothing selected.
	/// </summary>
	private static PETINFO selectedPetInfo;
	public static PETINFO SelectedPetInfo
	{
		get { return selectedPetInfo; }
	}

	void Start()
	{
		buttonConfirm.pandaUIButtonCallback = delegate { FinalConfirm(); };
		buttonOpenPopup.pandaUIButtonCallback = delegate { OpenThisPopup(); };
		buttonOpenPopupScaleAnimator.enabled = false;

		foreach (MultiPetItem petItem in petItemList)
		{
			petItem.multiPetItemWindow = this;
		}

		hiddenStar.renderer.enabled = false;
		nameText.renderer.enabled = false;
		descriptionText.renderer.enabled = false;
		petLevelImage.renderer.enabled = false;
		petUnselectedText.renderer.enabled = true;
		petUnselectedText.text = PandaUITextMesh.GetText(9000);

		// The free-chance badge is shown when any listed pet is free.
		freeChanceBadge.renderer.enabled = GetIsExistFreePet();
		freeChanceImage.renderer.enabled = false;
		freeChanceCountText.renderer.enabled = false;


		// select last one
		if (selectedPetID != PetServerID.None)
		{
			// Matches the stored id against the items. If that item is still selectable it is
			// selected and confirmed again; otherwise only the stored id is cleared. The break
			// stops at the first match.
			foreach (MultiPetItem petItem in petItemList)
			{
				if (petItem.PetID == selectedPetID)
				{
					if (petItem.IsSelectable())
					{
						petItem.Select(true);
						FinalConfirm();
					}
					else
					{
						selectedPetID = PetServerID.None;
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Moves the popup off screen to x = -30 (OpenThisPopup moves it back to x = 0). It then
	/// commits the current selection, or clears it when nothing is selected.
	/// </summary>
	void FinalConfirm()
	{
		Debug.Log(">> in FinalConfirm");
		// on

		buttonExit.active = true;
		this.gameObject.transform.position = new Vector3(-30, this.gameObject.transform.position.y, this.gameObject.transform.position.z); // off

		// Save !!!!!!
		MultiPetItem selectedPetItem = GetSelectedPetItem();
		if (selectedPetItem != null)
		{
			selectedPetID = selectedPetItem.PetID;
			selectedPetInfo = selectedPetItem.PetInfo;
			// PvPMgrOwner receives the pet id as a numeric string along with its level.
			PvPMgrOwner.PetChange(((int)selectedPetID).ToString(), selectedPetInfo.level);

			buttonOpenPopup.renderer.material = buttonConfirmMaterialList[1];
			buttonOpenPopupScaleAnimator.enabled = true;

			buttonPriceText.renderer.enabled = true;
			buttonPetNameText.renderer.enabled = true;

			buttonPriceText.text = selectedPetItem.PetCost.ToString();
			buttonPetNameText.text = selectedPetItem.PetName;

			freeChanceBadge.renderer.enabled = false;
			// A free pet shows its remaining free uses instead of a price.
			if (selectedPetItem.PetIsFree)
			{
				buttonPriceText.renderer.enabled = false;
				freeChanceImage.renderer.enabled = true;
				freeChanceCountText.renderer.enabled = true;
				freeChanceCountText.text = selectedPetItem.PetInfo.freeUseCount.ToString();
			}
			else
			{
				freeChanceImage.renderer.enabled = false;
				freeChanceCountText.renderer.enabled = false;
			}


			myPet.SetPet(selectedPetID, selectedPetInfo.level, true, PetMotion.Dance);
			buttonPetFBX.SetPet(selectedPetID, selectedPetInfo.level, true, PetMotion.Idle);
		}
		else
		{
			// With no selection, the static fields, PvPMgrOwner and both pet models are all
			// cleared.
			selectedPetID = PetServerID.None;
			selectedPetInfo = null;
			PvPMgrOwner.PetUnselect();

			buttonOpenPopup.renderer.material = buttonConfirmMaterialList[0];
			buttonOpenPopupScaleAnimator.enabled = false;

			buttonPriceText.renderer.enabled = false;
			buttonPetNameText.renderer.enabled = false;

			freeChanceBadge.renderer.enabled = GetIsExistFreePet();
			freeChanceImage.renderer.enabled = false;
			freeChanceCountText.renderer.enabled = false;



			myPet.DeletePet();
			buttonPetFBX.DeletePet();   // 선택을 다시 하지 않았을 경우 예외처리 : 이미지가 그대로 남는다.
		}
	}

	private IEnumerator CO_PetIdle(GameObject petFBX)
	{
		petFBX.animation.Play("Idle");
		yield return null;
		petFBX.animation.Stop();
		yield return null;
	}

	void OpenThisPopup()
	{
		this.gameObject.transform.position = new Vector3(0, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
		buttonExit.active = false;
	}

	/// <summary>
	/// Refunds a paid pet by passing its negated cost, which undoes the SetCashPaid or SetCoinPaid
	/// charge made in PetSelect. It then returns the detail panel to the unselected text 9000.
	/// </summary>
	public void PetUnselect(MultiPetItem petItem)
	{
		if (!petItem.PetIsFree)
		{
			// coin, cookie 돌려주고
			if (petItem.PetCostType == COSTTYPE.CASH)
			{
				SetCash.GetInstance().SetCashPaid(-petItem.PetCost);
			}
			else if (petItem.PetCostType == COSTTYPE.COIN)
			{
				SetCoin.GetInstance().SetCoinPaid(-petItem.PetCost);
			}
		}

		// 이미지 처리
		petLevelImage.renderer.enabled = false;
		hiddenStar.renderer.enabled = false;
		nameText.renderer.enabled = false;
		descriptionText.renderer.enabled = false;
		petUnselectedText.renderer.enabled = true;
		petUnselectedText.text = PandaUITextMesh.GetText(9000);
	}
	/// <summary>
	/// Shows the pet's name with suffix text 9012 and description text 9009, without a level image.
	/// It uses the same wider text offset as a level-0 pet.
	/// </summary>
	public void PetSleep(MultiPetItem petItem)
	{
		nameText.transform.localPosition = new Vector3(-0.4331978f, nameText.transform.localPosition.y, nameText.transform.localPosition.z);
		descriptionText.transform.localPosition = new Vector3(-0.4331978f, descriptionText.transform.localPosition.y, descriptionText.transform.localPosition.z);
		
		nameText.renderer.enabled = true;		
		nameText.text = petItem.PetName + PandaUITextMesh.GetText(9012);

		petUnselectedText.renderer.enabled = false;

		descriptionText.renderer.enabled = true;
		descriptionText.text = PandaUITextMesh.GetText(9009);

		petLevelImage.renderer.enabled = false;
		hiddenStar.renderer.enabled = false;
	}

	/// <summary>
	/// Works in three steps. First it refunds and unselects every other selected item, remembering
	/// the last one. A leveled pet (level &gt; 0) is then charged, or unselected if its cost can't
	/// be paid. A level-0 pet instead restores the remembered pet, charging its cost again, and is
	/// itself unselected.
	/// </summary>
	public void PetSelect(MultiPetItem petItem)
	{
		// 내가 클릭한 PetItem을 제외한 나머지 PetItem들을 UnSelect 상태로 바꾼다.

		// 선택되어 있던 (나와 다른)펫을 찾는다.
		MultiPetItem saveUnselectPetItem = null;

		foreach (MultiPetItem item in petItemList)
		{
			// Items are compared by PetID, so the clicked item is never refunded here.
			if (petItem.PetID != item.PetID && item.GetIsSelected())
			{
				if (!item.PetIsFree)
				{
					if (item.PetCostType == COSTTYPE.CASH)
					{
						SetCash.GetInstance().SetCashPaid(-item.PetCost);
					}
					else if (item.PetCostType == COSTTYPE.COIN)
					{
						SetCoin.GetInstance().SetCoinPaid(-item.PetCost);
					}
				}

				saveUnselectPetItem = item;
				item.UnSelect(false);
			}
		}

		hiddenStar.renderer.enabled = false;
		// 이미지 처리
		if (petItem.PetLevel > 0)
		{
			// Leveled pets use the narrower x offset -0.279, which leaves room for the level
			// image; level-0 pets use -0.433.
			nameText.transform.localPosition = new Vector3(-0.2788983f, nameText.transform.localPosition.y, nameText.transform.localPosition.z);
			descriptionText.transform.localPosition = new Vector3(-0.2788983f, descriptionText.transform.localPosition.y, descriptionText.transform.localPosition.z);

			if (!petItem.PetIsFree)
			{
				//가격이 충분하다면 지불한다.
				if (petItem.PetCostType == COSTTYPE.CASH && SetCash.GetInstance() != null && SetCash.GetInstance().CanCashPaid(petItem.PetCost))
				{
					SetCash.GetInstance().SetCashPaid(petItem.PetCost);
				}
				else if (petItem.PetCostType == COSTTYPE.COIN && SetCoin.GetInstance() != null && SetCoin.GetInstance().CanCoinPaid(petItem.PetCost))
				{
					SetCoin.GetInstance().SetCoinPaid(petItem.PetCost);
				}
				else
				{
					// The previous pet was already refunded and unselected above, so when the cost
					// can't be paid nothing stays selected. The panel still shows the clicked
					// pet's details.
					petItem.UnSelect(false);
				}
			}

			petLevelImage.renderer.enabled = true;
			// A free pet, or one at its top level, gets the last material and the star. For
			// example, with PetUnlockHidden true and PetLevelHidden 5, level 5 uses the last
			// material. A non-free level 3 below its cap uses levelMaterialList[2].
			if (petItem.PetIsFree)
			{
				petLevelImage.renderer.material = levelMaterialList[levelMaterialList.Count - 1];
				hiddenStar.renderer.enabled = true;
			}
			else if ((petItem.PetUnlockHidden && petItem.PetLevel >= petItem.PetLevelHidden) || (!petItem.PetUnlockHidden && petItem.PetLevel >= petItem.PetLevelMax))
			{
				petLevelImage.renderer.material = levelMaterialList[levelMaterialList.Count - 1];
				hiddenStar.renderer.enabled = true;
			}
			else if (petItem.PetLevel >= 1)
			{
				petLevelImage.renderer.material = levelMaterialList[petItem.PetLevel - 1];
			}
			else
			{
				petLevelImage.renderer.enabled = false;
			}

			descriptionText.renderer.enabled = true;
			// Each known pet id fills its own localized text with PetAbilityParameter. Any other
			// id leaves the description text as it was.
			if (petItem.PetID == PetServerID.Chick)
			{
				descriptionText.text = string.Format(PandaUITextMesh.GetText(9003), petItem.PetAbilityParameter.ToString());
			}
			else if (petItem.PetID == PetServerID.Chipmunk)
			{
				descriptionText.text = string.Format(PandaUITextMesh.GetText(9004), petItem.PetAbilityParameter.ToString());
			}
			else if (petItem.PetID == PetServerID.Rabbit)
			{
				descriptionText.text = string.Format(PandaUITextMesh.GetText(9005), petItem.PetAbilityParameter.ToString());
			}
			else if (petItem.PetID == PetServerID.Cat)
			{
				descriptionText.text = string.Format(PandaUITextMesh.GetText(9006), petItem.PetAbilityParameter.ToString());
			}
			else if (petItem.PetID == PetServerID.Turtle)
			{
				descriptionText.text = string.Format(PandaUITextMesh.GetText(9007), petItem.PetAbilityParameter.ToString());
			}
			else if (petItem.PetID == PetServerID.Pig)
			{
				descriptionText.text = string.Format(PandaUITextMesh.GetText(9008), petItem.PetAbilityParameter.ToString());
			}
		}
		else
		{
			nameText.transform.localPosition = new Vector3(-0.4331978f, nameText.transform.localPosition.y, nameText.transform.localPosition.z);
			descriptionText.transform.localPosition = new Vector3(-0.4331978f, descriptionText.transform.localPosition.y, descriptionText.transform.localPosition.z);

			// Re-charges the remembered pet's cost and selects it again, undoing the refund made
			// in the loop above.
			if (saveUnselectPetItem != null)
			{
				if (!saveUnselectPetItem.PetIsFree)
				{
					if (saveUnselectPetItem.PetCostType == COSTTYPE.CASH)
					{
						SetCash.GetInstance().SetCashPaid(saveUnselectPetItem.PetCost);
					}
					else if (saveUnselectPetItem.PetCostType == COSTTYPE.COIN)
					{
						SetCoin.GetInstance().SetCoinPaid(saveUnselectPetItem.PetCost);
					}
				}
				saveUnselectPetItem.Select(false);
			}
			petItem.UnSelect(false);

			petLevelImage.renderer.enabled = false;
			descriptionText.renderer.enabled = true;
			descriptionText.text = PandaUITextMesh.GetText(9001);
		}

		nameText.renderer.enabled = true;
		nameText.text = petItem.PetName + PandaUITextMesh.GetText(9012);
		petUnselectedText.renderer.enabled = false;
	}

	/// <summary>
	/// Returns the first selected item in list order, or null when none is selected.
	/// </summary>
	public MultiPetItem GetSelectedPetItem()
	{
		foreach (MultiPetItem petItem in petItemList)
		{
			if (petItem.GetIsSelected())
			{
				return petItem;
			}
		}

		return null;
	}

	public PetServerID GetSelectedPetID()
	{
		MultiPetItem petItem = GetSelectedPetItem();
		if (petItem != null)
		{
			return petItem.PetID;
		}

		return PetServerID.None;
	}

	public bool GetIsExistFreePet()
	{
		foreach (MultiPetItem petItem in petItemList)
		{
			if (petItem.PetIsFree)
			{
				return true;
			}
		}

		return false;
	}
}
