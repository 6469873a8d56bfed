/*
 * Opens URL on click; an empty or null URL does nothing.
 */
using UnityEngine;

public class PandaUIButtonOpenEventURL : PandaUIButton
{
	public string URL;
	
	protected override void ButtonClicked()
	{
		if(!string.IsNullOrEmpty(URL))
			Application.OpenURL(URL);
	}
}
