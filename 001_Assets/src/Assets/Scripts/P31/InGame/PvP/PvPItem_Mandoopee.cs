/*
 * A piece the player can fling away. After a random delay of up to a second it pops in at a random
 * scale between 4 and 8. Once enabled, a press on it drags it in world space, clamped to x within
 * ±6 and y within ±10. On release, the average speed is the straight distance from the press point
 * to the last point divided by the hold time. At 40 or more the piece flies off along that
 * velocity and sets Done, which the controller reads. Otherwise it stays and can be grabbed again.
 */
using UnityEngine;
using System.Collections;

public class PvPItem_Mandoopee : MonoBehaviour
{
    private bool _enable = false;
    private Transform _trans;
    private Vector3 _mouseDownPos;
    private float _duration;
    public bool Done = false;

    private Vector3 _prevDownPos, _lastDownPos;
    private bool _mouseDowned = false;
    /// <summary>
    /// The threshold is in world units per second.
    /// </summary>
    private readonly float _kMinVelocity = 40f;

    void Awake()
    {
        _trans = transform;
        _trans.localScale = Vector3.zero;
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(Random.Range(0f, 1f));
        StartCoroutine(Co_Appear());
    }

    IEnumerator Co_Appear()
    {
        float time = 0f;
        Vector3 scale = new Vector3(Random.Range(4f, 8f), Random.Range(4f, 8f), 1f);
        while (time < 1f)
        {
            _trans.localScale = scale * Calculate.Inst.easeInOutExpo(0f, 1f, time);
            time += Time.smoothDeltaTime * 3f;
            yield return null;
        }
        _trans.localScale = scale;
        // Input is ignored until the grow-in has finished.
        _enable = true;
    }

    IEnumerator Co_Disappear(Vector3 velocity)
    {
        Done = true;
        collider.enabled = false;

        float time = 0f;
        Vector3 start = _trans.position;
        while (time < 1f)
        {
            // Each frame, the piece moves a smoothDeltaTime fraction of the remaining way toward
            // start plus velocity for about a second, so it covers roughly 63% of that offset and
            // slows down as it goes.
            _trans.position = Vector3.Lerp(_trans.position, start + velocity, Time.smoothDeltaTime);
            time += Time.smoothDeltaTime;
            yield return null;
        }
        renderer.enabled = false;
    }

    void Update()
    {
        if(!_enable)
        {
            return;
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (!_mouseDowned)
            {
                return;
            }
            Debug.Log("Dis : " + (Vector3.Distance(_mouseDownPos, _lastDownPos) / _duration));
            // For example, a drag of 2 units held for 0.1 s gives 20, which is under 40. The drag
            // is then cleared and the piece stays.
            if (Vector3.Distance(_mouseDownPos, _lastDownPos) / _duration < _kMinVelocity)
            {
                _mouseDowned = false;
                // Resetting the duration means the next drag is timed from zero.
                _duration = 0f;
                return;
            }
            else if (Vector3.Distance(_mouseDownPos, _lastDownPos) / _duration >= _kMinVelocity)
            {
                _enable = false;
                StartCoroutine(Co_Disappear((_lastDownPos - _mouseDownPos) / _duration));
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            #region Ray Cast
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 10000, 1 << LayerMask.NameToLayer("UI") | 1 << LayerMask.NameToLayer("IngameUI")))
            {
                if (hit.transform == _trans)
                {
                    _mouseDowned = true;
                    // The start point and the previous point are both set here, so the movement
                    // that follows is relative to where the piece was grabbed.
                    _prevDownPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    _mouseDownPos = _prevDownPos;
                }
            }
            #endregion
        }

        if (_mouseDowned)
        {
            // Hold time adds up deltaTime over every held frame, including the frame of the press.
            _duration += Time.deltaTime;
            _lastDownPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Moving by the pointer's change keeps the grab offset, and the clamp then keeps the
            // piece inside the play area.
            _trans.position += _lastDownPos - _prevDownPos;
            _trans.position = new Vector3(Mathf.Clamp(_trans.position.x, -6f, 6f),
                                            Mathf.Clamp(_trans.position.y, -10f, 10f),
                                            _trans.position.z);
            _prevDownPos = _lastDownPos;
        }
        
    }
}
