/*
 * Toggle bound to GameManager.pushNotice. Each click flips the flag, stores 1 or 0 under
 * GameOptionPushNotice and passes the new state to LCNotification.GCMPushSetting.
 */
using UnityEngine;

public class PandaUIButtonTogglePushNotice : PandaUIButtonToggle
{
	protected override void Start()
	{
		base.Start();
		if (GameManager.pushNotice)
		{
			TurnOn();
		}
		else
		{
			TurnOff();
		}
	}

	protected override void ButtonClicked()
	{
		if (GameManager.pushNotice)
		{
			GameManager.pushNotice = false;
			TurnOff();
			PlayerPrefs.SetInt("GameOptionPushNotice", 0);
			PlayerPrefs.Save();
			
			// Turning the setting off also cancels every scheduled local notification; turning it
			// back on does not reschedule them.
			LCNotification.AllLocalNotificationCancel();
			LCNotification.GCMPushSetting(false);
		}
		else
		{
			GameManager.pushNotice = true;
			TurnOn();
			PlayerPrefs.SetInt("GameOptionPushNotice", 1);
			PlayerPrefs.Save();
			
			LCNotification.GCMPushSetting(true);
		}
	}
}
