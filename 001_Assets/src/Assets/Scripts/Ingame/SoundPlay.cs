/*
 * Plays one sound on Awake, a named file if given or else the listed sound, optionally delayed and
 * by chance, then removes itself.
 */
using UnityEngine;

public class SoundPlay : MonoBehaviour {
	public Soundlist sound;
	public float delay;
	public string soundFile = string.Empty;
	public int percent = 100;
	
	private void Awake() {
		// Random.Range gives 0 to 99; with percent 30 the sound plays for 31 of those values.
		if(percent != 100 && Random.Range(0,100) > percent) return;
		
		if(AudioPlayer.GetInstance()) {
			if(delay == 0) {
				if(soundFile != string.Empty) {
					AudioPlayer.GetInstance().PlaySoundFile(soundFile);
				} else {
					AudioPlayer.GetInstance().PlaySound(sound);
				}
				Destroy(this);
			} else {
				Invoke("PlaySoundDelayed", delay);
			}
		}
	}
	
	public void PlaySoundDelayed() {
		if(soundFile != string.Empty) {
			AudioPlayer.GetInstance().PlaySoundFile(soundFile);
		} else {
			AudioPlayer.GetInstance().PlaySound(sound);
		}
		Destroy(this);
	}
}
