/*
 * Hidden-market button that buys extra game time for coin or cash when a game ends. SetCoin or
 * SetCash sets the price and currency shown. A click checks the local balance and then calls
 * RestAPI.BuyHiddenItem behind a loading screen. On success, the static lastSelectedButton blocks
 * any further purchase, the bought seconds are added to the TimerGage black-market timer, play
 * resumes after its countdown, and the enclosing ConfirmModal closes. A shortfall, whether found
 * locally or reported by the server, opens the matching not-enough window.
 */
using UnityEngine;
using System.Collections;

//게임 끝에 뜨는 히든 상점(시간 구매) 버튼
public class PandaUIButtonBuyBlackMarket : PandaUIButton
{
	//이번 게임에서 산 버튼 번호 (0 : 사지 않음)
	public static int lastSelectedButton = 0;
	
	//서버에 보내는 상품 번호 (1, 2)
	public int buttonIndex;
	//사는 시간 (초)
	public int timeBuy;
	
	public TextMesh priceText;
	public TextMesh timeText;
	public GameObject coinIcon;
	public GameObject cashIcon;
	
	//돈이 모자랄 때 띄우는 창
	public GameObject notEnoughCoinPrefab;
	public GameObject notEnoughCashPrefab;
	
	private int price;
	private bool isCash;
	private bool buying = false;
	
	protected override void Start()
	{
		base.Start();
		
		if(timeText != null)
			timeText.text = "+" + timeBuy;
	}
	
	public void SetCoin(int coin)
	{
		price = coin;
		isCash = false;
		ShowPrice();
	}
	
	public void SetCash(int cash)
	{
		price = cash;
		isCash = true;
		ShowPrice();
	}
	
	void ShowPrice()
	{
		if(priceText != null)
			priceText.text = price.ToString();
		if(coinIcon != null && coinIcon.renderer != null)
			coinIcon.renderer.enabled = !isCash;
		if(cashIcon != null && cashIcon.renderer != null)
			cashIcon.renderer.enabled = isCash;
	}
	
	protected override void ButtonClicked()
	{
		// buying blocks repeated clicks while a request is pending.
		if(buying || lastSelectedButton != 0)
			return;
		
		// The local check only saves a request; BuyCallback still handles NotEnoughCoin and
		// NotEnoughCash from the server.
		int money = isCash ? LCSocialPlatform.myUserInfo.cash : LCSocialPlatform.myUserInfo.coin;
		if(money < price)
		{
			ShowNotEnough();
			return;
		}
		
		if(RestAPI.singleton == null)
			return;
		
		buying = true;
		GameManager.ShotLoadingScreenOn(true, -20f);
		RestAPI.singleton.BuyHiddenItem(BuyCallback, buttonIndex);
	}
	
	void BuyCallback(Hashtable returnData)
	{
		buying = false;
		GameManager.LoadingScreenOff();
		
		if(returnData.ContainsKey("status"))
		{
			// The cast assumes the status value is boxed as an int.
			int status = (int)returnData["status"];
			
			if(status == (int)STATUS.NotEnoughCoin || status == (int)STATUS.NotEnoughCash)
			{
				ShowNotEnough();
				return;
			}
			
			if(status != (int)STATUS.Success)
			{
				GameManager.loadingScreen.Error((STATUS)status, "BBM072GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
				return;
			}
		}
		else
		{
			Debug.Log("returnData[\"status\"] = null");
			return;
		}
		
		// Set only after a confirmed success, so a failed purchase leaves every button usable.
		lastSelectedButton = buttonIndex;
		
		//시간을 더하고 3초 후 다시 시작
		TimerGage timer = TimerGage.GetInstance();
		timer.blackMarketTimer += timeBuy;
		timer.Sec3ResumeStart();
		
		if(AudioPlayer.GetInstance())
			AudioPlayer.GetInstance().PlaySoundFile("Menu_InAppPurchase_buy");
		
		CloseMarket();
	}
	
	void ShowNotEnough()
	{
		GameObject prefab = isCash ? notEnoughCashPrefab : notEnoughCoinPrefab;
		if(prefab == null)
			return;
		
		GameManager.isLuckyChanceErrorWindow = true;
		TimerGage.GetInstance().blackMarketError = Instantiate(prefab) as GameObject;
	}
	
	void CloseMarket()
	{
		// Walks up the parents to the first ConfirmModal; if there is none, nothing closes.
		Transform t = transform;
		while(t != null)
		{
			ConfirmModal modal = t.GetComponent<ConfirmModal>();
			if(modal != null)
			{
				modal.DeleteModal();
				return;
			}
			t = t.parent;
		}
	}
}
