/*
 * Runs a timed entrance and exit, then destroys its object at 4 s: it slides in from an offset of
 * (5, -15) by 0.5 s, holds until 2.5 s, then slides away toward +x and -y.
 */
using UnityEngine;

public class Panda_Start : MonoBehaviour 
{
	private Vector3 showPos;
	private float timer;
	// Use this for initialization
	void Start () {
		showPos = transform.position;
		transform.position += new Vector3(0, 10, 0);
		timer = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		timer += Time.deltaTime;
		if(timer > 4)
		{
			Destroy(gameObject);
		}
		else if(timer > 2.5f)
		{
			transform.position = showPos - new Vector3(-(timer - 2.5f) * 10, (timer - 2.5f) * 30, 0);	
		}
		else if(timer > 0.5f)
		{
			transform.position = showPos;
		}
		else if(timer > 0)
		{
			transform.position = showPos - new Vector3(-(0.5f - timer) * 10, (0.5f - timer) * 30, 0);	
		}
	}
}
