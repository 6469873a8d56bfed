/*
 * Handles the result of a coupon redemption. onSuccessTTPCoupon parses a pipe-separated result,
 * maps the coupon product to an item index and raises a static guard. CouponRewardCallback then
 * shows the reward or an error and lowers the guard. A button click only resets the guard, and
 * OnSuccessModal and OnFailModal build modals that close themselves on confirm.
 */
using UnityEngine;
using System.Collections;

public class PandaUIButtonCoupon : PandaUIButton
{
    public ConfirmModal m_CallBackConfirmModal;

    public CouponRewardModal successModalPrefab;
    public ConfirmModal failModalPrefab;

    /// <summary>
    /// Coupon product identifiers; the entry at position i maps to item index i + 11.
    /// </summary>
    static string[] TTPCouponProductIdentifierList = new string[] { 
        "0004AAFE654B069ECBCDE425F1CE5D40","9C50354866A7F496102718E7136650D2"
    };
    /// <summary>
    /// Static, so the index chosen in onSuccessTTPCoupon is the one CouponRewardCallback reads,
    /// whichever instance receives the reply.
    /// </summary>
    static int _selectedItemId;
    string _orderNum;

    /// <summary>
    /// Static guard shared by all coupon buttons. While it is true, further results are ignored
    /// until CouponRewardCallback or a click resets it.
    /// </summary>
    public static bool CallRestAPI = false;

    protected override void Update()
    { 
        base.Update();
    }

    protected override void ButtonClicked()
    {
        CallRestAPI = false;
    }

    void onSuccessTTPCoupon(string jsonString)
    {
        if (!CallRestAPI)
        {
            Debug.Log(string.Format("onSuccessTTPCoupon : {0}", jsonString));

            // Expects at least three fields, code|token|itemId; fewer fields make the indexing
            // throw. The token is kept as the order number whatever the code is.
            string[] ss = jsonString.Split('|');
            string tokenvalue = ss[1];
            string itemId = ss[2];
            _orderNum = tokenvalue;
            // Only the code 100 counts as success. The second identifier gives index 12, and an
            // unknown itemId leaves _selectedItemId at its previous value.
            if (ss[0] == "100")
            {
                CallRestAPI = true;
                GameManager.ShotLoadingScreenOn(true, -20f);
                for (int i = 0; i < TTPCouponProductIdentifierList.Length; i++)
                {
                    if (TTPCouponProductIdentifierList[i] == itemId)
                    {
                        _selectedItemId = i + 11;
                        break;
                    }
                }
            }
            else
            {
                OnFailModal(PandaUITextMesh.GetText(STORETEXT.RESULT_ERROR), PandaUITextMesh.GetText(STORETEXT.ERROR_COUPON_CANCEL));
            }
        }
    }
    
    void CouponRewardCallback(Hashtable returnData)
    {
        GameManager.LoadingScreenOff();
        // The guard is lowered before the reply is inspected, so any reply, including an error or
        // null, allows a new redemption.
        CallRestAPI = false;

        
        if (returnData != null)
        {
            if (returnData.ContainsKey("status"))
            {
                if ((int)returnData["status"] == (int)STATUS.SUCCESS)
                {
                    string title = PandaUITextMesh.GetText(STORETEXT.COUPON_SUCCESS_TITLE);
                    // The reward amount comes from itemList at the index chosen in
                    // onSuccessTTPCoupon, so that index must exist in the list.
                    string body = string.Format(PandaUITextMesh.GetText(STORETEXT.COUPON_SUCCESS_BODY), PandaUITextMesh.GetText(STORETEXT.CASH), LCInAppPurchaseManager.itemList[_selectedItemId].num_cash);
                    OnSuccessModal(title, body, LCInAppPurchaseManager.itemList[_selectedItemId].num_cash);
                }
                else
                {
                    GameManager.loadingScreen.Error((STATUS)(int)returnData["status"], "CP073GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
                }
            }
            else
            {
                Debug.Log("returnData[\"status\"] = null");
            }
        }
    }

    void OnSuccessModal(string title, string body, int rewardCount)
    {
        Debug.Log(string.Format("OnSuccessModal,{0},{1},{2}", title, body, rewardCount));
        CouponRewardModal notice = Instantiate(successModalPrefab) as CouponRewardModal;
        notice.textTitle.text = title;
        notice.textBody.text = body;
        notice.SetReward(rewardCount);
        notice.modalConfirmCallback = notice.DeleteModal;
    }

    void OnFailModal(string title, string body)
    {
        ConfirmModal notice = Instantiate(failModalPrefab) as ConfirmModal;
        notice.NoCancelButton();
        notice.textTitle.text = title;
        notice.textBody.text = body;
        notice.modalConfirmCallback = notice.DeleteModal;
    }
}
