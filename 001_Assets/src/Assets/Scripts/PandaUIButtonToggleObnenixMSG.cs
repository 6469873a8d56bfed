/*
 * Keeps a toggle in step with the user's message-blocked flag. Start shows the stored flag. A
 * click asks the REST API for the opposite value and shows a loading screen. The callback flips
 * the local flag and the toggle only on status 0. Status 25 gets one retry: the server time is
 * fetched and, if that returns status 0 or no status, the click is replayed.
 */
using System.Collections;
using UnityEngine;

public class PandaUIButtonToggleObnenixMSG : PandaUIButtonToggle
{
	protected override void Start()
	{
		base.Start();
		Debug.Log("LCSocialPlatform.myUserInfo.messageBlocked = " + LCSocialPlatform.myUserInfo.messageBlocked);
		if (!LCSocialPlatform.myUserInfo.messageBlocked)
		{
			TurnOff();
		}
		else
		{
			TurnOn();
		}
	}

	protected override void ButtonClicked()
	{
		if (!LCSocialPlatform.myUserInfo.messageBlocked)
		{
			RestAPI.singleton.SetMessageBlocked(RestCallback, true);
		}
		else
		{
			RestAPI.singleton.SetMessageBlocked(RestCallback, false);
		}
		GameManager.ShotLoadingScreenOn(true, -20f);
	}

	void RestAPICallbackServerTime(Hashtable returnData)
	{
		if (returnData.ContainsKey("status"))
		{
			if ((int)returnData["status"] != 0)
			{
				GameManager.loadingScreen.Error((STATUS)(int)returnData["status"]);
				return;
			}
		}
		else
		{
			Debug.Log("returnData[\"status\"] = null");
		}
		ButtonClicked();
	}

	bool failedAuthtryAgain = false;
	
	void RestCallback(Hashtable returnData)
	{
		// failedAuthtryAgain allows only one retry in a row. Any other status resets it, so a
		// later status 25 can retry again.
		if ((int)returnData["status"] == 25 && !failedAuthtryAgain)
		{
			RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
			failedAuthtryAgain = true;
		}
		else if ((int)returnData["status"] == 0)
		{
			failedAuthtryAgain = false;
			GameManager.LoadingScreenOff();
			LCSocialPlatform.myUserInfo.messageBlocked = !LCSocialPlatform.myUserInfo.messageBlocked;
			Debug.Log("LCSocialPlatform.myUserInfo.messageBlocked = " + LCSocialPlatform.myUserInfo.messageBlocked);
			if (!LCSocialPlatform.myUserInfo.messageBlocked)
			{
				TurnOff();
			}
			else
			{
				TurnOn();
			}
		}
		else
		{
			failedAuthtryAgain = false;
			GameManager.loadingScreen.Error((STATUS)(int)returnData["status"]);
		}
	}
}
