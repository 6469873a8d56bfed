/*
 * Animates two transforms into place when ShowAnim is called, then swings them back and forth
 * without end. Awake records their designed scales as targets and collapses them before they are
 * shown. The coroutine eases position and scale over one second, then switches to a rotation loop
 * that runs until the object is disabled or destroyed.
 */
using UnityEngine;
using System.Collections;

public class WinAim : MonoBehaviour
{
	public Transform	Left;
	public Transform	Right;
	
	private readonly	float		_kAnimTime			= 1f;
	
	private readonly	Vector3		_kDestLeftPos		= new Vector3( -3.8f, 3f, 1f);
	private readonly	Vector3		_kDestRightPos		= new Vector3( 4.5f, 3f, 1f);
	
	private Vector3					_kDestLeftScale;
	private Vector3					_kDestRightScale;
	
	private readonly	float		_kRotAngle			= 20f;
	
	void Awake()
	{
		_kDestLeftScale		= Left.localScale;
		_kDestRightScale	= Right.localScale;
		
		Left.localPosition	= new Vector3( -3f, 2f, -0.1f);
		Right.localPosition	= new Vector3(  3.7f, 2f, -0.1f);
		// Scale (0,0,1) hides both in x and y while keeping z, so they grow from nothing.
		Right.localScale	= Left.localScale = Vector3.forward;
	}
	
	public void ShowAnim()
	{
		StartCoroutine( Co_StartAnim());
	}
	
	private IEnumerator Co_StartAnim()
	{
		float time	= 0f;
		while( time < _kAnimTime)
		{
			// Lerping from the current position with a rising factor moves fast at first and then
			// slows near the target.
			Left.localPosition	= Vector3.Lerp( Left.localPosition, _kDestLeftPos, time / _kAnimTime);
			Right.localPosition	= Vector3.Lerp( Right.localPosition, _kDestRightPos, time / _kAnimTime);
			Left.localScale 	= _kDestLeftScale * Calculate.Inst.easeInOutBack( 0f, 1f, time / _kAnimTime);
			Right.localScale	= _kDestRightScale * Calculate.Inst.easeInOutBack( 0f, 1f,  time / _kAnimTime);
			time += Time.smoothDeltaTime;
			yield return null;
		}
		
		time				= 1f;
		bool	pingpong	= false;
		
		while( true)
		{
			Left.localRotation	= Quaternion.Euler( Vector3.forward * Calculate.Inst.easeOutBack( _kRotAngle, -_kRotAngle, time));
			Right.localRotation	= Quaternion.Euler( Vector3.forward * Calculate.Inst.easeOutBack( -_kRotAngle , _kRotAngle, time));
			
			// time bounces between 0 and 1, counting down from 1 to 0 and then back up, so each
			// sweep lasts about one second.
			if( time >= 1f)
			{ pingpong	= false;}
			else if( time <= 0f)
			{ pingpong	= true;}
			
			time += pingpong ? Time.smoothDeltaTime : -Time.smoothDeltaTime;
			yield return null;
		}
	}
}
