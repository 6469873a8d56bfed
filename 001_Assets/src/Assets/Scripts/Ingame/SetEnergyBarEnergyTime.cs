/*
 * Runs the energy bar. Energy regenerates locally as timestamps pass, and each regenerated point
 * saves user data. The text shows a minutes:seconds countdown below max, FULL at max, and a plus
 * count above max, and one icon lights per point. The energy-full local notification is cancelled
 * once the last missing point is at most 30 seconds away.
 */
using UnityEngine;
using WELROFEN;

public class SetEnergyBarEnergyTime : MonoBehaviour
{
	public TextMesh tmesh;
	
	private double remainTime;
	
	public GameObject[] energyIcons;
	
	private int min;
	private int sec;
	
	void Start()
	{
		if(LCSocialPlatform.myUserInfo.currentEnergy < LCSocialPlatform.myUserInfo.maxEnergy) {
			remainTime = LCSocialPlatform.myUserInfo.nextEnergyTimestamp - LCTimeHelper.currentTimestamp;
		} else if(LCSocialPlatform.myUserInfo.currentEnergy == LCSocialPlatform.myUserInfo.maxEnergy) {
			tmesh.text = "full";
		} else {
			tmesh.text = "+ " + (LCSocialPlatform.myUserInfo.currentEnergy - LCSocialPlatform.myUserInfo.maxEnergy).ToString();
		}
		
		if(LCSocialPlatform.myUserInfo.currentEnergy == LCSocialPlatform.myUserInfo.maxEnergy - 1) {
			if(LCSocialPlatform.myUserInfo.nextEnergyTimestamp - LCTimeHelper.currentTimestamp <= 30) {
				LCNotification.LocalNotificationCancel(LOCALPUSHTYPE.EnergyFull);
			}
		}
	}
	
	void Update()
	{
		if(LCSocialPlatform.myUserInfo.currentEnergy < LCSocialPlatform.myUserInfo.maxEnergy) {
			if(LCSocialPlatform.myUserInfo.nextEnergyTimestamp <= LCTimeHelper.currentTimestamp) {
				// Advances by one interval instead of restarting from now, so after a long absence
				// each frame grants one point until the timestamp catches up.
				LCSocialPlatform.myUserInfo.nextEnergyTimestamp += LCSocialPlatform.myUserInfo.EnergyRegenInterval;
				LCSocialPlatform.myUserInfo.currentEnergy++;
				IXNEBEX.DataIOManager.SaveUserAll();
			} else if(LCSocialPlatform.myUserInfo.currentEnergy == LCSocialPlatform.myUserInfo.maxEnergy - 1) {
				// True only on the frame where the remaining time drops to 30 seconds or less (the
				// second check uses the previous frame's time), so the cancel runs once rather
				// than every frame.
				if(LCSocialPlatform.myUserInfo.nextEnergyTimestamp - LCTimeHelper.currentTimestamp <= 30 && LCSocialPlatform.myUserInfo.nextEnergyTimestamp - (LCTimeHelper.currentTimestamp - Time.smoothDeltaTime) > 30) {
					LCNotification.LocalNotificationCancel(LOCALPUSHTYPE.EnergyFull);
				}
			}
			remainTime = LCSocialPlatform.myUserInfo.nextEnergyTimestamp - LCTimeHelper.currentTimestamp;
		} else {
			// At or above max the timer keeps restarting from now, so the first point spent starts
			// a full interval.
			LCSocialPlatform.myUserInfo.nextEnergyTimestamp = LCTimeHelper.currentTimestamp + LCSocialPlatform.myUserInfo.EnergyRegenInterval;
		}
		
		if(LCSocialPlatform.myUserInfo.currentEnergy < LCSocialPlatform.myUserInfo.maxEnergy) {
			min = (int)(remainTime/(double)60);
			// For example, a remainTime of 125.7 gives min 2 and sec 5, shown as 2:05.
			sec = (int)(remainTime-60*min);
			tmesh.text = string.Format("{0}:{1:00}", min, sec);
		} else if(LCSocialPlatform.myUserInfo.currentEnergy == LCSocialPlatform.myUserInfo.maxEnergy) {
			tmesh.text = "FULL";
		} else {
			tmesh.text = "+ " + (LCSocialPlatform.myUserInfo.currentEnergy - LCSocialPlatform.myUserInfo.maxEnergy).ToString();
		}
		
		for(int i=0; i<energyIcons.Length; i++) {
			if(LCSocialPlatform.myUserInfo.currentEnergy > i) {
				energyIcons[i].renderer.enabled = true;
			} else {
				energyIcons[i].renderer.enabled = false;
			}
		}
	}
}
