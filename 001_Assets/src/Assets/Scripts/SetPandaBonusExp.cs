/*
 * Each frame, shows the exp bonus percentage and its icon when the user's pandaExpBonus is
 * nonzero, and hides both when it is zero; GameResultBox reads these flags.
 */
using UnityEngine;

public class SetPandaBonusExp : MonoBehaviour
{
	public TextMesh tmesh;
	public GameObject board;
	public TextMesh submesh;
	public GameObject expImage;
	
	public void Update () {
		if ( LCSocialPlatform.myUserInfo.pandaExpBonus == 0 ) {
			tmesh.renderer.enabled = false;
			// submesh is hidden in both branches.
			submesh.renderer.enabled = false;
			expImage.renderer.enabled = false;
		} else {
			tmesh.renderer.enabled = true;
			expImage.renderer.enabled = true;
			submesh.renderer.enabled = false;
			tmesh.text = LCSocialPlatform.myUserInfo.pandaExpBonus.ToString() + "%";
		}
	}
}
