using System.Collections.Generic;

// A set of the pet collection (pet gacha pieces) and its reward (RestAPI, IXNEBEX.PetManager).
public class PETGAMBELSETINFO
{
	public string setName;
	public List<PETGAMBLEITEMINFO> itemList = new List<PETGAMBLEITEMINFO>();
	public bool canReward;
	public int rewardCount;
	public REWARDTYPE rewardType;
	public int rewardAmount;
	public REWARDTYPE rewardTypeAgain;
	public int rewardAmountAgain;
}
