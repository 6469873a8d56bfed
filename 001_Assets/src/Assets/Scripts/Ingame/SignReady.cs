/*
 * Rotates the object about z from its starting angles by rotCurve, evaluated at the time since the
 * level loaded.
 */
using UnityEngine;

public class SignReady : MonoBehaviour {
	
	public AnimationCurve rotCurve;
	private Vector3 defaultRot;
	
	void Start () {
		defaultRot = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
	    transform.eulerAngles = new Vector3(defaultRot.x, defaultRot.y, defaultRot.z+rotCurve.Evaluate(Time.timeSinceLevelLoad));
	}
}
