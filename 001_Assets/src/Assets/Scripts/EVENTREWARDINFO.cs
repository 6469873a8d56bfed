// Reward of an event (LCPlatform.eventReward). A value type: LCPlatform.eventReward is filled field by
// field and never created; -1 (or an empty itemId) means "not given".
public struct EVENTREWARDINFO
{
	public int cash;
	public int coin;
	public int energy;
	public int exp;
	public string itemId;
	public int itemRewardCash;
	public int itemRewardCoin;
	public int itemParam;
}
