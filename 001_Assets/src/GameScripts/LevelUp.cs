/*
 * Shows the level-up result screen. Awake fills the reward texts and decides which scene the close
 * button loads. Start then raises the disconnect notice, logs the analytics event and opens the
 * mail tutorial at level 2. Two endless coroutines pulse the star and turn the background lights.
 * The scene choice reads shared static state from LCSocialPlatform, GameManager,
 * DiscoPandaGamePlatform and targetSceneName, and later checks override earlier ones.
 */
using System.Collections;
using UnityEngine;

// LevelUp은 일반게임종료후의 LevelUp
public class LevelUp : MonoBehaviour {
    public PandaUIButtonLoadScene buttonClose;

    public GameObject buttonShare;

    public TextMesh m_TxtLevel;
    public TextMesh m_TxtScoreBonus;
    public TextMesh m_TxtCashBonus;

    public TextMesh m_TxtRewardType;

	public MeshRenderer m_RenderStar;
	public MeshRenderer m_RenderCoin;
	public MeshRenderer m_RenderDiamond;

    public ErrorNotice connectionErrorNoticePrefab;
	public GameObject MailTutorialPopUpPrefab;

	public GameObject fbloginbutton;

	public Transform m_LightingTransform2;
	public Transform m_LightingTransform;

	/// <summary>
	/// Set by another screen before this scene loads, such as MultiResultReward, to pick where the
	/// close button goes next. Awake clears it after copying so a later level-up does not reuse it.
	/// </summary>
	public static string targetSceneName = string.Empty;
	void Awake()
	{ 
		StartCoroutine("Co_LightRotation");
		StartCoroutine("Co_CloseNotice");

		LevelUpReward();

        GameManager.LoadingScreenOff();

        // Default target. Each check below may overwrite it, so the last match wins: PetStore
        // beats PetLevelUp, which beats targetSceneName, which beats RankUp.
        buttonClose.sceneName = "RankingList";

        // Without a Facebook login the share button is removed and the close button is centred at
        // x = 0.
        if (!WELROFEN.LCFacebook.isLogin)
        {
            buttonClose.transform.localPosition = new Vector3(0f, buttonClose.transform.localPosition.y, buttonClose.transform.localPosition.z);
            Destroy(buttonShare.gameObject);
        }

		#region 2014.08.14 엔딩 팝업창에서도 스테이지 랭크가 오른 경우에 스테이지 랭킹페이지로 넘어가는 현상을 방지하기 위해
		if( LCSocialPlatform.myUserInfo.newRecord == true
		 && GameManager.myLastRankedScore > GameManager.higherRankScore )
		{
            buttonClose.sceneName = "RankUp";
		}
		if(!string.IsNullOrEmpty(targetSceneName))
		{
			buttonClose.sceneName = targetSceneName;
			
			targetSceneName = string.Empty;
		}
		#endregion

		// A pending pet unlock sends the player to the pet store and returns at once, so the steps
		// below do not run.
		if(DiscoPandaGamePlatform.petUnlockInfo != null && DiscoPandaGamePlatform.petUnlockInfo.Count > 0) {
			buttonClose.sceneName = "PetStore";
			return;
		}
		foreach(PETINFO petInfo in DiscoPandaGamePlatform.petList) {
			if(petInfo.isLevelUp == true) {
				buttonClose.sceneName = "PetLevelUp";
				break;
			}
		}
		LCSocialPlatform.myUserInfo.isLevelUp = false;
	}	

	void Start()
	{
		if(WELROFEN.LCRestAPI.connectionType == WELROFEN.LCRestAPIConnectionType.Disconnect)
		{
			ErrorNotice E = Instantiate(connectionErrorNoticePrefab) as ErrorNotice;
			
			E.SetErrorMessage(PandaUITextMesh.GetText(10077), PandaUITextMesh.GetText(10079));                

            E.modalConfirmCallback = E.DestroyModal;
		}

		// LevelUpReward fills m_TxtCashBonus.text in Awake, which Unity runs before Start, so the
		// event carries the bonus that is shown.
		ZalreLia.RGA.RGAnalyticsManager.SendEvent(
			"LevelUp",
			LCSocialPlatform.myUserInfo.level.ToString(),
			"3",
			m_TxtCashBonus.text,
			LCSocialPlatform.myUserInfo.cash.ToString()
			);
		if(AudioPlayer.GetInstance())
		{
			AudioPlayer.GetInstance().PlaySoundFile("Game_Result_RankingChange");
		}

		if(LCSocialPlatform.myUserInfo.level == 2)
		{
			Instantiate(MailTutorialPopUpPrefab);
		}
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape closes every open modal that has a delete button.
			var modalArray = FindObjectsOfType(typeof(PandaUIButtonDeleteModal));
			if(modalArray.Length > 0) 
			{
				foreach(PandaUIButtonDeleteModal button in modalArray) 
				{
					button.DeleteModal();
				}

			}
		}
	}
	/// <summary>
	/// The cash bonus takes precedence: the coin bonus is shown only when cashBonus is not
	/// positive, and both use m_TxtCashBonus. With neither bonus, the reward type text and icons
	/// stay as authored.
	/// </summary>
	void LevelUpReward() 
	{
		if(LCSocialPlatform.myUserInfo.cashBonus > 0) 
		{
			m_TxtRewardType.text = PandaUITextMesh.GetText(3000);
			m_RenderDiamond.enabled = true;
			m_TxtCashBonus.text = "+" + LCSocialPlatform.myUserInfo.cashBonus;		
		} 
		else if(LCSocialPlatform.myUserInfo.coinBonus > 0) 
		{
			m_TxtRewardType.text = PandaUITextMesh.GetText(3001);
			m_RenderCoin.enabled = true;
			m_TxtCashBonus.text = "+" + LCSocialPlatform.myUserInfo.coinBonus;
		}

		m_TxtScoreBonus.text = LCSocialPlatform.myUserInfo.score_bonus_levelup + "%";
	}
		
	IEnumerator Co_CloseNotice()
	{ 

		yield return new WaitForSeconds(0.1f);

		Color startColor_Star = new Color(1f,1f,1f,1f);
		Color endColor_Star  = new Color(1f,1f,1f,0.85f);
		float time = 0.8f;
		while (true) {
			// pingpong needs something that ascends over time
			float lerp = Mathf.PingPong (Time.time, time) / time;			

			// PingPong makes lerp go 0 to 1 and back every 1.6 s. For example, Time.time 1.0 gives
			// PingPong 0.6, lerp 0.75 and an alpha of 1 - 0.15 * 0.75, about 0.89.
			m_RenderStar.material.color = Color.Lerp (startColor_Star, endColor_Star, lerp);
		
			yield return null;
		}
	}



	IEnumerator Co_LightRotation()
	{
		Vector3 axis = new Vector3(0, 0, 1);
		float angle = 0.005f;
		float angle2 = -0.001f;
		while(true)
		{
			if(m_LightingTransform.localEulerAngles.z > 360
			|| m_LightingTransform.localEulerAngles.z < 0)
			{
				angle = angle * -1;
			}
			
			if(m_LightingTransform2.localEulerAngles.z > 360
			|| m_LightingTransform2.localEulerAngles.z < 0)
			{
				angle2 = angle2 * -1;
			}
			
			// The two lights turn in opposite directions at different rates, one step per physics
			// update.
			m_LightingTransform.RotateAroundLocal(axis,angle);
			m_LightingTransform2.RotateAroundLocal(axis,angle2);
			yield return new WaitForFixedUpdate();
		}		
	}
}
