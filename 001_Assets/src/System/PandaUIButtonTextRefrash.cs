/*
 * Switches the message of the enclosing ObnenixConfirmModal among texts 1 to 3, fetched as push
 * message 200 plus the modal's type, with [SenderName] replaced by the player's first name.
 */
using UnityEngine;

//쪽지 보내기 창의 문구를 바꾼다.
public class PandaUIButtonTextRefrash : PandaUIButton
{
	public ObnenixConfirmModal modal;
	public TextMesh messageText;
	
	protected override void ButtonClicked()
	{
		ObnenixConfirmModal target = GetModal();
		if(target == null)
			return;
		
		//문구 1~3 을 돌아가며
		target.textIndex = target.textIndex % 3 + 1;
		SetText();
	}
	
	public void SetText()
	{
		ObnenixConfirmModal target = GetModal();
		if(target == null)
			return;
		
		string text = IXNEBEX.LocaleTextManager.GetPushMessage(200 + (int)target.m_Type, target.textIndex);
		text = text.Replace("[SenderName]", LCSocialPlatform.myUserInfo.userFirstName);
		
		target.obnenixMessage = text;
		
		if(messageText != null)
			messageText.text = text;
	}
	
	ObnenixConfirmModal GetModal()
	{
		Transform t = transform;
		// The found modal is cached in the field, so the parent search stops once one is known.
		while(modal == null && t != null)
		{
			modal = t.GetComponent<ObnenixConfirmModal>();
			t = t.parent;
		}
		return modal;
	}
}
