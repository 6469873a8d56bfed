/*
 * Starts a Google Play cash purchase from a store button and reports the outcome with a modal, a
 * choco bonus notice and analytics events. ButtonClicked checks the network and the Google
 * account, saves the chosen id under BuyCashID, raises LCPrime31IABManager.isQuerying and queries
 * the inventory. It then starts Co_PurchaseAndroid, which waits for that flag to drop before
 * calling PurchaseProduct with BuyCashCallback. BuyCashCallback shows success or failure text and,
 * on success, saves IsSuccessBuyCash and BuyCashID. Two CheckFailedGettingCashItem variants resend
 * a stored receipt for the saved BuyCashID and subscribe GetCashCallBack to the result.
 */
using UnityEngine;
using System.Collections;

public class PandaUIButtonBuyCash : PandaUIButton
{
    /// <summary>
    /// Item id of this offer. It is saved as BuyCashID, which the recovery methods parse as a
    /// 1-based product index, and it is also used to build the tracking labels.
    /// </summary>
    public string id;

    /// <summary>
    /// Cash count and price of the offer. They are used only for the success text and the analytics
    /// events.
    /// </summary>
    public int buyingCashNumber;
    public float buyingCashPrice;

    public BuyCashConfirmModal BuyCashModal;

    public ErrorNotice m_CallBackConfirmModal;

    /// <summary>
    /// Confirmation modal instance read by the confirm methods to set m_IsConfirm.
    /// Co_PurchaseAndroid skips that step when the modal is null.
    /// </summary>
    BuyCashConfirmModal modal;

    public AttendanceNotice attendanceChocoPrefab;

    public bool isBlackMarket;

    public ErrorNotice buycashnoticeprefab;

    protected override void ButtonClicked()
    {
        // Both checks run first, so nothing is written to PlayerPrefs and no query is sent while
        // offline or without a Google account.
        if (WELROFEN.LCRestAPI.connectionType == WELROFEN.LCRestAPIConnectionType.Disconnect)
        {
            GameManager.loadingScreen.Error(PandaUITextMesh.GetText(STORETEXT.NETWORKNOTICETITLE), PandaUITextMesh.GetText(STORETEXT.NETWORKNOTICEBODY));
            return;
        }

        if(!LCPrime31IABManager.IsThrereGoogleAccounts())
        {
            GameManager.loadingScreen.Error(PandaUITextMesh.GetText(STORETEXT.GOOGLE_ID_NOT_FOUND_TITLE), PandaUITextMesh.GetText(STORETEXT.GOOGLE_ID_NOT_FOUND_MESSAGE));
            return;
        }

        // Saved and flushed before the purchase starts, so the recovery methods, which read
        // BuyCashID, know which product this attempt was for.
        PlayerPrefs.SetString("BuyCashID", id);
        PlayerPrefs.Save();

        // Raised before the query; Co_PurchaseAndroid polls this flag and will not buy until it is
        // cleared again.
        LCPrime31IABManager.isQuerying = true;
        GoogleIAB.queryInventory(LCPrime31IABManager.androidItemProductIdentifierList);

        GotConfirmFromModal_Credit();

        // The tracking label is Cash_ followed by the id and the count, so id 3 buying 100 cash
        // gives Cash_3_100.
        StoreTimeTracker.TrackOpeningPurchasePopup("Cash_" + id.ToString() + "_" + buyingCashNumber.ToString());
        System.Collections.Generic.Dictionary<string, string> parameters = new System.Collections.Generic.Dictionary<string, string>();
        parameters.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
        parameters.Add("UserID", LCSocialPlatform.myUserInfo.userId);
        LCFlurry.LogFlurryWithParameters("TryPurchase_CashOpen", false, parameters);
    }

    //////////////////////////////////////////////////////////////////////////////
    // Check FailedGetting Cash Item
    //////////////////////////////////////////////////////////////////////////////
    bool CheckFailedGettingCashItem()
    {
        // Only IsThereOwnedItem, the signature, the receipt JSON and BuyCashID affect the outcome;
        // the other values are read for logging or not at all.
        string isSuccessBuyCashReal = PlayerPrefs.GetString("IsSuccessBuyCashReal", "");
        string isSuccessBuyCash = PlayerPrefs.GetString("IsSuccessBuyCash", "");
        string buyID = PlayerPrefs.GetString("BuyCashID", "");
        string googlePurchaseResultSignature = PlayerPrefs.GetString("googlePurchaseResultSignature", "");
        string purchaseJSONString = PlayerPrefs.GetString("purchaseJSONString", "");
        string requestCashBuy = PlayerPrefs.GetString("RequestCashBuy", "");
        string responseCashBuy = PlayerPrefs.GetString("ResponseCashBuy", "");
        string isThereOwnedItem = PlayerPrefs.GetString("IsThereOwnedItem", "");;

        Debug.Log("CashStore.CheckFailedGettingCashItem - requestCashBuy = " + requestCashBuy + ", responseCashBuy = " + responseCashBuy + ", Purchase ID = " + buyID);

        // Only the exact string "true" enters recovery; any other value clears the failed-purchase
        // flag.
        if (isThereOwnedItem == "true")
        {
            // Offline returns false and leaves isThereFailedPurchasedItem as it was.
            if (WELROFEN.LCRestAPI.connectionType == WELROFEN.LCRestAPIConnectionType.Disconnect)
                return false;

            if (string.IsNullOrEmpty(googlePurchaseResultSignature) || string.IsNullOrEmpty(purchaseJSONString))
            {
                Debug.Log("There are failed IAP item - But leaked product Info. because of several reasons [USER CANCELED, PURCHASE FAILED, INTERNET CONNECTION ETC]");
                return false;
            }
            GameManager.LoadingScreenOn(-20f);

            // The product is found from the saved BuyCashID rather than by scanning the JSON, so
            // "2" selects identifier index 1. An empty or non-numeric BuyCashID makes int.Parse
            // throw. The log and the request below then read the singleton's _jsonString and
            // googlePurchaseResultSignature after these lookups.
            LCInAppPurchaseManager.GetSignature(LCInAppPurchaseManager.androidItemProductIdentifierList[int.Parse(buyID) - 1]);
            LCInAppPurchaseManager.GetPurchaseString(LCInAppPurchaseManager.androidItemProductIdentifierList[int.Parse(buyID) - 1]);
            LCInAppPurchaseManager.singleton.onSuccessInAppPurchase += GetCashCallBack;

            Debug.Log("CashStore.CheckFailedGettingCashItem - googlePurchaseResultSignature = " + LCInAppPurchaseManager.singleton.googlePurchaseResultSignature 
                + ",  JSONString = jsonString = " + LCInAppPurchaseManager.singleton._jsonString
                + ",  ItemID = "+ LCInAppPurchaseManager.singleton._selectedItemId);

            LCInAppPurchaseManager.singleton.onSuccessInAppPurchase += GetCashCallBack;
            // The request is sent only if both singleton values are non-empty, but the method sets
            // the flag and returns true either way.
            if(!string.IsNullOrEmpty(LCInAppPurchaseManager.singleton._jsonString) && !string.IsNullOrEmpty(LCInAppPurchaseManager.singleton.googlePurchaseResultSignature))
            {
                IXNEBEX.Server.Request.Purchase.BuyCashForAndroid(
                    LCInAppPurchaseManager.singleton.ReturnCallback
                    , buyID
                    , LCInAppPurchaseManager.singleton._jsonString
                    , LCInAppPurchaseManager.singleton.googlePurchaseResultSignature);
            }
            
            Debug.Log("CashStore.CheckFailedGettingCashItem - Reorder Cash Item");
            LCInAppPurchaseManager.isThereFailedPurchasedItem = true;

            return true;
        }
        else
        {
            LCInAppPurchaseManager.isThereFailedPurchasedItem = false;
            return false;
        }

    }

    //////////////////////////////////////////////////////////////////////////////
    // Check FailedGetting Cash Item2
    //////////////////////////////////////////////////////////////////////////////
    bool CheckFailedGettingCashItem2()
    {
        // This variant decides from itemPurchsedList after calling HasPurchasedItem, not from the
        // stored IsThereOwnedItem string.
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
        
        if (LCInAppPurchaseManager.itemPurchsedList.Count > 0)
        {
            // Offline returns false without changing isThereFailedPurchasedItem.
            if (WELROFEN.LCRestAPI.connectionType == WELROFEN.LCRestAPIConnectionType.Disconnect)
                return false;
            
            // Recovery starts only if the product for the saved BuyCashID is among the owned
            // products; BuyCashID "1" looks for the first identifier, and the same int.Parse rule
            // applies.
            for (int i = 0; i < LCInAppPurchaseManager.itemPurchsedList.Count; i++)
            {
                if (LCInAppPurchaseManager.androidItemProductIdentifierList[int.Parse(buyID) - 1] == LCInAppPurchaseManager.itemPurchsedList[i])
                {
                    GameManager.LoadingScreenOn(-20f);

                    LCInAppPurchaseManager.GetSignature(LCInAppPurchaseManager.androidItemProductIdentifierList[int.Parse(buyID) - 1]);
                    LCInAppPurchaseManager.GetPurchaseString(LCInAppPurchaseManager.androidItemProductIdentifierList[int.Parse(buyID) - 1]);

                    LCInAppPurchaseManager.singleton.onSuccessInAppPurchase += GetCashCallBack;
                    if (!string.IsNullOrEmpty(LCInAppPurchaseManager.singleton._jsonString) && !string.IsNullOrEmpty(LCInAppPurchaseManager.singleton.googlePurchaseResultSignature))
                    {
                        IXNEBEX.Server.Request.Purchase.BuyCashForAndroid(
                            LCInAppPurchaseManager.singleton.ReturnCallback
                            , buyID
                            , LCInAppPurchaseManager.singleton._jsonString
                            , LCInAppPurchaseManager.singleton.googlePurchaseResultSignature);
                    }
                    // Returns true on a match without raising isThereFailedPurchasedItem.
                    return true;

                }
            }
            // No owned product matched the saved id, so the flag is cleared and nothing is resent.
            LCInAppPurchaseManager.isThereFailedPurchasedItem = false;
            return false;
            
        }
        else
        {
            LCInAppPurchaseManager.isThereFailedPurchasedItem = false;
            return false;
        }

    }
    
    /// <summary>
    /// Shows the recovered-purchase message with the amount saved under BuyCashNumber when the
    /// resend reports success; a failure shows nothing here.
    /// </summary>
    public void GetCashCallBack(bool isSuccess)
    {
        if (isSuccess)
        {
            GameManager.loadingScreen.Error(PandaUITextMesh.GetText(STORETEXT.BUYSC_ERROR_TITLE)
                                            , string.Format(PandaUITextMesh.GetText(STORETEXT.BUYSC_ERROR_BODY), PlayerPrefs.GetString("BuyCashNumber")));
        }
    }

    public void GotConfirmFromModal_Credit()
    {
        StartCoroutine(Co_PurchaseAndroid());
    }

    /// <summary>
    /// Checks the flag once per frame while isQuerying stays true. If the flag is never cleared,
    /// the coroutine keeps waiting and no purchase starts.
    /// </summary>
    IEnumerator Co_PurchaseAndroid()
    {
        while (LCPrime31IABManager.isQuerying)
        {
            yield return null;
        }

        // A pending failed purchase, as tracked by LCPrime31IABManager, blocks a new purchase; the
        // coroutine then ends without BuyCashCallback ever being called.
        if (!LCPrime31IABManager.isThereFailedPurchasedItem)
        {
            LCPrime31IABManager.PurchaseProduct(BuyCashCallback, id, PAYMENTMETHOD.GooglePlayStore);

            if (modal != null) modal.m_IsConfirm = true;
        }

        yield return null;
    }

    /// <summary>
    /// The gift path and the phone path both buy through TapToPay. They set m_IsConfirm without a
    /// null check, so modal must be assigned before either one runs.
    /// </summary>
    public void GotConfirmFromModal_Gift()
    {
        LCPrime31IABManager.PurchaseProduct(BuyCashCallback, id, PAYMENTMETHOD.TapToPay);

        modal.m_IsConfirm = true;
    }

        public void GotConfirmFromModal_Phone()
    {
        LCPrime31IABManager.PurchaseProduct(BuyCashCallback, id, PAYMENTMETHOD.TapToPay);

        modal.m_IsConfirm = true;
    }

    /// <summary>
    /// Passed to PurchaseProduct as the result callback for every payment path above.
    /// </summary>
    public void BuyCashCallback(bool isSuccess)
    {
        if (isSuccess)
        {
            // isPurchasing is cleared here straight away, and Success clears it again when the
            // player confirms the modal.
            ErrorNotice successModal = Instantiate(m_CallBackConfirmModal) as ErrorNotice;
            GameManager.isPurchasing = false;
            successModal.modalConfirmCallback = Success;
            successModal.NoCancelButton();

            // A success arriving while a failed item is pending shows the recovered-purchase text
            // with the saved BuyCashNumber instead of this button's count. It then clears the
            // pending flag, so the next success shows the normal text.
            if (LCPrime31IABManager.isThereFailedPurchasedItem)
            {
                successModal.textTitle.text = PandaUITextMesh.GetText((uint)STORETEXT.BUYSC_ERROR_TITLE);
                successModal.textBody.text = string.Format(PandaUITextMesh.GetText((uint)STORETEXT.BUYSC_ERROR_BODY), PlayerPrefs.GetString("BuyCashNumber"));

                LCPrime31IABManager.isThereFailedPurchasedItem = false;
            }
            else
            {
                successModal.textTitle.text = PandaUITextMesh.GetText(STORETEXT.PURCHASE_COMPLETE_TITLE);
                successModal.textBody.text = string.Format(PandaUITextMesh.GetText(STORETEXT.PURCHASE_COMPLETE_MESSAGE), buyingCashNumber);
            }

            // Any choco gained is shown once in its own notice, then the counter is reset to 0 so
            // later purchases do not repeat it.
            if (LCSocialPlatform.myUserInfo.choco_count > 0)
            {
                string cs = PandaUITextMesh.GetText(STORETEXT.CASHTOCHOCO_SUCCESS);
                string bs = PandaUITextMesh.GetText(STORETEXT.CASHTOCHOCO_DESC);
                AttendanceNotice successChocoModal = Instantiate(attendanceChocoPrefab) as AttendanceNotice;
                successChocoModal.SetAttendanceChoco(cs, bs, LCSocialPlatform.myUserInfo.choco_count);
                LCSocialPlatform.myUserInfo.choco_count = 0;
            }
            StoreTimeTracker.TrackPurchasingSuccess("Cash_" + id.ToString() + "_" + buyingCashNumber.ToString());
            Debug.Log("RGAN:Ruby" + id.ToString());
            ZalreLia.RGA.RGAnalyticsManager.SendEvent("Store", "Ruby" + id, "3", buyingCashPrice.ToString(), LCSocialPlatform.myUserInfo.cash.ToString());
            AppsFlyer.trackEvent("Buy Cash :" + id, buyingCashPrice.ToString());
            // One dictionary is reused for all events; Clear is needed before each later event
            // because Add throws on a key that is already present.
            System.Collections.Generic.Dictionary<string, string> parameters = new System.Collections.Generic.Dictionary<string, string>();
            parameters.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
            parameters.Add("UserID", LCSocialPlatform.myUserInfo.userId);
            parameters.Add("CashPrice", buyingCashPrice.ToString());
            LCFlurry.LogFlurryWithParameters("TryPurchase_CashSuccess", false, parameters);
            parameters.Clear();
            parameters.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
            parameters.Add("UserID", LCSocialPlatform.myUserInfo.userId);
            parameters.Add("PurchaseItemID", id);
            parameters.Add("PurchaseItemType", "Cash");
            LCFlurry.LogFlurryWithParameters("PurchaseItem", false, parameters);
            // A FirstPurchaseLevel below 1 adds the first-purchase event to the events already
            // sent.
            if (LCSocialPlatform.myUserInfo.FirstPurchaseLevel < 1)
            {
                parameters.Clear();
                parameters.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
                parameters.Add("UserID", LCSocialPlatform.myUserInfo.userId);
                parameters.Add("Cash", buyingCashPrice.ToString());
                //each user's 1st purchase in the game (Date,User ID,Level,Cash)
                LCFlurry.LogFlurryWithParameters("User_FirstPurchase", false, parameters);
            }
            // Records the success and this button's id only after all the reporting above has run.
            PlayerPrefs.SetString("IsSuccessBuyCash", "true");
            PlayerPrefs.SetString("BuyCashID", id);
            PlayerPrefs.Save();
        }
        else
        {
            // The failure modal closes itself through DeleteModal and leaves
            // GameManager.isPurchasing unchanged.
            ErrorNotice failModal = Instantiate(m_CallBackConfirmModal) as ErrorNotice;

            failModal.NoCancelButton();
            failModal.modalConfirmCallback = failModal.DeleteModal;

            failModal.textTitle.text = PandaUITextMesh.GetText(STORETEXT.PURCHASE_FAILURE_TITLE);
            failModal.textBody.text = PandaUITextMesh.GetText(STORETEXT.PURCHASE_FAILURE_MESSAGE);

            StoreTimeTracker.TrackPurchasingFailure("Cash_" + id.ToString() + "_" + buyingCashNumber.ToString());
            System.Collections.Generic.Dictionary<string, string> parameters = new System.Collections.Generic.Dictionary<string, string>();
            parameters.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
            parameters.Add("UserID", LCSocialPlatform.myUserInfo.userId);
            parameters.Add("CashPrice", buyingCashPrice.ToString());
            LCFlurry.LogFlurryWithParameters("TryPurchase_CashFail", false, parameters);
        }
    }

    public void Success()
    {
        GameManager.isPurchasing = false;
    }
}
