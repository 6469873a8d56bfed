/*
 * Wraps the Facebook SDK's static FB API for the game: initialization, login and logout, reading
 * the signed-in user's profile, listing friends, sending app requests, posting feed stories and
 * building profile-picture URLs. Init and Login hand the SDK static handlers (OnInit, OnHideUnity,
 * OnLogin), and these forward to caller callbacks kept in static fields, so a newer call replaces
 * the pending callback of an older one. GetMyInfo fills the shared lcFacebookMyUserInfo after init
 * with an existing session and after each successful login; the userName and related properties
 * read from it, and Logout resets it. Graph responses are decoded from JSON into Hashtables and
 * copied into LCFacebookUserInfo objects through LCStringParser.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Facebook;

namespace WELROFEN
{
	/// <summary>
	/// Default means no type parameter is added to picture URLs; the other members map to the
	/// lowercase strings in ParseToString.
	/// </summary>
	public enum LCFacebookPictureType
	{
		Default = 0,
		Square,
		Small,
		Normal,
		Large,
	}

	public static class LCFacebookPictureTypeExtention
	{
		public static string ParseToString(this LCFacebookPictureType type)
		{
			switch (type) 
			{
				case LCFacebookPictureType.Square:	return "square";
				case LCFacebookPictureType.Small:	return "small";
				case LCFacebookPictureType.Normal:	return "normal";
				case LCFacebookPictureType.Large:	return "large";
				// Default and any unlisted value map to null. GetUserPictureURL avoids this by
				// skipping the type parameter for Default.
				default:							return null;
			}
		}

		/// <summary>
		/// Reverses ParseToString by trying each enum value in declaration order. An unknown string
		/// gives Default, and so does null, because Default comes first and maps to null.
		/// </summary>
		public static LCFacebookPictureType ParseFromString(string typeString)
		{
			foreach (LCFacebookPictureType value in Enum.GetValues(typeof(LCFacebookPictureType)))
			{
				if (value.ParseToString() == typeString)
					return value;
			}

			return LCFacebookPictureType.Default;
		}
	}

	/// <summary>
	/// Profile fields taken from Graph JSON; the strings start as string.Empty rather than null.
	/// </summary>
	public class LCFacebookUserInfo
	{
		public string	id			= string.Empty;
		public string	name		= string.Empty;
		public string	firstName	= string.Empty;
		public string	lastName	= string.Empty;
		public string	pictureURL	= string.Empty;
		public string	linkURL		= string.Empty;
		public bool		isInstalled	= false;
	}

	public class LCFacebook
	{
		//
		//	Rules
		//

		// About user info 
		public const string FACEBOOK_KEY_ID			= "id";
		public const string FACEBOOK_KEY_NAME		= "name";
		public const string FACEBOOK_KEY_USERNAME	= "username";
		public const string FACEBOOK_KEY_GENDER		= "gender";

		//
		//	Parameters
		//

		// About Facebook
		static LCFacebookUserInfo	lcFacebookMyUserInfo	= new LCFacebookUserInfo();
		
		/// <summary>
		/// A zero width or height leaves that parameter out of picture URLs, and the setters clamp
		/// negatives to zero.
		/// </summary>
		static int					lcFacebookDefaultPictureWidth	= 0;
		static int					lcFacebookDefaultPictureHeight	= 0;
		static LCFacebookPictureType	lcFacebookDefaultPictureType	= LCFacebookPictureType.Default;

		// Callbacks
		static LCFacebookSuccessCallback	onInitCallback;
		/// <summary>
		/// Only one pending login callback is kept, so calling Login again before OnLogin fires
		/// replaces it.
		/// </summary>
		static LCFacebookReturnCallback		onLoginCallback;
		static LCFacebookSuccessCallback	onLogoutCallback;
		/// <summary>
		/// OnHideUnity calls onHideUnityCallbackInThis when it is set and falls back to
		/// onHideUnityCallback only otherwise, so at most one of them runs per event.
		/// </summary>
		public static LCFacebookSuccessCallback		onHideUnityCallback;
		public static LCFacebookSuccessCallback     onHideUnityCallbackInThis;

		// Internal UseOnly
		static bool islcFacebookInit = false;

		//
		//	Control
		//
		// Constructors

		private LCFacebook() { }

		public static void Init()
		{
			Init(null);
		}

		public static void Init(LCFacebookSuccessCallback callback)
		{
			// Once the SDK is ready, repeat calls return here and leave the stored callback
			// unchanged.
			if (FB.IsInitialized)
				return;
			
			// The instance is fetched here but not used further in this method.
			LCFacebookObject fbObject = LCFacebookObject.instance;
			
			FB.Init(OnInit, OnHideUnity);
			
			onInitCallback = callback;
		}

		// check FB is Init

		public static bool isInit
		{
			// Reads the SDK flag directly rather than islcFacebookInit.
			get { return FB.IsInitialized; }
		}

		// Login

		public static void Login()
		{
			// Default permission list, comma-separated, passed unchanged to FB.Login.
			Login("user_friends,publish_actions,public_profile", null);
		}

		public static void Login(LCFacebookReturnCallback callback)
		{
			Login("user_friends,publish_actions,public_profile", callback);
		}

		public static void Login(string requestPermissions)
		{
			Login(requestPermissions, null);
		}

		public static void Login(string requestPermissions, LCFacebookReturnCallback callback)
		{
			onLoginCallback = callback;
			// Login runs as a coroutine on GameManager so that it can be called before the SDK has
			// finished initializing.
			GameManager.StartCoroutine(Co_Login(requestPermissions));
		}

		public static IEnumerator Co_Login(string requestPermissions)
		{
			// Polls once per frame until init completes; until then FB.Login is not called and
			// onLoginCallback does not fire.
			while(!FB.IsInitialized)
			{
				yield return null;
			}
			FB.Login(requestPermissions, OnLogin);
			yield return null;
		}

		// check FB is Login

		public static bool isLogin
		{
			get { return FB.IsLoggedIn; }
		}

		// Logout

		public static void Logout()
		{

			Logout(null);
		}

		public static void Logout(LCFacebookSuccessCallback callback)
		{
			onLogoutCallback = callback;
			
			// FB.Logout runs only when there is an active session, but OnLogout runs either way.
			// The callback therefore fires and the cached profile is cleared even when no one was
			// logged in.
			if (FB.IsLoggedIn)
				FB.Logout();
			
			OnLogout();
		}

		// Get User Info

		public static string userID
		{
			// Comes from the SDK session, unlike the other user properties, which read the cached
			// profile and stay empty until GetMyInfo succeeds.
			get { return FB.UserId; }
		}

		public static string userName
		{
			get { return lcFacebookMyUserInfo.name; }
		}

		public static string userFirstName
		{
			get { return lcFacebookMyUserInfo.firstName; }
		}

		public static string userLastName
		{
			get { return lcFacebookMyUserInfo.lastName; }
		}

		public static string userPictureURL
		{
			get { return lcFacebookMyUserInfo.pictureURL; }
		}

		public static string userLinkURL
		{
			get { return lcFacebookMyUserInfo.linkURL; }
		}

		static void GetMyInfo(LCFacebookReturnCallback callback)
		{
			// Marks the profile request as in flight and shows the loading screen; every exit path
			// of the response handler below clears both.
			GameManager.isGettingMyFBInfo = true;
			GameManager.LoadingScreenOn(-20.0f);
			FB.API("/me/?fields=id,name,last_name,first_name,installed,picture,link", HttpMethod.GET, 
			(FBResult result) => {

				// A null result is reported as failure through callback, which is null when called
				// from OnInit and OnLogin, hence the null checks.
				if (result == null)
				{
					LCDebug.CoreLogError("LCFacebook.GetMyInfo : FBResult = null");
					if (callback != null) 
						callback(false, result);
					GameManager.isGettingMyFBInfo = false;
					GameManager.LoadingScreenOff();
					return;
				}
				LCDebug.CoreLog("LCFacebook.GetMyInfo : " + result.Text);

				// string : JSON

				Hashtable hash	= null;

				try 
				{
					// Malformed JSON throws inside the decoder; the catch reports failure and
					// still clears the loading state.
					hash = JSON.JsonDecode(result.Text) as Hashtable;
				}
				catch(System.Exception)
				{
					if (callback != null) 
						callback(false, result);
					GameManager.isGettingMyFBInfo = false;
					GameManager.LoadingScreenOff();
					return;
				}

				// Each field is copied by key through LCStringParser; a key absent from the
				// response reads as null from the Hashtable.
				if (hash != null && !string.IsNullOrEmpty(hash.ToString()))
				{
					LCStringParser.ParseToString(ref lcFacebookMyUserInfo.id,		hash[(object)FACEBOOK_KEY_ID]);
					LCStringParser.ParseToString(ref lcFacebookMyUserInfo.name,		hash[(object)FACEBOOK_KEY_NAME]);
					LCStringParser.ParseToString(ref lcFacebookMyUserInfo.firstName,hash[(object)"first_name"]);
					LCStringParser.ParseToString(ref lcFacebookMyUserInfo.lastName,	hash[(object)"last_name"]);
					LCStringParser.ParseToString(ref lcFacebookMyUserInfo.linkURL,	hash[(object)"link"]);
					LCStringParser.ParseToBool(ref lcFacebookMyUserInfo.isInstalled,hash[(object)"installed"]);
					
					// The picture URL is nested as picture.data.url, and each level is checked for
					// null or empty text before going deeper.
					if (hash[(object)"picture"] != null && !string.IsNullOrEmpty(hash[(object)"picture"].ToString()))
					{
						Hashtable hashForPicture = hash[(object)"picture"] as Hashtable;
						
						if (hashForPicture[(object)"data"] != null && !string.IsNullOrEmpty(hashForPicture[(object)"data"].ToString()))
						{
							Hashtable hashForPictureData = hashForPicture[(object)"data"] as Hashtable;
							if (hashForPictureData[(object)"url"] != null && !string.IsNullOrEmpty(hashForPictureData[(object)"url"].ToString()))
							{
								LCStringParser.ParseToString(ref lcFacebookMyUserInfo.pictureURL,  hashForPictureData[(object)"url"]);
							}
						}
					}

					LCDebug.CoreLog("LCFacebook.GetMyInfo : >> " + lcFacebookMyUserInfo.id + " / " + lcFacebookMyUserInfo.name + " / " + lcFacebookMyUserInfo.pictureURL);

					if (callback != null) 
						callback(true, result);
				} 
				else 
				{
					if (callback != null) 
						callback(false, result);
				}
			
				GameManager.isGettingMyFBInfo = false;
				GameManager.LoadingScreenOff();
			}
		);
		}

		// Get Friends list
		
		public static void GetAllFriendList(LCFacebookReturnCallbackWithUserList callback)
		{
			// Unlike GetMyInfo, this neither shows the loading screen nor stores anything; the
			// parsed friends go only to callback.
			FB.API("/me/friends/?fields=id,name,last_name,first_name,installed,picture,link", HttpMethod.GET, 
			(FBResult result) => {

				if (result == null)
				{
					LCDebug.CoreLogError("LCFacebook.GetAllFriendList : FBResult = null");
					if (callback != null) 
						callback(false, result, null);
					return;
				}
				LCDebug.CoreLog("LCFacebook.GetAllFriendList : " + result.Text);

				Hashtable hash	= null;
				
				try 
				{
					hash = JSON.JsonDecode(result.Text) as Hashtable;
				}
				catch(System.Exception)
				{
					LCDebug.CoreLog("LCFacebook.GetAllFriendList : Parsing Error");
					if (callback != null) 
						callback(false, result, null);
					return;
				}
				
				// A response without a data key is reported as failure with an empty list, while a
				// null result or a parse error passes a null list, so callers must handle both.
				if (hash != null && hash[(object)"data"] != null)
				{
					List<LCFacebookUserInfo> lcFacebookUserInfoList = new List<LCFacebookUserInfo>();

					ArrayList hashData	= hash[(object)"data"] as ArrayList;	
					
					// Each friend entry is parsed the same way as the user's own profile,
					// including the nested picture URL, and is appended in response order.
					for (int i = 0; i < hashData.Count; i++)
					{
						Hashtable hashForFriends = hashData[i] as Hashtable;
						LCFacebookUserInfo friendData = new LCFacebookUserInfo();
					
						LCStringParser.ParseToString(ref friendData.id,			hashForFriends[(object)FACEBOOK_KEY_ID]);
						LCStringParser.ParseToString(ref friendData.name,		hashForFriends[(object)FACEBOOK_KEY_NAME]);
						LCStringParser.ParseToString(ref friendData.firstName,	hashForFriends[(object)"first_name"]);
						LCStringParser.ParseToString(ref friendData.lastName,	hashForFriends[(object)"last_name"]);
						LCStringParser.ParseToBool(ref friendData.isInstalled,	hashForFriends[(object)"installed"]);
						LCStringParser.ParseToString(ref friendData.linkURL,	hashForFriends[(object)"link"]);

						if (hashForFriends[(object)"picture"] != null && !string.IsNullOrEmpty(hashForFriends[(object)"picture"].ToString()))
						{
							Hashtable hashForPicture = hashForFriends[(object)"picture"] as Hashtable;
						
							if (hashForPicture[(object)"data"] != null && !string.IsNullOrEmpty(hashForPicture[(object)"data"].ToString()))
							{
								Hashtable hashForPictureData = hashForPicture[(object)"data"] as Hashtable;
								if (hashForPictureData[(object)"url"] != null && !string.IsNullOrEmpty(hashForPictureData[(object)"url"].ToString()))
								{
									LCStringParser.ParseToString(ref friendData.pictureURL,  hashForPictureData[(object)"url"]);
								}
							}
						}

						LCDebug.CoreLog("LCFacebook.GetAllFriendList : >> " + friendData.id + " / " + friendData.name + " / " + friendData.pictureURL);

						lcFacebookUserInfoList.Add(friendData);
					}

					if (callback != null) 
						callback(true, result, lcFacebookUserInfoList);
				} 
				else 
				{
					LCDebug.CoreLog("LCFacebook.GetAllFriendList : No Data");
					if (callback != null) 
						callback(false, result, new List<LCFacebookUserInfo>());
				}
			}
		);
		}

		// Invite To App

		public static void RequestApp(LCFacebookReturnCallbackWithUserList callback, string requestMessage)
		{
			FB.AppRequest(requestMessage, null, string.Empty, null, string.Empty, string.Empty,
			(FBResult result) => {

				LCDebug.CoreLog("LCFacebook.RequestApp : " + result.Text);

				// Success requires empty error text and a response body containing "request";
				// anything else counts as failure.
				if (string.IsNullOrEmpty(result.Error) && result.Text.Contains("request"))
				{
					if (callback != null) 
						callback(true, result, null);
				}
				else 
				{
					if (callback != null) 
						callback(false, result, null);
				}
			}
		);
		}

		// Post
		
		public static void Post(LCFacebookReturnCallback callback, 
		                        string toID           	 = null, string link = null,
		                        string linkName       	 = null, string linkCaption = null, string linkDescription = null,
								string picture 			 = null, string mediaSource = null)
		{
			// Fallback link used when link is null or empty.
			string urlLinkDefualt = "https://play.google.com/store/apps/details?id=com.example.game";
							
			// Each null or empty optional argument is replaced by a fixed default: the store link,
			// the game title, the caption and description text, or an empty string for target,
			// picture and media source.
			FB.Feed(!string.IsNullOrEmpty(toID) ? toID : string.Empty,
									!string.IsNullOrEmpty(link) ? link : urlLinkDefualt, 
									!string.IsNullOrEmpty(linkName) ? linkName : "DISCOPANDA",
									!string.IsNullOrEmpty(linkCaption) ? linkCaption : "Rhythmic Line-drawing Puzzle",
									!string.IsNullOrEmpty(linkDescription) ? linkDescription : "DiscoPanda is AAAAAAAWESOME!!!",
									!string.IsNullOrEmpty(picture) ? picture : string.Empty,
									!string.IsNullOrEmpty(mediaSource) ? mediaSource : string.Empty,
									"Example Studio Co.,Ltd.", "http://www.studio.example/", string.Empty, null,
			(FBResult result) => {
				LCDebug.CoreLog("LCFacebook.Post : " + result.Text);

				// A posted story is recognized by empty error text and response text containing
				// "id".
				if (string.IsNullOrEmpty(result.Error) && result.Text.Contains(FACEBOOK_KEY_ID))
				{
					if (callback != null) 
						callback(true, result);
				}
				else 
				{
					if (callback != null) 
						callback(false, result);
				}
			}
		);
		}

		// Get Picture

		public static string GetUserPictureURL()
		{
			// Each overload fills in what is missing, namely the signed-in userID and the stored
			// default type and size, and ends in the four-argument version.
			return GetUserPictureURL(userID,
			                         lcFacebookDefaultPictureType, lcFacebookDefaultPictureWidth, lcFacebookDefaultPictureHeight);
		}
		
		public static string GetUserPictureURL(int width, int height)
		{
			return GetUserPictureURL(userID,
			                         lcFacebookDefaultPictureType, width, height);
		}
		
		public static string GetUserPictureURL(LCFacebookPictureType pictureType)
		{
			return GetUserPictureURL(userID,
			                         pictureType, lcFacebookDefaultPictureWidth, lcFacebookDefaultPictureHeight);
		}
		
		public static string GetUserPictureURL(LCFacebookPictureType pictureType, int width, int height)
		{
			return GetUserPictureURL(userID,
			                         pictureType, width, height);
		}

		public static string GetUserPictureURL(string userID)
		{
			return GetUserPictureURL(userID,
			                         lcFacebookDefaultPictureType, lcFacebookDefaultPictureWidth, lcFacebookDefaultPictureHeight);
		}

		public static string GetUserPictureURL(string userID, int width, int height)
		{
			return GetUserPictureURL(userID,
			                         lcFacebookDefaultPictureType, width, height);
		}
		
		public static string GetUserPictureURL(string userID, LCFacebookPictureType pictureType)
		{
			return GetUserPictureURL(userID,
			                         pictureType, lcFacebookDefaultPictureWidth, lcFacebookDefaultPictureHeight);
		}

		public static string GetUserPictureURL(string userID, LCFacebookPictureType pictureType, int width, int height)
		{
			// Counts the parameters added so far so that the first gets "?" and later ones get
			// "&"; the post-increment compares before it counts.
			int numParameter = 0;

			// Example: userID 123, Large, width 50 and height 0 give a path ending in
			// /123/picture?type=large&width=50&access_token= followed by the token. Height is left
			// out because it is 0.
			string userPictureURL = "https://graph.facebook.com/" + userID + "/picture";

			if (pictureType != LCFacebookPictureType.Default)
			{
				userPictureURL += (numParameter++ > 0 ? "&" : "?") + "type="	+ pictureType.ParseToString();
			}
			
			if (width > 0)
			{
				userPictureURL += (numParameter++ > 0 ? "&" : "?") + "width="	+ width.ToString();
			}

			if (height > 0)
			{
				userPictureURL += (numParameter++ > 0 ? "&" : "?") + "height="	+ height.ToString();
			}

			// The access token is always appended, so the URL always carries a query string.
			userPictureURL += (numParameter++ > 0 ? "&" : "?") + "access_token=" + FB.AccessToken;

			return userPictureURL;
		}

		public static void SetDefaultPictureWidth(int width)
		{
			// Negative widths clamp to 0, which GetUserPictureURL treats as no width parameter.
			lcFacebookDefaultPictureWidth = Mathf.Max(0, width);
		}
		
		public static void SetDefaultPictureHeight(int height)
		{
			lcFacebookDefaultPictureHeight = Mathf.Max(0, height);
		}
		
		public static void SetDefaultPictureType(LCFacebookPictureType pictureType)
		{
			lcFacebookDefaultPictureType = pictureType;
		}

		//	CallBacks
		
		static void OnInit()
		{
			LCDebug.CoreLog("LCFacebook.OnInit");
			// Called by the SDK after FB.Init; an existing session triggers a profile fetch
			// straight away.
			islcFacebookInit = true;
			
			if (onInitCallback != null) 
				onInitCallback(true);

			if (isLogin)
				GetMyInfo(null);
		}
		
		static void OnHideUnity(bool isUnityShown)
		{
			LCDebug.CoreLog("LCFacebook.OnHideUnity : " + isUnityShown.ToString());

			if(onHideUnityCallbackInThis != null) 
				onHideUnityCallbackInThis(isUnityShown);
			else if (onHideUnityCallback != null) 
				onHideUnityCallback(isUnityShown);
		}

		static void OnLogin(FBResult fbResult)
		{

			LCDebug.CoreLog("LCFacebook.OnLogin : " + (fbResult.Error != null ? fbResult.Error : "OK"));

			// An absent error is not enough: the session must also be active, so a result with no
			// error and no session counts as failure.
			if (fbResult.Error != null || !FB.IsLoggedIn)
			{
				if (onLoginCallback != null) 
					onLoginCallback (false, fbResult);
				return;
			}
			
			// The caller hears of success before the profile fetch starts, so the user properties
			// may still hold old or empty values inside the callback.
			if(onLoginCallback != null) 
				onLoginCallback(true, fbResult);

			LCDebug.CoreLog("LCFacebook.OnLogin : AccessToken expires at >> " + FB.AccessTokenExpiresAt);

			GetMyInfo(null);
		}

		static void OnLogout()
		{
			if (onLogoutCallback != null) 
				onLogoutCallback(true);

			// Replaces the cached profile with a fresh object, dropping all fields at once.
			lcFacebookMyUserInfo = new LCFacebookUserInfo();
		}
	}
}
