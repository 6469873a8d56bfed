using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player's identity and social layer: the player's own record, friends and rankings,
/// profile pictures, and the social messages (invite, nudge, brag, gift, post).
/// Facebook work goes to WELROFEN.LCFacebook, server work to RestAPI.
/// The component itself lives on LCSocialPlatformGameObject and downloads the profile pictures.
/// </summary>
public class LCSocialPlatform : MonoBehaviour
{
	// The player

	public static UserInfo myUserInfo = new UserInfo();

	// Friends

	public static List<SocialUserInfo> friendList = new List<SocialUserInfo>();			// friends who play
	public static List<SocialUserInfo> noAppFriendList = new List<SocialUserInfo>();		// friends who can be invited

	// Rankings

	public static OrderedList<SocialUserInfo> RankingList = new OrderedList<SocialUserInfo>();	// ordered by score
	public static OrderedList<ContributeInfo> contributeRankList = new OrderedList<ContributeInfo>();
	public static List<SocialUserInfo> topUserList = new List<SocialUserInfo>();
	public static List<SocialUserInfo> topClanList = new List<SocialUserInfo>();
	public static SocialUserInfo myClanRanking = new SocialUserInfo();

	public static List<SocialUserInfo> lastWeekRankingList = new List<SocialUserInfo>();
	public static List<SocialUserInfo> lastWeekContributeRankingList = new List<SocialUserInfo>();
	public static List<SocialUserInfo> lastWeekClanRankingList = new List<SocialUserInfo>();
	public static SocialUserInfo lastWeekMyContirubeRanking = new SocialUserInfo();
	public static SocialUserInfo lastWeekMyClanRanking = new SocialUserInfo();
	public static SocialUserInfo lastWeekChampionRanking = new SocialUserInfo();
	public static int lastWeekMyClanRankingRank = 0;

	// Scene object (kept between scenes) and its picture loader

	public static GameObject LCSocialPlatformGameObject;
	public static LCSocialPlatform userImageManager;

	private static Dictionary<string, Texture2D> profileImageCache = new Dictionary<string, Texture2D>();

	void Awake()
	{
		if (LCSocialPlatformGameObject == null)
		{
			LCSocialPlatformGameObject = gameObject;
			DontDestroyOnLoad(gameObject);
		}
		if (LCSocialPlatformGameObject == gameObject && userImageManager == null)
			userImageManager = this;
	}

	#region Login

	public static bool IsLogin()
	{
		return WELROFEN.LCFacebook.isLogin;
	}

	// Logs out of Facebook and forgets the player saved on the device (as the Facebook log out in the settings does),
	// so that the next start is a first login.
	public static void Logout(SocialPlaformCallback callback)
	{
		WELROFEN.LCFacebook.Logout((bool isSuccess) =>
		{
			IXNEBEX.DataIOManager.RemoveUserAll();
			if (callback != null)
				callback(SOCIALPROTOCOL.LOGOUT, isSuccess);
		});
	}

	// While Facebook is logged in, the Facebook friends: those who play go to friendList as the game's users (F_ + id),
	// the others to noAppFriendList to be invited; then onLoaded. A guest keeps the lists as they are (empty).
	public static void LoadFriendList(Action onLoaded)
	{
		if (!IsLogin())
		{
			onLoaded();
			return;
		}

		WELROFEN.LCFacebook.GetAllFriendList((bool isSuccess, FBResult result, List<WELROFEN.LCFacebookUserInfo> userList) =>
		{
			if (isSuccess)
			{
				friendList.Clear();
				noAppFriendList.Clear();
				foreach (WELROFEN.LCFacebookUserInfo friend in userList)
				{
					(friend.isInstalled ? friendList : noAppFriendList).Add(new SocialUserInfo {
						userId = "F_" + friend.id, userName = friend.name, profileUrl = friend.pictureURL,
						canNudge = friend.isInstalled, canInvite = !friend.isInstalled });
				}
			}
			onLoaded();
		});
	}

	public static void AllSocialInfoClear()
	{
		myUserInfo = new UserInfo();

		friendList.Clear();
		noAppFriendList.Clear();

		RankingList.ClearAll();
		contributeRankList.ClearAll();
		topUserList.Clear();
		topClanList.Clear();
		myClanRanking = new SocialUserInfo();

		lastWeekRankingList.Clear();
		lastWeekContributeRankingList.Clear();
		lastWeekClanRankingList.Clear();
		lastWeekMyContirubeRanking = new SocialUserInfo();
		lastWeekMyClanRanking = new SocialUserInfo();
		lastWeekChampionRanking = new SocialUserInfo();
		lastWeekMyClanRankingRank = 0;

		profileImageCache.Clear();
	}

	#endregion

	#region Social messages

	// Invite, nudge and brag go to the friend as a Facebook app request with the message the player picked;
	// once it is sent, the server counts it (and gives the reward).

	public static void InviteFriend(SocialPlaformCallback callback, string friendId, int textIndex)
	{
		RequestApp(SOCIALMESSAGETYPE.INVITE, textIndex, SOCIALPROTOCOL.REQUESTAPP, callback, () =>
			RestAPI.singleton.InviteFriend((Hashtable returnData) =>
			{
				if (callback != null)
					callback(SOCIALPROTOCOL.REQUESTAPP, IsSuccess(returnData));
			}, friendId));
	}

	public static void SendNudgeMessage(SocialPlaformCallback callback, string friendId, int textIndex)
	{
		RequestApp(SOCIALMESSAGETYPE.NUDGE, textIndex, SOCIALPROTOCOL.POST, callback, () =>
			RestAPI.singleton.SendNudgeMessage((Hashtable returnData) =>
			{
				if (callback != null)
					callback(SOCIALPROTOCOL.POST, IsSuccess(returnData));
			}, friendId));
	}

	public static void SendBragMessage(SocialPlaformCallback callback, string friendId, int score, int level, int textIndex)
	{
		RequestApp(SOCIALMESSAGETYPE.RANKBRAG, textIndex, SOCIALPROTOCOL.POST, callback, () =>
			RestAPI.singleton.SendBragMessage((Hashtable returnData) =>
			{
				if (callback != null)
					callback(SOCIALPROTOCOL.POST, IsSuccess(returnData));
			}));
	}

	// The message of this type and text index (as the confirm window shows it) as an app request; sent calls onSent,
	// a failed request calls back at once.
	private static void RequestApp(SOCIALMESSAGETYPE type, int textIndex, SOCIALPROTOCOL protocol, SocialPlaformCallback callback, Action onSent)
	{
		string message = IXNEBEX.LocaleTextManager.GetPushMessage(200 + (int)type, textIndex).Replace("[SenderName]", myUserInfo.userFirstName);

		WELROFEN.LCFacebook.RequestApp((bool isSuccess, FBResult result, List<WELROFEN.LCFacebookUserInfo> userList) =>
		{
			if (isSuccess)
				onSent();
			else if (callback != null)
				callback(protocol, false);
		}, message);
	}

	public static void SendGiftToClanGroup(SocialPlaformCallback callback, string senderName, string message, int textIndex)
	{
		RestAPI.singleton.SendGroupEnergyGift((Hashtable returnData) =>
		{
			bool isSuccess = IsSuccess(returnData);
			if (!isSuccess && returnData != null)
			{
				if (returnData["status"] != null && Convert.ToInt32(returnData["status"]) == (int)STATUS.TimeLimit)
					PandaUIButtonSendGroupEnergy.errorCode = "TimeLimit";
				else if (returnData["errorCode"] != null)
					PandaUIButtonSendGroupEnergy.errorCode = returnData["errorCode"].ToString();
			}
			if (callback != null)
				callback(SOCIALPROTOCOL.POST, isSuccess);
		}, senderName, message);
	}

	public static void Post(SocialPlaformCallback callback, FacebookPostType postType)
	{
		string linkDescription = (postType == FacebookPostType.None) ? "It's DISCOPANDA." : "I'm Disco Champion!!";

		WELROFEN.LCFacebook.Post((isSuccess, result) =>
		{
			if (callback != null)
				callback(SOCIALPROTOCOL.POST, isSuccess);
		}, null, null, null, null, linkDescription);
	}

	private static bool IsSuccess(Hashtable returnData)
	{
		return returnData != null && returnData["status"] != null &&
			Convert.ToInt32(returnData["status"]) == (int)STATUS.Success;
	}

	#endregion

	#region Profile image

	public static void LoadUserProfileImage(PLATFORM platform, zneGifAnimation gif, string userId)
	{
		LoadUserProfileImage(platform, gif, userId, false);
	}

	// Finds the picture of a player by id: the URL known from the lists, else the Facebook picture of an "F_" id.
	public static void LoadUserProfileImage(PLATFORM platform, zneGifAnimation gif, string userId, bool isReload)
	{
		if (string.IsNullOrEmpty(userId))
			return;

		string url = FindProfileUrl(userId);
		if (string.IsNullOrEmpty(url) && (platform == PLATFORM.Facebook || userId.StartsWith("F_")))
			url = WELROFEN.LCFacebook.GetUserPictureURL(userId.StartsWith("F_") ? userId.Substring(2) : userId);

		LoadUserProfileImage_URL(platform, gif, url, isReload);
	}

	public static void LoadUserProfileImage_URL(PLATFORM platform, zneGifAnimation gif, string url)
	{
		LoadUserProfileImage_URL(platform, gif, url, false);
	}

	// Shows the picture at url on gif; a picture already loaded is shown from memory unless isReload.
	public static void LoadUserProfileImage_URL(PLATFORM platform, zneGifAnimation gif, string url, bool isReload)
	{
		if (gif == null || string.IsNullOrEmpty(url))
			return;

		Texture2D texture;
		if (!isReload && profileImageCache.TryGetValue(url, out texture) && texture != null)
		{
			gif._gifInStreamingAssets = texture;
			return;
		}

		CheckGameObject();
		userImageManager.StartCoroutine(userImageManager.Co_LoadImage(gif, url));
	}

	private static string FindProfileUrl(string userId)
	{
		if (myUserInfo != null && myUserInfo.userId == userId && !string.IsNullOrEmpty(myUserInfo.profileUrl))
			return myUserInfo.profileUrl;

		foreach (List<SocialUserInfo> list in new List<SocialUserInfo>[] {
			RankingList, friendList, noAppFriendList, topUserList, lastWeekRankingList, lastWeekContributeRankingList })
		{
			foreach (SocialUserInfo user in list)
			{
				if (user != null && user.userId == userId && !string.IsNullOrEmpty(user.profileUrl))
					return user.profileUrl;
			}
		}

		foreach (ContributeInfo contribute in contributeRankList)
		{
			if (contribute != null && contribute.id == userId && !string.IsNullOrEmpty(contribute.imageUrl))
				return contribute.imageUrl;
		}

		if (lastWeekMyContirubeRanking != null && lastWeekMyContirubeRanking.userId == userId)
			return lastWeekMyContirubeRanking.profileUrl;

		return null;
	}

	private static void CheckGameObject()
	{
		if (LCSocialPlatformGameObject == null)
		{
			LCSocialPlatformGameObject = new GameObject("LCSocialPlatform");
			DontDestroyOnLoad(LCSocialPlatformGameObject);
			userImageManager = null;
		}
		if (userImageManager == null)
		{
			userImageManager = LCSocialPlatformGameObject.GetComponent<LCSocialPlatform>();
			if (userImageManager == null)
				userImageManager = LCSocialPlatformGameObject.AddComponent<LCSocialPlatform>();
		}
	}

	IEnumerator Co_LoadImage(zneGifAnimation gif, string url)
	{
		WWW www = new WWW(url);
		yield return www;

		if (!string.IsNullOrEmpty(www.error) || www.texture == null)
		{
			Debug.Log("LCSocialPlatform.LoadUserProfileImage : " + url + " : " + www.error);
			yield break;
		}

		profileImageCache[url] = www.texture;
		if (gif != null)
			gif._gifInStreamingAssets = www.texture;
	}

	#endregion
}
