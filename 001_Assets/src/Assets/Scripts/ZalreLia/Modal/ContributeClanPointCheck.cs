/*
 * After a game, spawns the clan contribution popup when the last play points plus bonus reach the
 * server threshold and the user has not opted out.
 */
using UnityEngine;

public class ContributeClanPointCheck : MonoBehaviour
{		
	[SerializeField]
	private ConfirmModal_ContributeClanPoint contributeClanPointPopup;
	
	// Use this for initialization
	void Start ()
	{
		string contributePointStr = PandaUITextMesh.GetServerText( 10000 );			
		
		if( contributePointStr != null ) 
		{
			int contributePoint = int.Parse( contributePointStr );
			// The bonus is an integer percentage: 1000 points with score_bonus 15 gives 150, so
			// the total is 1150.
			int bonusScore = GameManager.lastPlayPoint * LCSocialPlatform.myUserInfo.score_bonus / 100;
			int myTotalScore = GameManager.lastPlayPoint + bonusScore;
			bool dontView = PlayerPrefs.GetInt("DontViewContributeClanPoint", 0) > 0?true:false;
			
			if( !dontView && myTotalScore >= contributePoint && contributeClanPointPopup != null)
			{
				Instantiate( contributeClanPointPopup );				
			}
		}
		
	}
}
