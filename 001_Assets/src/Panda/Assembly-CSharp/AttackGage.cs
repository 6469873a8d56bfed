/*
 * A power gauge built on the base bar that eases its fill toward Value and wraps back to the
 * minimum once the animated value reaches _max, which Awake sets from PVPCONST.MAX_POWER. Each
 * fill update also moves two dot markers, _dot and _dotOn, to a height that matches the fill.
 * Enable turns the bar on or off and picks which dot to show from _onDotAnim. Setting OnDotAnim to
 * true restarts a coroutine that pulses _dotOn's scale while the flag stays set, then shows the
 * plain dot again if the gauge is enabled.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class AttackGage : BarControll
{
    [SerializeField]
    private Transform _dot;

    [SerializeField]
    private Transform _dotOn;

    private Vector3 _initScale;

    private bool _onDotAnim;

    private bool _enable = true;

    public bool Enable
    {
        set
        {
            this._enable = value;
            this._bar.enabled = value;
            // While a pulse is running, the pulsing dot is shown in place of the plain one.
            // Disabling the gauge hides both dots.
            if (value)
            {
                if (this._onDotAnim)
                {
                    this._dot.renderer.enabled = false;
                    this._dotOn.renderer.enabled = true;
                }
                else
                {
                    this._dot.renderer.enabled = true;
                    this._dotOn.renderer.enabled = false;
                }
            }
            else
            {
                this._dot.renderer.enabled = false;
                this._dotOn.renderer.enabled = false;
            }
        }
    }

    protected override void Awake()
    {
        this._dotOn.renderer.enabled = false;
        this._dot.renderer.enabled = true;
        // The scale is captured before any pulsing, so the coroutine always scales from the
        // authored size.
        this._initScale = this._dotOn.localScale;
        this._max = PVPCONST.MAX_POWER;
        // Value is set before base.Awake so that the base copies _min into _currentValue.
        this.Value = this._min;
        base.Awake();
        this.SetBarImmidiate(0f);
    }

    protected override void Update()
    {
        // Once the animated value reaches _max, it wraps to the minimum and Value keeps only the
        // overflow. With a _max of 100, a Value of 130 becomes 30 and the bar refills from 0.
        if (this._currentValue >= this._max)
        {
            this._currentValue = this._min;
            this.Value %= this._max;
            this.SetBarImmidiate(0f);
        }
        else if (this._currentValue != this.Value)
        {
            this._currentValue = Mathf.Lerp(this._currentValue, this.Value, Time.smoothDeltaTime * this._animSpeed);
            // This snaps to the target when rounding the current value matches the truncated
            // target, so the lerp ends. For example, a current value of 49.6 against 50 gives
            // (int)50.1 = 50, so it snaps.
            if ((int)(this._currentValue + 0.5f) == (int)this.Value)
            {
                this._currentValue = this.Value;
            }
            this.SetBarImmidiate((this._currentValue - this._min) / (this._max - this._min));
        }
    }

    protected override void SetBarImmidiate(float v)
    {
        base.SetBarImmidiate(v);
        Transform transform = this._dotOn;
        float num = 0f;
        // A fill of 0..1 maps the dots' local y to -0.5..0.5. x is forced to 0, and z is taken
        // from _dot, so both dots share one position.
        float num2 = -0.5f + v;
        Vector3 localPosition = this._dot.localPosition;
        Vector3 localPosition2 = new Vector3(num, num2, localPosition.z);
        this._dot.localPosition = localPosition2;
        transform.localPosition = localPosition2;
    }

    public bool OnDotAnim
    {
        set
        {
            this._onDotAnim = value;
            if (value)
            {
                // Stopping by name first keeps only one pulse running. Setting the property to
                // false does not stop the coroutine here; its loop exits on the next frame because
                // it sees the flag is cleared.
                base.StopCoroutine("Co_DotAnim");
                base.StartCoroutine("Co_DotAnim");
            }
        }
    }

    private IEnumerator Co_DotAnim()
    {
		if (_enable)
		{
			_dotOn.renderer.enabled = true;
			_dot.renderer.enabled = false;
		}
		float _time = 0f;
		while (_onDotAnim)
		{
			// _time grows by 4 per second, and one cycle spans 2 units, so a pulse lasts about
			// half a second. The scale goes from 1 down to 0.7, then back up to 1.
			float ratio = _time % 2f;
			float scaleFactor;
			if (ratio < 1f)
			{
				scaleFactor = Mathf.Lerp(1f, 0.7f, ratio);
			}
			else
			{
				scaleFactor = Mathf.Lerp(0.7f, 1f, ratio - 1f);
			}
			_dotOn.localScale = _initScale * scaleFactor;
			_time += Time.smoothDeltaTime * 4f;
			yield return null;
		}
		if (_enable)
		{
			_dotOn.renderer.enabled = false;
			_dot.renderer.enabled = true;
		}
	}
}
