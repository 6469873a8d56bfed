using UnityEngine;

public class SetLevel : MonoBehaviour
{
	public TextMesh tmesh;
	
	// Use this for initialization
	void Awake () {
		tmesh.text = LCSocialPlatform.myUserInfo.level.ToString();
	}
}
