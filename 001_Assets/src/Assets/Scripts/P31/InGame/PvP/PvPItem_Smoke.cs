/*
 * A smoke cover. Awake hides every puff. Start shows puff 0 at once and the others one per frame
 * in shuffled order. Each puff grows in over about 0.5 s, pulses along _scaleCurve for ITEM_SMOKE
 * seconds, shrinks over about a third of a second and destroys its own object. The root is
 * destroyed ITEM_SMOKE seconds plus 0.1 s per puff after the last launch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PvPItem_Smoke : MonoBehaviour
{
    [SerializeField]
    private AnimationCurve _rotateCurve;
    [SerializeField]
    private AnimationCurve _scaleCurve;

    [SerializeField]
    private Transform[] _smoke;

    private float _kTime = 3f;

    void Awake()
    {
        // The default of 3 is replaced by the shared constant before any puff starts.
        _kTime = PVPCONST.ITEM_SMOKE;
        foreach (Transform t in _smoke)
        {
            t.renderer.enabled = false;
        }
    }

    IEnumerator Start()
    {
        StartCoroutine(Co_Smoke(0));

        List<int> temp = new List<int>();
        for (int i = 1; i < _smoke.Length; i++)
        {
            temp.Add(i);
        }

        for (int i = 1; i < _smoke.Length; i++)
        {
            int index = Random.Range(0, temp.Count);
            StartCoroutine(Co_Smoke(temp[index]));
            temp.RemoveAt(index);
            yield return null;
        }
        // For example, with ITEM_SMOKE at 3 and 10 puffs, the root waits 4 s, which is longer than
        // the puff's own life of about 3.8 s.
        yield return new WaitForSeconds(_kTime + _smoke.Length * 0.1f);
        Destroy(gameObject);
    }

    IEnumerator Co_Smoke(int i)
    {
        Vector3 _scale = _smoke[i].localScale;
        _smoke[i].renderer.enabled = true;

        float time = 0f;
        while (time < 1f)
        {
            _smoke[i].localScale = _scale * Calculate.Inst.easeInExpo(0f, 1f, time);
            time += Time.smoothDeltaTime * 2f;
            yield return null;
        }
        _smoke[i].localScale = _scale;

        // The curve is sampled at time / unit, so it runs from 0 to 3 over the pulse. Each curve
        // unit adds 10%; for example, a value of 1 gives 1.1 times the scale.
        float unit = _kTime / 3f;
        time = 0f;
        while (time < unit * 3f)
        {
            _smoke[i].localScale = _scale + _scale * 0.1f * _scaleCurve.Evaluate(time / unit);
            time += Time.smoothDeltaTime;
            yield return null;
        }
        _smoke[i].localScale = _scale;

        time = 0f;
        while (time < 1f)
        {
            _smoke[i].localScale = _scale * Calculate.Inst.easeInExpo(1f, 0f, time);
            time += Time.smoothDeltaTime * 3f;
            yield return null;
        }
        Destroy(_smoke[i].gameObject);
    }
}
