/*
 * Handles the button that switches the player to the free panda. A click shows the loading screen,
 * records free-panda use in BuffPanda and PlayerPrefs, and asks the server to activate the
 * currently active panda or skin; if none is active, it just reloads the current scene.
 * RestAPICallback reads the reply: a first status 25 fetches server time and, through
 * RestAPICallbackServerTime, resends PandaActivate for the first activated entry of PandaList,
 * while any other nonzero status shows an error. On success it clears activated on every listed
 * panda and reloads the scene. The two flags allow each request path only one retry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PandaUIButtonFreePandaTry : PandaUIButton
{
	public string pandaID;

	/// <summary>
	/// Set when a status-25 reply starts the server-time retry, and cleared after a non-error
	/// reply, so a second status 25 goes to the error branch instead of looping.
	/// </summary>
	private bool failedAuthtryAgain;
	private bool failedAuthtryAgainPandaList;

	#region Button
	protected override void ButtonClicked()
	{
		GameManager.ShotLoadingScreenOn(true);
		BuffPanda.usingFreePanda = true;
		PlayerPrefs.SetInt("UsingFreePanda", 1);
		PlayerPrefs.Save();

		PANDAINFO bpinfo = PandaChecker.GetActivePandainfo(true);	// 오직 절대 기판다 중에서 활성화된 것만.

		if (bpinfo != null)
		{
			// bpinfo.id must be a numeric string; int.Parse throws before any request is sent if
			// it is not.
			if (PandaChecker.IsSkinID(int.Parse(bpinfo.id)))
			{
				RestAPI.singleton.SkinActivate(RestAPICallback, bpinfo.id, true);
			}
			else
			{
				RestAPI.singleton.PandaActivate(RestAPICallback, bpinfo.id, true);
			}
			// The scene reload is left to RestAPICallback once the server answers.
			return;
		}
		else
			Application.LoadLevel(Application.loadedLevel);
	}
	#endregion Button
	private void RestAPICallback(Hashtable returnData)
	{
		if (returnData != null)
		{
			if (returnData.ContainsKey("status"))
			{
				// Example: first reply 25 with the flag false means fetch time and wait; if the
				// retry also returns 25, the flag is now true, so the reply falls to the error
				// branch below.
				if ((int)returnData["status"] == 25 && failedAuthtryAgain == false)
				{
					RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);	// 서버 시간을 얻어와서 타임스탬프를 바꿔준다.
					failedAuthtryAgain = true;
					return;
				}
				else if ((int)returnData["status"] != 0)
				{
					GameManager.loadingScreen.Error((STATUS)returnData["status"], "FPT078GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
					return;
				}
			}
			else
				Debug.Log("returnData[\"status\"] = null");
		}
		// Reached on status 0, on a reply with no status key, or on a null reply.
		failedAuthtryAgain = false;

		List<PANDAINFO> listp = PandaChecker.GetPandaInfoList(true);

		if (listp != null)
		{
			// Every entry returned by GetPandaInfoList(true) is marked inactive, so no panda stays
			// active locally when the scene reloads.
			foreach (PANDAINFO bpinfo in listp)
			{
				bpinfo.activated = false;
			}
		}

		Application.LoadLevel(Application.loadedLevel);
	}
	private void RestAPICallbackPetList(Hashtable returnData)
	{
		if (returnData != null)
		{
			if (returnData.ContainsKey("status"))
			{
				if ((int)returnData["status"] == 25 && failedAuthtryAgainPandaList == false)
				{
					RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);	// 서버 시간을 얻어와서 타임스탬프를 바꿔준다.
					failedAuthtryAgainPandaList = true;
					return;
				}
				else if ((int)returnData["status"] != 0)
				{
					GameManager.loadingScreen.Error((STATUS)returnData["status"], "FPT079GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
					return;
				}
			}
			else
				Debug.Log("returnData[\"status\"] = null");
		}		
		// Success clears the refresh request and the retry flag before reloading.
		GameManager.pandaListRefreshNeeded = false;
		failedAuthtryAgainPandaList = false;
		Application.LoadLevel(Application.loadedLevel);
	}

	private void RestAPICallbackServerTime(Hashtable returnData)
	{
		if (returnData.ContainsKey("status"))
		{
			if ((int)returnData["status"] != 0)
			{
				GameManager.loadingScreen.Error((STATUS)returnData["status"], "FPT080GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
				return;
			}
		}
		else
			Debug.Log("returnData[\"status\"] = null");
			
		// The retry always resends PandaActivate for the first activated entry of PandaList; if
		// none is activated, the scene is reloaded instead.
		if (failedAuthtryAgain == true)
		{
			for (int i = 0; i < DiscoPandaGamePlatform.PandaList.Count; i++)
			{
				if (DiscoPandaGamePlatform.PandaList[i].activated)
				{
					RestAPI.singleton.PandaActivate(RestAPICallback, DiscoPandaGamePlatform.PandaList[i].id, true);
					return;
				}
			}
			
			Application.LoadLevel(Application.loadedLevel);
		}

		// Both flags are checked, so one server-time reply can restart both pending requests.
		if (failedAuthtryAgainPandaList == true)
		{
			RestAPI.singleton.GetPetList(RestAPICallbackPetList);
		}
	}
}
