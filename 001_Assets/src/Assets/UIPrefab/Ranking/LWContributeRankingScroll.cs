/*
 * Builds and scrolls last week's clan contribution ranking. Start calls RestAPICallback once,
 * which creates a hidden row for each entry of LCSocialPlatform.lastWeekContributeRankingList.
 * Update then positions, culls and drag-scrolls those rows every frame, using pageScrolled and
 * lastMouseMovements as the state carried between frames. The player's own entry is also copied
 * into the pinned myInfo row. When the player is not listed, SetMyInfo fills myInfo from the
 * separate personal ranking.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LWContributeRankingScroll : MonoBehaviour
{
	/// <summary>
	/// Vertical world-space distance between consecutive rows. It sets the layout and the lower
	/// scroll limit.
	/// </summary>
	private static readonly float rankBlockHeight = 2.17f;

	private int numOfFriends;

	public LWRankingUserInfo userInfoPrefab;

	private List<LWRankingUserInfo> userInfos;

	public LWRankingUserInfo myInfo;

	private string levelName;

	private bool loaded;

	public Material[] scrollMaterials;

	public Texture m_MyRankingBG;

	public PandaUIButtonChanceWeekClanRank chanceButton;

	public PandaUIButtonLoadScene okButton;

	[SerializeField]
	private ConfirmModal_ContributeWeeklyClanPoint weeklyClanPointPopup;

	private Vector3 lastMouseInput;

	/// <summary>
	/// Last nonzero per-frame drag delta. After release it keeps scrolling the list and decays
	/// toward zero.
	/// </summary>
	private float lastMouseMovements;

	/// <summary>
	/// Picture transform of the player's row in the list, or null when the player is not listed.
	/// </summary>
	private Transform myTransformInList;

	public LWCelebration celebration;

	public Texture2D mameImage;

	public Texture2D pandaeriImage;

	public TextMesh msg;

	public GameObject rankingPicture;

	public Material[] rankMats;

	/// <summary>
	/// Scroll offset subtracted from each row's y. The top limit is 2, so the first row starts at y
	/// 0.3.
	/// </summary>
	private float pageScrolled = 2f;

	private void Awake()
	{
	}

	private void Start()
	{
		GameManager.WeekRank = true;
		userInfos = new List<LWRankingUserInfo>();
		levelName = Application.loadedLevelName;
		RestAPICallback();
		pageScrolled = 2f;
		for (int i = 0; i < scrollMaterials.Length; i++)
		{
			scrollMaterials[i].SetFloat("_TopBound", 1.5f);
			scrollMaterials[i].SetFloat("_DownBound", -5.5f);
		}
	}

	/// <summary>
	/// Mirrors the listed row's picture texture into myInfo, so the pinned row shows the profile
	/// image once it has loaded there.
	/// </summary>
	private void Update()
	{
		if ((bool)myTransformInList)
		{
			((Component)((Component)myInfo.picture).transform).renderer.material.mainTexture = ((Component)myTransformInList).renderer.material.mainTexture;
		}
		float num = 0f;
		if (Input.GetMouseButtonDown(0))
		{
			lastMouseInput = Input.mousePosition;
			lastMouseMovements = 0f;
		}
		else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			Vector3 mousePosition = Input.mousePosition;
			// Moving the pointer up by 50 pixels gives (y0 - y1) * 0.02 = -1. That lowers
			// pageScrolled, which moves the rows up by one unit.
			num += (lastMouseInput.y - mousePosition.y) * 0.02f;
			lastMouseInput = mousePosition;
			if (num != 0f)
			{
				lastMouseMovements = num;
			}
		}
		if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			pageScrolled += num;
		}
		else
		{
			pageScrolled += lastMouseMovements;
		}
		if (pageScrolled > 2f)
		{
			pageScrolled = 2f;
		}
		// The lower limit keeps the last row in view; with 10 rows it is 5 - 21.7 = -16.7. With
		// fewer than two rows this limit exceeds 2, and because it is applied second it wins, so
		// one row gives 2.83.
		if (pageScrolled < 5f - (float)userInfos.Count * rankBlockHeight)
		{
			pageScrolled = 5f - (float)userInfos.Count * rankBlockHeight;
		}
		// Friction after release moves the fling speed 0.03 toward zero each frame, e.g. 0.1,
		// 0.07, 0.04, 0.01, then 0. It clamps at 0 rather than changing sign.
		if (!Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			if (lastMouseMovements > 0f)
			{
				lastMouseMovements -= 0.03f;
				if (lastMouseMovements < 0f)
				{
					lastMouseMovements = 0f;
				}
			}
			else if (lastMouseMovements < 0f)
			{
				lastMouseMovements += 0.03f;
				if (lastMouseMovements > 0f)
				{
					lastMouseMovements = 0f;
				}
			}
		}
		for (int i = 0; i < userInfos.Count; i++)
		{
			float num2 = 2.3f - (float)i * rankBlockHeight - pageScrolled;
			((Component)userInfos[i]).transform.position = new Vector3(0f, num2, -1.5f);
			// Rows whose y falls outside -6 to 4.7 are deactivated, so only rows near the viewport
			// render.
			if (num2 > 4.7f || num2 < -6f)
			{
				((Component)userInfos[i]).gameObject.SetActiveRecursively(false);
			}
			else
			{
				((Component)userInfos[i]).gameObject.SetActiveRecursively(true);
			}
		}
	}

	/// <summary>
	/// Fills the list from the cached ranking data after turning the loading screen off. The scene
	/// check and the loaded flag stop a later call from building duplicate rows.
	/// </summary>
	private void RestAPICallback()
	{
		GameManager.LoadingScreenOff();
		if (Application.loadedLevelName != levelName)
		{
			return;
		}
		if (loaded)
		{
			return;
		}
		loaded = true;
		numOfFriends = LCSocialPlatform.lastWeekContributeRankingList.Count;
		bool flag = false;
		for (int i = 0; i < numOfFriends; i++)
		{
			LWRankingUserInfo lWRankingUserInfo = UnityEngine.Object.Instantiate(userInfoPrefab) as LWRankingUserInfo;
			// Two fixed user ids get the assigned local textures; every other id requests its
			// profile image through LoadUserProfileImage.
			if (LCSocialPlatform.lastWeekContributeRankingList[i].userId == "10000000000000001")
			{
				((Component)lWRankingUserInfo.picture).renderer.material.SetTexture("_MainTex", mameImage);
			}
			else if (LCSocialPlatform.lastWeekContributeRankingList[i].userId == "10000000000000002")
			{
				((Component)lWRankingUserInfo.picture).renderer.material.SetTexture("_MainTex", pandaeriImage);
			}
			else
			{
				LCSocialPlatform.LoadUserProfileImage(PLATFORM.Old_Obnenix, lWRankingUserInfo.pictureGIF, LCSocialPlatform.lastWeekContributeRankingList[i].userId);
				lWRankingUserInfo.picture.m_LastWeek = true;
			}
			((Component)lWRankingUserInfo).transform.position = new Vector3(0f, 2.3f - (float)i * rankBlockHeight, -1.5f);
			lWRankingUserInfo.SetRanking(i + 1);
			lWRankingUserInfo.SetPanda(LCSocialPlatform.lastWeekContributeRankingList[i].bestPandaLog);
			lWRankingUserInfo.SetPet(LCSocialPlatform.lastWeekContributeRankingList[i].bestItemLog);
			lWRankingUserInfo.username.text = LCSocialPlatform.lastWeekContributeRankingList[i].userName;
			lWRankingUserInfo.score.text = $"{LCSocialPlatform.lastWeekContributeRankingList[i].score:###,###,##0}";
			lWRankingUserInfo.SetContributeBalloon(LCSocialPlatform.lastWeekContributeRankingList[i].clanScore);
			((Component)lWRankingUserInfo).gameObject.SetActiveRecursively(false);
			userInfos.Add(lWRankingUserInfo);
			Debug.Log((object)(" i : " + i + " / id : " + LCSocialPlatform.lastWeekContributeRankingList[i].userId));
			// For the player's own entry, the same data is also written into myInfo. The listed
			// row's picture is kept so Update can copy its texture.
			if (LCSocialPlatform.lastWeekContributeRankingList[i].userId == LCSocialPlatform.myUserInfo.userId)
			{
				Debug.Log((object)i);
				if (lWRankingUserInfo.picture != null)
				{
					myTransformInList = ((Component)lWRankingUserInfo.picture).transform;
				}
				lWRankingUserInfo = myInfo;
				((Renderer)lWRankingUserInfo.m_RenderLine).material.mainTexture = m_MyRankingBG;
				lWRankingUserInfo.SetRanking(i + 1);
				lWRankingUserInfo.SetPanda(LCSocialPlatform.lastWeekContributeRankingList[i].bestPandaLog);
				lWRankingUserInfo.SetPet(LCSocialPlatform.lastWeekContributeRankingList[i].bestItemLog);
				lWRankingUserInfo.username.text = LCSocialPlatform.lastWeekContributeRankingList[i].userName;
				lWRankingUserInfo.score.text = $"{LCSocialPlatform.lastWeekContributeRankingList[i].score:###,###,##0}";
				lWRankingUserInfo.SetContributeBalloon(LCSocialPlatform.lastWeekContributeRankingList[i].clanScore);
				if (lWRankingUserInfo.picture != null)
				{
					lWRankingUserInfo.picture.m_LastWeek = true;
					LCSocialPlatform.LoadUserProfileImage(PLATFORM.Old_Obnenix, lWRankingUserInfo.pictureGIF, LCSocialPlatform.lastWeekContributeRankingList[i].userId);
				}
				// Ranks 1 to 3 activate the celebration with a rank medal and remove the OK
				// button; msg.text serves as a format string whose {0} receives the rank. Lower
				// ranks destroy the celebration.
				if (i < 3)
				{
					((Component)celebration).gameObject.SetActiveRecursively(true);
					celebration.SetRanking(i + 1);
					msg.text = string.Format(msg.text, i + 1);
					rankingPicture.renderer.material = rankMats[i];
					UnityEngine.Object.Destroy(((Component)okButton).gameObject);
				}
				else
				{
					UnityEngine.Object.Destroy(((Component)celebration).gameObject);
				}
				flag = true;
			}
		}
		if (!flag)
		{
			SetMyInfo();
		}
	}

	/// <summary>
	/// Fills myInfo for a player outside the listed ranks from lastWeekMyContirubeRanking.
	/// SetRanking(50) takes the non-medal path, which destroys the medal picture, and the text is
	/// then overwritten with "50+".
	/// </summary>
	private void SetMyInfo()
	{
		LWRankingUserInfo lWRankingUserInfo = myInfo;
		lWRankingUserInfo.SetRanking(50);
		lWRankingUserInfo.ranking.text = "50+";
		lWRankingUserInfo.SetPanda(LCSocialPlatform.lastWeekMyContirubeRanking.bestPandaLog);
		lWRankingUserInfo.SetPet(LCSocialPlatform.lastWeekMyContirubeRanking.bestItemLog);
		lWRankingUserInfo.username.text = LCSocialPlatform.lastWeekMyContirubeRanking.userName;
		lWRankingUserInfo.SetPet(LCSocialPlatform.lastWeekMyContirubeRanking.bestItemLog);
		lWRankingUserInfo.SetPanda(LCSocialPlatform.lastWeekMyContirubeRanking.bestPandaLog);
		lWRankingUserInfo.score.text = $"{LCSocialPlatform.lastWeekMyContirubeRanking.score:###,###,##0}";
		lWRankingUserInfo.SetContributeBalloon(LCSocialPlatform.lastWeekMyContirubeRanking.clanScore);
		if (lWRankingUserInfo.picture != null)
		{
			lWRankingUserInfo.picture.m_LastWeek = true;
			LCSocialPlatform.LoadUserProfileImage(PLATFORM.Old_Obnenix, lWRankingUserInfo.pictureGIF, LCSocialPlatform.lastWeekMyContirubeRanking.userId);
		}
		UnityEngine.Object.Destroy(((Component)celebration).gameObject);
	}
}
