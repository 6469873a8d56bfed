/*
 * Each method here reserves a number from the shared sequenceNumber counter under thisLock. It
 * then builds a query string that starts with the player's pid from
 * LCSocialPlatform.myUserInfo.userId. Most methods pass the full URL, an HTTP verb, a
 * RestAPIProtocol tag and the caller's callback to the CallRestAPIByHTTP coroutine, together with
 * that same number. Callers can therefore match a later result to the request they made. When
 * _isDebugMode is true, every method still uses up and returns a number but starts no coroutine.
 */
using System.Collections;
using System.Text;
using UnityEngine;

public partial class RestAPI : MonoBehaviour
{
    #region AndroidInAppBilling

    /// <summary>
    /// Reserves and returns a request number the same way as every other method here. Outside debug
    /// mode it reads the player id, so LCSocialPlatform.myUserInfo must already be set when it is
    /// called.
    /// </summary>
    public int PrepareAndroidBilling(RestAPIReturnCallback callback)
    {
        // The 0 is always overwritten inside the lock below, so the value returned is the
        // incremented counter, not 0.
        int errorNumber = 0;
        // Incrementing and reading the counter together under thisLock stops two concurrent
        // callers from getting the same number. Pre-increment returns the stored value after the
        // increment: a counter at 41 gives this call 42 and leaves 42 stored.
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        // In debug mode the number is still used up and returned, so callers that record numbers
        // behave the same either way.
        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            // The pid parameter carries the leading '?' and every later parameter in these methods
            // starts with '&', so pid has to stay the first thing appended.
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);

        }

        return errorNumber;
    }
                
    /// <summary>
    /// Sends the Android receipt JSON and its signature along with the item id. The response is
    /// tagged PURCHASECASHITEM, the same tag used by the iOS, TTP and Samsung purchase methods, so
    /// only the returned number tells these four requests apart.
    /// </summary>
    public int PurchaseCashItemAndroid(RestAPIReturnCallback callback, string itemId, string jsonString, string sign)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();
            // The receipt and signature go into the header table under the keys result and sign.
            // This keeps their text out of the query string, which carries only pid and csid.
            header.Add("result", jsonString);
            header.Add("sign", sign);

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            url.Append("&csid=" + itemId);
            // For example, userId u1 and itemId c7 give target +
            // "/cashitems/buy/android/?pid=u1&csid=c7", and the path keeps its trailing slash
            // before the '?'. The method returns right after starting the coroutine, so the
            // callback can only fire on a later frame while this MonoBehaviour is alive.
            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.POST, errorNumber, target + "/cashitems/buy/android/" + url.ToString(), RestAPIProtocol.PURCHASECASHITEM, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Uses the same POST shape as the Android purchase, but there is no signature argument and the
    /// receipt is wrapped before sending.
    /// </summary>
    public int PurchaseCashItemIOS(RestAPIReturnCallback callback, string itemId, string jsonString)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();
            // The receipt is stored under the key receipt-data and the table is JSON-encoded. The
            // header's result value is therefore a JSON object string, not the bare receipt string
            // that the Android method sends.
            Hashtable data = new Hashtable();
            data.Add("receipt-data", jsonString);
            string result = JSON.JsonEncode(data);
            header.Add("result", result);

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            url.Append("&csid=" + itemId);
            // With u1 and c7 the URL is target + "/cashitems/buy/ios/?pid=u1&csid=c7", differing
            // from Android only in the /ios/ path segment.
            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.POST, errorNumber, target + "/cashitems/buy/ios/" + url.ToString(), RestAPIProtocol.PURCHASECASHITEM, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Unlike the other Android purchase, this one uses GET and puts every value in the query
    /// string, leaving the header and param tables empty.
    /// </summary>
    public int PurchaseCashItemAndroidTTP(RestAPIReturnCallback callback, string itemId, string cpKey, string orderNum, bool isCoupon = false)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            url.Append("&csid=" + itemId);
            url.Append("&cpkey=" + cpKey);
            url.Append("&orderno=" + orderNum);
            // isCoupon is concatenated as a C# bool, so its text is True or False; the default
            // produces "&coupon=False". Unlike the fast and marketing_sale flags elsewhere in this
            // class, this parameter is present on every request.
            url.Append("&coupon=" + isCoupon); // 정품 쿠폰일 경우
            // For example, u1, c7, cpKey k1 and orderNum o9 give
            // "/cashitems/buy/android/ttp/?pid=u1&csid=c7&cpkey=k1&orderno=o9&coupon=False".
            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/cashitems/buy/android/ttp/" + url.ToString(), RestAPIProtocol.PURCHASECASHITEM, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Posts the store purchase id with the item id and sends no header values. It shares the
    /// PURCHASECASHITEM tag with the other purchase methods.
    /// </summary>
    public int PurchaseCashItemSamsungIAP(RestAPIReturnCallback callback, string itemId, string purchaseId)
    {
        int errorNumber = 0;
        lock(thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if(!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            url.Append("&csid=" + itemId);
            url.Append("&purchaseid=" + purchaseId);

            // With u1, c7 and purchaseId s5 the URL is target +
            // "/cashitems/buy/android/samsung/?pid=u1&csid=c7&purchaseid=s5".
            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.POST, errorNumber, target + "/cashitems/buy/android/samsung/" + url.ToString(), RestAPIProtocol.PURCHASECASHITEM, header, param));
        }

        return errorNumber;
    }

    #endregion

    /// <summary>
    /// Sends only pid. The path is /energyrequest/ while the protocol tag is GETINVITEBLOCKEDLIST,
    /// so anyone searching by path or by tag should look for both names.
    /// </summary>
    public int GetInviteBlockedList(RestAPIReturnCallback callback)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/energyrequest/" + url.ToString(), RestAPIProtocol.GETINVITEBLOCKEDLIST, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Sends the pet id as iid. The optional marketingSale flag adds one extra parameter, and the
    /// default leaves the URL in its plain form.
    /// </summary>
    public int PetFastUnlock(RestAPIReturnCallback callback, string petId, bool marketingSale = false)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            url.Append("&iid=" + petId);
            // With the default false the query is "?pid=u1&iid=p2". With true it becomes
            // "?pid=u1&iid=p2&marketing_sale=true". The parameter is left out rather than sent as
            // false.
            if (marketingSale)
            {
                url.Append("&marketing_sale=true");    //  프로모션 세일 항목 사용
            }

            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/game/item/unlock/" + url.ToString(), RestAPIProtocol.PETFASTUNLOCK, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Builds the same pid and iid query as PetFastUnlock but with no sale flag, and sends it to
    /// /game/item/feed/ under the FEEDTOPET tag.
    /// </summary>
    public int FeedToPet(RestAPIReturnCallback callback, string petId)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            url.Append("&iid=" + petId);

            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/game/item/feed/" + url.ToString(), RestAPIProtocol.FEEDTOPET, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Sends only pid to /game/showoff/, so the request carries nothing beyond the player id.
    /// </summary>
    public int SendBragMessage(RestAPIReturnCallback callback)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);

            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/game/showoff/" + url.ToString(), RestAPIProtocol.SENDBRAGMESSAGE, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Sends a string event id together with an integer reward number.
    /// </summary>
    public int GetEventReward(RestAPIReturnCallback callback, string eventId, int rewardId)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            url.Append("&eid=" + eventId);
            // rewardId is formatted with its default ToString, so eventId e1 and rewardId 3 give
            // "?pid=u1&eid=e1&num=3". The method name says reward id but the parameter key is num.
            url.Append("&num=" + rewardId);

            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/events/achieve/" + url.ToString(), RestAPIProtocol.GETEVENTREWARD, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Sends only pid. The path /gamedata/pushkakaomessage/ and the tag GETMESSAGEDATA are named
    /// differently.
    /// </summary>
    public int GetMessageData(RestAPIReturnCallback callback)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);

            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/gamedata/pushkakaomessage/" + url.ToString(), RestAPIProtocol.GETMESSAGEDATA, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Sends only pid to /gamedata/chainscore/ under its own tag, following the same steps as the
    /// other data getters here.
    /// </summary>
    public int GetChainScoreData(RestAPIReturnCallback callback)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);

            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/gamedata/chainscore/" + url.ToString(), RestAPIProtocol.GETCHAINSCOREDATA, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Sends only pid to /gamedata/perfectbonus/ under its own tag.
    /// </summary>
    public int GetPerfectBonusData(RestAPIReturnCallback callback)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);

            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/gamedata/perfectbonus/" + url.ToString(), RestAPIProtocol.GETPERFECTBONUSDATA, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Adds an os parameter chosen from the running platform, in addition to pid.
    /// </summary>
    public int GetReviewReward(RestAPIReturnCallback callback)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            // Only RuntimePlatform.IPhonePlayer sends os=ios. Every other platform falls to the
            // else branch and sends os=android, including the Unity editor and any desktop build.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                url.Append("&os=ios");
            else
                url.Append("&os=android");

            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/review/reward/get/" + url.ToString(), RestAPIProtocol.GETREVIEWREWARD, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Sends only pid to /review/. It uses the GETREVIEWREWARDRECORD tag, unlike GetReviewReward,
    /// so the two responses carry different tags.
    /// </summary>
    public int GetReviewRewardRecord(RestAPIReturnCallback callback)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);

            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/review/" + url.ToString(), RestAPIProtocol.GETREVIEWREWARDRECORD, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Sends only pid to /gamedata/feverpatternperfectscore/ under the GETFEVERPERFECTSCOREDATA
    /// tag.
    /// </summary>
    public int GetFeverPerfectScoreData(RestAPIReturnCallback callback)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);

            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/gamedata/feverpatternperfectscore/" + url.ToString(), RestAPIProtocol.GETFEVERPERFECTSCOREDATA, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Uses GET on /reset/player/ with pid as its only parameter, so the player id is all that
    /// identifies the request.
    /// </summary>
    public int UnregisterUserInfoReset(RestAPIReturnCallback callback)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);

            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/reset/player/" + url.ToString(), RestAPIProtocol.UNREGISTERUSERINFORESET, header, param));
        }

        return errorNumber;
    }

    // 히든상점 구매
    public int BuyHiddenItem(RestAPIReturnCallback callback, int index)
    {
        // The int index is sent as ino. For example, index 2 gives "?pid=u1&ino=2" on
        // /game/hiddenshop/buy/.
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            // A negative index would be formatted with a leading minus sign, for example
            // "&ino=-1", because the method appends the value as given.
            url.Append("&ino=" + index);
           
            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/game/hiddenshop/buy/" + url.ToString(), RestAPIProtocol.BUYHIDDENITEM, header, param));
        }

        return errorNumber;
    }

    // 펫먼 뽑기
    public int GetPetGambleInfo(RestAPIReturnCallback callback)
    {
        // Sends only pid to /petgamble/ under the GETPETGAMBLEINFO tag.
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);

            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/petgamble/" + url.ToString(), RestAPIProtocol.GETPETGAMBLEINFO, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// The caller's string is appended as gamble_type exactly as passed. Gamble type g1 gives
    /// "/petgamble/buy/?pid=u1&amp;gamble_type=g1".
    /// </summary>
    public int BuyPetGamble(RestAPIReturnCallback callback, string GambleType)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            url.Append("&gamble_type=" + GambleType);
            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/petgamble/buy/" + url.ToString(), RestAPIProtocol.BUYPETGAMBLE, header, param));
        }

        return errorNumber;
    }
    
    // 판다 뽑기
    public int GetPandaGambleInfo(RestAPIReturnCallback callback)
    {
        // Sends only pid to /pandagamble/, the panda counterpart of GetPetGambleInfo.
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);

            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/pandagamble/" + url.ToString(), RestAPIProtocol.GETPANDAGAMBLEINFO, header, param));
        }
        return errorNumber;
    }

    /// <summary>
    /// Mirrors BuyPetGamble but uses the /pandagamble/buy/ path and the BUYPANDAGAMBLE tag. The
    /// same gamble_type key is used.
    /// </summary>
    public int BuyPandaGamble(RestAPIReturnCallback callback, string GambleType)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            url.Append("&gamble_type=" + GambleType);
            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/pandagamble/buy/" + url.ToString(), RestAPIProtocol.BUYPANDAGAMBLE, header, param));
        }

        return errorNumber;
    }
    
    // 펫몬도감 보상받기
    public int GetPetGambleCollection(RestAPIReturnCallback callback)
    {
        // Sends only pid to /petgamble/collection/. The reward request below extends that path
        // with /reward/.
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);

            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/petgamble/collection/" + url.ToString(), RestAPIProtocol.GETPETGAMBLECOLLECTION, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Sends two values: itemId as iid and setType as set_type. For example, i4 and s1 give
    /// "/petgamble/collection/reward/?pid=u1&amp;iid=i4&amp;set_type=s1".
    /// </summary>
    public int GetPetGambleCollectionReward(RestAPIReturnCallback callback, string itemId, string setType)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            url.Append("&iid=" + itemId);
            url.Append("&set_type=" + setType);
            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/petgamble/collection/reward/" + url.ToString(), RestAPIProtocol.GETPETGAMBLECOLLECTIONREWARD, header, param));
        }

        return errorNumber;
    }

    // 펫경험의 물약 사용
    public int UsePetExpStraight(RestAPIReturnCallback callback, int itemId, string rewardId)
    {
        // Mixes an int item id with a string reward id.
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            // The int itemId becomes iid and the string rewardId becomes rid. For example, 7 and
            // r2 give "?pid=u1&iid=7&rid=r2" on /petgamble/use/expstraight/.
            url.Append("&iid=" + itemId);
            url.Append("&rid=" + rewardId);
            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/petgamble/use/expstraight/" + url.ToString(), RestAPIProtocol.USEPETEXPSTRAIGHT, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Sends an integer coin amount to /temp/get/coin/ under the TEMPGETCOIN tag.
    /// </summary>
    public int TempGetCoins(RestAPIReturnCallback callback, int coin)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            // The int is appended with its default formatting, so 500 gives "&coin=500" and -5
            // gives "&coin=-5". The method sends whatever sign it is given.
            url.Append("&coin=" + coin);
            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/temp/get/coin/" + url.ToString(), RestAPIProtocol.TEMPGETCOIN, header, param));
        }

        return errorNumber;
    }

    // 펫몬 말고 카카오링크 전용 feed 이벤트 보상
    public int ObnenixEvent(RestAPIReturnCallback callback,string eventid)
    {
        // Sends the event id as eventid to /event/obnenix/reward/.
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            url.Append("&eventid=" + eventid);
            // The protocol tag is KAKAOEVENT, not a name matching the method or the path, which
            // matters when handling the response by tag.
            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/event/obnenix/reward/" + url.ToString(), RestAPIProtocol.KAKAOEVENT, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// The cash counterpart of TempGetCoins: an int amount is sent as cash, for example
    /// "&amp;cash=100", under TEMPGETCASH.
    /// </summary>
    public int TempGetCashs(RestAPIReturnCallback callback, int cash)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            url.Append("&cash=" + cash);
            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/temp/get/cash/" + url.ToString(), RestAPIProtocol.TEMPGETCASH, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Sends only pid to /panda/ under GETPANDALIST.
    /// </summary>
    public int GetPandaList(RestAPIReturnCallback callback)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/panda/" + url.ToString(), RestAPIProtocol.GETPANDALIST, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Sends the panda id plus two optional flags, fast and marketing_sale.
    /// </summary>
    public int PandaUnlock(RestAPIReturnCallback callback, string pandaId, bool isFast, bool marketingSale = false)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            url.Append("&pandaid=" + pandaId);
            // The two flags are checked separately and can both be added. pandaId p3 with both set
            // gives "?pid=u1&pandaid=p3&fast=1&marketing_sale=true", and with neither set gives
            // "?pid=u1&pandaid=p3".
            if (isFast)
                url.Append("&fast=1");
            if (marketingSale)
            {
                url.Append("&marketing_sale=true");    //  프로모션 세일 항목 사용
            }
            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/panda/unlock/" + url.ToString(), RestAPIProtocol.PANDAUNLOCK, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Builds the same query as PandaUnlock, with skinid in place of pandaid, and sends it to
    /// /skin/unlock/ under SKINUNLOCK.
    /// </summary>
    public int SkinUnlock(RestAPIReturnCallback callback, string skinID, bool isFast, bool marketingSale = false)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            url.Append("&skinid=" + skinID);
            // fast is sent as 1 only when isFast is true, and is left out entirely otherwise.
            if (isFast)
                url.Append("&fast=1");
            if (marketingSale)
            {
                url.Append("&marketing_sale=true");    //  프로모션 세일 항목 사용
            }
            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/skin/unlock/" + url.ToString(), RestAPIProtocol.SKINUNLOCK, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Sends pid and pandaid to /panda/levelup/. It has no flags, so the URL depends only on the
    /// two ids.
    /// </summary>
    public int PandaLevelUp(RestAPIReturnCallback callback, string pandaId)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            url.Append("&pandaid=" + pandaId);

            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/panda/levelup/" + url.ToString(), RestAPIProtocol.PANDALEVELUP, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Sends the pandaId argument as target_id together with target_type, and the path is
    /// /lv_up_tk/use/.
    /// </summary>
    public int PandaLevelUpTicket(RestAPIReturnCallback callback, string pandaId,string targetType)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            // With pandaId p3 and targetType panda the query is
            // "?pid=u1&target_id=p3&target_type=panda". The order of the two appends sets the
            // order of the parameters.
            url.Append("&target_id=" + pandaId);
            url.Append("&target_type=" + targetType);

            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/lv_up_tk/use/" + url.ToString(), RestAPIProtocol.PANDALEVELUPTICKET, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Builds the same query as PandaLevelUp with skinid, and sends it to /skin/levelup/ under
    /// SKINLEVELUP.
    /// </summary>
    public int SkinLevelUp(RestAPIReturnCallback callback, string skinId)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            url.Append("&skinid=" + skinId);

            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/skin/levelup/" + url.ToString(), RestAPIProtocol.SKINLEVELUP, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// The same path and the same PANDAACTIVATE tag serve both values of isDeactivated. The two
    /// cases differ only by whether the deactivate parameter is present.
    /// </summary>
    public int PandaActivate(RestAPIReturnCallback callback, string pandaId, bool isDeactivated)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            url.Append("&pandaid=" + pandaId);
            // When isDeactivated is true, "&deactivate=1" is appended. When it is false the query
            // is just "?pid=u1&pandaid=p3".
            if (isDeactivated)
                url.Append("&deactivate=1");

            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/panda/activate/" + url.ToString(), RestAPIProtocol.PANDAACTIVATE, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Mirrors PandaActivate with skinid, /skin/activate/ and SKINACTIVATE, keeping the same
    /// deactivate=1 rule.
    /// </summary>
    public int SkinActivate(RestAPIReturnCallback callback, string skinId, bool isDeactivated)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            url.Append("&skinid=" + skinId);
            if (isDeactivated)
                url.Append("&deactivate=1");

            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/skin/activate/" + url.ToString(), RestAPIProtocol.SKINACTIVATE, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Sends pid and pandaid to /panda/info/maxlevel/. Its query matches PandaLevelUp, but the path
    /// and tag are different.
    /// </summary>
    public int GetPandaMaxLevelInfo(RestAPIReturnCallback callback, string pandaId)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            url.Append("&pandaid=" + pandaId);
            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/panda/info/maxlevel/" + url.ToString(), RestAPIProtocol.GETPANDAMAXLEVELINFO, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Sends only pid to /continuecount/ under GETCONTINUECOUNT.
    /// </summary>
    public int GetContinueCount(RestAPIReturnCallback callback)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);
            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/continuecount/" + url.ToString(), RestAPIProtocol.GETCONTINUECOUNT, header, param));
        }

        return errorNumber;
    }

    /// <summary>
    /// Sends only pid to /finish_tutorial/. The path uses an underscore, unlike the other paths
    /// here.
    /// </summary>
    public int FinishTutorial(RestAPIReturnCallback callback)
    {
        int errorNumber = 0;
        lock (thisLock)
        {
            errorNumber = ++sequenceNumber;
        }

        if (!_isDebugMode)
        {
            Hashtable header = new Hashtable();
            Hashtable param = new Hashtable();

            StringBuilder url = new StringBuilder();
            url.Append("?pid=" + LCSocialPlatform.myUserInfo.userId);

            // Like every request here, this one starts as a coroutine and the method returns the
            // number at once, before any response arrives.
            StartCoroutine(CallRestAPIByHTTP(callback, LC_WWW.HTTPMETHOD.GET, errorNumber, target + "/finish_tutorial/" + url.ToString(), RestAPIProtocol.FINISHTUTORIAL, header, param));
        }

        return errorNumber;
    }

}
