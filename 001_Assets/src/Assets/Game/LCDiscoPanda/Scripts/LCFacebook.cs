/*
 * Wraps the Facebook Unity SDK for the game: Start stores the scene instance and calls Init, and
 * static request methods (Login, GetUserInfo, GetFriendList, RequestApp, Post) pass that
 * instance's methods to the SDK as completion callbacks. Callers register per-protocol handlers
 * with SetDelegate before a request. Each SDK callback parses the result, writes player or friend
 * data into LCSocialPlatform's shared user info and lists, and then invokes the matching handler
 * with the protocol and a success flag. In most paths the handler is cleared right after it fires,
 * so it must be registered again for each request.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 페북관련 처리.
/// </summary>
///
public class LCFacebook : MonoBehaviour
{
    /// <summary>
    /// Set only in Start, so every static method that passes instance.OnX to the SDK needs a
    /// started LCFacebook in the scene. Called earlier, it throws a NullReferenceException. If two
    /// copies start, the later one wins.
    /// </summary>
    private static LCFacebook instance = null;

    // 각종 콜백 이벤트
    private static event SocialPlaformCallback onInitSuccessCallback;           // Init
    /// <summary>
    /// These static events are filled through SetDelegate and fired by the matching SDK callback
    /// with (protocol, success). Nulling an event after it fires makes its handlers one-shot.
    /// </summary>
    private static event SocialPlaformCallback onLoginSuccessCallback;          // 로그인
    private static event SocialPlaformCallback onLogoutSuccessCallback;         // 로그아웃
    private static event SocialPlaformCallback onGetUserInfoCallback;           // 유저 정보 가져오기
    private static event SocialPlaformCallback onGetFriendListCallback;         // 친구 리스트 가져오기
    private static event SocialPlaformCallback onPostCallback;                  // 포스팅
    private static event SocialPlaformCallback onRequestAppCallback;            // 게임에 쓰이지 않은 콜백

    // Debugging
    public static bool isFBInit = false;

    /// <summary>
    /// Start Message
    /// </summary>
    private void Start ()
    {
        // Assigned before Init so the instance callbacks are reachable by the time any later
        // request is issued.
        instance = this;
        Init ();
    }

    /// <summary>
    /// Init facebook.
    /// </summary>
    public static void Init ()
    {
        Debug.Log ("LCFacebook.Init");

        // OnInit runs when the SDK finishes initialising and fires the INIT handlers. OnHideUnity
        // receives the SDK's show/hide notifications.
        FB.Init (OnInit, OnHideUnity, null);

        // Set right after FB.Init is requested rather than inside OnInit, so true means Init was
        // called, not that it completed.
        isFBInit = true;
    }

    /// <summary>
    /// Determines whether this instance is login.
    /// </summary>
    /// <returns>
    /// <c>true</c> if this instance is login; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsLogin ()
    {
        Debug.Log ("LCFacebook.IsLogin()");

        // Reads the SDK's live login state each time; nothing is cached here.
        return FB.IsLoggedIn;
    }

    /// <summary>
    /// Login facebook.
    /// </summary>
    public static void Login ()
    {
        Debug.Log ("LCFacebook.Login()");

        // All permissions are requested in one comma-separated string, and the outcome is handled
        // by OnLogin on the stored instance.
        FB.Login ("user_friends,publish_actions,public_profile", instance.OnLogin);
    }

    /// <summary>
    /// Logout facebook.
    /// </summary>
    public static void Logout ()
    {
        Debug.Log ("LCFacebook.Logout()");

        // Logout reports success synchronously right after the SDK call, without waiting for any
        // result.
        FB.Logout ();
        
        // Handlers fire once with true and are then cleared, so a later logout needs fresh
        // registration.
        if (onLogoutSuccessCallback != null) { //콜백처리(콜스택 비우기)
            onLogoutSuccessCallback (SOCIALPROTOCOL.LOGOUT, true);
            onLogoutSuccessCallback = null;
        }
    }

    public static void UnRegister ()
    {
        Debug.Log ("LCFacebook.UnRegister()");
    }

    public static void LoginToGetUserIno ()
    {
    }

    /// <summary>
    /// Gets the user info.
    /// </summary>
    public static void GetUserInfo ()
    {
        Debug.Log ("LCFacebook.GetUserInfo()");
        // Graph GET of the current user with no form data. The response is parsed by OnGetUserInfo
        // into LCSocialPlatform.myUserInfo.
        FB.API("/me", Facebook.HttpMethod.GET, 
                instance.OnGetUserInfo,
                null
        );
    }

    /// <summary>
    /// Gets the friend list.
    /// </summary>
    public static void GetFriendList ()
    {
        Debug.Log ("LCFacebook.GetFriendList()");
        // The friends response is parsed by OnGetFriendList, which rebuilds both the friend list
        // and the ranking list.
        FB.API("/me/friends", Facebook.HttpMethod.GET, 
                instance.OnGetFriendList,
                null
        );
    }

    /// <summary>
    /// Requests the app.
    /// </summary>
    /// <param name="message">Message.</param>
    public static void RequestApp (string message = null)
    {
        Debug.Log ("LCFacebook.RequestApp()");

        // A null or empty message is replaced by the built-in invitation text, so the dialog never
        // opens blank.
        string gameMessage = string.IsNullOrEmpty (message) ? "Let's Play Disco With Me!" : message;

        // Sends only the message; action type, object id, filters and extra data are left null or
        // empty, and the result goes to OnRequestApp.
        FB.AppRequest (
                gameMessage,                                       // 내용
                null,                                               // action type
                string.Empty,                                       // object id
                null, string.Empty, string.Empty,
                instance.OnRequestApp);
    }

    /// <summary>
    /// Post to the feed.
    /// </summary>
    /// <param name="toID">Target id.</param>
    /// <param name="link">Link.</param>
    /// <param name="linkName">Link name.</param>
    /// <param name="linkCaption">Link caption.</param>
    /// <param name="linkDescription">Link description.</param>
    /// <param name="picture">Picture.</param>
    /// <param name="mediaSource">Media source.</param>
    public static void Post (string toID = null, string link = null, string linkName = null,
            string linkCaption = null, string linkDescription = null, string picture = null, string mediaSource = null)
    {
        // Each null or empty argument falls back to a default. The target, picture and media
        // source default to empty, while link, name, caption and description get game-specific
        // text. The action link name and address are fixed. The result is handled by OnPost.
        FB.Feed (
                !string.IsNullOrEmpty (toID) ? toID : string.Empty,                                           //toID
                !string.IsNullOrEmpty (link) ? link : "https://play.google.com/store/apps/details?id=com.example.discopanda",           //if others attempt to share this post they'll be sent to this URL
                !string.IsNullOrEmpty (linkName) ? linkName : "DISCOPANDA",                            //The name of the link, an explicitly specified action name takes precedence over this.
                !string.IsNullOrEmpty (linkCaption) ? linkCaption : "Rhythmic Line-drawing Puzzle",                       //Caption under linkname
                !string.IsNullOrEmpty (linkDescription) ? linkDescription : "DiscoPanda is AAAAAAAWESOME!!!",       //Description under Link caption
                !string.IsNullOrEmpty (picture) ? picture : string.Empty,          //picture
                !string.IsNullOrEmpty (mediaSource) ? mediaSource : string.Empty, //media source
                "Example Studio Co.,Ltd.",                                        //액션링크 이름
                "http://cdn.example/discopanda/FB_Post_Image/",                   //액션링크
                string.Empty,                                                   //reference
                null,                                                           //properties
                instance.OnPost
        );
    }

    /// <summary>
    /// Maps a post type to preset feed content. The twelve listed achievement or ranking types
    /// share one description and image, and every other value, including any newly added enum
    /// member, takes the default branch. For example, FacebookPostType.PetUnlock posts the champion
    /// text.
    /// </summary>
    public static void Post (FacebookPostType postType)
    {
        switch (postType) {
        case FacebookPostType.SingleBestScoreAtAll:
        case FacebookPostType.SingleBestScoreAtWeek:
        case FacebookPostType.PVPWinFirst:
        case FacebookPostType.PVPWinConsecutive:
        case FacebookPostType.PVPLoseConsecutive:
        case FacebookPostType.PetUnlock:
        case FacebookPostType.PetLevelUp:
        case FacebookPostType.PetPurchase:
        case FacebookPostType.PandaUnlock:
        case FacebookPostType.PandaPurchase:
        case FacebookPostType.SingleRankerAtWeek:
        case FacebookPostType.PVPRankerAtWeek:
                // Only the description and picture are supplied, so link, link name and caption
                // use the defaults of the seven-argument overload.
                Post (null, null, null, null, "I'm Disco Champion!!", "http://studio.example/img/games_app6.png");
            break;
        default:
                // The default branch also passes a media source as the seventh argument, attaching
                // video media to the post.
                Post (null, null, null, null, "It's DISCOPANDA.", "http://img.youtube.com/vi/_bw7opKXgrQ/0.jpg", "https://www.youtube.com/v/_bw7opKXgrQ?version=3&autohide=1&autoplay=1");
            break;
        }
    }

    /// <summary>
    /// Sets the delegate.
    /// </summary>
    /// <returns>The delegate.</returns>
    /// <param name="callback">Callback.</param>
    /// <param name="protocol">Protocol.</param>
    public static void SetDelegate (SocialPlaformCallback callback, SOCIALPROTOCOL protocol)
    {
        // Uses +=, so registering the same handler twice makes it fire twice. Protocols without a
        // case are silently ignored.
        switch (protocol) {
        case SOCIALPROTOCOL.INIT:
            onInitSuccessCallback += callback;
            break;
        case SOCIALPROTOCOL.LOGIN:
            onLoginSuccessCallback += callback;
            break;
        case SOCIALPROTOCOL.LOGOUT:
            onLogoutSuccessCallback += callback;
            break;
        case SOCIALPROTOCOL.GETUSERINFO:
            onGetUserInfoCallback += callback;
            break;
        case SOCIALPROTOCOL.GETFRIENDLIST:
            onGetFriendListCallback += callback;
            break;
        case SOCIALPROTOCOL.POST:
            onPostCallback += callback;
            break;
        case SOCIALPROTOCOL.REQUESTAPP:
            onRequestAppCallback += callback;
            break;
        default:
            break;
        }
    }

#region Callback
    //////////////////////////////////////////////////////
    /// Facebook Callback function
    //////////////////////////////////////////////////////
    private static void OnInit ()
    {
        // No failure path exists here: INIT handlers always receive true, then are cleared.
        Debug.Log ("LCFacebook.OnInit()");

        if (onInitSuccessCallback != null) { //콜백처리(콜스택 비우기)
            onInitSuccessCallback (SOCIALPROTOCOL.INIT, true);
            onInitSuccessCallback = null;
        }
    }

    /// <summary>
    /// Only logs the visibility flag; the game is not paused or resumed here.
    /// </summary>
    private static void OnHideUnity (bool isUnityShown)
    {
        Debug.Log ("LCFacebook.OnHideUnity(" + isUnityShown + ")");

        Debug.Log ("Hide Facebook&Unity");
    }

    /// <summary>
    /// Raises the login event.
    /// </summary>
    /// <param name="fbResult">Fb result.</param>
    private void OnLogin (FBResult fbResult)
    {
        Debug.Log ("LCFacebook.OnLogin(" + fbResult.Text + ")");
                
        // A login counts as failed if the SDK reports an error or if the SDK still reports no
        // login afterwards. Handlers receive false and are cleared.
        if (fbResult.Error != null || !FB.IsLoggedIn) {
            if (onLoginSuccessCallback != null) {
                onLoginSuccessCallback (SOCIALPROTOCOL.LOGIN, false);
                onLoginSuccessCallback = null;
            }

            return;
        }
        string userId = FB.UserId; 
        string firstName = FB.UserId; 
        string picture = GetProfileURL (FB.UserId);

        // Only the user id and a placeholder clan id are stored at login. The name and other
        // profile fields are filled later by OnGetUserInfo.
        LCSocialPlatform.myUserInfo.userId = userId;
        LCSocialPlatform.myUserInfo.clanID = "temp_dev";
        
        if (onLoginSuccessCallback != null) {
            onLoginSuccessCallback (SOCIALPROTOCOL.LOGIN, true);
            onLoginSuccessCallback = null;
        }
    }

    /// <summary>
    /// Raises the get user info event.
    /// </summary>
    /// <param name="fbResult">Fb result.</param>
    private void OnGetUserInfo (FBResult fbResult)
    {
        Debug.Log ("LCFacebook.OnGetUserInfo(" + fbResult.Text + ")");

        // On an SDK error, handlers receive false but are not cleared, so they stay registered and
        // fire again on the next GetUserInfo completion.
        if (fbResult.Error != null) {
            Debug.Log ("LCFacebook.OnGetUserInfo Error : " + fbResult.Error);
            if (onGetUserInfoCallback != null) {
                onGetUserInfoCallback (SOCIALPROTOCOL.GETUSERINFO, false);
            }

            return;
        } 
        
        string userId = FB.UserId; 
        string userName = FB.UserId; 
        string profileUrl = GetProfileURL (FB.UserId);
        int score = 0;

        // A cheap check that the body holds a JSON object before decoding it. An empty body, for
        // example, reports failure without parsing.
        if (!fbResult.Text.Contains ("{")) {
            if (onGetUserInfoCallback != null) {
                onGetUserInfoCallback (SOCIALPROTOCOL.GETUSERINFO, false);
                onGetUserInfoCallback = null;
            }
            return;
        }

        // The as-cast yields null if the decoded JSON is not an object.
        Hashtable jObject = JSON.JsonDecode (fbResult.Text) as Hashtable;

        // The name is taken only when present and non-empty; otherwise userName keeps the user id
        // assigned above.
        if ((jObject ["name"] != null) && !string.IsNullOrEmpty (jObject ["name"].ToString ())) { 
            userName = jObject ["name"].ToString ();
        }

        // Every field of the shared user info is overwritten before handlers are notified, so they
        // can read it immediately.
        LCSocialPlatform.myUserInfo.userId = userId;
        LCSocialPlatform.myUserInfo.hasClan = false;
        LCSocialPlatform.myUserInfo.clanID = "dev_global_facebook";
        LCSocialPlatform.myUserInfo.clanName = "dev_global_facebook";
        LCSocialPlatform.myUserInfo.isClanMaster = false;
        LCSocialPlatform.myUserInfo.userName = userName;
        LCSocialPlatform.myUserInfo.profileUrl = profileUrl;
        LCSocialPlatform.myUserInfo.score = score;
        LCSocialPlatform.myUserInfo.clanProfileUrl = string.Empty;
        
        if (onGetUserInfoCallback != null) {
            onGetUserInfoCallback (SOCIALPROTOCOL.GETUSERINFO, true);
            onGetUserInfoCallback = null;
        }
    }

    /// <summary>
    /// Raises the get friend list event.
    /// </summary>
    /// <param name="fbResult">Fb result.</param>
    private void OnGetFriendList (FBResult fbResult)
    {
        Debug.Log ("LCFacebook.OnGetFriendList(" + fbResult.Text + ")");

        // Same object check as OnGetUserInfo. The response's error field is not consulted here.
        if (!fbResult.Text.Contains ("{")) {
            if (onGetFriendListCallback != null) {
                onGetFriendListCallback (SOCIALPROTOCOL.GETFRIENDLIST, false);
                onGetFriendListCallback = null;
            }
            return;
        }
        
        Hashtable jObject = JSON.JsonDecode (fbResult.Text) as Hashtable;

        // Without a data entry, the lists are left untouched and handlers receive false.
        if ((jObject ["data"] != null) && !string.IsNullOrEmpty (jObject ["data"].ToString ())) {
            ArrayList jDataArray = jObject ["data"] as ArrayList;
            // Both lists are cleared only when data is present, so a failed response keeps the
            // previously loaded friends.
            LCSocialPlatform.friendList.Clear ();
            LCSocialPlatform.RankingList.Clear ();

            // Each friend entry yields two separate SocialUserInfo objects, one for friendList and
            // one for RankingList. Both share the id, name and picture URL, and the name falls
            // back to the id when missing.
            for (int i = 0; i < jDataArray.Count; i++) {
                Hashtable jData = jDataArray [i] as Hashtable;
                SocialUserInfo loadUserInfo = new SocialUserInfo ();
                // The index is zero-padded to three digits, so entry 7 logs as "007 : " followed
                // by the id.
                Debug.Log (string.Format ("{0:000} : " + jData ["id"].ToString (), i));

                loadUserInfo.userId = jData ["id"].ToString ();
                loadUserInfo.userName = jData ["name"] != null ? jData ["name"].ToString () : jData ["id"].ToString ();
                loadUserInfo.clanName = "dev_global_facebook";
                loadUserInfo.clanID = "dev_global_facebook";
                // Scores are fixed constants rather than read from the response: 77 here and 99
                // for the ranking entry below.
                loadUserInfo.score = 77;
                loadUserInfo.profileUrl = GetProfileURL (jData ["id"].ToString ());
                LCSocialPlatform.friendList.Add (loadUserInfo);

                SocialUserInfo loadRankingInfo = new SocialUserInfo ();
                loadRankingInfo.userId = jData ["id"].ToString ();
                loadRankingInfo.userName = jData ["name"] != null ? jData ["name"].ToString () : jData ["id"].ToString ();
                loadRankingInfo.score = 99;
                loadRankingInfo.profileUrl = GetProfileURL (jData ["id"].ToString ());
                loadRankingInfo.clanID = "dev_global_facebook";
                loadRankingInfo.clanName = "dev_global_facebook";

                LCSocialPlatform.RankingList.Add (loadRankingInfo);
            }
        } else {
            // Clearing here keeps the success block below from firing after a failure.
            if (onGetFriendListCallback != null) {
                onGetFriendListCallback (SOCIALPROTOCOL.GETFRIENDLIST, false);
                onGetFriendListCallback = null;
            }
        }

        // Reached after the loop fills the lists, so handlers see the rebuilt data.
        if (onGetFriendListCallback != null) {
            onGetFriendListCallback (SOCIALPROTOCOL.GETFRIENDLIST, true);
            onGetFriendListCallback = null;
        }
    }

    /// <summary>
    /// Raises the post event.
    /// </summary>
    /// <param name="fbResult">Fb result.</param>
    private void OnPost (FBResult fbResult)
    {
        Debug.Log ("LCFacebook.OnPost(" + fbResult.Text + ")");
        
        // Success needs an empty error and a body containing both "{" and "id". A body of "{}",
        // for example, counts as failure.
        if (!(string.IsNullOrEmpty (fbResult.Error)) || !fbResult.Text.Contains ("{") || !fbResult.Text.Contains ("id")) {
            if (onPostCallback != null) {
                onPostCallback (SOCIALPROTOCOL.POST, false);
                onPostCallback = null;
            }
            return;
        }
        
        if (onPostCallback != null) {
            onPostCallback (SOCIALPROTOCOL.POST, true);
            onPostCallback = null;
        }
    }

    /// <summary>
    /// 친구 불러들이기
    /// Raises the request app event.
    /// </summary>
    /// <param name="fbResult">Fb result.</param>
    private void OnRequestApp (FBResult fbResult)
    {
        Debug.Log ("LCFacebook.OnRequestApp(" + fbResult.Text + ")");

        // Same test as OnPost, but the body must contain "request" instead of "id".
        if (!(string.IsNullOrEmpty (fbResult.Error)) || !fbResult.Text.Contains ("{") || !fbResult.Text.Contains ("request")) {
            if (onRequestAppCallback != null) {
                onRequestAppCallback (SOCIALPROTOCOL.REQUESTAPP, false);
                onRequestAppCallback = null;
            }
            return;
        }
        
        if (onRequestAppCallback != null) {
            onRequestAppCallback (SOCIALPROTOCOL.REQUESTAPP, true);
            onRequestAppCallback = null;
        }   
    }
#endregion
    public static string GetProfileURL (string id)
    {
        // Builds a Graph picture URL for the id at square 80 by 80 size, appending the SDK's
        // current access token. For id 42, the path is /42/picture followed by the size query.
        return "https://graph.facebook.com/" + id + "/picture?type=square&width=80&height=80&access_token=" + FB.AccessToken;
    }
}
