/*
 * A click sets the global Time.timeScale to this button's value; 0 freezes time-driven motion and
 * 1 restores normal speed.
 */
using UnityEngine;

public class PandaUIButtonShowTimePlay : PandaUIButton
{
	public float timeScale = 1;

	protected override void ButtonClicked()
	{
		Time.timeScale = timeScale;
	}
}
