/*
 * Reusable burst effect: EmitParticle moves it and fires particleNum[i] particles from each
 * system. IsUsable reports true once more than 2 seconds have passed since the last emit.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour {

	public ParticleSystem[] ps;
	
	private float emitTime;
	
	public int[] particleNum;
	
	public bool IsUsable()
	{
		if(emitTime < Time.timeSinceLevelLoad - 2)
			return true;
		return false;
	}
	
	public void EmitParticle(Vector3 position, int tileNum = 0)
	{
		transform.position = position;
		for(int i = 0; i < ps.Length; ++i)
		{
			emitTime = Time.timeSinceLevelLoad;
			ps[i].Emit(particleNum[i]);
		}
	}
}
