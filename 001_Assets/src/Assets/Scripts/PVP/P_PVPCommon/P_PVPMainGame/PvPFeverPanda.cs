/*
 * Drives a fever sprite hung from a pivot. Setting IsOn true shows it, bounces it down and then
 * loops a sway-and-squash dance around the pivot. Setting it false stops the dance, bounces it up
 * and hides it. Awake measures the pivot-to-sprite distance and derives the swing angle from it,
 * so both transforms must be placed beforehand. The dance phase is kept in a static field, so a
 * dance started on any instance resumes from the phase last written by any instance.
 */
using UnityEngine;
using System.Collections;

public class PvPFeverPanda : MonoBehaviour
{
	[SerializeField] private Transform _fever;
	[SerializeField] private Transform _pivot;
	
	private Vector3 _initPos;
	private Vector3 _initScale;
	private float _angle;
	private float _distance;
	private Transform _trans;
	
	/// <summary>
	/// Horizontal swing either side of the pivot.
	/// </summary>
	private float _movement = 0.3f;	

	private bool _isOn = true;
	
    private float _kFallSpeed = 1.0f;
	
	private float _xEndScale = 1.6f;
	private float _yEndScale = 2.5f;
	
	private static float _time = 0;
	
	public Vector3 Pos
	{
		get
		{
			return _trans.localPosition;
		}
		set
		{
			_trans.localPosition = value;
		}
	}
	
	public bool IsOn
	{
		get
		{
			return _isOn;
		}
		set
		{
			// Setting the current value is ignored, so the coroutines are not restarted.
			if(_isOn == value) return;
			
			_isOn = value;
			if(value)
				StartCoroutine("Co_On");
			else
				StartCoroutine("Co_Off");
		}
	}
	
	public bool Enable
	{
		set
		{
			_fever.renderer.enabled = value;
		}
	}
	
	private void Awake()
	{
		_trans 				= transform;
		_initPos 			= _fever.position;
		_initScale 			= _fever.localScale;
		_distance 			= Vector3.Distance(_pivot.position, _fever.position);
		// Gives asin(_movement/_distance), the tilt at full swing. For example, a distance of 3
		// gives 90-84.26=5.74 degrees. If the distance is below 0.3, Acos receives a ratio above 1
		// and returns NaN.
		_angle 				= 90 - Mathf.Acos(_movement / _distance) * Mathf.Rad2Deg;
	}
	
	private IEnumerator Co_Off()
	{
		StopCoroutine("Co_Dance");
		float time = 0;
		while(time < _kFallSpeed)
		{
			_fever.localPosition = new Vector3(_fever.localPosition.x, Calculate.Inst.easeOutBounce(0, _initPos.y + 3, time/_kFallSpeed), _fever.localPosition.z);
			time += Time.smoothDeltaTime;
			yield return null;
		}
		// The loop ends short of ratio 1, so the end height is set exactly before hiding.
		_fever.localPosition = new Vector3(_fever.localPosition.x, _initPos.y + 3, _fever.localPosition.z);
		_fever.renderer.enabled = false;
	}
	
	private IEnumerator Co_On()
	{
		_fever.renderer.enabled = true;
		// The dance starts only after the drop has finished.
		yield return StartCoroutine(Co_Falldown());
		StartCoroutine("Co_Dance");
	}
	
	private IEnumerator Co_Falldown()
	{
		float time = 0;
		while(time < _kFallSpeed)
		{
			_fever.localPosition = new Vector3(_fever.localPosition.x, Calculate.Inst.easeOutBounce(_initPos.y + 3, 0, time/_kFallSpeed), _fever.localPosition.z);
			time += Time.smoothDeltaTime;
			yield return null;
		}
		_fever.localPosition = new Vector3(_fever.localPosition.x, 0, _fever.localPosition.z);
	}
	
	private IEnumerator Co_FeverDance()
	{
		float time = _time;
		float yScale = 0;
		float xScale = 0;
		while(true)
		{
			float ratio;
			if(time % 4 < 1)
			{
				ratio = time % 4;
				yScale = Mathf.Lerp(_yEndScale, _initScale.y, ratio);
				xScale = Mathf.Lerp(_initScale.x, _xEndScale, ratio);
				time += Time.smoothDeltaTime * 6;
			}
			else if(time % 4 < 2)
			{
				ratio = time % 4 - 1;
				yScale = Mathf.Lerp(_initScale.y, _yEndScale, ratio);
				xScale = Mathf.Lerp(_xEndScale, _initScale.x, ratio);
				time += Time.smoothDeltaTime * 4;
			}
			else if(time % 4 < 3)
			{
				ratio = time % 4 - 2;
				yScale = Mathf.Lerp(_yEndScale, _initScale.y, ratio);
				xScale = Mathf.Lerp(_initScale.x, _xEndScale, ratio);
				time += Time.smoothDeltaTime * 6;
			}
			else if(time % 4 < 4)
			{
				ratio = time % 4 - 3;
				yScale = Mathf.Lerp(_initScale.y, _yEndScale, ratio);
				xScale = Mathf.Lerp(_xEndScale, _initScale.x, ratio);
				time += Time.smoothDeltaTime * 4;
			}
			
			_fever.localScale = new Vector3(xScale, yScale, _initScale.z);
			_time = time;
			yield return null;
		}
	}
	
	private IEnumerator Co_Dance()
	{
		float time = _time;
		float xPos = 0;
		float yPos = 0;
		float angle = 0;
		float yScale = 0;
		float xScale = 0;
		while(true)
		{
			float ratio;
			// Four one-unit phases of time%4: swing right, return, swing left, return. Outward
			// phases advance at 3x and returns at 2x, so one cycle takes about 1/3+1/2+1/3+1/2=5/3
			// s. The height follows a circle of radius _distance, for example sqrt(9-0.09)≈2.985
			// at full swing with distance 3, with a dip of up to 0.13 near the centre.
			if(time % 4 < 1)
			{
				ratio = time % 4;
				xPos = Mathf.Lerp(0, _movement, ratio);
				yPos = Mathf.Sqrt(_distance * _distance - xPos * xPos) + Mathf.Lerp(-0.13f, 0, ratio);
				angle = -Mathf.Lerp(0, _angle, ratio);	
				yScale = Mathf.Lerp(_yEndScale, _initScale.y, ratio);
				xScale = Mathf.Lerp(_initScale.x, _xEndScale, ratio);
				time += Time.smoothDeltaTime * 3;
			}
			else if(time % 4 < 2)
			{
				ratio = time % 4 - 1;
				xPos = Mathf.Lerp(_movement, 0, ratio);
				yPos = Mathf.Sqrt(_distance * _distance - xPos * xPos) + Mathf.Lerp(0, -0.13f, ratio);
				angle = -Mathf.Lerp(_angle, 0, ratio);				
				yScale = Mathf.Lerp(_initScale.y, _yEndScale, ratio);
				xScale = Mathf.Lerp(_xEndScale, _initScale.x, ratio);	
				time += Time.smoothDeltaTime * 2;
			}
			else if(time % 4 < 3)
			{
				ratio = time % 4 - 2;
				xPos = -Mathf.Lerp(0, _movement, ratio);
				yPos = Mathf.Sqrt(_distance * _distance - xPos * xPos) + Mathf.Lerp(-0.13f, 0, ratio);
				angle = Mathf.Lerp(0, _angle, ratio);				
				yScale = Mathf.Lerp(_yEndScale, _initScale.y, ratio);
				xScale = Mathf.Lerp(_initScale.x, _xEndScale, ratio);	
				time += Time.smoothDeltaTime * 3;
			}
			else if(time % 4 < 4)
			{
				ratio = time % 4 - 3;
				xPos = -Mathf.Lerp(_movement, 0, ratio);
				yPos = Mathf.Sqrt(_distance * _distance - xPos * xPos) + Mathf.Lerp(0, -0.13f, ratio);
				angle = Mathf.Lerp(_angle, 0, ratio);
				yScale = Mathf.Lerp(_initScale.y, _yEndScale, ratio);
				xScale = Mathf.Lerp(_xEndScale, _initScale.x, ratio);					time += Time.smoothDeltaTime * 2;
			}				
			
			// Placed in world space relative to the pivot, keeping the z captured in Awake.
			_fever.position = new Vector3(_pivot.position.x + xPos, _pivot.position.y + yPos, _initPos.z);
			_fever.localScale = new Vector3(xScale, yScale, _initScale.z);
			// The angle is negative while swinging right and positive while swinging left.
			_fever.eulerAngles = Vector3.forward * angle;
			_time = time;
			yield return null;
		}
	}
}
