/*
 * Counts three seconds down while game time is frozen, showing the number material for the whole
 * seconds left and playing a tick sound as each whole second passes. At zero it plays a voice
 * clip, raises BGM pitch, calls Sec3ResumeEnd and destroys itself.
 */
using UnityEngine;
public class Sec3ResumeScreen : MonoBehaviour
{
	public Material[] numMats;
	public GameObject sec;
	private float secLeft = 3.0f;

	void Start()
	{
		secLeft = 3.0f;
		if(AudioPlayer.GetInstance()) {
			AudioPlayer.GetInstance().PlayBGM(Soundlist.BGM_Game);
			AudioPlayer.GetInstance().ChangeBGMVolume(0.6f);
			AudioPlayer.GetInstance().ChangeBGMPitch(1.0f);
		}
	}
	
	void Update()
	{
		Time.timeScale = 0;
		// timeScale is 0, so each frame counts as one nominal frame at the target frame rate; at
		// 60 fps, each frame removes 1/60 of a second.
		secLeft -= 1f/Application.targetFrameRate;
		
		if(secLeft < 1f && secLeft+1f/Application.targetFrameRate > 1f || secLeft < 2f && secLeft+1f/Application.targetFrameRate > 2f || secLeft < 3f && secLeft+1f/Application.targetFrameRate > 3f) {
			AudioPlayer.GetInstance().PlaySoundFile("Game_StartEnd_Restart321");
		}
		
		if(secLeft <= 0) {
			if(AudioPlayer.GetInstance()) {
				AudioPlayer.GetInstance().PlaySoundFile("Game_voice_asssssaa");
				AudioPlayer.GetInstance().ChangeBGMVolume(0.6f);
				AudioPlayer.GetInstance().ChangeBGMPitch(1.4f);
			}
			TimerGage.GetInstance().Sec3ResumeEnd();
			Destroy(gameObject);
		} else {
			sec.renderer.material = numMats[(int)secLeft];
		}
	}
}
