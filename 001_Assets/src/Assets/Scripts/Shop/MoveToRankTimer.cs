/*
 * Counts down a one-minute cash sale or a five-minute coin, panda or pet sale from its start time
 * in GameManager, writing the time left to a text mesh each frame. Once the time has passed, it
 * clears the on-sale panda or pet id, empties the window queue and loads the ranking list through
 * the loading scene.
 */
using System;
using UnityEngine;

public class MoveToRankTimer : MonoBehaviour 
{
	public TextMesh tmesh;
	public GameManager.SaleTimerType timerType;

	private float time = 60;
	private TimeSpan span1m = new TimeSpan(0,0,0,60,0);
	private TimeSpan span5m = new TimeSpan(0,0,5,0,0);

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{

		TimeSpan span = new TimeSpan(0,0,0,500,0);
		if (timerType == GameManager.SaleTimerType.cash)
		{
			span = DateTime.UtcNow - GameManager.cashDiscountTimer;
			if (span > span1m)
			{
				TimeUp();
			}
			if ( (span1m - span) > span1m)
			{
				tmesh.text = string.Format("{0:00}:{1:00}", (span1m - span).Minutes, (span1m - span).Seconds);
			}
			else
			{
				// Under a minute left, the cash timer shows seconds and tenths.
				tmesh.text = string.Format("{0:00}:{1:00}", (span1m - span).Seconds, (span1m - span).Milliseconds /100);
			}
		}
		else
		{
			if (timerType == GameManager.SaleTimerType.coin)
			{
				span = DateTime.UtcNow - GameManager.coinDiscountTimer;
				if (span > span5m)
				{
					TimeUp();
				}
			}
			else if (timerType == GameManager.SaleTimerType.panda)
			{
				span = DateTime.UtcNow - GameManager.pandaDiscountTimer;
				if (span > span5m)
				{
					GameManager.pandaIDOnSale = string.Empty;
					TimeUp();
				}
			}
			else if (timerType == GameManager.SaleTimerType.pet)
			{
				span = DateTime.UtcNow - GameManager.petDiscountTimer;
				if (span > span5m)
				{
					GameManager.petIDOnSale = string.Empty;
					TimeUp();
				}
			}

			// Over a minute left shows minutes and seconds, so 2m15s reads "02:15"; otherwise
			// seconds and hundredths, so 30.45s reads "30:45".
			if ((span5m - span) > span1m)
			{
				tmesh.text = string.Format("{0:00}:{1:00}", (span5m - span).Minutes, (span5m - span).Seconds);
			}
			else
			{
				tmesh.text = string.Format("{0:00}:{1:00}", (span5m - span).Seconds, (span5m - span).Milliseconds /10);
			}
		}

	}

	void TimeUp()
	{
		GameManager.windowQueue.Clear();
		EmptyLoading.LoadLevelName = "RankingList";
		Application.LoadLevel("EmptyLoading");
	}
}
