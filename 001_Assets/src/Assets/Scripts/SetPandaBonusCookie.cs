/*
 * Each frame, shows the coin bonus percentage and its icon when the user's pandaCoinBonus is
 * nonzero, and hides both when it is zero; GameResultBox reads these flags.
 */
using UnityEngine;

public class SetPandaBonusCookie : MonoBehaviour
{
	public TextMesh tmesh;
	public GameObject board;
	public TextMesh submesh;
	public GameObject coinImage;
	
	public void Update () {
		if ( LCSocialPlatform.myUserInfo.pandaCoinBonus == 0 ) {
			tmesh.renderer.enabled = false;
			// submesh is hidden in both branches.
			submesh.renderer.enabled = false;
			coinImage.renderer.enabled = false;
		} else {
			tmesh.renderer.enabled = true;
			coinImage.renderer.enabled = true;
			submesh.renderer.enabled = false;
			tmesh.text = LCSocialPlatform.myUserInfo.pandaCoinBonus.ToString() + "%";
		}
	}
}
