/*
 * Button that runs a delegate assigned at run time; with none assigned, a click does nothing.
 */
using UnityEngine;

public class PandaUIButtonCallback : PandaUIButton
{
	public delegate void ButtonCallback();
	
	public ButtonCallback pandaUIButtonCallback;
	
	protected override void ButtonClicked()
	{
		if(pandaUIButtonCallback != null)
			pandaUIButtonCallback();
	}
}
