/*
 * While either clan gamble type is positive, a click opens the gamble modal with one of two popup
 * sounds. Otherwise it updates the window queue, clears the weekly notification preference and
 * loads sceneName.
 */
using System.Collections.Generic;
using UnityEngine;

public class PandaUIButtonChanceWeekClanRank : PandaUIButton
{
	public string sceneName;

	public bool clearWindowQueue;

	public bool pushInWindowQueue = true;

	[SerializeField]
	private GameObject weekGambleModal;

	protected override void Update()
	{
		base.Update();
	}

	protected override void ButtonClicked()
	{
		((Component)this).collider.enabled = false;
		Time.timeScale = 1f;
		if (DiscoPandaGamePlatform.weekGambleClanType.type1 > 0 || DiscoPandaGamePlatform.weekGambleClanType.type2 > 0)
		{
			Object.Instantiate(weekGambleModal);
			if ((bool)AudioPlayer.GetInstance())
			{
				// The two sounds are equally likely.
				if ((double)Random.value < 0.5)
				{
					AudioPlayer.GetInstance().PlaySoundFile("Game_SpecialSalePopup_01");
				}
				else
				{
					AudioPlayer.GetInstance().PlaySoundFile("Game_SpecialSalePopup_02");
				}
			}
			return;
		}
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
		Application.LoadLevel(sceneName);
	}
}
