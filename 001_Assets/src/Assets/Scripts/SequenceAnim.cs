/*
 * Flip-book animation that steps the renderer's material through matSequence, one frame per
 * animSpeed seconds. It can loop, or fade the last frame out, and then destroy or deactivate the
 * object.
 */
using UnityEngine;

public class SequenceAnim : MonoBehaviour {
	[SerializeField] Material[] matSequence;
	[SerializeField] bool loop;
	[SerializeField] bool fadeOut;
	[SerializeField] float animSpeed = 0.2f;
	[SerializeField] bool selfDestroy = true;
	[SerializeField] bool autoStart = true;
	
	float time;

	void Awake()
	{
		if(autoStart == false)
		{
			gameObject.active = false;
		}
	}
	
	// Use this for initialization
	public void Start () {
		renderer.material = matSequence[0];
		time = 0;
		matSequence[matSequence.Length - 1].SetColor ("_TintColor", new Color(0.5f,0.5f,0.5f,0.5f));
		gameObject.active = true;
	}

	public void Play()
	{
		animation.Play ();
	}
	
	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;
		// Example: with animSpeed 0.2 and time 0.5 this gives frame 2; with loop set the index
		// wraps, so the end branch below is never reached.
		int index = (int)(time / animSpeed);
		if(loop)
			index %= matSequence.Length;
		
		if(index >= matSequence.Length)
		{
			if(fadeOut)
			{
				if(index >= matSequence.Length + 3)
				{
					// The tint is put back to 0.5 so this material starts unfaded the next time it
					// is used.
					matSequence[matSequence.Length - 1].SetColor ("_TintColor", new Color(0.5f,0.5f,0.5f,0.5f));
					if (selfDestroy) {
						Destroy (gameObject);
					}
					else
						gameObject.active = false;
					return;
				}

				// The last frame's alpha falls from 0.5 to 0 over three frame lengths; with 5
				// frames, speed 0.2 and time 1.3 it is 0.5 × (1 − 1.5/3) = 0.25.
				matSequence[matSequence.Length - 1].SetColor ("_TintColor", new Color(0.5f,0.5f,0.5f,0.5f * (1.0f - (time/animSpeed - matSequence.Length)/3.0f)));
			}
			else
			{
				if (selfDestroy) {
					Destroy (gameObject);
				}
				else
					gameObject.active = false;
				return;
			}
		}
		else{
			renderer.material = matSequence[index];
		}
	}
}
