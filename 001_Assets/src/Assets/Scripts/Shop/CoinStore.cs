/*
 * Fills the coin pack slots from LCPlatform.coinItemList and handles the reply of a coin list
 * request, retrying once through a server-time call when the reply's status is 25. Awake fills the
 * slots straight from the cached list and sometimes plays a sound. RestAPICallbackServerTime then
 * either requests the list again, with RestAPICallback as its handler, or reuses the cache,
 * depending on GameManager.coinStoreRefreshNeeded. failedAuthtryAgain allows only one retry until
 * a fill succeeds.
 */
using UnityEngine;
using System;
using System.Collections;
using WELROFEN;

public class CoinStore : MonoBehaviour
{
	public CoinBuy[] coinBuys;
	
	bool failedAuthtryAgain = false;
	
	// Use this for initialization
	void Awake () 
	{
		RestAPICallback(null);		
		if (AudioPlayer.GetInstance())
		{
			// One random draw covers three cases: below 0.1 plays the first sound, 0.1 to 0.2 the
			// second, and the remaining 80% plays nothing.
			float randomValue = UnityEngine.Random.value;
			if (randomValue < 0.1f)
			{
				AudioPlayer.GetInstance().PlaySoundFile("Menu_InAppPurchase_buy");
			}
			else if (randomValue < 0.2f)
			{
				AudioPlayer.GetInstance().PlaySoundFile("Menu_InAppPurchase_buy1");
			}
		}
	}
	
	void Start()
	{
		MiniNoticeMgr.Inst.CheckMiniNotice(EMINI_NOTICE_SCENE.CoinStore);
	}
	
	void RestAPICallbackServerTime(Hashtable returnData)
	{	
		if (returnData.ContainsKey("status") == true)
		{		
			// A reply without a status is only logged and handled as a success.
			if((int)returnData["status"] != (int)STATUS.SUCCESS)
			{
				GameManager.loadingScreen.Error((STATUS)returnData["status"], "COS099GF:"+((returnData["errorCode"] != null)?returnData["errorCode"].ToString():string.Empty) );
				return;
			}				
		}
		else
		{
			
			UnityEngine.Debug.Log("returnData[\"status\"] = null");
		}
		if (GameManager.coinStoreRefreshNeeded)
		{
			RestAPI.singleton.GetCoinItemList(new RestAPIReturnCallback(RestAPICallback));
		}
		else
		{
			RestAPICallback(null);
		}

	}
	void RestAPICallback(Hashtable returnData)
	{ 
		GameManager.LoadingScreenOff();
		//relogin 관련
		if(returnData != null)
		{
			if (returnData.ContainsKey("status") == true)
			{		
				// Setting the flag makes a second status 25 fall through to the error branch
				// instead of retrying again.
				if((int)returnData["status"] == 25 && failedAuthtryAgain == false)
				{
					RestAPI.singleton.GetServerUnixTime(new RestAPIReturnCallback(RestAPICallbackServerTime));
					failedAuthtryAgain = true;
					return;
				}
				else if((int)returnData["status"] != (int)STATUS.SUCCESS)
				{
					GameManager.loadingScreen.Error((STATUS)returnData["status"], "COS099GF:"+((returnData["errorCode"] != null)?returnData["errorCode"].ToString():string.Empty) );
					return;
				}				
			}
			else
			{
				
				UnityEngine.Debug.Log("returnData[\"status\"] = null");
			}
		}
        GameManager.coinStoreRefreshNeeded = false;
		failedAuthtryAgain = false;
		for (int i = 0; i < LCPlatform.coinItemList.Count; i++)
		{
			// List entries beyond the slot count are ignored, and null slots are skipped.
			if (coinBuys.Length > i)
			{
				if (coinBuys[i] == null)
				{
					continue;
				}
				
				ITEMINFO info = LCPlatform.coinItemList[i];
				coinBuys[i].id = info.itemId;
				coinBuys[i].button.id = info.itemId;
				coinBuys[i].button.buyingCoinNumber = info.num_coin;
				coinBuys[i].button.buyingCoinPrice = info.num_cash;
				coinBuys[i].coins.text = "X " + info.num_coin.ToString();
				// For example, an entry with 500 coins shows "X 500" beside its cash price.
				coinBuys[i].price.text = info.num_cash.ToString();
				
				if (info.bonusRate <= 0)
				{
					coinBuys[i].bonusRate.text = string.Empty;
				}
				else
				{
					coinBuys[i].bonusRate.text = string.Format(PandaUITextMesh.GetText(10113), info.bonusRate.ToString());
				}
			}
		}

		if (LoadFrescaCam.GetInstance())
		{
			LoadFrescaCam.GetInstance().StartFresca("CoinStore");
		}
		
	}
}
