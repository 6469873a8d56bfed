/*
 * When a left click's raycast on the Default layer hits this object, stops m_Sound and plays one
 * of three fever voice clips at random.
 */
using UnityEngine;

public class PandaSoundPlay : MonoBehaviour
{
	private Soundlist m_Sound;
	private string m_SoundString;
	
	public void Update() 
	{
		if( Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition);
			RaycastHit hit;
			
			if( Physics.Raycast(ray, out hit, 10000, 1<<LayerMask.NameToLayer("Default")))
			{
				if( hit.transform == this.transform)
				{
					AudioPlayer.GetInstance().StopSound( m_Sound);
					
					// Random.Range with int bounds excludes 3, so soundnum is 0, 1 or 2.
					int soundnum = Random.Range(0,3);
					if( soundnum == 0)
					{
						m_SoundString = "Game_Fevervoice_1Disco";
					}
					else if( soundnum == 1)
					{
						m_SoundString = "Game_Fevervoice_2Panda";
					}
					else if( soundnum == 2)
					{
						m_SoundString = "Game_Fevervoice_3Panda";
					}
			
					AudioPlayer.GetInstance().PlaySoundFile( m_SoundString);
				}
			}
		}
	}
}
