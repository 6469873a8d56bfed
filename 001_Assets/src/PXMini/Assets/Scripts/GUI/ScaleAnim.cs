/*
 * Scales a transform from its starting scale to that scale times ScaleMultValue along an animation
 * curve over m_EndTime seconds, after waiting m_WaitTime, once or in an endless loop.
 */
using UnityEngine;
using System.Collections;
 
public class ScaleAnim : MonoBehaviour 
{
    public		Transform	m_Transform;
	public		AnimationCurve m_AnimCurve;
    
	public		float		m_EndTime = 0.2f;
	public float m_WaitTime = 0.2f;
	
	public		bool		Loop;
	
	private		Vector3		m_StartScale;
	private		Vector3		m_EndScale;
    
	public float ScaleMultValue = 1.1f;
	
	// Use this for initialization
	
	void	Awake()
	{
		if (m_Transform == null)
		{
			m_Transform = transform;
		}
	}
	
	public void Start () 
	{	
		// Both scales come from the scale when Start runs; for example, (1,1,1) with 1.1 ends at
		// (1.1,1.1,1.1).
		m_EndScale = m_Transform.localScale * ScaleMultValue;
		m_StartScale = m_Transform.localScale;
		
		if (Loop)
		{
			StartCoroutine("Co_LoopAnim");
		}
		else
		{
			StartCoroutine("Co_Anim");
		}
	}
	
	IEnumerator Co_LoopAnim()
	{
		// buffer
		yield return new WaitForSeconds(m_WaitTime);
		
		float			time	= 0.0f;
		float 			mult	= 1.0f / m_EndTime;
		
		while (true)
		{
			// Past m_EndTime the curve input exceeds 1, so the loop's repeat follows the curve's
			// wrap mode.
			float animValue = m_AnimCurve.Evaluate(time * mult);
			m_Transform.localScale = Lerp(m_StartScale, m_EndScale, animValue);
			
			time += Time.deltaTime;
			
			yield return null;
		}
	}
	
	IEnumerator Co_Anim () 
    {		
		// buffer
		yield return new WaitForSeconds(m_WaitTime);
		
		float			time	= 0.0f;
		float 			mult	= 1.0f / m_EndTime;
		
		while (time < m_EndTime)
		{
			float animValue = m_AnimCurve.Evaluate(time * mult);
			m_Transform.localScale = Lerp(m_StartScale, m_EndScale, animValue);
			
			time += Time.deltaTime;
			
			yield return null;
		}
		
		// The final scale uses the curve's value at 1 rather than m_EndScale, so a curve ending at
		// 0 returns to the start scale.
		float animValue2 = m_AnimCurve.Evaluate(1.0f);
		m_Transform.localScale = Lerp(m_StartScale, m_EndScale, animValue2);
		
		yield return null;
	}
	
	private Vector3 Lerp(Vector3 start, Vector3 end, float ratio)
	{
		return (start * (1.0f - ratio) + end * ratio);
	}
}
