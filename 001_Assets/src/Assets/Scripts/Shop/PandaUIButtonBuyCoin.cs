/*
 * Buy button for one coin pack: clicking opens a confirm modal worded with the pack's coin count
 * and price, and confirming sends a purchase request for id. The callback shows the success modal
 * and records tracking and analytics only when the status string matches the success literal.
 * Other statuses go to the common error handler.
 */
using UnityEngine;
using WELROFEN;
using System.Collections;
using System.Collections.Generic;

public class PandaUIButtonBuyCoin : PandaUIButtonOpenModal 
{
	public string id;
	public int buyingCoinNumber;
	public int buyingCoinPrice;

	protected override void ButtonClicked()
	{
		// With no connection an error is shown and no modal opens.
		if (LCRestAPI.connectionType == LCRestAPIConnectionType.Disconnect)
		{
			GameManager.loadingScreen.Error(PandaUITextMesh.GetText(5000), PandaUITextMesh.GetText(5012));
			return;
		}

		base.ButtonClicked();

		// The modal body is a format string: {0} takes the coin count and {1} the price.
		cm.textBody.text = string.Format( cm.textBody.text, buyingCoinNumber, buyingCoinPrice);
		cm.GetComponent<ConfirmModal_BuyCoin>().m_Coin = this;
		StoreTimeTracker.TrackOpeningPurchasePopup("Coin_" + id.ToString() + "_" + buyingCoinNumber.ToString());
		Dictionary<string, string> userParameters = new Dictionary<string, string>();
		
		userParameters.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
		userParameters.Add("UserID", LCSocialPlatform.myUserInfo.userId);
		LCFlurry.LogFlurryWithParameters("TryPurchase_CoinOpen", false, userParameters);
	}

	protected override void GotConfirmFromModal()
	{
		GameManager.ShotLoadingScreenOn(true, -20.0f);
		IXNEBEX.Server.Request.Purchase.BuyCoin(new LCRestAPIResultCallback(BuyCoinCallback), id);			
	}
	
	void BuyCoinCallback(LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable)
	{
		switch (returnType)
		{
		case LCRestAPIResultType.Success:
			GameManager.LoadingScreenOff();
			if(returnTable != null && returnTable["status"] !=null &&returnTable["status"].ToString() != string.Empty )
			{
				if (returnTable["status"].ToString() == "success_cashcoinitems_buy")
				{
					// The base confirm step runs only after the server succeeds, and its confirmed
					// modal's text then receives the coin count.
					base.GotConfirmFromModal();
					confirmed.textBody.text = string.Format( confirmed.textBody.text, buyingCoinNumber );
					confirmed.GetComponent<ConfirmModal_BuyCoin>().IsConfirm = true;	
				
					StoreTimeTracker.TrackPurchasingSuccess("Coin_" + id.ToString() + "_" + buyingCoinNumber.ToString());
					Debug.Log("RGAN:Coin" + id.ToString());
					ZalreLia.RGA.RGAnalyticsManager.SendEvent("CoinShop", "Coin"+id.ToString(), "3", buyingCoinPrice.ToString(), LCSocialPlatform.myUserInfo.cash.ToString());
				}
				else
					IXNEBEX.Server.CheckCommonError(returnTable);
			}
			else
			{
				// A missing or empty status counts as a failed purchase.
				StoreTimeTracker.TrackPurchasingFailure("Coin_" + id.ToString() + "_" + buyingCoinNumber.ToString());
			}
			break;
			
		// TryAgain leaves the loading screen up and records nothing.
		case LCRestAPIResultType.TryAgain :
			break;
			
		default :
			GameManager.LoadingScreenOff();
			
			StoreTimeTracker.TrackPurchasingFailure("Coin_" + id.ToString() + "_" + buyingCoinNumber.ToString());
			break;
		}
	}
	
	protected override void GotConfirmFromModalC()
	{
	}
}
