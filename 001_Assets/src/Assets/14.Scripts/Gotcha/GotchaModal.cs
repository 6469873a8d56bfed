using UnityEngine;

/// <summary>
/// 펫 뽑기 창. 떠 있는 동안 팝업 목록(GameManager.popUpQueue)에 들어 있습니다.
/// ConfirmModal 은 뽑기 창을 목록의 맨 앞(가장 아래)으로 보냅니다.
/// </summary>
public class GotchaModal : MonoBehaviour
{
	void Start()
	{
		GameManager.isPopedUp = true;
		if(!GameManager.popUpQueue.Contains(gameObject))
			GameManager.popUpQueue.Add(gameObject);
	}
	
	void OnDestroy()
	{
		if(GameManager.popUpQueue.Contains(gameObject))
			GameManager.popUpQueue.Remove(gameObject);
		
		if(GameManager.popUpQueue.Count == 0)
			GameManager.isPopedUp = false;
	}
}
