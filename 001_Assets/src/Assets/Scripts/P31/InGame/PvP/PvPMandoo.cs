/*
 * A piece that flies and then disappears. Awake saves its position raised by 2 units and picks a
 * random height factor between 1 and 10. It sets the travel to 6 units toward the centre, or
 * leftward when it starts at x greater than 0, then starts Co_Effect. Over EffectTime, Co_Effect
 * drives x and y from two curves and then destroys the piece.
 */
using UnityEngine;
using System.Collections;

public class PvPMandoo : MonoBehaviour
{
    public float EffectTime;
    [SerializeField]
    private AnimationCurve _starYCurve, _starXCurve;
    private Transform _trans;
    private Vector3 _initPos, _initScale;
    private float _xTerm, _rotRand, _yRand;

    void Awake()
    {
        _trans = transform;
        _initPos = _trans.localPosition + Vector3.up * 2f;
        _initScale = _trans.localScale;
        _yRand = Random.Range(1f, 10f);

        if (_initPos.x > 0f)
        {
            _xTerm = -6f;
        }
        else
        {
            _xTerm = 6f;
        }

        Show();
    }

    public void Show()
    {
        StartCoroutine(Co_Effect());
    }

    IEnumerator Co_Effect()
    {
        float time = 0f;

        while (time < EffectTime)
        {
            // Both curves are sampled at the elapsed fraction; for example, at half of EffectTime
            // they are read at 0.5. The y offset is multiplied by _yRand.
            _trans.localPosition = new Vector3(_initPos.x + _xTerm * _starXCurve.Evaluate(time/EffectTime),
                                                _initPos.y + _starYCurve.Evaluate(time / EffectTime) * _yRand,
                                                _trans.localPosition.z);
            time += Time.smoothDeltaTime;
            yield return null;
        }

        Destroy(gameObject);
    }
}
