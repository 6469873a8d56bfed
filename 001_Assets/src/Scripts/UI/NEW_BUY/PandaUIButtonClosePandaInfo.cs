/*
 * Clears PandaBox.openedID, then closes the modal through the base delete-modal button.
 */
using UnityEngine;

public class PandaUIButtonClosePandaInfo : PandaUIButtonDeleteModal
{
	#region Button
	protected override void ButtonClicked()
	{
		PandaBox.openedID = string.Empty;
		base.ButtonClicked();
	}
	#endregion Button
}
