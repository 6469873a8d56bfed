/*
 * Builds and scrolls the invite or nudge friend list. Start requests the blocked-invite list from
 * RestAPI. Its callback makes at most one retry, through a server-time request, after an auth
 * failure. It then fills userInfos with InviteUserInfo rows from LCSocialPlatform.noAppFriendList
 * in invite mode or RankingList in nudge mode, creating up to MaxFriendCount rows per call, and
 * may spawn invite event notices. Update turns mouse drags into a clamped, decaying scroll offset
 * and every frame repositions each row and the load-more button, hiding the ones outside the
 * visible band.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


public class InviteScroll : MonoBehaviour
{
    /// <summary>
    /// Index in the source list where the next AddFriendList call resumes; after a full scan it
    /// equals the list length.
    /// </summary>
    private int numOfFriends = 0;
    public InviteUserInfo userInfoPrefab;
    private List<InviteUserInfo> userInfos;

    /// <summary>
    /// Vertical spacing between rows in world units, used both for layout and for the lower scroll
    /// limit.
    /// </summary>
    private static readonly float rankBlockHeight = 2.2f;
    
    public PandaUIButtonAddFriendList m_BtnAddFriendList;
    /// <summary>
    /// Caps the rows created by one AddFriendList call, not the total.
    /// </summary>
    private int MaxFriendCount = 50;
    
    /// <summary>
    /// Static so it survives the scene reload done by InviteNudgeTab.Selected; true selects invite
    /// mode, false nudge mode.
    /// </summary>
    public static bool showingInviteTab = true;

    /// <summary>
    /// Scene name captured in Start; RestAPICallback ignores a response that arrives after another
    /// scene has loaded.
    /// </summary>
    string levelName;
    /// <summary>
    /// Keeps the list from being built twice if RestAPICallback runs more than once.
    /// </summary>
    bool loaded = false;

    public GameObject m_InviteEventInfo;
    public TextMesh m_InviteEventCount;

    public InviteEventNotice m_InviteEventNoticePrefab;

    /// <summary>
    /// Cleared by a tab switch so the reloaded scene skips event notices once; RestAPICallback sets
    /// it back to true.
    /// </summary>
    public static bool showEvent = true;

    public TextMesh m_limitText;

    public TextMesh description;

    void Awake()
    {
        userInfos = new List<InviteUserInfo>();

        // Runs in the freshly loaded scene, so it sees the mode InviteNudgeTab stored before
        // reloading.
        if (showingInviteTab)
        {
            description.text = PandaUITextMesh.GetText(2013);
        }
        else
        {
            description.text = PandaUITextMesh.GetText(2186);
        }
		
    }

    void Start()
    {
        // Fills a format placeholder already present in the label's text with
        // DiscoPandaGamePlatform.DailyInviteLimit.
        m_limitText.text = string.Format(m_limitText.text, DiscoPandaGamePlatform.DailyInviteLimit);
        
        // The event counter panel is kept only in invite mode while the invite event is on; once
        // it is destroyed, the m_InviteEventInfo check in Update is false and the count is no
        // longer written.
        if( !showingInviteTab || !EventSpecificVariables.EventInviteOn )
        {            
            Destroy(m_InviteEventInfo);
        }

        // 1.0 is the top of the scroll range, the same limit Update clamps to.
        pageScrolled = 1.0f;
        levelName = Application.loadedLevelName;

        // Rows are built only in the callback, so the list appears once the server answers.
        RestAPI.singleton.GetInviteBlockedList(new RestAPIReturnCallback(RestAPICallback));
	}

    /// <summary>
    /// Pointer position from the previous frame, used to compute each frame's drag delta.
    /// </summary>
    private Vector3 lastMouseInput;
    /// <summary>
    /// Scroll offset subtracted from every row's y.
    /// </summary>
    private float pageScrolled;
    /// <summary>
    /// Last nonzero per-frame drag delta; after release it keeps being added as momentum.
    /// </summary>
    private float lastMouseMovements;
    void Update()
    {
        float dealtWithMouseMovements = 0.0f;
        
        if (Input.GetMouseButtonDown(0))
        {
            lastMouseInput = Input.mousePosition;
            lastMouseMovements = 0.0f;
        }
        else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
        {
            Vector3 newMouseInput = Input.mousePosition;
            // Converts screen pixels to world units at 0.02 each. Dragging up 50 pixels gives
            // -1.0, which lowers pageScrolled and moves the rows up.
            dealtWithMouseMovements = (lastMouseInput.y - newMouseInput.y) * 0.02f;
            lastMouseInput = newMouseInput;

            // Frames without movement don't overwrite the momentum, so pausing just before release
            // keeps the last real flick speed.
            if (dealtWithMouseMovements != 0)
            {
                lastMouseMovements = dealtWithMouseMovements;
            }
        }        
        

        // While the button is held, and on the release frame, the raw drag applies; otherwise the
        // stored momentum keeps the list gliding.
        if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0) )
        {
            pageScrolled += dealtWithMouseMovements;
        }
        else
        {
            pageScrolled += lastMouseMovements;
        }


        if (pageScrolled > 1.0f)
        {
            pageScrolled = 1.0f;
        }

        // Lower limit is 10 - (rows+1) * 2.2; with 10 rows that is 10 - 11*2.2 = -14.2. With four
        // rows or fewer the list is pinned at the top and cannot scroll.
        if (userInfos.Count > 4)
        {
            if (pageScrolled < 10.0f - (userInfos.Count+1) * rankBlockHeight)
            {
                pageScrolled = 10.0f - (userInfos.Count+1) * rankBlockHeight;
            }
        }
        else
        {
            pageScrolled = 1.0f;
        }


        // Momentum decays only while the button is not held. It moves 0.03 per frame toward zero
        // and is clamped so it never changes sign, so 0.1 becomes 0.07, 0.04, 0.01, then 0.
        if (Input.GetMouseButton(0) && Input.GetMouseButtonUp(0) == false)
        {
            dealtWithMouseMovements = 0;
        }
        else
        {
            if( lastMouseMovements > 0 )
            {
                lastMouseMovements -= 0.03f;
                if( lastMouseMovements < 0 )
                {
                    lastMouseMovements = 0;
                }
            }
            else if( lastMouseMovements < 0 )
            {
                lastMouseMovements += 0.03f;
                if( lastMouseMovements > 0 )
                {
                    lastMouseMovements = 0;
                }
            }
        }

        
        int i = 0;
        float yvalue = 0;
        for (i = 0; i < userInfos.Count; i++)
        {
            // Row i sits 2.2 units below row i-1, shifted by the scroll offset. The extra +1 is
            // added to the position only, so the visible band of -9 to 3.7 is tested on yvalue
            // before that shift.
            yvalue = 2.5f - i * rankBlockHeight - pageScrolled;
            userInfos[i].transform.position = new Vector3(0, yvalue, -1.5f) + new Vector3(0, 1, 0);

            // Rows are activated or deactivated every frame, which also activates rows that
            // AddFriendList created inactive.
            if (yvalue > 3.7f || yvalue < -9.0f)
            {
                userInfos[i].gameObject.SetActiveRecursively(false);
            }
            else
            {
                userInfos[i].gameObject.SetActiveRecursively(true);
            }
        }

        if (m_BtnAddFriendList)
        {
            // After the loop i equals userInfos.Count, so the load-more button takes the slot
            // right after the last row.
            yvalue = 2.5f - i * rankBlockHeight - pageScrolled;
            m_BtnAddFriendList.transform.position = new Vector3(0, yvalue, -1.5f) + new Vector3(0, 1, 0);

            if (yvalue > 3.7f || yvalue < -9.0f)
            {
                m_BtnAddFriendList.gameObject.SetActiveRecursively(false);
            }
            else
            {
                m_BtnAddFriendList.gameObject.SetActiveRecursively(true);
            }
        }


        // Refreshes the invite event count every frame while the panel exists.
        if( m_InviteEventInfo )
        {
            m_InviteEventCount.text = LCSocialPlatform.myUserInfo.EventCount_InviteCount.ToString();
        }
    }

    /// <summary>
    /// Second step of the auth retry. On success, or when the status is missing, it requests the
    /// blocked list again with the same callback; a failed status shows an error and ends the
    /// retry.
    /// </summary>
    void RestAPICallbackServerTime( Hashtable returnData )
    {
        if( returnData.ContainsKey("status") )
        {
            if( (int)returnData["status"] != (int)STATUS.SUCCESS )
            {
                GameManager.loadingScreen.Error( (STATUS)(int)returnData["status"], "IS069GF:" + ( returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty ) );

                return;
            }
        }
        else    
        {
            Debug.Log("returnData[\"status\"] = null");
        }
            
        RestAPI.singleton.GetInviteBlockedList( new RestAPIReturnCallback( RestAPICallback ) );
    }
    
    /// <summary>
    /// Allows one auth retry per scene instance; a second FAIL_REQUEST_NO_GAME_AUTH falls into the
    /// error branch.
    /// </summary>
    bool failedAuthtryAgain = false;
    void RestAPICallback( Hashtable returnData )
    {
        // Cleared before any branch, so every return, the retry included, leaves the loading
        // screen off.
        GameManager.LoadingScreenOff();

        if( returnData.ContainsKey("status") )
        {
            if( (int)returnData["status"] == (int)STATUS.FAIL_REQUEST_NO_GAME_AUTH && failedAuthtryAgain == false )
            {
                RestAPI.singleton.GetServerUnixTime(new RestAPIReturnCallback(RestAPICallbackServerTime));
                
                failedAuthtryAgain = true;

                return;
            }
            else if( (int)returnData["status"] != (int)STATUS.SUCCESS )
            {

                GameManager.loadingScreen.Error( (STATUS)(int)returnData["status"], new Vector3( 0f, 0f, -2f), "IS069GF:" + ( returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty ) );

                return;
            }
        }
        else    
        {
            // A response without a status is logged and handled like a success.
            Debug.Log("returnData[\"status\"] = null");
        }


        if( Application.loadedLevelName != levelName )
        {
            return ;
        }

        if(loaded)
        {
            return;
        }
        loaded = true;


        AddFriendList();


        // Spawns one notice per invite-type event in LCPlatform.eventList, only while the event is
        // on and no tab switch cleared showEvent.
        if (showEvent && EventSpecificVariables.EventInviteOn)
        {
            foreach (EVENTINFO eventInfo in LCPlatform.eventList)
            {
                if (eventInfo.eventType == EventSpecificVariables.EventType_Invite)
                {
                    InviteEventNotice eventNotice = Instantiate(m_InviteEventNoticePrefab) as InviteEventNotice;

                    eventNotice.SetInviteEvent(eventInfo);
                }
            }
        }

        // Reset so the next load shows notices again unless another tab switch clears it.
        showEvent = true;
        
        // Logs the user id and level through LCFlurry under the event name below.
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add("UserID", LCSocialPlatform.myUserInfo.userId);
        dictionary.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
        
        LCFlurry.LogFlurryWithParameters("Scene_EnergyShop", false, dictionary);
    }

    /// <summary>
    /// Entry point for both the first build and the load-more button; the static mode decides which
    /// source list is read.
    /// </summary>
    public void AddFriendList()
    {
        if( showingInviteTab )
        {
            AddFriendList_Invite();
        }
        else
        {
            AddFriendList_Nudge();
        }

        
    }

    /// <summary>
    /// Appends rows for LCSocialPlatform.noAppFriendList from numOfFriends onward. It skips entries
    /// whose canInvite is false, which PandaUIButtonInviteUser sets after a sent invite, and stops
    /// after MaxFriendCount rows.
    /// </summary>
    public void AddFriendList_Invite()
    {
        int i = 0;

        int rankingCount = LCSocialPlatform.RankingList.Count;
        int friendlistCount = LCSocialPlatform.noAppFriendList.Count;
        int count = MaxFriendCount;
        int countToSend = 0;

        int target = 0;


        // Last row's world y, or 4.0 for an empty list. This is only a starting spot, since Update
        // rewrites every row's position each frame.
        float yPos = userInfos.Count == 0 ? 4.0f : userInfos[userInfos.Count - 1].transform.position.y;

        if (numOfFriends < friendlistCount)
        {
            i = 0;
            target = numOfFriends;

            // i counts scanned entries and target = numOfFriends + i is the list index; skipped
            // entries advance i as well.
            for (; target < friendlistCount; i++ , target = numOfFriends + i)
            {
                if (LCSocialPlatform.noAppFriendList[target].canInvite == false)
                    continue;

                InviteUserInfo instance = Instantiate(userInfoPrefab) as InviteUserInfo;

                instance.transform.position = new Vector3(0, yPos - target * rankBlockHeight, -1f);
                // Passes target+1, and SetFriendNumber subtracts one, so the button's friendNumber
                // is the list index later used to read the name and write canInvite back.
                instance.SetFriendNumber(target+1, true);
                instance.username.text = LCSocialPlatform.noAppFriendList[target].userName;
                LCSocialPlatform.LoadUserProfileImage(PLATFORM.Old_Obnenix, instance.picture, LCSocialPlatform.noAppFriendList[target].userId, false);
                // Created inactive; Update activates it once it falls inside the visible band.
                instance.gameObject.SetActiveRecursively(false);
                // Must follow SetFriendNumber, because CanInviteOrNudge reads inviteOrNudge and
                // friendNumber to choose the material and write the flag back into the list.
                instance.CanInviteOrNudge(true);
                    

                userInfos.Add(instance);
                countToSend++;    
                
                if (countToSend >= MaxFriendCount)
                {
                    break;
                }
                    
            }
            // After a full scan i = length - numOfFriends, so numOfFriends becomes the list
            // length. After a break, i was not incremented for the last added entry, so
            // numOfFriends points at that entry and the ++ below moves past it. Example: starting
            // at 0 with 60 invitable friends, the loop breaks at target 49; numOfFriends becomes
            // 49, then 50, and the next call resumes at 50.
            numOfFriends += i;
            count -= countToSend;
        }

        if (m_BtnAddFriendList)
        {
            // The button is destroyed once the whole list has been scanned; otherwise it moves to
            // the last row's height.
            if (numOfFriends >= LCSocialPlatform.noAppFriendList.Count)
            {
                Destroy(m_BtnAddFriendList.gameObject);
            }
            else
            {
                yPos = userInfos.Count == 0 ? 4.0f : userInfos[userInfos.Count - 1].transform.position.y;
                m_BtnAddFriendList.transform.position = new Vector3(0, yPos, -1f);
                numOfFriends++;
            }
        }
    }

    /// <summary>
    /// Uses the same resume-and-cap scheme as AddFriendList_Invite over
    /// LCSocialPlatform.RankingList, skipping entries whose canNudge is false and the player's own
    /// entry.
    /// </summary>
    public void AddFriendList_Nudge()
    {
        int i = 0;

        int rankingCount = LCSocialPlatform.RankingList.Count;
        int friendlistCount = 0;
        int count = MaxFriendCount;
        int countToSend = 0;

        int target = 0;


        float yPos = userInfos.Count == 0 ? 4.0f : userInfos[userInfos.Count - 1].transform.position.y;

        if (numOfFriends < LCSocialPlatform.RankingList.Count)
        {
            i = 0;
            target = numOfFriends;

            for (; target < rankingCount; i++, target = numOfFriends + i)
            {
                if (LCSocialPlatform.RankingList[target].canNudge == false)
                    continue;

                // The player's own ranking entry is never offered as a nudge target.
                if (LCSocialPlatform.RankingList[target].userId == LCSocialPlatform.myUserInfo.userId)
                    continue;


                InviteUserInfo instance = Instantiate(userInfoPrefab) as InviteUserInfo;

                instance.transform.position = new Vector3(0, yPos - target * rankBlockHeight, -1f);
                // false marks the row as a nudge, so its button later indexes RankingList.
                instance.SetFriendNumber(target+1, false);
                instance.username.text = LCSocialPlatform.RankingList[target].userName;
                LCSocialPlatform.LoadUserProfileImage(PLATFORM.Old_Obnenix, instance.picture, LCSocialPlatform.RankingList[target].userId, false);
                instance.gameObject.SetActiveRecursively(false);
                instance.CanInviteOrNudge(true);


                userInfos.Add(instance);
                countToSend++;    

                if (countToSend >= MaxFriendCount)
                {
                    break;
                }

            }
            // Same bookkeeping as in AddFriendList_Invite, including the ++ that steps past the
            // last added entry after a break.
            numOfFriends += i;
            count -= countToSend;
        }

        if (m_BtnAddFriendList)
        {
            if (numOfFriends >= LCSocialPlatform.RankingList.Count)
            {
                Destroy(m_BtnAddFriendList.gameObject);
            }
            else
            {
                yPos = userInfos.Count == 0 ? 4.0f : userInfos[userInfos.Count - 1].transform.position.y;
                m_BtnAddFriendList.transform.position = new Vector3(0, yPos, -1f);
                numOfFriends++;
            }
        }
    }
}
