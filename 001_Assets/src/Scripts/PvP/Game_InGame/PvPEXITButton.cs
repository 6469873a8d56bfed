/*
 * Leaves the PvP game: disconnects, restores normal time scale, updates the window queue, then
 * loads the chosen scene through the EmptyLoading scene.
 */
using UnityEngine;

public class PvPEXITButton : PandaUIButton {
	public string sceneName;
	
	public bool clearWindowQueue;	// true : windowQueue를 비우고 시작한다.
	public bool pushInWindowQueue = true;
	
	protected override void Update() {
		base.Update();
	}
	
	protected override void ButtonClicked() {
		if(PvPMgrOwner.Inst != null)
			PvPMgrOwner.Inst.DisconnectImmediate();

		// Disabling the collider blocks a second click while loading.
		collider.enabled = false;
		
		Time.timeScale = 1f;

		if(clearWindowQueue) GameManager.windowQueue.Clear();
		if(pushInWindowQueue) GameManager.windowQueue.Add(Application.loadedLevelName);
		// Runs after the current scene is pushed, so the destination never stays queued.
		if(GameManager.windowQueue.Contains(sceneName)) GameManager.windowQueue.Remove(sceneName);

		EmptyLoading.LoadLevelName = sceneName;
		Application.LoadLevel("EmptyLoading");
	}
}
