/*
 * Displays an invite-event panel. Awake hides the three completion markers. SetInviteEvent stores
 * the event info and writes the user's current invite count into the label.
 */
using UnityEngine;

public class InviteEventNotice : MonoBehaviour {

	public TextMesh m_TextInviteCount ;
	public GameObject  m_Complete_x10 ;
	public GameObject m_Complete_x30 ;
	public GameObject m_Complete_x60 ;
	
	public EVENTINFO m_EventInfo ;
	
	void Awake()
	{	
		m_Complete_x10.active = false ;
		m_Complete_x30.active = false ;
		m_Complete_x60.active = false ;
    }
	
	public void SetInviteEvent(EVENTINFO info) 
	{
		m_EventInfo = info ;
	
		int count = LCSocialPlatform.myUserInfo.EventCount_InviteCount ;	
		
		m_TextInviteCount.text = string.Format ("현재 {0}명",count ) ;
		
		// A marker needs a positive parameter and its end flag. Markers are only switched on here,
		// never off, so repeated calls cannot hide one.
		if ( info.eventParam1 > 0 && info.isEvent1End ) {
			m_Complete_x10.active = true ;
		}
		
		if ( info.event2Param1 > 0 && info.isEvent2End ) {
			m_Complete_x30.active = true ;
		}
		
		if ( info.event3Param1 > 0 && info.isEvent3End ) {
			m_Complete_x60.active = true ;
		}
		
	}
	
}
