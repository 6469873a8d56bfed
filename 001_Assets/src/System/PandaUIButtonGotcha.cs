using UnityEngine;

public class PandaUIButtonGotcha : PandaUIButton
{
	//씬에 들어오면 바로 뽑기 창을 연다 (다른 창이 떠 있지 않을 때)
	public static bool autoShow = false;
	//autoShow 일 때 다른 창이 떠 있어도 연다
	public static bool autoShowNoCondition = false;
	//컬렉션 갱신이 끝나면 뽑기 창을 연다
	public static bool autoGotchaOpen = false;
	
	public GotchaModal gotchaModalPrefab;
	
	protected override void Start()
	{
		base.Start();
		
		if(autoShow)
		{
			if(autoShowNoCondition || GameManager.popUpQueue.Count == 0)
				OpenGotcha();
			
			autoShow = false;
			autoShowNoCondition = false;
		}
	}
	
	protected override void Update()
	{
		base.Update();
		
		if(autoGotchaOpen)
		{
			autoGotchaOpen = false;
			OpenGotcha();
		}
	}
	
	protected override void ButtonClicked()
	{
		OpenGotcha();
	}
	
	void OpenGotcha()
	{
		if(FindObjectOfType(typeof(GotchaModal)) != null)
			return;
		
		Instantiate(gotchaModalPrefab);
	}
}
