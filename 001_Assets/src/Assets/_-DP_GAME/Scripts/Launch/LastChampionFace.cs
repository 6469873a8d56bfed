/*
 * Fills in last week's champion clan name, picture and message from PlayerPrefs at start, and sets
 * a single space for any missing or empty text.
 */
using UnityEngine;

public class LastChampionFace : MonoBehaviour
{
	[SerializeField]
	private TextMesh championName;

	[SerializeField]
	private zneGifAnimation championPicture;

	[SerializeField]
	public TextMesh championTalk;

	void Start ()
	{
		if(PlayerPrefs.HasKey("LastWeekChampionClanName")
		   && !string.IsNullOrEmpty(PlayerPrefs.GetString("LastWeekChampionClanName"))) {
			championName.text = PlayerPrefs.GetString("LastWeekChampionClanName");
      
			// The picture is loaded from the stored image URL only when a clan name exists as
			// well.
			if(PlayerPrefs.HasKey("LastWeekChampionClanImg")
			   && !string.IsNullOrEmpty(PlayerPrefs.GetString("LastWeekChampionClanImg"))) {

				LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.Old_Obnenix, championPicture, PlayerPrefs.GetString("LastWeekChampionClanImg"), false);
			}	
		} else {
			championName.text = " ";
		}

		if (PlayerPrefs.HasKey("LastWeekChampionClanTalk")
		    && !string.IsNullOrEmpty(PlayerPrefs.GetString("LastWeekChampionClanTalk"))) {
			championTalk.text = PlayerPrefs.GetString("LastWeekChampionClanTalk");
		} else {
			championTalk.text = " ";
		}
	}
}
