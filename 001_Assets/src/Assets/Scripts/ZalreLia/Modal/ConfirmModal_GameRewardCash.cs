/*
 * Shows a cash bonus popup with a dancing panda when the user has a bonus, and destroys itself at
 * once otherwise.
 */
using UnityEngine;

public class ConfirmModal_GameRewardCash : ConfirmModal
{
	[SerializeField]
	private TextMesh rewardCashText;	

	// Use this for initialization
	protected override void Start ()
	{	
		base.Start();
		
		
		if(LCSocialPlatform.myUserInfo.cashBonusPanda > 0)
		{
			rewardCashText.text = "X " + LCSocialPlatform.myUserInfo.cashBonusPanda.ToString();
			
			// Template 2260 takes the reward name and the bonus amount.
			textBody.text = string.Format( PandaUITextMesh.GetText( 2260 ), "다이아몬드", LCSocialPlatform.myUserInfo.cashBonusPanda.ToString() );
			textTitle.text = PandaUITextMesh.GetText( 2259 );
			
			PANDAINFO p = PandaChecker.GetActivePandainfo(true);
			if( p != null )
			{			
				GameObject g = null;
				// The dancing panda for the active panda info is placed in world space before
				// parenting, so it keeps that pose and is destroyed with the popup.
				g = PandaChecker.InstantiateDancingPandaNormal(int.Parse(p.id)).gameObject;
				if( g != null )
				{
					g.animation.Play("Dance04");
					g.transform.position = new Vector3( 0.0f, -1.603119f, -17.13573f );
					g.transform.localEulerAngles = new Vector3( 0.0f, 180f, 0.0f );
					
					g.transform.localScale *= 1.2f;
					
					g.transform.parent = this.transform;
				}
			}
		}
		else
		{
			Destroy(this.gameObject);
		}
	}
}
