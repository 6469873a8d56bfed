/*
 * Button that opens a confirm modal and opens a web page in the external browser once the user
 * confirms. When no URL was set, Awake builds one from the user's clan ID and takes the clan name
 * as bjName. The text-table body then fills its {0} slot with bjName.
 */
using UnityEngine;
using System;

public class PandaUIButtonOpenBJHome : PandaUIButtonOpenModal 
{
	public string URL;
	public string bjName;

	void Awake()
	{

		if( URL == string.Empty )
		{
			URL = string.Format("http://m.afreeca.com/{0}", LCSocialPlatform.myUserInfo.clanID);
			bjName = LCSocialPlatform.myUserInfo.clanName;
		}
	}

	protected override void ButtonClicked() 
	{
		cm = Instantiate( confirmModalPrefab ) as ConfirmModal;
		cm.modalConfirmCallback = GotConfirmFromModal ;
		if (usingTextTable) 
		{
						cm.textTitle.text = PandaUITextMesh.GetText (textTitleNum);
						cm.textBody.text = String.Format (PandaUITextMesh.GetText (textBodyNum), this.bjName);
				} 
		else 
		{
						cm.textTitle.text = textTitle;
						cm.textBody.text = textBody;
				}
	}
	
	protected override void GotConfirmFromModal() 
	{
		if( !string.IsNullOrEmpty(URL) )
			Application.OpenURL(URL);
	}
}
