/*
 * Moves a ball around its starting spot. Normally it vibrates along one random direction following
 * curve ac; after StartGotcha it follows the startRollX and startRoll curves for three seconds,
 * fading out over the last one.
 */
using UnityEngine;

public class GotchaBall : MonoBehaviour {
	
	public AnimationCurve ac;
	public AnimationCurve startRoll;
	public AnimationCurve startRollX;
	
	Vector3 defaultPos;
	Vector3 vibrationDir;
	
	float time;
	public float rolling = 0;	// 구슬이 굴러가는 것처럼 보여주기 위한 시간!
	
	// Use this for initialization
	void Awake () {
		defaultPos = transform.position;
		vibrationDir = new Vector3(Random.value*2-1, Random.value*2-1, 0);
		vibrationDir.Normalize();
		
		time = -1;
	}
	
	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;
		
		if(rolling == 0f) {
			float deg = ac.Evaluate(time);
			transform.position = defaultPos + (vibrationDir*deg);
		} else {
			rolling -= Time.deltaTime;
			if(rolling < 0) rolling = 0;
			
			// Min(1, rolling) keeps the full swing until one second is left, then scales it down,
			// so at rolling 0.5 the swing is halved.
			float rollingX = startRollX.Evaluate(time) * Mathf.Min(1f, rolling);
			float rollingY = startRoll.Evaluate(time) * Mathf.Min(1f, rolling);
			
			transform.position = defaultPos + new Vector3(rollingX, rollingY, 0);
		}
	}
	
	public void StartGotcha() {
		rolling = 3f;
	}
}
