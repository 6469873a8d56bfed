/*
 * Shows the player's cash on a text mesh minus whatever was spent through this component. On a
 * result screen it also subtracts the level-up bonus and any cash badge reward. paid holds
 * spending as a negative running total: CanCashPaid checks against it and CheckedPaid reports it
 * as a positive number.
 */
using UnityEngine;

public class SetCash : MonoBehaviour
{
	public TextMesh tmesh;
	public bool IsResult;
	private int paid;
	protected static SetCash instance;
	
	
	public void Awake() {
		instance = this;
		paid = 0;
	}
	
	public void Update()
	{
		if (IsResult) {
			int add = 0;
			if(LCSocialPlatform.myUserInfo.isLevelUp) {
				add += LCSocialPlatform.myUserInfo.cashBonus;
			}
			if(LCSocialPlatform.myUserInfo.isNewBadge && LCSocialPlatform.myUserInfo.badgeRewardType == REWARDTYPE.CASH) {
				add += LCSocialPlatform.myUserInfo.badgeRewardValue;
			}
			tmesh.text = (LCSocialPlatform.myUserInfo.cash + paid - add).ToString();
		} else {
			tmesh.text = (LCSocialPlatform.myUserInfo.cash + paid).ToString();
		}
	}
	
	public int CheckedPaid
	{
		get { return -paid;	}
    }
	
	public void SetCashPaid(int paidCash)
	{
		// Subtracts, so paying 30 and then 20 leaves paid at -50 and CheckedPaid at 50.
		paid -= paidCash;
	}

	public bool CanCashPaid(int paidCash)
	{
		if (LCSocialPlatform.myUserInfo.cash + paid >= paidCash)
			return true;
		else
			return false;
    }
		
	public static SetCash GetInstance()
    {
        if(instance == null)
			instance = FindObjectOfType(typeof(SetCash)) as SetCash;
    	
        if(instance == null)
			Debug.LogError("SetCash needed");
				
        return instance;
    }
}
