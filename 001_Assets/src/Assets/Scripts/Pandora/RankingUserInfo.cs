/*
 * Fills in and styles one row of a ranking board from server data. The caller passes the rank, the
 * panda and pet strings, and the badge name, and each becomes materials, text and visibility on
 * the row's child objects. Every live row adds itself to a static list in Start and leaves it in
 * OnDestroy, so AllSetContributeScore can refresh the score text on all rows at once. Awake reads
 * the current tab and sort toggle to choose which score texts are shown, so those flags must be
 * set before rows are created.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingUserInfo : MonoBehaviour
{
	/// <summary>
	/// Shared by every row, created lazily by the first row to start.
	/// </summary>
	static private List<RankingUserInfo> rankingUserInfoList;
	
	public TextMesh username;
	public TextMesh score;
	public TextMesh ranking;
	
	public tk2dTextMesh scoreText;
	
	public GameObject	rankingBG;
	public GameObject 	rankingPicture;
	
	public Material rank1;
	public Material rank2;
	public Material rank3;
	
	public PandaUIButtonOpenUserInfoModal picture = null;
	public zneGifAnimation pictureGIF = null;


	public PandaUIButtonSendEnergy 	button = null;
	public GameObject 				buttonMessage = null;
	
	public RankingPetSelector petImage1 = null;
	public RankingPetSelector petImage2 = null;

	public RankingPandaSelector pandaImage = null;
	
	public GameObject meIcon = null;
	public GameObject bjIcon = null;

	// Clan Ranking
	public TextMesh clanname;
    public TextMesh clanscore;
    public zneGifAnimation pictureClan = null;
    public GameObject badge;
    public Material[] badgeMats;

	public Renderer balloon = null;
	public TextMesh contributeScoreText = null;
	public TextMesh contributeScoreX = null;

	/// <summary>
	/// User id for this row, compared against LCSocialPlatform ids in SetContributeScore.
	/// </summary>
	public string id;
	
	public Material rankBGHigh;
	public Material rankBGLow;
	
	void Awake()
	{
		// In every branch the plain score text and the optional balloon and contribution texts are
		// hidden; scoreText is turned on in all cases except a non-clan tab with single sorting
		// turned off.
		if( RankingScroll.m_IsClanRankTab != ERANK_TYPE.ClanRank && PandaUIButtonToggleRank.SortBySingle )
		{
			score.renderer.enabled = false;
			scoreText.renderer.enabled = true;
			if( balloon != null )	balloon.enabled = false;
			if( contributeScoreText != null )	contributeScoreText.renderer.enabled = false;
			if( contributeScoreX != null )	contributeScoreX.renderer.enabled = false;
		}
		else if( RankingScroll.m_IsClanRankTab != ERANK_TYPE.ClanRank && PandaUIButtonToggleRank.SortBySingle == false )
		{
			score.renderer.enabled = false;
			if( balloon != null )	balloon.enabled = false;
			if( contributeScoreText != null )	contributeScoreText.renderer.enabled = false;
			if( contributeScoreX != null )	contributeScoreX.renderer.enabled = false;
		}
		else
		{
			score.renderer.enabled = false;
			scoreText.renderer.enabled = true;
			if( balloon != null )	balloon.enabled = false;
			if( contributeScoreText != null )	contributeScoreText.renderer.enabled = false;
			if( contributeScoreX != null )	contributeScoreX.renderer.enabled = false;
		}
	}

	void Start()
	{
		if(rankingUserInfoList == null)
		{
			rankingUserInfoList = new List<RankingUserInfo>();
		}
		// Registration happens in Start rather than Awake, so a row exists in the list only once
		// Unity has started it.
		rankingUserInfoList.Add ( gameObject.GetComponent<RankingUserInfo>() );
	}

	void OnDestroy()
	{
		// Removing the row here keeps AllSetContributeScore from touching a destroyed row.
		if(rankingUserInfoList != null)
			rankingUserInfoList.Remove(this);
	}
	
	public void CanGift(bool canGift)
	{
		button.CanGift( canGift );
	}
	
	public void CanPushObnenix(bool canPush)
	{
		button.CanPushObnenix( canPush );
	}

	public void SetRanking(int rank)
	{
		// Ranks 1 to 3 show a medal material and no number; 0 shows "50+"; any other value prints
		// the number itself.
		if(rank == 1)
		{
			rankingPicture.renderer.material = rank1;
			ranking.text = string.Empty;
			rankingBG.renderer.enabled = false;
			rankingPicture.renderer.enabled = true;
		}
		else if(rank == 2)
		{
			rankingPicture.renderer.material = rank2;
			ranking.text = string.Empty;
			rankingBG.renderer.enabled = false;
			rankingPicture.renderer.enabled = true;
		}
		else if(rank == 3)
		{
			rankingPicture.renderer.material = rank3;
			ranking.text = string.Empty;
			rankingBG.renderer.enabled = false;
			rankingPicture.renderer.enabled = true;
		}
		else if( rank == 0 )	//0이면 50 이상
		{
			ranking.text = "50+";
			rankingBG.renderer.enabled = true;
			rankingPicture.renderer.enabled = false;
		}
		else
		{
			ranking.text = rank.ToString();
			rankingPicture.renderer.enabled = false;
			rankingBG.renderer.enabled = true;

			// Any printed rank of 20 or less, including negative values, gets the high background;
			// for example 21 gets the low one.
			if( rank <= 20 )	rankingBG.renderer.material = rankBGHigh;
			else	rankingBG.renderer.material = rankBGLow;
		}

		// The friend index is zero-based, so rank 5 gives 4 and rank 0 gives -1.
		if(button != null)			button.friendNumber = rank - 1;
		if(picture != null)			picture.friendNumber = rank - 1;
	}

	
	public void SetPanda(string pandaID)
	{
		if( pandaImage == null )	return;

		if( pandaID == null || pandaID == string.Empty )
		{
			pandaImage.SetRankingPanda( false, null );
			return;
		}

		Debug.Log(pandaID);

		// Commas split the string and empty parts are dropped: "a,b,c" selects "c", "a,b" selects
		// "a", and "a" hides the panda.
		string[] pandaInfo = pandaID.Split( new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries );

		if( pandaInfo.Length > 2 )
		{
			pandaImage.SetRankingPanda( true, pandaInfo[2] );
		}
		else if( pandaInfo.Length < 2 )
		{
			pandaImage.SetRankingPanda( false, null );
		}
		else
		{
			pandaImage.SetRankingPanda( true, pandaInfo[0] ); 
		}
	}
	
	public void SetPet(string petLog)
	{
		if(petLog == null || petLog == string.Empty)
		{
			if( petImage1 != null )		petImage1.SetRankingPet( false, 0, 0 );
			if( petImage2 != null )		petImage2.SetRankingPet( false, 0, 0 );
			return;
		}

		int petSTID = 0;
		int petLevel = 0;
		int petSTID2 = 0;
		int petLevel2 = 0;

		// The string holds id/level pairs: "3,5" shows pet 3 at level 5 and hides the second pet,
		// while "3,5,7,2" shows both; extra fields are ignored.
		string [] petLogItems = petLog.Split( new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries );
		if( petLogItems.Length < 2 )
		{
			if( petImage1 != null )		petImage1.SetRankingPet( false, 0, 0 );
			if( petImage2 != null )		petImage2.SetRankingPet( false, 0, 0 );
			return;
		}

		// int.Parse throws on text that is not a number, and that exception leaves this method.
		petSTID		= int.Parse( petLogItems[0] );
		petLevel	= int.Parse( petLogItems[1] );

		if( petImage1 != null )		petImage1.SetRankingPet( true, petSTID, petLevel );

		if( petLogItems.Length < 4 )
		{
			if( petImage2 != null )		petImage2.SetRankingPet( false, 0, 0 );
			return;
		}

		petSTID2	= int.Parse( petLogItems[2] );
		petLevel2	= int.Parse( petLogItems[3] );

		if( petImage2 != null )		petImage2.SetRankingPet( true, petSTID2, petLevel2 );
	}
    // 뱃지 식별을 위한 코드
    public void SetBadge(string badgeName)
    {
        if (badge == null)
        {
            return;
        }

        // The renderer is enabled before the name is matched, so a name outside the ten known ones
        // leaves the badge visible with its previous material.
        badge.renderer.enabled = true;

        if (badgeName == "UI_UserBadge_01")
        {
            badge.renderer.material = badgeMats[0];
        }
        else if (badgeName == "UI_UserBadge_02")
        {
            badge.renderer.material = badgeMats[1];
        }
        else if (badgeName == "UI_UserBadge_03")
        {
            badge.renderer.material = badgeMats[2];
        }
        else if (badgeName == "UI_UserBadge_04")
        {
            badge.renderer.material = badgeMats[3];
        }
        else if (badgeName == "UI_UserBadge_05")
        {
            badge.renderer.material = badgeMats[4];
        }
        else if (badgeName == "UI_UserBadge_06")
        {
            badge.renderer.material = badgeMats[5];
        }
        else if (badgeName == "UI_UserBadge_07")
        {
            badge.renderer.material = badgeMats[6];
        }
        else if (badgeName == "UI_UserBadge_08")
        {
            badge.renderer.material = badgeMats[7];
        }
        else if (badgeName == "UI_UserBadge_09")
        {
            badge.renderer.material = badgeMats[8];
        }
        else if (badgeName == "UI_UserBadge_10")
        {
            badge.renderer.material = badgeMats[9];
        }
    }
	
	// 기여도 출력
	public void SetContributeScore()
	{
		// 나의 점수 기여도 출력
		if ( id == LCSocialPlatform.myUserInfo.userId )
		{
			// A score of zero or less shows localized text 10004 instead of a number.
			if(LCSocialPlatform.myUserInfo.highScore <= 0)
			{
				scoreText.text = PandaUITextMesh.GetText( 10004 );
			}
			else
			{
				// The format groups thousands, so 1234567 becomes "1,234,567".
				scoreText.text = string.Format("{0:###,###,##0}", LCSocialPlatform.myUserInfo.highScore );
			}
		}
		else
		{
			// 리스트 돌면서 아이디가 같으면 점수 기여도 출력
			foreach( var x in LCSocialPlatform.RankingList )
			{
				// Other rows are matched by id only when contributeScoreText is assigned, though
				// the result goes to scoreText. The loop does not break, so if an id appears
				// twice, the last entry wins.
				if ( id == x.userId && contributeScoreText != null )
				{
					if(x.score <= 0)
					{
						scoreText.text = PandaUITextMesh.GetText( 10004 );
					}
					else
					{
						scoreText.text = string.Format("{0:###,###,##0}", x.score ); 
					}
				}
			}
		}
	}
	
	// 전부 기여도 출력할때 
	static public void AllSetContributeScore()
	{
		// Each registered row recomputes its own score; null entries are skipped.
		if(rankingUserInfoList != null)
		{
			foreach(var x in rankingUserInfoList)
			{
				if(x != null)
					x.SetContributeScore();
			}
		}
	}
	
	public void RemoveEnergyButton()
	{
		if( button != null )
		{
			Destroy( button.gameObject );
		}
		if( buttonMessage != null )
		{
			Destroy( buttonMessage );
		}
		if( petImage1 != null )
		{
			// With the button gone, both pet images move along local x by the same fixed offset,
			// and y and z stay unchanged.
			petImage1.transform.localPosition = new Vector3( petImage1.transform.localPosition.x + 0.1397195f, petImage1.transform.localPosition.y, petImage1.transform.localPosition.z );
		}
		if( petImage2 != null )
		{
			petImage2.transform.localPosition = new Vector3( petImage2.transform.localPosition.x + 0.1397195f, petImage2.transform.localPosition.y, petImage2.transform.localPosition.z );
		}
	}

	public void SetScrollRange(float topBound, float downBound)
	{
		// Only direct children are visited, not deeper descendants.
		for(int i = 0; i < transform.childCount; i++)
		{
			Renderer r = transform.GetChild(i).renderer;
			
			if(r != null && r.material != null)
			{
				try
				{
					// Accessing Renderer.material gives each child its own material instance, so
					// the bounds set here do not change shared materials. Any exception is
					// swallowed, so a child whose shader rejects the call is skipped.
					r.material.SetFloat("_TopBound", topBound);
					r.material.SetFloat("_DownBound", downBound);
				}
				catch {}
			}
		}
	}
	
	public void SetScrollRange()
	{
		// Passes the widest float range as the top and bottom bounds.
		SetScrollRange(float.MaxValue, float.MinValue);
	}
}
