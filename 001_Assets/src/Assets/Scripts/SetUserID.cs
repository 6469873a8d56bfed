/*
 * Button that copies the player's user ID to the clipboard and spawns a PandaUIShotNotice showing
 * that ID above a localized message.
 */
using UnityEngine;

public class SetUserID : PandaUIButton
{
	 public TextMesh tmesh;
	 public PandaUIShotNotice copyConfirmModal;

     private void Awake()
     {
     }

	protected override void ButtonClicked()
	{
		LCPlatform.CopyToClipBoard(LCSocialPlatform.myUserInfo.userId);
		
		var confirmNotice = Instantiate(copyConfirmModal) as PandaUIShotNotice;
		confirmNotice.m_Text.text = "USER ID : " + LCSocialPlatform.myUserInfo.userId + "\n\n" + PandaUITextMesh.GetText(10120);
	}
}
