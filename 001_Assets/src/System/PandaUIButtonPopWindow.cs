/*
 * Goes back by loading the last scene in GameManager.windowQueue and removing it from the queue;
 * an empty queue loads RankingList. The time scale is reset to 1 first.
 */
using UnityEngine;

//이전 창(windowQueue의 마지막 씬)으로 돌아간다.
public class PandaUIButtonPopWindow : PandaUIButton
{
	protected override void ButtonClicked()
	{
		PopWindow();
	}
	
	public static void PopWindow()
	{
		Time.timeScale = 1f;
		
		string levelName = "RankingList";
		if(GameManager.windowQueue.Count > 0)
		{
			levelName = GameManager.windowQueue[GameManager.windowQueue.Count - 1];
			GameManager.windowQueue.RemoveAt(GameManager.windowQueue.Count - 1);
		}
		
		Application.LoadLevel(levelName);
	}
}
