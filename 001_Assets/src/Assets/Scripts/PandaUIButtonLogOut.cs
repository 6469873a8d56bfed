/*
 * Once the user confirms the logout modal, this asks the social platform to log out. In the
 * callback it destroys the audio player, the social platform object, the loading screen and the
 * REST client, then clears their static references and the social info. On success it then reloads
 * scene 1.
 */
using UnityEngine;

public class PandaUIButtonLogOut : PandaUIButtonOpenModal
{
	protected override void GotConfirmFromModal()
	{
		LCSocialPlatform.Logout(SocialPlaformCallback);
	}

	void SocialPlaformCallback(SOCIALPROTOCOL protocol, bool success)
	{
		// Reset on both outcomes, before any teardown.
		FirstLogin.windowShowed = false;
		if (success)
		{
			if (AudioPlayer.GetInstance() != null)
				DestroyImmediate(AudioPlayer.GetInstance().gameObject);
			DestroyImmediate(LCSocialPlatform.LCSocialPlatformGameObject);
			LCSocialPlatform.userImageManager = null;
			
			if (GameManager.loadingScreen != null)
				DestroyImmediate(GameManager.loadingScreen.gameObject);
			if (RestAPI.singleton != null)
				DestroyImmediate(RestAPI.singleton.gameObject);
			// Nulled only after the destroy above, which needs this reference.
			RestAPI.singleton = null;
			
			LCInAppPurchaseManager.singleton = null;
			LCPrime31IABManager.singleton = null;
			GameManager.loadingScreen = null;
			
			LCSocialPlatform.AllSocialInfoClear();
			
			// Reached only on success. The failure branch repeats the same teardown and starts
			// another logout instead of loading a scene.
			Application.LoadLevel(1);
		}
		else
		{
			if (AudioPlayer.GetInstance() != null)
				DestroyImmediate(AudioPlayer.GetInstance().gameObject);
			DestroyImmediate(LCSocialPlatform.LCSocialPlatformGameObject);
			LCSocialPlatform.userImageManager = null;
			
			if (GameManager.loadingScreen != null)
				DestroyImmediate(GameManager.loadingScreen.gameObject);
			if (RestAPI.singleton != null)
				DestroyImmediate(RestAPI.singleton.gameObject);
			RestAPI.singleton = null;
			
			LCInAppPurchaseManager.singleton = null;
			LCPrime31IABManager.singleton = null;
			GameManager.loadingScreen = null;
			LCSocialPlatform.AllSocialInfoClear();
			LCSocialPlatform.Logout(SocialPlaformCallback);
		}
	}
}
