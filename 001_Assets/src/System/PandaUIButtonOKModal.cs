using UnityEngine;

public class PandaUIButtonOKModal : PandaUIButton
{
	//확인할 창. 비어 있으면 이 버튼을 가진 ConfirmModal.
	public ConfirmModal modal;
	
	protected override void ButtonClicked()
	{
		ConfirmModal target = modal;
		Transform t = transform;
		while(target == null && t != null)
		{
			target = t.GetComponent<ConfirmModal>();
			t = t.parent;
		}
		
		if(target == null)
			return;
		
		//창 종류마다 GotConfirm이 다르므로 메시지로 보낸다.
		target.gameObject.SendMessage("GotConfirm");
		target.DeleteModal();
	}
}
