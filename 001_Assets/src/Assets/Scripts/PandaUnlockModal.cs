/*
 * Confirmation modal that shows an unlocked panda dancing inside it with its name, and loads the
 * BuffPanda scene once confirmed.
 */
using UnityEngine;
using IXNEBEX;
using WELROFEN;

public class PandaUnlockModal : ConfirmModal
{
	public void GotConfirm()
	{
		base.GotConfirm();
		// The scene loads only after the base confirm handling has run.
		Application.LoadLevel("BuffPanda");
	}
	
	public void SetPanda( PANDAINFO pandaInfo )
	{
		Debug.Log("PandaUnlockModal.SetPanda : pandaInfo.id = " + pandaInfo.id);
		GameObject panda = PandaChecker.InstantiateDancingPandaNormal(int.Parse(pandaInfo.id)).gameObject;
		panda.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
		panda.animation.Play("Dance01");
		// The panda is parented before its local position is set, so it sits at the modal's
		// origin, offset -1 on z.
		panda.transform.parent = gameObject.transform;
		panda.transform.localPosition = new Vector3(0f, 0f, -1f);
		
		textBody.text = pandaInfo.name;
	}

}
