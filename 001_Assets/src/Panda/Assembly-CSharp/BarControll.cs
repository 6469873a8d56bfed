/*
 * A generic animated bar. Value is the target, and each frame _currentValue eases toward it by
 * Mathf.Lerp scaled by _animSpeed. The normalised fill (current − _min)/(_max − _min) is written
 * to the bar material's _Energy float.
 */
using ZalreLia;
using UnityEngine;
public class BarControll : MonoBehaviour
{
	[SerializeField]
	protected float _min;

	[SerializeField]
	protected float _max = 100f;

	[SerializeField]
	protected float _animSpeed = 5f;

	[SerializeField]
	protected Renderer _bar;

	protected float _currentValue;

	private float _value;

	public virtual float Value
	{
		get
		{
			return _value;
		}
		set
		{
			_value = value;
		}
	}

	protected virtual void Awake()
	{
		_currentValue = Value;
	}

	protected virtual void Update()
	{
		if (_currentValue != Value)
		{
			_currentValue = Mathf.Lerp(_currentValue, Value, Time.smoothDeltaTime * _animSpeed);
			// With _min 0 and _max 100, a current value of 25 writes 0.25.
			SetBarImmidiate((_currentValue - _min) / (_max - _min));
		}
	}

	protected virtual void SetBarImmidiate(float v)
	{
		_bar.material.SetFloat("_Energy", v);
	}
}
