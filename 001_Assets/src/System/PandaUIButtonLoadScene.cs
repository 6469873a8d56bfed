/*
 * Scene-change button that optionally clears GameManager.windowQueue, records the current scene
 * for PopWindow, calls loadSceneCallBack, and then loads sceneName.
 */
using UnityEngine;

public class PandaUIButtonLoadScene : PandaUIButton
{
	public delegate void LoadSceneCallBack();
	
	public string sceneName;
	
	public bool clearWindowQueue;		// true : windowQueue를 비우고 시작한다.
	public bool pushInWindowQueue = true;
	
	//씬을 읽기 전에 불린다.
	public LoadSceneCallBack loadSceneCallBack;
	
	protected override void ButtonClicked()
	{
		// Disabling the collider stops a second click while the level loads.
		if(collider != null)
			collider.enabled = false;
		
		// Resets the time scale so the new scene does not start paused.
		Time.timeScale = 1f;
		
		if(clearWindowQueue) GameManager.windowQueue.Clear();
		if(pushInWindowQueue) GameManager.windowQueue.Add(Application.loadedLevelName);
		if(GameManager.windowQueue.Contains(sceneName)) GameManager.windowQueue.Remove(sceneName);
		
		if(loadSceneCallBack != null)
			loadSceneCallBack();
		
		Application.LoadLevel(sceneName);
	}
}
