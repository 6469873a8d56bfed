/*
 * Claims all energy gifts in one request. On Success or TryAgain, it totals the cash, coin and
 * energy amounts in the player's message list by item type and sends coin and cash analytics
 * events. When the status is "success_energygift_use_all", it also shows a confirm modal without a
 * cancel button. Confirming that modal hides the loading screen and reloads the current scene.
 */
using UnityEngine;
using System.Collections;
using WELROFEN;

public class PandaUIButtonAcceptAll : PandaUIButton {
	
	public ErrorNotice confirmModalPrefab;
	
	protected override void Start()
	{
		base.Start();
	}
	
	override protected void ButtonClicked () {
		IXNEBEX.Server.Request.Message.GetAllEnergyGiftFromMessage(AcceptAllCallback);
	}
	
	private void AcceptAllCallback(LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable)
	{
		switch(returnType)
		{
		case LCRestAPIResultType.Success:
		// TryAgain is handled the same as Success here, unlike the single-message callbacks.
		case LCRestAPIResultType.TryAgain:
			int cash =0;
			int coin =0;
			int energy =0;
			
			// Sums amounts per item type. For example, cash messages of 5 and 10 and one coin
			// message of 100 give cash 15 and coin 100.
			for(int i = 0 ; i <LCSocialPlatform.myUserInfo.messageList.Count;i++)
			{
				if(LCSocialPlatform.myUserInfo.messageList[i].itemType ==ITEMTYPE.CASH)
				{
				cash += LCSocialPlatform.myUserInfo.messageList[i].itemAmount;
				}
				else if(LCSocialPlatform.myUserInfo.messageList[i].itemType ==ITEMTYPE.COIN)
				{
				coin +=  LCSocialPlatform.myUserInfo.messageList[i].itemAmount;
				}
				else if(LCSocialPlatform.myUserInfo.messageList[i].itemType ==ITEMTYPE.ENERGY)
				{
				energy +=  LCSocialPlatform.myUserInfo.messageList[i].itemAmount;
				}
			}
			Debug.Log("RGAN:AcceptAllcoin:"+coin.ToString());
			Debug.Log("RGAN:AcceptAllcoin:"+cash.ToString());
			ZalreLia.RGA.RGAnalyticsManager.SendEvent("Message_Accept","AcceptAll","1", coin.ToString() ,LCSocialPlatform.myUserInfo.coin.ToString());
			ZalreLia.RGA.RGAnalyticsManager.SendEvent("Message_Accept","AcceptAll","3", cash.ToString() ,LCSocialPlatform.myUserInfo.cash.ToString());
			// The null and empty checks run before the string compare; any other status skips the
			// modal and leaves the loading screen as it is.
			if(returnTable!= null && returnTable["status"] != null && returnTable["status"].ToString() != string.Empty &&  returnTable["status"].ToString()=="success_energygift_use_all")
			{
			ErrorNotice modal = (Instantiate(confirmModalPrefab) as ErrorNotice);
			modal.NoCancelButton();
			modal.modalConfirmCallback = new ModalConfirmCallback(this.GotConfirmFromModal);
	        
			modal.textTitle.text = PandaUITextMesh.GetText(2025);
			modal.textBody.text = PandaUITextMesh.GetText(2026);
			}
			break;
			
		default:
			GameManager.LoadingScreenOff();
			break;
		}
	}
	
	private void GotConfirmFromModal()
	{
		GameManager.LoadingScreenOff();
		Application.LoadLevel(Application.loadedLevel);
	}
}
