/*
 * Shows how long remains until the weekly ranking's end time, which is read once at Start. Update
 * keeps a once-per-second tick running, and the tick words the time in days, hours, minutes or
 * seconds depending on how much is left.
 */
using UnityEngine;
using WELROFEN;

public class SetTimeforWeek : MonoBehaviour
{
	public TextMesh tmesh;
	public TextMesh dmash;
	
	private System.DateTime refreshTime;
	
	// Use this for initialization
	void Start () {
		System.DateTime startTime;
		startTime = new System.DateTime();
		System.DateTime endTime;
		endTime = new System.DateTime();
		IXNEBEX.SettingManager.GetWeekRankDataTime(out startTime, out endTime);
		
		refreshTime = endTime;
	}
	
	void Update () {
		if(!IsInvoking("tickSec"))
			InvokeRepeating("tickSec", 0f, 1.0f);		
	}
	
	void tickSec () {
		System.DateTime now = LCTimeHelper.currentDateTime;
		
		tmesh.text = "0";

		System.TimeSpan timeRemain = refreshTime - now;
		
		tmesh.text = "ENDING";
		
		if(timeRemain.Days > 0) {
			// When the current hour is past the end hour, the day count shown is one more than the
			// whole days remaining.
			if (now.Hour > refreshTime.Hour)
				tmesh.text = string.Empty + (timeRemain.Days + 1) + " DAYS LEFT";
			else
				tmesh.text = string.Empty + timeRemain.Days + " DAYS LEFT";
				
			// The day and hour branches cancel the tick, but Update restarts it on the next frame,
			// so the text still refreshes every second.
			CancelInvoke("tickSec");
		} else if(timeRemain.Days == 0) {
			if(timeRemain.Hours > 0) {
				tmesh.text = string.Empty + (timeRemain.Hours + 1) + " HOURS LEFT";
				CancelInvoke("tickSec");
			} else if(timeRemain.Hours == 0) {
				if(timeRemain.Minutes > 0) {
					tmesh.text = string.Empty + (timeRemain.Minutes+1) + " MINUTES LEFT";
				} else if(timeRemain.Minutes == 0 && timeRemain.Seconds > 0) {
						tmesh.text = string.Empty + timeRemain.Seconds + " SECONDS LEFT";
				}
			}
		}
	}
}
