/*
 * Flies a star in a straight line from startPos to goalPos over flyingTime while spinning one full
 * turn, then destroys it. While currentTime is between -1 and 0, the star clones itself once after
 * 0.05 seconds. Each clone gets one fewer copy and a -0.5 delay, so the stars form a staggered
 * trail.
 */
using UnityEngine;

public class FlyingStar : MonoBehaviour
{
	float copyTimer = 0;
	public bool isSoundOn = false;
	[SerializeField]
	private bool isLocalPosition;
	[SerializeField]
	private Vector3 startPos = new Vector3(-3.125013f, -0.7231805f, -6f);
	[SerializeField]
	private Vector3 goalPos = new Vector3(4.320176f, 8.998933f, -6f);
	[SerializeField]
	private float flyingTime = 0.5f;
	public float currentTime = -1;
	public int copySelf = 20;
	
	// Use this for initialization
	void Start ()
	{
		if( isLocalPosition )
			transform.localPosition = startPos;
		else
			transform.position = startPos;
	}
	
	// Update is called once per frame
	void Update ()
	{
		currentTime += Time.deltaTime;
		if(currentTime > flyingTime)
		{
			Destroy(this.gameObject);
			return;
		}
		if(currentTime>=0)
		{
			if( isLocalPosition )
				transform.localPosition = currentTime/flyingTime * goalPos + ((flyingTime - currentTime)/flyingTime) * startPos;
			else
				transform.position = currentTime/flyingTime * goalPos + ((flyingTime - currentTime)/flyingTime) * startPos;
			
			
			// The z angle goes from 0 to 360 degrees over the flight.
			transform.eulerAngles = new Vector3(0,0,((currentTime*360.0f)/flyingTime));
		}
		//copy - 원본으로 부터 copy 재생성.
		else if(copySelf > 0 && currentTime>-1)
		{
			
			copyTimer += Time.deltaTime;
			
			if(copyTimer > 0.05f)
			{
				FlyingStar copiedCopy = (Instantiate(this)) as FlyingStar;
				copiedCopy.transform.parent = gameObject.transform.parent;
				copiedCopy.copySelf = (this.copySelf -1);
				copiedCopy.currentTime = -(0.5f);
				// The original stops copying, so each star spawns at most one clone and the chain
				// ends when copySelf reaches zero.
				this.copySelf = 0;
				copyTimer -= 0.05f;
			}
			
		}
	}
}
