/*
 * Button that opens a modal. When that modal confirms, it runs the phone callback if one is set
 * and destroys the purchase modal.
 */
using UnityEngine;

public class PandaUIButtonPhone : PandaUIButtonOpenModal
{
	public BuyCashConfirmModal modalWindow;

	protected override void Update()
	{
		base.Update();
	}

	protected override void GotConfirmFromModal()
	{
        if (modalWindow.PhoneConfirmCallback != null)
        {
            modalWindow.PhoneConfirmCallback();
        }
		Object.Destroy(modalWindow.gameObject);
	}
}
