/*
 * Cycles two tile materials through a color list while On is active, with the second material half
 * the list ahead of the first. On restarts the coroutine by name and Off stops it. Pos reads and
 * writes the local position of the transform cached in Awake.
 */
using UnityEngine;
using System.Collections;

public class PVPFeverBack : MonoBehaviour {
   
    [SerializeField]
    private Material _aTiles;
    [SerializeField]
    private Material _bTiles;
    [SerializeField]
    private Color[] _colors;

    public Vector3 Pos
    {
        get { return _trans.localPosition; }
        set { _trans.localPosition = value;}
    }

    private Transform _trans;
    void Awake()
    {
        _trans = transform;
    }

    public void On()
    {
        StopCoroutine("Co_DiscoBackground");
        StartCoroutine("Co_DiscoBackground");
    }

    public void Off()
    {
        StopCoroutine("Co_DiscoBackground");
    }

    IEnumerator Co_DiscoBackground()
    {
        float time = 0;
        while(true)
        {            
            // time advances by 7 colors per second, and each frame lerps toward the next color by
            // time's fractional part; with 7 colors, time 2.5 gives aIndex 2 and bIndex (2.5 + 3)
            // % 7 = 5.
            int aIndex = (int)(time % _colors.Length);
            int bIndex = (int)((time + _colors.Length / 2) % _colors.Length);
            _aTiles.SetColor("_Color", Color.Lerp(_colors[aIndex],_colors[(aIndex+1)%7],time-(int)time));
            _bTiles.SetColor("_Color", Color.Lerp(_colors[bIndex], _colors[(bIndex + 1) % 7], time - (int)time));
            time += Time.smoothDeltaTime * 7f;
            yield return null;   
        }
    }

    
}
