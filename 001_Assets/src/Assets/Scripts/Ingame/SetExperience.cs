/*
 * Shows level progress as a fraction between minExp and maxExp. The fraction goes to the
 * material's _Energy value and, as a whole percent, to ExpText. Start shows it directly unless
 * IsResult is set. On the result screen, ResultExp either sets it at once or, for a positive
 * reward, runs Co_Exp to animate from the pre-reward value to the current one.
 */
using UnityEngine;
using System.Collections;

public class SetExperience : MonoBehaviour {

	public UINumberPrinter m_Number;
	public tk2dTextMesh ExpText;
	
	public float exp;
	
	public bool IsResult;

	void Start() {
		if(!IsResult) {
			if(LCSocialPlatform.myUserInfo.maxExp != 0) {
				// For example, exp 150 with minExp 100 and maxExp 300 gives 0.25, shown as 25%; a
				// maxExp of zero falls back to 0.5.
				exp = ((float)LCSocialPlatform.myUserInfo.exp-(float)LCSocialPlatform.myUserInfo.minExp)/((float)LCSocialPlatform.myUserInfo.maxExp-(float)LCSocialPlatform.myUserInfo.minExp);
			} else {
				exp = 0.5f;
			}
			
			int exppercent = (int)(exp*100);
			
			m_Number.increaseAnim = false;
			m_Number.renderer.enabled = false;
			for(int i=0; i<m_Number.transform.childCount; i++) {
				m_Number.transform.GetChild(i).gameObject.renderer.enabled = false;
			}
			ExpText.text = string.Format(exppercent+"%");
			
			
			renderer.sharedMaterial.SetFloat("_Energy", exp);
		}
	}
	
	public void ResultExp(int rewardExp) {
		if(LCSocialPlatform.myUserInfo.maxExp != 0) {
			exp = ((float)LCSocialPlatform.myUserInfo.exp-(float)LCSocialPlatform.myUserInfo.minExp)/((float)LCSocialPlatform.myUserInfo.maxExp-(float)LCSocialPlatform.myUserInfo.minExp);
		} else {
			exp = 0.5f;
		}
		
		if(rewardExp > 0) {
			StartCoroutine(Co_Exp(rewardExp));
		} else {
			if(LCSocialPlatform.myUserInfo.maxExp != 0) {
				exp = ((float)LCSocialPlatform.myUserInfo.exp-(float)LCSocialPlatform.myUserInfo.minExp)/((float)LCSocialPlatform.myUserInfo.maxExp-(float)LCSocialPlatform.myUserInfo.minExp);
			} else {
				exp = 0.5f;
			}
			
			int exppercent = (int)(exp*100);
			
			ExpText.text = string.Format(exppercent+"%");
			
			renderer.sharedMaterial.SetFloat("_Energy", exp);
		}
	}
	
	IEnumerator Co_Exp(int rewardExp) {
		// Recomputes the fraction with rewardExp taken off. It is clamped at 0, so a reward that
		// crossed into the current level starts the bar empty.
		float prevExp = ((float)LCSocialPlatform.myUserInfo.exp-(float)rewardExp-(float)LCSocialPlatform.myUserInfo.minExp)/((float)LCSocialPlatform.myUserInfo.maxExp-(float)LCSocialPlatform.myUserInfo.minExp);
		
		if(prevExp < 0) prevExp = 0;
		
		int prevPercent = (int)(prevExp*100);
		int percent = (int)(exp*100);
		
		renderer.sharedMaterial.SetFloat("_Energy", prevExp);
		
		m_Number.increaseAnim = false;
		ExpText.text = string.Format(prevPercent+"%");
		
		m_Number.increaseAnim = true;
		m_Number.increaseSpeed = 1;
		
		yield return new WaitForSeconds(1f);
		
		float time = 0;
		float maxTime = 1f;
		
		// After a one-second pause, lerps the bar and the text over about one second of frames;
		// the lines after the loop then set the exact final values.
		while(time <= maxTime) {
			renderer.sharedMaterial.SetFloat("_Energy", Mathf.Lerp(prevExp, exp, time/maxTime));
			
			time += Time.smoothDeltaTime;
			ExpText.text = string.Format(((int)Mathf.Lerp(prevPercent, percent, time/maxTime)) + "%");
			yield return null;
		}
		ExpText.text = string.Format(percent + "%");
		
		renderer.sharedMaterial.SetFloat("_Energy", exp);
		
		yield return null;
	}
}
