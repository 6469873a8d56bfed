/*
 * Shows the outcome of a panda gacha draw, read from the shared
 * DiscoPandaGamePlatform.gamblePandaResult. Awake sets GameManager.isGotchaDoneWindow and
 * OnDestroy clears it, so the flag is true while this window exists. Start resets the reward
 * displays and wires the post button. It then either shows a level-up ticket or calls SetPanda,
 * which spawns the dancing model, picks a grade sign and shows a cash, coin or text reward.
 */
using UnityEngine;
using WELROFEN;

public class GotchaPandaDone : MonoBehaviour
{
	[SerializeField] GameObject			lostRewardCash;
	[SerializeField] GameObject			lostRewardCoin;
	[SerializeField] TextMesh			lostRewardAmount;
	[SerializeField] TextMesh			title;
	[SerializeField] TextMesh			description;
	[SerializeField] HeroPandaNormal	pandaFbx;
	[SerializeField] GameObject			levelUpTicketImage;

	public PandaUIButtonCallback		buttonCloseCallback;
	[SerializeField] PandaUIButtonCallback	buttonPost;
	[SerializeField] GameObject			signClass;
	[SerializeField] Material[]			signMats;

	public GameObject buttonClose;
	public GameObject buttonShare;

	void Awake()
	{
		GameManager.isGotchaDoneWindow = true;
	}

	void Start()
	{
		if(AudioPlayer.GetInstance())
			AudioPlayer.GetInstance().PlaySoundFile( "Game_Result_ResultWindow" );

		// Both reward icons start hidden and the amount starts blank, so only the matching branch
		// in SetPanda shows one.
		lostRewardCash.renderer.enabled = false;
		lostRewardCoin.renderer.enabled = false;
		lostRewardAmount.text = string.Empty;
		levelUpTicketImage.active = false;

		// The post result only shows a toast on success. A failed post gives no feedback.
		buttonPost.pandaUIButtonCallback =	() =>	{	
			LCSocialPlatform.Post(
				(SOCIALPROTOCOL protocol, bool isSuccess) =>
				{
					if ( isSuccess )
					{
						LCPlatform.ShowToastLog( "Facebook Post!!!" );
					}
				} ,
				FacebookPostType.PandaUnlock );
		};
		
		// A ticket reward wins over everything else. No panda is shown and no analytics event is
		// sent.
		if( DiscoPandaGamePlatform.gamblePandaResult.rewardLevelUpTicket > 0 )
		{
			SetLevelUpTicket();
		} else 
		{
			SetPanda( DiscoPandaGamePlatform.gamblePandaResult.resultPandaID,
				      DiscoPandaGamePlatform.gamblePandaResult.rewardCash,
					  DiscoPandaGamePlatform.gamblePandaResult.rewardCoin );
			// This is true when either reward is zero. For example, cash 0 and coin 50 passes. If
			// not logged in to Facebook, the close button is centred at x = 0 and the share button
			// is removed.
			if(DiscoPandaGamePlatform.gamblePandaResult.rewardCoin == 0 || DiscoPandaGamePlatform.gamblePandaResult.rewardCash == 0)
			{
                if (WELROFEN.LCFacebook.isLogin == false)
                {
					buttonClose.transform.localPosition = new Vector3(0, buttonClose.transform.localPosition.y, buttonClose.transform.localPosition.z);
                    Destroy(buttonShare.gameObject);
                }
			}
			
			// The label joins the panda ID and the player's level with nine semicolons between
			// them.
			ZalreLia.RGA.RGAnalyticsManager.SendEvent("Character", "GachaCoinReward;" + DiscoPandaGamePlatform.gamblePandaResult.resultPandaID +";;;;;;;;;" + LCSocialPlatform.myUserInfo.level, "1", DiscoPandaGamePlatform.gamblePandaResult.rewardCoin.ToString(), LCSocialPlatform.myUserInfo.coin.ToString() );
		}
	}

	void SetLevelUpTicket()
	{
		levelUpTicketImage.active = true;
		title.text = PandaUITextMesh.GetText(3006);
		description.text = DiscoPandaGamePlatform.gamblePandaResult.rewardDescription.Replace( "\\n","\n" );

		Destroy( buttonPost );
	}

	void SetPanda( int pandaID, int rewardCash, int rewardCoin )
	{
		// If no info is found, only fallback texts are shown. There is no model and the sign is
		// left unchanged.
		PANDAINFO	pandaInfo = PandaChecker.GetPandainfoFromID(pandaID);
		if( pandaInfo == null )
		{
			title.text = PandaUITextMesh.GetText(5000);
			description.text = PandaUITextMesh.GetText(2085) ;
		}else
		{
			pandaFbx = PandaChecker.InstantiateDancingPandaNormal(pandaID);
			// The position is set before parenting, so it is a world position.
			pandaFbx.transform.position = new Vector3( 0, 1.7f, -24.0f );
			pandaFbx.transform.parent = gameObject.transform;
			pandaFbx.animation.Play("Dance01");
			// Quality S, A, B and C pick signMats 0 to 3. Any other value leaves the sign's
			// material as it was.
			pandaFbx.transform.localScale = pandaFbx.transform.localScale * 1.5f;

			//grade
			if(pandaInfo.quality == "S")
				signClass.renderer.material = signMats[0];
			else if(pandaInfo.quality == "A")
				signClass.renderer.material = signMats[1];
			else if(pandaInfo.quality == "B")
				signClass.renderer.material = signMats[2];
			else if(pandaInfo.quality == "C")
				signClass.renderer.material = signMats[3];
			
			title.text = pandaInfo.name;
			// Cash is checked before coin, so if both are positive only cash is shown. Otherwise
			// the reward description is shown, with literal "\n" sequences turned into line
			// breaks.
			if( rewardCash > 0 )
			{
				description.text = PandaUITextMesh.GetText(2235);
				lostRewardCash.renderer.enabled = true;
				lostRewardAmount.text = rewardCash.ToString();

				Destroy( buttonPost );
			}
			else if( rewardCoin > 0 )
			{
				description.text = PandaUITextMesh.GetText(2235);
				lostRewardCoin.renderer.enabled = true;
				lostRewardAmount.text = rewardCoin.ToString();

				Destroy( buttonPost );
			} else
			{
				description.text = DiscoPandaGamePlatform.gamblePandaResult.rewardDescription.Replace( "\\n","\n" );
			}
		}
	}

	void OnDestroy()
	{	
		GameManager.isGotchaDoneWindow = false;
	}
}
