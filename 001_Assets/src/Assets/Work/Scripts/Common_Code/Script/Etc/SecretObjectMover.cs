/*
 * Detects a hidden gesture: holds on this object lasting 2–3 seconds raise a counter, and once it
 * reaches 2, a further such hold moves secretObject to where the finger lifts.
 */
using UnityEngine;

public class SecretObjectMover : MonoBehaviour {

	[SerializeField] GameObject secretObject;
	[SerializeField] int secretCount;
	[SerializeField] float secretTime;
	[SerializeField] bool isLastTouched = false;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitObject;
		if(Input.GetMouseButton(0) && Physics.Raycast(ray, out hitObject))
		{
			// Time only grows while the ray hits this collider.
			if(hitObject.collider == this.collider)
			{
				secretTime += Time.smoothDeltaTime;
			}
			isLastTouched = true;
		}
		else
		{
			// Seconds are truncated, so 3.9 s still counts as 3, and the move also needs the
			// button-up frame.
			if(secretCount == 2 && (int)secretTime >= 2 && (int)secretTime <= 3 && Input.GetMouseButtonUp(0))
			{
				if(secretObject != null)
				{
					Vector3 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
					secretObject.transform.position = new Vector3(pos.x, pos.y, secretObject.transform.position.z);
					Destroy(this);
				}
			}
			else if(secretCount != 2 && (int)secretTime >= 2 && (int)secretTime <= 3)
			{
				secretCount ++;
				secretTime = 0f;
			}
			else if((int)secretTime >= 4)
			{
				secretCount ++;
				secretTime = 0f;
			}
			isLastTouched = false;
		}
	}
}
