using UnityEngine;

/// <summary>
/// 튜토리얼에서 알려준 대로 잇지 않았을 때 "다시 해 보세요" 판을 잠깐 보여줍니다.
/// </summary>
public class TutorialRetryPanel : MonoBehaviour
{
	public float showTime = 1.5f;
	
	private float timeLeft;
	
	void Awake()
	{
		SetVisible(false);
	}
	
	public void ShowSign()
	{
		timeLeft = showTime;
		SetVisible(true);
	}
	
	void Update()
	{
		if(timeLeft <= 0.0f)
			return;
		
		timeLeft -= Time.deltaTime;
		if(timeLeft <= 0.0f)
			SetVisible(false);
	}
	
	void SetVisible(bool visible)
	{
		if(renderer != null)
			renderer.enabled = visible;
	}
}
