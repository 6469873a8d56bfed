/*
 * Closes a modal: it clears GameManager.isPopedUp, runs deleteCallback, then destroys modalWindow,
 * or else the nearest ConfirmModal ancestor, or else the whole root object.
 */
using UnityEngine;

public class PandaUIButtonDeleteModal : PandaUIButton
{
	//지울 창. 비어 있으면 이 버튼을 가진 ConfirmModal을 지운다.
	public GameObject modalWindow;
	
	public DeleteCallback deleteCallback;
	
	protected override void ButtonClicked()
	{
		DeleteModal();
	}
	
	public void DeleteModal()
	{
		GameManager.isPopedUp = false;
		
		if(deleteCallback != null)
		{
			deleteCallback();
			// Cleared so that a second DeleteModal call does not run the callback again.
			deleteCallback = null;
		}
		
		if(modalWindow != null)
		{
			Destroy(modalWindow);
			return;
		}
		
		ConfirmModal modal = FindModal();
		if(modal != null)
		{
			modal.DeleteModal();
		}
		else
		{
			Destroy(transform.root.gameObject);
		}
	}
	
	ConfirmModal FindModal()
	{
		Transform t = transform;
		while(t != null)
		{
			ConfirmModal modal = t.GetComponent<ConfirmModal>();
			if(modal != null)
				return modal;
			t = t.parent;
		}
		return null;
	}
}
