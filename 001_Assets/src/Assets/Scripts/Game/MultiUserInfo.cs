/*
 * Fills one player slot with level text, name and profile image, and shows or hides its ready
 * icon; any unassigned reference is skipped.
 */
using UnityEngine;

public class MultiUserInfo : MonoBehaviour{
	public zneGifAnimation profileImage;
	public TextMesh lvText;
	public TextMesh profileText;
	public GameObject ReadyIcon;
	public Material readyMat, readyDoneMat;
	
	// Use this for initialization
	void Start () {
		if(ReadyIcon != null)
		{
			// The icon starts hidden with the ready material, and SetReady only toggles its
			// visibility.
			ReadyIcon.renderer.material = readyMat;				
			ReadyIcon.renderer.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetUserInfo(int level, string name, string imageURL)
	{
		// A level of -1 or a null string skips that field, so callers can update one part alone.
		if(level != -1 && lvText != null)
			lvText.text = "LV " + level;
		if(name != null && profileText != null)
			profileText.text = name;
		if(imageURL != null && profileImage != null)
			LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, profileImage, imageURL, false);
	}
	
	public void SetReady(bool ready)
	{
		if(ReadyIcon != null)
		{
			ReadyIcon.renderer.enabled = ready;
		}
	}
}
