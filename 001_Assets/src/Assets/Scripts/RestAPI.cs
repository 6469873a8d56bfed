/*
 * Sends the game's HTTP requests to its backend from one MonoBehaviour that survives scene loads.
 * Each public request method takes the next sequence number under a lock. Unless debug mode is on,
 * it then builds a query string that starts with the player's id from LCSocialPlatform.myUserInfo,
 * appends its own parameters, and starts the CallRestAPIByHTTP coroutine with the callback, an
 * HTTP method, the sequence number, the full URL, a RestAPIProtocol tag and two hashtables for
 * headers and posts. The host part of every built URL comes from the target property, which
 * depends on DiscoPandaGamePlatform.serverType. The sequence number is returned at once, before
 * any response can arrive. Some methods also clear shared lists or bonuses before sending, and
 * SendGameResult stores a replayable URL in PlayerPrefs that SendGameResultCached sends again
 * later.
 */
using System;

using System.Collections;

using System.Text;

using UnityEngine;

#region ─RestAPI Class

// 서버에 Ajax 요청하는 Class
public partial class RestAPI : MonoBehaviour
{
	#region ▶Singleton
	/// <summary>
	/// Backing field for the shared instance. Awake fills it only for the first instance, and the
	/// public setter lets other code replace it at any time.
	/// </summary>
	private static RestAPI _singleton;
	public static RestAPI singleton { get { return _singleton;} set { _singleton = value;}}
	#endregion ▶Singleton
	
	#region ▶Field
	/// <summary>
	/// When true, each request method in this class still consumes and returns a sequence number
	/// but starts no coroutine, so the callback it was given is not invoked by that method.
	/// </summary>
	private bool _isDebugMode;
	public bool debugMode { get { return _isDebugMode;} set { _isDebugMode = value;}}
	
	private LC_WWW lc_www;
	private TimeSpan span = new TimeSpan(0, 0, 0, 45, 0);
	public bool firstLogin = true;
	#endregion ▶Field
	
	#region Property
	
	/// <summary>
	/// Picks the base host for every URL built here. BETA and PRODUCT_TEST both map to the same
	/// development host, and every other server type, including any value added to SERVERTYPE
	/// later, falls through to the production host.
	/// </summary>
	private string target { 
		get {
			if (DiscoPandaGamePlatform.serverType == SERVERTYPE.BETA)
			{
				return "https://api-dev.example";
			}
			else if (DiscoPandaGamePlatform.serverType == SERVERTYPE.PRODUCT_TEST)
			{
				return "https://api-dev.example";
			}
			else
			{
				return "https://api.example";
			}
		}
	}	
	
    /// <summary>
    /// True for both carrier data and local network; only NetworkReachability.NotReachable counts
    /// as offline.
    /// </summary>
    public bool isConnected { get { return (Application.internetReachability != NetworkReachability.NotReachable); } }
    /// <summary>
    /// Only ReachableViaLocalAreaNetwork counts here, so a device on mobile data is connected but
    /// not on wifi.
    /// </summary>
    public bool isWifi { get { return (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork); } }

	#endregion Property
	
	// Unity methods
	
	private void Awake()
	{
		// Runs before the singleton check, so a second instance created in a later scene is also
		// kept across loads even though it never becomes the singleton.
		DontDestroyOnLoad (gameObject);
		
		// The first instance to wake wins. Later instances leave the singleton unchanged, so calls
		// through RestAPI.singleton always reach the first one unless the setter is used.
		if (singleton == null)
		{
			singleton = this;
		}
	}

	#region ▶Rest Functions
	/// <summary>
	/// Guards only the increment of sequenceNumber below, so two callers on different threads
	/// cannot receive the same number.
	/// </summary>
	private object thisLock = new object();
	/// <summary>
	/// Shared by every request method and never reset. It starts at 0, so the first request returns
	/// 1, and in C#'s default unchecked context it would wrap to int.MinValue after int.MaxValue.
	/// </summary>
	private int sequenceNumber;
	
	/// <summary>
	/// Asks the server for its time. The only parameter is pid, so the URL looks like target +
	/// "/server/unixtime/?pid=u1" for user id u1.
	/// </summary>
	public int GetServerUnixTime(RestAPIReturnCallback callback)
	{
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  // Pre-increment inside the lock gives this call a number no other call holds, even if
		  // requests are issued back to back.
		  thisSequenceNumber = ++sequenceNumber;
		}
        
        if(!this._isDebugMode)
		{
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			// Every builder starts with "?pid=" and is appended right after a path ending in "/",
			// so the query follows the slash directly.
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);

			// The request runs as a coroutine on this MonoBehaviour, so this method returns before
			// the HTTP exchange finishes. The sequence number passed here is the one returned
			// below.
			StartCoroutine(CallRestAPIByHTTP(	callback, 
								LC_WWW.HTTPMETHOD.GET, 
								thisSequenceNumber, 
								this.target + @"/server/unixtime/" + sb.ToString(), 
								RestAPIProtocol.GETSERVERUNIXTIME, 
								headerTable, postTable));
		}
		else
		{
		}
		
		// In debug mode this number is returned without any request behind it.
		return thisSequenceNumber;
	}
	
	// 초기화
	public int Init(RestAPIReturnCallback callback)
	{
		// Returns -1 before taking a sequence number, so an Init without a user id leaves the
		// counter untouched. Callers can tell this case from a real request because real numbers
		// start at 1.
		if (string.IsNullOrEmpty(LCSocialPlatform.myUserInfo.userId))
		{
			return (-1);
		}
		
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
        
        if(!this._isDebugMode)
		{
			Debug.Log("Rest Init");
			
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			
		 	// Only Android and iPhone players get an os parameter. In the editor or on other
		 	// platforms the query has just pid and ver, for example "?pid=u1&ver=" followed by the
		 	// client version.
		 	if (Application.platform == RuntimePlatform.Android)
		 	{
			 	sb.Append("&os=android"); 
		 	}
		 	else if (Application.platform == RuntimePlatform.IPhonePlayer)
		 	{
			 	sb.Append("&os=ios"); 
		 	}
		 	
			sb.Append("&ver=" + DiscoPandaGamePlatform.CLIENT_VERSION);

			StartCoroutine(CallRestAPIByHTTP(	callback, 
								LC_WWW.HTTPMETHOD.GET, 
								thisSequenceNumber, 
								this.target + @"/init/" + sb.ToString(), 
								RestAPIProtocol.INIT, 
								headerTable, postTable));
		}
		else
		{
		}
		
		return thisSequenceNumber;
	}
	
	// Home 화면으로 진입시에 서버에 보내주는 정보들 
	public int Home(RestAPIReturnCallback callback)
	{
		// Sends the player's profile and clan data. The friend list decides both whether a fids
		// header is added and which HTTP method is used.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
		if(!this._isDebugMode)
		{
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			// sb collects the query string, and sb2 separately collects friend ids for the fids
			// header.
			StringBuilder sb2 = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			
		 	// clanID, score and the two image urls are appended as they are. Only the nickname and
		 	// clan name below pass through EscapeURL.
		 	sb.Append ("&clanid=" + LCSocialPlatform.myUserInfo.clanID);
			sb.Append ("&userscore=" + LCSocialPlatform.myUserInfo.score);
			
			sb.Append ("&image_url=" + LCSocialPlatform.myUserInfo.profileUrl);
		 	sb.Append ("&clan_img=" + LCSocialPlatform.myUserInfo.clanProfileUrl); 
			
			sb.Append ("&nickname=" + WWW.EscapeURL(LCSocialPlatform.myUserInfo.userName).Replace("+", "%20"));
			sb.Append ("&clan_name=" + WWW.EscapeURL(LCSocialPlatform.myUserInfo.clanName).Replace("+", "%20"));
			
			// Each id is followed by '|', so friends a and b produce "a|b|". An empty friend list
			// leaves sb2 empty.
			foreach (SocialUserInfo user in LCSocialPlatform.friendList)
			{
				sb2.Append (user.userId + "|");
			}
			
			LC_WWW.HTTPMETHOD hm = LC_WWW.HTTPMETHOD.GET;
			
			// With friends a and b, sb2 is "a|b|" (length 4), and Substring(0, 3) drops the
			// trailing separator to give "a|b". Only in this case does the request switch from GET
			// to POST, so a player without friends sends a plain GET with no fids header.
			if (sb2.Length > 0)
			{
				headerTable.Add("fids", sb2.ToString().Substring(0, sb2.Length-1));
				hm = LC_WWW.HTTPMETHOD.POST;
			}
			
			StartCoroutine(CallRestAPIByHTTP(	callback, 
								hm, 
								thisSequenceNumber, 
								target + @"/home/" + sb.ToString(),
								RestAPIProtocol.HOME, 
								headerTable, postTable));
        }
        else
        {
	        
        }
        
		return thisSequenceNumber;
		
	}
	
	// 클랜원 목록 가져오기
	public int GetClanUserList(RestAPIReturnCallback callback)
	{
		// Requests profile data for the friends in LCSocialPlatform.friendList. Unlike Home, this
		// always uses POST, whether or not any friend ids are present.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			StringBuilder sb2 = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			
			// Logs only the friend count; it has no effect on the request.
			Debug.Log(" = = = = = = = = = = = = = = = = " + LCSocialPlatform.friendList.Count);
			
			foreach (SocialUserInfo user in LCSocialPlatform.friendList)
			{
				sb2.Append (user.userId + "|");
			}
			
			// The fids header is added only when at least one friend exists, using the same
			// trailing '|' trim as Home. An empty list posts with no fids header.
			if (sb2.Length > 0)
			{
				Debug.Log ("builder2.ToString() = " + sb2.ToString());
				headerTable.Add("fids", sb2.ToString().Substring(0, sb2.Length-1));
			}
			
			StartCoroutine(CallRestAPIByHTTP(	callback, 
								LC_WWW.HTTPMETHOD.POST, 
								thisSequenceNumber, 
								this.target + @"/profiles/" + sb.ToString(),
								RestAPIProtocol.GETPROFILES,
								headerTable, postTable));
								
        }
        else
        {
	        
        }

        return thisSequenceNumber;
	}
	
	// 플레이어랭킹 목록 가져오기
	public int GetPlayerRanking(RestAPIReturnCallback callback)
	{
		// Requests the ranking for the player and the player's friends, with the friend ids passed
		// in the query string instead of a header.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
        
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			
			foreach (SocialUserInfo user in LCSocialPlatform.friendList)
			{
				// Repeats the fid key once per friend. Friends a and b give "?pid=u1&fid=a&fid=b",
				// and with no friends the query is just "?pid=u1".
				sb.Append ("&fid=" + user.userId);
			}
			
			StartCoroutine(CallRestAPIByHTTP(	callback, 
								LC_WWW.HTTPMETHOD.GET, 
								thisSequenceNumber, 
								this.target + @"/rank/" + sb.ToString(),
								RestAPIProtocol.GETPLAYERRANKING,
								headerTable, postTable));
        }
        else
        {
        }
        
		return thisSequenceNumber;
	}
	
	// 친구목록 가져오기
	public int GetFriendList(RestAPIReturnCallback callback)
	{
		// Builds its query string the same way as GetPlayerRanking, with one fid per friend, but
		// sends it to its own path.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
        
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			
			
			foreach (SocialUserInfo user in LCSocialPlatform.friendList)
			{
				sb.Append ("&fid=" + user.userId);
			}
			
			StartCoroutine(CallRestAPIByHTTP(	callback, 
								LC_WWW.HTTPMETHOD.GET, 
								thisSequenceNumber, 
								target + @"/frieds/" + sb.ToString(),
								RestAPIProtocol.GETPLAYERRANKING,
								headerTable, postTable));
        }
        else
        {
        }
        
		return thisSequenceNumber;
	}
	
	// 팬다 목록 가져오기
	public int GetPetList(RestAPIReturnCallback callback)
	{
		// Asks the game-ready endpoint with pid only. The response is handled under the GETPETLIST
		// tag.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
        
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
					
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			
			StartCoroutine(CallRestAPIByHTTP(	callback, 
								LC_WWW.HTTPMETHOD.GET, 
								thisSequenceNumber, 
								target + @"/game/ready/" + sb.ToString(),
								RestAPIProtocol.GETPETLIST,
								headerTable, postTable));
								
        }
        else
        {
	        
        }
        
		return thisSequenceNumber;
	}
	
	// 팬다 목록 가져오기
	public int GetPvPPetList(RestAPIReturnCallback callback)
	{
		// Same request shape as GetPetList, but sent under the pvp path with the GETPVPPETLIST
		// tag.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
        
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
					
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			
			StartCoroutine(CallRestAPIByHTTP(	callback, 
								LC_WWW.HTTPMETHOD.GET, 
								thisSequenceNumber, 
								target + @"/pvp/game/ready/" + sb.ToString(),
								RestAPIProtocol.GETPVPPETLIST,
								headerTable, postTable));
								
        }
        else
        {
	        
        }
        
		return thisSequenceNumber;
	}
	
	public int GetMultiItemList(RestAPIReturnCallback callback)
	{
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
        	// The shared multi-item list is emptied before the request starts, so it stays empty
        	// if the request fails or until the response is handled.
        	DiscoPandaGamePlatform.multiItemList.Clear();
        
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
					
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			
			StartCoroutine(CallRestAPIByHTTP(	callback, 
								LC_WWW.HTTPMETHOD.GET, 
								thisSequenceNumber, 
								target + @"/pvp/item/shop/" + sb.ToString(),
								RestAPIProtocol.GETMULTIITEMLIST,
								headerTable, postTable));
								
        }
        else
        {
	        
        }
        
		return thisSequenceNumber;
	}
	
	
	// 이주차 랜덤박스 결과 받아오기
	public int GetWeeklyGambleResult(RestAPIReturnCallback callback, int sendType)
	{
		// Requests a weekly gamble result. sendType is passed straight through as the type
		// parameter.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
        
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			// The int is appended with its decimal form; for example, sendType 2 gives "&type=2".
			sb.Append ("&type=" + sendType);

			StartCoroutine(CallRestAPIByHTTP(	callback, 
											LC_WWW.HTTPMETHOD.GET, 
											thisSequenceNumber, 
											target + @"/weeklygamblebuy/" + sb.ToString(),
											RestAPIProtocol.GETWEEKLYGAMBLE,
											headerTable, postTable));
		}
        else
        {
	        
        }
        
		return thisSequenceNumber;
	}
	
	public int GetClanRank(RestAPIReturnCallback callback)
	{
		// Requests clan rankings for the player's current clan id.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			sb.Append ("&clanid=" + LCSocialPlatform.myUserInfo.clanID);
			
			StartCoroutine(CallRestAPIByHTTP(	callback, 
								LC_WWW.HTTPMETHOD.GET, 
								thisSequenceNumber, 
								target + @"/clanrank/" + sb.ToString(),
								RestAPIProtocol.CLANRANK,
								headerTable, postTable));
								
        }
        else
        {
	        
        }

		return thisSequenceNumber;
	}
	
	// 게임 시작
	public int PlayGame(RestAPIReturnCallback callback, ArrayList itemList, string cid, string playmode = "normal", string targetPandaID = null)
	{
		// Starts a game. Each item id, the optional cid, the play mode and, in fever mode only, a
		// target panda id are added to the query string.
		int thisSequenceNumber;
		
		lock (this.thisLock)
		{
		  thisSequenceNumber = ++this.sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
					
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			
			// The foreach casts every element of the untyped ArrayList to int, so a non-int
			// element throws InvalidCastException here before any request starts. Items 3 and 7
			// give "&iid=3&iid=7".
			foreach(int iid in itemList)
			{
				sb.Append ("&iid=" + iid);
			}
			
			// A null cid leaves out the ciid parameter entirely, while an empty string still sends
			// "&ciid=".
			if (cid != null)
			{
				sb.Append ("&ciid=" + cid);
			}
			
			sb.Append ("&playmode=" + playmode);
			
			// The comparison is exact and case-sensitive, so only "fever" adds the target. A null
			// targetPandaID then concatenates as an empty string and gives "&target_panda_id=".
			if (playmode == "fever")
			{
				sb.Append ("&target_panda_id=" + targetPandaID);
			}
			
			StartCoroutine(CallRestAPIByHTTP(	callback, 
								LC_WWW.HTTPMETHOD.GET, 
								thisSequenceNumber, 
								target + @"/game/play/" + sb.ToString(),
								RestAPIProtocol.PLAYGAME,
								headerTable, postTable));
								
        }
        else
        {
	        
        }
        
		return thisSequenceNumber;
	}
	
	// 멀티팬다 시작
	public int PlayGameMulti(RestAPIReturnCallback callback, ArrayList itemList, PetServerID petID)
	{
		// Starts a multiplayer game. The item list here holds strings sent as piid, while petID
		// goes out as its numeric enum value under iid.
		int thisSequenceNumber;
		
		lock (this.thisLock)
		{
		  thisSequenceNumber = ++this.sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
					
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			
			// Elements are cast to string, so an ArrayList holding ints would throw here. Compare
			// PlayGame, where the same kind of list is read as ints.
			foreach(string piid in itemList)
			{
				sb.Append ("&piid=" + piid);
			}
			
			// A petID whose numeric value is 0 sends no iid. Any other value is sent as its
			// underlying int.
			if (petID != 0)
			{
				sb.Append ("&iid=" + (int)petID);
			}
			
			// complete_tut is sent only when the player has not yet seen the PvP tutorial and the
			// tutorial button says it is being shown. In every other case the parameter is left
			// out.
			if (!LCSocialPlatform.myUserInfo.hasSeenPvpTut)
			{
				if (PandaUIButtonTutorialPvP.isShowTutorial )
				{
					sb.Append ("&complete_tut=true");
				}
			}
			
			StartCoroutine(CallRestAPIByHTTP(	callback, 
								LC_WWW.HTTPMETHOD.GET, 
								thisSequenceNumber, 
								target + @"/pvp/game/play/" + sb.ToString(),
								RestAPIProtocol.PLAYGAMEMULTI,
								headerTable, postTable));
								
        }
        else
        {
	        
        }
        
		return thisSequenceNumber;
	}	
	
	// 게임 결과 PandaScoreSet 보내 줄때 사용.
	public int SendGameResult(RestAPIReturnCallback callback, int point, ArrayList itemList, string freePandaId, string cid, int perfectNum)
	{
		// Reports a finished game. Before sending, it resets local state, writes a replayable copy
		// of the URL to PlayerPrefs, then sends the live request with cachedscore=false.
		int thisSequenceNumber;
		
		lock (this.thisLock)
		{
		  thisSequenceNumber = ++this.sequenceNumber;
		}
		
        // Outside debug mode, the pet list, unlock info and used-pet info are cleared and the coin
        // and cash bonuses are zeroed before the coroutine starts, so these resets hold whether or
        // not the request succeeds.
        if(!this._isDebugMode)
        {
        	// 썼던 아이템들을 초기화 시켜준다.
        	DiscoPandaGamePlatform.petList.Clear();
        	DiscoPandaGamePlatform.petUnlockInfo.Clear();
        	DiscoPandaGamePlatform.usedPetInfo.Clear();
        	
        	
        	// 시간체크해서 들어가는 보너스량 초기화
	        LCSocialPlatform.myUserInfo.coinBonus = 0;
	        LCSocialPlatform.myUserInfo.cashBonus = 0;
	        
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
					
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			// point is sent as its plain decimal string. Item ids follow, one iid each, using the
			// same int cast rule as PlayGame.
			sb.Append ("&point=" + point.ToString());
			
			foreach(int iid in itemList)
			{
				sb.Append ("&iid=" + iid);
			}
			
			// freePandaId and cid are each left out when null, but an empty string still sends the
			// key with no value.
			if (freePandaId != null)
			{
				sb.Append ("&freepandaid=" + freePandaId);
			}
			
			if (cid != null)
			{
				sb.Append ("&ciid=" + cid);
			}
			
			sb.Append ("&clanid=" + LCSocialPlatform.myUserInfo.clanID);
			
			// The play mode comes from GameManager's fever flag, not from a parameter, so it
			// reflects the flag's value at the moment this is called.
			if (GameManager.isFeverGameMode == true)
			{
				sb.Append ("&playmode=fever");
			}
			else
			{
				sb.Append ("&playmode=normal");
			}
			
			sb.Append ("&perfect_num=" + perfectNum);
			// The six sc values are read from GameManager's static fields at the time of the call
			// and are appended in order sc1 to sc6.
			sb.Append ("&sc1=" + GameManager.statics_sec10);
			sb.Append ("&sc2=" + GameManager.statics_sec20);
			sb.Append ("&sc3=" + GameManager.statics_sec30);
			sb.Append ("&sc4=" + GameManager.statics_sec40);
			sb.Append ("&sc5=" + GameManager.statics_sec50);
			sb.Append ("&sc6=" + GameManager.statics_sec60);
			
			// Unlike Init, every non-iPhone platform, including the editor, reports os=android
			// here.
			if (Application.platform == RuntimePlatform.IPhonePlayer)
		 	{
			 	sb.Append("&os=ios"); 
		 	}
		 	else
		 	{
			 	sb.Append("&os=android"); 
		 	}
		 	
			sb.Append("&ver=" + DiscoPandaGamePlatform.CLIENT_VERSION);
			
			//캐쉬에 넣어준다..
			string resultStringCache = target + @"/game/complete/" + sb.ToString() + @"&cachedscore=true";
			
			// The cached URL is the full request with cachedscore=true instead of false. It is
			// written under the ResultStringCache key before the live request starts, and the Save
			// call flushes it to disk, so the cache survives the app closing.
			PlayerPrefs.SetString("ResultStringCache", resultStringCache);
			PlayerPrefs.Save();
			
			// This suffix is appended only after the cache string was built, so the live URL and
			// the cached URL differ only in this last parameter. The host in the cached URL is
			// fixed at the time of this call, even if serverType changes later.
			sb.Append("&cachedscore=false");
			
			StartCoroutine(CallRestAPIByHTTP(	callback, 
								LC_WWW.HTTPMETHOD.GET, 
								thisSequenceNumber, 
								target + @"/game/complete/" + sb.ToString(),
								RestAPIProtocol.SENDGAMERESULT,
								headerTable, postTable));
								
        }
        else
        {
	        
        }
        
		return thisSequenceNumber;
	}
	
	/// <summary>
	/// Replays the URL stored by SendGameResult. It consumes a sequence number even when nothing is
	/// cached.
	/// </summary>
	public int SendGameResultCached(RestAPIReturnCallback callback)
	{
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        // string.Empty is the default, so a missing ResultStringCache key and an empty stored
	        // value are handled alike.
	        string resultCache = PlayerPrefs.GetString("ResultStringCache", string.Empty);
	        
	        if (resultCache == string.Empty)
	        {
		        // With no cache, the callback is invoked right away with null and -1 is returned.
		        // The sequence number taken above is then lost, and callers see the same -1 that
		        // Init uses.
		        callback(null);
		        return (-1); 	        	
	        }
	        
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			// The stored URL is sent unchanged, host included, and keeps the cachedscore=true
			// marker added by SendGameResult.
			StartCoroutine(CallRestAPIByHTTP(	callback, 
								LC_WWW.HTTPMETHOD.GET, 
								thisSequenceNumber, 
								resultCache,
								RestAPIProtocol.SENDGAMERESULTCACHE,
								headerTable, postTable));
								
        }
		
		return thisSequenceNumber;
	}
	
	// 에너지 선물하기
	public int SendEnergyGift(RestAPIReturnCallback callback, string friendId, string senderName)
	{
		// Sends an energy gift to one friend. Only the sender name is escaped; friendId is
		// appended as it is.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			
			sb.Append ("&fid=" + friendId);
			// Spaces become %20 through the same EscapeURL-then-Replace step used in Home.
			sb.Append ("&sender_name=" + WWW.EscapeURL(senderName).Replace("+", "%20"));

			StartCoroutine(CallRestAPIByHTTP(	callback, 
											LC_WWW.HTTPMETHOD.GET, 
											thisSequenceNumber, 
											target + @"/energygift/send/" + sb.ToString(),
											RestAPIProtocol.SENDENERGYGIFT,
											headerTable, postTable));
		}
        else
        {
	        
        }
        
		return thisSequenceNumber;
	}	
	
	// 그룹 게임 선물하기
	public int SendGroupEnergyGift(RestAPIReturnCallback callback, string senderName, string message)
	{
		// Sends a group gift. Both the sender name and the free-text message are escaped with
		// spaces as %20.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			
			sb.Append ("&sender_name=" + WWW.EscapeURL(senderName).Replace("+", "%20"));
			// Apart from the space rule, the message passes through EscapeURL unchanged, so the
			// server receives the standard percent-encoded form of any other special characters.
			sb.Append ("&message=" + WWW.EscapeURL(message).Replace("+", "%20"));

			StartCoroutine(CallRestAPIByHTTP(	callback, 
											LC_WWW.HTTPMETHOD.GET, 
											thisSequenceNumber, 
											target + @"/bjgift/send/" + sb.ToString(),
											RestAPIProtocol.SENDGROUPENERGYGIFT,
											headerTable, postTable));
		}
        
		return thisSequenceNumber;
	}

	// 그룹 게임 초대하기
	public int InviteGroup(RestAPIReturnCallback callback, string senderName)
	{
		// Sends a group invite with pid only; senderName is accepted but not added to the query
		// string.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);

			StartCoroutine(CallRestAPIByHTTP(	callback, 
											LC_WWW.HTTPMETHOD.GET, 
											thisSequenceNumber, 
											target + @"/bjinvite/send/" + sb.ToString(),
											RestAPIProtocol.INVITEGROUP,
											headerTable, postTable));
		}
        
		return thisSequenceNumber;
	}
	
	// 메일함의 선물 사용하기
	public int UseMailBoxGift(RestAPIReturnCallback callback, string giftId)
	{
		// Uses a mailbox gift. Its id goes out under the key gid, while UseEnergyGift sends its id
		// under gift_id.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			
			sb.Append ("&gid=" + giftId);

			StartCoroutine(CallRestAPIByHTTP(	callback, 
											LC_WWW.HTTPMETHOD.GET, 
											thisSequenceNumber, 
											target + @"/mailboxgift/use/" + sb.ToString(),
											RestAPIProtocol.USERMAILBOXGIFT,
											headerTable, postTable));
                        
		}
        
		return thisSequenceNumber;
	}
	
	// 그룹 게임선물받기
	public int UseBJGift(RestAPIReturnCallback callback, string giftId)
	{
		// Uses a group gift, again with the id under gid but to the group gift path.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			
			sb.Append ("&gid=" + giftId);

			StartCoroutine(CallRestAPIByHTTP(	callback, 
											LC_WWW.HTTPMETHOD.GET, 
											thisSequenceNumber, 
											target + @"/bjgift/use/" + sb.ToString(),
											RestAPIProtocol.USEBJGIFT,
											headerTable, postTable));
                        
		}
        
		return thisSequenceNumber;
	}
	
	// 에너지 선물 하나 사용하기
	public int UseEnergyGift(RestAPIReturnCallback callback, string giftId)
	{
		// Uses one energy gift; note the gift_id key here, not the gid key used by the other gift
		// calls.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			
			sb.Append ("&gift_id=" + giftId);

			StartCoroutine(CallRestAPIByHTTP(	callback, 
											LC_WWW.HTTPMETHOD.GET, 
											thisSequenceNumber, 
											target + @"/energygift/use/" + sb.ToString(),
											RestAPIProtocol.USEENERGYGIFT,
											headerTable, postTable));
                        
		}
        
		return thisSequenceNumber;
	}

	// 에너지 선물 전부 사용하기
	public int UseAllEnergyGift(RestAPIReturnCallback callback)
	{
		// Uses every pending energy gift at once, so only pid is sent.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);


			StartCoroutine(CallRestAPIByHTTP(	callback, 
											LC_WWW.HTTPMETHOD.GET, 
											thisSequenceNumber, 
											target + @"/energygift/use/all/" + sb.ToString(),
											RestAPIProtocol.USEALLENERGYGIFT,
											headerTable, postTable));
                        
		}
        
		return thisSequenceNumber;
	}
	
	// 에너지 요청 보내기(친구에게)
	public int InviteFriend(RestAPIReturnCallback callback, string friendId)
	{
		// Sends an energy request to one friend, identified by the fid key.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			
			sb.Append ("&fid=" + friendId);

			StartCoroutine(CallRestAPIByHTTP(	callback, 
											LC_WWW.HTTPMETHOD.GET, 
											thisSequenceNumber, 
											target + @"/energyrequest/send/" + sb.ToString(),
											RestAPIProtocol.INVITEFRIEND,
											headerTable, postTable));
                        
		}
        
		return thisSequenceNumber;
	}
	
    // 메시지(선물) 목록 불러오기
	public int GetMessageList(RestAPIReturnCallback callback)
	{
		// Fetches the player's message and gift list with pid only.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);

			StartCoroutine(CallRestAPIByHTTP(	callback, 
											LC_WWW.HTTPMETHOD.GET, 
											thisSequenceNumber, 
											target + @"/messages/" + sb.ToString(),
											RestAPIProtocol.GETMESSAGELIST,
											headerTable, postTable));
                        
		}
        
		return thisSequenceNumber;
	}	
	
    // 친구의 프로필 가져오기..
	public int GetFriendProfile(RestAPIReturnCallback callback, string friendId)
	{
		// Fetches one friend's profile, sending the friend's id as fid next to the player's own
		// pid.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			
			sb.Append ("&fid=" + friendId);

			StartCoroutine(CallRestAPIByHTTP(	callback, 
											LC_WWW.HTTPMETHOD.GET, 
											thisSequenceNumber, 
											target + @"/profile/" + sb.ToString(),
											RestAPIProtocol.GETFRIENDPROFILE,
											headerTable, postTable));
                        
		}
        
		return thisSequenceNumber;
	}	
	
	// 메시지 받기 설정 Flag
	// true : 받기
	// false : 받지 않기
	public int SetMessageBlocked(RestAPIReturnCallback callback, bool flag)
	{
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			
			// true maps to push=1 and false to push=0, so the server always receives an explicit
			// value.
			if (flag)
			{
				sb.Append ("&push=1");
			}
			else
			{
				sb.Append ("&push=0");
			}
			
			StartCoroutine(CallRestAPIByHTTP(	callback, 
											LC_WWW.HTTPMETHOD.GET, 
											thisSequenceNumber, 
											target + @"/settings/push/" + sb.ToString(),
											RestAPIProtocol.SETMESSAGEBLOCKED,
											headerTable, postTable));
                        
		}
        
		return thisSequenceNumber;
	}	
	
	// 재촉 메시지 보내기	
	public int SendNudgeMessage(RestAPIReturnCallback callback, string friendId)
	{
		// Sends a nudge to one friend, passing the friend's id as fid.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			
			sb.Append ("&fid=" + friendId);

			StartCoroutine(CallRestAPIByHTTP(	callback, 
											LC_WWW.HTTPMETHOD.GET, 
											thisSequenceNumber, 
											target + @"/nudge/send/" + sb.ToString(),
											RestAPIProtocol.SENDNUDGEMESSAGE,
											headerTable, postTable));
                        
		}
        
		return thisSequenceNumber;
	}
	
	// 인앱결제 항목 불러오기. 서버에 등록된 결제 항목 불러오기..
	public int GetCashItemList(RestAPIReturnCallback callback)
	{
		// Loads the in-app purchase items registered on the server.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        // The shared purchase item list is emptied before sending, so stale entries are gone
	        // even if the request fails.
	        LCInAppPurchaseManager.itemList.Clear();
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			// os=android is appended on every platform, including iPhone, unlike Init and
			// SendGameResult.
			sb.Append ("&os=android");
			
			StartCoroutine(CallRestAPIByHTTP(	callback, 
											LC_WWW.HTTPMETHOD.GET, 
											thisSequenceNumber, 
											target + @"/cashitems/" + sb.ToString(),
											RestAPIProtocol.GETCASHITEMLIST,
											headerTable, postTable));
                        
		}
        
		return thisSequenceNumber;
	}
	
	public int GetEnergyItemList(RestAPIReturnCallback callback)
	{
		// Loads the energy items sold for cash.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        // Clears LCPlatform.energyItemList first, with the same effect on a failed request as
	        // the cash item list above.
	        LCPlatform.energyItemList.Clear();
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			
			StartCoroutine(CallRestAPIByHTTP(	callback, 
											LC_WWW.HTTPMETHOD.GET, 
											thisSequenceNumber, 
											target + @"/cashenergyitems/" + sb.ToString(),
											RestAPIProtocol.GETENERGYITEMLIST,
											headerTable, postTable));
                        
		}
        
		return thisSequenceNumber;
	}
	
	public int BuyEnergy(RestAPIReturnCallback callback, string itemId)
	{
		// Buys one energy item; itemId goes out unescaped under the key ceid.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			sb.Append ("&ceid=" + itemId);

			StartCoroutine(CallRestAPIByHTTP(	callback, 
											LC_WWW.HTTPMETHOD.GET, 
											thisSequenceNumber, 
											target + @"/cashenergyitems/buy/" + sb.ToString(),
											RestAPIProtocol.BUYENERGYITEM,
											headerTable, postTable));
                        
		}
        
		return thisSequenceNumber;		
	}
	
	public int GetCoinItemList(RestAPIReturnCallback callback)
	{
		// Loads the coin items sold for cash.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        // Clears LCPlatform.coinItemList before sending, so it stays empty until the response
	        // is handled.
	        LCPlatform.coinItemList.Clear();
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			
			StartCoroutine(CallRestAPIByHTTP(	callback, 
											LC_WWW.HTTPMETHOD.GET, 
											thisSequenceNumber, 
											target + @"/cashcoinitems/" + sb.ToString(),
											RestAPIProtocol.GETCOINITEMLIST,
											headerTable, postTable));
                        
		}
        
		return thisSequenceNumber;		
	}
	
	public int BuyCoin(RestAPIReturnCallback callback, string itemId)
	{
		// Buys one coin item; itemId goes out unescaped under the key ccid, to the buy path under
		// the coin item path.
		int thisSequenceNumber;
		
		lock (thisLock)
		{
		  thisSequenceNumber = ++sequenceNumber;
		}
		
        if(!this._isDebugMode)
        {
	        //Headers
	        Hashtable headerTable = new Hashtable();
	        
	        //Posts
	        Hashtable postTable = new Hashtable();
	        
			StringBuilder sb = new StringBuilder();
			
			sb.Append ("?pid=" + LCSocialPlatform.myUserInfo.userId);
			sb.Append ("&ccid=" + itemId);

			StartCoroutine(CallRestAPIByHTTP(	callback, 
											LC_WWW.HTTPMETHOD.GET, 
											thisSequenceNumber, 
											target + @"/cashcoinitems/buy/" + sb.ToString(),
											RestAPIProtocol.BUYCOINITEM,
											headerTable, postTable));
                        
		}
        
		return thisSequenceNumber;		
	}
	#endregion ▶Rest Functions
}
#endregion ─RestAPI Class
