/*
 * ButtonClicked copies the linked ObnenixStory_RankChange render texture into a new Texture2D and
 * marks that story done, so its OnDestroy skips its own event, then logs a posted event.
 * SocialPlaformCallback restores the saved render texture and loads sceneName.
 */
using UnityEngine;
using System.Collections.Generic;


public class ObnenixStoryButton_RankChange : PandaUIButton
{
	public ObnenixStory_RankChange ks;
	
	private RenderTexture lastRT;
	
	public string petName;
	
	public string sceneName;
	
	protected override void ButtonClicked()
	{
		lastRT = RenderTexture.active;

		// ReadPixels reads from the active render texture, so ks.rt must be made active first. It
		// stays active until SocialPlaformCallback restores lastRT.
		RenderTexture.active = ks.rt;

		Texture2D s = new Texture2D(ks.rt.width, ks.rt.height);

		s.ReadPixels(new Rect(0, 0, ks.rt.width, ks.rt.height), 0, 0);
		s.Apply();
        
        ks.DoneObnenixStory = true;
        
        Dictionary<string, string> kpi_params = new Dictionary<string, string>();
		kpi_params.Add("UserID", LCSocialPlatform.myUserInfo.userId);
		kpi_params.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
		kpi_params.Add("ObnenixPost", true.ToString());
		LCFlurry.LogFlurryWithParameters("Scene_PetUnlock", false, kpi_params);
	}
	
	
	
	private void SocialPlaformCallback(SOCIALPROTOCOL protocol, bool isSuccess)
	{
		Debug.Log("ObnenixStoryButton SocialPlaformCallback");
						Debug.Log("sceneName = " + sceneName);
		Debug.Log("protocol = " + protocol);
		Debug.Log("isSuccess = " + isSuccess);
		
		RenderTexture.active = lastRT;
		Application.LoadLevel(sceneName);
	}
}
