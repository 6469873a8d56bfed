/*
 * A rising background ball that sets itself up and starts animating in Awake. Its size (0.8–1.2×),
 * start phase, rise speed of 4–5 units per second and x, y placement are all random.
 */
using UnityEngine;
using System.Collections;

public class PvPFeverBall : MonoBehaviour {
	public float EffectTime = 0f;
	
	[SerializeField] private AnimationCurve _xCuve;
	private Transform _trans;
	private Vector3 _scale;
	private float _velocity = 0f;
	private float _randStart = 0f;
	private float _xPivot = 0f;

	void Awake() {
		EffectTime = 100f;
		_trans = transform;
	
		_scale = _trans.localScale;
		_scale *= Random.Range(0.8f, 1.2f);

		_randStart = Random.Range(0f, 1f);
		_velocity = Random.Range(4f, 5f);
		_trans.localScale = Vector3.zero;

		_xPivot = Random.Range(-50f, 50f) + _xCuve.Evaluate(_randStart);
		// A random spread of ±50 plus the curve value, divided by 10, gives x of about ±5.
		_xPivot /= 10f;
		_trans.localPosition = new Vector3(_xPivot, Random.Range(-7f, 0f), -5.2f);

		Show();
	}
	
	public void Show() {
		StartCoroutine(Co_Effect());
	}
	
	IEnumerator Co_Effect() {
		float _time = 0f;
		while(_time < EffectTime) {
			// Bounces in to full scale over the first 0.5 s.
			if(_time < 0.5f) {
				_trans.localScale = _scale * Calculate.Inst.easeOutBounce(0f, 1f, _time / 0.5f);
			}

			// After 0.3 s the ball rises at _velocity and sways along _xCuve around _xPivot.
			if(_time > 0.3f) {
				_trans.localPosition =
					new Vector3(_xPivot + _xCuve.Evaluate(-0.3f + _time + _randStart),
					            _trans.localPosition.y + Time.smoothDeltaTime * _velocity, _trans.localPosition.z);
			}
			
			_time += Time.smoothDeltaTime;
			yield return null;
		}
	}

	/// <summary>
	/// Stops the animation and removes the object immediately, within the current frame.
	/// </summary>
	public void Destroy() {
		StopAllCoroutines();
		DestroyImmediate(gameObject);
	}
}
