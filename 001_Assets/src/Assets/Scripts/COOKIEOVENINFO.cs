// A prize of the cookie oven and its probability.
public class COOKIEOVENINFO
{
	public REWARDTYPE rewardType;
	public int rewardAmount;
	public int probability;
}
