using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 출석 초콜릿 뽑기 창. 연속 출석으로 얻은 기회(gambleCount)만큼 카드(LottoBlock)를 열 수 있고,
/// 확인을 누르면 남은 카드를 모두 보여줍니다. 보상은 서버가 continueGambleData 로 알려준 것입니다.
/// </summary>
public class AttendanceLotto : MonoBehaviour
{
	//지금까지 열린 카드 수
	public static int openedNum = 0;
	
	public LottoBlock[] lottoBlocks;
	
	//기회를 다 쓰면 보이는 확인 버튼
	public GameObject confirmButton;
	
	void Awake()
	{
		openedNum = 0;
	}
	
	void Start()
	{
		GameManager.isPopedUp = true;
		ShowConfirmButton();
	}
	
	void Update()
	{
		ShowConfirmButton();
	}
	
	void OnDestroy()
	{
		GameManager.isPopedUp = false;
	}
	
	/// <summary>
	/// 카드를 하나 더 열 수 있으면 true. (열고 나면 LottoBlock 이 openedNum 을 올린다)
	/// </summary>
	public bool LottoOpened()
	{
		if(openedNum >= LCSocialPlatform.myUserInfo.gambleCount)
			return false;
		
		if(DiscoPandaGamePlatform.continueGambleData == null || openedNum >= DiscoPandaGamePlatform.continueGambleData.Count)
			return false;
		
		return true;
	}
	
	/// <summary>
	/// 뽑기를 끝낸다: 열지 않은 카드를 모두 보여준다.
	/// </summary>
	public void LottoFinished()
	{
		if(lottoBlocks == null)
			return;
		
		foreach(LottoBlock block in lottoBlocks)
		{
			if(block == null)
				continue;
			
			if(DiscoPandaGamePlatform.continueGambleData == null || openedNum >= DiscoPandaGamePlatform.continueGambleData.Count)
				break;
			
			block.LottoFinished();
		}
	}
	
	void ShowConfirmButton()
	{
		if(confirmButton == null)
			return;
		
		bool done = !LottoOpened();
		if(confirmButton.activeSelf != done)
			confirmButton.SetActive(done);
	}
	
	/// <summary>
	/// 출석 창이 뜰 때 지금 판다의 인사 목소리를 낸다.
	/// </summary>
	public static void HelloSound()
	{
		if(!AudioPlayer.GetInstance())
			return;
		
		PANDAINFO panda = DiscoPandaGamePlatform.curruentPandaInfo;
		string sound = string.Empty;
		
		if(panda != null)
			sound = PandaChecker.GetSoundName(PandaAudioWhen.DailyBonus, panda);
		
		if(string.IsNullOrEmpty(sound))
			sound = PandaChecker.GetRandomSoundName(PandaAudioWhen.DailyBonus);
		
		if(!string.IsNullOrEmpty(sound))
			AudioPlayer.GetInstance().PlaySoundFile(sound);
	}
}
