using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using WELROFEN;

namespace IXNEBEX
{
	/// <summary>
	/// The game server layer: requests to the game server (Server.Request.*), the game rules that run on the device
	/// while the player is offline (Server.Offline.*), and the checks shared by both.
	/// Requests go through LCRestAPI to the same server and paths as RestAPI; the answer (a JSON object with a "status"
	/// string, "success_..." when it worked) is applied to the local user data before the caller's callback is called.
	/// </summary>
	public partial class Server
	{
		/// <summary>
		/// Only static members are used; no instance is ever made.
		/// </summary>
		private Server() { }

		#region Server Type & URL

		private static ServerType serverType = ServerType.Development;
		public static ServerType type {
			get { return serverType; }
			set { serverType = value; }
		}

		/// <summary>
		/// Same server as RestAPI.
		/// </summary>
		private static string baseURL {
			get {
				if (DiscoPandaGamePlatform.serverType == SERVERTYPE.BETA) return "https://api-dev.example";
				if (DiscoPandaGamePlatform.serverType == SERVERTYPE.PRODUCT_TEST) return "https://api-dev.example";
				return "https://api.example";
			}
		}

		#endregion

		#region Send

		private delegate void ApplyCallback(Hashtable returnTable);

		private static string userID {
			get {
				// With no signed-in user, the ID is an empty string rather than null.
				if (LCSocialPlatform.myUserInfo == null || LCSocialPlatform.myUserInfo.userId == null) return string.Empty;
				return LCSocialPlatform.myUserInfo.userId;
			}
		}

		private static Hashtable NewParameters()
		{
			Hashtable getParameters = new Hashtable();
			getParameters["pid"] = userID;
			return getParameters;
		}

		private static void Send(string path, LCRestAPIResultCallback callback, ApplyCallback applyCallback)
		{ Send(path, callback, applyCallback, NewParameters(), null); }

		private static void Send(string path, LCRestAPIResultCallback callback, ApplyCallback applyCallback, Hashtable getParameters)
		{ Send(path, callback, applyCallback, getParameters, null); }

		/// <summary>
		/// Sends GET (or POST when there are post parameters) to baseURL + path. When the answer's status starts with
		/// "success", applyCallback applies it to the local data first; then the caller's callback gets the answer.
		/// </summary>
		private static void Send(string path, LCRestAPIResultCallback callback, ApplyCallback applyCallback, Hashtable getParameters, Hashtable postParameters)
		{
			// Callers may pass their own table without "pid". It is filled in here so every
			// request carries the user ID.
			if (getParameters == null) getParameters = NewParameters();
			if (getParameters["pid"] == null) getParameters["pid"] = userID;

			// The wrapper runs applyCallback before callback, so the caller's callback already
			// sees the local data updated. An exception in applyCallback is only logged, so the
			// caller's callback is still called.
			LCRestAPIResultCallback resultCallback = delegate(LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable) {
				// Local data is changed only when the transport succeeded and the status begins
				// with "success". Failed answers reach callback without touching local data.
				if (returnType == LCRestAPIResultType.Success && applyCallback != null && IsSuccess(returnTable))
				{
					try { applyCallback(returnTable); }
					catch (Exception e) { LCDebug.LogWarning("Server.Send : " + path + " : Apply Failed >> " + e); }
				}
				if (callback != null) callback(returnType, www, returnString, returnTable);
			};

			// An empty post table counts as none, and the request goes by GET.
			if (postParameters != null && postParameters.Count > 0)
				LCRestAPI.SendByHTTPPost(baseURL + path, resultCallback, getParameters, postParameters);
			else
				LCRestAPI.SendByHTTPGet(baseURL + path, resultCallback, getParameters);
		}

		private static bool IsSuccess(Hashtable returnTable)
		{
			// This is a prefix test, so any "success_..." status counts as success.
			return returnTable != null && returnTable["status"] != null && returnTable["status"].ToString().StartsWith("success");
		}

		#endregion

		#region Common Error

		public static bool CheckCommonError(Hashtable returnTable)
		{
			return CheckCommonError(returnTable, true);
		}

		/// <summary>
		/// Returns true when the answer is an error (no answer, no status, or a status that is not "success...").
		/// The error is shown with the loading screen's error window when isShowError is true.
		/// </summary>
		public static bool CheckCommonError(Hashtable returnTable, bool isShowError)
		{
			// A success answer returns false before anything is logged or shown.
			if (IsSuccess(returnTable)) return false;

			string status = (returnTable != null && returnTable["status"] != null) ? returnTable["status"].ToString() : string.Empty;
			LCDebug.LogWarning("Server.CheckCommonError : " + (string.IsNullOrEmpty(status) ? "(no status)" : status));

			if (isShowError && GameManager.loadingScreen != null)
			{
				GameManager.loadingScreen.Error(GetStatus(status), "IX:" + status);
			}
			return true;
		}

		/// <summary>
		/// The STATUS a server status string stands for (the RestAPI parsers' mapping).
		/// </summary>
		private static STATUS GetStatus(string status)
		{
			// A missing status maps to Fail, as does any status not listed below.
			if (string.IsNullOrEmpty(status)) return STATUS.Fail;
			if (status.StartsWith("success")) return STATUS.Success;
			switch (status)
			{
			case "failed_auth":					return STATUS.FailedAuth;
			case "on_maintenance":				return STATUS.ServerMaintenance;
			case "failed_cash":					return STATUS.NotEnoughCash;
			case "failed_coin":					return STATUS.NotEnoughCoin;
			case "failed_energy":				return STATUS.NotEnoughEnergy;
			case "failed_level":				return STATUS.NotEnoughLevel;
			case "failed_no_ticket":			return STATUS.NotEnoughLevelUpTicket;
			case "failed_no_panda":				return STATUS.NoPanda;
			case "failed_no_skin":				return STATUS.NoSkin;
			case "failed_panda_locked":			return STATUS.NotYetUnlock;
			case "failed_max_level":			return STATUS.AlreadyMaxLevel;
			case "failed_already_unlocked":		return STATUS.AlreadyUnlock;
			case "failed_already_used":			return STATUS.AlreadyUse;
			case "failed_already_achieved":		return STATUS.AlreadyGetReward;
			case "failed_gift_does_not_exist":	return STATUS.NoGiftExist;
			case "failed_friend_does_not_exist":return STATUS.NoUserExist;
			case "failed_time_limit":			return STATUS.TimeLimit;
			case "failed_item_limit":			return STATUS.ItemLimit;
			case "failed_count_limit":			return STATUS.FailedInviteCountLimit;
			// Both "failed_panda_locked" and "failed_locked_item" map to NotYetUnlock.
			case "failed_locked_item":			return STATUS.NotYetUnlock;
			case "failed_no_item":				return STATUS.NotYetUnlockCollection;
			case "failed_no_hidden_unlocked":	return STATUS.NotEnoughCollection;
			case "failed_no_hidden_low_level":	return STATUS.NotEnoughPetLevel;
			case "failed_no_hidden_unlocked_and_low_level": return STATUS.NotEnoughCollectionAndPetLevel;
			default:							return STATUS.Fail;
			}
		}

		#endregion

		#region Sync

		/// <summary>
		/// Sends the local user data: with User.Home (the rankings too) while no Home was synced in this run, else with
		/// User.Sync unless it was already sent in this scene visit and nothing changed since.
		/// alreadySyncedCallback is called when nothing had to be sent; callback gets the Home or Sync answer otherwise.
		/// </summary>
		public static void CheckSyncedAndSend(LCCallbackVoidFromVoid alreadySyncedCallback, LCRestAPIResultCallback callback)
		{
			// With no sync info, neither branch below applies and Sync is always sent.
			UserSyncInfo syncInfo = UserManager.lastSyncInfo;
			if (syncInfo != null && syncInfo.isSyncedHomeInThis == false)
			{
				// The flag is set before the request goes out, so a later call in this run never
				// sends Home again, whatever the answer. That call goes on to the Sync check
				// instead.
				syncInfo.isSyncedHomeInThis = true;
				Request.User.Home(callback);
				return;
			}
			// Sending is skipped only when all four hold: Sync already sent, tutorial unchanged,
			// no new completed games, and no newly selected panda.
			if (syncInfo != null && syncInfo.isSyncedSyncInThis == true && syncInfo.isChangedTutorialStatus == false &&
				syncInfo.gameCompleteCountDelta <= 0 && string.IsNullOrEmpty(syncInfo.pandaNewSelected))
			{
				if (alreadySyncedCallback != null) alreadySyncedCallback();
				return;
			}

			Request.User.Sync(callback);
		}

		#endregion
	}
}
