/*
 * Runs the match clock each frame on top of state inherited from TimerGage. Update first checks
 * that time and _time2 still add up to timeFull and handles the black-market pause. It then draws
 * the remaining or overtime digits and fires one-off cues from TimeReached checks: tutorial
 * popups, sounds, finishing art, game over, the black-market offer and the last dance. Finally it
 * turns due timer items into special tiles, records score snapshots and passes time/timeFull to
 * the shader.
 */
using UnityEngine;

public class TimerGagePvPTest : TimerGage
{
	/// <summary>
	/// Registers itself as the shared TimerGage.instance when constructed.
	/// </summary>
	private TimerGagePvPTest()
	{
		TimerGage.instance = this;
	}

	void Update()
	{
		// A drift of more than one second between time plus _time2 and timeFull quits the
		// application.
		if(time + _time2 < timeFull - 1f || time + _time2 > timeFull + 1f)
		{
			Debug.Log("Error1 " + time + " " + _time2);
			Debug.Log("Application.Quit : " + name + "(" + GetType().ToString() + ")");
			Application.Quit();
		}

		if(Time.timeScale != 0f)
		{
			lastTime = time;
		}
		else if(blackMarketing)
		{
			// While paused for the black market, the rest of Update is skipped until both
			// blackMarket and blackMarketError are null. Time then resumes once, and only if
			// sec3Resume is null.
			if(blackMarket == null && blackMarketError == null)
			{
				if(!blackMarketDone)
				{
					blackMarketDone = true;
					if(sec3Resume == null)
					{
						Time.timeScale = 1f;
					}
				}
			}
			else
			{
				return;
			}
		}

		if((int)time + 1 <= DevOptions.GetInstance().playTime)
		{
			timeTextPlus.renderer.enabled = false;
			timeTextPlus10.renderer.enabled = false;
			timeTextPlus1.renderer.enabled = false;

			// The digits show (int)time+1; for example, time 9.3 shows 10, so the tens digit
			// appears from time 9 upward.
			if(time + 1f >= 10f)
			{
				timeText10.renderer.material = numberMats[Mathf.Max(0, (int)time + 1) / 10];
				timeText10.renderer.enabled = true;
			}
			else
			{
				timeText10.renderer.enabled = false;
			}

			if(time > 0f)
			{
				timeText1.renderer.material = numberMats[Mathf.Max(0, (int)time + 1) % 10];
			}
			else
			{
				timeText1.renderer.material = numberMats[0];
			}
		}
		else
		{
			// Past playTime, the digits freeze at playTime and the plus digits show the overrun;
			// for example, playTime 60 and time 64.5 give 60 + 05. numberMats is indexed by single
			// digits, so both values must stay below 100.
			float overTime = time + 1f - DevOptions.GetInstance().playTime;
			timeText10.renderer.material = numberMats[DevOptions.GetInstance().playTime / 10];
			timeText1.renderer.material = numberMats[DevOptions.GetInstance().playTime % 10];
			timeTextPlus.renderer.enabled = true;
			timeTextPlus10.renderer.enabled = true;
			timeTextPlus10.renderer.material = numberMats[(int)overTime / 10];
			timeTextPlus1.renderer.enabled = true;
			timeTextPlus1.renderer.material = numberMats[(int)overTime % 10];
		}

		if(LCSocialPlatform.myUserInfo.level <= 3 && !tutorialPopped)
		{
			if(gameTutorialPopup1 == 0 && TimeReached(45f, false) && ScoreBar.score < 500)
			{
				Instantiate(tutorialPopupPrefab);
				gameTutorialPopup1 = 1;
				tutorialPopped = true;
			}

			// Fires only on the frame where noInputTimer has reached 10 but was under 10 one
			// deltaTime earlier, not on every later frame.
			if(!TimePassed(1f, false) && gameTutorialPopup2 == 0 && noInputTimer >= 10f && noInputTimer - Time.deltaTime < 10f)
			{
				Instantiate(tutorialPopupPrefab);
				gameTutorialPopup2 = 1;
				tutorialPopped = true;
			}

			if(gameTutorialPopup3 == 0 && TimeReached(30f, false) && TileFactory.GetInstance().Statics_FeverStartNum == 0)
			{
				Instantiate(tutorialPopupPrefab);
				gameTutorialPopup3 = 1;
				tutorialPopped = true;
			}
		}

		if(TimeReached(10f, false) && AudioPlayer.GetInstance())
		{
			AudioPlayer.GetInstance().ChangeBGMPitch(1.4f);
			AudioPlayer.GetInstance().PlaySoundFile("Game_StartEnd_10secondsleft");
		}

		if(TimeReached(5f, false) || TimeReached(4f, false) || TimeReached(3f, false) || TimeReached(2f, false) || TimeReached(1f, false)
			|| (blackMarketTimer > 0f && Time.timeScale == 1f
				&& (TimeReached(5f, true) || TimeReached(4f, true) || TimeReached(3f, true) || TimeReached(2f, true) || TimeReached(1f, true))))
		{
			if(AudioPlayer.GetInstance())
			{
				AudioPlayer.GetInstance().PlaySoundFile("Game_StartEnd_54321");
			}
		}

		if(TimeReached(3f, false))
		{
			artChanger.FinishingMode();
		}

		if(TimeReached(0f, false) && GameManager.cashItemLongerPlay > 0)
		{
			PetImageShower.GetInstance().ShowPetImage(CashItemID.LongerPlay);
			seScreen.ShowMoreSecSign(GameManager.cashItemLongerPlay);
		}

		if(TimeReached(0f, true))
		{
			GameOver();
			artChanger.Finished();
		}

		// Setting timeScale to 0 here sends later frames into the black-market branch near the top
		// of Update.
		if(TimeReached(-2f, true))
		{
			timeupCallback.Invoke();
			if(!blackMarketing && CanBlackMarketShow())
			{
				gameOverCancelCallback.Invoke();
				blackMarketing = true;
				Time.timeScale = 0f;
				blackMarket = Instantiate(Resources.Load("ConfirmModal_BlackMarket", typeof(ConfirmModal_BlackMarket))) as ConfirmModal_BlackMarket;
			}
		}

		if(TimeReached(-3f, true))
		{
			ScoreBar.GetInstance().lastDanceStarted = true;
			lastDanceCallback.Invoke();
		}

		if(!FeverGage.GetInstance().IsInFeverMode() && !TimePassed(1f, false))
		{
			// Walks backwards so RemoveAt(i) does not shift unvisited items. A due item whose
			// condition holds is removed even when too many special blocks stop the tile, and an
			// unknown itemID is removed with no effect.
			for(int i = timerItems.Count - 1; i >= 0; i--)
			{
				TimerGage.TimerItem item = timerItems[i];
				if(TimePassed(item.itemTime, false))
				{
					if(item.type == "sec"
						|| (item.type == "score" && TileFactory.IsItemChainConditionTrue(ScoreBar.score, item.conditionOperator, item.conditionValue))
						|| (item.type == "fever" && TileFactory.IsItemChainConditionTrue(TileFactory.GetInstance().Statics_FeverStartNum, item.conditionOperator, item.conditionValue)))
					{
						if(!TileFactory.GetInstance().IsThereTooManySpecialBlock(item.itemID))
						{
							if(item.itemID == "pattern")
							{
								TileFactory.GetInstance().MakeATileToSpecial(SpecialType.Pattern);
							}
							else if(item.itemID == "color")
							{
								TileFactory.GetInstance().MakeATileToSpecial(SpecialType.TypeBomb);
							}
							else if(item.itemID == "x2")
							{
								TileFactory.GetInstance().MakeATileToSpecial(SpecialType.Star);
							}
							else if(item.itemID == "x4")
							{
								TileFactory.GetInstance().MakeATileToSpecial(SpecialType.StarX4);
							}
							else if(item.itemID == "patternhalf")
							{
								TileFactory.GetInstance().MakeATileToSpecial(SpecialType.PatternHalf);
							}
							else if(item.itemID == "colorhalf")
							{
								TileFactory.GetInstance().MakeATileToSpecial(SpecialType.TypeBombHalf);
							}
						}
						timerItems.RemoveAt(i);
					}
				}
			}
		}

		// Only the first matching check in a frame stores a score, and the suffix grows as the
		// value falls: 50 goes into statics_sec10, down to 0 into statics_sec60.
		if(TimeReached(50f, false))
		{
			GameManager.statics_sec10 = ScoreBar.score;
		}
		else if(TimeReached(40f, false))
		{
			GameManager.statics_sec20 = ScoreBar.score;
		}
		else if(TimeReached(30f, false))
		{
			GameManager.statics_sec30 = ScoreBar.score;
		}
		else if(TimeReached(20f, false))
		{
			GameManager.statics_sec40 = ScoreBar.score;
		}
		else if(TimeReached(10f, false))
		{
			GameManager.statics_sec50 = ScoreBar.score;
		}
		else if(TimeReached(0f, false))
		{
			GameManager.statics_sec60 = ScoreBar.score;
		}

		// sharedMaterial changes the material asset for every renderer that uses it; for example,
		// time 30 with timeFull 60 sets _Energy to 0.5.
		renderer.sharedMaterial.SetFloat("_Energy", time / timeFull);
	}
}
