using UnityEngine;
using System;
using WELROFEN;

/// <summary>
/// Local notifications (energy full, cookie oven, weekly results) and the push (GCM) setting.
/// The schedule is kept in PlayerPrefs, one entry per LOCALPUSHTYPE: the unix time it is due and its message.
/// While push is turned off, nothing is scheduled.
/// </summary>
public class LCNotification
{
	public const string KEY_GCM_PUSH = "LCNotificationGCMPush";
	public const string KEY_LOCAL_TIME = "LCNotificationTime_";
	public const string KEY_LOCAL_MESSAGE = "LCNotificationMessage_";

	private LCNotification() { }

	public static void GCMPushSetting(bool isOn)
	{
		PlayerPrefs.SetInt(KEY_GCM_PUSH, isOn ? 1 : 0);
		PlayerPrefs.Save();
		Debug.Log("LCNotification.GCMPushSetting : " + isOn);
	}

	// Schedules the notification of this type seconds from now (replaces one already scheduled).
	public static void LocalNotificationSetup(LOCALPUSHTYPE type, double seconds)
	{
		LocalNotificationCancel(type);

		if (PlayerPrefs.GetInt(KEY_GCM_PUSH, 1) == 0 || seconds <= 0)
			return;

		double dueTimestamp = LCTimeHelper.currentTimestamp + seconds;
		PlayerPrefs.SetString(KEY_LOCAL_TIME + type.ToString(), dueTimestamp.ToString(System.Globalization.CultureInfo.InvariantCulture));
		PlayerPrefs.SetString(KEY_LOCAL_MESSAGE + type.ToString(), DiscoPandaGamePlatform.GetPushMessageData(type));
		PlayerPrefs.Save();
		Debug.Log("LCNotification.LocalNotificationSetup : " + type + " in " + seconds + " sec");
	}

	public static void LocalNotificationCancel(LOCALPUSHTYPE type)
	{
		if (!PlayerPrefs.HasKey(KEY_LOCAL_TIME + type.ToString()))
			return;

		PlayerPrefs.DeleteKey(KEY_LOCAL_TIME + type.ToString());
		PlayerPrefs.DeleteKey(KEY_LOCAL_MESSAGE + type.ToString());
		PlayerPrefs.Save();
	}

	public static void AllLocalNotificationCancel()
	{
		foreach (LOCALPUSHTYPE type in Enum.GetValues(typeof(LOCALPUSHTYPE)))
		{
			LocalNotificationCancel(type);
		}
	}
}
