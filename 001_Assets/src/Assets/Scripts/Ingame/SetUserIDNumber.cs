/*
 * Writes a label with the user's ID onto the text mesh once at Awake.
 */
using UnityEngine;

public class SetUserIDNumber : MonoBehaviour
{
	public TextMesh tmesh;
	
	void Awake()
	{
		tmesh.text = "AfreecaTV ID : " + LCSocialPlatform.myUserInfo.userId;
	}
}
