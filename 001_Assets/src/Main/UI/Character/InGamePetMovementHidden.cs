/*
 * Every 1.8 seconds, moves a pet image to a random x and pops it up and down, showing it on about
 * half of the cycles. It stays hidden the whole time fever mode is on.
 */
using UnityEngine;

public class InGamePetMovementHidden : MonoBehaviour 
{
	public Vector3 petStartPos;

	public GameObject petImage;

	private float timer;

	private int matNum;

	void Start () 
	{
		transform.position = new Vector3(Random.value * 8f - 4f, petStartPos.y, petStartPos.z);
	}
	
	void Update () 
	{
		if(FeverGage.GetInstance() && FeverGage.GetInstance().IsInFeverMode())
		{
			renderer.enabled = false;
			petImage.renderer.enabled = false;
			timer = 0f;

			return;
		}

		timer += Time.deltaTime;

		if(timer > 1.8f)
		{
			timer = 0f;
		}

		// Catches the wrap above, which sets exactly 0 after this frame's deltaTime was added; it
		// re-places the pet and flips a coin for visibility.
		if(timer == 0f)
		{
			transform.position = new Vector3(Random.value * 8f - 4f, petStartPos.y, petStartPos.z);

			if(Random.value > 0.5f)
			{
				renderer.enabled = true;
				petImage.renderer.enabled = true;
			}
			else
			{
				renderer.enabled = false;
				petImage.renderer.enabled = false;
			}
		}

		if(timer < 0.4f)
		{
			// Rises from 0 to 0.6 over the first 0.4 s, holds, then sinks back from 1.4 s; for
			// example, timer 1.6 gives 0.3.
			petImage.transform.localPosition = new Vector3(0f, timer * 1.5f, 0.1f);
		}
		else if(timer > 1.4f)
		{
			petImage.transform.localPosition = new Vector3(0f, (1.8f - timer) * 1.5f, 0.1f);
		}

	}
}
