/*
 * Runs the cookie-oven result popup: on wake it draws a reward from the probability table, shows
 * it in two text meshes and asks the server to grant it, then plays a result sound on start. A
 * status 25 reply triggers one server-time request and a single retry of the grant. Other non-OK
 * statuses go to the loading screen's error handler.
 */
using UnityEngine;
using System.Collections;

public class GetCookieBaked : MonoBehaviour {

    public TextMesh tmesh;
    public TextMesh tmesh2;
    int reward = 0;

    bool isBJTalking = false;

	// Use this for initialization
	void Awake () {

        reward = GetCookies();
        tmesh.text = "+" + reward;
        tmesh2.text = string.Format(PandaUITextMesh.GetText(2160), PandaUITextMesh.GetText(3001), reward, 2);

		RestAPI.singleton.TempGetCoins (RestAPIReturnCallback, reward);
    }

	void Start()
	{
		if(AudioPlayer.GetInstance())
		{
            // Plays the panda voice only if an active panda exists and allows sound for the oven
            // result; otherwise it plays the generic sound file.
            PANDAINFO pandainfo = PandaChecker.GetActivePandainfo(true);
            if (pandainfo != null && PandaChecker.IsSoundAble(PandaAudioWhen.CookieOvenResult, pandainfo))
            {
                AudioPlayer.GetInstance().PlaySound(Soundlist.CookieOven_Result_BJ);
            }
            else
            {
                AudioPlayer.GetInstance().PlaySoundFile("CookieOven_Result");
            }
		}
	}


	/// <summary>
	/// Set while a status-25 retry is pending, so only one retry happens; cleared once a reply
	/// passes the checks.
	/// </summary>
	bool failedAuthtryAgain = false;
    private void RestAPIReturnCallback(Hashtable returnData)
    {
        if (returnData != null)
        {
            if (returnData.ContainsKey("status"))
            {
                if ((int)returnData["status"] == 25 && failedAuthtryAgain == false)
                {
                    RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
                    failedAuthtryAgain = true;
                    return;
                }
                else if ((int)returnData["status"] != (int)STATUS.OK)
                {
                    GameManager.loadingScreen.Error((STATUS)((int)returnData["status"]), "CB064GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
                    return;
                }
            }
            else
            {
                Debug.Log("returnData[\"status\"] = null");
            }
        }
        failedAuthtryAgain = false;
        if (returnData != null && returnData.ContainsKey("status") && (int)returnData["status"] == (int)STATUS.OK)
        {   
            
        }
        
    }

    private void RestAPICallbackServerTime(Hashtable returnData)
    {
        if (returnData.ContainsKey("status"))
        {
            if ((int)returnData["status"] != (int)STATUS.OK)
            {
                GameManager.loadingScreen.Error((STATUS)((int)returnData["status"]), "CB064GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
                return;
            }
        }
        else
        {
            Debug.Log("returnData[\"status\"] = null");
        }

        if (failedAuthtryAgain)
        {
            RestAPI.singleton.TempGetCoins(RestAPIReturnCallback, reward);
        }
    }
	

	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Walks the table adding up probabilities and returns the first entry whose running total
    /// reaches the integer roll of 0–99. For example, with probabilities 70 and 30 and a roll of
    /// 85, the first entry is skipped (70&lt;85) and the second is returned (100≥85). If the totals
    /// never reach the roll, the first entry is used.
    /// </summary>
    int GetCookies()
    {
        float random = UnityEngine.Random.Range(0,100);
        int currProb = 0;

        foreach (COOKIEOVENINFO cookie in DiscoPandaGamePlatform.cookieOvenInfoList)
        {
            currProb += cookie.probability;

            if (currProb < random)
                continue;

            return cookie.rewardAmount;
        }

        return DiscoPandaGamePlatform.cookieOvenInfoList[0].rewardAmount;
    }
}
