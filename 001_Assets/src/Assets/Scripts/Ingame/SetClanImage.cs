/*
 * Loads the clan profile image into the gif component at Awake. Each frame it compares the user's
 * clan ID with the last one loaded and reloads the image when they differ.
 */
using UnityEngine;

public class SetClanImage : MonoBehaviour {
	
	private string loadedClanID;
	public zneGifAnimation image;
	
	// Use this for initialization
	void Awake () {
		LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, image, LCSocialPlatform.myUserInfo.clanProfileUrl, true);
		loadedClanID = LCSocialPlatform.myUserInfo.clanID;
	}
	
	void Update() {
		if(LCSocialPlatform.myUserInfo.clanID != loadedClanID) {
			LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, image, LCSocialPlatform.myUserInfo.clanProfileUrl, true);
			loadedClanID = LCSocialPlatform.myUserInfo.clanID;
		}
	}
}
