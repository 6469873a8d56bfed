/*
 * Pauses play by setting Time.timeScale to 0 and opening a pause window; Update restores scale 1
 * once that window is destroyed.
 */
using UnityEngine;

public class PandaUIButtonGamePause : PandaUIButton
{
	//게임이 끝나가는 중에는 멈출 수 없다.
	public bool isGameOver = false;
	
	public GameObject pauseWindowPrefab;
	
	private GameObject pauseWindow;
	private bool paused = false;
	
	protected override void Update()
	{
		base.Update();
		
		//멈춤 창이 닫히면 다시 시작
		if(paused && pauseWindow == null)
		{
			paused = false;
			Time.timeScale = 1f;
		}
	}
	
	protected override void ButtonClicked()
	{
		// A timeScale already at 0 blocks a second pause window.
		if(isGameOver || paused || Time.timeScale == 0f)
			return;
		
		paused = true;
		Time.timeScale = 0f;
		pauseWindow = Instantiate(pauseWindowPrefab) as GameObject;
	}
}
