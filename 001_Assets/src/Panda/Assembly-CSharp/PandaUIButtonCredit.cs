/*
 * Button that, on click, runs the modal's credit callback if one is set and then destroys the
 * whole modal object.
 */
using UnityEngine;

public class PandaUIButtonCredit : PandaUIButton
{
	public BuyCashConfirmModal modalWindow;

	protected override void Update()
	{
		base.Update();
	}

	protected override void ButtonClicked()
	{
		if (modalWindow.CreditConfirmCallback != null)
		{
			modalWindow.CreditConfirmCallback();
		}
		Object.Destroy(modalWindow.gameObject);
	}
}
