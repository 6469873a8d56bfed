/*
 * A panda tile with a random starting material. Selected enables Update, which pulses the scale
 * with two curves. Unselected restores 0.5 scale and disables Update. SetPandaScored cycles the
 * materials once per second.
 */
using UnityEngine;

public class PandaOnTile : MonoBehaviour {
	[SerializeField]
	private Material[] pandaMats;

	private int currentPanda;

	public AnimationCurve acX;
	public AnimationCurve acY;

	void Awake () {
		currentPanda = Random.Range (0, pandaMats.Length);
		renderer.material = pandaMats[currentPanda];
		// Disabled here so the scale animation in Update runs only after Selected.
		enabled = false;
	}

	void Update () {
		transform.localScale = new Vector3(0.5f * acX.Evaluate(Time.timeSinceLevelLoad), 0.5f * acY.Evaluate(Time.timeSinceLevelLoad), 0.5f);
	}

	public void SetPandaScored(){
		InvokeRepeating("ChangePanda", 1, 1);
	}

	public void ChangePanda(){
		currentPanda++;
		// Wraps to the first material after the last one.
		if(currentPanda >= pandaMats.Length)
			currentPanda = 0;
		renderer.material = pandaMats[currentPanda];
	}

	public void Selected(){
		enabled = true;
	}

	public void Unselected(){
		transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		enabled = false;
	}
}
