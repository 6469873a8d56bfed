/*
 * Asks the player to confirm buying one panda and, once they confirm, asks the server to unlock
 * it. ButtonClicked instantiates an ErrorNotice, points its confirm callback at
 * GotConfirmFromModal and fills in the title and body. GotConfirmFromModal shows the loading
 * screen, sends the unlock request with UnlockCallback, logs an analytics event and hands
 * pandaUnlockModalPrefab to DiscoPandaGamePlatform. On success, UnlockCallback records the bought
 * panda and reloads the current level.
 */
using UnityEngine;
using System.Collections;
using WELROFEN;

public class PandaUIButtonBuyPanda : PandaUIButtonOpenModal {
	//---------var
	public string		pandaID;
	public bool			isFastUnlock;
	public bool			isMarketingSale;
	public bool			isSale;
	
	public string		pandaName;
	//---------var 블락당 가격
	public COSTTYPE		pandaBuyType;
	public int			pandaBuyPrice;
	
	//---------var 구조물(모달 비활성 색상관련)
	public Material[]	buttonColor;
	
	//---------callback
	public ErrorNotice			connectionErrorNoticePrefab;
	public GameObject			pandaUnlockModalPrefab;
	//---------extern 함수
	protected override void Start() {
		base.Start();
	}
	
	
	protected override void Update() {
		base.Update();
	}
	
	//---------버튼 콜백함수
	protected override void ButtonClicked() {
		// When disconnected, only the loading screen error is shown and no notice is created.
		if(LCRestAPI.connectionType == LCRestAPIConnectionType.Disconnect) {
			//Ready level에서
			GameManager.loadingScreen.Error(PandaUITextMesh.GetText(5000),
				PandaUITextMesh.GetText(5012));
			return;
		}
		// A new notice is instantiated on every click.
		ErrorNotice errorNotice = null;
		if(errorNotice == null) {
			errorNotice = Instantiate(connectionErrorNoticePrefab) as ErrorNotice;
		}
		errorNotice.modalConfirmCallback = GotConfirmFromModal;
		
		//Confirm
		string buyMoneyString = string.Empty;
		// CASH maps to text 3000, ENERGY to 3002, and any other cost type to 3001.
		if(pandaBuyType == COSTTYPE.CASH) {
			buyMoneyString = PandaUITextMesh.GetText(3000);
		}
		
		else if(pandaBuyType == COSTTYPE.ENERGY) {
			buyMoneyString = PandaUITextMesh.GetText(3002);
		}
		
		else {
			buyMoneyString = PandaUITextMesh.GetText(3001);
		}
		
		
		// Both branches pass name, currency label and price, in that order, to the format text.
		if(isFastUnlock) {
				errorNotice.textTitle.text = PandaUITextMesh.GetText(2174);
				errorNotice.textBody.text = string.Format(
					PandaUITextMesh.GetText(2175),
					pandaName,
					buyMoneyString,
					pandaBuyPrice);
		}
		
		else {
			
			//타이틀		
			if(PandaChecker.IsSkinID(int.Parse(pandaID))) {
				errorNotice.textTitle.text = " aaaa";
			}
			else {
				errorNotice.textTitle.text =PandaUITextMesh.GetText(2172);
			}
			
			//본문
			errorNotice.textBody.text = string.Format(
				PandaUITextMesh.GetText(2173),
				pandaName,
				buyMoneyString,
				pandaBuyPrice);
		}
	}
	
	protected override void GotConfirmFromModal() {
		// 구매하세요
		GameManager.ShotLoadingScreenOn(true, -20f);

		IXNEBEX.Server.Request.Panda.Unlock(UnlockCallback, pandaID, isFastUnlock, isMarketingSale);
		
		// The remaining balance is worked out on the client before the server replies: with cash
		// 100 and price 30, "70" is sent.
		if(isFastUnlock) {
			Debug.Log("RGAN:"+pandaBuyPrice);
			ZalreLia.RGA.RGAnalyticsManager.SendEvent("Character", "Buy;"+ pandaID + ";;;;;;;;;"+LCSocialPlatform.myUserInfo.level, "3", pandaBuyPrice.ToString(), (LCSocialPlatform.myUserInfo.cash - pandaBuyPrice).ToString());
		}
		else {
			Debug.Log("RGAN:"+pandaBuyPrice);
			ZalreLia.RGA.RGAnalyticsManager.SendEvent("Character", "Buy;"+ pandaID + ";;;;;;;;;"+LCSocialPlatform.myUserInfo.level, "1", pandaBuyPrice.ToString(), (LCSocialPlatform.myUserInfo.coin - pandaBuyPrice).ToString());
		}
		
		DiscoPandaGamePlatform.SetPandaUnlockModal(pandaUnlockModalPrefab);
	}
	
	void UnlockCallback(LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable) {
		switch (returnType) {
		// TryAgain and every other non-success result leave the state unchanged.
		case LCRestAPIResultType.TryAgain:
			break;
		case LCRestAPIResultType.Success:

			// On a common error, the loading screen is turned off and nothing is recorded.
			if (IXNEBEX.Server.CheckCommonError(returnTable))
			{
				GameManager.LoadingScreenOff();
				return;
			}
			
			// pandaID must be numeric here, or int.Parse throws.
			if (PandaChecker.IsBJIntroMovieURL(int.Parse(pandaID)))
				DiscoPandaGamePlatform.pandaIDForMovieAfterPurchase = int.Parse(pandaID);
			else
				DiscoPandaGamePlatform.pandaIDForMovieAfterPurchase = -1;
			
			PlayerPrefs.SetString("PandaIDForBuffPandaSelect", pandaID);
			BuffPanda.isJustBoughtPanda = true;
			BuffPanda.boughtPandaID = int.Parse(pandaID);
			// Reloading the current level rebuilds the scene so the new panda appears.
			Application.LoadLevel(Application.loadedLevel);
			break;
		default :
			break;
		}
	}
}
