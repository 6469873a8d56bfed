/*
 * Closes the clan ranking view. It disables the button's collider, restores the time scale,
 * updates the window queue and loads the EmptyLoading scene with the real target stored in
 * EmptyLoading.LoadLevelName.
 */
using System.Collections.Generic;
using UnityEngine;

public class PandaUIButtonCloseWeekClanRank : PandaUIButtonLoadScene
{
	protected override void ButtonClicked()
	{
		((Component)this).collider.enabled = false;
		Time.timeScale = 1f;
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
		GameManager.LoadingScreenOn();
		EmptyLoading.LoadLevelName = sceneName;
		Application.LoadLevel("EmptyLoading");
	}
}
