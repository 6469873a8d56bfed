/*
 * Variant of PandaUIButtonFBLogin that activates its own GameObject before running the base Start.
 */
using UnityEngine;

public class PandaUIButtonFBLoginAndroid : PandaUIButtonFBLogin
{
    protected override void Start()
    {
		gameObject.SetActive(true);
		
		base.Start();
    }
	
	protected override void ButtonClicked()
	{
		base.ButtonClicked();		
	}
}
