using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 방탄 카드 리스트.
/// </summary>
public class BuffPanda : MonoBehaviour
{
	/// <summary>
	/// The panda box prefab.
	/// </summary>
	public PandaBoxSmall pandaBoxPrefab;
	
	/// <summary>
	/// The panda box big.
	/// </summary>
	public PandaBox pandaBoxBig;
	
	/// <summary>
	/// The panda box challenge prefab.
	/// </summary>
	public PandaBoxChallenge pandaBoxChallengePrefab;
	
	/// <summary>
	/// The panda boxs.
	/// </summary>
	private List<GameObject> pandaBoxs;
	
	/// <summary>
	/// The panda unlock modal prefab1.
	/// </summary>
	public GameObject pandaUnlockModalPrefab1;
	
	/// <summary>
	/// The confirm modal.
	/// </summary>
	public ConfirmModal confirmModal;
	
	/// <summary>
	/// The button panda gotcha.
	/// </summary>
	[SerializeField] GameObject buttonPandaGotcha;

	/// <summary>
	/// The button panda showtime.
	/// </summary>
	[SerializeField] GameObject buttonPandaShowtime;
	
	/// <summary>
	/// The free panda.
	/// </summary>
	public static PANDAINFO freePanda = new PANDAINFO();

	/// <summary>
	/// The using free panda.
	/// </summary>	
	public static bool usingFreePanda = false;
	
	/// <summary>
	/// The is show only my panda.
	/// </summary>
	public static bool isShowOnlyMyPanda = false;
	
	/// <summary>
	/// The is load complete.
	/// </summary>
	public static bool isLoadComplete = false;
	
	/// <summary>
	/// The is just bought panda.
	/// </summary>
	public static bool isJustBoughtPanda = false;
	
	/// <summary>
	/// The bought panda I.
	/// </summary>
	public static int boughtPandaID = 0;
	
	/// <summary>
	/// The page scrolled.
	/// </summary>
	public static float pageScrolled = -0.95f;
	
	/// <summary>
	/// The panda stage.
	/// </summary>
	[SerializeField] PandaStage pandaStage;
	
	/// <summary>
	/// The promotion prefabs.
	/// </summary>
	[SerializeField] PromotionBanner promotionPrefabs;
	
	/// <summary>
	/// The promotion.
	/// </summary>
	PromotionBanner promotion;
	
	/// <summary>
	/// The is show promotion banner.
	/// </summary>
	[SerializeField] bool isShowPromotionBanner;
	
	/// <summary>
	/// The last mouse input.
	/// </summary>
	private Vector3 lastMouseInput;
	
	/// <summary>
	/// The last mouse movements.
	/// </summary>
	private float lastMouseMovements;
	
	/// <summary>
	/// The page dot prefab.
	/// </summary>
	public Page_List_OnOff pageDotPrefab;
		
	/// <summary>
	/// The box width.
	/// </summary>
	private readonly float boxWidth = 3.3f;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		Time.timeScale = 1;
		
		if (PromotionBanner.IsNeedShowPromotion())
		{
			pageScrolled = -0.95f + PromotionBanner.Width + 0.2f;
		}
		
		if (!string.IsNullOrEmpty(GameManager.savePandaIDInFeverMode))
		{
			List<PANDAINFO> pandaInfoList = PandaChecker.GetPandaInfoList(true);
			foreach (PANDAINFO pandaInfo in pandaInfoList)
			{
				pandaInfo.activated = false;
			}
			
			PANDAINFO info = PandaChecker.GetPandainfoFromID(int.Parse(GameManager.savePandaIDInFeverMode));
			PANDAINFO basePanda = PandaChecker.GetBasePandaInfoFromSkinID(int.Parse(GameManager.savePandaIDInFeverMode));
			
			if (info != null)
			{
				info.activated = true;
				basePanda.activated = true;
				GameManager.savePandaIDInFeverMode = string.Empty;
			}
		}		
		
		if ((LCSocialPlatform.myUserInfo.isCharacterTutorialDone) 
			&& (LCSocialPlatform.myUserInfo.isPetTutorialDone))
		{
			Debug.Log("UNLOCK IF IN");
			DiscoPandaGamePlatform.SetPandaUnlockModal(pandaUnlockModalPrefab1);
			DiscoPandaGamePlatform.CheckPandaMissionUnlockedPreviously();
		}
		
		RestAPICallback8(null);
	}
	
	/// <summary>
	/// Restaps the PI callback8.
	/// </summary>
	/// <param name='returnData'>
	/// Return data.
	/// </param>
	void RestAPICallback8(Hashtable returnData)
	{
		PANDAINFO activePanda = PandaChecker.GetActivePandainfo(true);
		if(activePanda != null)
		{
			usingFreePanda = false;
			PlayerPrefs.SetInt("UsingFreePanda", 0);
			PlayerPrefs.Save();
			usingFreePanda = false;
		}
		
		pandaBoxs = new List<GameObject>();
		
		// 프로모션 배너 보여줌.
		ShowPromotionBanner();
		
		// 무료 판다를 보여줌, 무료 판다가 생겼으면 index 1 추가됨.
		int index = ShowFreePanda();
		
		if (DiscoPandaGamePlatform.PandaList.Count > 0)
		{
			pandaBoxBig.SetCurrentPanda(0, DiscoPandaGamePlatform.PandaList[0].missionType == "minigame_perfect");
		}
		
		// PlayerPrefs에서, 선택할 판다 ID가 있으면 해당 판다로 현재 선택된 판다를 변경
		if (PlayerPrefs.HasKey("PandaIDForBuffPandaSelect"))
		{
			string savePandaID = string.Empty;
			savePandaID = PlayerPrefs.GetString("PandaIDForBuffPandaSelect", string.Empty);
			
			if (!string.IsNullOrEmpty(savePandaID))
			{
				int pandaID = int.Parse(savePandaID);
				int pandaIndex = PandaChecker.GetPandaListIndex(pandaID);
				
				if (PandaChecker.IsSkinID(pandaID))
				{
					pandaBoxBig.SetCurrentPanda(pandaIndex, false, pandaID);
				}
				else
				{
					if (pandaIndex > 0)
					{
						pandaBoxBig.SetCurrentPanda(pandaIndex, false);
					}
				}
			}
		}
		// PlayerPrefs 선택값이 없는 경우 -> 무료 판다가 사용가능하면, 무료 판다로 가고
		else if (usingFreePanda)
		{
			pandaBoxBig.SetCurrentPanda(-99, false);
		}
		// 그런게 없으면, 고른 판다가 활성화된 판다아이디. -> 고른 판다로 선택.
		else
		{
			int activePandaID = PandaChecker.GetActivePandaID(true);
			int activePandaIndex = PandaChecker.GetPandaListIndex(activePandaID);
			
			if (PandaChecker.IsSkinID(activePandaID))
			{
				pandaBoxBig.SetCurrentPanda(activePandaIndex, false, activePandaID);
			}
			else if (activePandaIndex >= 0)
			{
				pandaBoxBig.SetCurrentPanda(activePandaIndex, activePanda.missionType == "minigame_perfect");
			}
		}
		
		int contentIndex = 0;
		List<int> pandaIDList = null;
		if (isShowOnlyMyPanda)
		{
			pandaIDList = PandaChecker.GetPandaIDList(true);
		}
		else
		{
			pandaIDList = PandaChecker.GetPandaIDList();
		}
		
		foreach (int pandaID in pandaIDList)
		{
			PANDAINFO pandaInfo = PandaChecker.GetPandainfoFromID(pandaID);
			bool isSkinID = PandaChecker.IsSkinID(pandaID);
			
			if (isShowOnlyMyPanda && pandaInfo.level < 1)
				continue;
			
			if (pandaInfo.missionType == "minigame_perfect")
			{
				PandaBoxChallenge boxInstance = Instantiate(pandaBoxChallengePrefab) as PandaBoxChallenge;
				boxInstance.pandaBoxBig = pandaBoxBig;
				boxInstance.SetPandaData(PandaChecker.GetPandaListIndex(pandaID));
				boxInstance.transform.position += new Vector3((contentIndex + index) / 2 * boxWidth - 4 + (isShowPromotionBanner ? PromotionBanner.Width : 0), -((contentIndex + index) % 2) * boxWidth + 1.7f, 0);
				pandaBoxs.Add(boxInstance.gameObject);
			}
			else
			{
				PandaBoxSmall boxInstance = Instantiate(pandaBoxPrefab) as PandaBoxSmall;
				boxInstance.pandaBoxBig = pandaBoxBig;
				if (isSkinID)
				{
					boxInstance.SetPandaData(PandaChecker.GetPandaListIndex(pandaID), pandaID);
				}
				else
				{
					boxInstance.SetPandaData(PandaChecker.GetPandaListIndex(pandaID));
				}
				boxInstance.transform.position += new Vector3((contentIndex + index) / 2 * boxWidth - 4 + (isShowPromotionBanner ? PromotionBanner.Width : 0), -((contentIndex + index) % 2) * boxWidth + 1.7f, 0);
				pandaBoxs.Add(boxInstance.gameObject);
			}
			
			if((contentIndex + index) % 8 == 0)
			{
				Page_List_OnOff page = Instantiate(pageDotPrefab) as Page_List_OnOff;
				page.transform.position += new Vector3((contentIndex + index) / 8 * 0.3f, 1.5f, 0);
				page.dotNum = (contentIndex + index) / 8;
			}
			contentIndex++;
		}
		
		if (isJustBoughtPanda)
		{
			GoToCharacterPage(pandaIDList, boughtPandaID);
			isJustBoughtPanda = false;
		}
		else
		{
			int currentPandaID = PandaChecker.GetActivePandaID();
			GoToCharacterPage(pandaIDList, currentPandaID);
		}
		
		if (LoadFrescaCam.GetInstance() != null)
		{
			LoadFrescaCam.GetInstance().StartFresca("BuffPanda");
		}
		
		GameManager.LoadingScreenOff();

		#region 미니게임 찬스 사용시 현재 저장된 정보와 Sync가 맞지 않아서 에러 뜨는 문제
		if (PlayerPrefs.HasKey("PandaIDForBuffPandaSelect"))
		{
			PlayerPrefs.DeleteKey("PandaIDForBuffPandaSelect");	
		}
		
		if (PlayerPrefs.GetInt("MiniGameChanceCache", 0) > 0)
		{
			PlayerPrefs.DeleteKey("MiniGameChanceCache");
			ConfirmModal modal = Instantiate(confirmModal) as ConfirmModal;
			modal.modalConfirmCallback = RestartMiniGame;
			((PandaUIButtonDeleteModal)modal.backButton).deleteCallback = MinigameChanceConsume;
			modal.textTitle.text = PandaUITextMesh.GetText(2213);
			modal.textBody.text = PandaUITextMesh.GetText(2270);
		}
		#endregion 미니게임 찬스 사용시 현재 저장된 정보와 Sync가 맞지 않아서 에러 뜨는 문제
		
		isLoadComplete = true;
	}
	
	// 현재 스크롤 위치를 원하는 판다로
	/// <summary>
	/// Goes to character page.
	/// </summary>
	/// <param name='pandaIDList'>
	/// Panda I.
	/// </param>
	/// <param name='pandaID'>
	/// Panda I.
	/// </param>
	public void GoToCharacterPage(List<int> pandaIDList, int pandaID)
	{
		int pandaInfoIndex = pandaID;
		
		for (int i = 0; i < pandaIDList.Count; i++)
		{
			if (pandaIDList[i] == pandaInfoIndex)
			{
				pageScrolled = -0.95f - 13.23f * (i / 8);
				break;
			}
		}
	}
	
	/// <summary>
	/// Minigames the chance consume.
	/// </summary>
	private void MinigameChanceConsume()
	{
	}
	
	/// <summary>
	/// Restarts the mini game.
	/// </summary>
	private void RestartMiniGame()
	{
		GameManager.cashItemSimpleColor = 0;
		GameManager.cashItemSimpleColorUsed = 0;
		
		GameManager.cashItemStarX2 = 0;
		GameManager.cashItemSpecialBlock = 0;
		GameManager.cashItemSpecialBlockUsed = 0;
		
		GameManager.cashItemEasyPerfect = 0;
		GameManager.cashItemEasyPerfectUsed = 0;
		
		GameManager.cashItemEasyFever = 0;
		GameManager.cashItemEasyFeverUsed = 0;
		
		GameManager.cashItemLongerFever = 0;
		GameManager.cashItemLongerFeverUsed = 0;
		
		GameManager.cashItemLongerPlay = 0;
		GameManager.cashItemLongerPlayUsed = 0;
		
		GameManager.isFeverGameMode = true;
		GameManager.isFixedFeverGameMode = false;
		GameManager.isFixedDiscoFeverGameMode = true;
		
		PANDAINFO activePandaInfo = PandaChecker.GetActivePandainfo(true);
		if (activePandaInfo != null)
		{
			GameManager.savePandaIDInFeverMode = activePandaInfo.id;
		}
		
		string chancePandaID = PlayerPrefs.GetString("MiniGameChancePandaID", string.Empty);

		List<PANDAINFO> pandaInfoList = PandaChecker.GetPandaInfoList(true);
		foreach (PANDAINFO pandaInfo in pandaInfoList)
		{
			if (pandaInfo.activated)
			{
				pandaInfo.activated = false;
			}
			
			if (pandaInfo.missionType == "minigame_perfect" && pandaInfo.id == chancePandaID)
			{
				GameManager.targetPandaIDInFeverMode = pandaInfo.id;
				GameManager.targetCountInFeverMode = pandaInfo.missionCount;
			}
		}
		
		GameManager.lastCountInFeverMode = 0;
		
		PlayerPrefs.SetInt("MiniGameChanceCache", 1);
		
		Application.LoadLevel("GameSceneMinigame");
	}
	
	/// <summary>
	/// Shows the free panda.
	/// </summary>
	/// <returns>
	/// The free panda.
	/// </returns>
	private int ShowFreePanda()
	{
		// 내가 가진것만 보기 활성시. 보여줄 필요가 없음.
		if (isShowOnlyMyPanda)
			return 0;
		
		int index = 0;
		
		if ((LCSocialPlatform.myUserInfo.lastFreePandaId == string.Empty && freePanda.id =="2000")
			|| (LCSocialPlatform.myUserInfo.lastFreePandaId == "2000" && freePanda.id =="3000")
			|| (LCSocialPlatform.myUserInfo.lastFreePandaId == "3000" && freePanda.id =="4000"))
		{
			PandaBoxSmall boxInstance = Instantiate(pandaBoxPrefab) as PandaBoxSmall;
			boxInstance.pandaBoxBig = pandaBoxBig;
			boxInstance.SetFreePandaData(freePanda);
			boxInstance.transform.position += new Vector3(index / 2 * boxWidth - 4, -(index % 2) * boxWidth + 1.7f, 0);
			pandaBoxs.Add(boxInstance.gameObject);
			
			int contentIndex = 0;
			Page_List_OnOff page = Instantiate(pageDotPrefab) as Page_List_OnOff;
			page.transform.position += new Vector3(contentIndex / 8 * 0.3f, 1.5f, 0);
			page.dotNum = contentIndex / 8;
			
			if (usingFreePanda)
			{
				pandaBoxBig.SetCurrentPanda(-99, false);
			}
			
			return 1;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Shows the promotion banner.
	/// </summary>
	/// <returns>
	/// The promotion banner.
	/// </returns>
	private bool ShowPromotionBanner()
	{
		// 내가 가진것만 보기 활성시.. 보여줄 필요가 없음.
		if (isShowOnlyMyPanda)
		{
			return false;
		}
		
		if (PromotionBanner.IsNeedShowPromotion())
		{
			promotion = Instantiate(promotionPrefabs) as PromotionBanner;
			promotion.transform.position = new Vector3(-4.21429f, -2.710107f, -3.049116f);
			promotion.pandaBox = pandaBoxBig;
			isShowPromotionBanner = true;
			return true;
		}
		else
		{
			isShowPromotionBanner = false;
		}
		
		return false;
	}
	
	/// <summary>
	/// Determines whether this instance is in scroll.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is in scroll; otherwise, <c>false</c>.
	/// </returns>
	private bool isInScroll()
	{
		Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);		
		if (p.y < -0.4237523f && p.y > -8.193183f)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		if (!isLoadComplete)
		{
			return;
		}
		
		float mouseMovePos = 0;
		float lastPageScrolled = pageScrolled;
		
		if (isInScroll() && Input.GetMouseButtonDown(0))
		{
			lastMouseInput = Input.mousePosition;
			lastMouseMovements = 0;
		}
		else if (isInScroll())
		{
			if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
			{
				// 마우스 이동 x값 계산.
				Vector3 nowMouseInput = Input.mousePosition;
				mouseMovePos = -(lastMouseInput.x - nowMouseInput.x) * 0.02f;
				lastMouseInput = nowMouseInput;
	
				// 이동량이 0이 아니면, 이동량 업데이트.
				if (mouseMovePos != 0)
				{
					lastMouseMovements = mouseMovePos;
				}
			}
		}
		
		if (isInScroll() && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)))
		{
			// 마우스로 이동.
			pageScrolled +=  mouseMovePos;
		}
		else
		{
			// 튕기기
			pageScrolled += lastMouseMovements;
		}
		
		// 경계 처리
		if (isShowPromotionBanner && pageScrolled > -0.95f + PromotionBanner.Width + 0.2f)
		{
			pageScrolled = -0.95f + PromotionBanner.Width + 0.2f;
		}
		else if (!isShowPromotionBanner && pageScrolled > -0.95f)
		{
			pageScrolled = -0.95f;
		}
	
		if (pandaBoxs.Count > 8)
		{
			if (pageScrolled < -0.95f - 13.23f * ((pandaBoxs.Count - 1) / 8))
			{
				pageScrolled = -0.95f - 13.23f * ((pandaBoxs.Count - 1) / 8);
			}
		}
		else
		{
			pageScrolled = -0.95f;
		}
		
		// 칸이 하나 넘어갈때마다 페이지 체크
		for (int i = 0; i < pandaBoxs.Count / 8; i++)
		{			
			float pagePos = -0.95f - 13.23f * i;
			
			// 정지 시키는 곳.
			if ((pageScrolled > pagePos && lastPageScrolled < pagePos) ||
				(lastPageScrolled > pagePos && pageScrolled < pagePos))
			{
				pageScrolled = pagePos;
				lastMouseMovements = 0;
				break;
			}
		}
	
		if (Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0))
		{
			// 누르고 있는 중이면 pass
		}
		else if (lastMouseMovements != 0)
		{			
			// 튕기기.
			for (int i = 0; i < pandaBoxs.Count / 8; i++)
			{
				float pagePos = -0.95f - 13.23f * i;
				
				if (pageScrolled > pagePos && pageScrolled - pagePos < 6.615f)
				{
					lastMouseMovements -= 0.031f;
				}
				if (pageScrolled < pagePos && pageScrolled - pagePos > -6.615f)
				{
					lastMouseMovements += 0.031f;
				}
			}
			
			// 경계 처리
			if (isShowPromotionBanner && pageScrolled > -0.95f)
			{
				lastMouseMovements += 0.031f;
			}
		}

		for (int i = 0; i < pandaBoxs.Count; i++)
		{
			pandaBoxs[i].transform.position = new Vector3(i / 2 * boxWidth - 4 + pageScrolled, pandaBoxs[i].transform.position.y, pandaBoxs[i].transform.position.z);
		}

		if (promotion != null)
		{
			promotion.transform.position = new Vector3(-8.136269f + pageScrolled, promotion.transform.position.y, promotion.transform.position.z);
		}
	}
}
