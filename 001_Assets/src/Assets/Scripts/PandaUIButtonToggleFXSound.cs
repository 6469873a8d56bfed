/*
 * Toggle bound to GameManager.FXSound. Start mirrors the flag, and each click flips it, updates
 * the look and saves 1 for on or 0 for off under GameOptionSFXPlay, with PlayerPrefs.Save writing
 * it out at once.
 */
using UnityEngine;

public class PandaUIButtonToggleFXSound : PandaUIButtonToggle
{
	protected override void Start()
	{
		base.Start();
		if (GameManager.FXSound)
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
		if (GameManager.FXSound)
		{
			GameManager.FXSound = false;
			TurnOff();
			PlayerPrefs.SetInt("GameOptionSFXPlay", 0);
			PlayerPrefs.Save();
		}
		else
		{
			GameManager.FXSound = true;
			TurnOn();
			PlayerPrefs.SetInt("GameOptionSFXPlay", 1);
			PlayerPrefs.Save();
		}
	}
}
