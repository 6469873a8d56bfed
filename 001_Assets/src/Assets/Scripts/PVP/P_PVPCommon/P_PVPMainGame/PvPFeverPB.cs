/*
 * A fever particle that, when played, jumps to a random offset from a destination. It then shrinks
 * to nothing while easing toward that point over a random 1 to 1.3 seconds, and destroys its own
 * GameObject.
 */
using UnityEngine;
using System.Collections;

public class PvPFeverPB : MonoBehaviour
{
	private Transform _trans;
	private float _playTime;
	
	private void Awake()
	{
		_trans = transform;
		_trans.localScale *= Random.Range(2.5f, 3.0f);
		_playTime = Random.Range(1.0f, 1.3f);
	}
	
	public void Play(Vector3 dest)
	{
		float xDiff, yDiff;
		// About half the time it starts 13 to the right with y offset in [-10, 3); otherwise 20
		// below with x offset in [-1, 5).
		if(Random.Range(-10.0f, 10.0f) > 0.0f)
		{
			xDiff = 13.0f;
			yDiff = Random.Range(-10.0f, 3.0f);
		}
		else
		{
			xDiff = Random.Range(-1.0f, 5.0f);
			yDiff = -20.0f;
		}
		_trans.localPosition = new Vector3(dest.x + xDiff, dest.y + yDiff, _trans.localPosition.z);
		StartCoroutine(Co_Play(dest));
	}
	
	private IEnumerator Co_Play(Vector3 dest)
	{
		float time = 0;
		Vector3 initScale = _trans.localScale;
		Vector3 initPos = _trans.localPosition;
		while(time < _playTime)
		{
			_trans.localScale = initScale * Calculate.Inst.easeInExpo(1.0f, 0.0f, time/_playTime);
			_trans.localPosition = new Vector3(Calculate.Inst.easeInExpo(initPos.x, dest.x, time/_playTime), Calculate.Inst.easeInExpo(initPos.y, dest.y, time/_playTime), initPos.z);
			time += Time.smoothDeltaTime;
			yield return null;
		}
		// The object is gone after one Play, so each instance plays once.
		Destroy(gameObject);
	}
}
