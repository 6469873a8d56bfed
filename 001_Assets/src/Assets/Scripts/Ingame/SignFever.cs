/*
 * Plays the fever sign effect. turnOnFeverSign shows the renderer and restarts time. Update then
 * scales and fades the sign along the two curves until time reaches the scale curve's last key,
 * where it hides again.
 */
using UnityEngine;

public class SignFever : MonoBehaviour {
	
	public AnimationCurve scaleCurve;
	public AnimationCurve alphaCurve;
	private Vector3 defaultScale;
	private float time;
	
	void Start () {
		defaultScale = transform.localScale;
		renderer.enabled = false;
	
		time = 0;
	}
	
	public void turnOnFeverSign(){
		renderer.enabled = true;
		time = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(renderer.enabled) {
			// A fixed step per frame, so the effect's length depends on the frame rate.
			time += 0.015f;
		    float scaleValue = scaleCurve.Evaluate(time);
			float alphaValue = alphaCurve.Evaluate(time);
		    transform.localScale = new Vector3(defaultScale.x*scaleValue, defaultScale.y*scaleValue, defaultScale.z);
			renderer.sharedMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, alphaValue));
			if(time >= scaleCurve.keys[scaleCurve.length-1].time) {
				renderer.enabled = false;
			}
		}
	}
}
