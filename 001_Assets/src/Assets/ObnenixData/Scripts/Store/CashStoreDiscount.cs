/*
 * Builds a discount store screen, pairing each sale item with a regular item so the old cash
 * amount is shown next to the new one; it then plays one of two sale sounds and logs a view event.
 * Awake runs RestAPICallback with null, so the screen is built straight from
 * LCInAppPurchaseManager.itemList without a server reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the scene references for one discounted offer; originalCashs shows the cash count of the
/// matching regular item.
/// </summary>
public class CashDiscount : MonoBehaviour
{
    public string id;
    public TextMesh price;
    public TextMesh cashs;
    public PandaUIButtonBuyCash button;
    public TextMesh chocoBonus;
    public TextMesh bonusRate;
    public GameObject bonusRateBG;

    public TextMesh originalCashs;
}

public class CashStoreDiscount : MonoBehaviour
{
    public CashDiscount[] cashBuys;

    void Awake()
    {
        RestAPICallback(null);
    }

    void RestAPICallback(Hashtable returnData)
    {
        GameManager.LoadingScreenOff();
        
        if (returnData != null)
        {
            if (returnData.ContainsKey("status"))
            {
                if ((int)returnData["status"] != (int)STATUS.SUCCESS)
                {
                    // A non-success status shows an error tagged CD071GF and returns before any
                    // slot is filled or any sound plays.
                    GameManager.loadingScreen.Error((STATUS)(int)returnData["status"], "CD071GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
                    return;
                }
            }
            else
            {
                Debug.Log("returnData[\"status\"] = null");
            }
        }

        

        GameManager.cashStoreRefreshNeeded = false;

        // Slot i reads the sale item at index i + 6 and the regular item at index i, so slot 1
        // shows the cash of item 7 next to the cash of item 1 as the original amount. Slots left
        // null are skipped.
        for (int i = 0; i < LCInAppPurchaseManager.itemList.Count; i++)
        {
            if (cashBuys.Length > i)
            {
                if (cashBuys[i] == null)
                    continue;

                ITEMINFO itemInfo = LCInAppPurchaseManager.itemList[i + 6];
                cashBuys[i].id = itemInfo.itemId;

                cashBuys[i].button.id = itemInfo.itemId;
                cashBuys[i].button.buyingCashNumber = itemInfo.num_cash;
                cashBuys[i].button.buyingCashPrice = itemInfo.cost;

                cashBuys[i].cashs.text = itemInfo.num_cash.ToString();
                cashBuys[i].originalCashs.text = LCInAppPurchaseManager.itemList[i].num_cash.ToString();

                // The price shown is the raw cost plus a fixed currency suffix; no store price
                // string is consulted here.
                cashBuys[i].price.text = itemInfo.cost.ToString() + "원";
                cashBuys[i].chocoBonus.text = itemInfo.num_choco.ToString();
                // A rate of zero or less blanks the label; a positive rate is put into the
                // server-provided format string.
                if (itemInfo.bonusRate <= 0) cashBuys[i].bonusRate.text = "";
                else cashBuys[i].bonusRate.text = string.Format(PandaUITextMesh.GetServerText(STORETEXT.DISCOUNTCASH_RATE), itemInfo.bonusRate.ToString());
            }
        }

        if(AudioPlayer.GetInstance())
        {
            // Random.Range with integer bounds excludes the maximum, so this is an even choice
            // between the two sounds.
            if (Random.Range(0, 2) == 0)
            {
                AudioPlayer.GetInstance().PlaySoundFile("Game_SpecialSalePopup_01");
            }
            else
            {
                AudioPlayer.GetInstance().PlaySoundFile("Game_SpecialSalePopup_02");
            }
        }

        // Logs that the sale was shown, tagged with the player's level and user id.
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
        parameters.Add("UserID", LCSocialPlatform.myUserInfo.userId);
        parameters.Add("Show", System.Boolean.TrueString);
        LCFlurry.LogFlurryWithParameters("BlackMarket_Cash", false, parameters);
    }
}
