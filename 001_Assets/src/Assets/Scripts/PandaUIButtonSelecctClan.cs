/*
 * Button whose click override does nothing; SocialCallback writes a protocol and success flag to
 * the log.
 */
using UnityEngine;

public class PandaUIButtonSelecctClan : PandaUIButton 
{
	protected override void ButtonClicked()
	{
	
	}

	void SocialCallback(SOCIALPROTOCOL protocol, bool isSuccess)
	{
		Debug.Log(protocol + "   " + isSuccess);
	}
}
