/*
 * On click, tells the linked confirmation modal to run its second confirm action, then destroys
 * the modal.
 */
using UnityEngine;

public class PandaUIButtonConfirmPetOneUse : PandaUIButton {

	public PetUnlockConfirmModal modalWindow;

	protected override void Update () {
		base.Update();
	}
	
	protected override void ButtonClicked(){
		modalWindow.GotConfirm2( );
		Destroy (modalWindow.gameObject);
	}
}
