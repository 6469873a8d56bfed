/*
 * Asks the server to unlock petID's hidden level. When disconnected, it shows an error instead;
 * otherwise it shows the loading screen. On success, it loads the PetLevelUp scene only when the
 * status is "success_unlock_hidden_level".
 */
using UnityEngine;
using System.Collections;
using WELROFEN;

public class PandaUIButtonHiddenLevelUp : PandaUIButton 
{
	public PetServerID petID;
	protected override void ButtonClicked()
	{
		if(LCRestAPI.connectionType == LCRestAPIConnectionType.Disconnect)
		{
			GameManager.loadingScreen.Error(PandaUITextMesh.GetText(2213),PandaUITextMesh.GetText(10124));
			return;
		}
		IXNEBEX.Server.Request.Pet.HiddenLevelUp(HiddenLevelUpCallback,((int)petID).ToString());
		GameManager.ShotLoadingScreenOn(true, -20f);
	}
	
	void HiddenLevelUpCallback(LCRestAPIResultType returnType, WWW www, string returnString, Hashtable returnTable)
	{
		switch(returnType)
		{
			// TryAgain leaves the loading screen on; every other result turns it off.
			case LCRestAPIResultType.TryAgain:
				break;
				
			case LCRestAPIResultType.Success:
				GameManager.LoadingScreenOff();
				if(returnTable!= null && returnTable["status"] != null && returnTable["status"].ToString() != string.Empty && returnTable["status"].ToString() == "success_unlock_hidden_level")
				{
					Application.LoadLevel("PetLevelUp");	
				}
				break;
			
			default:
				GameManager.LoadingScreenOff();
				break;
		}
	}
}
