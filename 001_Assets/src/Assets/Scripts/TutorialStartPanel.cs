/*
 * On click, disables its own collider against repeat clicks, enables the panel animation and
 * notifies the tutorial manager.
 */
using UnityEngine;

public class TutorialStartPanel : PandaUIButton
{
	public TutorialPanelAnim anim;

	public StageManagerTutorial man;

	protected override void ButtonClicked()
	{
		GetComponent<Collider>().enabled = false;
		anim.enabled = true;
		man.TutorialStartPanelClicked();
	}
}
