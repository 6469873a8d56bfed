using UnityEngine;

public class PandaUIButtonLogOut : PandaUIButtonOpenModal
{
	protected override void GotConfirmFromModal()
	{
		LCSocialPlatform.Logout(SocialPlaformCallback);
	}

	void SocialPlaformCallback(SOCIALPROTOCOL protocol, bool success)
	{
		FirstLogin.windowShowed = false;
		if (success)
		{
			DestroyImmediate(AudioPlayer.GetInstance().gameObject);
			DestroyImmediate(LCSocialPlatform.LCSocialPlatformGameObject);
			LCSocialPlatform.userImageManager = null;
			
			DestroyImmediate(GameManager.loadingScreen.gameObject);
			DestroyImmediate(RestAPI.singleton.gameObject);
			RestAPI.singleton = null;
			
			LCInAppPurchaseManager.singleton = null;
			LCPrime31IABManager.singleton = null;
			GameManager.loadingScreen = null;
			
			LCSocialPlatform.AllSocialInfoClear();
			
			Application.LoadLevel(1);
		}
		else
		{
			DestroyImmediate(AudioPlayer.GetInstance().gameObject);
			DestroyImmediate(LCSocialPlatform.LCSocialPlatformGameObject);
			LCSocialPlatform.userImageManager = null;
			
			DestroyImmediate(GameManager.loadingScreen.gameObject);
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
