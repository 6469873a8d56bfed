/*
 * Builds last week's clan ranking list once from LCSocialPlatform data, fills the player's own
 * row, and may open a reward popup. Each frame, Update turns mouse drags into a clamped scroll
 * offset with decaying momentum. It then places the top-ranker background and every row from that
 * offset. A separate coroutine keeps re-tinting the background.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELROFEN;

public class LWClanRankingScroll : MonoBehaviour
{
	/// <summary>
	/// Vertical distance in world units between two ranking rows.
	/// </summary>
	static readonly float	rankBlockHeight		= 2.32f;
	
	/// <summary>
	/// Scroll offset subtracted from every row's y; 2 is its upper limit.
	/// </summary>
	private float			pageScrolled		= 2.0f;
	
	int						numOfFriends;	
	public LWRankingClanPointInfo 	userInfoPrefab;
	List<LWRankingClanPointInfo>	userInfos;	

	public LWRankingClanPointInfo	myInfo;
	
	string					levelName;
	bool					loaded;
	public Material[] scrollMaterials;
	public Texture			m_MyRankingBG;
	public PandaUIButtonLoadScene okButton;

    [SerializeField]
    GameObject topRankerBackground;
    [SerializeField]
    WeeklyRewardModal_Twin rewardPopup;
    [SerializeField]
    TextMesh descriptionText;

	void Awake ()
	{		
	}
	
	// Use this for initialization
	void Start ()
	{
		userInfos = new List<LWRankingClanPointInfo>();
		// Stored so that RestAPICallback does nothing once the scene has changed.
		levelName = Application.loadedLevelName;
		
		// Called directly here; the loaded flag means the list is built at most once even if it is
		// called again.
		RestAPICallback();
		
		pageScrolled = 2.0f;
		
		
		for (int a = 0; a < scrollMaterials.Length; a++)
		{
			// Scroll shader bounds that set the visible vertical band for the list.
			scrollMaterials[a].SetFloat("_TopBound", 1.5f);
			scrollMaterials[a].SetFloat("_DownBound", -5.5f);
		}
		StartCoroutine("TwinkleTopBGCourutain");

		// A clan with a positive score sends the OK button on to the contribution ranking scene.
		if(LCSocialPlatform.lastWeekMyContirubeRanking.clanScore > 0)
			okButton.sceneName = "LastWeekContributeRank";

        descriptionText.text = string.Format(PandaUITextMesh.GetText(9016), PandaUITextMesh.GetServerText(40001)); // lastweekclancontributerankingui_text_description
    }
	
	Vector3 lastMouseInput;
	float lastMouseMovements;
	void Update()
	{
		// Mouse Scroll Input
		float mouseMove = 0.0f;
		
		// Dragging up makes current.y larger, so mouseMove turns negative and rows rise; 50 pixels
		// up gives -1.0 units.
		if (Input.GetMouseButtonDown(0))
		{
			lastMouseInput = Input.mousePosition;
			lastMouseMovements = 0.0f;
		}
		else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			Vector3		current = Input.mousePosition;
			
			mouseMove += (lastMouseInput.y - current.y) * 0.02f;
			lastMouseInput = current;
			// The last non-zero drag step is kept as momentum for after release.
			if (mouseMove != 0.0f)
				lastMouseMovements = mouseMove;
		}
		
		// 마우스 눌리지 않았다면 마우스 무브먼트 없는 것이니까 할일없음.
		if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			pageScrolled += mouseMove;		
		}
		else
		{
			// While nothing is pressed, the stored momentum keeps scrolling each frame.
			pageScrolled += lastMouseMovements;		
		}
					
		if (pageScrolled > 2f)
		{
			pageScrolled = 2f;
		}
				
		// The lower limit is 5 - count * 2.32, e.g. -18.2 for 10 rows; with fewer than 2 rows it
		// is above 2, so this clamp wins and sets the offset.
		if (pageScrolled < 5f - (userInfos.Count*rankBlockHeight))
		{
			pageScrolled = 5f - (userInfos.Count*rankBlockHeight);
		}
		
		// 마우스로 끌고 있는 동안에는 자동 감소하지 않는다.
		if (Input.GetMouseButton(0) && (!Input.GetMouseButtonUp(0)))
		{
		}
		
		// 마우스 끌고오는 정도가 0이 아닐 경우에 마우스 무브먼트 기반 컨트롤이 발생되지 않을 것임.
		else if (lastMouseMovements > 0.0f)
		{
			// Momentum moves 0.03 toward zero per frame, so 0.3 stops after 10 frames.
			lastMouseMovements -= 0.03f;
			if (lastMouseMovements < 0.0f)
			{
				lastMouseMovements = 0.0f;
			}
		}
		else if (lastMouseMovements < 0.0f)
		{
			lastMouseMovements += 0.03f;
			if (lastMouseMovements > 0.0f)
			{
				lastMouseMovements = 0.0f;			
			}
		}

        if (topRankerBackground != null)
        {
            // The background keeps its fixed offset from the rows, so it scrolls with them.
            topRankerBackground.transform.position = new Vector3(topRankerBackground.transform.position.x, 5.445446f - pageScrolled, topRankerBackground.transform.position.z);
        }

        for (int i = 0; i < userInfos.Count; i++)
        {
            // Row i sits at 5.45 - i * 2.32 - offset; at offset 2, row 0 is at 3.45 and row 1 at
            // 1.13.
            float position = 5.45f - i * rankBlockHeight - pageScrolled;
            userInfos[i].transform.position = new Vector3(0, position, -1.5f);
        }

    }
	
	private Transform			myTransformInList;
	private void RestAPICallback()
	{	
		// The loading screen is turned off before the guards, so it goes away even when no list is
		// built.
		GameManager.LoadingScreenOff();
		
		if (Application.loadedLevelName != levelName)
			return;
		// 이미 한번 실행되었다면, 다시 실행되지 않도록...
		if (loaded)
			return;
		loaded = true;
		
		numOfFriends = LCSocialPlatform.lastWeekClanRankingList.Count;
		// The server's rank is used unless the player's clan is among the shown rows, where the
		// displayed rank replaces it.
		int myselfClanRanking				= LCSocialPlatform.lastWeekMyClanRankingRank;
		
		for (int i = 0; i < numOfFriends; i++)
		{
			// The first three rows are always built; after that, rows keep coming only while they
			// tie with the row before. Scores 90, 80, 70, 70, 60 give four rows.
			if (i >= 3 && LCSocialPlatform.lastWeekClanRankingList[i].clanScore != LCSocialPlatform.lastWeekClanRankingList[i - 1].clanScore)
				break;
			
			LWRankingClanPointInfo	newUserInfo = Instantiate(userInfoPrefab) as LWRankingClanPointInfo;			
			LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, newUserInfo.clanGIF, LCSocialPlatform.lastWeekClanRankingList[i].clanProfileUrl, false);
			
			// Start position only; Update repositions every row from the scroll offset.
			newUserInfo.transform.position	= new Vector3(0, 5.7f - (i * rankBlockHeight), -1.5f);

			bool equalFound = false;
			// A score equal to an earlier row's takes that row's rank, so 90, 80, 80 rank as 1, 2,
			// 2.
			for (int j = 0; j < i; j++)
			{
				if (LCSocialPlatform.lastWeekClanRankingList[j].clanScore == LCSocialPlatform.lastWeekClanRankingList[i].clanScore)
				{
					newUserInfo.SetRanking(j + 1);
					equalFound = true;
					if (LCSocialPlatform.lastWeekClanRankingList[i].clanID == LCSocialPlatform.lastWeekMyClanRanking.clanID)
					{
						myselfClanRanking = j + 1;
					}
					break;
				}
			}
			if (equalFound == false)
			{
				newUserInfo.SetRanking(i + 1);
				if (LCSocialPlatform.lastWeekClanRankingList[i].clanID == LCSocialPlatform.lastWeekMyClanRanking.clanID)
				{
					myselfClanRanking = i + 1;
				}
			}
			
			newUserInfo.username.text			= LCSocialPlatform.lastWeekClanRankingList[i].userName;
			// The format groups thousands and prints at least one digit, e.g. 1234567 as
			// "1,234,567" and 0 as "0".
			newUserInfo.userscore.text			= string.Format("{0:###,###,##0}", LCSocialPlatform.lastWeekClanRankingList[i].score);
			
			newUserInfo.clanname.text			= LCSocialPlatform.lastWeekClanRankingList[i].clanName;
			newUserInfo.clanscore.text			= string.Format("{0:###,###,##0}", LCSocialPlatform.lastWeekClanRankingList[i].clanScore);

			userInfos.Add(newUserInfo);
		}

		// Load Myself user icon image
		LCSocialPlatform.LoadUserProfileImage_URL(PLATFORM.AfreecaTV, myInfo.clanGIF, LCSocialPlatform.lastWeekMyClanRanking.clanProfileUrl, false);			
		
		// Uses the rank fixed above, so the player's row matches the tie-adjusted list.
		myInfo.SetRanking(myselfClanRanking);		
		myInfo.username.text				= LCSocialPlatform.lastWeekMyClanRanking.userName;
		myInfo.userscore.text				= string.Format("{0:###,###,##0}", LCSocialPlatform.lastWeekMyClanRanking.score);
		
		myInfo.clanname.text				= LCSocialPlatform.lastWeekMyClanRanking.clanName;
		myInfo.clanscore.text				= string.Format("{0:###,###,##0}", LCSocialPlatform.lastWeekMyClanRanking.clanScore);			

        // Pairs are checked before single rewards; if cash, coin and energy are all positive, only
        // cash and coin are shown, and if all are zero no popup opens.
        if (DiscoPandaGamePlatform.weekClanRankReward.cash > 0 && DiscoPandaGamePlatform.weekClanRankReward.coin > 0)
        {
            WeeklyRewardModal_Twin popup = Instantiate(rewardPopup) as WeeklyRewardModal_Twin;
            popup.SetReward(REWARDTYPE.CASH, DiscoPandaGamePlatform.weekClanRankReward.cash, REWARDTYPE.COIN, DiscoPandaGamePlatform.weekClanRankReward.coin);
        }
        else if (DiscoPandaGamePlatform.weekClanRankReward.cash > 0 && DiscoPandaGamePlatform.weekClanRankReward.energy > 0)
        {
            WeeklyRewardModal_Twin popup = Instantiate(rewardPopup) as WeeklyRewardModal_Twin;
            popup.SetReward(REWARDTYPE.CASH, DiscoPandaGamePlatform.weekClanRankReward.cash, REWARDTYPE.ENERGY, DiscoPandaGamePlatform.weekClanRankReward.energy);
        }
        else if (DiscoPandaGamePlatform.weekClanRankReward.coin > 0 && DiscoPandaGamePlatform.weekClanRankReward.energy > 0)
        {
            WeeklyRewardModal_Twin popup = Instantiate(rewardPopup) as WeeklyRewardModal_Twin;
            popup.SetReward(REWARDTYPE.COIN, DiscoPandaGamePlatform.weekClanRankReward.coin, REWARDTYPE.ENERGY, DiscoPandaGamePlatform.weekClanRankReward.energy);
        }
        else if (DiscoPandaGamePlatform.weekClanRankReward.cash > 0)
        {
            WeeklyRewardModal_Twin popup = Instantiate(rewardPopup) as WeeklyRewardModal_Twin;
            popup.SetReward(REWARDTYPE.CASH, DiscoPandaGamePlatform.weekClanRankReward.cash, REWARDTYPE.NONE, 0);
        }
        else if (DiscoPandaGamePlatform.weekClanRankReward.coin > 0)
        {
            WeeklyRewardModal_Twin popup = Instantiate(rewardPopup) as WeeklyRewardModal_Twin;
            popup.SetReward(REWARDTYPE.COIN, DiscoPandaGamePlatform.weekClanRankReward.coin, REWARDTYPE.NONE, 0);
        }
        else if (DiscoPandaGamePlatform.weekClanRankReward.energy > 0)
        {
            WeeklyRewardModal_Twin popup = Instantiate(rewardPopup) as WeeklyRewardModal_Twin;
            popup.SetReward(REWARDTYPE.ENERGY, DiscoPandaGamePlatform.weekClanRankReward.energy, REWARDTYPE.NONE, 0);
        }
    }

	public	Texture2D		mameImage;
	public	Texture2D		pandaeriImage;
		
	public	TextMesh		msg;	
	public	GameObject		rankingPicture;
	public	Material[]		rankMats;

	IEnumerator TwinkleTopBGCourutain()
	{	
		while (true)
		{
			// Each colour channel is picked at random in 0.25..0.75, with alpha 1, every 0.75 s.
			topRankerBackground.renderer.material.SetColor("_TintColor", new Color(0.25f + (Random.value * 0.5f), 0.25f + (Random.value * 0.5f), 0.25f + (Random.value * 0.5f), 1));

			yield return new WaitForSeconds(0.75f);
		}
	}
}
