/*
 * Runs the login scene. It loads base and user data, finishes social login, then makes a chain of
 * REST requests: Init, up to four data downloads, then Home. Each response comes back through a
 * callback that picks the next request. _firstReceivedData tracks which downloads are still
 * pending, and one-shot flags allow a single retry after an Unauthorized status. A spinner
 * coroutine turns until Home succeeds and reports an error once 60 seconds pass. Update shows
 * event and company notice windows once Init has passed, and loads the next scene after Home
 * succeeds and every notice window is gone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WELROFEN;

/// <summary>
/// Start publishes the component through the static Instance and resets the static flags, so other
/// code can read the login progress through this type.
/// </summary>
public class LoginObject : MonoBehaviour {
    public TextMesh m_TxtObnenixLoading;
    public ConfirmModal m_PopupCheckUpdatePrefab;
    /// <summary>
    /// Set true only when the server reports a newer client version than this build. The chain then
    /// stops at the update popup.
    /// </summary>
    public static bool IsUpdate = false;
    /// <summary>
    /// Set true only at the end of a successful Home response.
    /// </summary>
    public static bool IsDone = false;
    public MeshRenderer m_ShotLoading;
    public Transform m_TransfromShotLoading;
    /// <summary>
    /// Constructor arguments are days, hours, minutes, seconds and milliseconds, so this is a 60
    /// second limit for the spinner.
    /// </summary>
    TimeSpan span = new TimeSpan(0, 0, 0, 60, 0);

    /// <summary>
    /// Assigned in Start. SetLoadingText dereferences it, so it must not be called before Start has
    /// run.
    /// </summary>
    public static LoginObject Instance;

    /// <summary>
    /// Every notice window created here is added to this list. Update holds back the scene change
    /// while any entry is still a live object.
    /// </summary>
    private List<GameObject> windows;
    /// <summary>
    /// Set when Init passes the version check and cleared by Update after it spawns the notices, so
    /// the notices are built once per Init.
    /// </summary>
    private bool isInitDone = false;

    private bool failedAuthtryAgain = false;
    /// <summary>
    /// Each retry flag lets one Unauthorized response trigger a server time fetch and one retry. If
    /// that request fails with Unauthorized again, the response falls through to the error screen.
    /// </summary>
    private bool failedAuthtryAgainCachedScore = false;
    private bool failedAuthtryAgainHome = false;
    /// <summary>
    /// Set after Home succeeds. Together with the logo flag, it gates the scene change in Update.
    /// </summary>
    private bool sceneLoaded = false;

    public EventNotice eventNoticeImagePrefab;
    public EventNotice eventNoticeTextPrefab;

    /// <summary>
    /// The static flags are reset here because static fields keep their values across scene loads.
    /// </summary>
    void Start() {
        windows = new List<GameObject>();
        LoginObject.IsUpdate = false;
        LoginObject.IsDone = false;
		LoginObject.Instance = this;
        m_TxtObnenixLoading.text = PandaUITextMesh.GetText(1001);
        GameManager.isLoginEventWindow = true;
        ShotLoaingOn();
        // The user data load starts only after the base load succeeds. If the base load fails, the
        // failure is only logged and the spinner runs until its timeout error.
        IXNEBEX.DataIOManager.LoadBaseAll((bool isSuccessBaseLoad) => {
            LCDebug.Log("isSuccessBaseLoad : " + isSuccessBaseLoad);
            if (isSuccessBaseLoad) {
                IXNEBEX.DataIOManager.LoadUserAll((bool isSuccessApplyUser) => {
                    LCDebug.Log("isSuccessApplyUser : " + isSuccessApplyUser);
                    if (isSuccessApplyUser) {
                    } else {
                        // When the user data could not be applied, an account is created and the
                        // same arrangement steps below still run.
                        IXNEBEX.UserManager.CreateFacebookAccount();
                    }
                    IXNEBEX.UserManager.ArrangeUserFromLevel();
                    IXNEBEX.PandaManager.ArrangeAllPandaFromLevel(LCSocialPlatform.myUserInfo.level);
                    IXNEBEX.PetManager.ArrangeAllPetFromLevel();
                    // The friend list callback always passes true, so this path always continues
                    // into the REST chain.
                    LCSocialPlatform.LoadFriendList(() => LoginCallback(SOCIALPROTOCOL.LOGIN, true));
                });
            }
            else {
                Debug.LogError("LoginObject.Start : Init Error");
            }
        });
    }
    /// <summary>
    /// The coroutine is started by its string name because StopCoroutine with a name only stops
    /// coroutines started that way. The Home callback relies on this.
    /// </summary>
    public void ShotLoaingOn()
    {
        m_ShotLoading.enabled = true;
        StartCoroutine("Co_ShotLoadingAnim");
    }
    /// <summary>
    /// Turns the spinner a fixed -0.1 about local z on every frame. Once more than 60 seconds have
    /// passed, it leaves the loop and shows an error. Home stops it first if the chain completes in
    /// time.
    /// </summary>
    public virtual IEnumerator Co_ShotLoadingAnim()
    {
        Vector3 target = new Vector3(0.0f, 0.0f, 1f);
        DateTime time = DateTime.UtcNow;
        bool timeOver = false;
        while (true)
        {
            m_TransfromShotLoading.RotateAroundLocal(target, -0.1f);
            yield return null;

            // The time is checked after the yield, so the spinner always turns at least one frame
            // before the check.
            if ((DateTime.UtcNow - time) > span)
            {
                timeOver = true;
                break;
            }
        }
        if (timeOver)
        {
            GameManager.loadingScreen.Error(STATUS.Fail, "LO039GCT");
        }
    }

    /// <summary>
    /// Hides the loading screen. On success it starts Init, whose response and every later download
    /// response go to RestAPICallback.
    /// </summary>
    private void LoginCallback(SOCIALPROTOCOL protocol, bool isSuccess) {
        GameManager.LoadingScreenOff();

        if (isSuccess == true) {
            if (m_TxtObnenixLoading != null) {
                m_TxtObnenixLoading.text = PandaUITextMesh.GetText(1003);
            }
            RestAPI.singleton.Init(RestAPICallback);
        }
        else {
            Application.LoadLevel("FirstLogin");
        }
    }

    /// <summary>
    /// Holds the Init response. The four download keys in it mean "still to fetch". Each key is
    /// removed when its download is saved, and added back with a placeholder value when the local
    /// copy is missing.
    /// </summary>
    Hashtable _firstReceivedData;
    /// <summary>
    /// Checks the status, then branches on the protocol of the response. Each branch saves what
    /// arrived and requests the next pending download, or goes to Home when nothing is left.
    /// </summary>
    private void RestAPICallback(Hashtable returnData) {
        // A response without a status is only logged and handled as a success.
        if (returnData.ContainsKey("status")) {
            if ((int)returnData["status"] != (int)(STATUS.Success)) {
                GameManager.loadingScreen.Error((STATUS)(int)returnData["status"], new Vector3(0, 0, -2), "LO040GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
                return;
            }
        }
        else {
            Debug.Log("returnData[\"status\"] = null");
        }

        if ((int)returnData["protocol"] == (int)PROTOCOL.Init) {
            // An older client clears all notifications, flags the update and shows the store
            // popup. The chain stops here, so Home is never requested.
            if (DiscoPandaGamePlatform.CLIENT_VERSION < DiscoPandaGamePlatform.CLIENT_VERSION_FROM_SERVER) {
                LCPlatform.ClearAllNotification();
                LCNotification.AllLocalNotificationCancel();
                LoginObject.IsUpdate = true;
                CheckUpdatePopup();
                return;
            }
            // Marked only after the version check, so Update shows notices only for a client that
            // may continue.
            isInitDone = true;
            if (m_TxtObnenixLoading != null) {
                m_TxtObnenixLoading.text = PandaUITextMesh.GetText(1002);
            }
            _firstReceivedData = returnData;
            // Keys present in the Init response are fetched in this order: message, chain score,
            // perfect bonus, fever score. Each download's branch below requests whichever keys
            // remain.
            if (returnData.ContainsKey("pushkakaomessage")) {
                RestAPI.singleton.GetMessageData(RestAPICallback);
                return;
            }
            if (returnData.ContainsKey("chainscore")) {
                RestAPI.singleton.GetChainScoreData(RestAPICallback);
                return;
            }
            if (returnData.ContainsKey("perfectbonus"))
            {
                RestAPI.singleton.GetPerfectBonusData(RestAPICallback);
                return;
            }
            if (returnData.ContainsKey("feverpatternperfectscore"))
            {
                RestAPI.singleton.GetFeverPerfectScoreData(RestAPICallback);
                return;
            }
            // Reached when Init named none of the four downloads. The && chain stops at the first
            // LoadDLC that returns false. If all four local copies load, Home is requested
            // directly.
            if (DiscoPandaGamePlatform.LoadDLC(DLCTYPE.MessageDATA) &&
                DiscoPandaGamePlatform.LoadDLC(DLCTYPE.ChainScoreDATA) &&
                DiscoPandaGamePlatform.LoadDLC(DLCTYPE.perfectBonusDATA) &&
                DiscoPandaGamePlatform.LoadDLC(DLCTYPE.FeverPerfectScoreDATA))
            {
                RestAPI.singleton.Home(RestAPICallbackHome);
            }
			else {
                // Any missing local copy causes all four downloads to be fetched, starting with
                // messages. Add throws on an existing key, but each of these keys was checked
                // absent above.
                _firstReceivedData.Add("pushkakaomessage", "v0.0");
                _firstReceivedData.Add("chainscore", "v0.0");
                _firstReceivedData.Add("perfectbonus", "v0.0");
                _firstReceivedData.Add("feverpatternperfectscore", "v0.0");
                RestAPI.singleton.GetMessageData(RestAPICallback);
            }
        }
        else if ((int)returnData["protocol"] == (int)PROTOCOL.Msg) {
            DiscoPandaGamePlatform.SaveDLC(DLCTYPE.MessageDATA);
            _firstReceivedData.Remove("pushkakaomessage");
            if (_firstReceivedData.ContainsKey("chainscore")) {
                RestAPI.singleton.GetChainScoreData(RestAPICallback);
            }
            else if (_firstReceivedData.ContainsKey("perfectbonus"))
            {
                RestAPI.singleton.GetPerfectBonusData(RestAPICallback);
            }
            else if (_firstReceivedData.ContainsKey("feverpatternperfectscore"))
            {
                RestAPI.singleton.GetFeverPerfectScoreData(RestAPICallback);
            }
            else if (DiscoPandaGamePlatform.LoadDLC(DLCTYPE.ChainScoreDATA) &&
                DiscoPandaGamePlatform.LoadDLC(DLCTYPE.perfectBonusDATA) &&
                DiscoPandaGamePlatform.LoadDLC(DLCTYPE.FeverPerfectScoreDATA))
            {
                RestAPI.singleton.Home(RestAPICallbackHome);
            }
            else if (!DiscoPandaGamePlatform.LoadDLC(DLCTYPE.ChainScoreDATA))
            {
                _firstReceivedData.Add("chainscore", "v0.0");
                RestAPI.singleton.GetChainScoreData(RestAPICallback);
            }
            else if (!DiscoPandaGamePlatform.LoadDLC(DLCTYPE.perfectBonusDATA))
            {
                _firstReceivedData.Add("perfectbonus", "v0.0");
                RestAPI.singleton.GetPerfectBonusData(RestAPICallback);
            }
            else if (!DiscoPandaGamePlatform.LoadDLC(DLCTYPE.FeverPerfectScoreDATA))
            {
                _firstReceivedData.Add("feverpatternperfectscore", "v0.0");
                RestAPI.singleton.GetFeverPerfectScoreData(RestAPICallback);
            }
        }
        else if ((int)returnData["protocol"] == (int)PROTOCOL.ChainScoreData) {
            DiscoPandaGamePlatform.SaveDLC(DLCTYPE.ChainScoreDATA);
            _firstReceivedData.Remove("chainscore");
            if (_firstReceivedData.ContainsKey("pushkakaomessage")) {
                RestAPI.singleton.GetMessageData(RestAPICallback);
            }
            else if (_firstReceivedData.ContainsKey("perfectbonus"))
            {
                RestAPI.singleton.GetPerfectBonusData(RestAPICallback);
            }
            else if (_firstReceivedData.ContainsKey("feverpatternperfectscore"))
            {
                RestAPI.singleton.GetFeverPerfectScoreData(RestAPICallback);
            }
            else if (DiscoPandaGamePlatform.LoadDLC(DLCTYPE.MessageDATA) &&
                DiscoPandaGamePlatform.LoadDLC(DLCTYPE.perfectBonusDATA) &&
                DiscoPandaGamePlatform.LoadDLC(DLCTYPE.FeverPerfectScoreDATA))
            {
                RestAPI.singleton.Home(RestAPICallbackHome);
            }
            else if (!DiscoPandaGamePlatform.LoadDLC(DLCTYPE.MessageDATA))
            {
                _firstReceivedData.Add("pushkakaomessage", "v0.0");
                RestAPI.singleton.GetMessageData(RestAPICallback);
            }
            else if (!DiscoPandaGamePlatform.LoadDLC(DLCTYPE.perfectBonusDATA))
            {
                _firstReceivedData.Add("perfectbonus", "v0.0");
                RestAPI.singleton.GetPerfectBonusData(RestAPICallback);
            }
            else if (!DiscoPandaGamePlatform.LoadDLC(DLCTYPE.FeverPerfectScoreDATA))
            {
                _firstReceivedData.Add("feverpatternperfectscore", "v0.0");
                RestAPI.singleton.GetFeverPerfectScoreData(RestAPICallback);
            }
        }
        else if ((int)returnData["protocol"] == (int)PROTOCOL.PerfectBonusData) {
            DiscoPandaGamePlatform.SaveDLC(DLCTYPE.perfectBonusDATA);
            _firstReceivedData.Remove("perfectbonus");
            if (_firstReceivedData.ContainsKey("pushkakaomessage")) {
                RestAPI.singleton.GetMessageData(RestAPICallback);
            }
            else if (_firstReceivedData.ContainsKey("chainscore"))
            {
                RestAPI.singleton.GetChainScoreData(RestAPICallback);
            }
            else if (_firstReceivedData.ContainsKey("feverpatternperfectscore"))
            {
                RestAPI.singleton.GetFeverPerfectScoreData(RestAPICallback);
            }
            else if (DiscoPandaGamePlatform.LoadDLC(DLCTYPE.MessageDATA) &&
                DiscoPandaGamePlatform.LoadDLC(DLCTYPE.ChainScoreDATA) &&
                DiscoPandaGamePlatform.LoadDLC(DLCTYPE.FeverPerfectScoreDATA))
            {
                RestAPI.singleton.Home(RestAPICallbackHome);
            }
            else if (!DiscoPandaGamePlatform.LoadDLC(DLCTYPE.ChainScoreDATA))
            {
                _firstReceivedData.Add("chainscore", "v0.0");
                RestAPI.singleton.GetChainScoreData(RestAPICallback);
            }
            else if (!DiscoPandaGamePlatform.LoadDLC(DLCTYPE.MessageDATA))
            {
                _firstReceivedData.Add("pushkakaomessage", "v0.0");
                RestAPI.singleton.GetMessageData(RestAPICallback);
            }
            else if (!DiscoPandaGamePlatform.LoadDLC(DLCTYPE.FeverPerfectScoreDATA))
            {
                _firstReceivedData.Add("feverpatternperfectscore", "v0.0");
                RestAPI.singleton.GetFeverPerfectScoreData(RestAPICallback);
            }
        }
		else if ((int)returnData["protocol"] == (int)PROTOCOL.FeverPerfectScoreData) {
            DiscoPandaGamePlatform.SaveDLC(DLCTYPE.FeverPerfectScoreDATA);
            _firstReceivedData.Remove("feverpatternperfectscore");
            if (_firstReceivedData.ContainsKey("pushkakaomessage")) {
                RestAPI.singleton.GetMessageData(RestAPICallback);
            }
            else if (_firstReceivedData.ContainsKey("chainscore"))
            {
                RestAPI.singleton.GetChainScoreData(RestAPICallback);
            }
            else if (_firstReceivedData.ContainsKey("perfectbonus"))
            {
                RestAPI.singleton.GetPerfectBonusData(RestAPICallback);
            }
            else if (DiscoPandaGamePlatform.LoadDLC(DLCTYPE.MessageDATA) &&
                DiscoPandaGamePlatform.LoadDLC(DLCTYPE.ChainScoreDATA) &&
                DiscoPandaGamePlatform.LoadDLC(DLCTYPE.perfectBonusDATA))
            {
                RestAPI.singleton.Home(RestAPICallbackHome);
            }
            else if (!DiscoPandaGamePlatform.LoadDLC(DLCTYPE.MessageDATA))
            {
                _firstReceivedData.Add("pushkakaomessage", "v0.0");
                RestAPI.singleton.GetMessageData(RestAPICallback);
            }
            else if (!DiscoPandaGamePlatform.LoadDLC(DLCTYPE.ChainScoreDATA))
            {
                _firstReceivedData.Add("chainscore", "v0.0");
                RestAPI.singleton.GetChainScoreData(RestAPICallback);
            }
            else if (!DiscoPandaGamePlatform.LoadDLC(DLCTYPE.perfectBonusDATA))
            {
                _firstReceivedData.Add("perfectbonus", "v0.0");
                RestAPI.singleton.GetPerfectBonusData(RestAPICallback);
            }
		}
	}

	/// <summary>
	/// Runs after the server time has been fetched for a retry. It resends every request whose
	/// retry flag is set, so more than one request can go out from a single call.
	/// </summary>
	private void RestAPICallbackServerTime(Hashtable returnData) {
		if (returnData.ContainsKey("status")) {
			if ((int)returnData["status"] != (int)(STATUS.Success)) {
				GameManager.loadingScreen.Error((STATUS)(int)returnData["status"], "LO041GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
				return;
			}
		}
		else {
			Debug.Log("returnData[\"status\"] = null");
		}
		if (failedAuthtryAgain) {
			RestAPI.singleton.Init(RestAPICallback);
		}
		if (failedAuthtryAgainCachedScore) {
			RestAPI.singleton.SendGameResultCached(RestAPICallbackResultCached);
		}
		if (failedAuthtryAgainHome) {
			RestAPI.singleton.Home(RestAPICallbackHome);
		}		
	}

	/// <summary>
	/// A null response is handled like a success and goes straight to Home. The first Unauthorized
	/// response sets the flag and retries through the server time fetch. Any other non-success
	/// status shows the error screen.
	/// </summary>
	private void RestAPICallbackResultCached(Hashtable returnData) {
		if (returnData == null) {
			RestAPI.singleton.Home(RestAPICallbackHome);
			return;
		}
		if (returnData.ContainsKey("status")) {
			if ((int)returnData["status"] == (int)STATUS.Unauthorized && !failedAuthtryAgainCachedScore) {
				RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
				failedAuthtryAgainCachedScore = true;
				return;
			}
			if ((int)returnData["status"] != (int)(STATUS.Success)) {
				GameManager.loadingScreen.Error((STATUS)(int)returnData["status"], new Vector3(0, 0, -2), "LO042GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
				return;
			}
		}
		else {
			Debug.Log("returnData[\"status\"] = null");
		}
		RestAPI.singleton.Home(RestAPICallbackHome);
	}

	/// <summary>
	/// Static helper for other code to change the loading text through Instance.
	/// </summary>
	public static void SetLoadingText(int textID) {
		Instance.m_TxtObnenixLoading.text = PandaUITextMesh.GetText(textID);
	}

	/// <summary>
	/// Final step of the chain. After the status checks, it stores the Home response for
	/// GameManager, refreshes notifications, stops the spinner and lets Update change scenes.
	/// </summary>
	private void RestAPICallbackHome(Hashtable returnData) {
		if (returnData.ContainsKey("status")) {
			// The flag is set only after the server time request goes out, and it is cleared below
			// on success. Each Home attempt therefore gets at most one Unauthorized retry until
			// one succeeds.
			if ((int)returnData["status"] == (int)STATUS.Unauthorized && !failedAuthtryAgainHome) {
				RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
				failedAuthtryAgainHome = true;
				return;
			}
			if ((int)returnData["status"] != (int)(STATUS.Success)) {
				GameManager.loadingScreen.Error((STATUS)(int)returnData["status"], new Vector3(0, 0, -2), "LO043GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
				return;
			}
		}
		else {
			Debug.Log("returnData[\"status\"] = null");
		}
		
		failedAuthtryAgainHome = false;
		// Any event of the invite type turns the invite flag on. Nothing here turns it off.
		if (LCPlatform.eventList.Count > 0) {
			foreach (EVENTINFO eventInfo in LCPlatform.eventList) {
				if (eventInfo.eventType == EventSpecificVariables.EventType_Invite) {
					EventSpecificVariables.EventInviteOn = true;
				}
			}
		}

		// Destroyed
		if (this == null || gameObject == null) {
			return;
		}

		if (m_TxtObnenixLoading != null) {
			m_TxtObnenixLoading.text = PandaUITextMesh.GetText(1005);
		}
		GameManager.homeRefreshNeeded = RefreshStatus.NotNeeded;
		// Later scenes read this stored Home response, and refreshNeeded is set so that it is not
		// requested again right away.
		GameManager.homeReturnData = returnData;

		LCPlatform.CheckDailyNotification();
		LCPlatform.CheckWeeklyNotification();

        LoginObject.IsDone = true;
        StopCoroutine("Co_ShotLoadingAnim");
        sceneLoaded = true;
    }

    /// <summary>
    /// The notice block runs once, on the first frame where the logo has passed and isInitDone is
    /// set. The scene change check runs on every frame after that.
    /// </summary>
    void Update() {
        if ((GameManager.companylogoPassed && isInitDone)) {
            var notificationOffset = 0;
            // Windows are placed along z starting at -25, and each later window is 5 further. For
            // three windows the offsets are -25, -30 and -35. A skipped entry does not advance the
            // offset. An entry with neither image nor text still advances it.
            notificationOffset += -25;

            // Converts server time to a date. Only its day of month is compared with stored values
            // below.
            var deviceCurrentTime = RestAPI.ConvertFromUnixTimestamp(LCPlatform.currentServerUnixTime);
            foreach (var eventInfo in LCPlatform.eventList) {

                // GetInt returns -1 when nothing is stored for this id. A stored value of 99, or
                // one equal to today's day of month, hides the window while isLoginEventWindow is
                // true.
                int versionNumber = PlayerPrefs.GetInt(string.Format("EventID_{0}", eventInfo.id), -1);

                if (GameManager.isLoginEventWindow && versionNumber != -1 && (versionNumber == deviceCurrentTime.Day || versionNumber == 99)) {
                    continue;
                }

                // An image notice wins over a text notice when both are present.
                if (eventInfo.imageUrl != null && eventInfo.imageUrl != string.Empty) {
                    StartCoroutine(LoadEventNoticeImage(eventInfo.id, eventInfo.imageUrl, eventInfo.pageLinkUrl, notificationOffset, eventInfo.isCheckBox));
                } else if (eventInfo.description != null && eventInfo.description != string.Empty) {
                    LoadEventNoticeText(eventInfo.id, eventInfo.title, eventInfo.description, eventInfo.pageLinkUrl, notificationOffset, eventInfo.isCheckBox);
                }
                notificationOffset += -5;
            }

            foreach (var notice in LCPlatform.noticeList) {

                // Company notices use the same suppression rule with their own key prefix.
                int versionNumber = PlayerPrefs.GetInt(string.Format("NoticeID_{0}", notice.id), -1);

                if (GameManager.isLoginEventWindow && versionNumber != -1 && (versionNumber == deviceCurrentTime.Day || versionNumber == 99)) {
                    continue;
                }

                if (notice.imageUrl != null && notice.imageUrl != string.Empty) {
                    StartCoroutine(LoadCompanyNoticeImage(notice.id, notice.imageUrl, notificationOffset, notice.isCheckBox));
                } else if (notice.description != null && notice.description != string.Empty) {
                    LoadCompanyNoticeText(notice.id, notice.title, notice.description, notificationOffset, notice.isCheckBox);
                }
                notificationOffset += -5;
            }

            // Cleared so the same notices are not spawned again on the next frame.
            isInitDone = false;
        }

        // A closed window is destroyed and compares equal to null. Any remaining live window keeps
        // the scene from changing until it closes.
        if (!sceneLoaded || !GameManager.companylogoPassed) {
            return;
        }
        // Image coroutines add their window before their first yield, and StartCoroutine runs up
        // to that point at once, so every window is in the list before this check.
        foreach (GameObject g in windows) {
            if (g != null) {
                return;
            }
        }
        Application.LoadLevel("GameStartSceneSelector");
	}

    public Notice companyNoticeImagePrefab;
    public Notice companyNoticeTextPrefab;

    /// <summary>
    /// Hides the loading screen and shows the update modal. Confirming it calls GoToStore.
    /// </summary>
    public void CheckUpdatePopup() {
        GameManager.LoadingScreenOff();
        ConfirmModal popup = GameObject.Instantiate(m_PopupCheckUpdatePrefab) as ConfirmModal;
        popup.textTitle.text = PandaUITextMesh.GetText(2109);
        popup.textBody.text = PandaUITextMesh.GetText(2110);
        popup.modalConfirmCallback = GoToStore;
    }

    /// <summary>
    /// Opens the store page for the app and then quits, so the player cannot continue with the
    /// older client.
    /// </summary>
    public void GoToStore() {
        Application.OpenURL("market://details?id=com.seldetro.discopanda");
        Debug.Log("Application.Quit : " + this.name + "(" + this.GetType().ToString() + ")");
        Application.Quit();
    }

    void OnApplicationPause(bool pause) {
    }

    /// <summary>
    /// Returns to the first login scene, but only when social login reports no active login.
    /// </summary>
    private void ReLoadFirstLogin() {
        if (LCSocialPlatform.IsLogin() == false) {
            GameManager.LoadingScreenOff();
            Application.LoadLevel("FirstLogin");
        }
    }

    /// <summary>
    /// Creates the window and registers it in windows before any download, so Update waits for it.
    /// The image is read from a PNG cache file named by id when one exists. Otherwise it is
    /// downloaded, shown, and written to that file.
    /// </summary>
    IEnumerator LoadEventNoticeImage(string id, string imageurl, string url, float posZ, bool isCheckBox) {
        var notice = (EventNotice)GameObject.Instantiate(eventNoticeImagePrefab);
        notice.transform.Translate(0, 0, posZ);
        notice.ID = id;
        windows.Add(notice.gameObject);
        // With an empty link URL, the link button is destroyed instead of being given an address.
        if (url != string.Empty) {
            notice.URLButton.URL = url;
        } else {
            GameObject.Destroy(notice.URLButton.gameObject);
        }

        // Without the checkbox option, all four checkbox parts that exist are removed.
        if (isCheckBox == false) {
            if (notice.checkBoxNever != null) {
                GameObject.Destroy(notice.checkBoxNever.gameObject);
            }
            if (notice.checkBoxNeverString != null) {
                GameObject.Destroy(notice.checkBoxNeverString.gameObject);
            }
            if (notice.checkBoxToday != null) {
                GameObject.Destroy(notice.checkBoxToday.gameObject);
            }
            if (notice.checkBoxTodayString != null) {
                GameObject.Destroy(notice.checkBoxTodayString.gameObject);
            }
        } 

        var imagePath = string.Format("{0}/{1}", SystemCore.GetAssetPath(), "EventImage_" + id + ".png");
        if (LCFileManager.FileExists(imagePath) == true) {
            Debug.LogError("Image Exist!");
            byte[] imageData = LCFileManager.FileReadAllBytes(imagePath);
            // LoadImage resizes the texture to the decoded image, so 50 by 50 is only its starting
            // size.
            Texture2D image = new Texture2D(50, 50, TextureFormat.ARGB32, false);
            image.LoadImage(imageData);
            notice.ImageBox.renderer.material.SetTexture("_MainTex", image);
        } else {
            Debug.LogError("Image not Exist!");
            var www = new WWW(imageurl);
            yield return www;

            if (www.error == null) {
                // The player may close the window while the download runs. The texture is applied
                // only if the window still exists, but it is cached either way.
                if (notice != null && notice.ImageBox != null) {
                    notice.ImageBox.renderer.material.SetTexture("_MainTex", www.texture);
                }
                LCFileManager.FileWriteAllBytes(imagePath, www.texture.EncodeToPNG());
            } else {
                Debug.Log("LoadEventNoticeImage error = " + www.error);
            }
        }
    }

    /// <summary>
    /// Text form of an event notice. It sets title and body, applies the same link and checkbox
    /// rules, and then registers the window.
    /// </summary>
    private void LoadEventNoticeText(string id, string title, string body, string url, float posZ, bool isCheckBox) {
        var notice = (EventNotice)GameObject.Instantiate(eventNoticeTextPrefab);
        notice.transform.Translate(0, 0, posZ);
        notice.ID = id;
        notice.textTitle.text = title;
        notice.textBody.text = body;
        if (url != string.Empty) {
            notice.URLButton.URL = url;
        } else {
            GameObject.Destroy(notice.URLButton.gameObject);
        }

        if (isCheckBox == false) {
            if (notice.checkBoxNever != null) {
                GameObject.Destroy(notice.checkBoxNever.gameObject);
            }
            if (notice.checkBoxNeverString != null) {
                GameObject.Destroy(notice.checkBoxNeverString.gameObject);
            }
            if (notice.checkBoxToday != null) {
                GameObject.Destroy(notice.checkBoxToday.gameObject);
            }
            if (notice.checkBoxTodayString != null) {
                GameObject.Destroy(notice.checkBoxTodayString.gameObject);
            }
        } 

        windows.Add(notice.gameObject);
    }

    /// <summary>
    /// Company version of the image notice. It has no link button, and its cache file uses a
    /// NoticeImage_ prefix so it never clashes with event images of the same id.
    /// </summary>
    IEnumerator LoadCompanyNoticeImage(string id, string imageurl, float posZ, bool isCheckBox) {
        var notice = (Notice)GameObject.Instantiate(companyNoticeImagePrefab);
        notice.ID = id;
        notice.transform.Translate(0, 0, posZ);
        windows.Add(notice.gameObject);

        if (isCheckBox == false) {
            if (notice.checkBoxNever != null) {
                GameObject.Destroy(notice.checkBoxNever.gameObject);
            }
            if (notice.checkBoxNeverString != null) {
                GameObject.Destroy(notice.checkBoxNeverString.gameObject);
            }
            if (notice.checkBoxToday != null) {
                GameObject.Destroy(notice.checkBoxToday.gameObject);
            }
            if (notice.checkBoxTodayString != null) {
                GameObject.Destroy(notice.checkBoxTodayString.gameObject);
            }
        } 

        var imagePath = string.Format("{0}/{1}", SystemCore.GetAssetPath(), "NoticeImage_" + id + ".png");
        if (LCFileManager.FileExists(imagePath) == true) {
            Debug.LogError("Image Exist!");
            byte[] imageData = LCFileManager.FileReadAllBytes(imagePath);
            Texture2D image = new Texture2D(50, 50, TextureFormat.ARGB32, false);
            image.LoadImage(imageData);
            notice.Image.renderer.material.SetTexture("_MainTex", image);
        } else {
            var www = new WWW(imageurl);
            yield return www;
            if (www.error == null) {
                if (notice != null && notice.Image != null) {
                    notice.Image.renderer.material.SetTexture("_MainTex", www.texture);
                }
                LCFileManager.FileWriteAllBytes(imagePath, www.texture.EncodeToPNG());
            } else {
                Debug.Log("LoadCompanyNoticeImage error = " + www.error);
            }
        }
    }

    /// <summary>
    /// Text form of a company notice, with the same checkbox rule and no link button.
    /// </summary>
    private void LoadCompanyNoticeText(string id, string title, string body, float posZ, bool isCheckBox) {
        var notice = (Notice)GameObject.Instantiate(companyNoticeTextPrefab);
        notice.transform.Translate(0, 0, posZ);
        notice.ID = id;
        notice.textTitle.text = title;
        notice.textBody.text = body;

        if (isCheckBox == false) {
            if (notice.checkBoxNever != null) {
                GameObject.Destroy(notice.checkBoxNever.gameObject);
            }
            if (notice.checkBoxNeverString != null) {
                GameObject.Destroy(notice.checkBoxNeverString.gameObject);
            }
            if (notice.checkBoxToday != null) {
                GameObject.Destroy(notice.checkBoxToday.gameObject);
            }
            if (notice.checkBoxTodayString != null) {
                GameObject.Destroy(notice.checkBoxTodayString.gameObject);
            }
        } 

        windows.Add(notice.gameObject);
    }
}
