/*
 * Close button for the draw-result window; clicks are ignored until gotchaAnimDone is set, and
 * Awake resets the flag for each new window.
 */
using UnityEngine;

public class PandaUIButtonGotchaDone : PandaUIButton
{
	//뽑기 결과 연출이 끝났는지. 끝나기 전에는 닫히지 않는다.
	public static bool gotchaAnimDone = false;
	
	public GameObject modalWindow;
	
	void Awake()
	{
		gotchaAnimDone = false;
	}
	
	protected override void ButtonClicked()
	{
		if(!gotchaAnimDone)
			return;
		
		gotchaAnimDone = false;
		
		if(modalWindow != null)
			Destroy(modalWindow);
		else
			Destroy(transform.root.gameObject);
	}
}
