/*
 * Handles the button that selects the panda or skin named by pandaID. A click turns off free-panda
 * use, stores pandaID as CurrentPanda in PlayerPrefs, sends the selection through
 * IXNEBEX.Server.Offline.Panda.Select and logs an analytics event. SelectCallback records the
 * selection, saves user data and reloads the scene without looking at the result. The RestAPI
 * callbacks retry once after a status 25 by fetching server time and resending SkinActivate or
 * PandaActivate for pandaID. On success they mark every listed panda inactive and then mark the
 * chosen entry and its base panda active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PandaUIButtonSelectPanda : PandaUIButton
{
	public string pandaID;
	
	/// <summary>
	/// Limits the activate request to one server-time retry and is cleared after a non-error reply.
	/// </summary>
	private bool failedAuthtryAgain;
	private bool failedAuthtryAgainPandaList;

	#region Button
	protected override void ButtonClicked()
	{
		GameManager.ShotLoadingScreenOn(true);
		BuffPanda.usingFreePanda = false;
		// Both keys are written to disk before the selection request is sent.
		PlayerPrefs.SetInt("UsingFreePanda", 0);
		PlayerPrefs.Save();
		PlayerPrefs.SetString("CurrentPanda", pandaID);
		PlayerPrefs.Save();
		IXNEBEX.Server.Offline.Panda.Select(SelectCallback, pandaID);
		// With id 12 and level 30 the action string is "Select;12;;;;;;;;;30": nine empty fields
		// between the id and the level.
		ZalreLia.RGA.RGAnalyticsManager.SendEvent("Character", "Select;" + pandaID + ";;;;;;;;;" + LCSocialPlatform.myUserInfo.level);
	}
	#endregion Button

	/// <summary>
	/// returnType, www, returnString and returnTable are ignored, so the selection is saved and the
	/// scene reloads even if the request failed.
	/// </summary>
	private void SelectCallback(WELROFEN.LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable)
	{
		IXNEBEX.UserManager.lastSyncInfo.pandaNewSelected = pandaID;			// 패널과 스킨 공용
		IXNEBEX.DataIOManager.SaveUserAll();

		Application.LoadLevel(Application.loadedLevel);
	}
	private void RestAPICallback(Hashtable returnData)
	{
		if (returnData != null)
		{
			if (returnData.ContainsKey("status"))
			{
				// Only the first status 25 triggers the retry; a repeat with the flag set goes to
				// the error branch.
				if ((int)returnData["status"] == 25 && failedAuthtryAgain == false)
				{
					RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);	// 서버 시간을 얻어와서 타임스탬프를 바꿔준다.
					failedAuthtryAgain = true;
					return;
				}
				else if ((int)returnData["status"] != 0)
				{
					GameManager.loadingScreen.Error((STATUS)returnData["status"], "SLP082GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
					return;
				}
			}
			else
				Debug.Log("returnData[\"status\"] = null");
		}
		failedAuthtryAgain = false;

		List<PANDAINFO> listp = PandaChecker.GetPandaInfoList(true);

		if (listp != null)
		{
			foreach (PANDAINFO bpinfo in listp)
			{
				bpinfo.activated = false;
			}
		}

		// int.Parse throws if pandaID is not numeric; both lookups use the same id.
		PANDAINFO cpinfo = PandaChecker.GetPandainfoFromID(int.Parse(pandaID));
		PANDAINFO parentInfo = PandaChecker.GetBasePandaInfoFromSkinID(int.Parse(pandaID));
		
		// This runs after the reset loop, so the chosen entry and its base panda end up active.
		if (cpinfo != null)
		{
			cpinfo.activated = true;
			parentInfo.activated = true;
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
					GameManager.loadingScreen.Error((STATUS)returnData["status"], "SLP083GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
					return;
				}
			}
			else
				Debug.Log("returnData[\"status\"] = null");
		}
		// A non-error reply clears the refresh request and the retry flag before reloading.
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
				GameManager.loadingScreen.Error((STATUS)returnData["status"], "SLP084GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
				return;
			}
		}
		else
			Debug.Log("returnData[\"status\"] = null");
			
		if (failedAuthtryAgain == true)
		{
			// The retry picks SkinActivate when pandaID is a skin ID, otherwise PandaActivate, and
			// passes false as the third argument.
			if (PandaChecker.IsSkinID(int.Parse(this.pandaID)))
				RestAPI.singleton.SkinActivate(RestAPICallback, this.pandaID, false);
			else
				RestAPI.singleton.PandaActivate(RestAPICallback, this.pandaID, false);
		}

		// Checked separately, so one time reply can restart both pending requests.
		if (failedAuthtryAgainPandaList == true)
		{
			RestAPI.singleton.GetPetList(RestAPICallbackPetList);
		}
	}
}
