using UnityEngine;
using System.Collections;

public class PandaUIButtonBuyPandaChallenge : PandaUIButtonOpenModal {
	//---------extern
	public TextMesh priceText;
	public string pandaID;
	
	bool failedAuthtryAgain = false;
	//---------extern 함수
	protected override void Update() {
		base.Update();		
	}
	
	//---------버튼 콜백함수
	protected override void ButtonClicked() {
		base.ButtonClicked();
		
		//모달이 열리는 함수에 어떤 판다인지 텍스트를 넣어준다.	
		ConfirmModal_Challenge confirmModal = cm as ConfirmModal_Challenge;
		//타이틀 본문
		confirmModal.textTitle.text = PandaUITextMesh.GetText(2256);
		confirmModal.textBody.text = PandaUITextMesh.GetText(2257);
		//가격
		confirmModal.challangePriceText.text = "--";
		
		for(int i=0;i<DiscoPandaGamePlatform.PandaList.Count;i++) {
			if (pandaID == DiscoPandaGamePlatform.PandaList[i].id) {
				GameManager.targetCountInFeverMode = DiscoPandaGamePlatform.PandaList[i].missionCount;
				
				string costType = string.Empty;
				switch(DiscoPandaGamePlatform.PandaList[i].purchaseCostType)
				{
				case COSTTYPE.CASH:
					costType = PandaUITextMesh.GetText(3000);
					break;
				case COSTTYPE.MONEY:
					costType = PandaUITextMesh.GetText(3001);
					break;
				case COSTTYPE.ENERGY:
					costType = PandaUITextMesh.GetText(3002);
					break;
				default:
					break;
				}
				
				if(DiscoPandaGamePlatform.PandaList[i].fastUnlockSaleCost != -1) {
				confirmModal.challangePriceText.text = DiscoPandaGamePlatform.PandaList[i].fastUnlockSaleCost.ToString();
				
					confirmModal.textBody.text = string.Format(PandaUITextMesh.GetText(2257),
						DiscoPandaGamePlatform.PandaList[i].name,
						DiscoPandaGamePlatform.PandaList[i].missionCount,
						costType,
						DiscoPandaGamePlatform.PandaList[i].fastUnlockSaleCost);
				}
				
				else {
					confirmModal.challangePriceText.text = DiscoPandaGamePlatform.PandaList[i].fastUnlockCost.ToString();
					
					confirmModal.textBody.text = string.Format(PandaUITextMesh.GetText(2257),
						DiscoPandaGamePlatform.PandaList[i].name,
						DiscoPandaGamePlatform.PandaList[i].missionCount,
						costType,
						DiscoPandaGamePlatform.PandaList[i].purchaseCost);
				}
			}
		}
	}
	
	protected override void GotConfirmFromModal() {
		//다음씬으로 간다
		GameManager.ShotLoadingScreenOn(true, -20f);
		
		GameManager.savePandaIDInFeverMode = string.Empty;
		
		PANDAINFO savepandainfo = PandaChecker.GetActivePandainfo(true);
		if (savepandainfo != null) {
			savepandainfo.activated = false;
			GameManager.savePandaIDInFeverMode = savepandainfo.id;

			PANDAINFO originaldpandainfo = PandaChecker.GetBasePandaInfoFromSkinID(int.Parse(savepandainfo.id));
			
			if (originaldpandainfo != null) {
				originaldpandainfo.activated = false;
			}
		}
		
		GameManager.LoadingScreenOn(-20f);
		RestAPI.singleton.PlayGame(RestAPICallback, new ArrayList(), null, "fever", pandaID);
		
		if ((bool)AudioPlayer.GetInstance()) 
		{
			AudioPlayer.GetInstance().LoadSound(Soundlist.GameVoiceFever1, "Game_Fevervoice_1Disco");
			AudioPlayer.GetInstance().LoadSound(Soundlist.GameVoiceFever2, "Game_Fevervoice_2Panda");
			AudioPlayer.GetInstance().LoadSound(Soundlist.GameVoiceFever3, "Game_Fevervoice_3Panda");
			AudioPlayer.GetInstance().LoadSound(Soundlist.GameVoiceFever7, "Game_Fevervoice_7Wongiok");
			AudioPlayer.GetInstance().LoadSound(Soundlist.NewResultBJ, "Game_Result_Boast");
			AudioPlayer.GetInstance().LoadSound(Soundlist.Seconds10Left, "Game_StartEnd_10secondsleft");
		}
	}
	
	void RestAPICallbackServerTime(Hashtable returnData) {
		if (returnData.ContainsKey("status")) {
			if ((int)returnData["status"] != (int)STATUS.OK) {
				GameManager.loadingScreen.Error((STATUS)(int)returnData["status"],
					   "BPC076GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
				return;
			}
		} else {
			Debug.Log("returnData[\"status\"] = null");
		}
		//아이템 기본값으로 초기세팅
		GameManager.cashItemSimpleColor				= 0;	//1개 심플 컬러
		GameManager.cashItemSimpleColorUsed			= 0;	//1개 심플 컬러 - 사용된 횟수
		GameManager.cashItemStarX2					= 0;	//1개 1.5배
		GameManager.cashItemSpecialBlock			= 0;	//3개 특수(돌) 등장 횟수 감소 반반씩
		GameManager.cashItemSpecialBlockUsed		= 0;	//3개 특수(돌) 등장 횟수 감소 반반씩 - 사용된 횟수
		GameManager.cashItemEasyPerfect				= 0;	//3개 퍼펙트 난이도 낮춤
		GameManager.cashItemEasyPerfectUsed			= 0;	//3개 퍼펙트 난이도 낮춤 - 사용된 횟수
		GameManager.cashItemEasyFever				= 0;	//3개 피버가사 낮주
		GameManager.cashItemEasyFeverUsed			= 0;	//3개 피버가사 낮주 - 사용된 횟수
		GameManager.cashItemLongerFever 			= 0;	//3개 피버게이지 증가
		GameManager.cashItemLongerFeverUsed 		= 0;	//3개 피버게이지 증가 - 사용된 횟수
		GameManager.cashItemLongerPlay 				= 0;	//3개 플레이 시간 증가
		GameManager.cashItemLongerPlayUsed 			= 0;	//3개 플레이 시간 증가 - 사용된 횟수
		
		//피버 모드 설정
		GameManager.isFeverGameMode = true;
		GameManager.isFixedFeverGameMode = false;
		GameManager.isFixedDiscoFeverGameMode = true;
			
		GameManager.lastCountInFeverMode = 0;
		
		PlayerPrefs.SetInt("MiniGameChanceCache", 1);
		PlayerPrefs.SetString("MiniGameChancePandaID", pandaID);
		Application.LoadLevel("GameSceneMinigame");
	}
	
	void RestAPICallback(Hashtable returnData) {
		if (returnData.ContainsKey("status")) {
			if ((int)returnData["status"] == (int)STATUS.MP_CHALLENGE_REWARD_INVALID && !failedAuthtryAgain)
			{
				RestAPI.singleton.GetServerUnixTime(RestAPICallbackServerTime);
				failedAuthtryAgain = true;
				return;
			}
			
			if ((int)returnData["status"] != (int)STATUS.OK) {
				collider.enabled = true;
				
				GameManager.loadingScreen.Error((STATUS)(int)returnData["status"],
				   "BPC076GF:" + ((returnData["errorCode"] != null) ? returnData["errorCode"].ToString() : string.Empty));
				return;
			}
		} else {
			Debug.Log("returnData[\"status\"] = null");
		}
		
		failedAuthtryAgain = false;
		
		//입히는 코드
		for(int i=0;i<DiscoPandaGamePlatform.PandaList.Count;i++) {
			if (pandaID == DiscoPandaGamePlatform.PandaList[i].id) {
				if(DiscoPandaGamePlatform.PandaList[i].fastUnlockSaleCost != -1)
				{
					LCSocialPlatform.myUserInfo.cash -= DiscoPandaGamePlatform.PandaList[i].fastUnlockSaleCost;
				}
				else {
					LCSocialPlatform.myUserInfo.cash -= DiscoPandaGamePlatform.PandaList[i].purchaseCost;
				}
			}
		}

		var pandainfo = PandaChecker.GetPandainfoFromID(int.Parse(pandaID));
		var purchaseCost = pandainfo.purchaseCost;
		if(pandainfo.fastUnlockSaleCost != -1)
			purchaseCost = pandainfo.fastUnlockSaleCost;
			
		var dicParameters = new System.Collections.Generic.Dictionary<string, string>();
		dicParameters.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
		dicParameters.Add("UserID", LCSocialPlatform.myUserInfo.userId);
		dicParameters.Add("CountTry", bool.TrueString);
		
		LCFlurry.LogFlurryWithParameters("SpecialPanda", false, dicParameters);
			
		//캐시아이템 설정
		GameManager.cashItemSimpleColor				= 0;	//1개 심플 컬러
		GameManager.cashItemSimpleColorUsed			= 0;	//1개 심플 컬러 - 사용된 횟수
		GameManager.cashItemStarX2					= 0;	//1개 1.5배
		GameManager.cashItemSpecialBlock			= 0;	//3개 특수(돌) 등장 횟수 감소 반반씩
		GameManager.cashItemSpecialBlockUsed		= 0;	//3개 특수(돌) 등장 횟수 감소 반반씩 - 사용된 횟수
		GameManager.cashItemEasyPerfect				= 0;	//3개 퍼펙트 난이도 낮춤
		GameManager.cashItemEasyPerfectUsed			= 0;	//3개 퍼펙트 난이도 낮춤 - 사용된 횟수
		GameManager.cashItemEasyFever				= 0;	//3개 피버가사 낮주
		GameManager.cashItemEasyFeverUsed			= 0;	//3개 피버가사 낮주 - 사용된 횟수
		GameManager.cashItemLongerFever 			= 0;	//3개 피버게이지 증가
		GameManager.cashItemLongerFeverUsed 		= 0;	//3개 피버게이지 증가 - 사용된 횟수
		GameManager.cashItemLongerPlay 				= 0;	//3개 플레이 시간 증가
		GameManager.cashItemLongerPlayUsed 			= 0;	//3개 플레이 시간 증가 - 사용된 횟수
		
		//피버 모드 설정
		GameManager.isFeverGameMode = true;
		GameManager.isFixedFeverGameMode = false;
		GameManager.isFixedDiscoFeverGameMode = true;		
		GameManager.targetPandaIDInFeverMode = pandaID;
		
		GameManager.lastCountInFeverMode = 0;
		
		PlayerPrefs.SetInt("MiniGameChanceCache", 1);
		PlayerPrefs.SetString("MiniGameChancePandaID", pandaID);
		Application.LoadLevel("GameSceneMinigame");
	}
}
