using UnityEngine;

public class RotationAnimator : MonoBehaviour {

	public AnimationCurve ac;
	
	private float time;	
	
	// Use this for initialization
	void Start () 
	{
		time = 0f;
	}
	
	// Update is called once per frame
	void Update () 
	{		
		time += Time.deltaTime;
		
		float deg = ac.Evaluate(time);
		
		transform.localEulerAngles = new Vector3(0, 0, deg);
	}
}
