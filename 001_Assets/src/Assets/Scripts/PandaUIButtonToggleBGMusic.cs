/*
 * Toggle bound to GameManager.BGMusic. Start shows the current state, and each click flips it,
 * stops or starts the music and stores 1 or 0 under GameOptionBGMPlay in PlayerPrefs.
 */
using UnityEngine;

public class PandaUIButtonToggleBGMusic : PandaUIButtonToggle
{
	protected override void Start()
	{
		base.Start();
		if (GameManager.BGMusic)
		{
			TurnOn();
		}
		else
		{
			TurnOff();
		}
	}

	protected override void ButtonClicked()
	{
		if (GameManager.BGMusic)
		{
			GameManager.BGMusic = false;
			// The flag and the saved preference change even when no AudioPlayer instance exists.
			if (AudioPlayer.GetInstance())
			{
				AudioPlayer.GetInstance().StopBGM();
			}
			TurnOff();
			PlayerPrefs.SetInt("GameOptionBGMPlay", 0);
			PlayerPrefs.Save();
		}
		else
		{
			GameManager.BGMusic = true;
			if (AudioPlayer.GetInstance())
			{
				AudioPlayer.GetInstance().PlayBGM(Soundlist.BGM_Menu);
				// Turning music on always starts the menu track at volume 0.6 and pitch 1,
				// whatever scene is current.
				AudioPlayer.GetInstance().ChangeBGMVolume(0.6f);
				AudioPlayer.GetInstance().ChangeBGMPitch(1f);
			}
			TurnOn();
			PlayerPrefs.SetInt("GameOptionBGMPlay", 1);
			PlayerPrefs.Save();
		}
	}
}
