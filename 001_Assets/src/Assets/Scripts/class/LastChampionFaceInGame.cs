/*
 * Shows last week's champion clan name and picture from saved preferences and destroys itself when
 * no name is stored. While it is alive, it scales itself by an animation curve over elapsed time.
 */
using UnityEngine;

public class LastChampionFaceInGame : MonoBehaviour {
	[SerializeField] private TextMesh championName;
	[SerializeField] private zneGifAnimation championPicture;

	[SerializeField] private AnimationCurve scaleAnimationCurve;

	private float time;
	private Vector3 defaultScale;

	void Awake(){
		defaultScale = transform.localScale;
	}

	void Start(){
		if(PlayerPrefs.HasKey("LastWeekChampionClanName") && !string.IsNullOrEmpty(PlayerPrefs.GetString("LastWeekChampionClanName"))){
			championName.text = PlayerPrefs.GetString("LastWeekChampionClanName");

			// The picture is requested only when a name exists, and an empty stored value counts
			// as missing.
			if(PlayerPrefs.HasKey("LastWeekChampionClanImg") && !string.IsNullOrEmpty(PlayerPrefs.GetString("LastWeekChampionClanImg"))){
				LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, championPicture, PlayerPrefs.GetString("LastWeekChampionClanImg"), false);
			}
		}
		else{
			Destroy(gameObject);
		}
	}

	void Update(){
		time += Time.deltaTime;
		// Scale is relative to the scale captured in Awake, so a curve value of 1 keeps the
		// original size.
		transform.localScale = defaultScale * scaleAnimationCurve.Evaluate (time);
	}
}
