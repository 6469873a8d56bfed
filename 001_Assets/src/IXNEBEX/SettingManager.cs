using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using WELROFEN;

namespace IXNEBEX
{
	/// <summary>
	/// Game settings read from the base sheets (SettingDataIO): titles (badges) by best score, recharge settings;
	/// and the week of the weekly ranking, the game restart.
	/// </summary>
	public class SettingManager
	{
		private static SettingManager instance = null;

		private List<SettingRechargeInfo> rechargeInfoList = new List<SettingRechargeInfo>();
		private List<SettingTitleDataInfo> titleDataInfoList = new List<SettingTitleDataInfo>();

		private SettingManager() { }

		/// <summary>
		/// Every public method calls this first, so the single instance and its lists exist before
		/// use.
		/// </summary>
		private static void CheckInit()
		{
			if (instance == null) instance = new SettingManager();
		}

		#region Recharge

		public static void ClearRechargeInfo()
		{ CheckInit(); instance.rechargeInfoList.Clear(); }

		public static void SetRechargeInfo(SettingRechargeInfo rechargeInfo)
		{
			CheckInit();
			if (rechargeInfo == null) return;

			// An entry with the same id is replaced, so loading the sheet again keeps one entry
			// per id.
			int index = instance.rechargeInfoList.FindIndex(delegate(SettingRechargeInfo obj) { return obj.id == rechargeInfo.id; });
			if (index >= 0) instance.rechargeInfoList[index] = rechargeInfo;
			else instance.rechargeInfoList.Add(rechargeInfo);
		}

		private static SettingRechargeInfo GetRechargeInfo(string type)
		{
			CheckInit();
			// Ids are unique, but types may repeat; the first entry of the type wins.
			return instance.rechargeInfoList.Find(delegate(SettingRechargeInfo obj) { return obj.type == type; });
		}

		/// <summary>
		/// Minutes for one energy to come back: the cool time of the "energy" recharge setting (RechargeSetting sheet).
		/// </summary>
		public static int GetRechargeEnergyTime()
		{
			CheckInit();
			SettingRechargeInfo rechargeInfo = GetRechargeInfo("energy");
			// A missing setting, or a cool time of 0 or less, falls back to 8 minutes.
			if (rechargeInfo != null && rechargeInfo.coolTime > 0) return rechargeInfo.coolTime;

			LCDebug.LogWarning("SettingManager.GetRechargeEnergyTime : No energy recharge setting.");
			return DEFAULT_RECHARGE_ENERGY_TIME;
		}
		private const int DEFAULT_RECHARGE_ENERGY_TIME = 8;	// min

		#endregion

		#region Title

		public static void ClearTitleDataInfo()
		{ CheckInit(); instance.titleDataInfoList.Clear(); }

		public static void SetTitleDataInfo(SettingTitleDataInfo titleDataInfo)
		{
			CheckInit();
			if (titleDataInfo == null) return;

			int index = instance.titleDataInfoList.FindIndex(delegate(SettingTitleDataInfo obj) { return obj.textID == titleDataInfo.textID; });
			if (index >= 0) instance.titleDataInfoList[index] = titleDataInfo;
			else instance.titleDataInfoList.Add(titleDataInfo);
		}

		/// <summary>
		/// The title whose score range [minScore, maxScore] holds the score (maxScore below 0 = no upper end);
		/// a score above every range gets the highest title.
		/// </summary>
		public static SettingTitleDataInfo GetTitleDataInfoFromScore(int score)
		{
			CheckInit();
			SettingTitleDataInfo highest = null;
			// List order decides between overlapping ranges: the first range holding the score
			// wins.
			foreach (SettingTitleDataInfo titleDataInfo in instance.titleDataInfoList)
			{
				if (score >= titleDataInfo.minScore && (titleDataInfo.maxScore < 0 || score <= titleDataInfo.maxScore))
				{
					return titleDataInfo;
				}
				// This tracks the title with the largest minScore at or below the score. That
				// title covers a score above every closed range or a score in a gap. A score below
				// every minScore, or an empty list, returns null.
				if (score >= titleDataInfo.minScore && (highest == null || titleDataInfo.minScore > highest.minScore))
				{
					highest = titleDataInfo;
				}
			}
			return highest;
		}

		public static SettingTitleDataInfo GetTitleDataInfoFromTextID(int textID)
		{
			CheckInit();
			return instance.titleDataInfoList.Find(delegate(SettingTitleDataInfo obj) { return obj.textID == textID; });
		}

		#endregion

		#region Week Rank

		/// <summary>
		/// The week of the weekly ranking (UTC). It ends at the next rank time that the server gave (Home "time_next_rank"),
		/// or else on the next Monday 00:00; it begins 7 days before its end.
		/// </summary>
		public static void GetWeekRankDataTime(out DateTime beginTime, out DateTime endTime)
		{
			CheckInit();
			DateTime now = LCTimeHelper.currentDateTime;

			// The server's time is used only while it lies in the future. A past or zero value
			// falls back to Monday.
			if (DiscoPandaGamePlatform.weekRankTime > LCTimeHelper.currentTimestamp)
			{
				endTime = LCTimeHelper.ConvertFromUnixTimestamp(DiscoPandaGamePlatform.weekRankTime);
			}
			else
			{
				// For example, on a Wednesday (3), (1 - 3 + 7) % 7 = 5 days. On a Monday this
				// gives 0, which becomes 7, so the week ends next Monday rather than at today's
				// midnight, which has already passed.
				int daysToMonday = ((int)DayOfWeek.Monday - (int)now.DayOfWeek + 7) % 7;
				if (daysToMonday == 0) daysToMonday = 7;
				endTime = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0, DateTimeKind.Utc).AddDays(daysToMonday);
			}
			beginTime = endTime.AddDays(-7);
		}

		#endregion

		#region Restart

		/// <summary>
		/// Starts the game again from the first scene, as logging out does: the objects kept across scenes are destroyed
		/// (the first scene makes them again) and the social data is cleared.
		/// </summary>
		public static void GameRestart()
		{
			// Objects are destroyed at once, so the first scene makes new ones rather than finding
			// the old ones.
			if (AudioPlayer.GetInstance() != null) UnityEngine.Object.DestroyImmediate(AudioPlayer.GetInstance().gameObject);
			if (LCSocialPlatform.LCSocialPlatformGameObject != null) UnityEngine.Object.DestroyImmediate(LCSocialPlatform.LCSocialPlatformGameObject);
			LCSocialPlatform.userImageManager = null;

			if (GameManager.loadingScreen != null) UnityEngine.Object.DestroyImmediate(GameManager.loadingScreen.gameObject);
			if (RestAPI.singleton != null) UnityEngine.Object.DestroyImmediate(RestAPI.singleton.gameObject);
			// Static references are cleared so the first scene does not reuse the destroyed
			// instances.
			RestAPI.singleton = null;

			LCInAppPurchaseManager.singleton = null;
			LCPrime31IABManager.singleton = null;
			GameManager.loadingScreen = null;

			LCSocialPlatform.AllSocialInfoClear();
			UserManager.ClearSyncInfo();

			// Build index 1 is the scene the restart goes back to.
			Application.LoadLevel(1);
		}

		#endregion
	}
}
