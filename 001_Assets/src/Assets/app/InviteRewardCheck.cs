/*
 * Keeps its GameObject only if a recharge setting with id "102" or "103" has reward type rType;
 * otherwise it destroys the GameObject on Awake.
 */
using UnityEngine;

public class InviteRewardCheck : MonoBehaviour {
	public REWARDTYPE rType;

	// Use this for initialization
	void Awake ()
	{
		foreach(RECHARGESETTINGINFO rechargeSettingInfo in DiscoPandaGamePlatform.rechargeSettingInfoList) {
			if(rechargeSettingInfo.id == "102" || rechargeSettingInfo.id == "103") {
				if(rechargeSettingInfo.rewardType == rType)
					return;
			}
		}
		if(gameObject) Destroy(gameObject);
		return;
	}
}
