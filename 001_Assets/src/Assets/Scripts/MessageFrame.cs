/*
 * A message row that claims its gift from the server by message id when tapped. Admin and sys
 * senders use the box-gift request, and any other sender uses the energy-gift request. Awake hides
 * eight reward sign renderers. On success, the callback uses whichever sign renderer is enabled to
 * choose the analytics event, then tells the owning MessageBox that the message was received.
 */
using UnityEngine;
using System.Collections;
using WELROFEN;

public class MessageFrame : PandaUIButton {
	

	public TextMesh tmesh;
	public string id;
	public TextMesh username;
	public zneGifAnimation picture;
	public MessageBox mb;
	public string senderType;
	public GameObject signCash;
	public GameObject signManyCash;
	public GameObject signCoin;
	public GameObject signManyCoin;
	public GameObject signEnergy;
	public GameObject signManyEnergy;
	public GameObject signExp;
	public GameObject signManyExp;
	public GameObject signTwinkle;
	public TextMesh numOfRewardText;

	protected void Awake()
	{
		signCash.renderer.enabled = false;
		signManyCash.renderer.enabled = false;
		signCoin.renderer.enabled = false;
		signManyCoin.renderer.enabled = false;
		signEnergy.renderer.enabled = false;
		signManyEnergy.renderer.enabled = false;
		signExp.renderer.enabled = false;
		signManyExp.renderer.enabled = false;
	}

	override protected void Start()
	{
		base.Start();	
		// Turns off the inherited click animation after base setup.
		clickAnimation = false;
	}
	
	override protected void ButtonClicked () 
	{
		if( senderType == "admin")
		{
			IXNEBEX.Server.Request.Message.GetBoxGiftFromMessage(TakeGiftCallback, id);
		}
		else if(senderType == "sys")
		{
			IXNEBEX.Server.Request.Message.GetBoxGiftFromMessage(TakeGiftCallback, id);
		}
		else
		{
			IXNEBEX.Server.Request.Message.GetEnergyGiftFromMessage(TakeGiftCallback, id);
		}
	}

	/// <summary>
	/// TryAgain does nothing, and Success reports analytics and notifies mb. Any other result only
	/// turns the loading screen off.
	/// </summary>
	private void TakeGiftCallback(LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable)
	{
		switch(returnType)
		{
			case LCRestAPIResultType.TryAgain:
				break;
			case LCRestAPIResultType.Success:
			   
				// The enabled sign decides the reward type. The exp and twinkle signs are not
				// checked, so for those only MessageReceived runs.
				if(signCash.renderer.enabled  || signManyCash.renderer.enabled ==true)
				{
					Debug.Log("RGAN: "+numOfRewardText.text);
					Debug.Log("RGAN: cash");
	            // Sends the displayed reward count and the player's current cash balance.
	            ZalreLia.RGA.RGAnalyticsManager.SendEvent("Message_Accept","Ruby","3", numOfRewardText.text ,LCSocialPlatform.myUserInfo.cash.ToString());
				}
				else if (signCoin.renderer.enabled ==true || signManyCoin.renderer.enabled == true)
				{
					Debug.Log("RGAN: "+numOfRewardText.text);
					Debug.Log("RGAN: coin");
			     ZalreLia.RGA.RGAnalyticsManager.SendEvent("Message_Accept","Coin","1", numOfRewardText.text ,LCSocialPlatform.myUserInfo.coin.ToString());
				}
				else if (signEnergy.renderer.enabled ==true || signManyEnergy.renderer.enabled == true)
				{
					Debug.Log("RGAN: "+numOfRewardText.text);
					Debug.Log("RGAN: energy");
                ZalreLia.RGA.RGAnalyticsManager.SendEvent("Message_Accept","Energy");
                }
				// Runs on every success, whatever the reward type.
				mb.MessageReceived(id);
				break;
			
			default:
				GameManager.LoadingScreenOff();
				break;
		}
	}
}
