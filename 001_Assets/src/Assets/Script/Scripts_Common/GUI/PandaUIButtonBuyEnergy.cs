/*
 * Buys one energy pack. When connected, a click opens the confirm modal through the base class,
 * fills its text with the pack's energy count and price, and logs the attempt. A confirm turns the
 * loading screen on and sends the purchase request for id; BuyEnergyCallback turns the reply into
 * a success modal or a tracked failure.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PandaUIButtonBuyEnergy : PandaUIButtonOpenModal {
	public string id;
	public int buyingEnergyNumber;
	public int buyingEnergyPrice;
	protected override void ButtonClicked()
	{
		if(WELROFEN.LCRestAPI.connectionType == WELROFEN.LCRestAPIConnectionType.Disconnect) {
			GameManager.loadingScreen.Error(PandaUITextMesh.GetText(5000), PandaUITextMesh.GetText(5012));
			return;
		}
		
		base.ButtonClicked();
		// The body text is used as a format string: {0} receives the energy count and {1} the
		// price.
		cm.textBody.text = string.Format(cm.textBody.text, buyingEnergyNumber, buyingEnergyPrice);
		cm.GetComponent<ConfirmModal_BuyEnergy>().m_Energy = this;
		
		StoreTimeTracker.TrackOpeningPurchasePopup("Energy_" + id.ToString() + "_" + buyingEnergyNumber.ToString());
		
		Dictionary<string, string> hash_param = new Dictionary<string, string>();
		hash_param.Add("UserLevel",LCSocialPlatform.myUserInfo.level.ToString());
		hash_param.Add("UserID",LCSocialPlatform.myUserInfo.userId);
		LCFlurry.LogFlurryWithParameters("TryPurchase_EnergyOpen", false, hash_param);
	}
	
	protected override void GotConfirmFromModal()
	{
		
		GameManager.ShotLoadingScreenOn(true, -20f);
		
		IXNEBEX.Server.Request.Purchase.BuyEnergy(new WELROFEN.LCRestAPIResultCallback(BuyEnergyCallback), id);
		
	}
	protected override void GotConfirmFromModalC()
	{
	}
	void BuyEnergyCallback(WELROFEN.LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable)
	{
		switch(returnType)
		{
		case WELROFEN.LCRestAPIResultType.TryAgain:
			// TryAgain changes nothing here, so the loading screen stays on.
			break;
		case WELROFEN.LCRestAPIResultType.Success:
			GameManager.LoadingScreenOff();
			
			// A success reply whose status is null or empty tracks neither success nor failure.
			if ( returnTable != null && returnTable["status"] != null && returnTable["status"].ToString() != string.Empty ) {
				// Only this exact status counts as a purchase; any other status is tracked as a
				// failure.
				if(returnTable["status"].ToString() == "success_cashenergyitems_buy") {
					base.GotConfirmFromModal();
					confirmed.textBody.text = string.Format(confirmed.textBody.text, buyingEnergyNumber);
					confirmed.GetComponent<ConfirmModal_BuyEnergy>().IsConfirm = true;
					StoreTimeTracker.TrackPurchasingSuccess("Energy_" + id.ToString() + "_" + buyingEnergyNumber.ToString());
					Debug.Log("RGAN:Pack" + id.ToString());
					ZalreLia.RGA.RGAnalyticsManager.SendEvent("DumplingShop", "Pack"+id.ToString(), "3", buyingEnergyPrice.ToString(), LCSocialPlatform.myUserInfo.cash.ToString());
				} else {
					StoreTimeTracker.TrackPurchasingFailure("Energy_" + id.ToString() + "_" + buyingEnergyNumber.ToString());
				}
			}
			break;
		default:
			GameManager.LoadingScreenOff();
			StoreTimeTracker.TrackPurchasingFailure("Energy_" + id.ToString() + "_" + buyingEnergyNumber.ToString());
			break;
		}
	}
}
