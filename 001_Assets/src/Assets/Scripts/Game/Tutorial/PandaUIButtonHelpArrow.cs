/*
 * A button that moves the linked help window to its next page when isNext is set, otherwise to its
 * previous page.
 */
using UnityEngine;

public class PandaUIButtonHelpArrow : PandaUIButton
{
	public PandaUIHelpWindow window;
	public bool isNext = false;
	
	protected override void Update()
	{
		base.Update();		
	}
	
	protected override void ButtonClicked()
	{
		if( isNext )
			window.Next();
		else
			window.Prev();
	}
}
