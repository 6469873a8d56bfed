/*
 * Chooses which scene follows the game start screen. Start feeds the home response cached on
 * GameManager into RestAPICallbackHome, which may spawn an attendance notice or, when the response
 * is missing or not a success, an offline week-rank notice. Start then records the entry time,
 * saves, and clears the cache. Update waits until the callback has finished and every tracked
 * popup is gone, then loads LastWeekRank or RankingList.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;
using IXNEBEX;

public class GameStartSceneSelector : MonoBehaviour
{
	public GameObject attendanceNoticePrefab;
	
	private bool isWeekRank;

	private bool isWeekClanRank;

    /// <summary>
    /// Popups spawned here. Update holds the scene change while any entry is still alive, because
    /// destroyed Unity objects compare equal to null.
    /// </summary>
    List<GameObject> windows;
	
	[SerializeField]
	private ConfirmModal confirmModalPref;
	
	/// <summary>
	/// Set at the end of either callback. Update does nothing until then.
	/// </summary>
	bool sceneLoaded;
	
	/// <summary>
	/// Depth for the attendance notice. It starts at 0 and drops by 5 when the gamble condition
	/// holds, so the first notice sits at z = -5.
	/// </summary>
	private int windowZ;

	void Awake()
	{
		isWeekRank = false;
		isWeekClanRank = false;
	}
	
	void Start()
	{
        // Created before the callback because CheckAttendanceWindow and CheckAndSetOfflineWeekRank
        // add to it.
        windows = new List<GameObject>();
		
		RestAPICallbackHome(GameManager.homeReturnData);
		
		GameManager.LoadingScreenOff();
		
		// Written after the callback, so CheckAndSetOfflineWeekRank compares against the previous
		// visit's time, not this one.
		IXNEBEX.UserManager.lastSyncInfo.lastSceneSelectorEnterdTimestamp = LCTimeHelper.currentTimestamp;
		IXNEBEX.DataIOManager.SaveUserAll();
		
		GameManager.homeReturnData = null;
	}

	
	void RestAPICallback(LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable)
	{
		Debug.Log("Check Last Week Rank");
				
		if (returnTable != null &&
			returnTable["status"] != null &&
			returnTable["status"].ToString() == "success_home")
		{
			var status = returnTable["status"].ToString();
			
			if(DiscoPandaGamePlatform.continueGambleData.Count != 0 && LCSocialPlatform.myUserInfo.gambleCount > 0)
			{
				windowZ += -5;
			}

			if(returnTable["week_rank"] != null && returnTable["week_rank"].ToString() != string.Empty)
			{
				Debug.Log("LastWeekRanking Will Called");
				string str = returnTable["week_rank"].ToString();
				
				isWeekRank = true;
			}
		}
		else
		{
			CheckAndSetOfflineWeekRank();
			
		}
		
        GameManager.isLoginEventWindow = false;
        
		sceneLoaded = true;
	}
	
	void RestAPICallbackHome(Hashtable returnTable)
	{
		Debug.Log("Check Last Week Rank");
				
		if (returnTable != null &&
			returnTable["status"] != null &&
			(STATUS)returnTable["status"] == STATUS.Success)
		{
			var status = returnTable["status"].ToString();
			
			if(DiscoPandaGamePlatform.continueGambleData.Count != 0 && LCSocialPlatform.myUserInfo.gambleCount > 0)
			{
				windowZ += -5;
				CheckAttendanceWindow(windowZ, false, false);
			}

			if(returnTable["week_rank"] != null && returnTable["week_rank"].ToString() != string.Empty)
			{
				Debug.Log("LastWeekRanking Will Called");
				string str = returnTable["week_rank"].ToString();
				
				isWeekRank = true;
			}
		}
		else
		{
			// A null table, a missing status or any non-success status falls back to a local check
			// of the rank period.
			CheckAndSetOfflineWeekRank();
		}

		GameManager.isLoginEventWindow = false;
        
		sceneLoaded = true;
	}
	
	void Update()
	{
		if (sceneLoaded == false)
			return;
	
		// One live popup is enough to postpone scene loading to a later frame.
		foreach(var window in windows)
		{
			if (window != null)
				return;
		}

		Debug.Log("GameStartSelectScene Loaded");
		
		if(isWeekRank)
		{
			Debug.Log("IsShowWeekRank Value is true");
			Debug.Log("LCSocialPlatform.lastWeekRankingList.Count = " + LCSocialPlatform.lastWeekRankingList.Count);
			// Only the current user's entry with a score above 0 leads to LastWeekRank. Every
			// other case ends in RankingList.
			for (var i = 0; i < LCSocialPlatform.lastWeekRankingList.Count; i++)
			{
				if(LCSocialPlatform.lastWeekRankingList[i].userId == LCSocialPlatform.myUserInfo.userId)
				{
					Debug.Log("Check UserID to load LastWeekRank");
					if(LCSocialPlatform.lastWeekRankingList[i].score > 0)
					{
						PlayerPrefs.SetString("IsShowWeekRank" , "false");
						PlayerPrefs.Save();
						Debug.Log("Going to LastWeekRank");
						Application.LoadLevel("LastWeekRank");
						
						return;
					}
				}
			}
			
			Application.LoadLevel("RankingList");
			
			return;
		}
			Application.LoadLevel("RankingList");

			return;
	}
	void CheckAndSetOfflineWeekRank()
	{
		try
		{
			//마지막 동기화 시간을 체크해서 한번 받아온 뒤에는 받아오지 않는다.
			var timeLastSync = LCTimeHelper.ConvertFromUnixTimestamp(UserManager.lastSyncInfo.lastSceneSelectorEnterdTimestamp).ToUniversalTime();
			var timeCurrent = LCTimeHelper.currentDateTime.ToUniversalTime();
			
			DateTime beginTime = new DateTime();
			DateTime endTime = new DateTime();
			
			SettingManager.GetWeekRankDataTime(out beginTime, out endTime);
			
			// Example: last visit before the period began, and now between its begin and end,
			// shows the notice once. Later visits fall after beginTime and skip it.
			if(
				timeLastSync < beginTime &&
				timeCurrent > beginTime &&
				timeCurrent < endTime
			)
			{
				try
				{
					// Any exception while building the modal is caught here, so the popup is
					// tracked only if setup completes.
					var popup = Instantiate(confirmModalPref) as ConfirmModal;
					popup.textTitle.text = PandaUITextMesh.GetText(10091);
					popup.textBody.text = PandaUITextMesh.GetText(10092);
					windows.Add(popup.gameObject);
				}
				catch
				{}
			}
		} 
		catch (Exception e)
		{
			LCDebug.Log(e);
		}
		
	}
	
	public void CheckAttendanceWindow(float posZ, bool coin, bool energy)
	{
		string str = PandaUITextMesh.GetText(2005);
		//Common/내일도 접속해서 특별한 인사 쪽지 받아가세요!
		string str2 = PandaUITextMesh.GetText(2006);

		var attendance = Instantiate(attendanceNoticePrefab) as GameObject;
		attendance.transform.position = new Vector3(0, 0, posZ);
		windows.Add(attendance.gameObject);
		
		// The greeting sound plays only when choco_count is zero or below.
		if(LCSocialPlatform.myUserInfo.choco_count <= 0)
		{
			AttendanceLotto.HelloSound();
		}
	} 
}
