/*
 * Shows an event notice whose "today" and "never" checkboxes are kept only in the login event
 * window. When the notice is destroyed, any ticked choice is saved to PlayerPrefs under "EventID_"
 * plus ID, and then the delete callback runs.
 */
using UnityEngine;
using System;
using WELROFEN;

public class EventNotice : MonoBehaviour
{
	public string					ID;
	public TextMesh 				textTitle;
	public TextMesh 				textBody;
	
	public PandaUIButtonCheckBox 	checkBoxToday;
	public TextMesh					checkBoxTodayString;
	
	public PandaUIButtonCheckBox checkBoxNever;
	public TextMesh checkBoxNeverString;
	
    public GameObject ImageBox;
	public PandaUIButtonOpenEventURL URLButton;
	
	public EventNoticeDeleteCallback deleteCallback;	
	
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
	
	/// <summary>
	/// Awake destroys the checkboxes outside the login event window, so Unity's null checks below
	/// normally fail then and nothing is saved.
	/// </summary>
	void  OnDestroy()
	{
		// 이벤트도 체크 박스 저장 Data 쓸수 있도록...
		if (checkBoxNever != null && checkBoxNever.selected)
		{		
			// 99 marks "never show again"; it lies outside the 1..31 day range, so it can't be
			// mistaken for a saved day.
			PlayerPrefs.SetInt(string.Format("EventID_{0}", this.ID), 99);
			PlayerPrefs.Save();
		}
		else if (checkBoxToday != null && checkBoxToday.selected)
		{
			DateTime currentTime = LCTimeHelper.ConvertFromUnixTimestamp(LCPlatform.currentServerUnixTime);
			
			// Only the server day-of-month is stored, e.g. 14 for the 14th, so readers compare
			// days rather than full dates.
			PlayerPrefs.SetInt(string.Format("EventID_{0}", this.ID), currentTime.Day);
			PlayerPrefs.Save();
		}			
		
		if(deleteCallback != null)
		{
			deleteCallback();
		}
	}	
}
