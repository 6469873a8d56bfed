/*
 * When clicked, shows a confirm modal with no cancel button, with a fixed localized title and
 * body.
 */
using UnityEngine;
using WELROFEN;

public class PandaUIButtonHiddenLevelUpFail : PandaUIButton 
{
	public ConfirmModal modalPrefab;
	
	protected override void ButtonClicked()
	{
		ConfirmModal modal = (Instantiate(modalPrefab) as ConfirmModal);
		modal.NoCancelButton();
		modal.textTitle.text = PandaUITextMesh.GetText(2213);
		modal.textBody.text = PandaUITextMesh.GetText(2199);
	}
}
