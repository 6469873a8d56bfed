/*
 * Shows progress toward a target number of perfects as "count/target" text, plus perfect, missed
 * and success signs switched by renderer. The perfect and missed signs replace each other, and
 * Update hides both after showTime. The success sign stays on once shown. The counter grows only
 * when ShowPerfectSign gets counted true, and the text caps it at the target, so 7 perfects
 * against a target of 5 read 5/5.
 */
using UnityEngine;

/// <summary>
/// 미니게임(피버 도전)에서 목표 퍼펙트 수와 지금까지의 퍼펙트 수를 보여줍니다.
/// </summary>
public class PerfectTargetCount : MonoBehaviour
{
	public TextMesh countText;
	public GameObject perfectSign;
	public GameObject missedSign;
	public GameObject successSign;
	
	public float showTime = 1.0f;
	
	public int perfectCounter;
	public int targetPerfectCount;
	
	private float timeLeft;
	
	void Awake()
	{
		perfectCounter = 0;
		SetVisible(perfectSign, false);
		SetVisible(missedSign, false);
		SetVisible(successSign, false);
	}
	
	void Update()
	{
		if(timeLeft <= 0.0f)
			return;
		
		timeLeft -= Time.deltaTime;
		if(timeLeft <= 0.0f)
		{
			SetVisible(perfectSign, false);
			SetVisible(missedSign, false);
		}
	}
	
	public void SetTargetPerfectCount(int target)
	{
		targetPerfectCount = target;
		ShowCount();
	}
	
	/// <summary>
	/// 퍼펙트가 났다. counted 이면 목표 수에 더한다.
	/// </summary>
	public void ShowPerfectSign(bool counted)
	{
		if(counted)
			perfectCounter++;
		
		ShowCount();
		SetVisible(missedSign, false);
		SetVisible(perfectSign, true);
		timeLeft = showTime;
	}
	
	public void ShowMissedSign()
	{
		SetVisible(perfectSign, false);
		SetVisible(missedSign, true);
		timeLeft = showTime;
	}
	
	public void ShowSuccessSign()
	{
		SetVisible(successSign, true);
	}
	
	void ShowCount()
	{
		if(countText != null)
			countText.text = string.Empty + Mathf.Min(perfectCounter, targetPerfectCount) + "/" + targetPerfectCount;
	}
	
	void SetVisible(GameObject sign, bool visible)
	{
		if(sign != null && sign.renderer != null)
			sign.renderer.enabled = visible;
	}
}
