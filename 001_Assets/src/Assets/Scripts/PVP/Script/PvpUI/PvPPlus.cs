using UnityEngine;

/// <summary>
/// 게이지가 찰 때 튀어 오르는 "+" 표시. 떠오르다가 스스로 지워집니다 (한 번 쓰고 지우는 복제본).
/// </summary>
public class PvPPlus : MonoBehaviour
{
	public float lifeTime = 0.5f;
	public float riseSpeed = 2.0f;
	
	void Update()
	{
		transform.position += new Vector3(0.0f, riseSpeed * Time.deltaTime, 0.0f);
		
		lifeTime -= Time.deltaTime;
		if(lifeTime <= 0.0f)
			Destroy(gameObject);
	}
}
