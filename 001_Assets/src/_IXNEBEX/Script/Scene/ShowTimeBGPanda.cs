/*
 * Bobs the object vertically around its starting local position by evaluating the curve at 0.7
 * times the time since level load, with a random 0 to 1 phase offset per instance.
 */
using UnityEngine;

public class ShowTimeBGPanda : MonoBehaviour
{
	Vector3 defaultPos;
	public AnimationCurve anim;
	float randomValue;


	void Awake()
	{
		defaultPos = transform.localPosition;
		randomValue = Random.value;
	}

	void Update()
	{
		transform.localPosition = defaultPos + Vector3.up*anim.Evaluate(Time.timeSinceLevelLoad*0.7f+randomValue);
		
	}
}
