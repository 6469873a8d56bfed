/*
 * Builds and scrolls last week's score ranking. Start calls RestAPICallback once to create a
 * hidden row for each LCSocialPlatform.lastWeekRankingList entry. Update then lays out, clips and
 * culls the rows from the shared drag state. The player's listed entry is also copied into the
 * pinned myInfo row; if the player is not listed, nothing writes to myInfo. Awake may remove the
 * share button before any of this runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WELROFEN;

public class LWRankingScroll : MonoBehaviour
{
	private static readonly float rankBlockHeight = 2.17f;

	private int numOfFriends;

	public RankingUserInfo userInfoPrefab;

	private List<RankingUserInfo> userInfos;

	public RankingUserInfo myInfo;

	private string levelName;

	private bool loaded;

	public Material[] scrollMaterials;

	public Texture m_MyRankingBG;

	public GameObject buttonClose;

	public GameObject buttonShare;

	private Vector3 lastMouseInput;

	private float lastMouseMovements;

	private Transform myTransformInList;

	public LWCelebration celebration;

	public Texture2D mameImage;

	public Texture2D pandaeriImage;

	public TextMesh msg;

	public GameObject rankingPicture;

	public Material[] rankMats;

	private float pageScrolled = 2f;

	/// <summary>
	/// On the LastWeekRank scene, without a Facebook login and with a last-week rank below 4, the
	/// share button is destroyed and the close button moves to local x 0.
	/// </summary>
	private void Awake()
	{
		if (!LCFacebook.isLogin && LCSocialPlatform.myUserInfo.lastWeekRank < 4 && Application.loadedLevelName == "LastWeekRank")
		{
			buttonClose.transform.localPosition = new Vector3(0f, buttonClose.transform.localPosition.y, buttonClose.transform.localPosition.z);
			UnityEngine.Object.Destroy(buttonShare.gameObject);
		}
	}

	private void Start()
	{
		GameManager.WeekRank = true;
		userInfos = new List<RankingUserInfo>();
		levelName = Application.loadedLevelName;
		RestAPICallback();
		pageScrolled = 2f;
		for (int i = 0; i < scrollMaterials.Length; i++)
		{
			// Clip bounds for the scroll materials; rows also get their own bounds on each child.
			scrollMaterials[i].SetFloat("_TopBound", 3.5f);
			scrollMaterials[i].SetFloat("_DownBound", -5.8f);
		}
	}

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
		// pageScrolled stays between 5 - rows * 2.17 and 2. For lists shorter than two rows the
		// lower limit wins because it is applied second.
		if (pageScrolled > 2f)
		{
			pageScrolled = 2f;
		}
		if (pageScrolled < 5f - (float)userInfos.Count * rankBlockHeight)
		{
			pageScrolled = 5f - (float)userInfos.Count * rankBlockHeight;
		}
		// Once the button is not held, the fling speed moves 0.03 toward zero each frame and stops
		// at 0.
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
			// Row 0 sits at 4.3 - pageScrolled, e.g. 2.3 at the top limit, and each later row is
			// 2.17 lower.
			float num2 = 4.3f - (float)i * rankBlockHeight - pageScrolled;
			((Component)userInfos[i]).transform.position = new Vector3(0f, num2, -1.5f);
			for (int j = 0; j < ((Component)userInfos[i]).transform.childCount; j++)
			{
				// Children without a renderer throw here, and the empty catch skips them. These
				// bounds are reapplied every frame, replacing the 3.5 and -5.8 set at creation.
				try
				{
					((Component)((Component)userInfos[i]).transform.GetChild(j)).renderer.material.SetFloat("_TopBound", 3.3f);
					((Component)((Component)userInfos[i]).transform.GetChild(j)).renderer.material.SetFloat("_DownBound", -6f);
				}
				catch
				{
				}
			}
			// Rows outside -7 to 4.7 are deactivated.
			if (num2 > 4.7f || num2 < -7f)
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
	/// Turns the loading screen off, then builds rows only once and only while the scene that ran
	/// Start is still loaded.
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
		numOfFriends = LCSocialPlatform.lastWeekRankingList.Count;
		for (int i = 0; i < numOfFriends; i++)
		{
			RankingUserInfo rankingUserInfo = UnityEngine.Object.Instantiate(userInfoPrefab) as RankingUserInfo;
			if (LCSocialPlatform.lastWeekRankingList[i].userId == "10000000000000001")
			{
				((Component)rankingUserInfo.picture).renderer.material.SetTexture("_MainTex", mameImage);
			}
			else if (LCSocialPlatform.lastWeekRankingList[i].userId == "10000000000000002")
			{
				((Component)rankingUserInfo.picture).renderer.material.SetTexture("_MainTex", pandaeriImage);
			}
			else
			{
				LCSocialPlatform.LoadUserProfileImage(PLATFORM.Old_Obnenix, rankingUserInfo.pictureGIF, LCSocialPlatform.lastWeekRankingList[i].userId);
				rankingUserInfo.picture.m_LastWeek = true;
			}
			((Component)rankingUserInfo).transform.position = new Vector3(0f, 2.3f - (float)i * rankBlockHeight, -1.5f);
			rankingUserInfo.SetRanking(i + 1);
			rankingUserInfo.SetPanda(LCSocialPlatform.lastWeekRankingList[i].bestPandaLog);
			rankingUserInfo.SetPet(LCSocialPlatform.lastWeekRankingList[i].bestItemLog);
			rankingUserInfo.SetBadge(LCSocialPlatform.lastWeekRankingList[i].badgeAssetName);
			rankingUserInfo.username.text = LCSocialPlatform.lastWeekRankingList[i].userName;
			rankingUserInfo.score.text = $"{LCSocialPlatform.lastWeekRankingList[i].score:###,###,##0}";
			rankingUserInfo.scoreText.text = $"{LCSocialPlatform.lastWeekRankingList[i].score:###,###,##0}";
			((Component)rankingUserInfo).gameObject.SetActiveRecursively(false);
			rankingUserInfo.RemoveEnergyButton();
			// The row's scroll range and per-child clip bounds are set before it joins the list.
			rankingUserInfo.SetScrollRange(3.154867f, -5.402681f);
			for (int j = 0; j < ((Component)rankingUserInfo).transform.childCount; j++)
			{
				try
				{
					((Component)((Component)rankingUserInfo).transform.GetChild(j)).renderer.material.SetFloat("_TopBound", 3.5f);
					((Component)((Component)rankingUserInfo).transform.GetChild(j)).renderer.material.SetFloat("_DownBound", -5.8f);
				}
				catch
				{
				}
			}
			userInfos.Add(rankingUserInfo);
			// For the player's own entry, myInfo gets the same ranking, panda, pet, name and score
			// but no badge. SetScrollRange is called on it without arguments.
			if (LCSocialPlatform.lastWeekRankingList[i].userId == LCSocialPlatform.myUserInfo.userId)
			{
				if (rankingUserInfo.picture != null)
				{
					myTransformInList = ((Component)rankingUserInfo.picture).transform;
				}
				rankingUserInfo = myInfo;
				rankingUserInfo.SetRanking(i + 1);
				rankingUserInfo.SetPanda(LCSocialPlatform.lastWeekRankingList[i].bestPandaLog);
				rankingUserInfo.SetPet(LCSocialPlatform.lastWeekRankingList[i].bestItemLog);
				rankingUserInfo.username.text = LCSocialPlatform.lastWeekRankingList[i].userName;
				rankingUserInfo.score.text = $"{LCSocialPlatform.lastWeekRankingList[i].score:###,###,##0}";
				rankingUserInfo.scoreText.text = $"{LCSocialPlatform.lastWeekRankingList[i].score:###,###,##0}";
				rankingUserInfo.RemoveEnergyButton();
				rankingUserInfo.SetScrollRange();
				if (rankingUserInfo.picture != null)
				{
					rankingUserInfo.picture.m_LastWeek = true;
					LCSocialPlatform.LoadUserProfileImage(PLATFORM.Old_Obnenix, rankingUserInfo.pictureGIF, LCSocialPlatform.lastWeekRankingList[i].userId);
				}
				// For ranks 1 to 3 the celebration gets the rank and msg.text, used as a format
				// string, receives it; the celebration is not activated here. Lower ranks destroy
				// it.
				if (i < 3)
				{
					celebration.SetRanking(i + 1);
					msg.text = string.Format(msg.text, i + 1);
					rankingPicture.renderer.material = rankMats[i];
				}
				else
				{
					UnityEngine.Object.Destroy(((Component)celebration).gameObject);
				}
			}
		}
	}
}
