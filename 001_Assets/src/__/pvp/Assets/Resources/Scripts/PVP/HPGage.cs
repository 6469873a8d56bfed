/*
 * An HP gauge built on BarControll that clamps its value, animates the bar toward it, tints the
 * bar from yellow-green through yellow to red as it empties and pulses it when low. Setting Value
 * clamps it, shows the numbers in develop mode and toggles the heartbeat coroutine below 10%.
 * Update eases the shown _currentValue toward Value and redraws through SetBarImmidiate, which
 * sets the material color. Plus spawns four _plus effects half a second apart while _plusBar shows
 * the current fill.
 */
using UnityEngine;
using System.Collections;

public class HPGage : BarControll {   
    [SerializeField]
    private PvPPlus _plus;
    [SerializeField]
    private Renderer _plusBar;
    public zneGifAnimation Picture;
    public TextMesh Name;

    private Transform _trans;
    private Vector3 _initScale;

    [SerializeField]
    private TextMesh ForDev;

    public override float Value
    {
        get { return base.Value;  }
        // Example with _min 0 and _max 100: 120 stores 100, -5 stores 0, and 8 gives a ValueRate
        // of 0.08, which starts the heartbeat.
        set { base.Value =  value < _min ? _min : value > _max ? _max : value;

        if (DiscoPandaGamePlatform.developMode)
        {
            ForDev.text = Value +"/" + _max;
        }

        if (ValueRate < 0.1f)
        {
            OnHearBeat = true;
        }
        else
        {
            OnHearBeat = false;
        }
        }
    }

    public float ValueRate
    {
        // Divides by _max alone, so it matches the bar's fill ratio only when _min is 0.
        get { return Value / _max; }       
    }    

    protected override void Awake()
    {
        if (!DiscoPandaGamePlatform.developMode)
        {
            ForDev.renderer.enabled = false;
        }
        else
        {
            ForDev.renderer.enabled = true;
        }
        _trans = _bar.transform;
        _initScale = _trans.localScale;
        // The bar is set full before base.Awake runs.
        SetBarImmidiate(1);
        base.Awake();
    }

    public void SetMax(float max)
    {
        // _max is assigned first and Value then goes through the setter, so the gauge refills to
        // the new maximum and the heartbeat stops.
        Value = _max = max;
    }

    public void Plus()
    {
        StartCoroutine(Co_Plus());
    }

    IEnumerator Co_Plus()
    {
        // The plus bar shows the fill at the start and goes back to 0 after the fourth effect,
        // about 1.5 seconds later.
        _plusBar.material.SetFloat("_Energy", (Value - _min)/(_max-_min));
        Instantiate(_plus, _trans.position + Vector3.back, Quaternion.identity);
        yield return new WaitForSeconds(0.5f);
        Instantiate(_plus, _trans.position + Vector3.back, Quaternion.identity);
        yield return new WaitForSeconds(0.5f);
        Instantiate(_plus, _trans.position + Vector3.back, Quaternion.identity);
        yield return new WaitForSeconds(0.5f);
        Instantiate(_plus, _trans.position + Vector3.back, Quaternion.identity);
        _plusBar.material.SetFloat("_Energy", 0);
    }

    protected override void Update()
    {
        if (_currentValue != Value)
        {            
                _currentValue = Mathf.Lerp(_currentValue, Value, Time.smoothDeltaTime* _animSpeed);

                // Snaps once the eased value rounds to the target's integer part: for a target of
                // 50 and a current value of 49.6, (int)50.1 is 50, so it jumps to 50.
                if ((int)(_currentValue + 0.5f) == (int)(Value))
                {
                    _currentValue = Value;
                }
                
                SetBarImmidiate((_currentValue - _min) / (_max - _min));               
        }
    }

    protected override void SetBarImmidiate(float v)
    {
        // The drawn fill never goes below 0.04, but the color below is computed from the unclamped
        // v.
        base.SetBarImmidiate(v < 0.04f ? 0.04f : v);
        float r = 0.65882355f;
        float g = 1.0f;
        float b = 0;
        
        if (v >= 0.5f)
        {
            // At v 1 this gives r of about 0.66 and at v 0.5 about 0.99, so the tint turns yellow
            // by the halfway point; below half, g falls as 2*v down to pure red at 0.
            r = 0.32941177f + 84/(255.0f * v);   
            g = 1.0f;
        }
        else
        {
            r = 1.0f;
            b = 0;
            g = 2*v;
        }
        _bar.material.SetColor("_Color", new Color(r, g, b, 1));        
    }

    bool _onHeartBeat;
    bool OnHearBeat
    {
        get{return _onHeartBeat;}
        set
        {
            // Only a change of state starts or stops the coroutine, so repeated low values do not
            // stack heartbeats.
            if (_onHeartBeat != value)
            {
                _onHeartBeat = value;
                if (value)
                {
                    // It is started by name because StopCoroutine with a string stops only
                    // coroutines started through that same name.
                    StartCoroutine("Co_HeartBeat");                    
                }
                else
                {
                    StopCoroutine("Co_HeartBeat");                                        
                }
            }
        }
    }

    IEnumerator Co_HeartBeat()
    {
        float time = 1.0f;
        bool pingpong = false;
        while(true)
        {
            // Alpha is 1 - 0.9*time, so it swings between about 0.1 at time 1 and 1 at time 0,
            // while the current RGB is kept.
            _bar.material.SetColor("_Color", new Color(_bar.material.color.r, _bar.material.color.g, _bar.material.color.b, 1 - 0.9f * time));            
            if(time > 1.0f)
            {
                pingpong = false;
            }
            else if (time < 0.0f)
            {
                pingpong = true;
            }
            
            if(pingpong)
            { 
                time += Time.smoothDeltaTime;
            }
            else
            {
                time -= Time.smoothDeltaTime;
            }
            yield return null;
        }
    }
}
