/// <summary>
/// A reward: what kind (coin, cash, energy) and how much.
/// </summary>
public class REWARDINFO
{
	public REWARDTYPE type = REWARDTYPE.NONE;
	public int amount = 0;
}
