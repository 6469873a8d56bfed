/*
 * Keeps the new-settings badge only when server text 9200, split as "id|flag", has flag "T" and
 * the stored "Setting" pref differs from that id; the id is also stored in SettingID.
 */
using UnityEngine;

public class SettingNewBadge : MonoBehaviour {

	public static string SettingID;

	// Use this for initialization
	void Awake () {

		try
		{
			string[] templist = PandaUITextMesh.GetServerText (9200).Split('|');

			SettingID = templist[0];

			if(templist[1].Equals ("T"))
			{
				if(PlayerPrefs.GetString("Setting", "null") == SettingID)
				{
					Destroy (this.gameObject);
				}
			}
			else
			{
				Destroy(this.gameObject);
			}
		}
		catch
		{
			Debug.Log ("Setting New Badge : Error");
		}
	}
}
