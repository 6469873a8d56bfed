/*
 * Spins a panel about its z axis between 180 and 0 degrees at 1500 degrees per second, about 25
 * degrees a frame at 60 frames per second.
 */
using UnityEngine;

public class ShopPanelAnim : MonoBehaviour 
{
	public bool selected = false;
	private float timer = 0.0f;
	
	// Use this for initialization
	void Start () 
	{
		transform.localEulerAngles = new Vector3(0.0f, 0.0f, 180.0f);
		selected = false;
	}
	
	public void Selected()
	{
	}
	
	public void Unselected()
	{
		selected = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		timer -= Time.deltaTime;
		if (timer < 0.0f)
		{
			timer = 0.0f;
		}
		
		// Turning toward 0 needs both selected and a positive timer; otherwise the panel turns
		// back toward 180 and is clamped there.
		if (selected && timer > 0.0f)
		{
			if (transform.localEulerAngles.z > 0.0f)
			{
				// Unity reports z between 0 and 360, so a reading of 200 or more is set to 0.
				if (transform.localEulerAngles.z < 200.0f)
				{
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z - Time.deltaTime * 1500.0f);
				}
				else
				{
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0.0f);
				}
			}
			else
			{
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0.0f);
			}
		}
		else
		{
			if (transform.localEulerAngles.z < 180.0f)
			{
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + Time.deltaTime * 1500.0f);
			}
			else
			{
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 180.0f);
			}
		}
	}
}
