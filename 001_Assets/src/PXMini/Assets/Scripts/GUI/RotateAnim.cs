/*
 * Rotates a transform's Euler angles from m_StartRotate to m_EndRotate along an animation curve
 * over m_EndTime seconds, once after a 0.2 second pause or in an endless loop.
 */
using UnityEngine;
using System.Collections;
 
public class RotateAnim : MonoBehaviour 
{
	public Transform	m_Transform;
	public AnimationCurve m_AnimCurve;
	
	public Vector3		m_StartRotate;
	public Vector3		m_EndRotate;
	
	public float		m_EndTime = 0.2f;
	
	public bool			Loop;
	
	// Use this for initialization
	
	void	Awake()
	{
		if (m_Transform == null)
		{
			m_Transform = transform;
		}
	}
	
	void Start () 
	{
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
		float			time	= 0.0f;
		float 			mult	= 1.0f / m_EndTime;
		
		while (true)
		{
			// Past m_EndTime the curve input exceeds 1, so what follows depends on the curve's
			// wrap mode.
			float animValue = m_AnimCurve.Evaluate(time * mult);
			m_Transform.localEulerAngles = Lerp(m_StartRotate, m_EndRotate, animValue);
			
			time += Time.deltaTime;
			
			yield return null;
		}
	}
	
	IEnumerator Co_Anim () 
    {		
		// buffer
		yield return new WaitForSeconds(0.2f);
		
		float			time	= 0.0f;
		float 			mult	= 1.0f / m_EndTime;
		
		while (time < m_EndTime)
		{
			float animValue = m_AnimCurve.Evaluate(time * mult);
			m_Transform.localEulerAngles = Lerp(m_StartRotate, m_EndRotate, animValue);
			
			time += Time.deltaTime;
			
			yield return null;
		}
		
		// Sets the exact end angles so the last frame's time step can't leave the rotation short.
		m_Transform.localEulerAngles = m_EndRotate;
		
		yield return null;
	}
	
	private Vector3 Lerp(Vector3 start, Vector3 end, float ratio)
	{
		// Blends each angle on its own, so 350 to 10 turns through 180 rather than the short way.
		return (start * (1.0f - ratio) + end * ratio);
	}
}
