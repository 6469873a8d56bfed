/*
 * Button that, on click, activates its assigned modalWindow and all of its children, doing nothing
 * when none is set.
 */
using UnityEngine;

public class PandaUIButtonActiveModal : PandaUIButton
{
	public GameObject modalWindow;
	
	public DeleteCallback deleteCallback;
	
	public PandaUIButtonActiveModal()
	{}
	
	protected override void Update()
	{
		base.Update();	
	}
	
	protected override void ButtonClicked()
	{
		if( this.modalWindow != null)
		{
			modalWindow.gameObject.SetActiveRecursively( true);
		}
	}
}
