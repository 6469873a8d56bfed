using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

using LC = WELROFEN;


public class LCPlatform : MonoBehaviour
{
	public static bool isDebug = true;
	public static List<ITEMINFO> energyItemList = new List<ITEMINFO>();
	public static List<ITEMINFO> coinItemList = new List<ITEMINFO>();
	public static List<NOTICEINFO> noticeList = new List<NOTICEINFO>();
	public static List<EVENTINFO> eventList = new List<EVENTINFO>();
	public static EVENTREWARDINFO eventReward;

	#if UNITY_IPHONE || UNITY_ANDROID
	[DllImport("__Internal")]
	private static extern void _CopyToClipBoard(string message);

	[DllImport("__Internal")]
	private static extern string _GetDeviceInfo();
	
	[DllImport("__Internal")]
	private static extern string _GetOSVersion();
	#endif
	
	private static double _currentServerUnixTime;
	public static double homeAPIReceiveUnixTime;
	public static double currentRealTimeSinceStartUp = 0;
	public static double currentServerUnixTime {
		get {
			return _currentServerUnixTime + Mathf.Floor (Time.realtimeSinceStartup) - currentRealTimeSinceStartUp;
		}
		set {
			_currentServerUnixTime = value;
		}
	}
	
	private static DateTime _currentServerDateTime;
	public static DateTime currentServerDateTime {
		get {
			return  RestAPI.ConvertFromUnixTimestamp(_currentServerUnixTime);
		}
		set {
			_currentServerDateTime = value;
		}
	}

	static AndroidJavaObject LCAndorid;

	void Start()
	{
		LCAndorid = new AndroidJavaObject("com.fenvora.Library.LCAndroid");
		LCAndorid.Call("init");
	}

	#region Local Notification

	public static void CheckEnergyFullNotification()
	{
		double remainTime = 0;
		LCNotification.LocalNotificationCancel(LOCALPUSHTYPE.EnergyFull);

		if(LCSocialPlatform.myUserInfo.currentEnergy < LCSocialPlatform.myUserInfo.maxEnergy)
		{
			remainTime = LCSocialPlatform.myUserInfo.nextEnergyTimestamp - LC.LCTimeHelper.currentTimestamp;

			if(LCSocialPlatform.myUserInfo.maxEnergy - LCSocialPlatform.myUserInfo.currentEnergy > 1)
			{
				remainTime += (LCSocialPlatform.myUserInfo.maxEnergy - LCSocialPlatform.myUserInfo.currentEnergy - 1)*LCSocialPlatform.myUserInfo.EnergyRegenInterval;
			}

			LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.EnergyFull, remainTime);
		}
	}

	public static void ClearAllNotification()
	{
		PlayerPrefs.SetInt("DailyNotification", 0);
		PlayerPrefs.SetInt("weeklyNotification", 0);
	}

	public static void CheckDailyNotification()
	{
	}

	public static void CheckWeeklyNotification()
	{
		DateTime weekPushTime = new DateTime(); 
		double pushTime;
		
		DateTime nextWeek = LC.LCTimeHelper.currentDateTime;
		if(PlayerPrefs.GetInt("weeklyNotification",0) != 1)
		{
			switch(nextWeek.DayOfWeek)
			{
			case DayOfWeek.Monday:		//월 진행중
				if(nextWeek.Hour < 9)
				{
					weekPushTime = new DateTime(nextWeek.Year, nextWeek.Month, nextWeek.Day, 9, 0, 0);

					pushTime = RestAPI.ConvertToUnixTimestamp(weekPushTime);
					LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.MondayWeekResult, pushTime - currentServerUnixTime);
				}
				else
				{
					weekPushTime = new DateTime(nextWeek.Year, nextWeek.Month, nextWeek.Day, 12, 0, 0);
					weekPushTime = weekPushTime.AddDays(3);
					pushTime = RestAPI.ConvertToUnixTimestamp(weekPushTime);
					LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.BeforeThursdayWeekResult, pushTime - currentServerUnixTime);

					weekPushTime = new DateTime(nextWeek.Year, nextWeek.Month, nextWeek.Day, 18, 0, 0);
					weekPushTime = weekPushTime.AddDays(3);
					pushTime = RestAPI.ConvertToUnixTimestamp(weekPushTime);
					LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.ThursdayWeekResult, pushTime - currentServerUnixTime);
				}
				break;

			case DayOfWeek.Tuesday:		//월 진행중
				weekPushTime = new DateTime(nextWeek.Year, nextWeek.Month, nextWeek.Day, 12, 0, 0);
				weekPushTime = weekPushTime.AddDays(2);
				pushTime = RestAPI.ConvertToUnixTimestamp(weekPushTime);
				LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.BeforeThursdayWeekResult, pushTime - currentServerUnixTime);

				weekPushTime = new DateTime(nextWeek.Year, nextWeek.Month, nextWeek.Day, 18, 0, 0);
				weekPushTime = weekPushTime.AddDays(2);
				pushTime = RestAPI.ConvertToUnixTimestamp(weekPushTime);
				LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.ThursdayWeekResult, pushTime - currentServerUnixTime);
				break;

			case DayOfWeek.Wednesday:	//월 진행중
				weekPushTime = new DateTime(nextWeek.Year, nextWeek.Month, nextWeek.Day, 12, 0, 0);
				weekPushTime = weekPushTime.AddDays(1);
				pushTime = RestAPI.ConvertToUnixTimestamp(weekPushTime);
				LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.BeforeThursdayWeekResult, pushTime - currentServerUnixTime);

				weekPushTime = new DateTime(nextWeek.Year, nextWeek.Month, nextWeek.Day, 18, 0, 0);
				weekPushTime = weekPushTime.AddDays(1);
				pushTime = RestAPI.ConvertToUnixTimestamp(weekPushTime);
				LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.ThursdayWeekResult, pushTime - currentServerUnixTime);
				break;

			case DayOfWeek.Thursday:	//주 진행중
				if(nextWeek.Hour < 12)
				{
					weekPushTime = new DateTime(nextWeek.Year, nextWeek.Month, nextWeek.Day, 12, 0, 0);
					pushTime = RestAPI.ConvertToUnixTimestamp(weekPushTime);
					LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.BeforeThursdayWeekResult, pushTime - currentServerUnixTime);

					weekPushTime = new DateTime(nextWeek.Year, nextWeek.Month, nextWeek.Day, 18, 0, 0);
					pushTime = RestAPI.ConvertToUnixTimestamp(weekPushTime);
					LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.ThursdayWeekResult, pushTime - currentServerUnixTime);
				}
				else if(nextWeek.Hour >= 12 && nextWeek.Hour < 18)
				{
					weekPushTime = new DateTime(nextWeek.Year, nextWeek.Month, nextWeek.Day, 18, 0, 0);
					pushTime = RestAPI.ConvertToUnixTimestamp(weekPushTime);
					LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.ThursdayWeekResult, pushTime - currentServerUnixTime);
				}
				else
				{
					weekPushTime = new DateTime(nextWeek.Year, nextWeek.Month, nextWeek.Day, 18, 0, 0);
					weekPushTime = weekPushTime.AddDays(3);
					pushTime = RestAPI.ConvertToUnixTimestamp(weekPushTime);
					LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.BeforeMondayWeekResult, pushTime - currentServerUnixTime);

					weekPushTime = new DateTime(nextWeek.Year, nextWeek.Month, nextWeek.Day, 9, 0, 0);
					weekPushTime = weekPushTime.AddDays(4);
					pushTime = RestAPI.ConvertToUnixTimestamp(weekPushTime);
					LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.MondayWeekResult, pushTime - currentServerUnixTime);
				}
				break;

			case DayOfWeek.Friday:		//주 진행중
				weekPushTime = new DateTime(nextWeek.Year, nextWeek.Month, nextWeek.Day, 18, 0, 0);
    			weekPushTime = weekPushTime.AddDays(2);
    			pushTime = RestAPI.ConvertToUnixTimestamp(weekPushTime);
    			LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.BeforeMondayWeekResult, pushTime - currentServerUnixTime);
    		
    			weekPushTime = new DateTime(nextWeek.Year, nextWeek.Month, nextWeek.Day, 9, 0, 0);
    			weekPushTime = weekPushTime.AddDays(3);
    			pushTime = RestAPI.ConvertToUnixTimestamp(weekPushTime);
				LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.MondayWeekResult, pushTime - currentServerUnixTime);
				break;

			case DayOfWeek.Saturday:	//주 진행중
				weekPushTime = new DateTime(nextWeek.Year, nextWeek.Month, nextWeek.Day, 18, 0, 0);
				weekPushTime = weekPushTime.AddDays(1);
				pushTime = RestAPI.ConvertToUnixTimestamp(weekPushTime);
				LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.BeforeMondayWeekResult, pushTime - currentServerUnixTime);

				weekPushTime = new DateTime(nextWeek.Year, nextWeek.Month, nextWeek.Day, 9, 0, 0);
				weekPushTime = weekPushTime.AddDays(2);
				pushTime = RestAPI.ConvertToUnixTimestamp(weekPushTime);
				LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.MondayWeekResult, pushTime - currentServerUnixTime);
				break;

			case DayOfWeek.Sunday:		//주 진행중
				if(nextWeek.Hour < 18)
				{
					weekPushTime = new DateTime(nextWeek.Year, nextWeek.Month, nextWeek.Day, 18, 0, 0);
					pushTime = RestAPI.ConvertToUnixTimestamp(weekPushTime);
					LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.BeforeMondayWeekResult, pushTime - currentServerUnixTime);
					
					weekPushTime = new DateTime(nextWeek.Year, nextWeek.Month, nextWeek.Day, 9, 0, 0);
        			weekPushTime = weekPushTime.AddDays(1);
					pushTime = RestAPI.ConvertToUnixTimestamp(weekPushTime);
					LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.MondayWeekResult, pushTime - currentServerUnixTime);
				}
 				else
 				{ 
					weekPushTime = new DateTime(nextWeek.Year, nextWeek.Month, nextWeek.Day, 9, 0, 0);
    				weekPushTime = weekPushTime.AddDays(1);
					pushTime = RestAPI.ConvertToUnixTimestamp(weekPushTime);
					LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.MondayWeekResult, pushTime - currentServerUnixTime);
 				}
				break;
			}

			PlayerPrefs.SetInt("weeklyNotification",1);
			PlayerPrefs.SetString("weeklyNotificationTime", weekPushTime.ToString());
		}
	}
	#endregion
	
	public static void InvokeAndroidLockScreen()
	{
		LCAndorid.CallStatic("lockScreen");
	}
	
	public static void ShowGameExitPopup()
	{
		LCAndorid.Call("alertQuit");
	}

	public static void ShowGameExitPopup(string title, string body)
	{
		LCAndorid.Call("alertQuitWithTitleAndBody", title, body);
	}
	
	public static void ShowGameExitPopupWhenAssetBundleDownloading()
	{
		LCAndorid.Call("alertQuitWhenAssetDownloading");
	}
	
	public static void CancelGameExitPopup()
	{
		LCAndorid.Call("cancelAlertQuit");
	}

	public static void ShowToastLog(string message)
	{
		if(isDebug)
		{
			LCAndorid.Call("ToastLog", message);
		}
	}

	public static void CopyToClipBoard(string message)
	{
		LCAndorid.Call("CopyToClipBoard", message);
	}
	
	public static int AndroidCheckNetworkStatus()
	{
		return LCAndorid.Call<int>("checkNetwork");
	}
	
	
	public static bool GPGSIsAuthenticated()
	{
		return LCAndorid.Call<bool>("checkGPGSAuthenticated");
	}
	
	public static string GetDeviceModel()
	{
		return LCAndorid.Call<string>("GetDeviceInfo");
	} 
	
	public static string GetOSVersion()
	{
		return LCAndorid.Call<string>("GetOSVersionInfo");
	}
}
