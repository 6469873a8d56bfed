/*
 * Builds and scrolls a list of the ranking entries below the current user. Start counts those
 * entries, shows the loading screen and gets home data in one of three ways: by a new request, by
 * waiting for a request already in flight (polled in Update), or from the cached copy. Every path
 * ends in RestAPICallback, which checks the status, retries once on an auth failure and starts the
 * coroutine that creates the rows. Update turns mouse drags into a clamped scroll offset with
 * decaying momentum and shows only the rows inside a fixed band.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RankShareScroll : MonoBehaviour 
{
	/// <summary>
	/// Reset in Start. FriendNum becomes the count of ranking entries after the current user's,
	/// e.g. 10 entries with the user at index 3 gives 6, and stays 0 if the user isn't listed.
	/// </summary>
	public static int flrData_FriendNum = 0;
	public static int flrData_BragSentNum = 0;
	
	private int numOfFriends;
	private static readonly float rankBlockHeight = 2.2f;
	public RankShareInfo userInfoPrefab;
	public Font m_FontArita;
	public Material m_FontAritaMaterial;
	
	private List<RankShareInfo> userInfos;
	
	void Start () {
		flrData_FriendNum = 0;
		flrData_BragSentNum = 0;
		
		numOfFriends = LCSocialPlatform.RankingList.Count;
		bool underMyScore = false;
		for(int i=0;i<numOfFriends; i++)
		{
			if(!underMyScore)
			{
				if(LCSocialPlatform.myUserInfo.userId == LCSocialPlatform.RankingList[i].userId)
				{
					underMyScore = true;
				}
				
				continue;
			}
			
			flrData_FriendNum++;
		}
		
		userInfos = new List<RankShareInfo>();
	
		// Remembered so that a callback arriving after the scene has changed does nothing.
		levelName = Application.loadedLevelName;
		
		GameManager.LoadingScreenOn(-20.0f);
		
		if(GameManager.homeRefreshNeeded == RefreshStatus.Needed)
		{
			GameManager.homeRefreshNeeded = RefreshStatus.WaitingForResponse;
			RestAPI.singleton.Home(new RestAPIReturnCallback(RestAPICallback));
		}
		else if(GameManager.homeRefreshNeeded == RefreshStatus.WaitingForResponse)
		{
			waitingHome = true;
		}
		else if(GameManager.homeRefreshNeeded == RefreshStatus.NotNeeded)
		{
			RestAPICallback(GameManager.homeReturnData);
		}
		
		pageScrolled = 0.0f;
	}
	Vector3 lastMouseInput;
	/// <summary>
	/// pageScrolled is the list offset, kept at or below zero; lastMouseMovements is the per-frame
	/// momentum from the last non-zero drag step.
	/// </summary>
	float pageScrolled, lastMouseMovements;
	
	bool waitingHome = false;
	
	/// <summary>
	/// Limits the auth-failure retry to once per successful load, so a second invalid key shows an
	/// error instead of looping.
	/// </summary>
	private bool failedAuthtryAgain = false;
	
	private void RestAPICallbackServerTime(Hashtable returnData)
	{
		if(returnData.ContainsKey("status"))
		{
			if((int)returnData["status"] != 0)
			{
				GameManager.loadingScreen.Error((STATUS)((int)returnData["status"]), "RSS107GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
				return;
			}
		}
		else
		{
			Debug.Log("returnData[\"status\"] = null");
		}
		
		// homeRefreshNeeded is still WaitingForResponse here, so the retried reply goes through
		// the full status checks again.
		RestAPI.singleton.Home(new RestAPIReturnCallback(RestAPICallback));
	}
	
	private void RestAPICallback(Hashtable returnData)
	{
		GameManager.homeReturnData = returnData;
	
		GameManager.LoadingScreenOff();
		
		// Status is checked only for a fresh reply; cached data passed from Start or Update skips
		// the checks. A reply with no status key is only logged and handled as success.
		if(GameManager.homeRefreshNeeded == RefreshStatus.WaitingForResponse)
		{
			if(returnData.ContainsKey("status"))
			{
				if((int)returnData["status"] == (int)STATUS.INVALID_AUTHORIZATION_KEY)
				{
					if(!failedAuthtryAgain)
					{
						RestAPI.singleton.GetServerUnixTime(new RestAPIReturnCallback(RestAPICallbackServerTime));
						failedAuthtryAgain = true;
						
						return;
					}
				}
				
				if((int)returnData["status"]	!= (int)STATUS.GAME_ERROR_SUCCESS)	
				{
					GameManager.loadingScreen.Error((STATUS)((int)returnData["status"]), "RSS107GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
					
					return;
				}
			}
			else
			{
				Debug.Log("returnData[\"status\"] = null");
			}
		}
		
		GameManager.homeRefreshNeeded = RefreshStatus.NotNeeded;
		
		failedAuthtryAgain = false;
		
		if(Application.loadedLevelName != levelName)
		{
			return;
		}
		
		// Keeps the rows from being built twice.
		if(loaded)
		{
			return;
		}

		loaded = true;

		StartCoroutine("Co_CreateRankingList");
	}

	private bool loaded = false;
	private IEnumerator Co_CreateRankingList()
	{
		yield return null;

		numOfFriends = LCSocialPlatform.RankingList.Count;

		bool underMyScore = false;
		for(int i=0;i<numOfFriends; i++)
		{
			if(!underMyScore)
			{
				if(LCSocialPlatform.myUserInfo.userId == LCSocialPlatform.RankingList[i].userId)
				{
					underMyScore = true;
				}
				continue;
			}		
			// Entries with these two fixed user IDs get no row.
			if(LCSocialPlatform.RankingList[i].userId == "89370524253473969")	// Mame
				continue;
			if(LCSocialPlatform.RankingList[i].userId == "89527447580887680")	// Pandaeri
				continue;
			RankShareInfo userInfo = Instantiate( userInfoPrefab ) as RankShareInfo;
			userInfo.CanShare( LCSocialPlatform.RankingList[i].canBrag );
			// Rank comes from the list index i, so the skipped IDs leave gaps in the numbering.
			// This position is replaced in Update.
			userInfo.transform.position = new Vector3(0.0f, 4f - (float)i * rankBlockHeight, -1f);
			userInfo.SetRanking( i+1 );
			userInfo.username.text = LCSocialPlatform.RankingList[ i ].userName;
			if(LCSocialPlatform.RankingList[i].score <= 0)
			{
				userInfo.score.font = m_FontArita;
				userInfo.score.renderer.material = m_FontAritaMaterial;
				userInfo.score.characterSize = 0.19f;
				userInfo.score.text = PandaUITextMesh.GetText(2145);
			}
			else
			{
				// Adds thousands separators, e.g. 1234567 becomes "1,234,567"; scores at or below
				// zero take the other branch's text and font instead.
				userInfo.score.text = string.Format("{0:###,###,##0}" , LCSocialPlatform.RankingList[ i ].score);
			}
		
			LCSocialPlatform.LoadUserProfileImage(PLATFORM.AfreecaTV, userInfo.picture, LCSocialPlatform.RankingList[ i ].userId, false);
			
			// Rows start hidden; Update shows those inside the visible band.
			userInfo.gameObject.SetActiveRecursively(false);
			
			// Yields a frame after every 50th index to spread the instantiation cost.
			if(i>0 && (i%50) == 0)
			{
				yield return null;
			}
			
			userInfos.Add(userInfo);
		}
		
		yield return null;
	}
	
	string levelName;
	
	void Update () {
		if(waitingHome && GameManager.homeRefreshNeeded == RefreshStatus.NotNeeded)
		{
			waitingHome = false;
			RestAPICallback(GameManager.homeReturnData);
		}
		
		
		
		float pageMove = 0.0f;
		if(Input.GetMouseButtonDown(0))
		{
			lastMouseInput = Input.mousePosition;
			lastMouseMovements = 0f;
		}
		else if(Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			Vector3 currentMouseInput = Input.mousePosition;
			// Dragging up makes pageMove negative, which lowers pageScrolled and moves the rows
			// up; pixel movement is scaled by 0.02, so 100 pixels gives 2 units.
			pageMove += (lastMouseInput.y - currentMouseInput.y) * 0.02f;
			
			lastMouseInput = currentMouseInput;
			
			if(pageMove != 0.0f)
			{
				lastMouseMovements = pageMove;
			}
		}
		
		
		if(Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			pageScrolled += pageMove;
		}
		else
		{
			pageScrolled += lastMouseMovements;
		}
		
		if(pageScrolled > 0.0f)
			pageScrolled = 0.0f;
		
		if(userInfos.Count > 4)
		{
			// The lower bound is 7 - count×2.2, e.g. 10 rows clamp at -15. With four or fewer rows
			// the list can't scroll.
			if(pageScrolled < 7.0f - userInfos.Count * rankBlockHeight)
				pageScrolled = 7.0f - userInfos.Count * rankBlockHeight;
		}
		else
		{
			pageScrolled = 0.0f;
		}
				
		#region - 스크롤 관성
		
		if(Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0))
		{
			pageMove = 0f;
		}
		else if(lastMouseMovements > 0.0f)
		{
			// Momentum shrinks by 0.03 each frame toward zero without crossing it.
			lastMouseMovements -= 0.03f;
			
			if(lastMouseMovements < 0.0f)
				lastMouseMovements = 0.0f;
		}
		else if(lastMouseMovements < 0f)
		{
			lastMouseMovements += 0.03f;
			
			if(lastMouseMovements > 0.0f)
				lastMouseMovements = 0.0f;
		}
		#endregion
		
		
		int i = 0;
		
		for(i=0; i<userInfos.Count; i++)
		{
			// Equals 4.0 - i×2.2 - pageScrolled. At offset 0, row 0 sits at 4.0 and row 5 at -7.0,
			// below the band and hidden; at offset -3, row 5 is at -4.0 and shown.
			float userPosition = 2.5f - (float)i * rankBlockHeight - pageScrolled + 1.5f;
			
			userInfos[ i ].transform.position = new Vector3(0, userPosition, -1.5f);
			
			if(userPosition > 6.3f || userPosition < -5.8f)
				userInfos[i].gameObject.SetActiveRecursively(false);
			else
				userInfos[i].gameObject.SetActiveRecursively(true);
			
			
		}
		
		float userBottomPosition = 2.5f - (float)i * rankBlockHeight - pageScrolled;
	}
}
