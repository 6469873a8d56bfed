/*
 * A confirm modal showing how many clan contribution units the player's score earns, with the
 * clan's picture and name. The per-unit threshold comes from server text 10000. If the checkbox is
 * ticked when confirming, a PlayerPrefs flag is saved that ContributeClanPointCheck reads to stop
 * showing this popup.
 */
using UnityEngine;

public class ConfirmModal_ContributeClanPoint : ConfirmModal
{
	[SerializeField]
	private TextMesh contributePoint;
	
	[SerializeField]
	private zneGifAnimation clanPicture;
	[SerializeField]
	private TextMesh clanName;
	[SerializeField]
	private PandaUIButtonCheckBox checkBox;
	
	[SerializeField]
	private PandaUIButtonOKModal okButton;
	[SerializeField]
	private TextMesh takingTalkText;
		
	// Use this for initialization
	protected override void Start ()
	{	
		base.Start();		
		// Assigned after base.Start, so confirming this modal runs ConfirmCallback.
		modalConfirmCallback = new ModalConfirmCallback( this.ConfirmCallback );
		
		// int.Parse throws if server text 10000 is missing or not a number.
		setPointInfo( LCSocialPlatform.myUserInfo.score, int.Parse( PandaUITextMesh.GetServerText( 10000 ) ) );
		SetClanInfo();
	}
	
	//클랜 정보 설정
	private void SetClanInfo()
	{			
		LCSocialPlatform.LoadUserProfileImage_URL( PLATFORM.AfreecaTV, clanPicture, LCSocialPlatform.myUserInfo.clanProfileUrl, false );
	
		clanName.text = LCSocialPlatform.myUserInfo.clanName;
	}
	
	//점수.
	private void setPointInfo( int totalScore, int targetPoint )
	{
		// Integer division: a score of 2500 with a target of 1000 shows 2.
		contributePoint.text = string.Format( PandaUITextMesh.GetText( 2272 ), targetPoint.ToString(), ( totalScore / targetPoint ).ToString() );
		takingTalkText.text = string.Format( PandaUITextMesh.GetText( 2273 ), ( totalScore / targetPoint ).ToString() );
	}
	
	private void ConfirmCallback()
	{
		if( checkBox.selected )
		{
			PlayerPrefs.SetInt( "DontViewContributeClanPoint", 1 );
		}
	}
}
