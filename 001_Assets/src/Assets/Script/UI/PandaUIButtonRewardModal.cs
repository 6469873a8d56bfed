/*
 * When neither weekly gamble type is positive, a click updates the shared window queue, clears the
 * weekly notification preference and loads sceneName behind the loading screen. The modal window
 * is destroyed either way.
 */
using System.Collections.Generic;
using UnityEngine;

public class PandaUIButtonRewardModal : PandaUIButton
{
	public GameObject modalWindow;

	public string sceneName;

	public bool clearWindowQueue;

	public bool pushInWindowQueue = true;

	protected override void Update()
	{
		base.Update();
	}

	protected override void ButtonClicked()
	{
		if (DiscoPandaGamePlatform.weekGambleType.type1 <= 0 && DiscoPandaGamePlatform.weekGambleType.type2 <= 0)
		{
			if (clearWindowQueue)
			{
				GameManager.windowQueue.Clear();
			}
			if (pushInWindowQueue)
			{
				GameManager.windowQueue.Add(Application.loadedLevelName);
			}
			if (GameManager.windowQueue.Contains(sceneName))
			{
				GameManager.windowQueue.Remove(sceneName);
			}
			PlayerPrefs.SetInt("weeklyNotification", 0);
			LCPlatform.CheckWeeklyNotification();
			GameManager.LoadingScreenOn();
			Application.LoadLevel(sceneName);
		}
		// This runs even when the gamble check blocks the scene change, so the modal always
		// closes.
		Object.Destroy(modalWindow.gameObject);
	}
}
