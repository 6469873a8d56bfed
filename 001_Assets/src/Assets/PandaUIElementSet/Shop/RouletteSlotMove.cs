/*
 * Scrolls the object vertically between limitEdgeDown and limitEdgeUp as a wrapping slot reel.
 * StartRoulette sets a spinning flag, and Update lowers moveRate by 5 per second, adding 1
 * whenever it drops below 0. StopRoulette clears the flag and adds 3.5 extra cycles, recording the
 * total. Update then eases moveRate down to zero. The height comes from the fractional part of
 * positionRate plus or minus moveRate.
 */
using UnityEngine;

public class RouletteSlotMove : MonoBehaviour
{
	[SerializeField]
	private float limitEdgeUp;
	[SerializeField]
	private float limitEdgeDown;
	[SerializeField]
	private float positionRate;
	[SerializeField]
	private bool reverse;
	
	public delegate void RouletteDelegate();
	private RouletteDelegate RouletteStopDelegate;
	private RouletteDelegate RouletteDoingDelegate;
	
	private float limitEdgeDistance;
	private float moveRate;
	private float lastFadeMove;
	private bool rouletteDoing;

	private void Awake() {
		// Cached once, so limits changed after Awake are not reflected in movement.
		limitEdgeDistance = limitEdgeUp - limitEdgeDown;
	}

	private void Start () {
	}

	private void OnDrawGizmos() {
		Gizmos.color = Color.red;
		Gizmos.DrawRay(new Vector3(this.transform.position.x,
		                           this.limitEdgeUp,
		                           this.transform.position.z),
		               new Vector3(0f,
		            	           this.limitEdgeDown - this.limitEdgeUp,
		                           0f));
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ((this.rouletteDoing == false) &&
		    (this.moveRate > 0f)) {
			// FadeOut scales the step by how much of the final run remains: ratio 1 gives 1, 0.5
			// gives 0.75, near 0 gives near 0, so the reel slows to a stop.
			this.moveRate -= Time.smoothDeltaTime * 5f * FadeOut(this.moveRate/ this.lastFadeMove);
		} else if ((this.rouletteDoing == true) ||
		    	   (this.moveRate > 0f)) {
			this.moveRate -= Time.smoothDeltaTime * 5f;
		}

		if ((this.rouletteDoing == true) &&
		    (this.moveRate < 0f)) {
			// Keeps moveRate in [0,1) while spinning, so the stop adds between 3.5 and 4.5 cycles.
			this.moveRate += 1f;
		}

		float moveRateCal;
		if (this.reverse == false) {
			// The +1 keeps the value positive; for example, positionRate 0.3 and moveRate 0.9 give
			// 2.2 % 1 = 0.2.
			moveRateCal = (this.positionRate + this.moveRate + 1f) % 1f;
		} else {
			// The +10 keeps the dividend positive while moveRate stays below about 10.
			moveRateCal = (this.positionRate - this.moveRate + 10f) % 1f;
		}
		this.transform.position = new Vector3(this.transform.position.x,
		                                      this.limitEdgeDown + this.limitEdgeDistance * moveRateCal,
		                                      this.transform.position.z);
	}
	
	public void StartRoulette() {
		this.rouletteDoing = true;
	}

	public void StopRoulette() {
		this.rouletteDoing = false;
		this.moveRate += 3.5f;
		this.lastFadeMove = this.moveRate;
	}

	private float FadeOut(float rate) {
		return 1f - Mathf.Pow(1f - rate, 2f);
	}
}
