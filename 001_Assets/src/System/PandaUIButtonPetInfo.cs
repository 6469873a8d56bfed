/*
 * Opens a pet information window on click and fills it from petID.
 */
using UnityEngine;

public class PandaUIButtonPetInfo : PandaUIButton
{
	public ConfirmModal_PetInfo petInfoModalPrefab;
	
	public PetServerID petID;
	
	protected override void ButtonClicked()
	{
		ConfirmModal_PetInfo modal = Instantiate(petInfoModalPrefab) as ConfirmModal_PetInfo;
		modal.SetPetInfo(petID);
	}
}
