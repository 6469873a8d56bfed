/*
 * Turns a click on this scene object into an action described by a scheme string. Each frame,
 * Update casts a ray from the screen point where the left mouse button was released, through
 * frescaCam, and tests it against the "LoadFresca" layer. When the ray hits this object,
 * ExecuteScheme runs and the camera's GameObject is destroyed. ExecuteScheme removes the matching
 * event entry, then opens a web link or parses key/value pairs into a redirect, discount or reward
 * request. The REST callbacks share two retry flags so that an authentication mismatch is retried
 * once, after the server time has been fetched.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadFrescaButtonScheme : MonoBehaviour
{
    /// <summary>
    /// Either an http(s) URL or pairs such as "action=Discount&amp;page=ItemStore&amp;petID=3";
    /// null or empty means nothing runs after the event removal.
    /// </summary>
    [System.NonSerialized]
    public string scheme;
    /// <summary>
    /// Matched against LOADFRESCAEVENTINFO.eventID and sent with the reward request.
    /// </summary>
    [System.NonSerialized]
    public int eventID = -99;
    public Camera frescaCam;
    /// <summary>
    /// Set after the first AUTH_MISMATCH so a second mismatch falls through to the error path
    /// instead of looping.
    /// </summary>
    private bool failedAuthtryAgain = false;
    private bool failedAuthtryAgainItemCollection = false;

	void Start()
    {
	
	}
	
	void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = frescaCam.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // The layer mask limits hits to the "LoadFresca" layer within 10000 units, so other
            // colliders in front don't block the check.
            if (Physics.Raycast(ray, out hit, 10000.0f, 1 << LayerMask.NameToLayer("LoadFresca")))
            {
                if (hit.transform == transform)
                {
                    ExecuteScheme();

                    // Runs after ExecuteScheme, so the scheme has already acted before the camera
                    // goes away.
                    Destroy(frescaCam.gameObject);
                }
            }
        }
	}

    void ExecuteScheme()
    {
        // 완료했으므로 삭제
        foreach (LOADFRESCAEVENTINFO info in DiscoPandaGamePlatform.loadFrescaEventList)
        {
            if (info.eventID == eventID)
            {
                // Entries with rewardFrequency 0 stay in the list; all others are removed once
                // used.
                if (info.rewardFrequency != 0)
                {
                    DiscoPandaGamePlatform.loadFrescaEventList.Remove(info);
                }
                // Leaving the loop right after Remove means enumeration never continues over the
                // changed list.
                break;
            }
        }

        // 스킴 없음
        if (scheme == null || scheme == string.Empty)
            return;

        if (string.Compare("http://", 0, scheme, 0, "http://".Length, System.StringComparison.OrdinalIgnoreCase) == 0)
        {
            Application.OpenURL(scheme);
            return;
        }
        else if (string.Compare("https://", 0, scheme, 0, "https://".Length, System.StringComparison.OrdinalIgnoreCase) == 0)
        {
            Application.OpenURL(scheme);
            return;
        }

        // Splitting on both separators flattens pairs, e.g. "action=Reward&x=1" gives [action,
        // Reward, x, 1]; a trailing odd element is dropped by the loop bound.
        string[] keyAndValue = scheme.Split(new char[] { '&', '=' });
        Dictionary<string, string> command = new Dictionary<string, string>();
        for (int i = 0; i + 1 < keyAndValue.Length; i += 2)
        {
            // Dictionary.Add throws on a repeated key, and the later indexer reads throw if
            // "action" or "page" is absent.
            command.Add(keyAndValue[i], keyAndValue[i + 1]);
        }

        // 리다이렉트
        if (command["action"] == "Redirect")
        {
            if (command["page"] == "PetGamble")
            {
                PandaUIButtonGotcha.autoShow = true;
                PandaUIButtonGotcha.autoShowNoCondition = true;
                // Queueing "RankingList" after clearing the queue appears to choose the window
                // shown once the new scene loads.
                GameManager.windowQueue.Clear();
                GameManager.windowQueue.Add("RankingList");
                GameManager.LoadingScreenOn(-20);
                Application.LoadLevelAsync("ItemStore");
            }
            else
            {
                GameManager.windowQueue.Clear();
                GameManager.windowQueue.Add("RankingList");
                GameManager.LoadingScreenOn(-20);
                Application.LoadLevelAsync(command["page"]);
            }
        }
        else if (command["action"] == "Discount")
        {
            // 세일 페이지 이동
            if (command["page"] == "PetGamble" || command["page"] == "petGamble")
            {
                // Discount for the pet gamble accepts both casings, while Redirect matches only
                // "PetGamble".
                GameManager.isPetGambleOnSale = true;
            }
            else if (command["page"] == "BuffPanda")
            {
                // Stamps the start of the discount with UtcNow and marks the panda both as on sale
                // and as the opened box.
                GameManager.pandaDiscountTimer = System.DateTime.UtcNow;
                GameManager.pandaIDOnSale = command["pandaID"];
                PandaBox.openedID = command["pandaID"];
            }
            else if (command["page"] == "ItemStore")
            {
                GameManager.petDiscountTimer = System.DateTime.UtcNow;
                GameManager.petIDOnSale = command["petID"];
            }
            else if (command["page"] == "CoinStore")
            {
                GameManager.coinDiscountTimer = System.DateTime.UtcNow;
                // Unlike other pages, the queue isn't cleared; the current scene name is appended,
                // presumably to return to it, and the method exits so the general navigation below
                // is skipped.
                GameManager.windowQueue.Add(Application.loadedLevelName);
                GameManager.LoadingScreenOn(-20);
                Application.LoadLevelAsync("CoinStoreDiscount");
                return;
            }
            else if (command["page"] == "CashStore")
            {
                GameManager.cashDiscountTimer = System.DateTime.UtcNow;
                GameManager.windowQueue.Add(Application.loadedLevelName);
                GameManager.LoadingScreenOn(-20);
                Application.LoadLevelAsync("CashStoreDiscount");
                return;
            }

            // 일반 페이지 이동
            if (command["page"] == "PetGamble" || command["page"] == "petGamble")
            {
                // Reached for PetGamble, BuffPanda, ItemStore and any other page after their sale
                // state is set.
                PandaUIButtonGotcha.autoShow = true;
                PandaUIButtonGotcha.autoShowNoCondition = true;
                GameManager.windowQueue.Clear();
                GameManager.windowQueue.Add("RankingList");
                GameManager.LoadingScreenOn(-20);
                Application.LoadLevelAsync("ItemStore");
            }
            else
            {
                GameManager.windowQueue.Clear();
                GameManager.windowQueue.Add("RankingList");
                GameManager.LoadingScreenOn(-20);
                Application.LoadLevelAsync(command["page"]);
            }
        }
        else if (command["action"] == "Reward")
        {
            // Passing null as the first argument means no callback of this class is handed to the
            // request here.
            IXNEBEX.Server.Request.User.GetLoadFrescaReward(null, eventID);
        }
    }

    void RestAPICallback(System.Collections.Hashtable returnData)
    {
        if (returnData != null)
        {
            if (returnData.ContainsKey("status"))
            {
                // On the first mismatch, the loading screen stays on and the server time is
                // requested; RestAPICallbackServerTime then repeats the reward request.
                if ((int)returnData["status"] == (int)STATUS.AUTH_MISMATCH && failedAuthtryAgain == false)
                {
                    RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
                    failedAuthtryAgain = true;
                    return;
                }

                // The error tag carries the server's errorCode, e.g. "LF108GF:12", or just
                // "LF108GF:" when none is given.
                if ((int)returnData["status"] != (int)STATUS.OK)
                {
                    GameManager.loadingScreen.Error((STATUS)returnData["status"], "LF108GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
                    return;
                }
            }
            else
            {
                // A missing status is logged but treated as success, so execution reaches
                // LoadingScreenOff.
                Debug.Log("returnData[\"status\"] = null");
            }

            if (returnData.ContainsKey("petgambleitem"))
            {
            }
            
        }

        // Reset only on success, so a later mismatch again gets one retry.
        failedAuthtryAgain = false;
        GameManager.LoadingScreenOff();
    }

    void RestAPICallbackPetGambleCollection(System.Collections.Hashtable returnData)
    {
        if (returnData != null)
        {
            if (returnData.ContainsKey("status"))
            {
                // Uses its own flag, so a retry here doesn't consume the reward path's retry.
                if ((int)returnData["status"] == (int)STATUS.AUTH_MISMATCH && failedAuthtryAgainItemCollection == false)
                {
                    RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
                    failedAuthtryAgainItemCollection = true;
                    return;
                }

                if ((int)returnData["status"] != (int)STATUS.OK)
                {
                    GameManager.loadingScreen.Error((STATUS)returnData["status"], "LF109GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
                    return;
                }
            }
            else
            {
                Debug.Log("returnData[\"status\"] = null");
            }
        }

        // Cleared only after a non-error response, so a failure keeps the refresh pending.
        GameManager.itemCollectionRefreshNeeded = false;
        failedAuthtryAgainItemCollection = false;
    }

    void RestAPICallbackServerTime(System.Collections.Hashtable returnData)
    {
        if (returnData.ContainsKey("status"))
        {
            if ((int)returnData["status"] != (int)STATUS.OK)
            {
                GameManager.loadingScreen.Error((STATUS)returnData["status"], "LF110GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
                return;
            }
        }
        else
        {
            Debug.Log("returnData[\"status\"] = null");
        }

        // Re-issues the reward request only when RestAPICallback started this time fetch.
        if (failedAuthtryAgain)
        {
            IXNEBEX.Server.Request.User.GetLoadFrescaReward(null, eventID);
            
        }

        if (failedAuthtryAgainItemCollection)
        {
            
        }
    }
}
