// A reward setting from the server's init data (ids "102"/"103" are the invite rewards).
public class RECHARGESETTINGINFO
{
	public string id;
	public REWARDTYPE rewardType;
	public int rewardAmount;
}
