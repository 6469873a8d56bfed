/*
 * Runs the ranking screen scene. Awake reads the static tab selector m_IsClanRankTab, routes the
 * play button and creates the pinned row for the local user. Start syncs local user data with the
 * server, or skips that when offline, and then calls RestAPICallback, which calls SetClanUserList,
 * SetTopUserList or SetTotalUserList for the current tab. Each of those starts a coroutine that
 * builds one RankingUserInfo row per entry of an LCSocialPlatform list and appends it to
 * clanUserInfos. Update lays those rows out every frame from a drag-driven scroll offset. The many
 * RestAPI callbacks share one retry scheme: a ClientHackedError sets a per-request flag and
 * fetches server time, and RestAPICallbackServerTime then sends again each request whose flag is
 * still set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using UnityEngine;
using WELROFEN;

/// <summary>
/// MonoBehaviour that controls the ranking scene. Rows are built by coroutines and laid out by
/// Update from the shared clanUserInfos list. Server responses arrive through the private
/// RestAPICallback* methods.
/// </summary>
public class RankingScroll : MonoBehaviour
{
    /// <summary>
    /// Upper bound for the row-building loop of the current tab. SetTopUserList and
    /// SetTotalUserList assign it before they start their coroutines. The two clan-ranking
    /// coroutines assign it from their own lists.
    /// </summary>
    private int numOfFriends;

    /// <summary>
    /// Row template for an ordinary ranking entry. Both clan-ranking coroutines instantiate it for
    /// every user id that does not match one of the two fixed ids checked before it.
    /// </summary>
    public RankingUserInfo userInfoPrefab;
    /// <summary>
    /// Row template for the clan-versus-clan tab. Co_CreateTopRankingList instantiates it and fills
    /// both its master picture and its clan picture.
    /// </summary>
    public RankingUserInfo clanInfoPrefab;
    /// <summary>
    /// Row template for the overall user ranking. Co_CreateTotalRankingList removes its energy
    /// button after filling it.
    /// </summary>
    public RankingUserInfo totalInfoPrefab;
    /// <summary>
    /// Used instead of userInfoPrefab when an entry's user id equals the first fixed id checked in
    /// the clan-ranking loops. Such rows get no button, gift or profile-image setup.
    /// </summary>
    public RankingUserInfo userInfoPrefabFakeMame;
    /// <summary>
    /// Used instead of userInfoPrefab when an entry's user id equals the second fixed id checked in
    /// the clan-ranking loops. It gets the same reduced setup as the other fixed-id row.
    /// </summary>
    public RankingUserInfo userInfoPrefabFakePandaeri;

    public Notice m_NewRankingPrefab;
    public GameObject lastInfoPrefab;

    /// <summary>
    /// Template for the pinned row showing the local user. Awake uses it when the user is not a
    /// clan master.
    /// </summary>
    public RankingUserInfo RankingTopMePrefab;
    /// <summary>
    /// Pinned row for the local user, created in Awake only for the three known tab values. When it
    /// stays null, the creation coroutines skip their top-of-list setup.
    /// </summary>
    private RankingUserInfo RankingTopMe;

    /// <summary>
    /// Button placed after the last row. Update moves it and toggles its collider and renderer.
    /// Several paths destroy it, so every use first checks it through Unity's object-to-bool
    /// conversion.
    /// </summary>
    public PandaUIButtonAddRankingList m_AddRankingList;

    /// <summary>
    /// Pinned-row template used instead of RankingTopMePrefab when the local user is a clan master.
    /// </summary>
    public RankingUserInfo RankingTopBJPrefab;

    public RankingClanWeeklyGoal rankingClanWeeklyGoalPrefab;
    private RankingClanWeeklyGoal rankingClanWeeklyGoal;

    public GameObject m_MessageBadge;

    public GameObject m_Ready;
    public GameObject m_Start;

    public GameObject m_EventBadge;

    public TextMesh m_TextMessageNum;

    public TextMesh TextFriendTapname;
    public TextMesh TextGlobalTapname;

    public Material[] TapTextMaterial;

    public Texture m_MyRankingBar;

    public Font m_FontArita;
    public Material m_FontAritaMaterial;

    //ClanRank
    public GameObject m_ClanRankUserParent;
    //ClanTopRank
    public GameObject m_TopRankUserParent;
    public GameObject m_TopRankTotalUserParent;

    public Transform m_RankingBarUp;

    public GameObject pandaUnlockModalPrefab;
    public GameObject m_PopIcon;

    public PandaUIButtonSkipShopStart m_BtnPlay;

    public GameObject m_NoClan;

    public GameObject m_buttonFBLogin;

    /// <summary>
    /// Every row created on this screen, in list order. The creation coroutines start counting at
    /// its Count, so entries already built are never built twice. Update positions rows by their
    /// index in this list.
    /// </summary>
    private List<RankingUserInfo> clanUserInfos;

    private GameObject lastInfo;

    private string levelName;
    /// <summary>
    /// Set nowhere in this class.
    /// </summary>
    private bool loaded;

    /// <summary>
    /// Set to true when a clan-ranking coroutine finishes building its rows.
    /// </summary>
    private bool m_IsCreateClanUserList = false;
    /// <summary>
    /// Set to true when the clan-versus-clan or total ranking coroutine finishes.
    /// </summary>
    private bool m_IsCreateTopUserList = false;

    /// <summary>
    /// Static, so it survives scene reloads. ChangeTab only reloads the scene, and the value held
    /// at that moment decides which tab Awake and RestAPICallback build.
    /// </summary>
    public static ERANK_TYPE m_IsClanRankTab;
    /// <summary>
    /// Constant alias that names the in-clan ranking value of ERANK_TYPE.
    /// </summary>
    public static class IS_CLAN_RANK_TYPE { public const ERANK_TYPE PANDA = ERANK_TYPE.RankInClan; }

    public GameObject loadingListSign;

    public GameObject FirstLoginCurtain;


    public GameObject buttonDisco;


    public GameObject FBLoginRewardModalPrefab;
    public Notice popupNoticePrefab;
    public ConfirmModal confirmModal;
    /// <summary>
    /// Set in Awake. RestAPICallback and the more-list callbacks call the Set*List methods through
    /// it.
    /// </summary>
    private static RankingScroll instance = null;
    /// <summary>
    /// While true, Update returns at once. Scrolling, inertia and row show/hide all stop.
    /// </summary>
    public bool isStopUpdate = false;

    [SerializeField]
    private TextMesh StillNotTopLankClanText;

    public ErrorNotice alreadyFBLoginNoticePrefab;

    //Auth
    private bool failedAuthtryAgainCachedScore = false;
    /// <summary>
    /// One-shot retry guard shared by the minigame-chance-consume and panda-unlock callbacks.
    /// Success in either one clears it.
    /// </summary>
    protected bool failedAuthtryAgain = false;

    #region Auto Scroll
    private readonly Color onColor = new Color(116, 62, 14);
    private readonly Color offColor = new Color(243, 151, 70); // f3 97 46

    /// <summary>
    /// World-space y of row 0 when the scroll offset is zero. RestAPICallback sets it to 1.0 or 2.0
    /// for the clan and total tabs, depending on clan-master status, and to 4.1 for the
    /// clan-versus-clan tab.
    /// </summary>
    private float topPos_y = 1.5f;

    /// <summary>
    /// Pointer position from the previous frame. Each frame's vertical drag delta is measured
    /// against it.
    /// </summary>
    private Vector3 lastMouseInput;
    /// <summary>
    /// Current scroll offset, subtracted from every row's y. Update keeps it between 5 - rows *
    /// rankBlockHeight and 0, and forces it to 0 when there are two rows or fewer.
    /// </summary>
    private float pageScrolled;
    /// <summary>
    /// Last non-zero per-frame drag delta. After release it is added every frame as inertia and
    /// decays toward zero by 0.03 per frame.
    /// </summary>
    private float lastMouseMovements;
    private bool loadEnd;
    private bool waitingHome;
    #endregion

    public Material BJPictureMat;

    //Auth
    private bool failedAuthtryAgainHome = false;
    private bool failedAuthtryAgainCashItem = false;
    private bool failedAuthtryAgainCoinItem = false;
    private bool failedAuthtryAgainEnergyItem = false;
    private bool failedAuthtryAgainPetList = false;
    private bool failedAuthtryAgainMultiItemList = false;
    private bool failedAuthtryAgainContrank = false;
    private bool failedAuthtryAgainGotchaList = false;
    private bool failedAuthtryAgainGotchaPandaList = false;
    private bool failedAuthtryAgainPandaList = false;
    private bool failedAuthtryAgainFreePanda = false;
    private bool failedAuthtryAgainItemCollection = false;
    private bool failedAuthtryAgainLoadFresca = false;

    public PandaUIButtonPandaList pandaList;
    static private LCRestAPIResultCallback rf;

    /// <summary>
    /// Static flag. When true, Awake may force the in-clan tab. Awake sets it back to true for
    /// users below level 2 and then clears it, so later visits keep whichever tab was last chosen.
    /// </summary>
    private static bool isFirstShow = true;

    /// <summary>
    /// Vertical spacing between row centres, in world units. It is used for layout, for the lower
    /// scroll clamp and for placing the add-list button.
    /// </summary>
    private readonly static float rankBlockHeight = 2.1f;
    /// <summary>
    /// A longer display name is cut to maxUserNameLength - 1 characters plus "...". With 10, the
    /// 12-character name ABCDEFGHIJKL becomes ABCDEFGHI..., which is 12 characters shown.
    /// </summary>
    public int maxUserNameLength = 10;
    #region life cycle
    /// <summary>
    /// y used for a freshly created first row. Update repositions every row on the next frame, so
    /// it only affects the frame in which a row is created.
    /// </summary>
    private float firstRankBlockPosY = 0.15f;


    /// <summary>
    /// Runs before Start. It sets up the Tapjoy plugin, picks the tab, resets game-mode flags,
    /// routes the play button and creates the pinned local-user row for the chosen tab.
    /// </summary>
    private void Awake()
    {
        Debug.Log("Scene : RankingList");

        //TAPJOY APPCONNECT
        TapjoyPlugin.SetCallbackHandler("TapjoyPluginPrefab");

        // Option flags handed to RequestTapjoyConnect together with the app credentials.
        Dictionary<string, object> flags = new Dictionary<string, object>();
        flags.Add("disable_persistent_ids",true);
        flags.Add("disable_advertising_id_check",true);
        flags.Add("enable_logging",true);
        
        Debug.Log("TAPJOY CONNNNNNEEECT");
        TapjoyPlugin.RequestTapjoyConnect("YOUR_TAPJOY_APP_ID","YOUR_TAPJOY_SECRET_KEY",flags);
        // Ties Tapjoy to the id of the local user, so LCSocialPlatform.myUserInfo must already be
        // filled before this scene loads.
        TapjoyPlugin.SetUserID(LCSocialPlatform.myUserInfo.userId);
        TapjoyPlugin.EnableLogging(true);

        // The list loading sign stays hidden until RestAPICallback runs, and it hides the sign
        // again there.
        loadingListSign.renderer.enabled = false;

        // Forces a full collection of every generation and blocks until pending finalizers have
        // run, before this scene starts building rows.
        System.GC.Collect(System.GC.MaxGeneration, GCCollectionMode.Forced);
        System.GC.WaitForPendingFinalizers();

        // The event badge object is removed for the whole life of the scene when event invites are
        // off.
        if (!EventSpecificVariables.EventInviteOn)
            Destroy(m_EventBadge);

        instance = this;

        // Must exist before Update first runs, because Update reads its Count every frame.
        clanUserInfos = new List<RankingUserInfo>();

        m_MessageBadge.active = false;

        // Users below level 2 are treated as first-time viewers, so the server-text check below
        // can send them to the in-clan tab again.
        if (LCSocialPlatform.myUserInfo.level < 2)
            isFirstShow = true;

        try
        {
            // If server text 90002 contains the letter P and this is a first show, the in-clan tab
            // is forced. Any exception from the lookup is swallowed and leaves the tab unchanged.
            if (PandaUITextMesh.GetServerText(90002).Contains("P"))
            {
                if (isFirstShow)
                {
                    m_IsClanRankTab = ERANK_TYPE.RankInClan;
                }
            }
        }
        catch
        {

        }

        isFirstShow = false;

        // The contribution-rank refresh is needed only on the in-clan tab when not sorting by
        // single. Co_CreateRankingListPvP waits until RestAPICallbackContributeRank clears this
        // flag.
        if ((m_IsClanRankTab == ERANK_TYPE.RankInClan) && !PandaUIButtonToggleRank.SortBySingle)
            GameManager.contrankRefreshNeeded = true;
        else
            GameManager.contrankRefreshNeeded = false;

        // Every entry to this scene starts from normal play mode: no skipped shop, the Ready
        // graphic shown and all fever and fixed-mode flags off.
        m_BtnPlay.m_IsSkipShop = false;
        m_Ready.active = true;
        m_Start.active = false;
        GameManager.isFeverGameMode = false;
        GameManager.isFixedFeverGameMode = false;
        GameManager.isFixedDiscoFeverGameMode = false;
        GameManager.isFixedGameMode = false;
        // When the shop is open, the play button keeps its existing scene target. Otherwise a user
        // with zero exp is sent to the Tutorial scene with IsTutorial set, and everyone else goes
        // to ItemStore.
        if (GameManager.isShopOpen)
        {
            m_Ready.active = true;
            m_Start.active = false;
            GameManager.IsTutorial = false;
            GameManager.isFeverGameMode = false;
            GameManager.isFixedFeverGameMode = false;
            GameManager.isFixedDiscoFeverGameMode = false;
            GameManager.isFixedGameMode = false;
        }
        else
        {
            m_Ready.active = true;
            m_Start.active = false;

            if (LCSocialPlatform.myUserInfo.exp == 0)
            {
                m_BtnPlay.m_IsSkipShop = false;
                m_BtnPlay.sceneName = "Tutorial";
                GameManager.IsTutorial = true;
                GameManager.isFeverGameMode = false;
                GameManager.isFixedFeverGameMode = false;
                GameManager.isFixedDiscoFeverGameMode = false;
                GameManager.isFixedGameMode = false;
            }
            else
            {
                m_BtnPlay.m_IsSkipShop = false;
                m_BtnPlay.sceneName = "ItemStore";
                GameManager.IsTutorial = false;
                GameManager.isFeverGameMode = false;
                GameManager.isFixedFeverGameMode = false;
                GameManager.isFixedDiscoFeverGameMode = false;
                GameManager.isFixedGameMode = false;
            }
        }

        // Set-up for the in-clan tab. The Facebook login button shows only when logged out, and
        // then the add-list button is destroyed. When logged in with more than 50 friends, the
        // add-list button is enabled.
        if (m_IsClanRankTab == ERANK_TYPE.RankInClan)
        {
            if (LCFacebook.isLogin == false)
            {
                m_buttonFBLogin.gameObject.SetActive(true);
                List<GameObject> buttons = new List<GameObject>();
                buttons.Add(m_buttonFBLogin);

                if (m_AddRankingList)
                    Destroy(m_AddRankingList.gameObject);
            }
            else
            {
                m_buttonFBLogin.gameObject.SetActive(false);

                if (LCSocialPlatform.friendList.Count > 50 && m_AddRankingList)
                {
                    m_AddRankingList.gameObject.collider.enabled = true;
                    m_AddRankingList.gameObject.renderer.enabled = true;
                }
            }

            // Clan masters get a shorter top bar, scaled to y 0.49, and the BJ variant of the
            // pinned row. Others get the plain pinned row.
            if (LCSocialPlatform.myUserInfo.isClanMaster)
            {
                m_RankingBarUp.localScale = new Vector3(m_RankingBarUp.localScale.x, 0.49f, 1);

                RankingTopMe = (RankingUserInfo)Instantiate(RankingTopBJPrefab);
            }
            else
                RankingTopMe = (RankingUserInfo)Instantiate(RankingTopMePrefab);

            // The clan tab label gets TapTextMaterial[0] and the other label gets [1]. The branch
            // below swaps them for the other tabs.
            TextFriendTapname.renderer.material = TapTextMaterial[0];
            TextGlobalTapname.renderer.material = TapTextMaterial[1];

            Debug.Log("Friend Tap");
        }
        else if (((m_IsClanRankTab == ERANK_TYPE.ClanRank) || (m_IsClanRankTab == ERANK_TYPE.RankInTotal)))
        {
            if (m_AddRankingList)
                Destroy(m_AddRankingList.gameObject);

            m_buttonFBLogin.gameObject.SetActive(false);

            if (LCSocialPlatform.myUserInfo.isClanMaster)
            {
                m_RankingBarUp.localScale = new Vector3(m_RankingBarUp.localScale.x, 0.49f, 1);

                RankingTopMe = (RankingUserInfo)Instantiate(RankingTopBJPrefab);
            }
            else
                RankingTopMe = (RankingUserInfo)Instantiate(RankingTopMePrefab);

            TextFriendTapname.renderer.material = TapTextMaterial[1];
            TextGlobalTapname.renderer.material = TapTextMaterial[0];

            Debug.Log("Global Tap");
        }
    }

    // Use this for initialization
    private void Start()
    {
        // Start frees assets left from the previous scene, fetches store product details and
        // preloads an interstitial. It then checks panda unlocks, arranges local data, saves it,
        // and either syncs with the server or builds the list at once when offline.
        Resources.UnloadUnusedAssets();

        LCPrime31IABManager.GetProductDetail();

        AppLovin.PreloadInterstitial();

        // The unlock modal prefab is registered only when both tutorials are done and
        // gameCompleteCount is not 4, or at level 3 with the character tutorial done. The unlock
        // check runs in both branches.
        if ((LCSocialPlatform.myUserInfo.isCharacterTutorialDone && LCSocialPlatform.myUserInfo.isPetTutorialDone && LCSocialPlatform.myUserInfo.gameCompleteCount != 4)
            || (LCSocialPlatform.myUserInfo.level == 3 && LCSocialPlatform.myUserInfo.isCharacterTutorialDone))
        {
            Debug.Log("UNLOCK IF IN");
            DiscoPandaGamePlatform.SetPandaUnlockModal(pandaUnlockModalPrefab);
            DiscoPandaGamePlatform.CheckPandaMissionUnlockedPreviously();
        }
        else
        {
            DiscoPandaGamePlatform.CheckPandaMissionUnlockedPreviously();
        }

        // At level 1 the first-login curtain shows and the Disco button moves to z -13. Otherwise
        // the curtain hides and the button sits at z -9.
        if (LCSocialPlatform.myUserInfo.level == 1)
        {
            FirstLoginCurtain.SetActive(true);

            Vector3 tempPos = buttonDisco.transform.position;
            buttonDisco.transform.position = new Vector3(tempPos.x, tempPos.y, -13);
        }
        else
        {
            FirstLoginCurtain.SetActive(false);

            Vector3 tempPos = buttonDisco.transform.position;
            buttonDisco.transform.position = new Vector3(tempPos.x, tempPos.y, -9);
        }

        if (GameManager.WeekRank)
        {
            Debug.Log("weekRank");
            GameManager.WeekRank = false;
        }

        levelName = Application.loadedLevelName;

        // Clears the refresh flags on entry. Only the multi-item list is requested here, and its
        // callback clears multiItemStoreRefreshNeeded.
        GameManager.homeRefreshNeeded = RefreshStatus.NotNeeded;
        GameManager.reviewRefreshNeeded = RefreshStatus.NotNeeded;
        GameManager.cashStoreRefreshNeeded = false;
        RestAPI.singleton.GetMultiItemList(RestAPICallbackMultiItemList);
        GameManager.coinStoreRefreshNeeded = false;
        GameManager.energyStoreRefreshNeeded = false;
        GameManager.itemStoreRefreshNeeded = false;
        GameManager.msgBoxRefreshNeeded = false;
        GameManager.freePandaRefreshNeeded = false;
        GameManager.gotchaRefreshNeeded = false;
        GameManager.pandaListRefreshNeeded = false;

        IXNEBEX.UserManager.ArrangeUserFromLevel();
        IXNEBEX.PandaManager.ArrangeAllPandaFromLevel(LCSocialPlatform.myUserInfo.level);
        IXNEBEX.PetManager.ArrangeAllPetFromLevel();
        // Turns off the global loading screen and every LoadingScreen object found in the scene,
        // so none stays over the ranking list.
        GameManager.LoadingScreenOff();
        LoadingScreen[] screens = FindObjectsOfType<LoadingScreen>();
        if (screens != null)
        {
            for (int i = 0; i < screens.Length; i++)
                screens[i].ScreenOff();
        }


        IXNEBEX.DataIOManager.SaveUserAll();

        // When online, a loading screen goes up and local changes are synced first. Both the
        // success callback and every failure except TryAgain save again and call
        // RestAPICallback(null) to build the list. The Home request only lowers the loading
        // screen.
        if (LCRestAPI.connectionType != LCRestAPIConnectionType.Disconnect)
        {
            GameManager.LoadingScreenOn(-20f);

            IXNEBEX.Server.CheckSyncedAndSend(
                () =>
                {
                    // 만약 Resync를 요청할 경우 정보를 저장한 이후 다시 불러오기 요청
                    IXNEBEX.DataIOManager.SaveUserAll();
                    RestAPICallback(null);
                },
                (LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable) =>
                {
                    // A TryAgain result does not build the list at this point.
                    if (returnType != LCRestAPIResultType.TryAgain)
                    {
                        IXNEBEX.DataIOManager.SaveUserAll();
                        RestAPICallback(null);
                    }
                    
                }
            );

            IXNEBEX.Server.Request.User.Home(
                (LCRestAPIResultType returnType,
                    WWW www,
                    string returnString,
                    Hashtable returnTable) =>
                {
                    GameManager.LoadingScreenOff();
                }
            );
        }
        else
        {
            // When offline, the list is built straight from cached LCSocialPlatform data.
            RestAPICallback(null);
        }

        // Sends a Flurry event for this page with the user's level and id.
        Dictionary<string, string> goParm = new Dictionary<string, string>();
        goParm.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
        goParm.Add("UserID", LCSocialPlatform.myUserInfo.userId);
        LCFlurry.LogFlurryWithParameters("Scene_RankPage", false, goParm);

        // Records that the ranking page has been shown at least once on this device.
        if (!PlayerPrefs.HasKey("Tranking_FirstLogin"))
        {
            PlayerPrefs.SetInt("Tranking_FirstLogin", 1);
        }
    }

    private void UploadLastResult()
    {
        // Sends the cached game result. RestAPICallbackResultCached reloads this scene once the
        // upload succeeds.
        RestAPI.singleton.SendGameResultCached(RestAPICallbackResultCached);
    }

    private void SendUnlock()
    {
        // Sends the panda id cached under UnlockPandaCache. An empty string is sent when the key
        // is absent. The response goes to RestAPICallbackPandaUnlock.
        RestAPI.singleton.PandaUnlock(RestAPICallbackPandaUnlock, PlayerPrefs.GetString("UnlockPandaCache", string.Empty), false, false);
    }

    private void MinigameChanceConsume()
    {
        RestAPI.singleton.MinigameChanceConsume(RestAPICallbackMinigameChanceConsume);
    }

    /// <summary>
    /// Prepares a disco-fever minigame run. It zeroes every cash item counter, sets fever and
    /// disco-fever mode on, deactivates the current panda, picks the minigame target panda, queues
    /// this scene for the return trip and loads the minigame scene.
    /// </summary>
    private void RestartMiniGame()
    {
        GameManager.cashItemSimpleColor = 0;
        GameManager.cashItemSimpleColorUsed = 0;
        GameManager.cashItemStarX2 = 0;
        GameManager.cashItemSpecialBlock = 0;
        GameManager.cashItemSpecialBlockUsed = 0;
        GameManager.cashItemEasyPerfect = 0;
        GameManager.cashItemEasyPerfectUsed = 0;
        GameManager.cashItemEasyFever = 0;
        GameManager.cashItemEasyFeverUsed = 0;
        GameManager.cashItemLongerFever = 0;
        GameManager.cashItemLongerFeverUsed = 0;
        GameManager.cashItemLongerPlay = 0;
        GameManager.cashItemLongerPlayUsed = 0;
        GameManager.isFeverGameMode = true;
        GameManager.isFixedFeverGameMode = false;
        GameManager.isFixedDiscoFeverGameMode = true;

        #region save ac panda
        // Remembers the active panda's id in savePandaIDInFeverMode and deactivates it and its
        // base panda for the run. The base lookup parses the id with int.Parse, which throws on a
        // non-numeric id.
        PANDAINFO activePandaInfo = PandaChecker.GetActivePandainfo(true);
        if (activePandaInfo != null && (activePandaInfo.activated == true))
        {
            GameManager.savePandaIDInFeverMode = activePandaInfo.id;
            activePandaInfo.activated = false;
            PANDAINFO basePanda = PandaChecker.GetBasePandaInfoFromSkinID(int.Parse(activePandaInfo.id));
            if (basePanda != null) { basePanda.activated = false; }
        }
        #endregion

        #region find minigame panda
        // Looks for the minigame_perfect panda whose id was stored under MiniGameChancePandaID.
        // The loop does not break, so the last match wins, and with no match the target fields
        // keep their earlier values.
        string minigamePandaId = PlayerPrefs.GetString("MiniGameChancePandaID", string.Empty);
        for (int i = 0; i < DiscoPandaGamePlatform.PandaList.Count; i++)
        {
            if (DiscoPandaGamePlatform.PandaList[i].missionType == "minigame_perfect" && DiscoPandaGamePlatform.PandaList[i].id == minigamePandaId)
            {
                GameManager.targetPandaIDInFeverMode = DiscoPandaGamePlatform.PandaList[i].id;
                GameManager.targetCountInFeverMode = DiscoPandaGamePlatform.PandaList[i].missionCount;
            }
        }
        #endregion

        GameManager.lastCountInFeverMode = 0;
        // Sets the MiniGameChanceCache preference to 1 and pushes this scene's name onto
        // windowQueue before leaving.
        PlayerPrefs.SetInt("MiniGameChanceCache", 1);
        GameManager.windowQueue.Add(Application.loadedLevelName);
        Application.LoadLevel("GameSceneMinigame");
    }

    /// <summary>
    /// On the first ClientHackedError it requests server time, and RestAPICallbackServerTime
    /// resends the result because failedAuthtryAgainCachedScore is set. Any other non-OK status
    /// shows an RS050GSC error. A missing status counts as success, which marks home and item store
    /// for refresh and reloads this scene.
    /// </summary>
    private void RestAPICallbackResultCached(Hashtable returnData)
    {
        if (returnData.ContainsKey("status"))
        {
            if ((STATUS)returnData["status"] == STATUS.ClientHackedError && !failedAuthtryAgainCachedScore)
            {
                RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
                failedAuthtryAgainCachedScore = true;
                return;
            }
            else if ((STATUS)returnData["status"] != STATUS.OK)
            {
                GameManager.loadingScreen.Error((STATUS)returnData["status"], new Vector3(0, 0, -2), "RS050GSC:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
                return;
            }
        }
        else
        {
            Debug.Log("returnData[\"status\"] = null");
        }

        GameManager.homeRefreshNeeded = RefreshStatus.Needed;
        GameManager.itemStoreRefreshNeeded = true;
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// On the first ClientHackedError it fetches server time through a callback that retries the
    /// consume. Any other failure returns silently. Success, or a missing status, clears the shared
    /// failedAuthtryAgain guard.
    /// </summary>
    private void RestAPICallbackMinigameChanceConsume(Hashtable returnData)
    {
        if (returnData.ContainsKey("status"))
        {
            if ((STATUS)returnData["status"] == STATUS.ClientHackedError && !failedAuthtryAgain)
            {
                RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTimeMinigameChanceConsume);
                failedAuthtryAgain = true;
                return;
            }
            else if ((STATUS)returnData["status"] != STATUS.OK)
            {
                return;
            }
        }
        else
        {
            Debug.Log("returnData[\"status\"] = null");
        }
        failedAuthtryAgain = false;
    }

    private void RestAPICallbackServerTimeMinigameChanceConsume(Hashtable returnData)
    {
        // A failed time request ends the retry silently. A missing status is treated as OK and the
        // consume is sent again.
        if (returnData.ContainsKey("status") && (STATUS)returnData["status"] != STATUS.OK)
            return;

        RestAPI.singleton.MinigameChanceConsume(RestAPICallbackMinigameChanceConsume);
    }

    /// <summary>
    /// Handles the panda unlock. On success it replaces the PandaList entry with the same id by the
    /// returned PANDAINFO, clears the retry guard and the cached unlock id, and sets up the
    /// minigame result scene.
    /// </summary>
    private void RestAPICallbackPandaUnlock(Hashtable returnData)
    {
        if (returnData.ContainsKey("status"))
        {
            if ((STATUS)returnData["status"] == STATUS.ClientHackedError && !failedAuthtryAgain)
            {
                RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime2Unlock);
                failedAuthtryAgain = true;
                return;
            }
            else if ((STATUS)returnData["status"] != STATUS.OK)
            {
                GameManager.loadingScreen.Error((STATUS)returnData["status"], "RS051PU:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
                return;
            }
        }
        else
        {
            Debug.Log("returnData[\"status\"] = null");
        }
        // The returned pandaInfo replaces the entry in place. Only the first entry with a matching
        // id changes.
        PANDAINFO p = (PANDAINFO)returnData["pandaInfo"];
        for (int i = 0; i < DiscoPandaGamePlatform.PandaList.Count; i++)
        {
            if (DiscoPandaGamePlatform.PandaList[i].id == p.id)
            {
                DiscoPandaGamePlatform.PandaList[i] = p;
                break;
            }
        }

        failedAuthtryAgain = false;
        PlayerPrefs.DeleteKey("UnlockPandaCache");

        GameManager.LoadingScreenOn(-25f);
        // Sets the fever target from minigame_perfect pandas, and the last one in the list wins.
        // Both lastCount and targetCount get its missionCount, so the result scene starts at the
        // full count.
        for (int j = 0; j < DiscoPandaGamePlatform.PandaList.Count; j++)
        {
            if (DiscoPandaGamePlatform.PandaList[j].missionType == "minigame_perfect")
            {
                GameManager.targetPandaIDInFeverMode = DiscoPandaGamePlatform.PandaList[j].id;
                GameManager.lastCountInFeverMode = DiscoPandaGamePlatform.PandaList[j].missionCount;
                GameManager.targetCountInFeverMode = DiscoPandaGamePlatform.PandaList[j].missionCount;
            }
        }

        // EmptyLoading reads the static LoadLevelName to know which scene to load after it.
        EmptyLoading.LoadLevelName = "MiniGameResult";
        Application.LoadLevel("EmptyLoading");
    }

    /// <summary>
    /// Second step of the unlock retry. A non-OK status shows an RS051PU error. Otherwise the
    /// unlock is sent again with GameManager.targetPandaIDInFeverMode as the panda id, not with the
    /// cached preference.
    /// </summary>
    private void RestAPICallbackServerTime2Unlock(Hashtable returnData)
    {
        if (returnData.ContainsKey("status"))
        {
            if ((STATUS)returnData["status"] != STATUS.OK)
            {
                GameManager.loadingScreen.Error((STATUS)returnData["status"], "RS051PU:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
                return;
            }
        }
        else
        {
            Debug.Log("returnData[\"status\"] = null");
        }

        RestAPI.singleton.PandaUnlock(RestAPICallbackPandaUnlock, GameManager.targetPandaIDInFeverMode, false, false);
    }

    /// <summary>
    /// Per-frame drag scrolling with inertia. It updates pageScrolled from the pointer, clamps it,
    /// moves and clips every row, shows only rows inside the visible band, and places the add-list
    /// button after the last row.
    /// </summary>
    void Update()
    {
        if (isStopUpdate == true)
            return;
        
        float movementDelta = 0.0f;
        // On press it records the start position and cancels inertia, so a tap stops a list that
        // is still gliding.
        if (Input.GetMouseButtonDown(0))
        {
            lastMouseInput = Input.mousePosition;
            lastMouseMovements = 0;
        }
        else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
        {
            Vector3 newMousePos = Input.mousePosition;
            // The delta is scaled by 0.02 world units per pixel. Moving the pointer up 50 pixels
            // gives (y - (y + 50)) * 0.02 = -1.0, which lowers pageScrolled and moves the rows up
            // with the finger.
            movementDelta = (lastMouseInput.y - newMousePos.y) * 0.02f;
            lastMouseInput = newMousePos;

            if (movementDelta != 0)
            {
                lastMouseMovements = movementDelta;
            }
        }

        // While held, or in the release frame, the live delta is applied. Otherwise the stored
        // inertia delta is added each frame.
        if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
        {
            pageScrolled += movementDelta;
        }
        else
        {
            pageScrolled += lastMouseMovements;
        }

        // Offsets above zero are cut back to zero, so the list cannot be pulled below its starting
        // position.
        if (pageScrolled > 0)
        {
            pageScrolled = 0f;
        }

        if (clanUserInfos.Count > 2)
        {
            // Lower clamp. With 10 rows the limit is 5 - 10 * 2.1 = -16, so pageScrolled stays
            // within -16 to 0. With 2 rows or fewer the list cannot scroll.
            if (pageScrolled < 5 - clanUserInfos.Count * rankBlockHeight)
            {
                pageScrolled = 5 - clanUserInfos.Count * rankBlockHeight;
            }
        }
        else
        {
            pageScrolled = 0;
        }

        // No decay while the button is held. After release, inertia shrinks by 0.03 per frame
        // toward zero without crossing it, so 0.3 runs out after 10 frames whatever the frame
        // rate.
        if (Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0))
        {

        }
        else if (lastMouseMovements > 0)
        {
            lastMouseMovements -= 0.03f;
            if (lastMouseMovements < 0)
            {
                lastMouseMovements = 0;
            }
        }
        else if (lastMouseMovements < 0)
        {
            lastMouseMovements += 0.03f;
            if (lastMouseMovements > 0)
            {
                lastMouseMovements = 0;
            }
        }

        int i = 0;
        float rowY = 0;
        for (i = 0; i < clanUserInfos.Count; i++)
        {
            // Row i sits at topPos_y - i * rankBlockHeight - pageScrolled and is drawn 1 unit
            // lower at z -1.5. With topPos_y 2 and pageScrolled -4.2, row 3 gets rowY 2 - 6.3 +
            // 4.2 = -0.1.
            rowY = topPos_y - i * rankBlockHeight - pageScrolled;

            clanUserInfos[i].transform.position = new Vector3(0, rowY - 1, -1.5f);

            for (int j = 0; j < clanUserInfos[i].transform.childCount; j++)
            {
                // Sets the shader clip bounds _TopBound 2 and _DownBound -6 on each child's
                // material. Children without a renderer throw, and the empty catch skips them.
                try {
                    clanUserInfos[i].transform.GetChild(j).renderer.material.SetFloat("_TopBound", 2f);                    
                    clanUserInfos[i].transform.GetChild(j).renderer.material.SetFloat("_DownBound", -6f);                    
                }
                catch{}
                
                // The right clip bound is 2 on the in-clan tab and 3.5 on the total tab. The
                // clan-versus-clan tab leaves the material's own value.
                try {
                    if (m_IsClanRankTab == ERANK_TYPE.RankInClan)
                        clanUserInfos[i].transform.GetChild(j).renderer.material.SetFloat("_RightBound", 2f);
                    else if (m_IsClanRankTab == ERANK_TYPE.RankInTotal)
                        clanUserInfos[i].transform.GetChild(j).renderer.material.SetFloat("_RightBound", 3.5f);
                } catch {}
            }

            // Rows whose rowY falls outside -7.0 to 5.7 are deactivated with their children. Rows
            // inside are activated again, which is also how freshly built inactive rows first
            // appear.
            if (rowY > 5.7f || rowY < -7.0f) 
            {
                clanUserInfos[i].gameObject.SetActiveRecursively(false);
            }
            else
            {
                clanUserInfos[i].gameObject.SetActiveRecursively(true);
            }
        }

        // After the loop, i equals the row count, so this is the slot just after the last row,
        // raised by 0.1. With 10 rows, topPos_y 2 and no scroll it is 2 - 0.1 - 21 = -19.1, which
        // is out of view.
        rowY = topPos_y - 0.1f - i * rankBlockHeight - pageScrolled;

        if (m_AddRankingList) 
        {
            m_AddRankingList.transform.position = new Vector3(0, rowY, m_AddRankingList.transform.position.z);

            // The add-list button is clickable and drawn only while its y is within -6.0 to 6.7.
            if (rowY > 6.7f || rowY < -6.0f) 
            {
                if (m_AddRankingList)
                {
                    m_AddRankingList.gameObject.collider.enabled = false;
                    m_AddRankingList.gameObject.renderer.enabled = false;
                }
            }                
            else 
            {
                if (m_AddRankingList)
                {
                    m_AddRankingList.gameObject.collider.enabled = true;
                    m_AddRankingList.gameObject.renderer.enabled = true;
                }
            }
        }
    }
    #endregion

    #region Rank Callback

    /// <summary>
    /// Builds in-clan rows from LCSocialPlatform.RankingList, starting after the rows already in
    /// clanUserInfos. It first fills the pinned local-user row from myUserInfo.
    /// </summary>
    private IEnumerator Co_CreateRankingList()
    {
        numOfFriends = LCSocialPlatform.RankingList.Count;
        int i = clanUserInfos.Count;
    
        if (RankingTopMe != null)
        {
            // The pinned row shows rank 0 until it is known. It changes to 1 if the user has a
            // positive high score, and to the user's real position when the loop below finds them.
            RankingTopMe.SetRanking(0);
            RankingTopMe.SetPet(LCSocialPlatform.myUserInfo.bestItemLog);
            RankingTopMe.SetPanda(LCSocialPlatform.myUserInfo.bestPandaLog);
            RankingTopMe.SetBadge(LCSocialPlatform.myUserInfo.badgeAssetName);

            // A name containing D_ anywhere loses its first character and gets the GUEST prefix,
            // so D_123 is shown as GUEST_123.
            if (LCSocialPlatform.myUserInfo.userName.Contains("D_")) RankingTopMe.username.text = "GUEST" + LCSocialPlatform.myUserInfo.userName.Remove(0, 1);
            else RankingTopMe.username.text = LCSocialPlatform.myUserInfo.userName;
            if (RankingTopMe.username.text.Length > maxUserNameLength)
            {
                RankingTopMe.username.text = RankingTopMe.username.text.Remove(maxUserNameLength - 1);
                RankingTopMe.username.text = RankingTopMe.username.text + "...";
            }

            RankingTopMe.id = LCSocialPlatform.myUserInfo.userId;
            // A high score of zero or below shows text 2143 in place of a number.
            if (LCSocialPlatform.myUserInfo.highScore <= 0)
            {
                RankingTopMe.score.text = PandaUITextMesh.GetText(2143);
                RankingTopMe.scoreText.text = PandaUITextMesh.GetText(2143);
            }
            else
            {
                RankingTopMe.SetRanking(1);
                // The format adds thousands separators, so 1234567 becomes 1,234,567 and 0 becomes
                // 0.
                RankingTopMe.score.text = string.Format("{0:###,###,##0}", LCSocialPlatform.myUserInfo.highScore);
                RankingTopMe.scoreText.text = string.Format("{0:###,###,##0}", LCSocialPlatform.myUserInfo.highScore);
            }

            LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, RankingTopMe.pictureGIF, LCSocialPlatform.myUserInfo.profileUrl);
        }

        // One row per remaining entry. numOfFriends was set just above from RankingList.Count.
        while (i < numOfFriends)
        {
            RankingUserInfo userInfo = null;
            if (LCSocialPlatform.RankingList[i].userId == "89370524253473969")
                userInfo = (RankingUserInfo)Instantiate(userInfoPrefabFakeMame);
            else if (LCSocialPlatform.RankingList[i].userId == "89527447580887680")
                userInfo = (RankingUserInfo)Instantiate(userInfoPrefabFakePandaeri);
            else
            {
                userInfo = (RankingUserInfo)Instantiate(userInfoPrefab);

                // Ordinary rows pass their entry and list index to their button.
                userInfo.button.userInfo = LCSocialPlatform.RankingList[i];
                userInfo.button.friendNumber = i;

                // Entries that can receive a push get gift state from canGift. Otherwise
                // CanPushObnenix is called with the false push value.
                if (LCSocialPlatform.RankingList[i].canPushObnenix)
                    userInfo.CanGift(LCSocialPlatform.RankingList[i].canGift);
                else
                    userInfo.CanPushObnenix(LCSocialPlatform.RankingList[i].canPushObnenix);

                // The entry whose user id equals the local user's clanID is the clan master. It
                // gets the BJ picture material, and that texture is set on the GIF picture too.
                if (LCSocialPlatform.myUserInfo.clanID == LCSocialPlatform.RankingList[i].userId)
                {
                    userInfo.picture.renderer.material = BJPictureMat;
                    userInfo.pictureGIF._gifInStreamingAssets = BJPictureMat.mainTexture as Texture2D;
                }

                LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, userInfo.pictureGIF, LCSocialPlatform.RankingList[i].profileUrl);
            }


            // Initial placement only. Update moves every row from its index on the next frame.
            if (i == 0)
            {
                userInfo.transform.position = new Vector3(0f, firstRankBlockPosY - i * rankBlockHeight, -1f);
            }
            else
            {
                userInfo.transform.position = new Vector3(0f, firstRankBlockPosY - clanUserInfos[i - 1].transform.position.y + rankBlockHeight, -1f);
            }

            // Rank follows list position, so index 0 shows rank 1.
            userInfo.SetRanking(i + 1);
            userInfo.SetPet(LCSocialPlatform.RankingList[i].bestItemLog);
            userInfo.SetPanda(LCSocialPlatform.RankingList[i].bestPandaLog);
            userInfo.SetBadge(LCSocialPlatform.RankingList[i].badgeAssetName);

            if (LCSocialPlatform.RankingList[i].userName.Contains("D_")) userInfo.username.text = "GUEST" + LCSocialPlatform.RankingList[i].userName.Remove(0, 1);
            else userInfo.username.text = LCSocialPlatform.RankingList[i].userName;
            if (userInfo.username.text.Length > maxUserNameLength)
            {
                userInfo.username.text = userInfo.username.text.Remove(maxUserNameLength - 1);
                userInfo.username.text = userInfo.username.text + "...";
            }

            userInfo.id = LCSocialPlatform.RankingList[i].userId;
            userInfo.SetContributeScore();

            // The local user's own row moves the pinned row to the same rank. It shows text 2143
            // for a score of zero or below, hides the row button and shows the me icon.
            if (LCSocialPlatform.myUserInfo.userId == LCSocialPlatform.RankingList[i].userId)
            {
                RankingTopMe.SetRanking(i + 1);
                if (LCSocialPlatform.RankingList[i].score <= 0)
                {
                    userInfo.score.text = PandaUITextMesh.GetText(2143);
                    userInfo.scoreText.text = PandaUITextMesh.GetText(2143);
                }
                else
                {
                    userInfo.scoreText.text = string.Format("{0:###,###,##0}", LCSocialPlatform.RankingList[i].score);
                    userInfo.score.text = string.Format("{0:###,###,##0}", LCSocialPlatform.RankingList[i].score);
                }

                if (userInfo.button != null)
                    userInfo.button.gameObject.renderer.enabled = false;

                userInfo.meIcon.renderer.enabled = true;
            }
            else
            {
                // Other users with a score of zero or below show text 2144 in place of the number.
                // The BJ icon shows only on the clan master's row.
                if (LCSocialPlatform.RankingList[i].score <= 0)
                {
                    userInfo.score.text = PandaUITextMesh.GetText(2144);
                    userInfo.scoreText.text = PandaUITextMesh.GetText(2144);
                }
                else
                {
                    userInfo.scoreText.text = string.Format("{0:###,###,##0}", LCSocialPlatform.RankingList[i].score);
                    userInfo.score.text = string.Format("{0:###,###,##0}", LCSocialPlatform.RankingList[i].score);
                }

                userInfo.meIcon.renderer.enabled = false;

                if (LCSocialPlatform.myUserInfo.clanID != LCSocialPlatform.RankingList[i].userId)
                    userInfo.bjIcon.renderer.enabled = false;
                else
                    userInfo.bjIcon.renderer.enabled = true;
            }
            // Rows start inactive. Update activates only those inside the visible band.
            userInfo.gameObject.SetActiveRecursively(false);
            clanUserInfos.Add(userInfo);

            // Pauses for a frame after every 25th row (indexes 25, 50 and so on), spreading the
            // instantiation of long lists over several frames.
            if (i > 0 && (i % 25) == 0)
                yield return null;

            i++;
        }

        if (m_AddRankingList)
        {
            // The add-list button is offered only when the list has at least 50 entries.
            if (numOfFriends < 50)
            {
                m_AddRankingList.gameObject.collider.enabled = false;
                m_AddRankingList.gameObject.renderer.enabled = false;
            }
            else
            {
                m_AddRankingList.gameObject.collider.enabled = true;
                m_AddRankingList.gameObject.renderer.enabled = true;
            }
        }

        if (m_AddRankingList)
            m_AddRankingList.transform.position = new Vector3(0, firstRankBlockPosY - (i * rankBlockHeight), m_AddRankingList.transform.position.z);

        m_IsCreateClanUserList = true;
        yield return null;
    }

    // 공헌도 랭킹 추가
    private bool WaitingForPvPData()
    {
        // Returns true only on the in-clan tab, when not sorting by single and while the
        // contribution-rank refresh is still pending.
        if (m_IsClanRankTab != ERANK_TYPE.RankInClan) // 클랜
            return false;

        if(PandaUIButtonToggleRank.SortBySingle) // 싱글
            return false;

        return GameManager.contrankRefreshNeeded;
    }

    /// <summary>
    /// Builds in-clan rows ranked by contribution, from LCSocialPlatform.contributeRankList. It
    /// first waits for the contribution-rank response, then fills rows much like
    /// Co_CreateRankingList but with this list's fields.
    /// </summary>
    private IEnumerator Co_CreateRankingListPvP()
    {
        // Polls once per frame until RestAPICallbackContributeRank clears contrankRefreshNeeded.
        // That happens whether or not the response held a rank, so a failed request still lets
        // this coroutine continue.
        while (GameManager.contrankRefreshNeeded)
        {
            yield return null;
        }

        numOfFriends = LCSocialPlatform.contributeRankList.Count;
        int i = clanUserInfos.Count;

        if (RankingTopMe != null)
        {
            RankingTopMe.SetRanking(0);
            RankingTopMe.SetPet(LCSocialPlatform.myUserInfo.bestItemLog);
            RankingTopMe.SetPanda(LCSocialPlatform.myUserInfo.bestPandaLog);
            RankingTopMe.SetBadge(LCSocialPlatform.myUserInfo.badgeAssetName);

            if (LCSocialPlatform.myUserInfo.userName.Contains("D_")) RankingTopMe.username.text = "GUEST" + LCSocialPlatform.myUserInfo.userName.Remove(0, 1);
            else RankingTopMe.username.text = LCSocialPlatform.myUserInfo.userName;
            if (RankingTopMe.username.text.Length > maxUserNameLength)
            {
                RankingTopMe.username.text = RankingTopMe.username.text.Remove(maxUserNameLength - 1);
                RankingTopMe.username.text = RankingTopMe.username.text + "...";
            }

            RankingTopMe.id = LCSocialPlatform.myUserInfo.userId;

            // On this tab the pinned row shows a contribution score and not a high score.
            RankingTopMe.SetContributeScore();

            LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, RankingTopMe.pictureGIF, LCSocialPlatform.myUserInfo.profileUrl);
        }

        while (i < numOfFriends)
        {
            RankingUserInfo userInfo = null;
            if (LCSocialPlatform.contributeRankList[i].id == "89370524253473969")
                userInfo = (RankingUserInfo)Instantiate(userInfoPrefabFakeMame);
            else if (LCSocialPlatform.contributeRankList[i].id == "89527447580887680")
                userInfo = (RankingUserInfo)Instantiate(userInfoPrefabFakePandaeri);
            else
            {
                userInfo = (RankingUserInfo)Instantiate(userInfoPrefab);                
                // Unlike the other clan coroutine, the row button gets only the list index here,
                // not the entry itself.
                userInfo.button.friendNumber = i;

                // Same gift and push choice as the other clan list, using the Push and CanGift
                // fields.
                if (LCSocialPlatform.contributeRankList[i].Push)
                    userInfo.CanGift(LCSocialPlatform.contributeRankList[i].CanGift);
                else
                    userInfo.CanPushObnenix(LCSocialPlatform.contributeRankList[i].Push);

                if (LCSocialPlatform.myUserInfo.clanID == LCSocialPlatform.contributeRankList[i].id)
                {
                    userInfo.picture.renderer.material = BJPictureMat;
                    userInfo.pictureGIF._gifInStreamingAssets = BJPictureMat.mainTexture as Texture2D;
                }

                LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, userInfo.pictureGIF, LCSocialPlatform.contributeRankList[i].imageUrl);
            }

            if (i == 0)
            {
                userInfo.transform.position = new Vector3(0, firstRankBlockPosY - i * rankBlockHeight, -1);
            }
            else
            {
                userInfo.transform.position = new Vector3(0, firstRankBlockPosY - clanUserInfos[i - 1].transform.position.y + rankBlockHeight, -1);
            }

            userInfo.SetRanking(i + 1);
            userInfo.SetPet(LCSocialPlatform.contributeRankList[i].BestItemLog);
            userInfo.SetPanda(LCSocialPlatform.contributeRankList[i].BestPandaLog);
            userInfo.SetBadge(LCSocialPlatform.contributeRankList[i].BadgeAssetName);

            // Nicknames are shown as given, with no GUEST rewrite, and are truncated like other
            // names.
            userInfo.username.text = LCSocialPlatform.contributeRankList[i].nickname;
            if (userInfo.username.text.Length > maxUserNameLength)
            {
                userInfo.username.text = userInfo.username.text.Remove(maxUserNameLength - 1);
                userInfo.username.text = userInfo.username.text + "...";
            }

            userInfo.id = LCSocialPlatform.contributeRankList[i].id;
            Debug.Log(">>> 11");
            userInfo.SetContributeScore();


            // For the local user's own row, a score of zero or below hides the balloon and the
            // contribution texts but still shows the formatted number. A score of -5, for example,
            // shows -5.
            if (LCSocialPlatform.myUserInfo.userId == LCSocialPlatform.contributeRankList[i].id)
            {
                if (LCSocialPlatform.contributeRankList[i].score <= 0)
                {
                    userInfo.balloon.enabled = false;
                    userInfo.contributeScoreText.renderer.enabled = false;
                    userInfo.contributeScoreX.renderer.enabled = false;
                    userInfo.scoreText.text = string.Format("{0:###,###,##0}", LCSocialPlatform.contributeRankList[i].score);
                    userInfo.score.text = string.Format("{0:###,###,##0}", LCSocialPlatform.contributeRankList[i].score);
                }
                else
                {
                    userInfo.scoreText.text = string.Format("{0:###,###,##0}", LCSocialPlatform.contributeRankList[i].score);
                    userInfo.score.text = string.Format("{0:###,###,##0}", LCSocialPlatform.contributeRankList[i].score);
                }

                if (userInfo.button != null)
                    userInfo.button.gameObject.renderer.enabled = false;

                // The pinned row is filled again from the user's entry in this list, so its rank,
                // pet, panda, badge, nickname, contribution score and picture all match this tab's
                // data.
                if (RankingTopMe != null)
                {
                    RankingTopMe.SetRanking(i + 1);
                    RankingTopMe.SetPet(LCSocialPlatform.contributeRankList[i].BestItemLog);
                    RankingTopMe.SetPanda(LCSocialPlatform.contributeRankList[i].BestPandaLog);
                    RankingTopMe.SetBadge(LCSocialPlatform.contributeRankList[i].BadgeAssetName);

                    RankingTopMe.username.text = LCSocialPlatform.contributeRankList[i].nickname;
                    if (RankingTopMe.username.text.Length > maxUserNameLength)
                    {
                        RankingTopMe.username.text = RankingTopMe.username.text.Remove(maxUserNameLength - 1);
                        RankingTopMe.username.text = RankingTopMe.username.text + "...";
                    }

                    RankingTopMe.SetContributeScore();

                    LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, RankingTopMe.pictureGIF, LCSocialPlatform.contributeRankList[i].imageUrl);
                }

                userInfo.meIcon.renderer.enabled = true;
            }
            else
            {
                // Both branches format the score the same way, so zero or negative scores show as
                // numbers on this tab.
                if (LCSocialPlatform.contributeRankList[i].score <= 0)
                {
                    userInfo.scoreText.text = string.Format("{0:###,###,##0}", LCSocialPlatform.contributeRankList[i].score);
                    userInfo.score.text = string.Format("{0:###,###,##0}", LCSocialPlatform.contributeRankList[i].score);
                }
                else
                {
                    userInfo.scoreText.text = string.Format("{0:###,###,##0}", LCSocialPlatform.contributeRankList[i].score);
                    userInfo.score.text = string.Format("{0:###,###,##0}", LCSocialPlatform.contributeRankList[i].score);
                }

                userInfo.meIcon.renderer.enabled = false;

                if (LCSocialPlatform.myUserInfo.clanID != LCSocialPlatform.contributeRankList[i].id)
                    userInfo.bjIcon.renderer.enabled = false;
                else
                    userInfo.bjIcon.renderer.enabled = true;
            }
            userInfo.gameObject.SetActiveRecursively(false);
            clanUserInfos.Add(userInfo);

            // Pauses for a frame after every 25th row to spread the instantiation over frames.
            if (i > 0 && (i % 25) == 0)
                yield return null;

            i++;
        }

        // The add-list button, if still present, is parked after the last row. SetClanUserList has
        // already asked Unity to destroy it before starting this coroutine.
        if (m_AddRankingList)
            m_AddRankingList.transform.position = new Vector3(0, firstRankBlockPosY - i * rankBlockHeight, m_AddRankingList.transform.position.z);

        m_IsCreateClanUserList = true;
        yield return null;
    }

    //////////////////////////////////////////////////////////////////////////
    // Top Rank

    private IEnumerator Co_CreateTotalRankingList()
    {
        // Builds overall ranking rows from LCSocialPlatform.topUserList, up to the numOfFriends
        // set by SetTotalUserList. It starts after the rows already built, so a later call only
        // appends new entries.
        int i = clanUserInfos.Count;

        if (RankingTopMe != null)
        {
            RankingTopMe.SetRanking(0);
            RankingTopMe.SetPet(LCSocialPlatform.myUserInfo.bestItemLog);
            RankingTopMe.SetPanda(LCSocialPlatform.myUserInfo.bestPandaLog);
            RankingTopMe.SetBadge(LCSocialPlatform.myUserInfo.badgeAssetName);

            if (LCSocialPlatform.myUserInfo.userName.Contains("D_")) RankingTopMe.username.text = "GUEST" + LCSocialPlatform.myUserInfo.userName.Remove(0, 1);
            else RankingTopMe.username.text = LCSocialPlatform.myUserInfo.userName;
            if (RankingTopMe.username.text.Length > maxUserNameLength)
            {
                RankingTopMe.username.text = RankingTopMe.username.text.Remove(maxUserNameLength - 1);
                RankingTopMe.username.text = RankingTopMe.username.text + "...";
            }

            RankingTopMe.id = LCSocialPlatform.myUserInfo.userId;
            if (LCSocialPlatform.myUserInfo.highScore <= 0)
            {
                RankingTopMe.score.text = PandaUITextMesh.GetText(2143);
                RankingTopMe.scoreText.text = PandaUITextMesh.GetText(2143);
            }
            else
            {
                RankingTopMe.SetRanking(1);
                RankingTopMe.score.text = string.Format("{0:###,###,##0}", LCSocialPlatform.myUserInfo.highScore);
                RankingTopMe.scoreText.text = string.Format("{0:###,###,##0}", LCSocialPlatform.myUserInfo.highScore);
            }

            LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, RankingTopMe.pictureGIF, LCSocialPlatform.myUserInfo.profileUrl);
        }

        while (i < numOfFriends)
        {
            RankingUserInfo userInfo = null;

            userInfo = (RankingUserInfo)Instantiate(totalInfoPrefab);

            // A profile image is requested only when the entry exists and has a non-empty profile
            // URL.
            if ((userInfo.pictureGIF != null) && (LCSocialPlatform.topUserList[i]!= null))
            {
                UserInfo temp = LCSocialPlatform.topUserList[i];
                if(temp != null && temp.profileUrl != null && temp.profileUrl.Length > 0)
                {
                    LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, userInfo.pictureGIF, temp.profileUrl);
                }

            }

            // Positioned directly from its index, and moved each frame by Update afterwards.
            userInfo.transform.position = new Vector3(0, firstRankBlockPosY - i * rankBlockHeight, -1);

            userInfo.SetRanking(i + 1);
            userInfo.SetPet(LCSocialPlatform.topUserList[i].bestItemLog);
            userInfo.SetPanda(LCSocialPlatform.topUserList[i].bestPandaLog);

            if (LCSocialPlatform.topUserList[i].userName.Contains("D_")) userInfo.username.text = "GUEST" + LCSocialPlatform.topUserList[i].userName.Remove(0, 1);
            else userInfo.username.text = LCSocialPlatform.topUserList[i].userName;
            if (userInfo.username.text.Length > maxUserNameLength)
            {
                userInfo.username.text = userInfo.username.text.Remove(maxUserNameLength - 1);
                userInfo.username.text = userInfo.username.text + "...";
            }

            userInfo.scoreText.text = string.Format("{0:###,###,##0}", LCSocialPlatform.topUserList[i].score);
            userInfo.score.text = string.Format("{0:###,###,##0}", LCSocialPlatform.topUserList[i].score);

            userInfo.SetBadge(LCSocialPlatform.topUserList[i].badgeAssetName);

            // Total-ranking rows have no energy-sending button.
            userInfo.RemoveEnergyButton();


            // The local user's row sets the pinned rank. A score of zero or below switches the
            // score text to the Arita font at size 0.19 with its material and shows text 2143.
            if (LCSocialPlatform.myUserInfo.userId == LCSocialPlatform.topUserList[i].userId)
            {
                RankingTopMe.SetRanking(i + 1);
                if (LCSocialPlatform.topUserList[i].score <= 0)
                {
                    userInfo.score.font = m_FontArita;
                    userInfo.score.characterSize = 0.19f;
                    userInfo.score.renderer.material = m_FontAritaMaterial;
                    userInfo.score.text = PandaUITextMesh.GetText(2143);
                }
                else
                {
                    userInfo.scoreText.text = string.Format("{0:###,###,##0}", LCSocialPlatform.topUserList[i].score);
                    userInfo.score.text = string.Format("{0:###,###,##0}", LCSocialPlatform.topUserList[i].score);
                }
            }
            else
            {
                // Other users with a score of zero or below get the same font switch with text
                // 2144, and their me icon is destroyed.
                if (LCSocialPlatform.topUserList[i].score <= 0)
                {
                    userInfo.score.font = m_FontArita;
                    userInfo.score.characterSize = 0.19f;
                    userInfo.score.renderer.material = m_FontAritaMaterial;
                    userInfo.score.text = PandaUITextMesh.GetText(2144);
                }
                else
                {
                    userInfo.scoreText.text = string.Format("{0:###,###,##0}", LCSocialPlatform.topUserList[i].score);
                    userInfo.score.text = string.Format("{0:###,###,##0}", LCSocialPlatform.topUserList[i].score);
                }

                if (userInfo.meIcon != null)
                    Destroy(userInfo.meIcon);
            }
            userInfo.gameObject.SetActiveRecursively(false);
            clanUserInfos.Add(userInfo);

            // This list pauses only after every 50th row.
            if (i > 0 && (i % 50) == 0)
                yield return null;

            i++;
        }

        m_IsCreateTopUserList = true;
        yield return null;
    }

    private IEnumerator Co_CreateTopRankingList()
    {
        // Builds clan-versus-clan rows from LCSocialPlatform.topClanList, up to the numOfFriends
        // set by SetTopUserList, and appends them after any existing rows.
        int i = clanUserInfos.Count;

        // With no clans to show, the not-yet-ranked text is displayed and the loop below does not
        // run.
        if (numOfFriends <= 0)
        {
            StillNotTopLankClanText.renderer.enabled = true;
        }
        
        while (i < numOfFriends)
        {
            RankingUserInfo userInfo = null;

            userInfo = (RankingUserInfo)Instantiate(clanInfoPrefab);

            // Loads two images per row: the clan master's profile picture and the clan's own
            // picture.
            LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, userInfo.pictureGIF, LCSocialPlatform.topClanList[i].profileUrl);
            LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, userInfo.pictureClan, LCSocialPlatform.topClanList[i].clanProfileUrl);

            if (i == 0)
            {
                userInfo.transform.position = new Vector3(0, firstRankBlockPosY - i * rankBlockHeight, -1);
            }
            else
            {
                userInfo.transform.position = new Vector3(0, firstRankBlockPosY - i * rankBlockHeight, -1);
            }

            // Tied scores share the rank of the first earlier entry with an equal clanScore.
            // Scores 900, 800, 800, 700 give ranks 1, 2, 2, 4. The scan is over all earlier
            // entries, so the work grows with the square of the list length.
            bool isSameRank = false;
            for (int iCheckRank = 0; iCheckRank < i; ++iCheckRank)
            {
                if (LCSocialPlatform.topClanList[iCheckRank].clanScore == LCSocialPlatform.topClanList[i].clanScore)
                {
                    userInfo.SetRanking(iCheckRank + 1);
                    isSameRank = true;
                    break;
                }
            }
            if (!isSameRank)
            {
                userInfo.SetRanking(i + 1);
            }

            userInfo.id = LCSocialPlatform.topClanList[i].userId;
            userInfo.SetPet(LCSocialPlatform.topClanList[i].bestItemLog);
            userInfo.SetPanda(LCSocialPlatform.topClanList[i].bestPandaLog);

            if (LCSocialPlatform.topClanList[i].userName.Contains("D_")) userInfo.username.text = "GUEST" + LCSocialPlatform.topClanList[i].userName.Remove(0, 1);
            else userInfo.username.text = LCSocialPlatform.topClanList[i].userName;
            if (userInfo.username.text.Length > maxUserNameLength)
            {
                userInfo.username.text = userInfo.username.text.Remove(maxUserNameLength - 1);
                userInfo.username.text = userInfo.username.text + "...";
            }

            userInfo.score.text = string.Empty;
            userInfo.scoreText.text = string.Format("{0:###,###,##0}", LCSocialPlatform.topClanList[i].clanScore);
            userInfo.score.text = string.Format("{0:###,###,##0}", LCSocialPlatform.topClanList[i].clanScore);

            userInfo.SetPet(LCSocialPlatform.topClanList[i].bestItemLog);
            userInfo.SetPanda(LCSocialPlatform.topClanList[i].bestPandaLog);
            userInfo.SetBadge(LCSocialPlatform.topClanList[i].badgeAssetName);

            // The clan picture's PandaUIButtonOpenBJHome gets a page address built from the clan
            // id, plus the clan name.
            userInfo.pictureClan.GetComponent<PandaUIButtonOpenBJHome>().URL = string.Format("http://m.afreeca.com/{0}", LCSocialPlatform.topClanList[i].clanID);
            userInfo.pictureClan.GetComponent<PandaUIButtonOpenBJHome>().bjName = LCSocialPlatform.topClanList[i].clanName;

            // Only the local user's own clan keeps its me icon. Every other clan row has it
            // destroyed.
            if (LCSocialPlatform.myUserInfo.clanID == LCSocialPlatform.topClanList[i].clanID)
            {
            }
            else
            {
                if ((userInfo.meIcon != null))
                    Destroy(userInfo.meIcon);
            }
            userInfo.gameObject.SetActiveRecursively(false);
            clanUserInfos.Add(userInfo);

            // Pauses for a frame after every 50th row.
            if (i > 0 && (i % 50) == 0)
                yield return null;

            i++;
        }

        m_IsCreateTopUserList = true;
        yield return null;
    }
    #endregion

    // <summary>
    // Change Ranking Tap(Friends <-> Global)
    // </summary>
    public static void ChangeTab()
    {
        // Reloading the scene runs Awake and Start again, so the current value of the static
        // m_IsClanRankTab picks the tab that gets built.
        Application.LoadLevel(Application.loadedLevel);
    }

    private void callback(SOCIALPROTOCOL protocol, bool isSuccess)
    {
        // Only logs that it was called. It takes the social-platform callback signature.
        Debug.LogError("callback");
    }

    /// <summary>
    /// Hides the parents of the other two tabs and starts the matching in-clan coroutine. The
    /// coroutines are started by name, so renaming one means updating these strings.
    /// </summary>
    public void SetClanUserList()
    {
        m_TopRankUserParent.SetActiveRecursively(false);
        m_TopRankTotalUserParent.SetActiveRecursively(false);

        if (PandaUIButtonToggleRank.SortBySingle)
            StartCoroutine("Co_CreateRankingList");
        else
        {
            // The contribution view has no add-list button, so it is destroyed before building.
            if (m_AddRankingList != null)
            {
                Destroy(m_AddRankingList.gameObject);
            }

            StartCoroutine("Co_CreateRankingListPvP");
        }
    }

    public void SetTopUserList()
    {
        // Must be set before the coroutine starts, because Co_CreateTopRankingList reads
        // numOfFriends as its loop bound and for the empty check.
        numOfFriends = LCSocialPlatform.topClanList.Count;

        m_ClanRankUserParent.SetActiveRecursively(false);
        m_TopRankTotalUserParent.SetActiveRecursively(false);

        StartCoroutine("Co_CreateTopRankingList");
    }

    public void SetTotalUserList()
    {
        // Must be set before the coroutine starts, because Co_CreateTotalRankingList uses
        // numOfFriends as its loop bound.
        numOfFriends = LCSocialPlatform.topUserList.Count;

        m_TopRankUserParent.SetActiveRecursively(false);
        m_ClanRankUserParent.SetActiveRecursively(false);

        StartCoroutine("Co_CreateTotalRankingList");
    }

    /// <summary>
    /// Second step of the ClientHackedError retry for most requests. After a good server-time
    /// response it sends again each request whose refresh flag and retry flag are both set. A
    /// failed time request shows an RS052GF error.
    /// </summary>
    private void RestAPICallbackServerTime(Hashtable returnData)
    {
        if (returnData.ContainsKey("status"))
        {
            if ((STATUS)returnData["status"] != STATUS.OK)
            {
                GameManager.loadingScreen.Error((STATUS)returnData["status"], "RS052GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
                return;
            }
        }
        else
        {
            Debug.Log("returnData[\"status\"] = null");
        }

        // Home is sent again only if no home refresh is pending and its retry flag is set. It is
        // marked WaitingForResponse first, and RestAPICallback receives the answer.
        if (GameManager.homeRefreshNeeded == RefreshStatus.NotNeeded && failedAuthtryAgainHome)
        {
            GameManager.homeRefreshNeeded = RefreshStatus.WaitingForResponse;
            if ((bool)RestAPI.singleton)
            {
                RestAPI.singleton.Home(RestAPICallback);
            }
        }
        if (GameManager.cashStoreRefreshNeeded && failedAuthtryAgainCashItem)
            RestAPI.singleton.GetCashItemList(RestAPICallbackCashItemList);
        if (GameManager.coinStoreRefreshNeeded && failedAuthtryAgainCoinItem)
            RestAPI.singleton.GetCoinItemList(RestAPICallbackCoinItemList);
        if (GameManager.energyStoreRefreshNeeded && failedAuthtryAgainEnergyItem)
            RestAPI.singleton.GetEnergyItemList(RestAPICallbackEnergyItemList);
        if (GameManager.itemStoreRefreshNeeded && failedAuthtryAgainPetList)
            RestAPI.singleton.GetPetList(RestAPICallbackPetList);
        if (GameManager.multiItemStoreRefreshNeeded && failedAuthtryAgainMultiItemList)
            RestAPI.singleton.GetMultiItemList(RestAPICallbackMultiItemList);
        if (GameManager.contrankRefreshNeeded && failedAuthtryAgainContrank)
            RestAPI.singleton.GetContributeRank(RestAPICallbackContributeRank, LCSocialPlatform.myUserInfo.clanID);
        if (GameManager.gotchaRefreshNeeded && failedAuthtryAgainGotchaList)
            RestAPI.singleton.GetPetGambleInfo(RestAPICallbackPetGambleInfo);
        if (GameManager.gotchaPandaRefreshNeeded && failedAuthtryAgainGotchaPandaList)
            RestAPI.singleton.GetPetGambleInfo(RestAPICallbackPandaGambleInfo);
        if (GameManager.pandaListRefreshNeeded && failedAuthtryAgainPandaList)
            RestAPI.singleton.GetPandaList(RestAPICallbackPandaList);
        if (GameManager.itemCollectionRefreshNeeded && failedAuthtryAgainItemCollection)
            RestAPI.singleton.GetPetGambleCollection(RestAPICallbackPetGambleCollection);
        // The cached game result is sent again whenever its guard is set, with no refresh flag
        // checked.
        if(failedAuthtryAgainCachedScore)
            RestAPI.singleton.SendGameResultCached(RestAPICallbackResultCached);
    }


    /// <summary>
    /// Builds the list for the current tab once data is ready. It may leave for the weekly-rank
    /// scene, shows login notices and the message badge, resets scrolling, starts the tab's
    /// builder, and advances the free-panda lookup.
    /// </summary>
    private void RestAPICallback(Hashtable returnData)
    {
        // A late response that arrives after leaving this scene does nothing.
        if (Application.loadedLevelName != "RankingList")
            return;

        // When IsShowWeekRank is true and the user appears in last week's ranking with a score of
        // zero or more, the flag is cleared and saved, home is marked unsynced and
        // GameStartSceneSelector loads in place of the list.
        if (PlayerPrefs.GetString("IsShowWeekRank") == "true")
        {
            for (int i = 0; i < LCSocialPlatform.lastWeekRankingList.Count; i++)
            {
                if (LCSocialPlatform.lastWeekRankingList[i].userId == LCSocialPlatform.myUserInfo.userId && LCSocialPlatform.lastWeekRankingList[i].score >= 0)
                {
                    IXNEBEX.UserManager.lastSyncInfo.isSyncedHomeInThis = false;
                    PlayerPrefs.SetString("IsShowWeekRank", "false");
                    PlayerPrefs.Save();

                    Application.LoadLevel("GameStartSceneSelector");
                    return;
                }
            }
        }

        if (LoadFrescaCam.GetInstance())
            LoadFrescaCam.GetInstance().StartFresca("Main");

        IXNEBEX.UserManager.CheckRankingStatus();

        // A first Facebook login shows the reward modal and clears both login flags. A repeat
        // login shows the notice with texts 10118 and 10119 and no cancel button.
        if (IXNEBEX.UserManager.isFirstFacebookLogin)
        {
            Instantiate(FBLoginRewardModalPrefab);
            IXNEBEX.UserManager.isFirstFacebookLogin = false;
            IXNEBEX.UserManager.isFacebookLogin = false;
        }
        else if (IXNEBEX.UserManager.isFacebookLogin)
        {
            ErrorNotice errorNotice = (ErrorNotice)Instantiate(alreadyFBLoginNoticePrefab);
            errorNotice.textTitle.text = PandaUITextMesh.GetText(10118);
            errorNotice.textBody.text = PandaUITextMesh.GetText(10119);
            errorNotice.NoCancelButton();
            IXNEBEX.UserManager.isFacebookLogin = false;
        }

        // The badge and count show only when there is at least one new message. Otherwise the text
        // is emptied and both are hidden.
        if (LCSocialPlatform.myUserInfo.numOfNewMessage > 0)
        {
            m_TextMessageNum.text = LCSocialPlatform.myUserInfo.numOfNewMessage.ToString();
            m_TextMessageNum.gameObject.active = true;
            m_MessageBadge.active = true;
        }
        else
        {
            m_TextMessageNum.text = string.Empty;
            m_TextMessageNum.gameObject.active = false;
            m_MessageBadge.active = false;
        }

        // The new list starts at the top.
        pageScrolled = 0;

        if (m_IsClanRankTab == ERANK_TYPE.RankInClan)
        {
            if (LCSocialPlatform.myUserInfo.isClanMaster == true)
                topPos_y = 1.0f;
            else
                topPos_y = 2.0f;

            // On the in-clan tab the contribution rank is requested before building starts. The
            // PvP coroutine started by SetClanUserList waits for that response.
            if (GameManager.contrankRefreshNeeded)
                RestAPI.singleton.GetContributeRank(RestAPICallbackContributeRank, LCSocialPlatform.myUserInfo.clanID);
            instance.SetClanUserList();
        }
        else if (m_IsClanRankTab == ERANK_TYPE.ClanRank)
        {
            topPos_y = 4.1f;

            instance.SetTopUserList();
        }
        else if (m_IsClanRankTab == ERANK_TYPE.RankInTotal)
        {
            Debug.Log("RestAPICallback:: RankInTotal");
            if (LCSocialPlatform.myUserInfo.isClanMaster == true)
                topPos_y = 1.0f;
            else
                topPos_y = 2.0f;

            instance.SetTotalUserList();
        }

        // Steps through free-panda ids: no previous id requests 2000, 2000 requests 3000, and 3000
        // requests 4000. Any other id ends the chain and stops using the free panda.
        if (GameManager.freePandaRefreshNeeded)
        {
            if (LCSocialPlatform.myUserInfo.lastFreePandaId == string.Empty)
            {
                RestAPI.singleton.GetPandaMaxLevelInfo(RestAPICallbackPandaMaxLevelInfo, "2000");
            }
            else if (LCSocialPlatform.myUserInfo.lastFreePandaId == "2000")
            {
                RestAPI.singleton.GetPandaMaxLevelInfo(RestAPICallbackPandaMaxLevelInfo, "3000");
            }
            else if (LCSocialPlatform.myUserInfo.lastFreePandaId == "3000")
            {
                RestAPI.singleton.GetPandaMaxLevelInfo(RestAPICallbackPandaMaxLevelInfo, "4000");
            }
            else
            {
                GameManager.freePandaRefreshNeeded = false;
                BuffPanda.usingFreePanda = false;
            }
        }
        else
        {
            // With no refresh pending, the callback runs directly with null. It clears the
            // free-panda flags and refreshes the panda list if a free panda is in use, and the
            // stored freePanda stays as it was.
            RestAPICallbackPandaMaxLevelInfo(null);
        }

        loadingListSign.renderer.enabled = false;
    }

    /// <summary>
    /// A null response skips the status check and counts as success. A first ClientHackedError
    /// starts the server-time retry, and any other non-OK status shows an RS054GF error. Success
    /// clears the cash store refresh and its guard.
    /// </summary>
    private void RestAPICallbackCashItemList(Hashtable returnData)
    {
		if ((object)returnData != null)
	    {
            if (returnData.ContainsKey("status"))
            {
                if ((STATUS)returnData["status"] == STATUS.ClientHackedError && !failedAuthtryAgainCashItem)
                {
                    RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
                    failedAuthtryAgainCashItem = true;
                    return;
                }
                else if ((STATUS)returnData["status"] != STATUS.OK)
                {
                    GameManager.loadingScreen.Error((STATUS)returnData["status"], "RS054GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
                    return;
                }
            }
            else
            {
                Debug.Log("returnData[\"status\"] = null");
            }
	    }	
        GameManager.cashStoreRefreshNeeded = false;
        failedAuthtryAgainCashItem = false;
    }

    /// <summary>
    /// Same pattern as the cash list, with error prefix RS055GF. Success clears the coin store
    /// refresh flag and its retry guard.
    /// </summary>
    private void RestAPICallbackCoinItemList(Hashtable returnData)
    {
		if ((object)returnData != null)
	    {
	        if (returnData.ContainsKey("status"))
	        {
	            if ((STATUS)returnData["status"] == STATUS.ClientHackedError && !failedAuthtryAgainCoinItem)
	            {
	                RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
	                failedAuthtryAgainCoinItem = true;
	                return;
	            }
	            else if ((STATUS)returnData["status"] != STATUS.OK)
	            {
	                GameManager.loadingScreen.Error((STATUS)returnData["status"], "RS055GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
	                return;
	            }
	        }
	        else
	        {
	            Debug.Log("returnData[\"status\"] = null");
	        }	    
	    }	
        GameManager.coinStoreRefreshNeeded = false;
        failedAuthtryAgainCoinItem = false;
    }

    /// <summary>
    /// Same pattern, with error prefix RS056GF. Success clears the energy store refresh flag and
    /// its retry guard.
    /// </summary>
    private void RestAPICallbackEnergyItemList(Hashtable returnData)
    {
		if ((object)returnData != null)
	    {
	        if (returnData.ContainsKey("status"))
	        {
	            if ((STATUS)returnData["status"] == STATUS.ClientHackedError && !failedAuthtryAgainEnergyItem)
	            {
	                RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
	                failedAuthtryAgainEnergyItem = true;
	                return;
	            }
	            else if ((STATUS)returnData["status"] != STATUS.OK)
	            {
	                GameManager.loadingScreen.Error((STATUS)returnData["status"], "RS056GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
	                return;
	            }
	        }
	        else
	        {
	            Debug.Log("returnData[\"status\"] = null");
	        }
	    }	    
        GameManager.energyStoreRefreshNeeded = false;
        failedAuthtryAgainEnergyItem = false;
    }

    /// <summary>
    /// Same pattern, with error prefix RS057GF. On success it clears the item store refresh and, on
    /// the first shop open, reroutes the play button according to the pets' exp values.
    /// </summary>
    private void RestAPICallbackPetList(Hashtable returnData)
    {
		if ((object)returnData != null)
	    {
	        if (returnData.ContainsKey("status"))
	        {
	            if ((STATUS)returnData["status"] == STATUS.ClientHackedError && !failedAuthtryAgainPetList)
	            {
	                RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
	                failedAuthtryAgainPetList = true;
	                return;
	            }
	            else if ((STATUS)returnData["status"] != STATUS.OK)
	            {
	                GameManager.loadingScreen.Error((STATUS)returnData["status"], "RS057GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
	                return;
	            }
	        }
	        else
	        {
	            Debug.Log("returnData[\"status\"] = null");
	        }	    
	    }	    
        GameManager.itemStoreRefreshNeeded = false;
        failedAuthtryAgainPetList = false;
        
        if (GameManager.isFirstShopOpen)
        {
            bool isUnownedPetExist = false;
            
            // The flag is set if any pet's exp is not -1. All pets are scanned even after a match.
            foreach (PETINFO petInfo in DiscoPandaGamePlatform.petList)
            {
                if (petInfo.exp != -1)
                {
                    isUnownedPetExist = true;
                }
                
            }
            
            // When such a pet exists, the shop opens and the Ready graphic shows. Otherwise the
            // Start graphic shows, the shop closes and IsTutorial follows whether the user's exp
            // is zero. Both branches send the play button to ItemStore.
            if (isUnownedPetExist)
            {
                m_Ready.active = true;
                m_Start.active = false;
                
                GameManager.isShopOpen = true;
                m_BtnPlay.m_IsSkipShop = false;
                m_BtnPlay.sceneName = "ItemStore";
                GameManager.IsTutorial = false;
                GameManager.isFeverGameMode = false;
                GameManager.isFixedFeverGameMode = false;
                GameManager.isFixedDiscoFeverGameMode = false;
                GameManager.isFixedGameMode = false;
            }
            else
            {
                m_Ready.active = false;
                m_Start.active = true;
                GameManager.isShopOpen = false;
                
                if (LCSocialPlatform.myUserInfo.exp == 0)
                {
                    m_BtnPlay.m_IsSkipShop = false;
                    m_BtnPlay.sceneName = "ItemStore";
                    GameManager.IsTutorial = true;
                    GameManager.isFeverGameMode = false;
                    GameManager.isFixedFeverGameMode = false;
                    GameManager.isFixedDiscoFeverGameMode = false;
                    GameManager.isFixedGameMode = false;
                }
                else
                {
                    m_BtnPlay.m_IsSkipShop = false;
                    m_BtnPlay.sceneName = "ItemStore";
                    GameManager.IsTutorial = false;
                    GameManager.isFeverGameMode = false;
                    GameManager.isFixedFeverGameMode = false;
                    GameManager.isFixedDiscoFeverGameMode = false;
                    GameManager.isFixedGameMode = false;
                }
            }
        }
    }

    /// <summary>
    /// Same pattern, with error prefix RS058GF. Success clears the gotcha refresh flag and its
    /// retry guard.
    /// </summary>
    private void RestAPICallbackPetGambleInfo(Hashtable returnData)
    {
		if ((object)returnData != null)
	    {	
	        if (returnData.ContainsKey("status"))
	        {
	            if ((STATUS)returnData["status"] == STATUS.ClientHackedError && !failedAuthtryAgainGotchaList)
	            {
	                RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
	                failedAuthtryAgainGotchaList = true;
	                return;
	            }
	            else if ((STATUS)returnData["status"] != STATUS.OK)
	            {
	                GameManager.loadingScreen.Error((STATUS)returnData["status"], "RS058GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
	                return;
	            }
	        }
	        else
	        {
	            Debug.Log("returnData[\"status\"] = null");
	        }
	    }	    
        GameManager.gotchaRefreshNeeded = false;
        failedAuthtryAgainGotchaList = false;
    }

    /// <summary>
    /// Same pattern, with error prefix RS059GF. On success the panda list display is refreshed,
    /// unless a free panda is in use.
    /// </summary>
    private void RestAPICallbackPandaList(Hashtable returnData)
    {
		if ((object)returnData != null)
	    {
	        if (returnData.ContainsKey("status"))
	        {
	            if ((STATUS)returnData["status"] == STATUS.ClientHackedError && !failedAuthtryAgainPandaList)
	            {
	                RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
	                failedAuthtryAgainPandaList = true;
	                return;
	            }
	            else if ((STATUS)returnData["status"] != STATUS.OK)
	            {
	                GameManager.loadingScreen.Error((STATUS)returnData["status"], "RS059GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
	                return;
	            }
	        }
	        else
	        {
	            Debug.Log("returnData[\"status\"] = null");
	        }	   
	    }    
	    
        GameManager.pandaListRefreshNeeded = false;
        failedAuthtryAgainPandaList = false;

        if (!BuffPanda.usingFreePanda)
        {
            pandaList.SetPanda();
        }

        // Any activated panda ends free-panda use, and that is saved to the UsingFreePanda
        // preference. SetPanda above already ran with the value from before this check.
        for(int i=0; i<DiscoPandaGamePlatform.PandaList.Count; i++)
        {
            if (DiscoPandaGamePlatform.PandaList[i].activated)
            {
                BuffPanda.usingFreePanda = false;
                PlayerPrefs.SetInt("UsingFreePanda", 0);
                PlayerPrefs.Save();
                break;
            }
        }
    }

    /// <summary>
    /// Same pattern, with error prefix RS060GF. It is also called directly with null from
    /// RestAPICallback, which skips the status check and the freePanda update but still clears the
    /// flags.
    /// </summary>
    private void RestAPICallbackPandaMaxLevelInfo(Hashtable returnData)
    {
		if ((object)returnData != null)
	    {	    
	        if (returnData.ContainsKey("status"))
	        {
	            if ((STATUS)returnData["status"] == STATUS.ClientHackedError && !failedAuthtryAgainFreePanda)
	            {
	                RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
	                failedAuthtryAgainFreePanda = true;
	                return;
	            }
	            else if ((STATUS)returnData["status"] != STATUS.OK)
	            {
	                GameManager.loadingScreen.Error((STATUS)returnData["status"], "RS060GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
	                return;
	            }
	        }
	        else
	        {
	            Debug.Log("returnData[\"status\"] = null");
	        }
	    }	    
        GameManager.freePandaRefreshNeeded = false;
        failedAuthtryAgainFreePanda = false;

        if((object)returnData != null)
        {
            // Stores the returned panda as the current free panda. The cast assumes the pandaInfo
            // entry holds a PANDAINFO.
            BuffPanda.freePanda = (PANDAINFO)returnData["pandaInfo"];
        }

        if (BuffPanda.usingFreePanda)
        {
            pandaList.SetPanda();
        }
    }

    /// <summary>
    /// Same pattern, with error prefix RS061GF. Success clears the item collection refresh flag and
    /// its retry guard.
    /// </summary>
    private void RestAPICallbackPetGambleCollection(Hashtable returnData)
    {
		if ((object)returnData != null)
	    {	    
	        if (returnData.ContainsKey("status"))
	        {
	            if ((STATUS)returnData["status"] == STATUS.ClientHackedError && !failedAuthtryAgainItemCollection)
	            {
	                RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
	                failedAuthtryAgainItemCollection = true;
	                return;
	            }
	            else if ((STATUS)returnData["status"] != STATUS.OK)
	            {
	                GameManager.loadingScreen.Error((STATUS)returnData["status"], "RS061GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
	                return;
	            }
	        }
	        else
	        {
	            Debug.Log("returnData[\"status\"] = null");
	        }
	    }	
        GameManager.itemCollectionRefreshNeeded = false;
        failedAuthtryAgainItemCollection = false;
    }

    /// <summary>
    /// Same pattern, with error prefix RS062GF. Success clears the multi-item refresh flag that
    /// Start's request leaves pending.
    /// </summary>
    private void RestAPICallbackMultiItemList(Hashtable returnData)
    {
		if ((object)returnData != null)
	    {
	        if (returnData.ContainsKey("status"))
	        {
	            if ((STATUS)returnData["status"] == STATUS.ClientHackedError && !failedAuthtryAgainMultiItemList)
	            {
	                RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
	                failedAuthtryAgainMultiItemList = true;
	                return;
	            }
	            else if ((STATUS)returnData["status"] != STATUS.OK)
	            {
	                GameManager.loadingScreen.Error((STATUS)returnData["status"], "RS062GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
	                return;
	            }
	        }
	        else
	        {
	            Debug.Log("returnData[\"status\"] = null");
	        }
	    }	
        GameManager.multiItemStoreRefreshNeeded = false;
        failedAuthtryAgainMultiItemList = false;
    }

    /// <summary>
    /// Does not check status. A response with a rank key updates every row's contribution score,
    /// and any other non-null response shows an RS119GF error. The refresh flag is cleared in every
    /// case, including null, which releases Co_CreateRankingListPvP.
    /// </summary>
    private void RestAPICallbackContributeRank(Hashtable returnData)
    {
        if ((object)returnData != null)
	    {
        if (returnData.ContainsKey("rank"))
        {
            RankingUserInfo.AllSetContributeScore();
        }
        else
        {
            GameManager.loadingScreen.Error(STATUS.Fail, "RS119GF");
        }
    }
        GameManager.contrankRefreshNeeded = false;
        failedAuthtryAgainContrank = false;
    }
    
    /// <summary>
    /// Same pattern, with error prefix RS123GF. Success clears the panda gotcha refresh flag and
    /// its retry guard.
    /// </summary>
    private void RestAPICallbackPandaGambleInfo(Hashtable returnData)
    {
		if ((object)returnData != null)
	    {
	        if (returnData.ContainsKey("status"))
	        {
	            if ((STATUS)returnData["status"] == STATUS.ClientHackedError && !failedAuthtryAgainGotchaPandaList)
	            {
	                RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
	                failedAuthtryAgainGotchaPandaList = true;
	                return;
	            }
	            else if ((STATUS)returnData["status"] != STATUS.OK)
	            {
	                GameManager.loadingScreen.Error((STATUS)returnData["status"], "RS123GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
	                return;
	            }
	        }
	        else
	        {
	            Debug.Log("returnData[\"status\"] = null");
	        }
	    }	
        GameManager.gotchaPandaRefreshNeeded = false;
        failedAuthtryAgainGotchaPandaList = false;
    }
    
    /// <summary>
    /// Handler for the add-list button. It dispatches on the current tab, and any other tab value
    /// does nothing.
    /// </summary>
    public void AddList()
    {
        if (m_IsClanRankTab == ERANK_TYPE.RankInClan)
            GetMoreClanList();
        else if (m_IsClanRankTab == ERANK_TYPE.ClanRank)
            GetMoreTopList();
        else if (m_IsClanRankTab == ERANK_TYPE.RankInTotal)
            GetMoreTotalList();
    }

    public void GetMoreTotalList()
    {
        // Only raises the shot loading screen with the arguments true and -20. No list request is
        // sent from here.
        GameManager.ShotLoadingScreenOn(true, -20f);
    }

    public void GetMoreClanList()
    {
        GameManager.ShotLoadingScreenOn(true, -20f);
    }

    public void GetMoreTopList()
    {
        GameManager.ShotLoadingScreenOn(true, -20f);
    }

    /// <summary>
    /// Lowers the loading screen and, on success, calls SetTotalUserList again. Only entries beyond
    /// the rows already built are appended.
    /// </summary>
    private void SocialPlatformCallback_GetMoreTotalList(SOCIALPROTOCOL protocol, bool isSuccess)
    {
        GameManager.LoadingScreenOff();

        if (isSuccess)
        {
            instance.SetTotalUserList();
        }
        else
        {
            Debug.Log("SocialPlatformCallback_GetMoreTopList Fail");
        }
    }

    /// <summary>
    /// Lowers the loading screen and, on success, calls SetTopUserList again so that any new clans
    /// are appended after the existing rows.
    /// </summary>
    private void SocialPlatformCallback_GetMoreTopList(SOCIALPROTOCOL protocol, bool isSuccess)
    {
        GameManager.LoadingScreenOff();

        if (isSuccess)
        {
            instance.SetTopUserList();
        }
        else
        {
            Debug.Log("SocialPlatformCallback_GetMoreTopList Fail");
        }
    }

    /// <summary>
    /// On success it fetches the clan user list. The loading screen stays up until
    /// RestAPICallback_GetClanUserList lowers it.
    /// </summary>
    private void SocialPlatformCallback_GetMoreClanList(SOCIALPROTOCOL protocol, bool isSuccess)
    {
        if (isSuccess)
        {
            RestAPI.singleton.GetClanUserList(RestAPICallback_GetClanUserList);
        }
        else
        {
            Debug.Log("SocialPlatformCallback_GetMoreClanList Fail");
        }
    }

    /// <summary>
    /// Lowers the loading screen first, so it comes down even on error. It uses
    /// failedAuthtryAgainItemCollection as its one-shot retry guard, shows an RS063GCI error on
    /// other failures, and otherwise appends any new rows through SetClanUserList.
    /// </summary>
    private void RestAPICallback_GetClanUserList(Hashtable returnData)
    {
        GameManager.LoadingScreenOff();

        if ((object)returnData != null)
        {
            if (returnData.ContainsKey("status"))
            {
                if ((STATUS)returnData["status"] == STATUS.ClientHackedError && !failedAuthtryAgainItemCollection)
                {
                    RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
                    failedAuthtryAgainItemCollection = true;
                    return;
                }
                else if ((STATUS)returnData["status"] != STATUS.OK)
                {
                    GameManager.loadingScreen.Error((STATUS)returnData["status"], "RS063GCI:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
                    return;
                }
            }
            else
            {
                Debug.Log("returnData[\"status\"] = null");
            }
        }

        instance.SetClanUserList();
    }
}
