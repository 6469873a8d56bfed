using UnityEngine;

/// <summary>
/// PvP 점수판. 게임을 시작할 때와 마지막 피버 공격 뒤에 시간을 다시 잽니다.
/// </summary>
public class PvPScoreBar : MonoBehaviour
{
	//마지막으로 ResetTimer() 한 뒤 지난 시간
	public float timer;
	
	protected static PvPScoreBar instance;
	
	protected PvPScoreBar() { instance = this; }
	
	void Update()
	{
		timer += Time.deltaTime;
	}
	
	public void ResetTimer()
	{
		timer = 0.0f;
	}
	
	public static PvPScoreBar GetInstance()
	{
		if(instance == null)
		{
			instance = FindObjectOfType(typeof(PvPScoreBar)) as PvPScoreBar;
		}
		
		if(instance == null)
		{
			Debug.LogError("PvPScoreBar needed");
		}
		
		return instance;
	}
}
