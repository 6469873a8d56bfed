/*
 * Shows the server-set required level while the player's level is below it; otherwise destroys
 * this object.
 */
using UnityEngine;

public class PandaMultiLock : MonoBehaviour {

	[SerializeField] TextMesh _level;

	void Awake () {
		if(LCSocialPlatform.myUserInfo.level < int.Parse(PandaUITextMesh.GetServerText(90006)))
		{
			_level.text = PandaUITextMesh.GetServerText(90006);
		}
		else 
		{
			Destroy(this.gameObject);
		}
	}
}
