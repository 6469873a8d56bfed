/*
 * Shows a two-digit chain count by swapping digit materials on two renderers. ShowChainNumber sets
 * the digits and starts a countdown, and Update hides both digits after showTime. Only the last
 * two digits are shown, so 123 reads as 23, and the tens digit stays hidden below 10.
 */
using UnityEngine;

/// <summary>
/// 블럭을 이을 때 마지막 블럭 위에 지금까지 이은 개수를 띄웁니다.
/// </summary>
public class ChainNumber : MonoBehaviour
{
	public Material[] numberMats;
	public GameObject number1;
	public GameObject number10;
	
	//떠 있는 시간
	public float showTime = 0.5f;
	public Vector3 offset = new Vector3(0.0f, 0.5f, -1.0f);
	
	public int chainCount;
	private float timeLeft;
	
	void Awake()
	{
		SetVisible(false);
	}
	
	public void ShowChainNumber(Vector3 pos, int count)
	{
		chainCount = count;
		timeLeft = showTime;
		transform.position = pos + offset;
		
		// Digits index numberMats from 0 to 9, so with fewer than ten materials the digits keep
		// their old materials.
		if(numberMats != null && numberMats.Length >= 10)
		{
			SetDigit(number1, count % 10);
			SetDigit(number10, (count / 10) % 10);
		}
		
		SetVisible(true);
		if(number10 != null && number10.renderer != null)
			number10.renderer.enabled = count >= 10;
	}
	
	void Update()
	{
		if(timeLeft <= 0.0f)
			return;
		
		timeLeft -= Time.deltaTime;
		if(timeLeft <= 0.0f)
			SetVisible(false);
	}
	
	void SetDigit(GameObject digit, int n)
	{
		if(digit != null && digit.renderer != null)
			digit.renderer.material = numberMats[n];
	}
	
	void SetVisible(bool visible)
	{
		if(number1 != null && number1.renderer != null)
			number1.renderer.enabled = visible;
		if(number10 != null && number10.renderer != null)
			number10.renderer.enabled = visible;
	}
}
