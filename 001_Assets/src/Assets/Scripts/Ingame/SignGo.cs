/*
 * Scales the sign by scaleCurve over the time since the level loaded, and sets tint alpha to 2
 * minus that value; for example, a scale of 1.5 gives alpha 0.5.
 */
using UnityEngine;

public class SignGo : MonoBehaviour {
	
	public AnimationCurve scaleCurve;
	private Vector3 defaultScale;
	
	void Start () {
		defaultScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
	    float value = scaleCurve.Evaluate(Time.timeSinceLevelLoad);
	    transform.localScale = new Vector3(defaultScale.x*value, defaultScale.y*value, defaultScale.z);
		renderer.sharedMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, (2f-value)));
	}
}
