/*
 * Scales the object each frame by a curve sampled at elapsed time, relative to the scale captured
 * in Start; SetScale and SetTime let callers override the factor or move the clock.
 */
using UnityEngine;

public class ScaleAnimator : MonoBehaviour {

	public AnimationCurve ac;

	private Vector3 defaultScale;
	
	private float time;	
	
	// Use this for initialization
	void Start () 
	{
		defaultScale = transform.localScale;
		time = 0f;
	}
	
	// Update is called once per frame
	void Update () 
	{		
		time += Time.deltaTime;
		
		float scale = ac.Evaluate(time);

		transform.localScale = defaultScale * scale;
	}

	public void SetScale(float scale)
	{
		transform.localScale = defaultScale * scale;
	}

	public void SetTime(float time)
	{
		this.time = time;
	}
}
