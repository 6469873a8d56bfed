/*
 * Holds game-wide state in static fields and routes loading-screen control through one registered
 * LoadingScreen, whose MonoBehaviour also runs this class's coroutines because a static class has
 * none of its own. The loading-screen calls do nothing while loadingScreen is null, so it must be
 * assigned before they take effect. The feed-platform region splits a pipe-separated command
 * string into pairs, then loads a scene, stamps a sale timer and ID, or requests a reward from
 * RestAPI. A reward answered with an auth status is retried once after a server time request, and
 * failedAuthtryAgain carries that state between the two callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class GameManager
{
    public static bool IsTutorial = false;
    public static int targetCountInFeverMode = 0;
    public static int lastCountInFeverMode = 0;
    public static string targetPandaIDInFeverMode;
    public static string savePandaIDInFeverMode;
    public static Texture eventNoticeImage = null;
    public static LoadingScreen loadingScreen;

    public static int statics_sec10;
    public static int statics_sec20;
    public static int statics_sec30;
    public static int statics_sec40;
    public static int statics_sec50;
    public static int statics_sec60;

    /// <summary>
    /// Shows the screen only if one is registered and not already active, so repeated calls don't
    /// restart it.
    /// </summary>
    public static void LoadingScreenOn(float posZ = -20f)
    {
        if (loadingScreen == null)
            return;

        if (!loadingScreen.actived)
            loadingScreen.ScreenOn(posZ, true);
    }

    /// <summary>
    /// Runs the iterator on the loading screen's MonoBehaviour; with no loading screen set it
    /// returns null and the iterator never starts.
    /// </summary>
    public static Coroutine StartCoroutine(IEnumerator iterator)
    {
        if (loadingScreen == null)
            return null;

        return loadingScreen.StartCoroutine(iterator);
    }
    /// <summary>
    /// Same guards as LoadingScreenOn, but calls ShotScreenOn and lets the caller choose
    /// useTimeOut.
    /// </summary>
    public static void ShotLoadingScreenOn(bool useTimeOut = true, float posZ = -20f)
    {
        if (loadingScreen == null)
            return;

        if (!loadingScreen.actived)
            loadingScreen.ShotScreenOn(posZ, useTimeOut);
    }

    public static void LoadingScreenOff()
    {
        if (loadingScreen == null)
            return;

        if (loadingScreen.actived)
        {
            // While isGettingMyFBInfo is set, hiding is handed to a coroutine so the screen stays
            // up until that flag clears.
            if (isGettingMyFBInfo)
                StartCoroutine(Co_LoadingScreenOff());
            else
                loadingScreen.ScreenOff();
        }
    }

    static IEnumerator Co_LoadingScreenOff()
    {
        // Polls once per frame; if the flag never clears, this path never hides the screen.
        while (isGettingMyFBInfo)
            yield return null;

        loadingScreen.ScreenOff();
    }

    //===================================

    public static int gameLaunchCount = 0;

    public static bool guestLoggedin = false;

    public static bool isFeverGameMode = false;
    public static bool isFixedFeverGameMode = false;
    public static bool isFixedDiscoFeverGameMode = false;
    public static bool isFixedGameMode = false;
    public static bool isPvPGameMode = false;
    public static bool NoUsePet = false;


    public static PetServerID PetCollectionButtonID;

    public static RefreshStatus homeRefreshNeeded = RefreshStatus.Needed;
    public static bool cashStoreRefreshNeeded = true;
    public static bool coinStoreRefreshNeeded = true;
    public static bool energyStoreRefreshNeeded = true;
    public static bool itemStoreRefreshNeeded = true;
    public static bool itemStorePvPRefreshNeeded = true;
    public static bool msgBoxRefreshNeeded = true;
    public static bool gotchaRefreshNeeded = true;
    public static bool gotchaPandaRefreshNeeded = true;
    public static bool pandaListRefreshNeeded = true;
    public static bool freePandaRefreshNeeded = true;
    public static bool itemCollectionRefreshNeeded = true;
    public static bool loadFrescaEventRefreshNeeded = true;
    
    public static RefreshStatus reviewRefreshNeeded = RefreshStatus.Needed;
    
    public static bool multiItemStoreRefreshNeeded = true;

    public static bool contrankRefreshNeeded = true;


    //==================================================

    public static Hashtable homeReturnData = null;

    /// <summary>
    /// Start value only; GetNewRandomSeed keeps later values in 1 to 31.
    /// </summary>
    public static int randSeed = 30;
    public static int artType = 0;

    public static int PandaType = 0;
    public static int FeverType = 0;

    public static float buttonSizeX = 1.0f;
    public static float buttonSizeY = 1.0f;

    /// <summary>
    /// Scene names; the feed parser either resets this to a lone "RankingList" entry or appends the
    /// current scene before opening a discount scene.
    /// </summary>
    public static List<string> windowQueue = new List<string>();
    public static List<GameObject> popUpQueue = new List<GameObject>();

    public static int lastPlayPoint = 0;
    public static int lastPlayDate = 0;

    public static int cashItemSimpleColor = 0;
    public static int cashItemSpecialBlock = 0;
    public static int cashItemStarX2 = 0;
    public static int cashItemEasyPerfect = 0;
    public static int cashItemEasyFever = 0;
    public static int cashItemLongerFever = 0;
    public static int cashItemLongerPlay = 0;
    public static int cashItemHiddenPet = 0;

    public static int cashItemSimpleColorUsed = 0;
    public static int cashItemSpecialBlockUsed = 0;
    public static int cashItemEasyPerfectUsed = 0;
    public static int cashItemEasyFeverUsed = 0;
    public static int cashItemLongerFeverUsed = 0;
    public static int cashItemLongerPlayUsed = 0;
    public static int cashItemHiddenPetUsed = 0;

    public static int higherRankScore = 99999999;
    public static int myLastRankedScore = 0;

    public static bool BGMusic = true;
    public static bool FXSound = true;
    public static bool DataSave = true;
    public static bool pushNotice = true;
    public static bool obnenixMSG = true;

    public static bool companylogoPassed = false;
    public static bool WeekRank = false;

    public static bool isShopOpen = false;
    public static bool isFirstShopOpen = false;
    public static bool isLoginEventWindow = false;

    public static bool isNeedRestart = false;

    public static string EarlyUnlockPetID = string.Empty;

    public static List<string> SelectedPets = new List<string>();
    public static ArrayList selectedMultiItemIDs = new ArrayList();

    public static bool isPopedUp = false;
    public static bool isPurchasing = false;

    public static bool isAccounChooseWindow = false;
    public static bool isAccounConfirmWindow = false;
    public static bool isAssetBundleDownloadChecking = false;
    public static bool isSyncedWindow = false;
    public static bool isGotchaDoneWindow = false;
    public static bool isNormalPopup = false;
    public static bool isGettingMyFBInfo = false;
    public static bool isLuckyChanceErrorWindow = false;

    ///////////////////////////////////////////////////////

    public static bool isAssetBundleDownloading = false;

    public static int applovinCount = 0;

    public static bool isCoinStoreOnSale = false;
    public static bool isPetGambleOnSale = false;
    public static System.DateTime cashDiscountTimer;
    public static System.DateTime coinDiscountTimer;
    public static System.DateTime pandaDiscountTimer;
    public static System.DateTime petDiscountTimer;
    public static string pandaIDOnSale = string.Empty;
    public static string petIDOnSale = string.Empty;

    public static void GetNewRandomSeed()
    {
        // Random.value runs from 0 to 1 inclusive, so the cast gives 0 to 31; zero becomes 31,
        // e.g. 0.02 * 31 = 0.62 truncates to 0 and is stored as 31.
        randSeed = (int)(Random.value * 31);
        if (randSeed == 0)
            randSeed = 31;
    }

    public enum SaleTimerType
    {
        cash    = 1,
        coin    = 2,
        panda   = 3,
        pet     = 4,
    }

    #region feed platform

    /// <summary>
    /// Pairs the split items 0-1, 2-3 and so on, dropping a trailing odd item, e.g.
    /// "action|Reward|rewardID|7|x" yields action=Reward and rewardID=7. The loading screen goes up
    /// first; this method takes it down only through the reward path's callback.
    /// </summary>
    public static void ParseAdfrescaData(string data)
    {
        LoadingScreenOn();

        string[] split1 = data.Split('|');

        Dictionary<string, string> temp = new Dictionary<string, string>();
        // The i + 1 bound keeps each value inside the array; a key repeated in the string makes
        // Dictionary.Add throw.
        for (int i = 0; i + 1 < split1.Length; i += 2)
        {
            temp.Add(split1[i], split1[i + 1]);
        }

        // Every key a branch reads must be present, since the Dictionary indexer throws
        // KeyNotFoundException for a missing key.
        if (temp["action"] == "Redirect")
        {
            // PetGamble maps to the "PetStore" scene and sets the gotcha auto-show flags; any
            // other page value is loaded as a scene name directly.
            if (temp["page"] == "PetGamble")
            {
                PandaUIButtonGotcha.autoShow = true;
                PandaUIButtonGotcha.autoShowNoCondition = true;
                windowQueue.Clear();
                windowQueue.Add("RankingList");
                Application.LoadLevelAsync("PetStore");
            }
            else
            {
                windowQueue.Clear();
                windowQueue.Add("RankingList");
                Application.LoadLevelAsync(temp["page"]);
            }
        }
        else if (temp["action"] == "Discount")
        {
            // Both spellings are accepted here, while the Redirect branch checks only "PetGamble".
            if (temp["page"] == "PetGamble" || temp["page"] == "petGamble")
            {
                isPetGambleOnSale = true;
            }
            else if (temp["page"] == "BuffPanda")
            {
                pandaDiscountTimer = System.DateTime.UtcNow;
                pandaIDOnSale = temp["pandaID"];
                PandaBox.openedID = temp["pandaID"];
            }
            else if (temp["page"] == "ItemStore")
            {
                petDiscountTimer = System.DateTime.UtcNow;
                petIDOnSale = temp["petID"];
            }
            else if (temp["page"] == "CoinStore")
            {
                // The coin and cash cases append the current scene instead of clearing the queue,
                // load their own discount scene and return before the shared loading code below.
                coinDiscountTimer = System.DateTime.UtcNow;
                windowQueue.Add(Application.loadedLevelName);
                Application.LoadLevelAsync("CoinStoreDiscount");
                return;
            }
            else if (temp["page"] == "CashStore")
            {
                cashDiscountTimer = System.DateTime.UtcNow;
                windowQueue.Add(Application.loadedLevelName);
                Application.LoadLevelAsync("CashStoreDiscount");
                return;
            }

            // Reached by the remaining discount pages; a pet gamble sale opens "ItemStore" rather
            // than "PetStore", and other pages load under their own name.
            if (temp["page"] == "PetGamble" || temp["page"] == "petGamble")
            {
                PandaUIButtonGotcha.autoShow = true;
                PandaUIButtonGotcha.autoShowNoCondition = true;
                windowQueue.Clear();
                windowQueue.Add("RankingList");
                Application.LoadLevelAsync("ItemStore");
            }
            else
            {
                windowQueue.Clear();
                windowQueue.Add("RankingList");
                Application.LoadLevelAsync(temp["page"]);
            }
        }
        else if (temp["action"] == "Reward")
        {
            // Kept in a static so RestAPICallbackServerTime can resend the same reward request
            // after the auth retry.
            rewardID = temp["rewardID"];
            RestAPI.singleton.GetAdfrescaReward(new RestAPIReturnCallback(RestAPICallback), rewardID);
        }
    }
    private static string rewardID;

    /// <summary>
    /// True while one auth retry is under way; cleared only when a response reaches the end of
    /// RestAPICallback.
    /// </summary>
    private static bool failedAuthtryAgain = false;

    private static void RestAPICallback(System.Collections.Hashtable returnData)
    {
        if (returnData != null)
        {
            if (returnData.ContainsKey("status"))
            {
                // The first AUTH reply triggers a server time request whose callback resends the
                // reward request; a second AUTH reply falls through to the error below because the
                // flag is then set.
                if ((int)returnData["status"] == (int)STATUS.AUTH && !failedAuthtryAgain)
                {
                    RestAPI.singleton.GetServerUnixTime(new RestAPIReturnCallback(RestAPICallbackServerTime));
                    failedAuthtryAgain = true;
                    return;
                }
                if ((int)returnData["status"] != (int)STATUS.SUCCESS)
                {
                    // A failed reply leaves the loading screen up and reports through Error with a
                    // "GM114GF:" prefix plus the error code when present.
                    loadingScreen.Error((STATUS)((int)returnData["status"]), string.Format("{0}{1}", "GM114GF:", (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty)));
                    return;
                }
            }
            else
            {
                // A reply with no status, like a null reply, is handled as success: the flag is
                // cleared and the screen hidden.
                Debug.Log("returnData[\"status\"] = null");
            }
        }
        failedAuthtryAgain = false;
        GameManager.LoadingScreenOff();
    }

    private static void RestAPICallbackServerTime(System.Collections.Hashtable returnData)
    {
        if (returnData.ContainsKey("status"))
        {
            if ((int)returnData["status"] != (int)STATUS.SUCCESS)
            {
                loadingScreen.Error((STATUS)((int)returnData["status"]), string.Format("{0}{1}", "GM114GF:", (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty)));
                return;
            }
        }
        else
        {
            Debug.Log("returnData[\"status\"] = null");
        }
        // Resends only when this callback was reached through the auth retry path.
        if (failedAuthtryAgain)
        {
            RestAPI.singleton.GetAdfrescaReward(new RestAPIReturnCallback(RestAPICallback), rewardID);
        }
        return;
    }
    #endregion
}
