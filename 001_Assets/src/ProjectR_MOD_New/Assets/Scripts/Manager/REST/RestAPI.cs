/*
 * Sends GET requests to game-server endpoints as coroutines and turns each reply into a Hashtable
 * that is passed to the caller's callback. Each public request method takes a number from the
 * shared sequenceNumber counter under thisLock. It then puts the player id from
 * LCSocialPlatform.myUserInfo and its own argument into a query string, and starts
 * CallRestAPIByHTTP unless _isDebugMode is set. That coroutine wraps the URL in an LC_WWW and
 * waits on GetRestApiReturnData, which checks reachability, waits up to the span limit and sends a
 * 2xx body to ParsingServerData. ParsingServerData decodes the JSON and picks a parser by
 * RestAPIProtocol; the parsers shown map the server's status string onto STATUS values and also
 * write into static LCSocialPlatform and LCPlatform state.
 */
using UnityEngine;
using System.Collections;

public partial class RestAPI : MonoBehaviour {

	/// <summary>
	/// 숨겨진 레벨 잠금 해제
	/// </summary>
	/// <param name="petId">펫 아이디</param>
	public int PetUnlockHiddenLevel( RestAPIReturnCallback callback, string petId ) {
        int _currentSequenceNumber;
        // The pre-increment inside the lock gives every caller a distinct, rising number even if
        // calls overlap; with the counter at 0 the first call gets 1, the next 2.
        lock( thisLock ) //if multiple calls - it will be syncronized
        {
            _currentSequenceNumber = ++sequenceNumber;
        }

        if( _isDebugMode == false ) {
            // All request data travels in the URL's query string, so queryUrl goes to LC_WWW as an
            // empty parameter table and headers stays empty.
            Hashtable queryUrl = new Hashtable();
            Hashtable headers = new Hashtable();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // The final URL has the shape target + "/petgamble/unlock/hiddenlevel/?pid=<user
            // id>&iid=<pet id>", with the query string placed straight after the trailing slash.
            sb.Append( "?pid=" + LCSocialPlatform.myUserInfo.userId );
				sb.Append( "&iid=" + petId );

			// StartCoroutine returns before anything is sent, so the caller must not expect the
			// result to exist when this method returns.
			StartCoroutine( CallRestAPIByHTTP( callback, LC_WWW.HTTPMETHOD.GET, _currentSequenceNumber, target + "/petgamble/unlock/hiddenlevel/" + sb.ToString(), RestAPIProtocol.PETUNLOCKHIDDENLEVEL, queryUrl, headers ) );
        }

        return _currentSequenceNumber;
    }

	/// <summary>
	/// 소모 게임 기회 소비
	/// </summary>
	public int MinigameChanceConsume( RestAPIReturnCallback callback ) {
        int _currentSequenceNumber;
        lock( thisLock ) //if multiple calls - it will be syncronized
        {
            _currentSequenceNumber = ++sequenceNumber;
        }

        if( _isDebugMode == false ) {
            Hashtable queryUrl = new Hashtable();
            Hashtable headers = new Hashtable();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // The player id is the only query value, giving target +
            // "/minigame/chance/consume/?pid=<user id>".
            sb.Append( "?pid=" + LCSocialPlatform.myUserInfo.userId );

			StartCoroutine( CallRestAPIByHTTP( callback, LC_WWW.HTTPMETHOD.GET, _currentSequenceNumber, target + "/minigame/chance/consume/" + sb.ToString(), RestAPIProtocol.MINIGAMECHANCECONSUME, queryUrl, headers ) );
        }

        return _currentSequenceNumber;
    }

	/// <summary>
	/// 신디케이션 보상 지급 요청
	/// </summary>
	/// <param name="rewardID">보상 아이디</param>
	public int GetAdfrescaReward( RestAPIReturnCallback callback, string rewardID ) {
        int _currentSequenceNumber;
        lock( thisLock ) //if multiple calls - it will be syncronized
        {
            _currentSequenceNumber = ++sequenceNumber;
        }

        if( _isDebugMode == false ) {
            Hashtable queryUrl = new Hashtable();
            Hashtable headers = new Hashtable();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append( "?pid=" + LCSocialPlatform.myUserInfo.userId );
				// rewardID is appended as text exactly as given, so the caller decides its format.
				sb.Append( "&eid=" + rewardID );

			StartCoroutine( CallRestAPIByHTTP( callback, LC_WWW.HTTPMETHOD.GET, _currentSequenceNumber, target + "/marketingreward/get/" + sb.ToString(), RestAPIProtocol.GETADFRESCAREWARD, queryUrl, headers ) );
        }

        return _currentSequenceNumber;
    }

	/// <summary>
	/// 로드프레스카 보상 지급 요청
	/// </summary>
	/// <param name="eventID">이벤트 아이디</param>
	public int GetLoadFrescaReward( RestAPIReturnCallback callback, int eventID ) {
        int _currentSequenceNumber;
        lock( thisLock ) //if multiple calls - it will be syncronized
        {
            _currentSequenceNumber = ++sequenceNumber;
        }

        if( _isDebugMode == false ) {
            Hashtable queryUrl = new Hashtable();
            Hashtable headers = new Hashtable();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append( "?pid=" + LCSocialPlatform.myUserInfo.userId );
				// String concatenation writes the int in decimal, so eventID 15 produces "&eid=15"
				// and -3 produces "&eid=-3".
				sb.Append( "&eid=" + eventID );

			StartCoroutine( CallRestAPIByHTTP( callback, LC_WWW.HTTPMETHOD.GET, _currentSequenceNumber, target + "/loadfresca/reward/" + sb.ToString(), RestAPIProtocol.GETLOADFRESCAREWARD, queryUrl, headers ) );
        }

        return _currentSequenceNumber;
    }

	/// <summary>
	/// 클랜 공헌도 정보
	/// </summary>
	/// <param name="clanID">클랜 아이디</param>
	public int GetContributeRank( RestAPIReturnCallback callback, string clanID ) {
        int _currentSequenceNumber;
        lock( thisLock ) //if multiple calls - it will be syncronized
        {
            _currentSequenceNumber = ++sequenceNumber;
        }

        if( _isDebugMode == false ) {
            Hashtable queryUrl = new Hashtable();
            Hashtable headers = new Hashtable();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append( "?pid=" + LCSocialPlatform.myUserInfo.userId );
            // The clan id goes under the key clanid, after the player id, giving "?pid=<user
            // id>&clanid=<clan id>".
            sb.Append( "&clanid=" + clanID );

			StartCoroutine( CallRestAPIByHTTP( callback, LC_WWW.HTTPMETHOD.GET, _currentSequenceNumber, target + "/contrank/" + sb.ToString(), RestAPIProtocol.CONTRIBUTERANK, queryUrl, headers ) );
        }

        return _currentSequenceNumber;
    }

	/// <summary>
	/// 미니 공지 사항 정보
	/// </summary>
	public int GetMiniNotice( RestAPIReturnCallback callback ) {
        int _currentSequenceNumber;
        lock( thisLock ) //if multiple calls - it will be syncronized
        {
            _currentSequenceNumber = ++sequenceNumber;
        }

        if( _isDebugMode == false ) {
            Hashtable queryUrl = new Hashtable();
            Hashtable headers = new Hashtable();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append( "?pid=" + LCSocialPlatform.myUserInfo.userId );

			StartCoroutine( CallRestAPIByHTTP( callback, LC_WWW.HTTPMETHOD.GET, _currentSequenceNumber, target + "/mininotice/" + sb.ToString(), RestAPIProtocol.MININOTICE, queryUrl, headers ) );
        }

        return _currentSequenceNumber;
    }

    /// <summary>
    /// Logs the URL, builds an LC_WWW for it and waits until GetRestApiReturnData has finished. The
    /// new object is stored in the lc_www field and also passed as an argument, so the waiting
    /// coroutine keeps its own request even if a later call replaces the field.
    /// </summary>
    IEnumerator CallRestAPIByHTTP( RestAPIReturnCallback callback, LC_WWW.HTTPMETHOD method, int sequenceNumber, string url, RestAPIProtocol bodProtocol, Hashtable parameters, Hashtable header ) {
		Debug.Log("Try : " + url );

		lc_www = new LC_WWW( method, url, parameters );
		yield return StartCoroutine( GetRestApiReturnData( callback, sequenceNumber, lc_www, bodProtocol ) );
    }
    /// <summary>
    /// Waits one frame, then sends only on carrier or local-network reachability; with no network
    /// the switch matches nothing and callback gets a table holding only the protocol. A time-out
    /// gives error "TimeOver" plus the LC_WWW status as a string. A 2xx reply is replaced by the
    /// parsed table, and any other status leaves only the protocol entry. callback runs exactly
    /// once on every path.
    /// </summary>
    IEnumerator GetRestApiReturnData( RestAPIReturnCallback callback, int sequenceNumber, LC_WWW lc_www, RestAPIProtocol bodProtocol ) {
        yield return null;
        Hashtable returnData = new Hashtable();
        returnData.Add( "protocol", bodProtocol ); //according with this info we will refactor data
        UnityEngine.Debug.Log(UnityEngine.Application.internetReachability);
        switch (UnityEngine.Application.internetReachability) {
            case NetworkReachability.ReachableViaCarrierDataNetwork: // 3G access
            case NetworkReachability.ReachableViaLocalAreaNetwork: // wifi access
                lc_www.Send();

                // limit is the moment Send was called, and elapsed time is checked once per frame
                // after each yield. With a span of 10 s, a reply still pending at the first frame
                // past 10 s counts as a time-out even if it would have arrived a moment later.
                System.DateTime limit = System.DateTime.UtcNow;
                bool timeOver = false;
                while (!lc_www.IsDone) {
                    yield return null;
                    if (System.DateTime.UtcNow - limit > span) {
                        timeOver = true;
                        break;
                    }
                }
                if (timeOver == true) {
                    returnData.Add("error", "TimeOver");
                    // The loading screen is told about the server time-out as well, so a caller
                    // sees both the on-screen error and the "TimeOver" key in the table.
                    GameManager.loadingScreen.Error(STATUS.GameServerTimeOut, "RA029GCT");
                    // This status entry holds the LC_WWW status as text, not a STATUS value, so it
                    // differs from the status that the parsers set.
                    returnData.Add("status", lc_www.Status.ToString());
                }

                else {
						// The bounds are inclusive: 200 and 299 count as success, while 199 or 300
						// reach callback with only the protocol entry and no error key.
						if( lc_www.Status >= 200 && lc_www.Status <= 299 ) {
                        // The table built above is replaced here; ParsingServerData adds the
                        // protocol entry itself, so the caller still gets it.
                        returnData = ParsingServerData(lc_www.text,bodProtocol);
                    }
                }
                break;
        }
        callback(returnData);
    }

    IEnumerator GetRestApiReturnData( RestAPIReturnCallback callback
                                       , int sequenceNumber
                                       , string url
                                       , LC_WWW.HTTPMETHOD method
                                       , WWWForm form
                                       , RestAPIProtocol bodProtocol ) {
        yield return null;

        Hashtable returnData = new Hashtable();
        returnData.Add( "protocol", bodProtocol ); //according with this info we will refactor data

        // Starting from NotReachable means that an Android code other than 0, 1 or 2 leaves the
        // request unsent and falls into the network-error branch.
        NetworkReachability networkStatus = NetworkReachability.NotReachable;

        if( Application.platform == RuntimePlatform.Android ) {
            // The native codes map as 0 to no network, 1 to local network and 2 to carrier data.
            int status = LCPlatform.AndroidCheckNetworkStatus();

            if( status == 0 ) {
                networkStatus = NetworkReachability.NotReachable;
            } else if( status == 1 ) {
                networkStatus = NetworkReachability.ReachableViaLocalAreaNetwork;
            } else if( status == 2 ) {
                networkStatus = NetworkReachability.ReachableViaCarrierDataNetwork;
            }
        } else {
            networkStatus = UnityEngine.Application.internetReachability;
        }//end check network status

        switch( networkStatus ) {
                case NetworkReachability.ReachableViaCarrierDataNetwork: // 3G access
                case NetworkReachability.ReachableViaLocalAreaNetwork: // wifi access

                if (DiscoPandaGamePlatform.developMode == true) UnityEngine.Debug.Log("url : " + url);
                WWW www;
                // WWW starts loading as soon as it is constructed, so choosing the constructor is
                // what sends the request.
                if(method==LC_WWW.HTTPMETHOD.GET ){
                    www = new WWW(url);
                }
                else {
                        www = new WWW(url, form);
                }

                // Same frame-by-frame time-out as the LC_WWW path, measured from just after the
                // WWW object was created.
                var limit = System.DateTime.UtcNow;
                bool timeOver=false;
                while(!www.isDone){
                    yield return null;
                    if (System.DateTime.UtcNow - limit > span) {
                        timeOver = true;
                        break;
                    }
                }
                if (timeOver == true) {
                    returnData.Add("error", "TimeOver");
                    // On a time-out only the error entry and the protocol reach callback; no
                    // status key is added here.
                    GameManager.loadingScreen.Error(STATUS.GameServerTimeOut, "RA030GCT");
                } else {
                    // A null error is taken as success whatever the body holds, but the text still
                    // has to contain a brace before ParsingServerData will decode it.
                    if (www.error == null) {
                        if (DiscoPandaGamePlatform.developMode == true) UnityEngine.Debug.Log("Server Says : " + www.text);
                        returnData = ParsingServerData(www.text,bodProtocol);// in the RestApi class
                    } else if(www.error != null) {
                        if (DiscoPandaGamePlatform.developMode == true) {
                            UnityEngine.Debug.Log("Error! : " + www.error + "\n" + www.url);

                            // The STATUS response header is read only for the development log and
                            // never reaches the returned table.
                            if(www.responseHeaders.ContainsKey("STATUS")) {
                                UnityEngine.Debug.Log("Error! : " + www.responseHeaders["STATUS"].ToString());
                            }
                        }
                        // The error text is passed through without parsing, so the caller gets
                        // error and protocol but no status key.
                        returnData.Add("error", www.error.ToString());
                    }
                }//endif
                    break;
                default:
                    // With no usable network nothing is requested; callback still runs below, with
                    // only the protocol entry.
                    GameManager.loadingScreen.Error(STATUS.NetworkConnentError, "RA032GCT");
                    break;
        }
        callback(returnData);
    }

    /// <summary>
    /// Treats any '{' in the text as a sign of JSON, decodes it and hands the result to the parser
    /// chosen by bodProtocol. A protocol without a case leaves an empty table, so callback sees
    /// only the protocol entry. Text without a brace produces the error "Datatype is not json"
    /// instead of a status.
    /// </summary>
    Hashtable ParsingServerData( string returnString, RestAPIProtocol bodProtocol ) {
        Hashtable returnData = new Hashtable();

        if (returnString.Contains("{") == true) {
            // The as cast keeps the decoded value only when it is a Hashtable; any other result
            // becomes null, and that null is what the chosen parser receives.
            Hashtable datas = JSON.JsonDecode(returnString) as Hashtable;

            switch (bodProtocol) {
                case RestAPIProtocol.GETSERVERUNIXTIME:
                    returnData = ParsingGetServerUnixTime(ref datas);
                    break;
                case RestAPIProtocol.INIT:
                    returnData = ParsingInit(ref datas);
                    break;
                case RestAPIProtocol.HOME:
                    returnData = ParsingHome(ref datas);
                    break;
                case RestAPIProtocol.GETPLAYERRANKING:
                    returnData = ParsingGetPlayerRanking(ref datas);
                    break;
                case RestAPIProtocol.GETFRIENDLIST:
                    returnData = ParsingGetFriendList(ref datas);
                    break;
                case RestAPIProtocol.PLAYGAME:
                    returnData = ParsingPlayGame(ref datas);
                    break;
                case RestAPIProtocol.PLAYGAMEMULTI:
                    returnData = ParsingPlayGameMulti(ref datas);
                    break;
                case RestAPIProtocol.SENDGAMERESULT:
                    returnData = ParsingSendGameResult(ref datas);
                    break;
                case RestAPIProtocol.SENDENERGYGIFT:
                    returnData = ParsingSendEnergyGift(ref datas);
                    break;
                case RestAPIProtocol.SENDGROUPENERGYGIFT:
                    returnData = ParsingSendGroupEnergyGift(ref datas);
                    break;
                case RestAPIProtocol.INVITEGROUP:
                    returnData = ParsingInviteGroup(ref datas);
                    break;
                case RestAPIProtocol.USEENERGYGIFT:
                    returnData = ParsingUseEnergyGift(ref datas);
                    break;
                case RestAPIProtocol.USERMAILBOXGIFT:
                    returnData = ParsingUseMailBoxGift(ref datas);
                    break;
                case RestAPIProtocol.USEBJGIFT:
                    returnData = ParsingUseBJGift(ref datas);
                    break;
                case RestAPIProtocol.INVITEFRIEND:
                    returnData = ParsingInviteFriend(ref datas);
                    break;
                case RestAPIProtocol.GETMESSAGELIST:
                    returnData = ParsingGetMessageList(ref datas);
                    break;
                case RestAPIProtocol.GETFRIENDPROFILE:
                    returnData = ParsingGetFriendProfile(ref datas);
                    break;
                case RestAPIProtocol.SETMESSAGEBLOCKED:
                    returnData = ParsingSetMessageBlocked(ref datas);
                    break;
                // Using all energy gifts shares the single-gift parser, so both replies come back
                // in the same shape.
                case RestAPIProtocol.USEALLENERGYGIFT:
                    returnData = ParsingUseEnergyGift(ref datas);
                    break;
                case RestAPIProtocol.SENDNUDGEMESSAGE:
                    returnData = ParsingSendNudgeMessage(ref datas);
                    break;
                //Billing
                case RestAPIProtocol.PREPAREANDROIDBILLING:
                    returnData = ParsingPrepareAndroidBilling(ref datas);
                    break;
                case RestAPIProtocol.PURCHASECASHITEM:
                    returnData = ParsingPurchaseCashItem(ref datas);
                    break;
                case RestAPIProtocol.GETCASHITEMLIST:
                    returnData = ParsingGetCashItemList(ref datas);
                    break;
                case RestAPIProtocol.GETINVITEBLOCKEDLIST:
                    returnData = ParsingGetInviteBlockedList(ref datas);
                    break;
                case RestAPIProtocol.GETENERGYITEMLIST:
                    returnData = ParsingGetEnergyItemList(ref datas);
                    break;
                case RestAPIProtocol.BUYENERGYITEM:
                    returnData = ParsingBuyEnergy(ref datas);
                    break;
                case RestAPIProtocol.GETCOINITEMLIST:
                    returnData = ParsingGetCoinItemList(ref datas);
                    break;
                case RestAPIProtocol.BUYCOINITEM:
                    returnData = ParsingBuyCoin(ref datas);
                    break;
                case RestAPIProtocol.PETFASTUNLOCK:
                    returnData = ParsingPetFastUnlock(ref datas);
                    break;
                case RestAPIProtocol.FEEDTOPET:
                    returnData = ParsingFeedToPet(ref datas);
                    break;
                case RestAPIProtocol.SENDBRAGMESSAGE:
                    returnData = ParsingSendBragMessage(ref datas);
                    break;
                case RestAPIProtocol.GETPETLIST:
                    returnData = ParsingGetPetList(ref datas);
                    break;
                case RestAPIProtocol.GETMULTIITEMLIST:
                    returnData = ParsingGetMultiItemList(ref datas);
                    break;
                case RestAPIProtocol.GETWEEKLYGAMBLE:
                    returnData = ParsingGetWeeklyGambleResult(ref datas);
                    break;
                case RestAPIProtocol.CLANRANK:
                    returnData = ParsingGetClanRank(ref datas);
                    break;
                case RestAPIProtocol.GETEVENTREWARD:
                    returnData = ParsingEventReward(ref datas);
                    break;
                case RestAPIProtocol.GETMESSAGEDATA:
                    returnData = ParsingGetMessageData(ref datas);
                    break;
                case RestAPIProtocol.GETCHAINSCOREDATA:
                    returnData = ParsingGetChainScoreData(ref datas);
                    break;
                case RestAPIProtocol.GETPERFECTBONUSDATA:
                    returnData = ParsingGetPerfectBonusData(ref datas);
                    break;
                case RestAPIProtocol.GETREVIEWREWARD:
                    returnData = ParsingGetReviewReward(ref datas);
                    break;
                case RestAPIProtocol.GETREVIEWREWARDRECORD:
                    returnData = ParsingGetReviewRewardRecord(ref datas);
                    break;
                case RestAPIProtocol.GETFEVERPERFECTSCOREDATA:
                    returnData = ParsingGetFeverPerfectScoreData(ref datas);
                    break;
                case RestAPIProtocol.UNREGISTERUSERINFORESET:
                    returnData = ParsingUnregisterUserInfoReset(ref datas);
                    break;
                case RestAPIProtocol.BUYHIDDENITEM:
                    returnData = ParsingBuyHiddenItem(ref datas);
                    break;
                case RestAPIProtocol.GETPETGAMBLEINFO:
                    returnData = ParsingGetPetGambleInfo(ref datas);
                    break;
                case RestAPIProtocol.BUYPETGAMBLE:
                    returnData = ParsingBuyPetGamble(ref datas);
                    break;
                case RestAPIProtocol.GETPETGAMBLECOLLECTION:
                    returnData = ParsingGetPetGambleCollection(ref datas);
                    break;
                case RestAPIProtocol.GETPETGAMBLECOLLECTIONREWARD:
                    returnData = ParsingGetPetGambleCollectionReward(ref datas);
                    break;
                case RestAPIProtocol.USEPETEXPSTRAIGHT:
                    returnData = ParsingUsePetExpStright(ref datas);
                    break;
                case RestAPIProtocol.TEMPGETCOIN:
                    returnData = ParsingTempGetCoin(ref datas);
                    break;
                case RestAPIProtocol.TEMPGETCASH:
                    returnData = ParsingTempGetCash(ref datas);
                    break;
                case RestAPIProtocol.GETPANDALIST:
                    returnData = ParsingGetPandaList(ref datas);
                    break;
                case RestAPIProtocol.PANDALEVELUP:
                    returnData = ParsingPandaLevelUp(ref datas);
                    break;
                case RestAPIProtocol.PANDALEVELUPTICKET:
                    returnData = ParsingPandaLevelUpTicket(ref datas);
                    break;
                case RestAPIProtocol.PANDAUNLOCK:
                    returnData = ParsingPandaUnlock(ref datas);
                    break;
                case RestAPIProtocol.PANDAACTIVATE:
                    returnData = ParsingPandaActivate(ref datas);
                    break;
                case RestAPIProtocol.SKINUNLOCK:
                    returnData = ParsingSkinUnlock(ref datas);
                    break;
                case RestAPIProtocol.SKINACTIVATE:
                    returnData = ParsingSkinActivate(ref datas);
                    break;
                case RestAPIProtocol.SKINLEVELUP:
                    returnData = ParsingSkinLevelUp(ref datas);
                    break;
                case RestAPIProtocol.GETPANDAMAXLEVELINFO:
                    returnData = ParsingGetPandaMaxLevelInfo(ref datas);
                    break;
                case RestAPIProtocol.GETCONTINUECOUNT:
                    returnData = ParsingGetContinueCount(ref datas);
                    break;
                case RestAPIProtocol.GETPROFILES:
                    returnData = ParsingGetProfiles(ref datas);
                    break;
                case RestAPIProtocol.FINISHTUTORIAL:
                    returnData = ParsingFinishTutorial(ref datas);
                    break;
                case RestAPIProtocol.SENDGAMERESULTCACHE:
                    returnData = ParsingSendGameResultCache(ref datas);
                    break;
                // Replies to the six request methods above are routed here by the protocol value
                // each of them passed to CallRestAPIByHTTP.
                case RestAPIProtocol.PETUNLOCKHIDDENLEVEL:
                    returnData = ParsingPetUnlockHiddenLevel(ref datas);
                    break;
                case RestAPIProtocol.GETADFRESCAREWARD:
                    returnData = ParsingGetAdfrescaReward(ref datas);
                    break;
                case RestAPIProtocol.GETLOADFRESCAREWARD:
                    returnData = ParsingGetLoadFrescaReward(ref datas);
                    break;
                case RestAPIProtocol.KAKAOEVENT:
                    returnData = ParsingObnenixEvent(ref datas);
                    break;
                case RestAPIProtocol.MINIGAMECHANCECONSUME:
                    returnData = ParsingMinigameChanceConsume(ref datas);
                    break;
                case RestAPIProtocol.GETPVPUSERINFO:
                    returnData = ParsingPVPUserInfo(ref datas);
                    break;
                case RestAPIProtocol.GETPVPDUMMYINFO:
                    returnData = ParsingPVPDummyInfo(ref datas);
                    break;
                case RestAPIProtocol.GETPVPPETLIST:
                    returnData = ParsingGetPvPPetList(ref datas);
                    break;
                case RestAPIProtocol.SENDPVPRESULT:
                    returnData = ParsingPVPResult(ref datas);
                    break;
                case RestAPIProtocol.CONTRIBUTERANK:
                    returnData = ParsingContributeRank(ref datas);
                    break;
                case RestAPIProtocol.MININOTICE:
                    returnData = ParsingMiniNotice(ref datas);
                    break;
                case RestAPIProtocol.BUYPANDAGAMBLE:
                    returnData = ParsingBuyPandaGamble(ref datas);
                    break;
                case RestAPIProtocol.GETPANDAGAMBLEINFO:
                    returnData = ParsingGetPandaGambleInfo(ref datas);
                    break;
            }
        } else {
            returnData.Add("error", "Datatype is not json");
        }//endif

        // Added last so that every result, parsed or not, tells the caller which request it
        // answers.
        returnData.Add("protocol", bodProtocol);

        return returnData;
    }

    /// <summary>
    /// Fills LCSocialPlatform.RankingList from the server's friends array, adding each matched
    /// entry with its score as the key. An entry whose id is the local player's is built from
    /// myUserInfo; any other id is matched against LCSocialPlatform.friendList, and ids that match
    /// neither are dropped. Server fields only add logs, badges, best score, level and gift data on
    /// top of the local records.
    /// </summary>
    public Hashtable ParsingGetProfiles(ref Hashtable datas){
        Hashtable returnData = new Hashtable();

        // A missing or empty status gives STATUS.Fail without an errorCode, and RankingList and
        // friendList are left untouched.
        if( datas["status"] != null && datas["status"].ToString() != string.Empty ) {
            if (datas["status"].ToString() == "success_profiles") {
                returnData.Add( "status", STATUS.Success );

                if(datas["friends"] != null && datas["friends"].ToString() != string.Empty) {
                    // The friends value is used as an array without a further check, so the loop
                    // expects a JSON array of objects, each with an id.
                    ArrayList envelope = datas["friends"] as ArrayList;
                    for(int i = 0; i < envelope.Count; i++) {
                        Hashtable toReceive = envelope[i] as Hashtable;

			            // The local player appears in the reply like a friend, so this branch
			            // copies the stored own profile instead of searching friendList.
			            if( toReceive["id"].ToString() == LCSocialPlatform.myUserInfo.userId ) {
			            	SocialUserInfo myself = new SocialUserInfo();
			            	myself.userId = LCSocialPlatform.myUserInfo.userId;
			            	myself.userName = LCSocialPlatform.myUserInfo.userName;
			            	myself.score = LCSocialPlatform.myUserInfo.score;
			            	myself.profileUrl = LCSocialPlatform.myUserInfo.profileUrl;
			            	myself.clanID = LCSocialPlatform.myUserInfo.clanID;
			            	myself.clanName = LCSocialPlatform.myUserInfo.clanName;
			            	myself.clanProfileUrl = LCSocialPlatform.myUserInfo.clanProfileUrl;
			            	// A player counts as clan master when the user id equals the clan id;
			            	// the same rule is applied to friends below.
			            	myself.isClanMaster = (LCSocialPlatform.myUserInfo.userId == LCSocialPlatform.myUserInfo.clanID);

			            	// bestItemLog 가 존재한다면 값을 세팅해준다.
			            	if( toReceive[ "best_item_log" ] != null && toReceive[ "best_item_log" ].ToString() != string.Empty ) {
								myself.bestItemLog = toReceive[ "best_item_log" ].ToString();
							}

							// bestPandaLog 가 존재한다면 값을 세팅해준다.
							if( toReceive[ "best_panda_log" ] != null && toReceive[ "best_panda_log" ].ToString() != string.Empty ) {
								myself.bestPandaLog = toReceive[ "best_panda_log" ].ToString();
							}

							// 뱃지 이미지를 교체 해 준다.
							if( toReceive[ "badge_asset_name" ] != null && toReceive[ "badge_asset_name" ].ToString() != string.Empty ) {
								myself.badgeAssetName = toReceive[ "badge_asset_name" ].ToString();
							}

							// 뱃지 타이틀을 교체 해 준다.
							if( toReceive[ "badge_name" ] != null && toReceive[ "badge_name" ].ToString() != string.Empty ) {
								myself.badgeName = toReceive[ "badge_name" ].ToString();
							}

							// all_best_point and level are parsed with no presence check, so the
							// player's own entry must carry both as integer text.
							myself.allBestScore = int.Parse( toReceive["all_best_point"].ToString() );
                            myself.level = int.Parse( toReceive["level"].ToString() );
			                // The entry's score is the key it is added under, with the copied
			                // profile as the value.
			                LCSocialPlatform.RankingList.Add(myself.score, myself);
			            } else {
			                // Only the first friend with a matching id is used because of the
			                // break below; a friend missing from friendList gets no ranking entry.
			                foreach(SocialUserInfo socialUserinfo in LCSocialPlatform.friendList) {
			                    if( toReceive["id"].ToString() == socialUserinfo.userId ) {
			                        SocialUserInfo temp = new SocialUserInfo();
			                        temp.userId = socialUserinfo.userId;
			                        temp.userName = socialUserinfo.userName;
							        temp.clanID = socialUserinfo.clanID;
							        temp.clanName = socialUserinfo.clanName;
							        temp.clanProfileUrl = socialUserinfo.clanProfileUrl;
							        temp.isClanMaster = (socialUserinfo.userId == socialUserinfo.clanID);
			                        temp.score = socialUserinfo.score;
			                        temp.profileUrl = socialUserinfo.profileUrl;
			                        // can_gift must decode as a JSON boolean for this cast; when
			                        // it is absent, canGift keeps the default of the new object.
			                        if( toReceive["can_gift"] != null && toReceive["can_gift"].ToString() != string.Empty ) {
								        temp.canGift = (bool)toReceive["can_gift"];
								    }
			                        temp.canNudge = socialUserinfo.canNudge;
			                        // canBrag is set to true for every friend found in the reply,
			                        // while canNudge and canInvite are copied from the existing
			                        // friend record.
			                        temp.canBrag = true;
			                        temp.canInvite = socialUserinfo.canInvite;
							        // remain_time, all_best_point and level are parsed without
							        // checks, so each friend entry must carry all three as integer
							        // text.
							        temp.giftRemainTime = int.Parse(toReceive["remain_time"].ToString());
							        temp.allBestScore = int.Parse(toReceive["all_best_point"].ToString());
                                    temp.level = int.Parse(toReceive["level"].ToString());

							        // bestItemLog 가 존재한다면 값을 세팅해준다.
							        if( toReceive[ "best_item_log" ] != null && toReceive[ "best_item_log" ].ToString() != string.Empty ) {
										temp.bestItemLog = toReceive[ "best_item_log" ].ToString();
									}

									// bestPandaLog 가 존재한다면 값을 세팅해준다.
									if( toReceive[ "best_panda_log" ] != null && toReceive[ "best_panda_log" ].ToString() != string.Empty ) {
										temp.bestPandaLog = toReceive[ "best_panda_log" ].ToString();
									}

									// 뱃지 이미지를 교체 해 준다.
									if( toReceive[ "badge_asset_name" ] != null && toReceive[ "badge_asset_name" ].ToString() != string.Empty ) {
										temp.badgeAssetName = toReceive[ "badge_asset_name" ].ToString();
									}

									// 뱃지 타이틀을 교체 해 준다.
									if( toReceive[ "badge_name" ] != null && toReceive[ "badge_name" ].ToString() != string.Empty ) {
										temp.badgeName = toReceive[ "badge_name" ].ToString();
									}

			                        LCSocialPlatform.RankingList.Add(temp.score, temp);
			                        break;
			                    }
			                }
			            }
			        }
			    }
				// friendList is emptied after every successful reply, even when friends was
				// absent, so a later call finds no friends to match until the list is filled
				// again.
				LCSocialPlatform.friendList.Clear();
			} else if( datas["status"].ToString() == "failed_auth" ) {
				// failed_auth gets only an errorCode and no status key, unlike the maintenance and
				// general failure branches.
				returnData.Add( "errorCode", CompressErrorCode( datas["status"].ToString() ) );
			} else if( datas["status"].ToString() == "on_maintenance" ) {
				returnData.Add( "errorCode", CompressErrorCode( datas["status"].ToString() ) );
				// Maintenance is reported with its own STATUS value so callers can tell it apart
				// from a general failure.
				returnData.Add( "status", STATUS.ServerMaintenance );
			} else {
				returnData.Add( "errorCode", CompressErrorCode( datas["status"].ToString() ) );
				returnData.Add( "status", STATUS.Fail );
			}
		} else {
			returnData.Add( "status", STATUS.Fail );
		}

		return returnData;
    }

    /// <summary>
    /// Maps the tutorial-finish status onto STATUS and refreshes the player's coin and cash from
    /// the player object. The wallet update runs whenever a status string exists, failure included.
    /// A missing or empty player object, or a missing coin or cash value, leaves that value
    /// unchanged.
    /// </summary>
    public Hashtable ParsingFinishTutorial( ref Hashtable datas ) {
        Hashtable returnData = new Hashtable();

        if( datas["status"] != null && datas["status"].ToString() != string.Empty ) {
            if (datas["status"].ToString() == "success_finish_tutorial") {
                returnData.Add( "status", STATUS.Success );
			} else if(datas["status"].ToString() == "failed_auth" ) {
				returnData.Add( "status", STATUS.FailedAuth );
				returnData.Add( "errorCode", CompressErrorCode( datas["status"].ToString() ) );
			} else {
				returnData.Add( "status", STATUS.Fail );
				returnData.Add( "errorCode", CompressErrorCode( datas["status"].ToString() ) );
			}

			if( datas["player"] != null && datas["player"].ToString() != string.Empty ) {
				Hashtable player = datas[ "player" ] as Hashtable;
				if( player[ "coin" ] != null && player[ "coin" ].ToString() != string.Empty ) {
					// coin and cash must be integer text; the parsed values overwrite the local
					// amounts instead of being added to them.
					LCSocialPlatform.myUserInfo.coin = int.Parse( player[ "coin" ].ToString() ) ;
				}
				if( player[ "cash" ] != null && player[ "cash" ].ToString() != string.Empty ) {
					LCSocialPlatform.myUserInfo.cash = int.Parse( player[ "cash" ].ToString() ) ;
				}
			}
        } else {
            returnData.Add("status", STATUS.Fail);
        }

        return returnData;
    }

    /// <summary>
    /// On success, stores the server's Unix time together with the local realtimeSinceStartup,
    /// rounded down to whole seconds, so both values describe the same moment; 123.7 s since
    /// start-up is stored as 123. A success without server_unixtime leaves both fields untouched.
    /// failed_auth maps to FailedAuth and any other status to Fail, each with an errorCode.
    /// </summary>
    public Hashtable ParsingGetServerUnixTime( ref Hashtable datas ) {
        Hashtable returnData = new Hashtable();

        if( datas["status"] != null && datas["status"].ToString() != string.Empty ) {
            if( datas["status"].ToString() == "success_server_unixtime" ) {
                returnData.Add( "status", STATUS.Success );

				if( datas["server_unixtime"] != null && datas["server_unixtime"].ToString() != string.Empty ) {
					// Both values are written together, so they are only updated as a pair when
					// the reply carries a server time.
					LCPlatform.currentRealTimeSinceStartUp = Mathf.Floor(Time.realtimeSinceStartup);
					LCPlatform.currentServerUnixTime = double.Parse( datas[ "server_unixtime" ].ToString() );
				}
            } else if( datas[ "status" ].ToString() == "failed_auth" ) {
				returnData.Add( "status", STATUS.FailedAuth );
				returnData.Add( "errorCode", CompressErrorCode( datas["status"].ToString() ) );
			} else {
                returnData.Add("status", STATUS.Fail);
				returnData.Add( "errorCode", CompressErrorCode( datas["status"].ToString() ) );
			}
        } else {
            returnData.Add( "status", STATUS.Fail );
        }

        return returnData;
    }
}
