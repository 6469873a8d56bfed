/*
 * An energy-purchase confirm modal. Confirming runs the inherited callback, and on destroy a
 * Flurry cancel event with the user's level and ID is logged unless IsConfirm was set.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfirmModal_BuyEnergy : ConfirmModal
{
	public PandaUIButtonBuyEnergy m_Energy;

	public bool IsConfirm;

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (!IsConfirm)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
			dictionary.Add("UserID", LCSocialPlatform.myUserInfo.userId);
			LCFlurry.LogFlurryWithParameters("TryPurchase_EnergyCancel", false, dictionary);
		}
	}

	public void GotConfirm()
	{
        if (modalConfirmCallback != null)
        {
            modalConfirmCallback();
			// The flag is set only after the callback returns. If the callback throws, IsConfirm
			// stays false and destruction logs a cancel.
			IsConfirm = true;
		}
	}
}
