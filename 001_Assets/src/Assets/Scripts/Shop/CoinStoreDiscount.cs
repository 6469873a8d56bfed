/*
 * Fills the discounted coin pack slots, with the same status 25 retry through a server-time call
 * as CoinStore but its own error prefix. Each slot shows a later list entry as the sale offer and
 * an earlier entry's cash price as the original price. Afterwards one of two sale sounds plays and
 * an analytics event records the player's level and user id.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;


public class CoinStoreDiscount : MonoBehaviour
{
	public CoinDiscount[] coinBuys;
	
	bool failedAuthtryAgain = false;
	
	// Use this for initialization
	void Awake () 
	{
		// A null reply skips every status check, so the slots are filled from the cached list at
		// once.
		RestAPICallback(null);			
	}

	void RestAPICallbackServerTime(Hashtable returnData)
	{	
		if (returnData.ContainsKey("status") == true)
		{		
			if((int)returnData["status"] != (int)STATUS.SUCCESS)
			{
				GameManager.loadingScreen.Error((STATUS)returnData["status"], "CSD098GF:"+((returnData["errorCode"] != null)?returnData["errorCode"].ToString():string.Empty) );
				return;
			}				
		}
		else
		{
			UnityEngine.Debug.Log("returnData[\"status\"] = null");
		}
		// A reply without a status is logged and then handled as a success, like a matching
		// status.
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
				if((int)returnData["status"] == 25 && failedAuthtryAgain == false)
				{
					RestAPI.singleton.GetServerUnixTime(new RestAPIReturnCallback(RestAPICallbackServerTime));
					failedAuthtryAgain = true;
					return;
				}
				else if((int)returnData["status"] != (int)STATUS.SUCCESS)
				{
					GameManager.loadingScreen.Error((STATUS)returnData["status"], "CSD098GF:"+((returnData["errorCode"] != null)?returnData["errorCode"].ToString():string.Empty) );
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
			if (coinBuys.Length > i)
			{
				if (coinBuys[i] == null)
				{
					continue;
				}

				// Slot i pairs the offer at entry 5 + i with the regular entry i; for example,
				// slot 2 shows entry 7's coins and price, with entry 2's price as the original.
				ITEMINFO info = LCPlatform.coinItemList[5 + i];
				coinBuys[i].id = info.itemId;
				coinBuys[i].button.id = info.itemId;
				coinBuys[i].button.buyingCoinNumber = info.num_coin;
				coinBuys[i].button.buyingCoinPrice = info.num_cash;
				coinBuys[i].coins.text = info.num_coin.ToString();
				coinBuys[i].price.text = info.num_cash.ToString();
				coinBuys[i].originalPrice.text = LCPlatform.coinItemList[i].num_cash.ToString();
			}
		}

		if (AudioPlayer.GetInstance())
		{
			// Integer Range excludes its upper bound, so each of the two sounds has an even
			// chance.
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				AudioPlayer.GetInstance().PlaySoundFile("Game_SpecialSalePopup_01");
			}
			else
			{
				AudioPlayer.GetInstance().PlaySoundFile("Game_SpecialSalePopup_02");
			}
		}
		Dictionary<string, string> userParameters = new Dictionary<string, string>();
		
		userParameters.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
		userParameters.Add("UserID", LCSocialPlatform.myUserInfo.userId);
		// The Show parameter is sent as the string "True".
		userParameters.Add("Show", true.ToString());
		LCFlurry.LogFlurryWithParameters("BlackMarket_Coin", false, userParameters);
	}
}
