/*
 * Toggle bound to GameManager.DataSave. Start mirrors the flag, and each click flips it, updates
 * the toggle's look and writes the choice to GameOptionDataSave in PlayerPrefs.
 */
using UnityEngine;

public class PandaUIButtonToggleDataSaveMode : PandaUIButtonToggle
{
	protected override void Start()
	{
		base.Start();
		if (GameManager.DataSave)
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
		if (GameManager.DataSave)
		{
			GameManager.DataSave = false;
			TurnOff();
			PlayerPrefs.SetInt("GameOptionDataSave", 1);
			PlayerPrefs.Save();
		}
		else
		{
			GameManager.DataSave = true;
			TurnOn();
			PlayerPrefs.SetInt("GameOptionDataSave", 0);
			PlayerPrefs.Save();
		}
	}
}
