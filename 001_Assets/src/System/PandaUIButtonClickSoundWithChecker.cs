/*
 * Plays a panda's voice when tapped, normally the PandaTouch sound for pandaID from PandaChecker.
 */
using UnityEngine;

//판다를 누르면 그 판다의 목소리를 낸다.
public class PandaUIButtonClickSoundWithChecker : PandaUIButton
{
	public int pandaID;
	
	//개발 확인용: 누를 때마다 그 판다의 소리를 차례로 낸다.
	private bool devViewMode = false;
	private int devSoundIndex = 0;
	
	public void SetDevViewMode(bool isDevViewMode)
	{
		devViewMode = isDevViewMode;
		// Restarts the cycle at the first sound.
		devSoundIndex = 0;
	}
	
	protected override void ButtonClicked()
	{
		if(!AudioPlayer.GetInstance())
			return;
		
		string sound;
		if(devViewMode)
		{
			sound = PandaChecker.GetSoundName(pandaID, devSoundIndex);
			// An empty name past index 0 wraps to 0; for example, if indices 0 to 2 have sounds,
			// clicks play 0, 1, 2, 0, 1.
			if(string.IsNullOrEmpty(sound) && devSoundIndex > 0)
			{
				devSoundIndex = 0;
				sound = PandaChecker.GetSoundName(pandaID, devSoundIndex);
			}
			Debug.Log("Panda " + pandaID + " sound " + devSoundIndex + " : " + sound);
			devSoundIndex++;
		}
		else
		{
			sound = PandaChecker.GetSoundName(PandaAudioWhen.PandaTouch, pandaID);
		}
		
		if(!string.IsNullOrEmpty(sound))
			AudioPlayer.GetInstance().PlaySoundFile(sound);
	}
}
