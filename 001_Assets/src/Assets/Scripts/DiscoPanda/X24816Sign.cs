using UnityEngine;

/// <summary>
/// 점수판 옆의 x2, x4, x8, x16 ... 배수 표시. SetFrame(음수) 이면 숨기고, 0 이상이면 보입니다.
/// 보일 때 frame 만큼 커졌다가 줄어듭니다.
/// </summary>
public class X24816Sign : MonoBehaviour
{
	public float frame = -1.0f;
	public float pulseScale = 0.3f;
	
	private Vector3 defaultScale;
	private bool scaleSaved = false;
	
	public void SetFrame(float newFrame)
	{
		if(!scaleSaved)
		{
			defaultScale = transform.localScale;
			scaleSaved = true;
		}
		
		frame = newFrame;
		
		if(renderer != null)
			renderer.enabled = frame >= 0.0f;
		
		transform.localScale = defaultScale * (1.0f + pulseScale * Mathf.Max(0.0f, frame));
	}
	
	void Update()
	{
		if(frame <= 0.0f)
			return;
		
		frame = Mathf.Max(0.0f, frame - Time.deltaTime * 4.0f);
		transform.localScale = defaultScale * (1.0f + pulseScale * frame);
	}
}
