/*
 * Recolors the renderer's _TintColor with random colors at a rate driven by a countdown set
 * through StartTwinkle. With more than one second left, it flashes every 0.1 s. During the last
 * second, the interval stretches toward 1 s. Once the countdown ends, it changes once per second.
 */
using UnityEngine;

public class RouletteTwinkle : MonoBehaviour
{
	[SerializeField]
	private float twinkleTime;
	
	private const float TWINKLE_TIME_FAST = .1f;
	private const float TWINKLE_TIME_SLOW = 1f;
	private float twinkleLeftTime;
	private bool twinkleEnable;
	
	private Renderer selfRenderer;

	private void Awake() {
		// Accessing material later gives this renderer its own material instance, so each object
		// tints independently.
		this.selfRenderer = this.GetComponent<Renderer>();
	}

	private void Start () {
		this.selfRenderer.material.SetColor("_TintColor", new Color(UnityEngine.Random.value,
		                                                             UnityEngine.Random.value,
		                                                             UnityEngine.Random.value,
		                                                             1f));
	}
	
	private void Update () {
		if (this.twinkleTime > 0f) {
			this.twinkleTime -= Time.smoothDeltaTime;
			// Clamped so the countdown lands exactly on zero and falls into the idle branch.
			if (this.twinkleTime < 0f) {
				this.twinkleTime = 0;
			}
		}
		
		this.twinkleEnable = false;
		if (this.twinkleTime > TWINKLE_TIME_SLOW) {
			this.twinkleLeftTime -= Time.smoothDeltaTime;
			if (this.twinkleLeftTime < 0f) {
				this.twinkleLeftTime = TWINKLE_TIME_FAST;
				this.twinkleEnable = true;
			}
		} else if ((this.twinkleTime <= TWINKLE_TIME_SLOW) &&
		    (this.twinkleTime > 0f)) {
			this.twinkleLeftTime -= Time.smoothDeltaTime;
			if (this.twinkleLeftTime < 0f) {
				// Blends from fast to slow as time runs out: 1 s left gives 0.1 s, 0.5 s left
				// gives 0.55 s, and near 0 it approaches 1 s.
				this.twinkleLeftTime = TWINKLE_TIME_SLOW * (1f - this.twinkleTime) + TWINKLE_TIME_FAST * this.twinkleTime;
				this.twinkleEnable = true;
			}
		} else {
			this.twinkleLeftTime -= Time.smoothDeltaTime;
			if (this.twinkleLeftTime < 0f) {
				this.twinkleLeftTime = TWINKLE_TIME_SLOW;
				this.twinkleEnable = true;
			}
		}

		if (this.twinkleEnable == true) {
			this.selfRenderer.material.SetColor("_TintColor", new Color(UnityEngine.Random.value,
			                                                             UnityEngine.Random.value,
			                                                             UnityEngine.Random.value,
			                                                             1f));
		}
	}

	public void StartTwinkle(float time) {
		this.twinkleTime = time;
		// Zeroing the wait makes the first recolor happen on the next Update.
		this.twinkleLeftTime = 0f;
	}
}
