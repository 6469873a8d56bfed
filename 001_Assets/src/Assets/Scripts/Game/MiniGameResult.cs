/*
 * Shows the result screen of the special panda mini-game and updates the selected panda on the
 * server. Start compares the reached count with the target count from GameManager, then builds
 * either the success view or the failed view: each shows digit sprites, plays sounds, spawns a
 * dancing panda and logs an analytics event. On success, and on failure when a panda was saved
 * during play, the panda is marked activated locally and a PandaActivate request is sent.
 * RestAPICallback and RestAPICallbackServerTime share activatingPandaID and the retry flag, so a
 * LocalTime status leads to a single server-time fetch and a resend of the same request.
 */
using UnityEngine;
using System.Collections;

public class MiniGameResult : MonoBehaviour
{
    [SerializeField]
    GameObject successObject = null;
    [SerializeField]
    GameObject failedObject = null;

    // Success ! Object
    [SerializeField]
    GameObject successPerfectSign = null;
    [SerializeField]
    GameObject successPerfectTargetNumber = null;
    [SerializeField]
    GameObject successPerfectTargetNumber10 = null;
    [SerializeField]
    FireworkParticle successParticle;
    [SerializeField]
    GameObject successPandaClassBadge = null;
    [SerializeField]
    TextMesh successTimeText = null;

    // Failed... Object
    [SerializeField]
    GameObject failedPerfectSign = null;
    [SerializeField]
    GameObject failedPerfectSlash = null;
    [SerializeField]
    GameObject failedPerfectTargetNumber = null;
    [SerializeField]
    GameObject failedPerfectTargetNumber10 = null;
    [SerializeField]
    GameObject failedPerfectPointNumber = null;
    [SerializeField]
    GameObject failedPerfectPointNumber10 = null;
    [SerializeField]
    PandaUIButtonBuyPandaChallenge buttonRetry = null;

    /// <summary>
    /// Digit materials indexed by digit value; each count is drawn as value / 10 and value % 10, so
    /// a count of 27 uses numbs[2] and numbs[7].
    /// </summary>
    [SerializeField] private Material[] numbs = null;

    /// <summary>
    /// Index of the target panda in DiscoPandaGamePlatform.PandaList, set only by SetSuccess; while
    /// it stays -1, Update writes no timer text.
    /// </summary>
    private int pandaIndexNum = -1;

    void Start()
    {
        GameManager.LoadingScreenOff();

        // Success needs a positive target and a reached count at least as high: target 15 with 15
        // reached succeeds, while a target of 0 always fails.
        if (GameManager.lastCountInFeverMode >= GameManager.targetCountInFeverMode && GameManager.targetCountInFeverMode > 0)
        {
            SetSuccess();
        }
        else
        {
            SetFailed();
        }
    }

    /// <summary>
    /// Set after the first LocalTime status so the server-time retry runs only once, and cleared
    /// again when a later callback passes its checks.
    /// </summary>
    bool failedAuthtryAgainPandaList = false;
    /// <summary>
    /// Panda ID of the last activation request, kept so RestAPICallbackServerTime can resend it.
    /// </summary>
    private string activatingPandaID = string.Empty;
    /// <summary>
    /// Each frame, refreshes the remaining time of a "minigame_perfect" panda found in the success
    /// path.
    /// </summary>
    void Update()
    {
        if (pandaIndexNum >= 0 && DiscoPandaGamePlatform.PandaList[pandaIndexNum].missionType == "minigame_perfect")
        {
            if (DiscoPandaGamePlatform.PandaList[pandaIndexNum].expireTime > 0)
            {
                // The seconds are added to DateTime's minimum value, so the days beyond the first
                // show up as Day - 1 and are folded into hours: 90061 seconds gives day 2,
                // 01:01:01, shown as 25:01:01.
                System.DateTime finalDate = new System.DateTime();
                finalDate = finalDate.AddSeconds(DiscoPandaGamePlatform.PandaList[pandaIndexNum].expireTime);
                successTimeText.text = string.Format("{0:#00}:{1:00}:{2:00} 남음", ((finalDate.Day - 1) * 24 + finalDate.Hour), finalDate.Minute, finalDate.Second);
            }
            else
            {
                successTimeText.text = "시간이 없어!!!";
            }
        }
    }
    void SetSuccess()
    {
        // No break, so if several entries share the ID, the last one found wins.
        for (int i = 0; i < DiscoPandaGamePlatform.PandaList.Count; i++)
        {
            if (GameManager.targetPandaIDInFeverMode == DiscoPandaGamePlatform.PandaList[i].id)
            {
                pandaIndexNum = i;
            }
        }

        successObject.SetActiveRecursively(true);
        successPerfectTargetNumber10.renderer.material = numbs[GameManager.targetCountInFeverMode / 10];
        successPerfectTargetNumber.renderer.material = numbs[GameManager.targetCountInFeverMode % 10];

        // sharedMaterial is tinted, so the color change applies to every renderer that uses the
        // same material, not only this object.
        successPerfectSign.renderer.sharedMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
        successPerfectTargetNumber.renderer.sharedMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
        successPerfectTargetNumber10.renderer.sharedMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));

		GameObject sDancingPanda = null;
        // The ID string must parse as an int, or int.Parse throws here.
        sDancingPanda = PandaChecker.InstantiateDancingPandaNormal(int.Parse(GameManager.targetPandaIDInFeverMode)).gameObject;

        if (sDancingPanda != null)
        {
            sDancingPanda.animation.Play("Dance01");

            // On success the panda stands at the center of the screen; the negative X scale
            // mirrors it after the 180-degree turn.
            sDancingPanda.transform.position = new Vector3(0f, -3.239516f, -6.2f);
            sDancingPanda.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
            sDancingPanda.transform.localScale = new Vector3(-1f, 1f, 1f);
        }

        if (AudioPlayer.GetInstance())
        {
            AudioPlayer.GetInstance().PlaySoundFile("Game_Result_LevelUpEffect");
            AudioPlayer.GetInstance().PlaySoundFileDelayed(1.5f, "Game_StartEnd_MissionSuccess");
        }

        // Setting m_Start on the firework particle starts the success fireworks.
        successParticle.m_Start = true;

        // 모든 판다의 activate를 끕니다.
        System.Collections.Generic.List<PANDAINFO> pandaInfoList = PandaChecker.GetPandaInfoList(true);

        // Every panda is deactivated first, so only the acquired skin and its base panda stay
        // active afterwards.
        if (pandaInfoList != null)
        {
            foreach (PANDAINFO pInfo in pandaInfoList)
            {
                pInfo.activated = false;
            }
        }

        // 획득한 판다의 activate를 킵니다.
        PANDAINFO acquiredPandaInfo = PandaChecker.GetPandainfoFromID(int.Parse(GameManager.targetPandaIDInFeverMode));
        PANDAINFO basePandaInfo = PandaChecker.GetBasePandaInfoFromSkinID(int.Parse(GameManager.targetPandaIDInFeverMode));

        if (acquiredPandaInfo != null)
        {
            // basePandaInfo is used without a null check, so this path relies on a base panda
            // existing whenever the acquired one does.
            acquiredPandaInfo.activated = true;
            basePandaInfo.activated = true;
            // Clearing the saved ID means a later SetFailed path finds no saved panda to activate.
            GameManager.savePandaIDInFeverMode = string.Empty;
            // The won panda also becomes the locally stored current panda before the server call
            // returns.
            PlayerPrefs.SetString("CurrentPanda", GameManager.targetPandaIDInFeverMode);
            activatingPandaID = GameManager.targetPandaIDInFeverMode;

            RestAPI.singleton.PandaActivate(new RestAPIReturnCallback(RestAPICallback), GameManager.targetPandaIDInFeverMode, false);
        }

        System.Collections.Generic.Dictionary<string, string> eventParam = new System.Collections.Generic.Dictionary<string, string>();
        eventParam.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
        eventParam.Add("UserID", LCSocialPlatform.myUserInfo.userId);
        eventParam.Add("Success", bool.TrueString);
        LCFlurry.LogFlurryWithParameters("SpecialPanda", false, eventParam);
    }
    void SetFailed()
    {
        // The retry button receives the same panda ID so the challenge can be bought again for it.
        buttonRetry.pandaID = GameManager.targetPandaIDInFeverMode;

        failedObject.SetActiveRecursively(true);
        failedPerfectTargetNumber10.renderer.material = numbs[GameManager.targetCountInFeverMode / 10];
        failedPerfectTargetNumber.renderer.material = numbs[GameManager.targetCountInFeverMode % 10];

        // The failed view shows both the target and the reached count, so both must fit in two
        // digits for numbs to cover them.
        failedPerfectPointNumber10.renderer.material = numbs[GameManager.lastCountInFeverMode / 10];
        failedPerfectPointNumber.renderer.material = numbs[GameManager.lastCountInFeverMode % 10];

        failedPerfectSign.renderer.sharedMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
        failedPerfectSlash.renderer.sharedMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
        failedPerfectTargetNumber.renderer.sharedMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
        failedPerfectTargetNumber10.renderer.sharedMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
        failedPerfectPointNumber.renderer.sharedMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
        failedPerfectPointNumber10.renderer.sharedMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));

        if (AudioPlayer.GetInstance())
        {
            AudioPlayer.GetInstance().PlaySoundFileDelayed(0.5f, "Game_StartEnd_Timeover3");
        }

        GameObject sDancingPanda = null;
        sDancingPanda = PandaChecker.InstantiateDancingPandaNormal(int.Parse(GameManager.targetPandaIDInFeverMode)).gameObject;

        if (sDancingPanda != null)
        {
            sDancingPanda.animation.Play("Dance01");

            // On the failed screen the panda is placed off to the right and slightly lower than on
            // the success screen.
            sDancingPanda.transform.position = new Vector3(2.39789f, -3.593246f, -6.2f);
            sDancingPanda.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
            sDancingPanda.transform.localScale = new Vector3(-1f, 1f, 1f);
        }

        System.Collections.Generic.Dictionary<string, string> eventParam = new System.Collections.Generic.Dictionary<string, string>();
        eventParam.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
        eventParam.Add("UserID", LCSocialPlatform.myUserInfo.userId);
        eventParam.Add("Failed", GameManager.lastCountInFeverMode.ToString());
        LCFlurry.LogFlurryWithParameters("SpecialPanda", false, eventParam);

        //플레이중에 획득한 판다가 있을 수 있으니 그 판다의 activate를 킵니다.
        PANDAINFO acquiredPandaInfo = string.IsNullOrEmpty(GameManager.savePandaIDInFeverMode) ? null : PandaChecker.GetPandainfoFromID(int.Parse(GameManager.savePandaIDInFeverMode));
        PANDAINFO basePandaInfo = acquiredPandaInfo == null ? null : PandaChecker.GetBasePandaInfoFromSkinID(int.Parse(GameManager.savePandaIDInFeverMode));

        if (acquiredPandaInfo != null)
        {
            acquiredPandaInfo.activated = true;
            basePandaInfo.activated = true;
            GameManager.savePandaIDInFeverMode = string.Empty;

            activatingPandaID = acquiredPandaInfo.id.ToString();
            RestAPI.singleton.PandaActivate(new RestAPIReturnCallback(RestAPICallback), acquiredPandaInfo.id, false);
        }
    }

    /// <summary>
    /// Handles the reply to PandaActivate. A null reply or one without a status falls through and
    /// clears the retry flag.
    /// </summary>
    private void RestAPICallback(System.Collections.Hashtable returnData)
    {
        if (returnData != null)
        {
            if (returnData.ContainsKey("status"))
            {
                // The first LocalTime status fetches the server time instead of showing an error;
                // after that the flag is already true, so a repeated LocalTime status is handled
                // by the checks that follow.
                if (((int)returnData["status"] == (int)RestAPIStatusCode.LocalTime) && failedAuthtryAgainPandaList == false)
                {
                    RestAPI.singleton.GetServerUnixTime(new RestAPIReturnCallback(RestAPICallbackServerTime));
                    failedAuthtryAgainPandaList = true;
                    return;        // return에 속하기 때문에 초기화하지 않음
                }
                else if ((int)returnData["status"] != 0)
                {
                    // Any other non-zero status shows an error tagged "MGR102GF:" plus the server
                    // errorCode when present, and returns without clearing the flag.
                    GameManager.loadingScreen.Error((STATUS)returnData["status"], "MGR102GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
                    return;
                }
            }
            else
            {
                Debug.Log("returnData[\"status\"] = null");
            }
        }

        // 값이 다 옳음 초기화
        failedAuthtryAgainPandaList = false;
    }

    /// <summary>
    /// Handles the server-time reply requested after a LocalTime status; a non-zero status shows
    /// the same error and stops here.
    /// </summary>
    private void RestAPICallbackServerTime(System.Collections.Hashtable returnData)
    {
        if (returnData.ContainsKey("status"))
        {
            if ((int)returnData["status"] != 0)
            {
                GameManager.loadingScreen.Error((STATUS)returnData["status"], "MGR102GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
                return;
            }
        }
        else
        {
            Debug.Log("returnData[\"status\"] = null");
        }

        // Only when the retry flag is set is the activation resent with the stored ID; its reply
        // returns to RestAPICallback.
        if (failedAuthtryAgainPandaList)
        {
            RestAPI.singleton.PandaActivate(new RestAPIReturnCallback(RestAPICallback), activatingPandaID, false);
        }
    }
}
