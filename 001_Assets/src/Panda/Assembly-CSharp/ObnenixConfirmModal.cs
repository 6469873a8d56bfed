/*
 * Confirm modal that carries a picture, text settings and a message type. TextInit asks the
 * attached refresh button to set its text.
 */
using UnityEngine;

public class ObnenixConfirmModal : ConfirmModal
{
	public zneGifAnimation picture;

	public int textIndex;

	public string changeText;

	public string obnenixMessage;

	public PandaUIButtonTextRefrash m_PandaTextRefrash;

	public SOCIALMESSAGETYPE m_Type;

	public void TextInit()
	{
		m_PandaTextRefrash.SetText();
	}
}
