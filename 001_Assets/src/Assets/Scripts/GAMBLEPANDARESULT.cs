// What a panda gacha gave.
public class GAMBLEPANDARESULT
{
	/// <summary>
	/// The drawn panda and its level are kept apart from the separately recorded reward panda
	/// below.
	/// </summary>
	public int resultPandaID;
	public int resultPandaLevel;
	public int rewardPandaID;
	public int rewardPandaLevel;
	public int rewardCash;
	public int rewardCoin;
	public int rewardLevelUpTicket;
	public string rewardDescription;
}
