/*
 * Slides a pet picture diagonally between its placed position and a point 0.3 right and 0.3 down,
 * moving 2 units per second on each axis.
 */
using UnityEngine;

public class ShopPetAnim : MonoBehaviour 
{
	public bool selected = false;
	public Vector3 showPos;
	public Vector3 hidePos;
	
	private float timer = 0.0f;
	public Material[] petMats;
	private Material goalMat;
	
	// Use this for initialization
	void Start () 
	{
		// The position the object has when Start runs becomes the shown position.
		showPos = transform.localPosition;
		hidePos = transform.localPosition + new Vector3(0.3f, -0.3f, 0.0f);
		selected = false;
		transform.localPosition = hidePos;
	}
	
	public void Selected(CashItemID id)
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
		
		if (renderer.sharedMaterial)
		{	
			// Writes to the shared material, so every renderer using it gets the same value.
			renderer.sharedMaterial.SetFloat("_Energy", 1.0f);
		}
		
		if (selected && renderer.sharedMaterial == goalMat && timer > 0.0f)
		{
			if (transform.localPosition.x > showPos.x)
			{
				transform.localPosition = new Vector3(transform.localPosition.x - Time.deltaTime * 2.0f, transform.localPosition.y + Time.deltaTime * 2.0f, transform.localPosition.z);
			}
			else
			{
				transform.localPosition = showPos;
			}
		}
		else
		{
			if (transform.localPosition.x < hidePos.x)
			{
				transform.localPosition = new Vector3(transform.localPosition.x + Time.deltaTime * 2.0f, transform.localPosition.y - Time.deltaTime * 2.0f, transform.localPosition.z);
			}
			else
			{
				transform.localPosition = hidePos;
				// The material only changes while fully hidden, so the swap never shows mid-slide.
				renderer.material = goalMat;
			}
		}
	}
}
