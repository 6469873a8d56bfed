/*
 * Plays a two-phase defeat animation on three transforms when ShowAnim is called. Awake parks Left
 * and Right at y 18 and hides Defeat by saving its scale and setting it to zero. The coroutine
 * first drops both pieces to y 1 with a bounce over one second. Over a second second it grows
 * Defeat back to its saved scale with an elastic ease, spreads the pieces from x ±1.6 to ±3 and
 * tilts them by 10 degrees in opposite directions.
 */
using UnityEngine;
using System.Collections;

public class DefeatAnim : MonoBehaviour {
    public Transform Left; 
    public Transform Right;
    public Transform Defeat;

    private readonly float _kAnimTime = 1.0f;
    private readonly float _kRotAngle = 10;
    private readonly float _kStartYPos = 18;
    private readonly float _kDestYPos = 1;
    private readonly float _kStartXPos = 1.6f;
    private readonly float _kDestXPos = 3;
    /// <summary>
    /// Keeps Defeat's scale from the editor, because Awake overwrites it with zero.
    /// </summary>
    private Vector3 _kDestScale;

	void Awake()
    {
        Left.localPosition = new Vector3(-1.6f, _kStartYPos, -0.1f);
        Right.localPosition = new Vector3(1.6f, _kStartYPos, -0.3f);
        _kDestScale = Defeat.localScale;
        Defeat.localScale = Vector3.zero; 
    }
	
    public void ShowAnim()
    {
        StartCoroutine(Co_StartAnim());
    }

    IEnumerator Co_StartAnim()
    {
        float time = 0;
        while(time<_kAnimTime)
        {
            Left.localPosition = new Vector3(Left.localPosition.x, Calculate.Inst.easeOutBounce(_kStartYPos, _kDestYPos, time / _kAnimTime), Left.localPosition.z);
            Right.localPosition = new Vector3(Right.localPosition.x, Calculate.Inst.easeOutBounce(_kStartYPos, _kDestYPos, time / _kAnimTime), Right.localPosition.z);
            time += Time.smoothDeltaTime;
            yield return null;
        }
        
        // The second phase starts only once the drop has finished; its x and angle eases mirror
        // each other between Left and Right.
        time = 0;
        while(time<_kAnimTime)
        {
            Defeat.localScale = _kDestScale * Calculate.Inst.easeOutElastic(0,1,time/_kAnimTime);
            Left.localPosition = new Vector3(Calculate.Inst.easeOutExpo(-_kStartXPos, -_kDestXPos, time / _kAnimTime), Left.localPosition.y, Left.localPosition.z);
            Right.localPosition = new Vector3(Calculate.Inst.easeOutExpo(_kStartXPos, _kDestXPos, time / _kAnimTime), Right.localPosition.y, Right.localPosition.z);
            // Vector3.back times the eased angle turns about z: Left ends at back * -10, which is
            // +10 degrees on z, and Right at -10.
            Left.localRotation = Quaternion.Euler(Vector3.back * Calculate.Inst.easeOutExpo(0, -_kRotAngle, time / _kAnimTime));
            Right.localRotation = Quaternion.Euler(Vector3.back * Calculate.Inst.easeOutExpo(0, _kRotAngle, time / _kAnimTime));
            time += Time.smoothDeltaTime;
            yield return null; 
        }        

    }
}
