/*
 * Copies the user's clan name onto the text mesh at Awake and again every frame.
 */
using UnityEngine;

public class SetClanName : MonoBehaviour {

	public TextMesh tmesh;
	
	void Awake() {
		tmesh.text = LCSocialPlatform.myUserInfo.clanName;
	}
	
	void Update() {
		tmesh.text = LCSocialPlatform.myUserInfo.clanName;
	}
}
