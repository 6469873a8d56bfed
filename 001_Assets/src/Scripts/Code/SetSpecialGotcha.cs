/*
 * Shows this renderer while the last gamble's luckPoint is 80 or more, rechecked each frame. Awake
 * also plays a badge sound once, one second later.
 */
using UnityEngine;
using ZalreLia;
using IXNEBEX;

public class SetSpecialGotcha : MonoBehaviour {
	
	void Awake () {

		if (DiscoPandaGamePlatform.gambleResult.luckPoint >= 80) {
				AudioPlayer.GetInstance ().PlaySoundFileDelayed (1.0f, "Game_Result_HiscoreBadge");
				renderer.enabled = true;
				} else {
						renderer.enabled = false;
						}
			
	}
	
	// Update is called once per frame
	void Update () {
		if (DiscoPandaGamePlatform.gambleResult.luckPoint >= 80) {
				renderer.enabled = true;
		} else {
				renderer.enabled = false;
		}
	}
}
