// What a pet gacha gave.
public class GAMBLERESULT
{
	/// <summary>
	/// Plain data holder: every field starts at the C# default of zero, null or false until
	/// something elsewhere sets it.
	/// </summary>
	public int id;
	public string rewardId;
	public string type;
	public string name;
	public string description;
	public string assetName;
	public int amount;
	public int limit;
	public int luckPoint;
	public int petId;
	public bool newPetUnlocked;
	public bool higherPetUnlocked;
	public REWARDTYPE lostRewardType;
	public int lostRewardAmount;
}
