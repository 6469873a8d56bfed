/*
 * While m_Start is true, this replays the particle system about once a second, starting on the
 * first frame, with one of two firework sounds picked at random.
 */
using UnityEngine;

public class FireworkParticle : MonoBehaviour
{
	public ParticleSystem m_Particle;
	private float fireworkTime = 1;
	public bool m_Start = true;
	
	void Update ()
	{
		if( m_Start)
		{
			if( fireworkTime >= 1)
			{
				m_Particle.Play();
				
				if( UnityEngine.Random.Range(0, 2) == 1)
				{
					AudioPlayer.GetInstance().PlaySoundFile("Game_Effect_Firework");
				}
				else
				{
					AudioPlayer.GetInstance().PlaySoundFile("Game_Effect_Firework1");
				}
				fireworkTime = 0;
			}
			
			fireworkTime += Time.deltaTime;
		}
	}
}
