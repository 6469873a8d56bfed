/*
 * Makes a spotlight sway by rescaling it every frame from the scale cached in Awake. The x scale
 * swings by 15% on a cosine, about 4.3 s per cycle, and is mirrored when isRight is true. The y
 * scale varies by 2.5%.
 */
using UnityEngine;
using System.Collections;

public class ResultStoplightMulti : MonoBehaviour {

	[SerializeField] private Renderer spolightRenderer = null;
	[SerializeField] private Transform spolightTransform = null;
	private Vector3 spolightDefaultScale;
	
	void Awake() {
		spolightDefaultScale = spolightTransform.localScale;
	}
	
	public void StartSpotlight(bool isRight) {
		StartCoroutine(Co_SpotlightMove(isRight));
	}
	
	IEnumerator Co_SpotlightMove(bool isReverse) {
		float timeNow = 0.0f;
		while(true) {
			timeNow += Time.smoothDeltaTime;
			spolightTransform.localScale = new Vector3(
				spolightDefaultScale.x * (1.0f + 0.15f*Mathf.Cos(timeNow*1.47f)) * ((isReverse) ? (-1.0f) : (1.0f)),
				spolightDefaultScale.y * (1.0f + 0.025f*Mathf.Sin(timeNow*0.97f)),
				spolightDefaultScale.z);
			yield return null;
		}
	}
}
