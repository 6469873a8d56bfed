// Stand-in for the Facebook Unity SDK's entry class (FB): no network; not logged in until the game's Login or a test logs a user in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook;

/// <summary>
/// Imitates the Facebook SDK's FB entry class with no network and no dialogs: every call is
/// recorded, and its answer is queued on FBCallbackQueue to run later instead of coming from
/// Facebook. Login succeeds without a login dialog once Init's queued step has run, and gives the
/// stored user a made-up token. AppRequest and Feed show nothing and answer with counted ids. Graph
/// API calls are answered only for GET me and me/friends, built from the stored user and the
/// friends a test added, with the fields parameter defaulting to id and name.
/// </summary>
public sealed class FB
{
	// Every call, as "Name(arg, ...)", in order.
	public static readonly List<string> Calls = new List<string>();

	// What the game sent through AppRequest and Feed, argument by argument, in order.
	public static readonly List<object[]> AppRequests = new List<object[]>();
	public static readonly List<object[]> Feeds = new List<object[]>();

	class StandInUser
	{
		public string id;
		public string name;
		public bool installed = true;
	}

	const string DefaultUserId = "100000000000001";
	const string DefaultUserName = "Facebook User";

	static StandInUser me = new StandInUser { id = DefaultUserId, name = DefaultUserName };
	static readonly List<StandInUser> friends = new List<StandInUser>();
	static int nextRequestNumber = 1;
	static int nextPostNumber = 1;

	static bool isInitialized;
	static bool isLoggedIn;
	static string accessToken = string.Empty;
	static DateTime accessTokenExpiresAt = DateTime.MinValue;

	FB() { }

	public static bool IsInitialized
	{
		get { return isInitialized; }
	}

	public static bool IsLoggedIn
	{
		get { return isLoggedIn; }
	}

	public static string UserId
	{
		get { return isLoggedIn ? me.id : string.Empty; }
	}

	public static string AccessToken
	{
		get { return accessToken; }
	}

	public static DateTime AccessTokenExpiresAt
	{
		get { return accessTokenExpiresAt; }
	}

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		Calls.Add("Init(" + (authResponse ?? "null") + ")");
		FBCallbackQueue.Enqueue(() =>
		{
			isInitialized = true;
			if (onInitComplete != null)
				onInitComplete();
		});
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		Calls.Add("Login(" + scope + ")");
		FBCallbackQueue.Enqueue(() =>
		{
			FBResult result;
			if (!isInitialized)
			{
				result = new FBResult(string.Empty, "Facebook is not initialized");
			}
			else
			{
				SetLoggedIn();
				Hashtable answer = new Hashtable();
				answer["is_logged_in"] = true;
				answer["user_id"] = me.id;
				answer["access_token"] = accessToken;
				answer["granted_scopes"] = scope ?? string.Empty;
				result = new FBResult(JSON.JsonEncode(answer));
			}
			if (callback != null)
				callback(result);
		});
	}

	public static void Logout()
	{
		Calls.Add("Logout()");
		isLoggedIn = false;
		accessToken = string.Empty;
		accessTokenExpiresAt = DateTime.MinValue;
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		Calls.Add("API(" + query + ", " + method + ")");
		FBCallbackQueue.Enqueue(() =>
		{
			FBResult result = AnswerGraphQuery(query, method);
			if (callback != null)
				callback(result);
		});
	}

	public static void AppRequest(string message, string actionType, string objectId, string[] to, string data, string title, FacebookDelegate callback)
	{
		Calls.Add("AppRequest(" + message + ")");
		AppRequests.Add(new object[] { message, actionType, objectId, to, data, title });
		FBCallbackQueue.Enqueue(() =>
		{
			FBResult result;
			if (!isLoggedIn)
			{
				result = new FBResult(string.Empty, "Not logged in");
			}
			else
			{
				Hashtable answer = new Hashtable();
				answer["request"] = (nextRequestNumber++).ToString();
				answer["to"] = new ArrayList(to ?? new string[0]);
				result = new FBResult(JSON.JsonEncode(answer));
			}
			if (callback != null)
				callback(result);
		});
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
	                        string picture, string mediaSource, string actionName, string actionLink, string reference,
	                        Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		Calls.Add("Feed(" + toId + ", " + link + ", " + linkName + ")");
		Feeds.Add(new object[] { toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, actionName, actionLink, reference, properties });
		FBCallbackQueue.Enqueue(() =>
		{
			FBResult result;
			if (!isLoggedIn)
			{
				result = new FBResult(string.Empty, "Not logged in");
			}
			else
			{
				string owner = string.IsNullOrEmpty(toId) ? me.id : toId;
				Hashtable answer = new Hashtable();
				answer["id"] = owner + "_" + (nextPostNumber++);
				result = new FBResult(JSON.JsonEncode(answer));
			}
			if (callback != null)
				callback(result);
		});
	}

	// Test-only: log this user in at once (no callback), as if the game had logged in earlier.
	public static void StandInLogIn(string userId, string name)
	{
		me = new StandInUser { id = userId, name = name };
		SetLoggedIn();
	}

	// Test-only: add a friend to the /me/friends answer, who has the game installed or not.
	public static void StandInAddFriend(string id, string name, bool installed = true)
	{
		friends.Add(new StandInUser { id = id, name = name, installed = installed });
	}

	// Test-only: back to the first state (not initialized, not logged in, no friends, nothing recorded).
	public static void StandInReset()
	{
		FBCallbackQueue.Clear();
		Calls.Clear();
		AppRequests.Clear();
		Feeds.Clear();
		friends.Clear();
		me = new StandInUser { id = DefaultUserId, name = DefaultUserName };
		nextRequestNumber = 1;
		nextPostNumber = 1;
		isInitialized = false;
		isLoggedIn = false;
		accessToken = string.Empty;
		accessTokenExpiresAt = DateTime.MinValue;
	}

	static void SetLoggedIn()
	{
		isLoggedIn = true;
		accessToken = "access-token-" + me.id;
		accessTokenExpiresAt = DateTime.Now.AddDays(60);
	}

	static FBResult AnswerGraphQuery(string query, HttpMethod method)
	{
		if (!isLoggedIn)
			return new FBResult(string.Empty, "Not logged in");

		string path = query ?? string.Empty;
		string fieldsText = null;
		int questionMark = path.IndexOf('?');
		if (questionMark >= 0)
		{
			foreach (string parameter in path.Substring(questionMark + 1).Split('&'))
			{
				if (parameter.StartsWith("fields="))
					fieldsText = Uri.UnescapeDataString(parameter.Substring("fields=".Length));
			}
			path = path.Substring(0, questionMark);
		}
		path = path.Trim('/');
		string[] fields = string.IsNullOrEmpty(fieldsText) ? new[] { "id", "name" } : fieldsText.Split(',');

		if (method == HttpMethod.GET && path == "me")
			return new FBResult(JSON.JsonEncode(UserObject(me, fields)));

		if (method == HttpMethod.GET && path == "me/friends")
		{
			Hashtable answer = new Hashtable();
			answer["data"] = new ArrayList(friends.Select(friend => UserObject(friend, fields)).ToList());
			return new FBResult(JSON.JsonEncode(answer));
		}

		return new FBResult(string.Empty, "Unsupported request: " + method + " " + query);
	}

	static Hashtable UserObject(StandInUser user, string[] fields)
	{
		Hashtable userObject = new Hashtable();
		string name = user.name ?? string.Empty;
		int space = name.IndexOf(' ');
		foreach (string rawField in fields)
		{
			string field = rawField.Trim();
			switch (field)
			{
				case "id": userObject[field] = user.id; break;
				case "name": userObject[field] = name; break;
				case "first_name": userObject[field] = space >= 0 ? name.Substring(0, space) : name; break;
				case "last_name": userObject[field] = space >= 0 ? name.Substring(space + 1) : string.Empty; break;
				case "installed": userObject[field] = user.installed; break;
				case "link": userObject[field] = "https://www.facebook.com/" + user.id; break;
				case "picture":
					Hashtable pictureData = new Hashtable();
					pictureData["url"] = "https://graph.facebook.com/" + user.id + "/picture";
					pictureData["is_silhouette"] = false;
					Hashtable picture = new Hashtable();
					picture["data"] = pictureData;
					userObject[field] = picture;
					break;
			}
		}
		return userObject;
	}
}
