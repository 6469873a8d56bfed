// A prize of the attendance lotto.
public class CONTINUEGAMBLEDATA
{
	public int typeId;
	public string assetName;
	public COSTTYPE rewardType;
	public int rewardAmount;
}
