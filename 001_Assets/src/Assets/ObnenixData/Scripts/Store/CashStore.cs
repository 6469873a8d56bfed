/*
 * Populates the cash store slots from the item list held by LCPrime31IABManager and, on start,
 * resends a Google purchase receipt saved in PlayerPrefs to the server. Awake raises the loading
 * screen and at once runs RestAPICallback with null, which lowers it again, fills the CashBuy
 * slots and starts the Fresca camera; Awake then plays an entry sound. Start queries the Google
 * inventory and then calls CheckFailedGettingCashItem. That method copies the stored receipt into
 * LCInAppPurchaseManager.singleton, sends it through BuyCashForAndroid and subscribes
 * GetCashCallBack to the result. Pressing Escape removes the store, but only while GameScene is
 * loaded.
 */
using UnityEngine;
using System.Collections;

public class CashStore : MonoBehaviour
{
    /// <summary>
    /// Display slots filled by index in RestAPICallback; any items past the end of this array are
    /// not shown.
    /// </summary>
    public CashBuy[] cashBuys;
    public PandaUIButtonDeleteModal buttonClose;
    int idNum;

    private void Awake()
    {
        GameManager.ShotLoadingScreenOn(true, -20f);
        RestAPICallback(null);

        if (AudioPlayer.GetInstance())
        {
            PANDAINFO activePandaInfo = PandaChecker.GetActivePandainfo(true);
            // The character-specific line is played when an active panda allows sound on store
            // entry; otherwise a single random draw picks between two purchase lines or silence.
            if (activePandaInfo != null && PandaChecker.IsSoundAble(PandaAudioWhen.CashStoreEnter, activePandaInfo))
            {
                AudioPlayer.GetInstance().PlaySound(Soundlist.Menu_Store_BJ);
            }
            else
            {
                // One draw covers both branches: below 0.1 plays the first file and 0.1 up to 0.2
                // plays the second. A value of 0.15 plays the second, and about 80% of openings
                // stay silent.
                float randomValue = UnityEngine.Random.value;
                if (randomValue < 0.1f)
                    AudioPlayer.GetInstance().PlaySoundFile("Menu_InAppPurchase_buy");
                else if (randomValue < 0.2f)
                    AudioPlayer.GetInstance().PlaySoundFile("Menu_InAppPurchase_buy1");
            }
        }
    }

    private void Start()
    {
        // IAP Setting
        LCPrime31IABManager.IsThrereGoogleAccounts();
        GoogleIAB.queryInventory(LCPrime31IABManager.androidItemProductIdentifierList);
        CheckFailedGettingCashItem();
    }

    //////////////////////////////////////////////////////////////////////////////
    // Check FailedGetting Cash Item
    //////////////////////////////////////////////////////////////////////////////
    bool CheckFailedGettingCashItem()
    {
        // Only IsThereOwnedItem, the signature and the receipt JSON affect what happens below; the
        // request, response and id strings are only logged.
        string isSuccessBuyCashReal = PlayerPrefs.GetString("IsSuccessBuyCashReal", "");
        string isSuccessBuyCash = PlayerPrefs.GetString("IsSuccessBuyCash", "");
        string buyID = PlayerPrefs.GetString("BuyCashID", "");
        string googlePurchaseResultSignature = PlayerPrefs.GetString("googlePurchaseResultSignature", "");
        string purchaseJSONString = PlayerPrefs.GetString("purchaseJSONString", "");
        string requestCashBuy = PlayerPrefs.GetString("RequestCashBuy", "");
        string responseCashBuy = PlayerPrefs.GetString("ResponseCashBuy", "");
        string isThereOwnedItem = PlayerPrefs.GetString("IsThereOwnedItem", "");

        Debug.Log("CashStore.CheckFailedGettingCashItem - requestCashBuy = " + requestCashBuy + ", responseCashBuy = " + responseCashBuy + ", Purchase ID = " + buyID);

        LCInAppPurchaseManager.HasPurchasedItem();

        // Recovery happens only when the stored IsThereOwnedItem is exactly the string "true"; any
        // other value, including the empty default, clears the failed-purchase flag and returns
        // false.
        if (isThereOwnedItem == "true")
        {
            // While offline this returns false without touching isThereFailedPurchasedItem or
            // PlayerPrefs, so a later Start can find the same stored receipt again.
            if (WELROFEN.LCRestAPI.connectionType == WELROFEN.LCRestAPIConnectionType.Disconnect)
                return false;

            // Both the signature and the receipt JSON must be non-empty, because the server
            // request below is built from them.
            if (string.IsNullOrEmpty(googlePurchaseResultSignature) || string.IsNullOrEmpty(purchaseJSONString))
            {
                Debug.Log("There are failed IAP item - But leaked product Info. because of several reasons [USER CANCELED, PURCHASE FAILED, INTERNET CONNECTION ETC]");
                return false;
            }
            GameManager.LoadingScreenOn(-20f);

            // The stored receipt is copied into the singleton because the request below reads its
            // arguments from these singleton fields.
            LCInAppPurchaseManager.singleton.googlePurchaseResultSignature = PlayerPrefs.GetString("googlePurchaseResultSignature");
            LCInAppPurchaseManager.singleton._jsonString = PlayerPrefs.GetString("purchaseJSONString");
            
            // Finds which product the receipt belongs to by substring search and stores a 1-based
            // id, so a match at index 2 gives "3". If several identifiers occur, the last match
            // wins; if none occur, _selectedItemId keeps whatever value it already had.
            for (int i = 0; i < LCInAppPurchaseManager.androidItemProductIdentifierList.Length; i++)
            {
                if (LCInAppPurchaseManager.singleton._jsonString.Contains(LCInAppPurchaseManager.androidItemProductIdentifierList[i]))
                {
                    LCInAppPurchaseManager.singleton._selectedItemId = ((i + 1).ToString());
                }
            }

            Debug.Log("CashStore.CheckFailedGettingCashItem - googlePurchaseResultSignature = " + LCInAppPurchaseManager.singleton.googlePurchaseResultSignature + ", jsonString = " + LCInAppPurchaseManager.singleton._jsonString);
            // GetCashCallBack is attached before the request is sent, so it is in place when
            // onSuccessInAppPurchase fires for this resend.
            LCInAppPurchaseManager.singleton.onSuccessInAppPurchase += GetCashCallBack;
            IXNEBEX.Server.Request.Purchase.BuyCashForAndroid(LCInAppPurchaseManager.singleton.ReturnCallback, LCInAppPurchaseManager.singleton._selectedItemId, LCInAppPurchaseManager.singleton._jsonString, LCInAppPurchaseManager.singleton.googlePurchaseResultSignature);
            Debug.Log("CashStore.CheckFailedGettingCashItem - Reorder Cash Item");
            // Raised after the request is sent; only the else branch below lowers it again, on a
            // later call that finds no owned item.
            LCInAppPurchaseManager.isThereFailedPurchasedItem = true;

            return true;
        }
        else
        {
            LCInAppPurchaseManager.isThereFailedPurchasedItem = false;
            return false;
        }

    }

    /// <summary>
    /// Runs when onSuccessInAppPurchase reports a result and shows the recovered-purchase message
    /// through the error dialog. The body is filled with the amount saved under BuyCashNumber; a
    /// failed result shows nothing here.
    /// </summary>
    public void GetCashCallBack(bool isSuccess)
    {
        if (isSuccess)
        {
            GameManager.loadingScreen.Error(PandaUITextMesh.GetText((uint)STORETEXT.BUYSC_ERROR_TITLE)
                                            , string.Format(PandaUITextMesh.GetText((uint)STORETEXT.BUYSC_ERROR_BODY), PlayerPrefs.GetString("BuyCashNumber")));
        }
    }
    
    void Update()
    {
        // Escape closes the store only when GameScene is the loaded level; in any other scene the
        // key does nothing here.
        if (Input.GetKeyDown(KeyCode.Escape))
            if (Application.loadedLevelName == "GameScene")
                Destroy(gameObject);
    }

    /// <summary>
    /// Takes either a server reply or null; null, as passed from Awake, skips the status check and
    /// goes straight to filling the slots.
    /// </summary>
    void RestAPICallback(Hashtable returnData)
    {
        GameManager.LoadingScreenOff();

        if (returnData != null)
        {
            if (returnData.ContainsKey("status"))
            {
                // A non-success status shows an error tagged CS072GF followed by the server
                // errorCode, then returns before the slots are filled.
                if ((int)returnData["status"] != (int)STATUS.SUCCESS)
                {
                    GameManager.loadingScreen.Error((STATUS)(int)returnData["status"], "CS072GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
                    return;
                }
            }
            else
            {
                // A reply that has no status is only logged and is then treated like a success.
                Debug.Log("returnData[\"status\"] = null");
            }
        }
        
        // Cleared only after a success or a missing status, so a failed reply leaves the refresh
        // pending.
        GameManager.cashStoreRefreshNeeded = false;

        // Slot i always shows item i. The loop walks the whole item list but only writes while a
        // matching slot exists.
        for (int i = 0; i < LCPrime31IABManager.itemList.Count; i++)
        {
            if (cashBuys.Length > i)
            {
                ITEMINFO itemInfo = LCPrime31IABManager.itemList[i];
                cashBuys[i].id = itemInfo.itemId;

                cashBuys[i].button.id = itemInfo.itemId;
                cashBuys[i].button.buyingCashNumber = itemInfo.num_cash;
                cashBuys[i].button.buyingCashPrice = itemInfo.cost;

                cashBuys[i].cashs.text = "X " + itemInfo.num_cash.ToString();
                // The price text falls back in three steps: first the store price string for index
                // i if it is present and non-empty, then a value saved in PlayerPrefs under that
                // product identifier, then the localized KRW prefix followed by the raw cost.
                if (i < LCPrime31IABManager.itemPriceStringList.Count && !string.IsNullOrEmpty(LCPrime31IABManager.itemPriceStringList[i]))
                {
                    cashBuys[i].price.text = LCPrime31IABManager.itemPriceStringList[i];
                }
                else if (PlayerPrefs.HasKey(LCPrime31IABManager.androidItemProductIdentifierList[i]))
                {
                    cashBuys[i].price.text = PlayerPrefs.GetString(LCPrime31IABManager.androidItemProductIdentifierList[i]);
                }
                else
                {
                    cashBuys[i].price.text = PandaUITextMesh.GetText(STORETEXT.KRW) + itemInfo.cost.ToString();
                }
                cashBuys[i].chocoBonus.text = itemInfo.num_choco.ToString();
                // A bonus rate of zero or less leaves the label empty rather than showing a
                // number.
                if (itemInfo.bonusRate <= 0) cashBuys[i].bonusRate.text = "";
                else cashBuys[i].bonusRate.text = PandaUITextMesh.GetText(STORETEXT.BONUS_RATE) + " " + itemInfo.bonusRate.ToString();
            }
        }

        if (LoadFrescaCam.GetInstance())
        {
            LoadFrescaCam.GetInstance().StartFresca("CashStore");
        }
    }




}
