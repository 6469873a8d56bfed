/*
 * Runs the in-game countdown and fires timed game events from it. Start builds timeFull from
 * DevOptions.playTime plus playtime panda bonuses, then stays disabled until StartTimer unless
 * there is no start screen. Each frame, Update lowers time and raises the mirrored _time2. It uses
 * TimeReached, which compares this frame's time with the last, to fire each threshold on the frame
 * it is crossed. The thresholds drive finishing art, game over, time-up and the hidden shop, last
 * dance, tutorial popups, countdown sounds, score statistics and timed special blocks. While
 * timeScale is 0 the clock stands still.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 게임 시간을 잽니다. 게임 시간(Time.deltaTime)으로 줄어들고, 정해진 때에 한 번씩 콜백을 부릅니다.
/// 0초 : gameOverCallback, -2초 : timeupCallback (히든 상점이 뜨면 gameOverCancelCallback), -3초 : lastDanceCallback.
/// 여기서 초는 남은 시간 + 아이템 시간(cashItemLongerPlay) + 히든 상점에서 산 시간(blackMarketTimer) 입니다.
/// </summary>
public class TimerGage : MonoBehaviour
{
	#region Members
	/// <summary>
	/// 시간이 정해진 때에 이르면 불리는 함수들 입니다.
	/// </summary>
	public TimeUpCallback gameOverCallback;
	/// <summary>
	/// Fired right before the hidden shop opens and pauses the game.
	/// </summary>
	public TimeUpCallback gameOverCancelCallback;
	public TimeUpCallback timeupCallback;
	public TimeUpCallback lastDanceCallback;
	
	/// <summary>
	/// A special block due at a set time, where itemTime is in remaining seconds. Type "sec" fires
	/// as soon as it is due. Types "score" and "fever" first test conditionOperator and
	/// conditionValue against the live score or the fever start count.
	/// </summary>
	public class TimerItem
	{
		public string itemID;
		public float itemTime;
		public string type;
		public OPERATOR conditionOperator;
		public int conditionValue;
	}
	
	//남은 시간. time + _time2 는 언제나 timeFull 입니다.
	public float time;
	/// <summary>
	/// Elapsed seconds, grown by exactly what time loses. Update quits the app if time + _time2
	/// drifts more than 1 s from timeFull, so any code that changes time must change _time2 by the
	/// opposite amount.
	/// </summary>
	protected float _time2;
	public float timeFull;
	//지난 프레임의 time
	protected float lastTime;
	
	//입력이 없던 시간
	public float noInputTimer;
	
	//히든 상점
	public float blackMarketTimer;
	/// <summary>
	/// Set when the shop opens and never cleared until Start, so the shop opens at most once per
	/// game. While paused, it also lets Update resume the clock after the shop closes.
	/// </summary>
	protected bool blackMarketing;
	protected bool blackMarketDone;
	/// <summary>
	/// Update waits while this modal is alive; Unity's == null turns true once the modal is
	/// destroyed.
	/// </summary>
	protected ConfirmModal_BlackMarket blackMarket;
	public GameObject blackMarketError;
	
	//3초 후 다시 시작
	public Sec3ResumeScreen sec3ResumePrefab;
	/// <summary>
	/// While a resume screen exists, Update leaves timeScale at 0, and Sec3ResumeEnd restores it
	/// instead.
	/// </summary>
	protected Sec3ResumeScreen sec3Resume;
	
	//시간 아이템 (정해진 시간에 특수 블럭을 만든다)
	protected List<TimerItem> timerItems;
	
	//튜토리얼 팝업
	public GameObject tutorialPopupPrefab;
	protected bool tutorialPopped;
	/// <summary>
	/// 0 or 1 for each popup kind. Any popup also sets tutorialPopped, which stops later frames
	/// from showing more.
	/// </summary>
	protected int gameTutorialPopup1;
	protected int gameTutorialPopup2;
	protected int gameTutorialPopup3;
	
	public InGameArtChanger artChanger;
	public StartEndScreen seScreen;
	
	//시간 숫자
	public Material[] numberMats;
	public GameObject timeText1;
	public GameObject timeText10;
	public GameObject timeTextPlus;
	public GameObject timeTextPlus1;
	public GameObject timeTextPlus10;
	
	// Singleton
	protected static TimerGage instance;
	#endregion
	
	#region Properties
	/// <summary>
	/// 아이템 시간과 히든 상점 시간을 더한 남은 시간
	/// </summary>
	public float itemedTime {
		get {
			// Example: time 0.5, a LongerPlay item of 5 and 3 bought seconds give 8.5.
			return time + GameManager.cashItemLongerPlay + blackMarketTimer;
		}
	}
	#endregion
	
	#region MonoBehaviour
	protected TimerGage() : base() { instance = this; }
	
	protected virtual void Start()
	{
		tutorialPopped = false;
		gameTutorialPopup1 = 0;
		gameTutorialPopup2 = 0;
		gameTutorialPopup3 = 0;
		blackMarketing = false;
		blackMarket = null;
		blackMarketDone = false;
		blackMarketTimer = 0.0f;
		
		// timeFull is fixed from here on: the gauge ratio, the time + _time2 check and the item
		// times all measure against it.
		timeFull = DevOptions.GetInstance().playTime;
		
		//시간 판다
		for(int i = 0; i < DiscoPandaGamePlatform.PandaList.Count; i ++)
		{
			// Only the first activated playtime panda counts, because of the break, and a bonus
			// above 60 quits the app. Example: playTime 60 plus effectParam 10 gives timeFull 70.
			if(DiscoPandaGamePlatform.PandaList[i].activated && DiscoPandaGamePlatform.PandaList[i].effectType == "playtime")
			{
				if(DiscoPandaGamePlatform.PandaList[i].effectParam > 60)
				{
					Debug.Log("Application.Quit : " + name + "(" + GetType().ToString() + ")");
					Application.Quit();
				}
				timeFull += DiscoPandaGamePlatform.PandaList[i].effectParam;
				break;
			}
		}
		
		// A free buff panda's playtime bonus stacks on top of an owned panda's bonus.
		if(BuffPanda.usingFreePanda && BuffPanda.freePanda.effectType == "playtime")
		{
			if(BuffPanda.freePanda.effectParam > 60)
			{
				Debug.Log("Application.Quit : " + name + "(" + GetType().ToString() + ")");
				Application.Quit();
			}
			timeFull += BuffPanda.freePanda.effectParam;
		}
		
		time = timeFull;
		_time2 = 0.0f;
		lastTime = time;
		noInputTimer = 0.0f;
		
		Tile.lastCashItemSpecialBlockTime = timeFull + 2.0f;
		
		// Must come after timeFull is final, since each item time is timeFull minus a condition's
		// count.
		MakeTimerItems();
		
		ShowTime();
		
		//StartTimer() 가 불릴 때까지 멈춰 있는다 (스테이지가 시작 화면의 GO에서 부른다). 시작 화면이 없는 튜토리얼은 바로 간다.
		enabled = seScreen == null;
	}
	
	protected virtual void Update()
	{
		// lastTime is taken before the step, so TimeReached sees the interval this frame moved
		// through.
		lastTime = time;
		
		if(Time.timeScale != 0.0f)
		{
			time -= Time.deltaTime;
			_time2 += Time.deltaTime;
			noInputTimer += Time.deltaTime;
		}
		else if(blackMarketing)
		{
			//히든 상점이나 그 에러 창이 떠 있는 동안은 기다린다.
			if(blackMarket != null || blackMarketError != null)
				return;
			
			if(!blackMarketDone)
			{
				blackMarketDone = true;
				if(sec3Resume == null)
					Time.timeScale = 1.0f;
			}
		}
		
		if(time + _time2 < timeFull - 1f || time + _time2 > timeFull + 1f)
		{
			Debug.Log("Error1 " + time + " " + _time2);
			Debug.Log("Application.Quit : " + name + "(" + GetType().ToString() + ")");
			Application.Quit();
		}
		
		UpdateTutorialPopup();
		UpdateSound();
		
		if(TimeReached(3.0f) && artChanger != null)
		{
			artChanger.FinishingMode();
		}
		
		// When LongerPlay seconds exist, the plain clock reaches 0 before the itemed one. The
		// extra-seconds sign therefore shows while play goes on.
		if(TimeReached(0.0f) && GameManager.cashItemLongerPlay > 0)
		{
			PetImageShower.GetInstance().ShowPetImage(CashItemID.LongerPlay);
			seScreen.ShowMoreSecSign(GameManager.cashItemLongerPlay);
		}
		
		// Game over uses the itemed clock: with 5 LongerPlay seconds, it fires when time crosses
		// -5.
		if(TimeReached(0.0f, true))
		{
			GameOver();
			if(artChanger != null)
				artChanger.Finished();
		}
		
		// Two itemed seconds after game over. The shop is considered only while blackMarketing is
		// false; when shown, it pauses time and fires the cancel callback first.
		if(TimeReached(-2.0f, true))
		{
			if(timeupCallback != null)
				timeupCallback();
			
			if(!blackMarketing && CanBlackMarketShow())
			{
				// 종료 취소
				if(gameOverCancelCallback != null)
					gameOverCancelCallback();
				
				blackMarketing = true;
				Time.timeScale = 0.0f;
				blackMarket = Instantiate(Resources.Load("ConfirmModal_BlackMarket", typeof(ConfirmModal_BlackMarket))) as ConfirmModal_BlackMarket;
			}
		}
		
		// The ScoreBar flag is set before lastDanceCallback runs.
		if(TimeReached(-3.0f, true))
		{
			ScoreBar scoreBar = ScoreBar.GetInstance();
			if(scoreBar != null)
				scoreBar.lastDanceStarted = true;
			if(lastDanceCallback != null)
				lastDanceCallback();
		}
		
		UpdateTimerItems();
		UpdateStatics();
		
		ShowTime();
	}
	#endregion
	
	#region Timer
	public void StartTimer()
	{
		lastTime = time;
		enabled = true;
	}
	
	/// <summary>
	/// 이번 프레임에 goalTime 을 지났는지. itemed 이면 아이템 시간과 히든 상점 시간을 더해서 잽니다.
	/// </summary>
	public bool TimeReached(float goalTime, bool itemed = false)
	{
		float add = itemed ? GameManager.cashItemLongerPlay + blackMarketTimer : 0.0f;
		// True only on the frame that crosses the goal: lastTime 3.01 and time 2.99 reach 3, and
		// the next frame does not. add is applied to both sides, so after blackMarketTimer grows,
		// the itemed thresholds are crossed a second time as time keeps falling.
		return time + add <= goalTime && lastTime + add > goalTime;
	}
	
	/// <summary>
	/// goalTime 이 지났는지
	/// </summary>
	public bool TimePassed(float goalTime, bool itemed = false)
	{
		float add = itemed ? GameManager.cashItemLongerPlay + blackMarketTimer : 0.0f;
		// Unlike TimeReached, this stays true on every frame after the goal.
		return time + add <= goalTime;
	}
	
	public void GameOver()
	{
		if(AudioPlayer.GetInstance())
		{
			AudioPlayer.GetInstance().StopBGM();
			AudioPlayer.GetInstance().PlaySound(Soundlist.GameEnd);
		}
		
		if(gameOverCallback != null)
			gameOverCallback();
	}
	
	public static TimerGage GetInstance()
	{
		if(instance == null)
		{
			// Falls back to a scene search when no instance has set the static yet; it can still
			// return null after logging an error.
			instance = FindObjectOfType(typeof(TimerGage)) as TimerGage;
		}
		
		if(instance == null)
		{
			Debug.LogError("TimerGage needed");
		}
		
		return instance;
	}
	#endregion
	
	#region BlackMarket
	/// <summary>
	/// 히든 상점을 띄울지: 랭킹 50위 안에 있고, 바로 위 사람과의 점수 차이가 정해진 범위 안이면 확률로 띄운다.
	/// </summary>
	protected virtual bool CanBlackMarketShow()
	{
		//서버가 히든 상점 정보를 주지 않았으면 띄우지 않는다.
		if(DiscoPandaGamePlatform.hiddenShopInfo == null || DiscoPandaGamePlatform.hiddenShopInfo.variableX <= 0)
			return false;
		
		bool upFound = false;
		int i;
		
		// The player must appear among the first 50 ranking entries, else no shop.
		for(i = 0; i < Mathf.Min(50, LCSocialPlatform.RankingList.Count); i ++)
		{
			if(LCSocialPlatform.RankingList[i].userId == LCSocialPlatform.myUserInfo.userId)
				break;
		}
		
		if(i == Mathf.Min(50, LCSocialPlatform.RankingList.Count))
			return false;
		
		// Walks up from the bottom of the list. Entries not above the current score set upFound
		// when they are the player's own entry or lie just below it. The first other entry above
		// the score is the target, and the walk stops there either way.
		for(i = LCSocialPlatform.RankingList.Count - 1; i >= 0; i --)
		{
			if(LCSocialPlatform.RankingList[i].score > ScoreBar.score)
			{
				if(LCSocialPlatform.RankingList[i].userId == LCSocialPlatform.myUserInfo.userId)
					continue;
				
				if(upFound)
				{
					// Example: score 10000 and variableX 10 give margin 1000. With variableY 200,
					// the gap to the target must be 800..1200, and variableZ 30 then gives a 30%
					// chance.
					int margin = (int)(ScoreBar.score / DiscoPandaGamePlatform.hiddenShopInfo.variableX);
					
					if(margin - DiscoPandaGamePlatform.hiddenShopInfo.variableY <= LCSocialPlatform.RankingList[i].score - ScoreBar.score &&
					   LCSocialPlatform.RankingList[i].score - ScoreBar.score <= margin + DiscoPandaGamePlatform.hiddenShopInfo.variableY &&
					   Random.value * 100.0f < DiscoPandaGamePlatform.hiddenShopInfo.variableZ)
					{
						return true;
					}
				}
				break;
			}
			else
			{
				if((i != 0 && LCSocialPlatform.RankingList[i - 1].userId == LCSocialPlatform.myUserInfo.userId) || (LCSocialPlatform.RankingList[i].userId == LCSocialPlatform.myUserInfo.userId))
				{
					upFound = true;
				}
			}
		}
		return false;
	}
	
	public void Sec3ResumeStart()
	{
		// Created at most once per game; while it exists, Update does not reset timeScale.
		if(sec3Resume == null)
			sec3Resume = Instantiate(sec3ResumePrefab) as Sec3ResumeScreen;
	}
	
	/// <summary>
	/// Ends the shop pause: restarts time and the fever gauge, and shows the bought seconds,
	/// truncated to whole seconds.
	/// </summary>
	public void Sec3ResumeEnd()
	{
		Time.timeScale = 1.0f;
		FeverGage.GetInstance().ResumeFeverGage();
		seScreen.ShowMoreSecSign((int)blackMarketTimer);
		ScoreBar.GetInstance().blackMarketStarted = true;
	}
	#endregion
	
	#region Internal
	/// <summary>
	/// Turns each in-game condition into a pending timed block. The sec, remaintime, energy and
	/// bestscore conditions are judged once, here, against the player's data, and become type "sec"
	/// if true. The score and fever conditions keep their test for when they are due. itemTime is
	/// (int)timeFull - count, so timeFull 70 and count 20 fire when 50 s remain.
	/// </summary>
	void MakeTimerItems()
	{
		timerItems = new List<TimerItem>();
		
		for(int i = 0; i < DiscoPandaGamePlatform.inGameConditionInfoList.Count; i ++)
		{
			INGAMECONTIDITIONINFO info = DiscoPandaGamePlatform.inGameConditionInfoList[i];
			bool add = false;
			
			if(info.conditionType == "sec")
			{
				add = TileFactory.IsItemChainConditionTrue(LCSocialPlatform.myUserInfo.level, info.conditionOperator, info.conditionValue);
			}
			else if(info.conditionType == "remaintime")
			{
				System.DateTime goalDate = RestAPI.ConvertFromUnixTimestamp(DiscoPandaGamePlatform.weekRankTime);
				System.DateTime todayDate = RestAPI.ConvertFromUnixTimestamp(LCPlatform.currentServerUnixTime);
				System.TimeSpan remainDate = goalDate - todayDate;
				// Remaining hours are compared only on the last day of the ranking week (Days 0).
				add = remainDate.Days == 0 && TileFactory.IsItemChainConditionTrue(remainDate.Hours, info.conditionOperator, info.conditionValue);
			}
			else if(info.conditionType == "energy")
			{
				add = LCSocialPlatform.myUserInfo.currentEnergy == 0 && Random.value * 100f <= info.conditionValue;
			}
			else if(info.conditionType == "bestscore")
			{
				add = TileFactory.IsItemChainConditionTrue(LCSocialPlatform.myUserInfo.highScore, info.conditionOperator, info.conditionValue);
			}
			else if(info.conditionType == "score" || info.conditionType == "fever")
			{
				TimerItem conditionItem = new TimerItem();
				conditionItem.itemID = info.itemId;
				conditionItem.itemTime = ((int)timeFull) - info.count;
				conditionItem.type = info.conditionType;
				conditionItem.conditionOperator = info.conditionOperator;
				conditionItem.conditionValue = info.conditionValue;
				timerItems.Add(conditionItem);
			}
			
			if(add)
			{
				TimerItem item = new TimerItem();
				item.itemID = info.itemId;
				item.itemTime = ((int)timeFull) - info.count;
				item.type = "sec";
				timerItems.Add(item);
			}
		}
	}
	
	void UpdateTimerItems()
	{
		// Nothing fires in the last second or during fever. Due items whose test fails stay
		// pending and are retried each frame.
		if(timerItems.Count == 0 || TimePassed(1f) || FeverGage.GetInstance().IsInFeverMode())
			return;
		
		// Walks backwards so that RemoveAt(i) does not skip the next item.
		for(int i = timerItems.Count - 1; i >= 0 ; i--)
		{
			TimerItem item = timerItems[i];
			if(!TimePassed(item.itemTime))
				continue;
			
			if(item.type == "sec"
			   || (item.type == "score" && TileFactory.IsItemChainConditionTrue(ScoreBar.score, item.conditionOperator, item.conditionValue))
			   || (item.type == "fever" && TileFactory.IsItemChainConditionTrue(TileFactory.GetInstance().Statics_FeverStartNum, item.conditionOperator, item.conditionValue)))
			{
				if(!TileFactory.GetInstance().IsThereTooManySpecialBlock(item.itemID))
				{
					if(item.itemID == "pattern")
						TileFactory.GetInstance().MakeATileToSpecial(SpecialType.Pattern);
					else if(item.itemID == "color")
						TileFactory.GetInstance().MakeATileToSpecial(SpecialType.TypeBomb);
					else if(item.itemID == "x2")
						TileFactory.GetInstance().MakeATileToSpecial(SpecialType.Star);
					else if(item.itemID == "x4")
						TileFactory.GetInstance().MakeATileToSpecial(SpecialType.StarX4);
					else if(item.itemID == "patternhalf")
						TileFactory.GetInstance().MakeATileToSpecial(SpecialType.PatternHalf);
					else if(item.itemID == "colorhalf")
						TileFactory.GetInstance().MakeATileToSpecial(SpecialType.TypeBombHalf);
				}
				
				// A due item is removed even when too many special blocks exist or its itemID
				// matches no branch, so that block is dropped, not delayed.
				timerItems.RemoveAt(i);
			}
		}
	}
	
	void UpdateTutorialPopup()
	{
		// Popups are shown only up to level 3, and only until the first one.
		if(LCSocialPlatform.myUserInfo.level > 3 || tutorialPopped || tutorialPopupPrefab == null)
			return;
		
		if(gameTutorialPopup1 == 0 && TimeReached(45.0f) && ScoreBar.score < 500)
		{
			Instantiate(tutorialPopupPrefab);
			gameTutorialPopup1 = 1;
			tutorialPopped = true;
		}
		
		// Fires on the frame noInputTimer crosses 10 s, with deltaTime subtracted to stand in for
		// last frame's value, and only before the last second.
		if(!TimePassed(1.0f) && gameTutorialPopup2 == 0 && noInputTimer >= 10.0f && noInputTimer - Time.deltaTime < 10.0f)
		{
			Instantiate(tutorialPopupPrefab);
			gameTutorialPopup2 = 1;
			tutorialPopped = true;
		}
		
		if(gameTutorialPopup3 == 0 && TimeReached(30.0f) && TileFactory.GetInstance().Statics_FeverStartNum == 0)
		{
			Instantiate(tutorialPopupPrefab);
			gameTutorialPopup3 = 1;
			tutorialPopped = true;
		}
	}
	
	void UpdateSound()
	{
		if(!AudioPlayer.GetInstance())
			return;
		
		if(TimeReached(10.0f))
		{
			AudioPlayer.GetInstance().ChangeBGMPitch(1.4f);
			AudioPlayer.GetInstance().PlaySound(Soundlist.Seconds10Left);
		}
		
		// Ticks at 5..1 on the plain clock. Once bought seconds exist and time is running, it
		// ticks again on the itemed clock.
		if(TimeReached(5.0f) || TimeReached(4.0f) || TimeReached(3.0f) || TimeReached(2.0f) || TimeReached(1.0f)
		   || (blackMarketTimer > 0 && Time.timeScale == 1 && (TimeReached(5.0f, true) || TimeReached(4.0f, true) || TimeReached(3.0f, true) || TimeReached(2.0f, true) || TimeReached(1.0f, true))))
		{
			AudioPlayer.GetInstance().PlaySound(Soundlist.GameEnd54321);
		}
	}
	
	void UpdateStatics()
	{
		// The else-if chain records at most one checkpoint per frame. Plain time 50 is 10 s into
		// the round only when timeFull is 60; with timeFull 70 it comes 20 s in.
		if(TimeReached(50.0f))
			GameManager.statics_sec10 = ScoreBar.score;
		else if(TimeReached(40.0f))
			GameManager.statics_sec20 = ScoreBar.score;
		else if(TimeReached(30.0f))
			GameManager.statics_sec30 = ScoreBar.score;
		else if(TimeReached(20.0f))
			GameManager.statics_sec40 = ScoreBar.score;
		else if(TimeReached(10.0f))
			GameManager.statics_sec50 = ScoreBar.score;
		else if(TimeReached(0.0f))
			GameManager.statics_sec60 = ScoreBar.score;
	}
	
	/// <summary>
	/// 남은 시간을 숫자와 게이지로 보여준다. 기본 시간을 넘는 시간(판다 효과)은 +숫자로 보여준다.
	/// </summary>
	void ShowTime()
	{
		if(renderer != null && renderer.sharedMaterial != null)
			renderer.sharedMaterial.SetFloat("_Energy", Mathf.Max(0.0f, time) / timeFull);
		
		if(numberMats == null || numberMats.Length < 10 || timeText1 == null || timeText10 == null)
			return;
		
		int playTime = DevOptions.GetInstance().playTime;
		// Rounded up, so 0.2 s shows as 1.
		int shown = Mathf.Max(0, (int)Mathf.Ceil(itemedTime));
		
		if(shown <= playTime)
		{
			SetDigitVisible(timeTextPlus, false);
			SetDigitVisible(timeTextPlus10, false);
			SetDigitVisible(timeTextPlus1, false);
			
			SetDigitVisible(timeText10, shown >= 10);
			SetDigit(timeText10, (shown / 10) % 10);
			SetDigit(timeText1, shown % 10);
		}
		else
		{
			// Example: playTime 60 and 72 s shown display as 60 and +12.
			int overTime = shown - playTime;
			SetDigit(timeText10, (playTime / 10) % 10);
			SetDigit(timeText1, playTime % 10);
			SetDigitVisible(timeText10, true);
			SetDigitVisible(timeTextPlus, true);
			SetDigitVisible(timeTextPlus10, true);
			SetDigitVisible(timeTextPlus1, true);
			SetDigit(timeTextPlus10, (overTime / 10) % 10);
			SetDigit(timeTextPlus1, overTime % 10);
		}
	}
	
	void SetDigit(GameObject digit, int number)
	{
		// number must be 0..9, which the callers' % 10 and the numberMats length check ensure.
		if(digit != null && digit.renderer != null)
			digit.renderer.material = numberMats[number];
	}
	
	void SetDigitVisible(GameObject digit, bool visible)
	{
		if(digit != null && digit.renderer != null)
			digit.renderer.enabled = visible;
	}
	#endregion
}
