/*
 * Each frame, shows the score bonus percentage and its icon when the user's pandaScoreBonus is
 * nonzero, and hides both when it is zero; GameResultBox reads these flags.
 */
using UnityEngine;

public class SetPandaBonusScore : MonoBehaviour
{
	public TextMesh tmesh;
	public GameObject board;
	public TextMesh submesh;
	public TextMesh scoreImage;

	public void Update () {
		if ( LCSocialPlatform.myUserInfo.pandaScoreBonus == 0 ) {
			tmesh.renderer.enabled = false;
			// submesh is hidden in both branches.
			submesh.renderer.enabled = false;
			scoreImage.renderer.enabled = false;
		} else {
			tmesh.renderer.enabled = true;
			scoreImage.renderer.enabled = true;
			submesh.renderer.enabled = false;
			tmesh.text = LCSocialPlatform.myUserInfo.pandaScoreBonus.ToString() + "%";
		}
	}
	
}
