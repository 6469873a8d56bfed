/*
 * Works like the BJ home button, opening a confirm modal and then the URL on confirmation. It also
 * drives a "new" badge from a server notice. Awake keeps the badge only while the notice is
 * flagged "T" and its ID differs from the stored "Notice" pref.
 */
using UnityEngine;
using System;

public class PandaUIButtonOpenPandaHome : PandaUIButtonOpenModal 
{
	public string URL;
	public string bjName;
    public GameObject NewBadge;
    private string noticeID;
   

    void Awake()
	{

		if( URL == string.Empty )
		{
			URL = string.Format("http://m.afreeca.com/{0}", LCSocialPlatform.myUserInfo.clanID);
			bjName = LCSocialPlatform.myUserInfo.clanName;
		}
        // The server text is split on '|': part 0 is the notice ID and part 1 the flag. For
        // example, "A|T" with the pref already "A" destroys the badge.
        string[] noticeString = PandaUITextMesh.GetServerText(9100).Split('|');

        noticeID = noticeString[0];
        if (noticeString[1].Equals("T"))
        {
            if (PlayerPrefs.GetString("Notice", "null") == noticeID)
                Destroy(NewBadge);
        }
        else
            Destroy(NewBadge);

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
        {
            // Storing the ID marks this notice as seen, so the badge is destroyed in every later
            // Awake until the server sends a new ID.
            PlayerPrefs.SetString("Notice", noticeID);
            Destroy(NewBadge);
            Application.OpenURL(URL);
        }
	}
}
