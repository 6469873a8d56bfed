/*
 * Button that plays a chosen sound on click, optionally after a delay, instead of the usual click
 * sound.
 */
using UnityEngine;

public class SoundPlayWhenHit : PandaUIButton {
	public Soundlist sound;
	public float delay;
	
	protected override void ButtonClicked()
	{
		if(AudioPlayer.GetInstance()) {
			if(delay == 0) {
				AudioPlayer.GetInstance().PlaySound(sound);
			} else {
				Invoke("PlaySoundDelayed", delay);
			}
		}
	}
	
	public void PlaySoundDelayed() {
		AudioPlayer.GetInstance().PlaySound(sound);
	}
	
	/// <summary>
	/// Left empty so the base click sound does not also play.
	/// </summary>
	protected override void PlayClickSound() { }
	
}
