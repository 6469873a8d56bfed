/*
 * Sets BGM volume and pitch, plays a track either at Awake or after delay seconds, and then
 * removes itself. With randSelect on, an even game play count plays sound and an odd one plays
 * sound2.
 */
using UnityEngine;

public class SoundBGMPlay : MonoBehaviour {
	public Soundlist sound;
	public Soundlist sound2;
	public float delay;
	public bool randSelect;
	
	private void Awake() {
		// Without an audio player nothing plays and the component stays attached.
		if(AudioPlayer.GetInstance()) {
			AudioPlayer.GetInstance().ChangeBGMVolume(0.6f);
			AudioPlayer.GetInstance().ChangeBGMPitch(1f);
			if(delay == 0) {
				if(randSelect) {
					if(LCSocialPlatform.myUserInfo.EventCount_GamePlayCount % 2 == 0) {
						AudioPlayer.GetInstance().PlayBGM(sound);
					} else {
						AudioPlayer.GetInstance().PlayBGM(sound2);
					}
				} else {
					AudioPlayer.GetInstance().PlayBGM(sound);
				}
				Destroy(this);
			} else {
				Invoke("PlayBGMDelayed", delay);
			}
		}
	}
	
	public void PlayBGMDelayed() {
		if(randSelect) {
			if(LCSocialPlatform.myUserInfo.EventCount_GamePlayCount % 2 == 0) {
				AudioPlayer.GetInstance().PlayBGM(sound);
			} else {
				AudioPlayer.GetInstance().PlayBGM(sound2);
			}
		} else {
			AudioPlayer.GetInstance().PlayBGM(sound);
		}
		Destroy(this);
	}
}
