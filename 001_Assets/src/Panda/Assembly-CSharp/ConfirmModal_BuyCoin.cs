/*
 * A coin-purchase confirm modal. GotConfirm marks IsConfirm and runs the inherited callback. On
 * destroy, a Flurry cancel event with the user's level and ID is logged only if no confirmation
 * happened.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfirmModal_BuyCoin : ConfirmModal
{
	public PandaUIButtonBuyCoin m_Coin;

	public bool IsConfirm;

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (!IsConfirm)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
			dictionary.Add("UserID", LCSocialPlatform.myUserInfo.userId);
			LCFlurry.LogFlurryWithParameters("TryPurchase_CoinCancel", false, dictionary);
		}
	}

	public void GotConfirm()
	{
        if (modalConfirmCallback != null)
        {
			IsConfirm = true;
			modalConfirmCallback();
		}
	}
}
