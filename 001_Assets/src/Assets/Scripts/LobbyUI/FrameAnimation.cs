using UnityEngine;

/// <summary>
/// Cycles the renderer's material through frames, one step every timegap seconds.
/// </summary>
public class FrameAnimation : MonoBehaviour 
{
    public Material[] frames;
	public float timegap;
	private int currFrame;
	
	// Use this for initialization
	void Start () 
	{
		// The first step comes after timegap and then every timegap. frames must hold at least one
		// material, because index 0 is used after wrapping.
		InvokeRepeating("Anim", timegap, timegap);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void Anim()
	{
		// The index advances before it is used, so with 3 frames the order is 1, 2, 0, 1 and so
		// on.
		currFrame++;
		if (currFrame >= frames.Length)
		{
			currFrame = 0;
		}
		renderer.material = frames[currFrame];
	}
}
