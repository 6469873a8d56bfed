/*
 * Moves the object to startPos, in local or world space, and deactivates it in Start.
 */
using UnityEngine;

public class FlyingCash : MonoBehaviour
{
	[SerializeField]
	private bool isLocalPosition;
	[SerializeField]
	private Vector3 startPos = new Vector3(-3.125013f, -0.7231805f, -6f);
	[SerializeField]
	private Vector3 goalPos = new Vector3(4.320176f, 8.998933f, -6f);
	[SerializeField]
	private float flyingTime = 0.5f;
	public float currentTime = -4;
	public int copySelf = 20;
	public float copyDelay = 0.1f;
	
	// Use this for initialization
	void Start ()
	{
		// Destroy takes effect at the end of the frame, so the position and deactivation below
		// still run.
		if(copySelf < 0)
		{
			Destroy(this.gameObject);
		}		
		if( isLocalPosition )
			transform.localPosition = startPos;
		else
			transform.position = startPos;
   		gameObject.SetActive( false );
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
