/*
 * A confirm modal showing the user's weekly clan contribution points with the clan picture and
 * name; confirming adds no action of its own.
 */
using UnityEngine;

public class ConfirmModal_ContributeWeeklyClanPoint : ConfirmModal
{
	[SerializeField]
	private TextMesh contributeText;
	[SerializeField]
	private zneGifAnimation clanPicture;
	[SerializeField]
	private TextMesh clanName;
		
	[SerializeField]
	private PandaUIButtonOKModal okButton;
		
	// Use this for initialization
	protected override void Start ()
	{	
		base.Start();		
		// The callback is empty, so confirming only runs the base modal behaviour.
		modalConfirmCallback = new ModalConfirmCallback( this.ConfirmCallback );
		
		setPointInfo( LCSocialPlatform.myUserInfo.contributeClanPoint );
		SetClanInfo();
	}
	
	//클랜 정보 설정
	public void SetClanInfo()
	{			
		LCSocialPlatform.LoadUserProfileImage_URL( PLATFORM.AfreecaTV, clanPicture, LCSocialPlatform.myUserInfo.clanProfileUrl, false );
		clanName.text = LCSocialPlatform.myUserInfo.clanName;
	}
	
	//점수.
	public void setPointInfo( int point )
	{
		// Text template 2276 receives the point count as its only argument.
		contributeText.text = string.Format( PandaUITextMesh.GetText( 2276 ), point.ToString() );
		
	}
	
	private void ConfirmCallback()
	{
	}
}
