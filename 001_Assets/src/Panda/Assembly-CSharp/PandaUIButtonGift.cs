/*
 * Button that, on click, runs the modal's gift callback if one is set and then always destroys the
 * whole modal object.
 */
using UnityEngine;

public class PandaUIButtonGift : PandaUIButton
{
	public BuyCashConfirmModal modalWindow;

	protected override void Update()
	{
		base.Update();
	}

	protected override void ButtonClicked()
	{
        if (modalWindow.GiftConfirmCallback != null)
        {
            modalWindow.GiftConfirmCallback();
        }
		Object.Destroy(modalWindow.gameObject);
	}
}
