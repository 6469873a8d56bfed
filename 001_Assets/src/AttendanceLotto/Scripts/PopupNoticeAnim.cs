/*
 * Pops a transform in by scaling it from zero to the scale it had at Awake, following m_AnimCurve
 * over m_EndTime; StartAgain replays the effect.
 */
using UnityEngine;
using System.Collections;

public class PopupNoticeAnim : MonoBehaviour 
{
	public Transform m_Transform = null;
	public AnimationCurve m_AnimCurve = null;
	
	Vector3 m_StartScale;
	Vector3 m_EndScale;
	
	public float m_EndTime		= 0.2f;
	public float m_WaitTime		= 0.2f;
	
	void Awake()
	{
		if(m_Transform == null)
		{
			m_Transform = transform;			
		}
		// The authored scale is captured before StartAgain zeroes it, and it becomes the target.
		m_EndScale = m_Transform.localScale;
	}
	
	void Start()
	{
		StartAgain();
	}
	
	IEnumerator Co_Anim()
	{
		float time = 0.0f;
		float mult = 1.0f/m_EndTime;
		while(time < m_EndTime)
		{			
			float animValue = m_AnimCurve.Evaluate(time*mult);
			m_Transform.localScale = Lerp(m_StartScale, m_EndScale, animValue);			

			// Time moves by a fixed 0.015 per frame, not by real time, so 0.2 s takes about 14
			// frames whatever the frame rate.
			time += 0.015f;
			yield return null;
		}
		m_Transform.localScale = m_EndScale;
		yield return null;
	}
	
	Vector3 Lerp(Vector3 start, Vector3 end, float ratio)
	{
		return (start * (1.0f - ratio)) + (end * ratio);
	}
	
	
	public void StartAgain()
	{
		m_Transform.localScale = m_StartScale = Vector3.zero;
		
		StartCoroutine("Co_Anim");
	}
	
}
