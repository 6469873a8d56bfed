using UnityEngine;

/// <summary>
/// x2, x4 블럭이 터진 곳에 뜨는 표시. 떠오르다가 사라집니다 (한 번 쓰고 지우는 복제본).
/// </summary>
public class X2X4Sign : MonoBehaviour
{
	public float lifeTime = 1.0f;
	public float riseSpeed = 1.0f;
	
	private float timeLeft;
	private bool showing = false;
	
	public void ShowSign(Vector3 pos)
	{
		transform.position = pos;
		timeLeft = lifeTime;
		showing = true;
		
		if(renderer != null)
			renderer.enabled = true;
	}
	
	void Update()
	{
		if(!showing)
			return;
		
		transform.position += new Vector3(0.0f, riseSpeed * Time.deltaTime, 0.0f);
		timeLeft -= Time.deltaTime;
		
		if(timeLeft <= 0.0f)
		{
			showing = false;
			Destroy(gameObject);
		}
	}
}
