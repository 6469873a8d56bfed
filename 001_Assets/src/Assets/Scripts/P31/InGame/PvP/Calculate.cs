/*
 * Lazily created singleton of stateless easing functions. Each function turns end into the span
 * end - start and returns start + span * curve(value). value is not clamped, so inputs outside
 * 0..1 extrapolate. The exception is easeOutElastic, which returns the end points for value <= 0
 * or >= 1. The Back and Elastic curves overshoot even inside the range.
 */
using UnityEngine;

/// <summary>
/// Easing curves for the PvP animations: each returns the value between start and end
/// at the progress value (0 = start, 1 = end).
/// </summary>
public class Calculate
{
	private static Calculate instance = null;

	public static Calculate Inst
	{
		get
		{
			if (instance == null) instance = new Calculate();
			return instance;
		}
	}

	private Calculate() { }

	/// <summary>
	/// Overshoot constant of the Back curves: easeInBack dips below start before rising, and
	/// easeInOutBack scales the constant by 1.525.
	/// </summary>
	private const float BACK = 1.70158f;

	public float easeInExpo(float start, float end, float value)
	{
		end -= start;
		return end * Mathf.Pow(2, 10 * (value - 1)) + start;
	}

	public float easeOutExpo(float start, float end, float value)
	{
		end -= start;
		return end * (-Mathf.Pow(2, -10 * value) + 1) + start;
	}

	public float easeInOutExpo(float start, float end, float value)
	{
		// The range is doubled and split in two. Value 0.25 becomes 0.5 and uses the in-half; 0.75
		// becomes 1.5, then 0.5 in the out-half. Each half covers half the span.
		value /= .5f;
		end -= start;
		if (value < 1) return end * 0.5f * Mathf.Pow(2, 10 * (value - 1)) + start;
		value--;
		return end * 0.5f * (-Mathf.Pow(2, -10 * value) + 2) + start;
	}

	public float easeInBack(float start, float end, float value)
	{
		end -= start;
		return end * value * value * ((BACK + 1) * value - BACK) + start;
	}

	public float easeOutBack(float start, float end, float value)
	{
		end -= start;
		value = value - 1;
		return end * (value * value * ((BACK + 1) * value + BACK) + 1) + start;
	}

	public float easeInOutBack(float start, float end, float value)
	{
		float s = BACK * 1.525f;
		end -= start;
		value /= .5f;
		if (value < 1) return end * 0.5f * (value * value * ((s + 1) * value - s)) + start;
		value -= 2;
		return end * 0.5f * (value * value * ((s + 1) * value + s) + 2) + start;
	}

	public float easeOutBounce(float start, float end, float value)
	{
		end -= start;
		// Four parabolic arcs split at 1/2.75, 2/2.75 and 2.5/2.75. Example: value 0.5 falls in
		// the second arc, shifts by 1.5/2.75 to about -0.045, and gives 7.5625*0.002+0.75 ≈ 0.766
		// of the span.
		if (value < (1 / 2.75f))
		{
			return end * (7.5625f * value * value) + start;
		}
		else if (value < (2 / 2.75f))
		{
			value -= (1.5f / 2.75f);
			return end * (7.5625f * value * value + .75f) + start;
		}
		else if (value < (2.5f / 2.75f))
		{
			value -= (2.25f / 2.75f);
			return end * (7.5625f * value * value + .9375f) + start;
		}
		else
		{
			value -= (2.625f / 2.75f);
			return end * (7.5625f * value * value + .984375f) + start;
		}
	}

	public float easeInBounce(float start, float end, float value)
	{
		end -= start;
		// Mirrors easeOutBounce in both time and value: the result is the span minus the out-curve
		// at 1 - value.
		return end - easeOutBounce(0, end, 1 - value) + start;
	}

	public float easeInOutBounce(float start, float end, float value)
	{
		end -= start;
		if (value < 0.5f) return easeInBounce(0, end, value * 2) * 0.5f + start;
		return easeOutBounce(0, end, value * 2 - 1) * 0.5f + end * 0.5f + start;
	}

	public float easeOutElastic(float start, float end, float value)
	{
		end -= start;
		if (value <= 0) return start;
		if (value >= 1) return end + start;

		float period = 0.3f;
		// With period 0.3, the shift puts the sine at -1 when value is 0, so the curve starts at
		// start. The swing then decays by 2^(-10*value) towards end.
		float shift = period / 4;
		return end * Mathf.Pow(2, -10 * value) * Mathf.Sin((value - shift) * (2 * Mathf.PI) / period) + end + start;
	}
}
