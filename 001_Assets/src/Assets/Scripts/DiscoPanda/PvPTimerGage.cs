/*
 * Runs the countdown for a timed round. Start totals the round length from the configured play
 * time plus "playtime" panda bonuses, queues timed special-tile drops, then disables the component
 * until StartTimer is called. TimeReached is true only while time sits at or below a goal that
 * lastTime is still above, so most thresholds fire once on their crossing; TimePassed stays true
 * once crossed. The crossings drive tutorial popups, countdown sounds, game over, an optional
 * paused black-market modal, the special tiles and score snapshots. The "itemed" checks add
 * GameManager.cashItemLongerPlay and blackMarketTimer, so bonus seconds push the real end below
 * zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class PvPTimerGage : TimerGage
{
	/// <summary>
	/// Assigns the shared instance field at construction, so it refers to the most recently built
	/// object.
	/// </summary>
	PvPTimerGage() {instance = this;}
	
	void Awake()
	{

	}

	void Start()
	{
		tutorialPopped = false;
		blackMarketing = false;
		blackMarket = null;
		blackMarketDone = false;
		timeFull = DevOptions.GetInstance().playTime;

		// Only the first activated "playtime" panda counts because of the break; with playTime 60
		// and effectParam 5 the round becomes 65 seconds.
		for(int i = 0; i < DiscoPandaGamePlatform.PandaList.Count; i ++)
		{
			if(DiscoPandaGamePlatform.PandaList[i].activated && DiscoPandaGamePlatform.PandaList[i].effectType == "playtime")
			{
				// The method does not return after Quit, so the bonus is still added below.
				if(DiscoPandaGamePlatform.PandaList[i].effectParam > 60)
				{
					Debug.Log("Application.Quit : " + name + "(" + GetType().ToString() + ")");
					Application.Quit();
				}
				timeFull += DiscoPandaGamePlatform.PandaList[i].effectParam;
				break;
			}
		}

		// The free-panda bonus stacks on top of any bonus from the panda list.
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

		noInputTimer = 0.0f;

		lastTime = time;

		Tile.lastCashItemSpecialBlockTime = timeFull + 2.0f;

		timerItems = new List<TimerItem>();

		// Each entry becomes a TimerItem whose itemTime is (int)timeFull - count, the remaining
		// time at which it drops; with timeFull 65.5 and count 20 that is 45, reached 20.5 seconds
		// in. Entries with an unrecognised conditionType are ignored.
		for(int i = 0; i < DiscoPandaGamePlatform.inGameConditionInfoList.Count; i ++)
		{
			INGAMECONTIDITIONINFO info = DiscoPandaGamePlatform.inGameConditionInfoList[i];

			// "sec", "remaintime", "energy" and "bestscore" are decided here and stored as "sec",
			// so they fire unconditionally later; "score" and "fever" keep their operator and
			// value to be tested when due.
			if(info.conditionType == "sec")
			{
				if(TileFactory.IsItemChainConditionTrue(LCSocialPlatform.myUserInfo.level, info.conditionOperator, info.conditionValue))
				{
					TimerItem item = new TimerItem();
					item.itemID = info.itemId;
					item.itemTime = ((int)timeFull) - info.count;
					item.type = "sec";
					
					timerItems.Add(item);
				}
			}
			else if(info.conditionType == "remaintime")
			{
				System.DateTime goalDate = RestAPI.ConvertFromUnixTimestamp(DiscoPandaGamePlatform.weekRankTime);
				System.DateTime todayDate = RestAPI.ConvertFromUnixTimestamp(LCPlatform.currentServerUnixTime);
				System.TimeSpan remainDate = goalDate - todayDate;
				// Only when the week's ranking end is less than a whole day away, the remaining
				// hours are tested against the condition.
				if(remainDate.Days == 0 && TileFactory.IsItemChainConditionTrue(remainDate.Hours, info.conditionOperator, info.conditionValue))
				{
					TimerItem item = new TimerItem();
					item.itemID = info.itemId;
					item.itemTime = ((int)timeFull) - info.count;
					item.type = "sec";
					
					timerItems.Add(item);
				}
			}
			else if(info.conditionType == "energy")
			{
				// At zero energy the item is added with a conditionValue percent chance:
				// Random.value * 100 lies in 0..100, so a value of 30 passes about 30% of the
				// time.
				if((LCSocialPlatform.myUserInfo.currentEnergy == 0) && (Random.value * 100f <= info.conditionValue))
				{
					TimerItem item = new TimerItem();
					item.itemID = info.itemId;
					item.itemTime = ((int)timeFull) - info.count;
					item.type = "sec";
					
					timerItems.Add(item);
				}
			}
			else if(info.conditionType == "bestscore")
			{
				if(TileFactory.IsItemChainConditionTrue(LCSocialPlatform.myUserInfo.highScore, info.conditionOperator, info.conditionValue))
				{
					TimerItem item = new TimerItem();
					item.itemID = info.itemId;
					item.itemTime = ((int)timeFull) - info.count;
					item.type = "sec";
					
					timerItems.Add(item);
				}
			}
			else if(info.conditionType == "score")
			{
				TimerItem item = new TimerItem();
				item.itemID = info.itemId;
				item.itemTime = ((int)timeFull) - info.count;
				item.type = "score";
				item.conditionOperator = info.conditionOperator;
				item.conditionValue = info.conditionValue;
				timerItems.Add(item);
			}
			else if(info.conditionType == "fever")
			{
				TimerItem item = new TimerItem();
				item.itemID = info.itemId;
				item.itemTime = ((int)timeFull) - info.count;
				item.type = "fever";
				item.conditionOperator = info.conditionOperator;
				item.conditionValue = info.conditionValue;
				timerItems.Add(item);
			}
		}
		
		// Keeps Update from running until StartTimer enables the component.
		enabled = false;
	}

	public void StartTimer()
	{
		enabled = true;
	}

	/// <summary>
	/// Example: time 9.98, lastTime 10.01, goalTime 10 gives true; once both are below 10 it gives
	/// false again. With itemed, 5 bonus seconds make goal 0 fire when time crosses -5.
	/// </summary>
	public bool TimeReached(float goalTime, bool itemed = false)
	{
		if(itemed == false)
		{
			if(time <= goalTime && lastTime > goalTime)
				return true;
		}
		else
		{
			if(time + GameManager.cashItemLongerPlay + blackMarketTimer <= goalTime && lastTime + GameManager.cashItemLongerPlay + blackMarketTimer > goalTime)
				return true;
		}
		return false;
	}
	
	public bool TimePassed(float goalTime, bool itemed = false)
	{
		if(itemed == false)
		{
			if(time <= goalTime)
				return true;
		}
		else
		{
			if(time + GameManager.cashItemLongerPlay + blackMarketTimer <= goalTime)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Requires the player to appear among the first 50 ranking entries. It then scans from the
	/// list's end towards its start: entries not above the current score set upFound when they or
	/// the entry before them are the player. At the first higher-scoring entry other than the
	/// player, it succeeds only if upFound is set, the gap lies within margin ± variableY and a
	/// variableZ percent roll passes. Example: score 10000, variableX 10, variableY 200 gives
	/// margin 1000 and an allowed gap of 800..1200.
	/// </summary>
	protected bool CanBlackMarketShow()
	{
		bool upFound = false;
		int i;

		
		for(i = 0; i < Mathf.Min(50, LCSocialPlatform.RankingList.Count); i ++)
		{
			if(LCSocialPlatform.RankingList[i].userId == LCSocialPlatform.myUserInfo.userId)
				break;
		}

		if(i == Mathf.Min(50, LCSocialPlatform.RankingList.Count))
			return false;

		for(i = LCSocialPlatform.RankingList.Count - 1; i >= 0; i --)
		{
			if(LCSocialPlatform.RankingList[i].score > ScoreBar.score)
			{
				if(LCSocialPlatform.RankingList[i].userId == LCSocialPlatform.myUserInfo.userId)
					continue;

				if(upFound)
				{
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

	/// <summary>
	/// Clearing the bonus seconds makes the itemed checks equal the plain ones again.
	/// </summary>
	public void FinishTimer()
	{
		time = 0.0f;
		_time2 = timeFull;
		GameManager.cashItemLongerPlay = 0;

		blackMarketTimer = 0.0f;
	}

	public void Sec3ResumeStart()
	{
		// Creates the resume screen only while none exists; Update leaves the time scale at zero
		// while one exists.
		if(sec3Resume == null)
			sec3Resume = Instantiate(sec3ResumePrefab) as Sec3ResumeScreen;
	}

	public void Sec3ResumeEnd()
	{
		Time.timeScale = 1.0f;
		FeverGage.GetInstance().ResumeFeverGage();
		seScreen.ShowMoreSecSign((int)blackMarketTimer);
		// From now on ScoreBar.ScorePlus also adds points to scoreBlackMarket.
		ScoreBar.GetInstance().blackMarketStarted = true;
	}
	
	void Update()
	{
		if(Time.timeScale != 0.0f)
		{
			// lastTime is refreshed only while the game runs; while paused it keeps its earlier
			// value.
			lastTime = time;
		}
		else
		{
			if(blackMarketing)
			{
				// While the modal or an error object still exists, the rest of the frame is
				// skipped; once both are gone, play resumes exactly once, unless a resume screen
				// exists, in which case Sec3ResumeEnd restores the time scale.
				if(blackMarket == null && blackMarketError == null)
				{
					if(!blackMarketDone)
					{
						blackMarketDone = true;
						if(sec3Resume == null)
							Time.timeScale = 1.0f;
					}
				}
				else
					return;
			}
		}



#region TUTORIAL POPUP
		// Only for levels up to 3, and tutorialPopped limits a round to one popup.
		if(LCSocialPlatform.myUserInfo.level <= 3 && !tutorialPopped)
		{
			if(gameTutorialPopup1 == 0 && TimeReached(45.0f) && ScoreBar.score < 500)
			{
				Instantiate(tutorialPopupPrefab);
				gameTutorialPopup1 = 1;
				tutorialPopped = true;
			}

			// Fires on the frame the idle timer crosses 10 seconds, and only while more than 1
			// second of the round remains.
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
#endregion TUTORIAL POPUP

#region SE-PLAY
		if(TimeReached(10.0f))
		{
			if(AudioPlayer.GetInstance())
			{
				AudioPlayer.GetInstance().ChangeBGMPitch(1.4f);
				AudioPlayer.GetInstance().PlaySound(Soundlist.Seconds10Left);
			}
		}
		// Plays the countdown sound at each of 5..1 seconds left, and at the shifted points too
		// while bonus seconds are running at normal speed.
		if(TimeReached(5.0f) || TimeReached(4.0f) || TimeReached(3.0f) || TimeReached(2.0f) || TimeReached(1.0f)
		   || (blackMarketTimer > 0 && Time.timeScale == 1 && (TimeReached(5.0f,true) || TimeReached(4.0f,true) || TimeReached(3.0f,true) || TimeReached(2.0f,true) || TimeReached(1.0f,true))))
		{
			if(AudioPlayer.GetInstance())
			{
				AudioPlayer.GetInstance().PlaySound(Soundlist.GameEnd54321);
			}
		}
#endregion SE-PLAY

#region CHECK-HIDDEN
		if(TimeReached(0.0f))
		{
			int cashItemLongerPlay = GameManager.cashItemLongerPlay;

			if(TimeReached(0.0f) && cashItemLongerPlay > 0)
			{
				PetImageShower.GetInstance().ShowPetImage(CashItemID.LongerPlay);
				seScreen.ShowMoreSecSign(cashItemLongerPlay);
			}
		}
#endregion CHECK-HIDDEN

		// The round actually ends at the itemed zero, after any bonus seconds.
		if(TimeReached(0.0f, true))
		{
			GameOver();
			artChanger.Finished();
		}

		if(TimeReached(-2.0f, true))
		{
			timeupCallback();
			// Cancelling game over and setting the time scale to zero hold the round while the
			// modal loaded from Resources is shown.
			if((!blackMarketing) && CanBlackMarketShow())
			{
				// 종료 취소
				gameOverCancelCallback();

				blackMarketing = true;
				
				Time.timeScale = 0.0f;
				blackMarket = Instantiate(Resources.Load("ConfirmModal_BlackMarket", typeof(ConfirmModal_BlackMarket))) as ConfirmModal_BlackMarket;
			}
			
		}

		if(TimeReached(-3.0f, true))
		{
			ScoreBar.GetInstance().lastDanceStarted = true;
			lastDanceCallback();
		}

		// Special tiles drop only outside fever mode and while more than 1 second remains.
		if(!FeverGage.GetInstance().IsInFeverMode() && !TimePassed(1f,false))
		{

			// Iterates backwards so RemoveAt does not skip entries. A due item is removed once its
			// condition holds, even if too many special blocks meant no tile was made; items whose
			// condition is false are retried on later frames.
			for(int i = timerItems.Count - 1; i >= 0 ; i--)
			{
				TimerItem item = timerItems[i];
				if(TimePassed(item.itemTime))
				{
					if(item.type == "sec" || (item.type == "score" && TileFactory.IsItemChainConditionTrue(ScoreBar.score, item.conditionOperator, item.conditionValue))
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

						
						timerItems.RemoveAt(i);
					}
				}
			}
		}

		// The else-if chain stores at most one snapshot per frame: 50 seconds left goes to
		// statics_sec10, and so on down to 0 in statics_sec60.
		if(TimeReached(50.0f))
		{
			GameManager.statics_sec10 = ScoreBar.score;

		}
		else if(TimeReached(40.0f))
		{
			GameManager.statics_sec20 = ScoreBar.score;

		}
		else if(TimeReached(30.0f))
		{
			GameManager.statics_sec30 = ScoreBar.score;

		}
		else if(TimeReached(20.0f))
		{
			GameManager.statics_sec40 = ScoreBar.score;

		}
		else if(TimeReached(10.0f))
		{
			GameManager.statics_sec50 = ScoreBar.score;
		}
		else if(TimeReached(0.0f))
		{
			GameManager.statics_sec60 = ScoreBar.score;
		}



		// Passes the remaining fraction to the shader, for example 30 / 60 = 0.5.
		renderer.sharedMaterial.SetFloat("_Energy", time / timeFull);

	}
}
