using UnityEngine;

/// <summary>
/// 퍼펙트(같은 색 블럭을 모두 이어 터뜨림)를 세고 표시합니다.
/// perfectCounter 는 이번 게임의 퍼펙트 수로, 라스트 댄스에서 그 수만큼 블럭이 자동으로 터집니다.
/// 피버 모드에서 이어지는 퍼펙트는 perfectChain 으로 셉니다.
/// </summary>
public class PerfectSign : MonoBehaviour
{
	public int perfectCounter;
	public int perfectChain;
	
	//퍼펙트가 날 때마다 불린다.
	public PerfectPopCallback perfectPopCallback;
	
	public float showTime = 1.0f;
	public Vector3 offset = new Vector3(0.0f, 0.0f, -2.0f);
	
	private float timeLeft;
	
	void Awake()
	{
		perfectCounter = 0;
		perfectChain = 0;
		SetVisible(false);
	}
	
	void Update()
	{
		if(timeLeft <= 0.0f)
			return;
		
		timeLeft -= Time.deltaTime;
		if(timeLeft <= 0.0f)
			SetVisible(false);
	}
	
	public void AddPerfectCounter(int add)
	{
		perfectCounter = Mathf.Max(0, perfectCounter + add);
	}
	
	/// <summary>
	/// 일반 모드의 퍼펙트
	/// </summary>
	public void ShowPerfectSign(Vector3 pos)
	{
		perfectCounter++;
		Show(pos);
		
		if(perfectPopCallback != null)
			perfectPopCallback();
	}
	
	/// <summary>
	/// 피버 모드의 퍼펙트. 이어진 퍼펙트 수를 돌려준다.
	/// </summary>
	public int PerfectChained(Vector3 pos)
	{
		perfectChain++;
		perfectCounter++;
		Show(pos);
		
		if(perfectPopCallback != null)
			perfectPopCallback();
		
		return perfectChain;
	}
	
	public void ResetPerfectChain()
	{
		perfectChain = 0;
	}
	
	void Show(Vector3 pos)
	{
		transform.position = pos + offset;
		timeLeft = showTime;
		SetVisible(true);
	}
	
	void SetVisible(bool visible)
	{
		if(renderer != null)
			renderer.enabled = visible;
	}
}
