/*
 * Shows a notice window. GameManager.isPopedUp stays true from Start until the window is
 * destroyed. Its "today" and "never" checkboxes exist only in the login event window. On
 * destruction, a ticked choice is saved under "NoticeID_" plus ID (99 for never, otherwise the
 * server day-of-month) before the delete callback runs.
 */
using UnityEngine;
using System;
using WELROFEN;

public class Notice : MonoBehaviour
{
	public string					ID;
	public TextMesh 				textTitle;
	public TextMesh 				textBody;
	public GameObject 				Image; 
	
	public PandaUIButtonCheckBox 	checkBoxToday;
	public TextMesh					checkBoxTodayString;
	
	public PandaUIButtonCheckBox checkBoxNever;
	public TextMesh checkBoxNeverString;
	
	public PandaUIButtonDeleteModal ConfirmButton;
	public NoticeDeleteCallback		deleteCallback;	
	
	void Awake() 
	{
		if (!GameManager.isLoginEventWindow)
		{	// Today버튼과 확인 버튼이 로그인 전 이벤트일 때만 항상 존재해야한다.
			if(checkBoxToday)
			{				
				Destroy(checkBoxToday.gameObject);	
			}
			
			if (checkBoxTodayString)
			{				
				Destroy(checkBoxTodayString.gameObject);					
			}
			
			if(checkBoxNever)
			{
				Destroy(checkBoxNever.gameObject);			
			}
			
			if (checkBoxNeverString)
			{
				Destroy(checkBoxNeverString.gameObject);			
			}
		}	
	}
	
	// Use this for initialization
	void Start ()
	{
		// Set in Start and cleared in OnDestroy, so the flag tracks whether this window is alive.
		GameManager.isPopedUp = true;
	}
	
	/// <summary>
	/// Outside the login event window, Awake has destroyed the checkboxes, so the null checks below
	/// normally skip saving.
	/// </summary>
	void  OnDestroy()
	{
		GameManager.isPopedUp = false;
		
		if (checkBoxNever != null && checkBoxNever.selected)
		{		
			PlayerPrefs.SetInt(string.Format("NoticeID_{0}", this.ID), 99);
			PlayerPrefs.Save();
		}
		else if (checkBoxToday != null && checkBoxToday.selected)
		{
			DateTime currentTime = LCTimeHelper.ConvertFromUnixTimestamp(LCPlatform.currentServerUnixTime);
			
			PlayerPrefs.SetInt(string.Format("NoticeID_{0}", this.ID), currentTime.Day);
			PlayerPrefs.Save();
		}			
		
		if(deleteCallback != null)
		{
			deleteCallback();
		}
	}
}
