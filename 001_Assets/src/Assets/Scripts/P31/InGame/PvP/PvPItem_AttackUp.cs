/*
 * Shows a fire aura. Awake saves the scene scales of the first block fire and of the main fire,
 * collapses every fire to zero and builds a list of block indices. Start launches the main fire
 * and then one block fire per frame in random order. Each fire grows in over about a second and
 * then wobbles along _sin indefinitely. Off stops all of this, shrinks everything with a bounce
 * over about half a second, and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PvPItem_AttackUp : MonoBehaviour
{
    [SerializeField]
    private Transform[] _fires;
    [SerializeField]
    private Transform _fire;
    [SerializeField]
    private AnimationCurve _sin;

    private Vector3 _blockFireScale, _fireScale;
    private List<int> _indexList = new List<int>();

    void Awake()
    {
        Debug.Log(_fires.Length);
        // Every block fire uses the first one's saved scale. When the array is empty, that scale
        // stays zero.
        if (_fires.Length > 0)
        { _blockFireScale = _fires[0].localScale; }
        _fireScale = _fire.localScale;

        foreach (Transform t in _fires)
        {
            t.localScale = Vector3.zero;
        }
        _fire.localScale = Vector3.zero;
        

        for (int i = 0; i < _fires.Length; i++)
        {
            _indexList.Add(i);
        }
    }

    IEnumerator Start()
    {
        StartCoroutine(Co_OnFire());
        while (_indexList.Count != 0)
        {
            // Each step picks a random remaining index and removes it, so every block fire starts
            // exactly once, one per frame, in shuffled order.
            int rand = Random.Range(0, _indexList.Count);
            int index = _indexList[rand];
            StartCoroutine(Co_OnBlock(index));
            _indexList.RemoveAt(rand);
            yield return null;
        }
    }

    public void Off()
    {
        // This also ends Start if it is still launching. Any block fires not yet launched then
        // stay at zero scale during the shrink.
        StopAllCoroutines();
        StartCoroutine(Co_OffAllFire());
    }

    IEnumerator Co_OnBlock(int index)
    {
        float time = 0f;
        while (time < 1f)
        {
            _fires[index].localScale = _blockFireScale * Calculate.Inst.easeOutExpo(0f, 1f, time);
            time += Time.smoothDeltaTime;
            yield return null;
        }
        _fires[index].localScale = _blockFireScale;

        time = 0f;
        while (true)
        {
            // x and y sample the curve half a unit apart, so they swell out of step. Each offset
            // is the curve value times a tenth of the base scale; for example, a curve value of 1
            // gives plus 10%.
            _fires[index].localScale = new Vector3(_blockFireScale.x + _sin.Evaluate(time * 2f) * _blockFireScale.x / 10f,
                                                            _blockFireScale.y + _sin.Evaluate(time * 2f + 0.5f) * _blockFireScale.y / 10f,
                                                            _blockFireScale.z);
            time += Time.smoothDeltaTime;
            yield return null;
        }
    }

    IEnumerator Co_OnFire()
    {
        _fire.localScale = Vector3.zero;
        _fire.renderer.enabled = true;
        float time = 0f;
        while (time < 1f)
        {
            _fire.localScale = _fireScale * Calculate.Inst.easeInOutBounce(0f, 1f, time);
            time += Time.smoothDeltaTime;
            yield return null;
        }

        time = 0f;
        while (true)
        {
            _fire.localScale = new Vector3(_fireScale.x + _sin.Evaluate(time * 2f) * _fireScale.x / 10f,
                                            _fireScale.y + _sin.Evaluate(time * 2f + 0.5f) * _fireScale.y / 10f,
                                            _fireScale.z);
            // The main fire's time runs 1.5 times faster than the block fires', so it wobbles
            // faster.
            time += Time.smoothDeltaTime * 1.5f;
            yield return null;
        }
    }

    IEnumerator Co_OffAllFire()
    {
        float time = 0f;
        // The shrink starts from each block fire's current scale, wherever its wobble or grow-in
        // had reached.
        List<Vector3> scales = new List<Vector3>();
        foreach (Transform t in _fires)
        {
            scales.Add(t.localScale);
        }

        while (time < 1f)
        {
            _fire.localScale = _fireScale * Calculate.Inst.easeInBounce(1f, 0f, time);
            for (int i = 0; i < scales.Count; i++)
            {
                _fires[i].localScale = scales[i] * Calculate.Inst.easeInBounce(1f, 0f, time);
            }
            // At double speed, the shrink lasts about 0.5 s before the whole object is destroyed.
            time += Time.smoothDeltaTime * 2f;
            
            yield return null;
        }
        Destroy(gameObject);
    }
}
