/*
 * Fires a stone that starts one unit above start and eases toward end with easeInExpo, bouncing
 * its scale in during the first half of the flight. It then tumbles outward for about a second
 * along the _onHitY curve and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class PvPItem_Stone : MonoBehaviour
{
    [SerializeField]
    private AnimationCurve _onHitY;
    private Transform _trans;
    private Vector3 _start, _end;

    void Awake()
    {
        _trans = transform;
    }

    public void Shot(Vector3 start, Vector3 end)
    {
        _start = start + Vector3.up;
        _end = end;
        StartCoroutine(Co_Shot());
    }

    IEnumerator Co_Shot()
    {
        Vector3 scale = _trans.localScale;
        float time = 0f;
        while (time < 1f)
        {
            if (time < 1f)
            {
                if (time < 0.5f)
                {
                    _trans.localScale = scale * Calculate.Inst.easeOutBounce(0f, 1f, time * 2f);
                }
                else
                {
                    _trans.localScale = scale;
                }
                _trans.position = new Vector3(Calculate.Inst.easeInExpo(_start.x, _end.x, time),
                                                Calculate.Inst.easeInExpo(_start.y, _end.y, time),
                                                _start.z - 2f);
            }
            // At 1.5 times speed the flight lasts about 0.67 s. The scale bounce uses time × 2, so
            // it finishes by about 0.33 s.
            time += Time.smoothDeltaTime * 1.5f;
            yield return null;
        }

        // The loop stops before time reaches exactly 1, so the stone is snapped onto the end
        // point.
        _trans.position = new Vector3(_end.x, _end.y, _start.z - 2f);

        time = 0f;
        // After the hit, the stone drifts 2 units away from x = 0, rises by twice the curve value
        // and spins at 200 degrees per second.
        int direction = _end.x < 0f ? -1 : 1;
        while (time < 1f)
        {
            _trans.position = new Vector3(_end.x + direction * time * 2f,
                                            _end.y + _onHitY.Evaluate(time) * 2f,
                                            _start.z - 2f);
            _trans.Rotate(Vector3.forward * -direction * Time.smoothDeltaTime * 200f);
            time += Time.smoothDeltaTime;
            yield return null;
        }

        Destroy(gameObject);
    }
}
